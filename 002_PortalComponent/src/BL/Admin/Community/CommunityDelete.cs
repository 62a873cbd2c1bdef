/*
 * Deletes community tree items (communities or forums) given as "Directory:Id" strings. The items
 * arrive either as a comma-separated list read from a DeleteConfirm object or as a single
 * directory and id pair. Execute checks each entry, parses the directory name into
 * CommunityDirectoryEnum and runs the matching stored procedure. For a community it first reads
 * the stored name and banner map, removes every icon and banner file derived from them, and only
 * then deletes the record. Forums only get the database delete.
 */
using System;
using System.IO;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Text.RegularExpressions;
using System.Security.Cryptography;

using PortalComponent.BL.DataAccess;

namespace PortalComponent.BL.Admin.Community
{
	/// <summary>
	/// 社区树条目删除类
	/// </summary>
	public class CommunityDelete : PortalComponentBase, IDelete
	{
		// 待删除条目列表
		private string[] mArrayDeleteList = null;
		// 查询持续字符串
		private string mQueryPersistString = "";
		// 客户端图片文件逻辑路径
		private string mClientImagesLogicalPath = "";

		public string QueryPersistString {
			get { return mQueryPersistString; }
			set { mQueryPersistString = value; }
		}

		public string ClientImagesLogicalPath {
			get { return mClientImagesLogicalPath; }
			set { mClientImagesLogicalPath = value; }
		}

		/// <summary>
		/// 初始化社区树条目删除类对象
		/// </summary>
		public CommunityDelete () : base ()
		{
			// do nothing ...
		}

		/// <summary>
		/// 初始化社区树条目删除类对象
		/// </summary>
		/// <param name="pUserName">用户名</param>
		/// <param name="pClientImagesLogicalPath">客户端用到的图片文件的逻辑路径</param>
		public CommunityDelete (string pUserName, string pClientImagesLogicalPath)
		{
			UserName = pUserName;
			mClientImagesLogicalPath = pClientImagesLogicalPath;
				
			DeleteConfirm DeleteConfirmObj = new DeleteConfirm ();
		
			// The delete list and the query persist string are both read from the same confirm
			// object after its parameter values have been built.
			DeleteConfirmObj.BuildStoredProcedureParameterValues ();
			// A blank list leaves mArrayDeleteList null, so Execute does nothing. Otherwise
			// "Community:3,Forum:8" splits into two entries, and Execute trims each one later.
			if (DeleteConfirmObj.DeleteList.Trim().Length > 0)	mArrayDeleteList = DeleteConfirmObj.DeleteList.Split(',');
			mQueryPersistString = DeleteConfirmObj.QueryPersistString;
			
		}

		/// <summary>
		/// 初始化社区树条目删除类对象
		/// </summary>
		/// <param name="pUserName">用户名</param>
		/// <param name="pCommunityDirectory">社区目录</param>
		/// <param name="pCommunityItem">社区条目标识</param>
		/// <param name="pClientImagesLogicalPath">客户端用到的图片文件的逻辑路径</param>
		public CommunityDelete (string pUserName, string pClientImagesLogicalPath, CommunityDirectoryEnum pCommunityDirectory, int pCommunityItem)
		{
			mArrayDeleteList = null;
			mQueryPersistString = "";
			mClientImagesLogicalPath = "";

			UserName = pUserName;
			mClientImagesLogicalPath = pClientImagesLogicalPath;

			// Builds a one-entry list in the same "Directory:Id" form the comma list uses; for
			// example, Forum and 8 give "Forum:8". Split(',') only wraps that string in an array,
			// so Execute handles both constructors the same way.
			string v_DeleteList = String.Format("{0}:{1}", pCommunityDirectory.ToString(), pCommunityItem);
			mArrayDeleteList = v_DeleteList.Split(',');
		}

