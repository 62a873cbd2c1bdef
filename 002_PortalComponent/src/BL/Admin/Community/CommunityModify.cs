/*
 * Saves edits to a community or forum in the community tree. Execute reads the submitted form
 * through CommunityUI, updates the main record with one stored procedure, and then updates each
 * culture's texts with one call per culture. For a community it also merges the per-culture banner
 * options with the stored ones, and renames icon and banner files when the name changed. It then
 * stores newly uploaded icons and banners, and rebuilds the client style sheet when an icon
 * changes the menu height. After Execute, callers read RedirectBack, and for forums also ForumName
 * and ForumNameOld.
 */
using System;
using System.IO;
using System.Collections;
using System.Data.SqlClient;
using System.Web;
using System.Security.Cryptography;

using PortalComponent.BL.DataAccess;
using PortalComponent.UI.Admin.Community;
using PortalComponent.UI;

namespace PortalComponent.BL.Admin.Community
{
	/// <summary>
	/// 社区树条目修改类 用于社区树条目修改
	/// </summary>
	public class CommunityModify : PortalComponentBase
	{
		// 客户端用到的图片文件的逻辑路径
		private string mClientImagesLogicalPath = "";
		// 社区目录
		private CommunityDirectoryEnum mCommunityDirectory = CommunityDirectoryEnum.Community; 
		// 社区条目标识
		private int mCommunityItem = 0;
		// 处理完毕后需要返回的 Url
		private string mRedirectBack = "";

		/// <summary>
		/// 当修改的是论坛时存储论坛名称 
		/// </summary>
		public string ForumName = "";
		
		/// <summary>
		/// 当修改的是论坛时存储之前的论坛名称
		/// </summary>
		public string ForumNameOld = "";

		/// <summary>
		/// 背景图层2存储数据块 
		/// </summary>
		public string BannerLayer2Save = "";

		// ************************************* Property

		public string ClientImagesLogicalPath {
			get { return mClientImagesLogicalPath; }
			set { mClientImagesLogicalPath = value; }
		}

		public CommunityDirectoryEnum CommunityDirectory {
			get { return mCommunityDirectory; }
			set { mCommunityDirectory = value; }
		}

		public int CommunityItem {
			get { return mCommunityItem; }
			set { mCommunityItem = value; }
		}

		public string RedirectBack {
			get { return mRedirectBack; }
			set { mRedirectBack = value; }
		}

		/// <summary>
		/// 初始化社区树条目修改类对象
		/// </summary>
		public CommunityModify () : base ()
		{
			// do nothing ...
		}

		/// <summary>
		/// 初始化社区树条目修改类对象
		/// </summary>
		/// <param name="pUserName">用户名</param>
		/// <param name="pCommunityDirectory">社区目录</param>
		/// <param name="pCommunityItem">社区条目标识</param>
		/// <param name="pClientImagesLogicalPath">客户端用到的图片文件的逻辑路径</param>
		public CommunityModify (string pUserName, string pClientImagesLogicalPath, CommunityDirectoryEnum pCommunityDirectory, int pCommunityItem)
		{
			// Only stores the values; the form data itself is read later in Execute through
			// CommunityUI.
			UserName                 = pUserName;
			mClientImagesLogicalPath = pClientImagesLogicalPath;
			mCommunityDirectory      = pCommunityDirectory;
			mCommunityItem           = pCommunityItem;
		}

