/*
 * Static wrappers that turn portal operations into stored procedure calls through
 * ExecuteStoredProcedure on the built-in connection string, plus one file-name helper for uploads.
 * Each wrapper packs its arguments into a PortalHashTable keyed by parameter name and adds
 * null-valued entries for the values it expects back. It then reads those entries from the
 * Hashtable the call returns. The lookup methods turn a missing result or any exception into 0, ""
 * or false, so a miss and a failure look the same. The Resources methods let exceptions reach the
 * caller.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.ComponentModel;
using System.IO;
using System.Security.Cryptography;
using System.Web;
using System.Web.Caching;
using PortalComponent.UI;
using PortalComponent.BL.DataAccess;
using PortalComponent.BL.PortalFuscator;  // PortalFuscator 模块命名空间

namespace PortalComponent.BL
{
	/// <summary>
	/// 业务逻辑模块的常用操作
	/// </summary>
	public class BLHelper
	{
		static BLHelper() {}
		//=====================================================================
		/// <summary>
		/// 根据回复帖ID获取所属话题ID
		/// </summary>
		/// <param name="pUserName">用户登录名</param>
		/// <param name="pFollowUpID">内容ID</param>
		/// <returns></returns>
		public static int GetTopicIDFromFollowUpID(string pUserName, int pFollowUpID)
		{
			// 0 is the result for an empty result, a null result and any exception alike, so
			// callers cannot tell "no topic" from a failed call.
			int i = 0;
			try
			{
				ExecuteStoredProcedure ESP = null;
				// FollowUpID is the input; TopicID is added with a null value, and the result is
				// read back under the same key below.
				PortalHashTable pht = new PortalHashTable("FollowUpID", pFollowUpID);
				pht.Add("TopicID", null);
				ESP = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "PublicGetTopicIDFromFollowUpID", pht);
				// With the HashTable return type the result is cast to Hashtable; a null table or
				// one with no entries falls through to 0.
				Hashtable parameterValues = (Hashtable)ESP.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);
        
				if (parameterValues != null)
				{
					// If the TopicID entry itself is null, ToString throws and the catch below
					// still yields 0.
					if (parameterValues.Count > 0)
						i = CommonHelper.ReplaceNullInt(parameterValues["TopicID"].ToString());
					else
						i = 0;
				}
				else
					i = 0;
			}
			catch
			{
				i = 0;
			}
			return i;
		}// int GetTopicIDFromFollowUpID();
		//=====================================================================
		/// <summary>
		/// 获取当前知识内容的邻居
		/// </summary>
		/// <param name="pUserName">用户登录名</param>
		/// <param name="pPageDirectoryName">目录名</param>
		/// <param name="pKnowledgeDirectory">当前知识所在的目录</param>
		/// <param name="pKnowledgeItem">当前知识在目录中的参考序位</param>
		/// <returns></returns>
		public static string PageDirectoryGetNeighbour(string pUserName, string pPageDirectoryName, string pKnowledgeDirectory, int pKnowledgeItem)
		{
			// Same pattern as GetTopicIDFromFollowUpID, with "" standing for every miss or
			// failure.
			string s = "";
			try
			{
				ExecuteStoredProcedure ESP = null;
				// Three inputs place the current item: the page directory, the knowledge directory
				// and the item's position in it; Neighbour is the null-valued slot read back
				// below.
				PortalHashTable pht = new PortalHashTable("PageDirectoryName", pPageDirectoryName);
				pht.Add("KnowledgeDirectory", pKnowledgeDirectory);
				pht.Add("KnowledgeItem", pKnowledgeItem);
				pht.Add("Neighbour", null);

				ESP = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "PageDirectoryGetNeighbour", pht);
				Hashtable parameterValues = (Hashtable)ESP.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);

				if (parameterValues != null)
				{
					// The Neighbour entry goes through ToString before ReplaceNullString, so a
					// null entry throws and ends in the catch as "".
					if (parameterValues.Count > 0)
						s = CommonHelper.ReplaceNullString(parameterValues["Neighbour"].ToString());
					else
						s = "";
				}
				else
					s = "";
			}
			catch
			{
				s = "";
			}

			return s;
		}// string PageDirectoryGetNeighbour();
		//=====================================================================
		/// <summary>
		/// 获取当前社头像的邻居
		/// </summary>
		/// <param name="pUserName">用户登录名</param>
		/// <param name="pForumID">所属论坛</param>
		/// <param name="pCommunityDirectory">当前社所在的目录</param>
		/// <param name="pCommunityItem">当前社在目录中的参考序位</param>
		/// <returns></returns>
		public static string CommunityGetNeighbour(string pUserName, int pForumID, string pCommunityDirectory, int pCommunityItem)
		{
			string s = "";
			try
			{
				ExecuteStoredProcedure ESP = null;
				// CommunityGetNeighbour and CommunityGetNeighbourID send the same five entries to
				// the same procedure. They differ only in which returned entry they read:
				// Neighbour here, NeighbourID there. Keep the two parameter lists in step when
				// either one changes.
				PortalHashTable pht = new PortalHashTable("ForumID", pForumID);
				pht.Add("CommunityDirectory", pCommunityDirectory);
				pht.Add("CommunityItem", pCommunityItem);
				pht.Add("NeighbourID", null);
				pht.Add("Neighbour", null);

				ESP = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "CommunityGetNeighbour", pht);
				Hashtable parameterValues = (Hashtable)ESP.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);

				if (parameterValues != null)
				{
					if (parameterValues.Count > 0)
						s = CommonHelper.ReplaceNullString(parameterValues["Neighbour"].ToString());
					else
						s = "";
				}
				else
					s = "";
			}
			catch
			{
				s = "";
			}

			return s;
		}// string CommunityGetNeighbour();
		//=====================================================================
		/// <summary>
		/// 获取当前社头像的邻居ID
		/// </summary>
		/// <param name="pUserName">用户登录名</param>
		/// <param name="pForumID">所属论坛</param>
		/// <param name="pCommunityDirectory">当前社所在的目录</param>
		/// <param name="pCommunityItem">当前社在目录中的参考序位</param>
		/// <returns></returns>
		public static int CommunityGetNeighbourID(string pUserName, int pForumID, string pCommunityDirectory, int pCommunityItem)
		{
			int i = 0;
			try
			{
				ExecuteStoredProcedure ESP = null;
				// Identical to the table built in CommunityGetNeighbour; only the NeighbourID
				// entry of the result is used.
				PortalHashTable pht = new PortalHashTable("ForumID", pForumID);
				pht.Add("CommunityDirectory", pCommunityDirectory);
				pht.Add("CommunityItem", pCommunityItem);
				pht.Add("NeighbourID", null);
				pht.Add("Neighbour", null);

				ESP = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "CommunityGetNeighbour", pht);
				Hashtable parameterValues = (Hashtable)ESP.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);

				if (parameterValues != null)
				{
					// 0 stands for both "no neighbour" and any error, including a null NeighbourID
					// entry whose ToString throws.
					if (parameterValues.Count > 0)
						i = CommonHelper.ReplaceNullInt(parameterValues["NeighbourID"].ToString());
					else
						i = 0;
				}
				else
					i = 0;
			}
			catch
			{
				i = 0;
			}
			return i;
		}// int CommunityGetNeighbourID();
		//=====================================================================
		/// <summary>
		/// 判断目录是否有知识内容
		/// </summary>
		/// <param name="pUserName">用户登录名</param>
		/// <param name="pPageDirectoryName">目录名称</param>
		/// <param name="pCulture">语言文化</param>
		/// <returns></returns>
		public static bool PageDirectoryHasKnowledge(string pUserName, string pPageDirectoryName, string pCulture)
		{
			// Answers whether KnowledgeGet returns at least one row for this user, directory and
			// culture; every failure reads as false.
			bool b = false;

			try
			{
				ExecuteStoredProcedure ESP = null;
				// These names label the returned tables, and the lookup below depends on one of
				// them being "Knowledge".
				string[] TableNames = {"Knowledge", "PageDirectory"};
				PortalHashTable pht = new PortalHashTable();

				pht.Add("User", pUserName);
				pht.Add("PageDirectoryName", pPageDirectoryName);
				pht.Add("Culture", pCulture);

				// 只用于统计，所以传递 1 来避免排序
				pht.Add("CurrentPage", 1);

				ESP = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "KnowledgeGet", pht, TableNames);

				DataSet ResultDataSet = (DataSet)ESP.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.DataSet);

				// 取得返回数据集中第一个表为处理表
				DataTable WriteTable = ResultDataSet.Tables["Knowledge"];

				// DataTableCollection returns null for a name it does not hold, so a missing table
				// gives false without an exception. A null DataSet instead throws on the lookup
				// and is caught as false.
				if (WriteTable != null)
				{
					// Any row at all means the directory has knowledge; the contents of the rows
					// are never read.
					if (WriteTable.Rows.Count > 0) b = true;
				}
			}
			catch
			{
				b = false;
			}

			return b;
		}// bool PageDirectoryHasKnowledge();
		//==========================================================================================
		/// <summary>
		/// 资源管理器保存
		/// </summary>
		/// <param name="pUserName">用户登录名</param>
		/// <param name="pLogicalPath">逻辑路径</param>
		/// <param name="pTag">tag</param>
		/// <param name="pTitle">标题</param>
		/// <param name="pSummary">摘要</param>
		/// <param name="pDescription">描述</param>
		/// <param name="pHidden">是否隐藏</param>
		/// <param name="pApproved">是否审核</param> 
		/// <param name="pApproveMessage">审核意见</param> 
		/// <param name="pScore">评分</param>
		/// <returns></returns>
		public static void ResourcesSave(string pUserName, string pLogicalPath, string pTag, string pTitle, string pSummary, string pDescription, bool pHidden, int pApproved, string pApproveMessage, int pScore)
		{
			// Records a file's metadata in the database and does not write the file itself, which
			// must already exist at pLogicalPath.
			try
			{
				ExecuteStoredProcedure ESP = null;

				// 获取参数
				FileInfo oFile = new FileInfo(HttpContext.Current.Server.MapPath(pLogicalPath));
				// The logical path is mapped to a physical one only for FileInfo; the image size
				// is measured from the logical path itself.
				Size pSize = CommonHelper.MeasureClientImages(pLogicalPath, false);
      
				// 构造存储过程参数 Hashtable
				PortalHashTable pht = new PortalHashTable("User", pUserName);
				pht.Add("LogicalPath", pLogicalPath);
				pht.Add("FileDate", oFile.LastWriteTime);
				pht.Add("DimensionWidth", pSize.Width);
				pht.Add("DimensionHeight", pSize.Height);
				// FileInfo.Length throws FileNotFoundException for a file that is not on disk. The
				// catch below passes it on, so no record is saved for a missing file.
				pht.Add("FileSize", oFile.Length);
				pht.Add("Tag", pTag);
				pht.Add("Title", pTitle);
				pht.Add("Summary", pSummary);
				pht.Add("Description", pDescription);
				pht.Add("Hidden", pHidden);
				pht.Add("Approved", pApproved);
				pht.Add("ApproveMessage", pApproveMessage);
				pht.Add("Score", pScore);

				ESP = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "ResourcesSave", pht);

				// Nothing is read from the returned parameter values; the call is made only for
				// its effect in the database.
				Hashtable parameterValues = (Hashtable)ESP.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);
			}
			catch (Exception e)
			{
				throw  e;
			}
		}// ResourcesSave();
		//==========================================================================================
		/// <summary>
		/// The logical path under which an uploaded file is stored in a folder: the client's file
		/// name, or, while a file of that name is there, the name with "(1)", "(2)", ... before the
		/// extension, so no earlier upload is overwritten. A type the web server would run is refused.
		/// </summary>
		/// <param name="pFolderLogicalPath">the folder's logical path, without the closing "/"</param>
		/// <param name="pClientFileName">the file name the client sent</param>
		/// <returns></returns>
		public static string UploadLogicalPath(string pFolderLogicalPath, string pClientFileName)
		{
			// Path.GetFileName drops any directory part the client sent, so "C:\tmp\a.png" and
			// "../a.png" both become "a.png".
			string sName = Path.GetFileName(pClientFileName);
			// Trailing dots and spaces are trimmed before the extension is taken because Windows
			// drops them when it stores a name, so "page.aspx. " is checked as ".aspx".
			// Lower-casing makes the comparison case-insensitive.
			string sExtension = Path.GetExtension(sName.TrimEnd('.', ' ')).ToLowerInvariant();
			// A colon anywhere in the name is refused along with a listed extension. Both throw
			// InvalidOperationException before the disk is touched.
			if (sName.IndexOf(':') >= 0 ||
				Array.IndexOf(new string[] { ".aspx", ".asp", ".ashx", ".asmx", ".asax", ".ascx", ".axd", ".asa", ".cer", ".cdx",
				                             ".config", ".cshtml", ".vbhtml", ".svc", ".soap", ".rem", ".shtml", ".shtm", ".stm",
				                             ".master" }, sExtension) >= 0)
				throw new InvalidOperationException("This file type is not permitted.");

			// Base name and extension come from the untrimmed name, so the stored name keeps what
			// the client sent apart from the added number.
			string sBaseName = Path.GetFileNameWithoutExtension(sName);
			string sNameExtension = Path.GetExtension(sName);
			// Each pass rebuilds the candidate from the base name, not from the previous
			// candidate. With "photo.jpg" and "photo(1).jpg" present, i=1 gives "photo(1).jpg",
			// which is taken, and i=2 gives "photo(2).jpg", which is returned. Existence is
			// checked through Server.MapPath, so a current HttpContext is required.
			for (int i = 1; File.Exists(HttpContext.Current.Server.MapPath(string.Format("{0}/{1}", pFolderLogicalPath, sName))); i++)
				sName = string.Format("{0}({1}){2}", sBaseName, i, sNameExtension);
			// Folder and name are joined with a single "/", which is why the folder path must not
			// end in one.
			return string.Format("{0}/{1}", pFolderLogicalPath, sName);
		}// UploadLogicalPath();
		//==========================================================================================
		/// <summary>
		/// 资源管理器修改
		/// </summary>
		/// <param name="pUserName">用户登录名</param>
		/// <param name="pOldLogicalPath">源逻辑路径</param>
		/// <param name="pNewLogicalPath">目标逻辑路径</param>
		/// <param name="pTag">tag</param>
		/// <param name="pTitle">标题</param>
		/// <param name="pSummary">摘要</param>
		/// <param name="pDescription">描述</param>
		/// <param name="pHidden">是否隐藏</param>
		/// <param name="pApproved">是否审核</param> 
		/// <param name="pApproveMessage">审核意见</param> 
		/// <param name="pScore">评分</param>
		/// <returns></returns>
		public static void ResourcesModify(string pUserName, string pOldLogicalPath, string pNewLogicalPath, string pTag, string pTitle, string pSummary, string pDescription, bool pHidden, int pApproved, string pApproveMessage, int pScore)
		{
			// Updates the record of a file that is already at pNewLogicalPath. Disk facts and
			// image size are read at the new path, and the old path is passed along as
			// OldLogicalPath.
			try
			{
				ExecuteStoredProcedure ESP = null;

				// 获取参数
				FileInfo oFile = new FileInfo(HttpContext.Current.Server.MapPath(pNewLogicalPath));
				Size pSize = CommonHelper.MeasureClientImages(pNewLogicalPath, false);
      
				// 构造存储过程参数 Hashtable
				PortalHashTable pht = new PortalHashTable("User", pUserName);
				pht.Add("OldLogicalPath", pOldLogicalPath);
				pht.Add("NewLogicalPath", pNewLogicalPath);
				pht.Add("FileDate", oFile.LastWriteTime);
				pht.Add("DimensionWidth", pSize.Width);
				pht.Add("DimensionHeight", pSize.Height);
				// As in ResourcesSave, a file missing at the new path makes Length throw, and the
				// exception reaches the caller before the procedure runs.
				pht.Add("FileSize", oFile.Length);
				pht.Add("Tag", pTag);
				pht.Add("Title", pTitle);
				pht.Add("Summary", pSummary);
				pht.Add("Description", pDescription);
				pht.Add("Hidden", pHidden);
				pht.Add("Approved", pApproved);
				pht.Add("ApproveMessage", pApproveMessage);
				pht.Add("Score", pScore);
      
				ESP = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "ResourcesModify", pht);

				Hashtable parameterValues = (Hashtable)ESP.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);
			}
			catch (Exception e)
			{
				throw  e;
			}
		}// ResourcesModify();
		//==========================================================================================
		/// <summary>
		/// 资源管理器删除
		/// </summary>
		/// <param name="pUserName">用户登录名</param>
		/// <param name="pLogicalPath">源逻辑路径</param>
		/// <returns></returns>
		public static void ResourcesDelete(string pUserName, string pLogicalPath)
		{
			// Only runs ResourcesDelete in the database; no file is removed by this method.
			try
			{
				ExecuteStoredProcedure ESP = null;

				// 构造存储过程参数 Hashtable
				PortalHashTable pht = new PortalHashTable("User", pUserName);
				pht.Add("LogicalPath", pLogicalPath);
      
				ESP = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "ResourcesDelete", pht);

				Hashtable parameterValues = (Hashtable)ESP.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);
			}
			catch (Exception e)
			{
				throw  e;
			}
		}// ResourcesDelete();
		//==========================================================================================
		/// <summary>
		/// 资源管理器移动
		/// </summary>
		/// <param name="pUserName">用户登录名</param>
		/// <param name="pOldLogicalPath">源逻辑路径</param>
		/// <param name="pNewLogicalPath">目标逻辑路径</param>
		/// <returns></returns>
		public static void ResourcesMove(string pUserName, string pOldLogicalPath, string pNewLogicalPath)
		{
			// Database-only, like the other Resources methods below: the file on disk is neither
			// moved nor checked here.
			try
			{
				ExecuteStoredProcedure ESP = null;
      
				// 构造存储过程参数 Hashtable
				PortalHashTable pht = new PortalHashTable("User", pUserName);
				pht.Add("OldLogicalPath", pOldLogicalPath);
				pht.Add("NewLogicalPath", pNewLogicalPath);

				ESP = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "ResourcesMove", pht);

				Hashtable parameterValues = (Hashtable)ESP.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);
			}
			catch (Exception e)
			{
				throw  e;
			}
		}// ResourcesMove();
		//==========================================================================================
		/// <summary>
		/// 资源管理器文件夹移动
		/// </summary>
		/// <param name="pUserName">用户登录名</param>
		/// <param name="pOldFolder">源逻辑文件夹</param>
		/// <param name="pNewFolder">目标逻辑文件夹</param>
		/// <returns></returns>
		public static void ResourcesFolderMove(string pUserName, string pOldFolder, string pNewFolder)
		{
			// The old and new folder paths are sent exactly as given; nothing here normalizes
			// slashes or case.
			try
			{
				ExecuteStoredProcedure ESP = null;
      
				// 构造存储过程参数 Hashtable
				PortalHashTable pht = new PortalHashTable("User", pUserName);
				pht.Add("OldFolder", pOldFolder);
				pht.Add("NewFolder", pNewFolder);

				ESP = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "ResourcesFolderMove", pht);

				Hashtable parameterValues = (Hashtable)ESP.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);
			}
			catch (Exception e)
			{
				throw  e;
			}
		}// ResourcesFolderMove();
		//==========================================================================================
		/// <summary>
		/// 资源管理器文件夹复制
		/// </summary>
		/// <param name="pUserName">用户登录名</param>
		/// <param name="pSourceFolder">源逻辑文件夹</param>
		/// <param name="pTargetFolder">目标逻辑文件夹</param>
		/// <returns></returns>
		public static void ResourcesFolderCopy(string pUserName, string pSourceFolder, string pTargetFolder)
		{
			// Copies the folder's records from source to target in the database only; no files are
			// copied here.
			try
			{
				ExecuteStoredProcedure ESP = null;
      
				// 构造存储过程参数 Hashtable
				PortalHashTable pht = new PortalHashTable("User", pUserName);
				pht.Add("SourceFolder", pSourceFolder);
				pht.Add("TargetFolder", pTargetFolder);

				ESP = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "ResourcesFolderCopy", pht);

				Hashtable parameterValues = (Hashtable)ESP.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);
			}
			catch (Exception e)
			{
				throw  e;
			}
		}// ResourcesFolderCopy();
		//==========================================================================================
		/// <summary>
		/// 资源管理器单文件拷贝
		/// </summary>
		/// <param name="pUserName">用户登录名</param>
		/// <param name="pSourceLogicalPath">源逻辑路径</param>
		/// <param name="pTargetLogicalPath">目标逻辑路径</param>
		/// <returns></returns>
		public static void ResourcesCopy(string pUserName, string pSourceLogicalPath, string pTargetLogicalPath)
		{
			// Copies a single file's record; as with the folder methods, the file system is not
			// touched.
			try
			{
				ExecuteStoredProcedure ESP = null;
      
				// 构造存储过程参数 Hashtable
				PortalHashTable pht = new PortalHashTable("User", pUserName);
				pht.Add("SourceLogicalPath", pSourceLogicalPath);
				pht.Add("TargetLogicalPath", pTargetLogicalPath);

				ESP = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "ResourcesCopy", pht);

				Hashtable parameterValues = (Hashtable)ESP.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);
			}
			catch (Exception e)
			{
				throw  e;
			}
		}// ResourcesCopy();
		//=====================================================================
	}// end class BLHelper
	//==========================================================================================
}// end namespace PortalComponent.BL