		/// <summary>
		/// 真正的社区树条目删除方法
		/// </summary>
		public void Execute ()
		{
			try {
				// A null or empty list means there is nothing to delete, and the method returns
				// without touching the database.
				if (mArrayDeleteList != null && mArrayDeleteList.Length >= 1) {
					for (int i = 0; i <= mArrayDeleteList.Length - 1; i ++) {
						string v_Item = mArrayDeleteList[i].Trim();
						// The pattern is not anchored, so it only asks for a colon followed by
						// digits somewhere after at least one character. Entries without that,
						// such as "Forum", "Forum:" or "Forum:x", are skipped silently.
						if (Regex.IsMatch(v_Item, @".+\:\d+")) {
							// The directory name is the text before the first colon and the id is
							// the text after it; "Community:12" gives "Community" and 12.
							string v_CommunityDirectory = v_Item.Split(':')[0].Trim();
							int v_CommunityItem = CommonHelper.ReplaceNullInt(v_Item.Split(':')[1].Trim());
						
							// Enum.Parse ignores case, so "forum" selects Forum. A name that is
							// not a CommunityDirectoryEnum member makes it throw, which ends the
							// loop and leaves the remaining entries undeleted. Other enum members
							// match no case and do nothing.
							switch (((CommunityDirectoryEnum) Enum.Parse(typeof(CommunityDirectoryEnum), v_CommunityDirectory, true)))
							{
								case CommunityDirectoryEnum.Community:
								{
									// 删除社区相关图片文件
									// -------------------------------------------------------
									ExecuteStoredProcedure StoredProcedureObj = null;
									Hashtable DataObj = new Hashtable ();

									string v_CommunityName = "";
									string v_CommunityBannerMap = "";
									// The row is read while the record still exists, because every
									// file name below is built from the stored community name and
									// banner map. If no row comes back, both stay empty and the
									// names are built from empty strings.
									StoredProcedureObj = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "CommunitySelect"
									
										,new PortalHashTable("CommunityItem",        v_CommunityItem));
									DataTable v_DataTable = (DataTable) StoredProcedureObj.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.DataTable);  
									if (v_DataTable != null && v_DataTable.Rows.Count > 0) {
										v_CommunityName      = CommonHelper.ReplaceNullString(v_DataTable.Rows[0]["Name"].ToString());
										v_CommunityBannerMap = CommonHelper.ReplaceNullString(v_DataTable.Rows[0]["BannerMap"].ToString());
									}
									// Every combination of image format and culture is tried, so
									// files are removed whatever format they were uploaded in. A
									// missing file is skipped, and a failed delete is ignored so
									// that one locked file does not stop the database delete.
									foreach (string v_ClientImagesFormat in Enum.GetNames(typeof(ClientImagesFormatEnum))) {
										foreach (DictionaryEntry v_DictionaryEntry in CommonHelper.Cultures) {
											string v_Culture = (string) v_DictionaryEntry.Value;
											string v_FilePath1 = HttpContext.Current.Server.MapPath(String.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.InActiveMainMenuIconNaming(v_CommunityName, v_ClientImagesFormat, v_Culture)));
											string v_FilePath2 = HttpContext.Current.Server.MapPath(String.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.ActiveMainMenuIconNaming  (v_CommunityName, v_ClientImagesFormat, v_Culture)));
											if (File.Exists(v_FilePath1)) {
												try {
													File.Delete(v_FilePath1);
												} catch {} 
											} 
											if (File.Exists(v_FilePath2)) {
												try {
													File.Delete(v_FilePath2);
												} catch {}
											}
											// The layer count for this culture comes from the
											// banner map. Layers 1 through that count are deleted,
											// and a count of 0 deletes no banner files.
											int v_BannerLayers = CommonHelper.BannerLayersResolve(v_CommunityBannerMap, v_Culture);
											for (int v_BannerLayer = 1; v_BannerLayer <= v_BannerLayers; v_BannerLayer ++) {
												string v_FilePath = HttpContext.Current.Server.MapPath(String.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.BannerNaming(v_CommunityName, v_Culture, v_BannerLayer, v_ClientImagesFormat)));
												if (File.Exists(v_FilePath)) {
													try {
														File.Delete(v_FilePath);
													} catch {}
												}
											}
										}
									}
									
									// The delete procedure runs only after all file removal for
									// this community, with the item id passed as CommunityID
									// together with the acting user.
									PortalHashTable v_PortalHashTableObj = new PortalHashTable("CommunityID", v_CommunityItem);
									v_PortalHashTableObj.Add("User", UserName);									

									StoredProcedureObj = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "CommunityDelete"
									
										,v_PortalHashTableObj);
									DataObj = (Hashtable) StoredProcedureObj.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);  
								}
								break;
								// Forums have no image files handled here, so only the ForumDelete
								// procedure is called, with ForumID and User.
								case CommunityDirectoryEnum.Forum:
								{
									// 只需要删除论坛即可
									ExecuteStoredProcedure StoredProcedureObj = null;
									Hashtable DataObj = new Hashtable ();

									PortalHashTable v_PortalHashTableObj = new PortalHashTable("ForumID", v_CommunityItem);
									v_PortalHashTableObj.Add("User", UserName);									

									StoredProcedureObj = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "ForumDelete"
									
										,v_PortalHashTableObj);
									DataObj = (Hashtable) StoredProcedureObj.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);  		
								}
								break;
							}
						}
					}
				}
			} catch (Exception e) {
				throw e;
			}
		}
	}
}
