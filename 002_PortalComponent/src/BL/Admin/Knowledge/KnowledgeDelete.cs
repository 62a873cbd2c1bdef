/*
 * Deletes knowledge-tree items of four kinds: main directories, subdirectories, page directories
 * and knowledge entries. Each item is a "Directory:ID" string. The two-argument constructor takes
 * a comma-separated list from DeleteConfirm, and the five-argument constructor builds a one-item
 * list from an enum value and an ID. Execute parses each entry, picks the matching delete stored
 * procedure, and first removes related files: menu icons and banners for main directories, and,
 * when the flags ask for it, per-culture multimedia and online-document files for knowledge
 * entries. Two private helpers read those file names from the stored content markup.
 */
using System;
using System.Web;
using System.Collections;
using System.Data;
using System.IO;
using System.Text.RegularExpressions;
using PortalComponent;
using PortalComponent.BL.DataAccess;
using PortalComponent.BL.Admin.Resource;


namespace PortalComponent.BL.Admin.Knowledge
{
	public class KnowledgeDelete: PortalComponentBase, IDelete
	{
		public string QueryPersistString
		{
			get { return mQueryPersistString; }
			set { mQueryPersistString = value; }
		}

		public string ClientImagesLogicalPath
		{
			get { return mClientImagesLogicalPath; }
			set { mClientImagesLogicalPath = value; }
		}

		/// <summary>
		/// Only the knowledge-entry branch uses this path, when deleting attached files. The
		/// two-argument constructor leaves it empty unless the setter is used.
		/// </summary>
		public string RandomResourceLogicalPath
		{
			get { return mRandomResourceLogicalPath; }
			set { mRandomResourceLogicalPath = value; }
		}

		/// <summary>
		/// These are public fields that default to false; callers set them after construction and
		/// before Execute. IsSystemMenu goes only to SubDirectoryDelete, while the other two
		/// control file removal for knowledge entries.
		/// </summary>
		public bool IsSystemMenu = false;
		public bool DeleteMultiMediaFile = false;
		public bool DeleteOnlineDocFile = false;

		/// <summary>
		/// Holds entries of the form "Directory:ID". While it is null, Execute does nothing.
		/// </summary>
		private string[] mArrayDeleteList = null;
		private string mQueryPersistString = "";
		private string mClientImagesLogicalPath = "";
		private string mRandomResourceLogicalPath = "";


		public KnowledgeDelete()
		{
		}

		public KnowledgeDelete(string pUserName, string pClientImagesLogicalPath)
		{
			UserName = pUserName;
			mClientImagesLogicalPath = pClientImagesLogicalPath;
			DeleteConfirm vDeleteConfirm = new DeleteConfirm();
			// DeleteList and QueryPersistString are read only after DeleteConfirm has built its
			// parameters. A blank list leaves mArrayDeleteList null.
			vDeleteConfirm.BuildStoredProcedureParameterValues();
			if (vDeleteConfirm.DeleteList.Trim().Length > 0)
				mArrayDeleteList = vDeleteConfirm.DeleteList.Split(',');
			mQueryPersistString = vDeleteConfirm.QueryPersistString;
		}

		public KnowledgeDelete(string pUserName, string pClientImagesLogicalPath, string pRandomResourceLogicalPath, KnowledgeDirectoryEnum pKnowledgeDirectory, int pKnowledgeItem)
		{
			IsSystemMenu = false;
			DeleteMultiMediaFile = false;
			DeleteOnlineDocFile = false;

			mArrayDeleteList = null;
			mQueryPersistString = "";
			mClientImagesLogicalPath = "";
			mRandomResourceLogicalPath = "";
			UserName = pUserName;
			mClientImagesLogicalPath = pClientImagesLogicalPath;
			mRandomResourceLogicalPath = pRandomResourceLogicalPath;
			// Produces a single entry; for example, Knowledge and 42 give "Knowledge:42".
			// Split(',') turns that into a one-element array, the same shape the list constructor
			// yields.
			string vCustomDeleteList = string.Format("{0}:{1}", pKnowledgeDirectory.ToString(), pKnowledgeItem);
			mArrayDeleteList = vCustomDeleteList.Split(',');
		}