		/// <summary>
		/// 真正的社区树条目修改方法
		/// </summary>
		public void Execute ()
		{
			try {
				switch (mCommunityDirectory)
				{
					case CommunityDirectoryEnum.Community:
					{
						// 取得当前条目的社区目录名称
						string v_MainDirectoryName = UIHelper.GetCommunityNameFromCommunityID(UserName, mCommunityItem);

						// -------------------

						ExecuteStoredProcedure StoredProcedureObj = null;
						Hashtable DataObj = new Hashtable ();
				
						// BannerLayer2Save is handed to the UI object before its parameters are
						// built. The same value is used below to merge banner options and to
						// choose which banner file an upload replaces.
						CommunityUI CommunityUIObj = new CommunityUI(mClientImagesLogicalPath, mCommunityDirectory);
						CommunityUIObj.BannerLayer2Save = BannerLayer2Save;
					
						// 修改社区树项目之前检索控件项目数据对象中 BannerMap 以及 BannerContentLayer 选项相关内容
						// -------------------------------------------------------
						PortalHashTable v_PortalPortalHashTableObj = new PortalHashTable (CommunityUIObj.BuildStoredProcedureParameterValues());
						// The old banner settings are fetched by the old name before the update
						// overwrites them. MultiCultureMultiBannerLayerOptionValueBuild then
						// merges each old value with the form's new value and BannerLayer2Save,
						// and the merged strings replace the form's BannerMap and
						// BannerContentLayer entries.
						string v_BannerMapOld                  = UIHelper.GetBannerMapByMainDirectoryName            (UserName, v_MainDirectoryName);
						string v_BannerContentLayerOld         = UIHelper.GetBannerContentLayerByMainDirectoryName   (UserName, v_MainDirectoryName);
						string v_BannerMapNew                  = v_PortalPortalHashTableObj["BannerMap"].ToString();
						string v_BannerContentLayerNew         = v_PortalPortalHashTableObj["BannerContentLayer"].ToString();
						v_PortalPortalHashTableObj["BannerMap"]                  = CommonHelper.MultiCultureMultiBannerLayerOptionValueBuild(v_BannerMapOld,          v_BannerMapNew,         BannerLayer2Save);
						v_PortalPortalHashTableObj["BannerContentLayer"]         = CommonHelper.MultiCultureMultiBannerLayerOptionValueBuild(v_BannerContentLayerOld, v_BannerContentLayerNew, BannerLayer2Save);
						
						// -------------------
						v_PortalPortalHashTableObj.Add("User", UserName);									
						// User and CommunityID are the only keys added to the form's parameters
						// before the main update.
						v_PortalPortalHashTableObj.Add("CommunityID", mCommunityItem);									

						StoredProcedureObj = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "CommunityModify"
					
							,v_PortalPortalHashTableObj);
						// The main record is updated before any file is renamed or saved, so a
						// later file error leaves the database already changed.
						Hashtable v_ErrorInfoObj = (Hashtable) StoredProcedureObj.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);

						//	当修改了论坛名称时需要修正客户端相关文件名称
						//----------------------------------------------------------
						ArrayList v_CultureList = CommonHelper.Cultures;

						// Names are compared trimmed and ignoring case, so changing "News" to "
						// news" renames nothing. When the names differ, every culture and format
						// is tried for the inactive icon, the active icon and each banner layer,
						// moving old-name files to new-name paths.
						if (v_MainDirectoryName.Trim().ToLower() != CommunityUIObj.Name.Trim().ToLower() && v_CultureList != null) {
							for (int i = 0; i <= v_CultureList.Count - 1; i ++) {
								string v_Culture = (string) ((DictionaryEntry) v_CultureList[i]).Value;
								foreach (string v_ClientImagesFormat in Enum.GetNames(typeof(ClientImagesFormatEnum))) {
									string v_FilePath1 = HttpContext.Current.Server.MapPath(String.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.InActiveMainMenuIconNaming(v_MainDirectoryName, v_ClientImagesFormat, v_Culture)));
									string v_FilePath2 = HttpContext.Current.Server.MapPath(String.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.InActiveMainMenuIconNaming(CommunityUIObj.Name, v_ClientImagesFormat, v_Culture)));
									if (File.Exists(v_FilePath1)) {
										try {
											// A failed move, for example when a file already
											// exists at the new path, is ignored, and the old file
											// stays where it is.
											File.Move(v_FilePath1, v_FilePath2);
										} catch {}
									}

									string v_FilePath3 = HttpContext.Current.Server.MapPath(String.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.ActiveMainMenuIconNaming(v_MainDirectoryName, v_ClientImagesFormat, v_Culture)));
									string v_FilePath4 = HttpContext.Current.Server.MapPath(String.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.ActiveMainMenuIconNaming(CommunityUIObj.Name, v_ClientImagesFormat, v_Culture)));
									if (File.Exists(v_FilePath3)) {
										try {
											File.Move(v_FilePath3, v_FilePath4);
										} catch {}
									}

									// Every banner layer of this culture, as counted in the
									// stored banner map, is renamed.
									int v_BannerLayers = CommonHelper.BannerLayersResolve(v_BannerMapOld, v_Culture);
									// The count comes from the old banner map, the one in effect
									// before this edit, so only layers recorded under the old name
									// are moved. A count of 0 moves none.
									for (int v_BannerLayer = 1; v_BannerLayer <= v_BannerLayers; v_BannerLayer ++) {
										string v_FilePath5 = HttpContext.Current.Server.MapPath(String.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.BannerNaming(v_MainDirectoryName, v_Culture, v_BannerLayer, v_ClientImagesFormat)));
										string v_FilePath6 = HttpContext.Current.Server.MapPath(String.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.BannerNaming(CommunityUIObj.Name, v_Culture, v_BannerLayer, v_ClientImagesFormat)));
										if (File.Exists(v_FilePath5)) {
											try {
												File.Move(v_FilePath5,  v_FilePath6);
											} catch {}
										}
									}
								}
							}
						}

						// 重新生成客户端图片文件
						//----------------------------------------------------------
						bool v_ViewStateChanged = false;
						
						// InActiveMenuItemIcon 
						if (v_CultureList != null && CommunityUIObj.InActiveMainMenuIcon != null) {
							for (int i = 0; i <= v_CultureList.Count - 1; i ++) {
								string v_Culture = (string) ((DictionaryEntry) v_CultureList[i]).Value;
								if (CommunityUIObj.InActiveMainMenuIcon[i] != null) {
									HttpPostedFile v_PostedFileObj = (HttpPostedFile) CommunityUIObj.InActiveMainMenuIcon[i];
									string v_SavedName             = (string)         CommunityUIObj.InActiveMainMenuIconName[i];
									// ResolveClientImagePath throws for a name outside the image
									// folder or with an extension that is not an image format.
									// That aborts Execute after the database update and the
									// renames above have already happened.
									string v_SavedPath  = ResolveClientImagePath(v_SavedName);
									// Every format of this icon under the new name is deleted
									// first, so an upload in a different format does not leave an
									// older file next to it.
									foreach (string v_ClientImagesFormat in Enum.GetNames(typeof(ClientImagesFormatEnum))) {
										string v_FilePath = HttpContext.Current.Server.MapPath(String.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.InActiveMainMenuIconNaming(CommunityUIObj.Name, v_ClientImagesFormat, v_Culture)));
										if (File.Exists(v_FilePath)) {
											try {
												File.Delete(v_FilePath);
											} catch {}
										}
									}
									string v_DirName    = System.IO.Path.GetDirectoryName(v_SavedPath);
									// The target folder is created when missing, so SaveAs has
									// somewhere to write.
									if (!Directory.Exists(v_DirName)) Directory.CreateDirectory(v_DirName);
									v_PostedFileObj.SaveAs(v_SavedPath);
									// The height is measured from the saved file. When the
									// MainMenuRenderOption option is "4", a positive height is
									// stored as MainMenuHeight. With several uploads the last one
									// measured wins, because each overwrites the option.
									int v_Height = CommonHelper.MeasureClientImages(v_SavedName, false).Height;
									if (CommonHelper.GetOption("MainMenuRenderOption").Trim() == "4" && v_Height > 0) {
										CommonHelper.SetOption("MainMenuHeight", v_Height.ToString());
										v_ViewStateChanged = true;
									}			
								}
							}
						}

						// ActiveMenuItemIcon 
						if (v_CultureList != null && CommunityUIObj.ActiveMainMenuIcon != null) {
							for (int i = 0; i <= v_CultureList.Count - 1; i ++) {
								string v_Culture = (string) ((DictionaryEntry) v_CultureList[i]).Value;
								if (CommunityUIObj.ActiveMainMenuIcon[i] != null) {
									HttpPostedFile v_PostedFileObj = (HttpPostedFile) CommunityUIObj.ActiveMainMenuIcon[i];
									string v_SavedName             = (string)         CommunityUIObj.ActiveMainMenuIconName[i];
									string v_SavedPath  = ResolveClientImagePath(v_SavedName);
									foreach (string v_ClientImagesFormat in Enum.GetNames(typeof(ClientImagesFormatEnum))) {
										string v_FilePath = HttpContext.Current.Server.MapPath(String.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.ActiveMainMenuIconNaming(CommunityUIObj.Name, v_ClientImagesFormat, v_Culture)));
										if (File.Exists(v_FilePath)) {
											try {
												File.Delete(v_FilePath);
											} catch {}
										}
									}
									string v_DirName    = System.IO.Path.GetDirectoryName(v_SavedPath);
									if (!Directory.Exists(v_DirName)) Directory.CreateDirectory(v_DirName);
									v_PostedFileObj.SaveAs(v_SavedPath);
									int v_Height = CommonHelper.MeasureClientImages(v_SavedName, false).Height;
									if (CommonHelper.GetOption("MainMenuRenderOption").Trim() == "4" && v_Height > 0) {
										CommonHelper.SetOption("MainMenuHeight", v_Height.ToString());
										v_ViewStateChanged = true;
									}
								}
							}
						}

						// 如果菜单高度变化了修正系统Options，重新刷新选项并重新生成客户端 CSS 样式表
						// -------------------------------------------------------
						if (v_ViewStateChanged) {
							CommonHelper.RefreshOptions();
							CommonHelper.GenerateClientStyleSheet(mClientImagesLogicalPath);
						}

						// Banner 
						if (v_CultureList != null && CommunityUIObj.Banner != null) {
							for (int i = 0; i <= v_CultureList.Count - 1; i ++) {
								string v_Culture = (string) ((DictionaryEntry) v_CultureList[i]).Value;
								if (CommunityUIObj.Banner[i] != null) {
									HttpPostedFile v_PostedFileObj = (HttpPostedFile) CommunityUIObj.Banner[i];
									string v_SavedName             = (string)         CommunityUIObj.BannerName[i];
									string v_SavedPath  = ResolveClientImagePath(v_SavedName);
									foreach (string v_ClientImagesFormat in Enum.GetNames(typeof(ClientImagesFormatEnum))) {
										// BannerLayerResolve picks, from BannerLayer2Save, the
										// single layer being saved for this culture. Only that
										// layer's file is deleted in each format before the upload
										// is written, so other layers stay untouched.
										int v_BannerLayers             = CommonHelper.BannerLayerResolve(BannerLayer2Save,  v_Culture);
										string v_FilePath              = HttpContext.Current.Server.MapPath(String.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.BannerNaming(CommunityUIObj.Name, v_Culture, v_BannerLayers, v_ClientImagesFormat)));
										if (File.Exists(v_FilePath)) {
											try {
												File.Delete(v_FilePath);
											} catch {}
										}
									}
									string v_DirName    = System.IO.Path.GetDirectoryName(v_SavedPath);
									if (!Directory.Exists(v_DirName)) Directory.CreateDirectory(v_DirName);
									v_PostedFileObj.SaveAs(v_SavedPath);
								}
							}
						}


						//	修改社区目录下各种内容
						//----------------------------------------------------------
						StoredProcedureObj = null;
						DataObj = new Hashtable ();
							
						// 循环记录条目
						// -------------------------------
						for (int i = 0; i <= CommunityUIObj.Culture.Count - 1; i ++) {	
							PortalHashTable v_PortalCommunityContentPortalHashTableObj = new PortalHashTable();

							v_PortalCommunityContentPortalHashTableObj.Add("Culture",                                 CommunityUIObj.Culture[i]                                        );
							v_PortalCommunityContentPortalHashTableObj.Add("Title",                                   CommunityUIObj.Title[i]                                          );
							v_PortalCommunityContentPortalHashTableObj.Add("Description",                             CommunityUIObj.Description[i]                                    );
							v_PortalCommunityContentPortalHashTableObj.Add("Hidden",                                  CommunityUIObj.Hidden[i]                                         );
							v_PortalCommunityContentPortalHashTableObj.Add("CommandTitleTaskList",                    CommunityUIObj.CommandTitleTaskList[i]                           );
							v_PortalCommunityContentPortalHashTableObj.Add("CommandTitleTaskListDescription",         CommunityUIObj.CommandTitleTaskListDescription[i]                );
							v_PortalCommunityContentPortalHashTableObj.Add("CommandTitleAdd",                         CommunityUIObj.CommandTitleAdd[i]                                );
							v_PortalCommunityContentPortalHashTableObj.Add("CommandTitleAddDescription",              CommunityUIObj.CommandTitleAddDescription[i]                     );
							v_PortalCommunityContentPortalHashTableObj.Add("CommandTitleQuery",                       CommunityUIObj.CommandTitleQuery[i]                              );
							v_PortalCommunityContentPortalHashTableObj.Add("CommandTitleQueryDescription",            CommunityUIObj.CommandTitleQueryDescription[i]                   );
							v_PortalCommunityContentPortalHashTableObj.Add("TopicStatusCustomizationEmptyTopic",      CommunityUIObj.TopicStatusCustomizationEmptyTopic[i]             );
							v_PortalCommunityContentPortalHashTableObj.Add("TopicStatusCustomizationSolidTopic",      CommunityUIObj.TopicStatusCustomizationSolidTopic[i]             );
							v_PortalCommunityContentPortalHashTableObj.Add("TopicStatusCustomizationHotTopic",        CommunityUIObj.TopicStatusCustomizationHotTopic[i]               );
							v_PortalCommunityContentPortalHashTableObj.Add("TopicStatusCustomizationEliteTopic",      CommunityUIObj.TopicStatusCustomizationEliteTopic[i]             );
							v_PortalCommunityContentPortalHashTableObj.Add("TopicStatusCustomizationTabooTopic",      CommunityUIObj.TopicStatusCustomizationTabooTopic[i]             );
							v_PortalCommunityContentPortalHashTableObj.Add("TopicStatusCustomizationStickyTopic",     CommunityUIObj.TopicStatusCustomizationStickyTopic[i]            );
							v_PortalCommunityContentPortalHashTableObj.Add("TopicCommandSetEliteTopic",               CommunityUIObj.TopicCommandSetEliteTopic[i]                      );
							v_PortalCommunityContentPortalHashTableObj.Add("TopicCommandSetTabooTopic",               CommunityUIObj.TopicCommandSetTabooTopic[i]                      );
							v_PortalCommunityContentPortalHashTableObj.Add("TopicCommandSetStickyTopic",              CommunityUIObj.TopicCommandSetStickyTopic[i]                     );
							
							// -------------------
							v_PortalCommunityContentPortalHashTableObj.Add("User", UserName);									
							// Each per-culture call repeats the User and CommunityID keys used by
							// the main update.
							v_PortalCommunityContentPortalHashTableObj.Add("CommunityID", mCommunityItem);									

							StoredProcedureObj = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "CommunityContentModify"
					
								,v_PortalCommunityContentPortalHashTableObj);
							v_ErrorInfoObj = (Hashtable) StoredProcedureObj.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);
						}
						
						// 重定向返回URL
						mRedirectBack = CommunityUIObj.RedirectBack;
					}
					break;
					// Forum edits only touch database records; no image files are renamed or
					// stored.
					case CommunityDirectoryEnum.Forum:
					{
						ExecuteStoredProcedure StoredProcedureObj = null;
						Hashtable DataObj = new Hashtable ();
							
						CommunityUI CommunityUIObj = new CommunityUI (mCommunityDirectory);
						
						// 修改论坛数据
						// -------------------------------------------------------
						PortalHashTable v_PortalHashTableObj = new PortalHashTable (CommunityUIObj.BuildStoredProcedureParameterValues());
						v_PortalHashTableObj.Add("User",    UserName);									
						// The forum id goes under ForumID rather than CommunityID, and the same
						// key is repeated in each per-culture ForumContentModify call below.
						v_PortalHashTableObj.Add("ForumID", mCommunityItem);									

						StoredProcedureObj = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "ForumModify"
					
							,v_PortalHashTableObj);
						Hashtable v_ErrorInfoObj = (Hashtable) StoredProcedureObj.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);
						
						// 循环记录条目
						// -------------------------------
						StoredProcedureObj = null;
						DataObj = new Hashtable ();
						
						// This is the same per-culture loop as for communities, with one
						// ForumContentModify call per entry in Culture.
						for (int i = 0; i <= CommunityUIObj.Culture.Count - 1; i ++) {	
							PortalHashTable v_PortalForumContentPortalHashTableObj = new PortalHashTable();

							v_PortalForumContentPortalHashTableObj.Add("Culture",                     CommunityUIObj.Culture[i]                            );
							v_PortalForumContentPortalHashTableObj.Add("Title",                       CommunityUIObj.Title[i]                              );
							v_PortalForumContentPortalHashTableObj.Add("Description",                 CommunityUIObj.Description[i]                        );
							v_PortalForumContentPortalHashTableObj.Add("Hidden",                      CommunityUIObj.Hidden[i]                             );
							v_PortalForumContentPortalHashTableObj.Add("CommandTitleTaskList",        CommunityUIObj.CommandTitleTaskList[i]               );
							v_PortalForumContentPortalHashTableObj.Add("CommandTitleTaskListDescription",         CommunityUIObj.CommandTitleTaskListDescription[i]);
							v_PortalForumContentPortalHashTableObj.Add("CommandTitleAdd",             CommunityUIObj.CommandTitleAdd[i]                    );
							v_PortalForumContentPortalHashTableObj.Add("CommandTitleAddDescription",              CommunityUIObj.CommandTitleAddDescription[i]     );
							v_PortalForumContentPortalHashTableObj.Add("CommandTitleQuery",           CommunityUIObj.CommandTitleQuery[i]                  );
							v_PortalForumContentPortalHashTableObj.Add("CommandTitleQueryDescription",            CommunityUIObj.CommandTitleQueryDescription[i]   );
							v_PortalForumContentPortalHashTableObj.Add("TopicStatusCustomizationEmptyTopic",      CommunityUIObj.TopicStatusCustomizationEmptyTopic[i]);
							v_PortalForumContentPortalHashTableObj.Add("TopicStatusCustomizationSolidTopic",      CommunityUIObj.TopicStatusCustomizationSolidTopic[i]);
							v_PortalForumContentPortalHashTableObj.Add("TopicStatusCustomizationHotTopic",        CommunityUIObj.TopicStatusCustomizationHotTopic[i]);
							v_PortalForumContentPortalHashTableObj.Add("TopicStatusCustomizationEliteTopic",      CommunityUIObj.TopicStatusCustomizationEliteTopic[i]);
							v_PortalForumContentPortalHashTableObj.Add("TopicStatusCustomizationTabooTopic",      CommunityUIObj.TopicStatusCustomizationTabooTopic[i]);
							v_PortalForumContentPortalHashTableObj.Add("TopicStatusCustomizationStickyTopic",     CommunityUIObj.TopicStatusCustomizationStickyTopic[i]);
							v_PortalForumContentPortalHashTableObj.Add("TopicCommandSetEliteTopic",   CommunityUIObj.TopicCommandSetEliteTopic[i]          );
							v_PortalForumContentPortalHashTableObj.Add("TopicCommandSetTabooTopic",   CommunityUIObj.TopicCommandSetTabooTopic[i]          );
							v_PortalForumContentPortalHashTableObj.Add("TopicCommandSetStickyTopic",  CommunityUIObj.TopicCommandSetStickyTopic[i]         );
							
							// -------------------
							v_PortalForumContentPortalHashTableObj.Add("User", UserName);									
							v_PortalForumContentPortalHashTableObj.Add("ForumID", mCommunityItem);									

							StoredProcedureObj = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "ForumContentModify"
					
								,v_PortalForumContentPortalHashTableObj);
							v_ErrorInfoObj = (Hashtable) StoredProcedureObj.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);
						}
						
						// 重定向返回URL
						// -------------------------------
						mRedirectBack = CommunityUIObj.RedirectBack;
						
						// 供调用者使用的变量
						// -------------------------------
						ForumName     = CommunityUIObj.ForumName;
						// ForumName and ForumNameOld are filled only in this branch. After a
						// community edit they keep their previous values, which are empty by
						// default.
						ForumNameOld  = CommunityUIObj.ForumNameOld;
					}
					break;
				}
			} catch (Exception e) {
				throw e;
			}
		}

		/// <summary>
		/// 取得客户端图片文件的物理路径，路径须位于客户端图片目录下且扩展名为客户端图片格式
		/// </summary>
		/// <param name="pSavedName">客户端图片文件的逻辑路径</param>
		/// <returns>客户端图片文件的物理路径</returns>
		private string ResolveClientImagePath (string pSavedName)
		{
			// Both the image folder and the requested name are mapped to physical paths and
			// normalized by GetFullPath. Any ".." segments are therefore resolved before the
			// check, and a name that reaches above the folder fails it.
			string v_BasePath  = System.IO.Path.GetFullPath(HttpContext.Current.Server.MapPath(mClientImagesLogicalPath));
			string v_SavedPath = System.IO.Path.GetFullPath(HttpContext.Current.Server.MapPath(pSavedName));
			// The trailing separator keeps a sibling folder from passing the prefix test. With the
			// base C:\site\Images\, the path C:\site\Images2\a.gif does not match, though it would
			// match C:\site\Images without the separator.
			if (!v_BasePath.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString())) v_BasePath += System.IO.Path.DirectorySeparatorChar;
			// The prefix test ignores case.
			if (!v_SavedPath.StartsWith(v_BasePath, StringComparison.OrdinalIgnoreCase)) {
				throw new ArgumentException("Invalid client image file name.", "pSavedName");
			}
			// The extension, without its dot, must equal one of the ClientImagesFormatEnum names,
			// ignoring case. A file with no extension gives an empty string, which matches no name
			// and is rejected.
			string v_Extension = System.IO.Path.GetExtension(v_SavedPath).TrimStart('.');
			foreach (string v_ClientImagesFormat in Enum.GetNames(typeof(ClientImagesFormatEnum))) {
				if (String.Equals(v_Extension, v_ClientImagesFormat, StringComparison.OrdinalIgnoreCase)) return v_SavedPath;
			}
			throw new ArgumentException("Invalid client image file name.", "pSavedName");
		}
	}
}