		public void Execute()
		{
			try
			{
				if ((mArrayDeleteList != null) && (mArrayDeleteList.Length >= 1))
				{
					for (int i = 0; i <= (mArrayDeleteList.Length - 1); i++)
					{
						string vDeleteTarget = mArrayDeleteList[i].Trim();
						// Entries without a colon followed by digits are skipped without error.
						// The pattern is not anchored, so "SubDirectory:7" passes and splits into
						// "SubDirectory" and 7.
						if (Regex.IsMatch(vDeleteTarget, @".+\:\d+"))
						{
							string vDeleteDirectory = vDeleteTarget.Split(':')[0].Trim();
							int vDeleteKnowledgeID = CommonHelper.ReplaceNullInt(vDeleteTarget.Split(':')[1].Trim());
							// The name is matched ignoring case. A name that is not a
							// KnowledgeDirectoryEnum member makes Enum.Parse throw, and the outer
							// catch rethrows it, so later entries are not processed while earlier
							// ones stay deleted.
							switch ((KnowledgeDirectoryEnum)Enum.Parse(typeof(KnowledgeDirectoryEnum), vDeleteDirectory, true))
							{
								case KnowledgeDirectoryEnum.MainDirectory:
								// Both main-directory values share this branch.
								case KnowledgeDirectoryEnum.MainDirectoryAdmin:
									ExecuteStoredProcedure vDataAccessSelect = null;
									Hashtable vHashtableSelect = new Hashtable();
									DataTable vDataTableSelect;
									string vMenuName = "";
									string vBanner = "";
									// The menu name and banner map are fetched ahead of
									// MainDirectoryDelete because the icon and banner file names
									// are derived from them. When no row is found, both stay empty
									// and the file names are built from empty strings.
									vDataAccessSelect = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "MainDirectorySelect",
										new PortalHashTable("KnowledgeItem", vDeleteKnowledgeID));
									vDataTableSelect = (DataTable)vDataAccessSelect.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.DataTable);
									if ((vDataTableSelect != null) && (vDataTableSelect.Rows.Count > 0))
									{
										vMenuName = CommonHelper.ReplaceNullString(vDataTableSelect.Rows[0]["Name"].ToString());
										vBanner = CommonHelper.ReplaceNullString(vDataTableSelect.Rows[0]["BannerMap"].ToString());
									}
									// Every pairing of image format name and culture is tried.
									// Files that do not exist are passed over by the File.Exists
									// checks.
									foreach (string vTemp in Enum.GetNames(typeof(ClientImagesFormatEnum)))
									{
										foreach (DictionaryEntry vCultureEntry in CommonHelper.Cultures)
										{
											string vCulture = (string)vCultureEntry.Value;
											string vInActiveMainMenuIcon = HttpContext.Current.Server.MapPath(string.Format("{0}{1}",
												ClientImagesLogicalPath, CommonHelper.InActiveMainMenuIconNaming(vMenuName, vTemp, vCulture)));
											string vActiveMainMenuIcon = HttpContext.Current.Server.MapPath(string.Format("{0}{1}",
												ClientImagesLogicalPath, CommonHelper.ActiveMainMenuIconNaming(vMenuName, vTemp, vCulture)));

											if (File.Exists(vInActiveMainMenuIcon))
											{
												// A failed file delete is swallowed, so the
												// remaining icons and banners are still attempted
												// and the database delete still runs.
												try
												{
													File.Delete(vInActiveMainMenuIcon);
												}
												catch
												{
												}
											}
											if (File.Exists(vActiveMainMenuIcon))
											{
												try
												{
													File.Delete(vActiveMainMenuIcon);
												}
												catch
												{
												}
											}

											// The layer count comes from the banner map for this
											// culture. A count of 3 removes layers 1, 2 and 3,
											// while 0 or less removes none.
											int vLayers = CommonHelper.BannerLayersResolve(vBanner, vCulture);
											for (int vLayer = 1; vLayer <= vLayers; vLayer++)
											{
												string vBanner2 = HttpContext.Current.Server.MapPath(string.Format("{0}{1}",
													ClientImagesLogicalPath, CommonHelper.BannerNaming(vMenuName, vCulture, vLayer, vTemp)));
												if (File.Exists(vBanner2))
												{
													try
													{
														File.Delete(vBanner2);
													}
													catch
													{
													}
												}
											}
										}
									}

									// The database row is removed after the files, once the name
									// and banner map are no longer needed.
									PortalHashTable vParameters = new PortalHashTable("MainDirectoryID", vDeleteKnowledgeID);
									vParameters.Add("User", UserName);
									ExecuteStoredProcedure vDataAccess = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "MainDirectoryDelete", vParameters);
									vHashtableSelect = (Hashtable)vDataAccess.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);
									break;
								case KnowledgeDirectoryEnum.SubDirectory:
									ExecuteStoredProcedure vDataAccess2 = null;
									Hashtable vHashtable2 = new Hashtable();
									PortalHashTable vParameters2 = new PortalHashTable("SubDirectoryID", vDeleteKnowledgeID);
									// SubDirectoryDelete is the only procedure that receives
									// IsSystemMenu.
									vParameters2.Add("IsSystemMenu", IsSystemMenu);
									vParameters2.Add("User", UserName);
									vDataAccess2 = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "SubDirectoryDelete", vParameters2);
									vHashtable2 = (Hashtable)vDataAccess2.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);
									break;
								case KnowledgeDirectoryEnum.PageDirectory:
									ExecuteStoredProcedure vDataAccess3 = null;
									Hashtable vHashtable3 = new Hashtable();
									PortalHashTable vParameters3 = new PortalHashTable("PageDirectoryID", vDeleteKnowledgeID);
									vParameters3.Add("User", UserName);
									vDataAccess3 = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "PageDirectoryDelete", vParameters3);
									vHashtable3 = (Hashtable)vDataAccess3.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);
									break;
								case KnowledgeDirectoryEnum.Knowledge:
									// The file names are read from the item's stored content, so
									// attached files are removed culture by culture before
									// KnowledgeDelete runs. Each name goes to RandomResourceDelete
									// together with RandomResourceLogicalPath.
									if (DeleteMultiMediaFile)
									{
										foreach (DictionaryEntry vCultureEntry in CommonHelper.Cultures)
										{
											string vCulture = (string)vCultureEntry.Value;
											string vMultiMediaFileName = MultiMediaFileNameGet(vDeleteKnowledgeID, vCulture);
											RandomResourceDelete vRandomResourceDelete = new RandomResourceDelete(UserName, RandomResourceLogicalPath, vMultiMediaFileName);
											vRandomResourceDelete.Execute();
										}
									}
									
									if (DeleteOnlineDocFile)
									{
										foreach (DictionaryEntry vCultureEntry in CommonHelper.Cultures)
										{
											string vCulture = (string)vCultureEntry.Value;
											string vOnlineDocFileName = OnlineDocFileNameGet(vDeleteKnowledgeID, vCulture);
											RandomResourceDelete vRandomResourceDelete = new RandomResourceDelete(UserName, RandomResourceLogicalPath, vOnlineDocFileName);
											vRandomResourceDelete.Execute();
										}
									}

									ExecuteStoredProcedure vDataAccess4 = null;
									Hashtable vHashtable4 = new Hashtable();
									PortalHashTable vParameters4 = new PortalHashTable("KnowledgeID", vDeleteKnowledgeID);
									vParameters4.Add("User", UserName);
									vDataAccess4 = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "KnowledgeDelete", vParameters4);
									vHashtable4 = (Hashtable)vDataAccess4.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);
									break;
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// Reads every content row of the item and takes the first one whose Culture equals
		/// pCulture, ignoring case and surrounding spaces. It returns the file name recorded inside
		/// that row's MultiMedia comment block. The result is empty when no row matches, the block
		/// or attribute is absent, or the query throws.
		/// </summary>
		private string MultiMediaFileNameGet(int pKnowledgeItem, string pCulture)
		{
			string vResult = "";
			try
			{
				PortalHashTable vParameters = new PortalHashTable("KnowledgeItem", pKnowledgeItem);
				ExecuteStoredProcedure vDataAccess = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "KnowledgeContentSelect", vParameters);
				DataTable vDataTable = (DataTable)vDataAccess.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.DataTable);
				if (vDataTable.Rows.Count >= 1)
				{
					foreach (DataRow vRow in vDataTable.Rows)
					{
						if (CommonHelper.ReplaceNullString(vRow["Culture"].ToString()).Trim().ToLower() == pCulture.Trim().ToLower())
						{
							string vContent = CommonHelper.ReplaceNullString(vRow["Content"].ToString());
							// The match is greedy, so it spans from the first opening marker to
							// the last closing one in the content.
							string vContentSub = Regex.Match(vContent, @"(?<=\<!--MultiMedia)[\s\S]+(?=MultiMedia--\>)", RegexOptions.IgnoreCase).Value;
							try
							{
								// The FileName value is first decoded as Base64 of UTF-8 text, and
								// the raw value is used if decoding throws. For
								// FileName='clip.mp4' the dot makes decoding fail, so "clip.mp4"
								// is returned. An absent attribute yields "", which decodes to "".
								vResult = System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(Regex.Match(vContentSub, @"(?<=FileName=')[^']+(?=')", RegexOptions.IgnoreCase).Value));
							}
							catch
							{
								vResult = Regex.Match(vContentSub, @"(?<=FileName=')[^']+(?=')", RegexOptions.IgnoreCase).Value;
							}
							break;
						}
					}
				}
			}
			catch
			{
				vResult = "";
			}
			return vResult;
		}

		/// <summary>
		/// Follows the same steps as MultiMediaFileNameGet, but reads the OnlineDoc comment block
		/// instead.
		/// </summary>
		private string OnlineDocFileNameGet(int pKnowledgeItem, string pCulture)
		{
			string vResult = "";
			try
			{
				PortalHashTable vParameters = new PortalHashTable("KnowledgeItem", pKnowledgeItem);
				ExecuteStoredProcedure vDataAccess = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "KnowledgeContentSelect", vParameters);
				DataTable vDataTable = (DataTable)vDataAccess.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.DataTable);
				if (vDataTable.Rows.Count >= 1)
				{
					foreach (DataRow vRow in vDataTable.Rows)
					{
						if (CommonHelper.ReplaceNullString(vRow["Culture"].ToString()).Trim().ToLower() == pCulture.Trim().ToLower())
						{
							string vContent = CommonHelper.ReplaceNullString(vRow["Content"].ToString());
							string vContentSub = Regex.Match(vContent, @"(?<=\<!--OnlineDoc)[\s\S]+(?=OnlineDoc--\>)", RegexOptions.IgnoreCase).Value;
							try
							{
								vResult = System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(Regex.Match(vContentSub, @"(?<=FileName=')[^']+(?=')", RegexOptions.IgnoreCase).Value));
							}
							catch
							{
								vResult = Regex.Match(vContentSub, @"(?<=FileName=')[^']+(?=')", RegexOptions.IgnoreCase).Value;
							}
							break;
						}
					}
				}
			}
			catch
			{
				vResult = "";
			}
			return vResult;
		}
	}
}
