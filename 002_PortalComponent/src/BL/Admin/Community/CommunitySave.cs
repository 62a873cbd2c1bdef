/*
 * Saves a community or a forum from the admin form through stored procedures. For Community, and
 * for any directory value other than Forum, it saves the header row with rewritten banner values
 * through CommunitySave and takes the new ID. It then replaces uploaded menu icons and banners on
 * disk for each culture, possibly updating MainMenuHeight and rebuilding the style sheet, and
 * saves one content row per culture under that ID. For Forum, it saves the header under the Parent
 * community through ForumSave, then saves per-culture content rows under the forum's new ID. After
 * either branch, NewID, Name and RedirectBack hold the results.
 */
using System;
using System.Collections;
using System.IO;
using System.Web;
using PortalComponent.BL.DataAccess;
using PortalComponent.UI.Admin.Community;

namespace PortalComponent.BL.Admin.Community
{
	public class CommunitySave : PortalComponentBase
	{
		/// <summary>
		/// This is the virtual path prefix for client images; it is given to CommunityUI and put
		/// before each icon and banner name whose old files are deleted.
		/// </summary>
		private string mClientImagesLogicalPath = "";
		private CommunityDirectoryEnum mCommunityDirectory = CommunityDirectoryEnum.Community;
		/// <summary>
		/// The parent community ID is read only in the Forum branch, where it is sent as
		/// CommunityID to ForumSave.
		/// </summary>
		private int mParent = 0;
		/// <summary>
		/// Execute sets this from the oNewID output of CommunitySave or ForumSave; it stays 0 until
		/// then and becomes the key for every per-culture content row.
		/// </summary>
		private int mNewID = 0;
		private string mRedirectBack = "";

		/// <summary>
		/// Execute copies this from CommunityUI.Name at the end of either branch.
		/// </summary>
		public string Name = "";
		/// <summary>
		/// This banner layer selection goes to CommunityUI, feeds the rebuilt BannerMap and
		/// BannerContentLayer values, and selects per culture which banner layer's old files are
		/// deleted; only the Community branch uses it.
		/// </summary>
		public string BannerLayer2Save = "";

		public CommunitySave()
		{
		}

		public CommunitySave(string pUserName, string pClientImagesLogicalPath, CommunityDirectoryEnum pCommunityDirectory, int pParent)
		{
			UserName = pUserName;
			mClientImagesLogicalPath = pClientImagesLogicalPath;
			mCommunityDirectory = pCommunityDirectory;
			mParent = pParent;
		}

		public string ClientImagesLogicalPath
		{
			get { return mClientImagesLogicalPath; }
			set { mClientImagesLogicalPath = value; }
		}

		public CommunityDirectoryEnum CommunityDirectory
		{
			get { return mCommunityDirectory; }
			set { mCommunityDirectory = value; }
		}

		public int Parent
		{
			get { return mParent; }
			set { mParent = value; }
		}

		/// <summary>
		/// There is no setter; only Execute assigns the value.
		/// </summary>
		public int NewID
		{
			get { return mNewID; }
		}

		/// <summary>
		/// Execute overwrites this with the form's value, so a value set before the call does not
		/// survive it.
		/// </summary>
		public string RedirectBack
		{
			get { return mRedirectBack; }
			set { mRedirectBack = value; }
		}

		public void Execute()
		{
			try
			{
				// Community and any unlisted value take the first branch, which also handles image
				// uploads; only Forum takes the second branch, which handles no files.
				switch (mCommunityDirectory)
				{
					case CommunityDirectoryEnum.Community:
					default:
						ExecuteStoredProcedure LExecuteStoredProcedure = null;
						Hashtable LResultTable = new Hashtable();

						// The UI object supplies the parameter values, the uploaded files and the
						// per-culture lists that everything below reads.
						CommunityUI LCommunityUI = new CommunityUI(mClientImagesLogicalPath, mCommunityDirectory);
						LCommunityUI.BannerLayer2Save = BannerLayer2Save;

						PortalHashTable LParameter = new PortalHashTable(LCommunityUI.BuildStoredProcedureParameterValues());
						string LBannerMap0 = "";
						string LBannerContentLayer0 = "";
						string LBannerMap = LParameter["BannerMap"].ToString();
						string LBannerContentLayer = LParameter["BannerContentLayer"].ToString();

						// The posted banner map and content layer values are rebuilt with
						// BannerLayer2Save and replace the raw entries before the header save.
						LParameter["BannerMap"] = CommonHelper.MultiCultureMultiBannerLayerOptionValueBuild(LBannerMap0, LBannerMap, BannerLayer2Save);
						LParameter["BannerContentLayer"] = CommonHelper.MultiCultureMultiBannerLayerOptionValueBuild(LBannerContentLayer0, LBannerContentLayer, BannerLayer2Save);


						LParameter.Add("User", UserName);
						// oNewID is added with a null value as the output slot; the result table
						// returns the saved community ID under the same key.
						LParameter.Add("oNewID", null);
						LExecuteStoredProcedure = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "CommunitySave", LParameter);
						LResultTable = (System.Collections.Hashtable)LExecuteStoredProcedure.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);
						// The returned text is turned into the ID. Every CommunityContentSave call
						// below sends this value as CommunityID, so the header save has to run
						// first.
						mNewID = CommonHelper.ReplaceNullInt(LResultTable["oNewID"].ToString());
						// This is set when an uploaded icon changes MainMenuHeight, so the options
						// refresh and the style sheet rebuild run once after both icon loops
						// instead of once per file.
						bool MustRefresh = false;
						ArrayList LCultures = CommonHelper.Cultures;
						// Icon slots line up with the Cultures list by index, so slot i holds the
						// upload for culture i. A null slot means that culture's existing icon
						// files stay.
						if (LCultures != null && LCommunityUI.InActiveMainMenuIcon != null)
						{
							string LCultureName1;
							for (int i = 0; i <= LCultures.Count - 1; i++)
							{
								// Each Cultures entry is a DictionaryEntry whose Value is the
								// culture name used in the image file names.
								LCultureName1 = (string)((System.Collections.DictionaryEntry)LCultures[i]).Value;
								if (LCommunityUI.InActiveMainMenuIcon[i] != null)
								{
									HttpPostedFile LFile = (HttpPostedFile)LCommunityUI.InActiveMainMenuIcon[i];
									string LNaming = (string)LCommunityUI.InActiveMainMenuIconName[i];
									// Delete existing imaages
									string LFilePath0;
									// Old icons are removed under every format name in
									// ClientImagesFormatEnum, so a new upload in one format leaves
									// no old file in another. A failed delete is ignored and the
									// save goes on.
									foreach (string LString in Enum.GetNames(typeof(ClientImagesFormatEnum)))
									{
										LFilePath0 = HttpContext.Current.Server.MapPath(string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.InActiveMainMenuIconNaming(LCommunityUI.Name, LString, LCultureName1)));
										if (File.Exists(LFilePath0))
										{
											try { File.Delete(LFilePath0); }
											catch { }
										}
									}
									// The upload is saved to the physical path mapped from
									// InActiveMainMenuIconName, and its folder is created first if
									// it does not exist.
									string LFilePath = HttpContext.Current.Server.MapPath(LNaming);
									string LDirectoryPath = Path.GetDirectoryName(LFilePath);
									if (!Directory.Exists(LDirectoryPath)) Directory.CreateDirectory(LDirectoryPath);
									LFile.SaveAs(LFilePath);
									// Only when MainMenuRenderOption is 4 and the saved image is
									// taller than 0 does its height become MainMenuHeight. Across
									// cultures, the last such icon wins, and active icons are
									// handled after inactive ones.
									int LImageHeight = CommonHelper.MeasureClientImages(LNaming, false).Height;
									if (CommonHelper.GetOption("MainMenuRenderOption").Trim() == "4" && LImageHeight > 0)
									{
										CommonHelper.SetOption("MainMenuHeight", LImageHeight.ToString());
										MustRefresh = true;
									}
								}
							}
						}
						// The active icon gets the same delete, save and measure steps, using
						// ActiveMainMenuIconNaming for the files to delete.
						if (LCultures != null && LCommunityUI.ActiveMainMenuIcon != null)
						{
							string LCultureName1;
							for (int i = 0; i <= LCultures.Count - 1; i++)
							{
								LCultureName1 = (string)((System.Collections.DictionaryEntry)LCultures[i]).Value;
								if (LCommunityUI.ActiveMainMenuIcon[i] != null)
								{
									HttpPostedFile LFile = (HttpPostedFile)LCommunityUI.ActiveMainMenuIcon[i];
									string LNaming = (string)LCommunityUI.ActiveMainMenuIconName[i];
									// Delete existing imaages
									string LFilePath0;
									foreach (string LString in Enum.GetNames(typeof(ClientImagesFormatEnum)))
									{
										LFilePath0 = HttpContext.Current.Server.MapPath(string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.ActiveMainMenuIconNaming(LCommunityUI.Name, LString, LCultureName1)));
										if (File.Exists(LFilePath0))
										{
											try { File.Delete(LFilePath0); }
											catch { }
										}
									}
									string LFilePath = HttpContext.Current.Server.MapPath(LNaming);
									string LDirectoryPath = Path.GetDirectoryName(LFilePath);
									if (!Directory.Exists(LDirectoryPath)) Directory.CreateDirectory(LDirectoryPath);
									LFile.SaveAs(LFilePath);
									int LImageHeight = CommonHelper.MeasureClientImages(LNaming, false).Height;
									if (CommonHelper.GetOption("MainMenuRenderOption").Trim() == "4" && LImageHeight > 0)
									{
										CommonHelper.SetOption("MainMenuHeight", LImageHeight.ToString());
										MustRefresh = true;
									}
								}
							}
						}
						// This runs once after both icon loops so the new MainMenuHeight is
						// reloaded and the client style sheet is rebuilt with it.
						if (MustRefresh)
						{
							CommonHelper.RefreshOptions();
							CommonHelper.GenerateClientStyleSheet(mClientImagesLogicalPath);
						}
						if (LCultures != null && LCommunityUI.Banner != null)
						{
							string LCultureName1;
							for (int i = 0; i <= LCultures.Count - 1; i++)
							{
								LCultureName1 = (string)((System.Collections.DictionaryEntry)LCultures[i]).Value;
								if (LCommunityUI.Banner[i] != null)
								{
									HttpPostedFile LFile = (HttpPostedFile)LCommunityUI.Banner[i];
									string LNaming = (string)LCommunityUI.BannerName[i];
									string LFilePath0;
									foreach (string LString in Enum.GetNames(typeof(ClientImagesFormatEnum)))
									{
										// Resolve Banner Layer, to determine filename at save
										int BannerLayerSelected = CommonHelper.BannerLayerResolve(BannerLayer2Save, LCultureName1);
										LFilePath0 = HttpContext.Current.Server.MapPath(string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.BannerNaming(LCommunityUI.Name, LCultureName1, BannerLayerSelected, LString)));
										if (File.Exists(LFilePath0))
										{
											try { File.Delete(LFilePath0); }
											catch { }
										}
									}
									string LFilePath = HttpContext.Current.Server.MapPath(LNaming);
									string LDirectoryPath = Path.GetDirectoryName(LFilePath);
									if (!Directory.Exists(LDirectoryPath)) Directory.CreateDirectory(LDirectoryPath);
									// Banner uploads are not measured and do not change any
									// option.
									LFile.SaveAs(LFilePath);
								}
							}
						}
						ExecuteStoredProcedure LExecuteStoredProcedure1 = null;
						Hashtable LResultTable1 = new Hashtable();
						// This loop makes one CommunityContentSave call per entry of
						// CommunityUI.Culture. Every per-culture list read below at the same index
						// must be at least as long as Culture.
						for (int i = 0; i <= LCommunityUI.Culture.Count - 1; i++)
						{
							PortalHashTable LParameter1 = new PortalHashTable();
							LParameter1.Add("Culture", (string)LCommunityUI.Culture[i]);
							LParameter1.Add("Title", (string)LCommunityUI.Title[i]);
							LParameter1.Add("Description", (string)LCommunityUI.Description[i]);
							// Hidden is cast to bool, so each of its entries must be a boxed
							// boolean; the other lists are cast to string.
							LParameter1.Add("Hidden", (bool)LCommunityUI.Hidden[i]);
							LParameter1.Add("CommandTitleTaskList", (string)LCommunityUI.CommandTitleTaskList[i]);
							LParameter1.Add("CommandTitleTaskListDescription", (string)LCommunityUI.CommandTitleTaskListDescription[i]);
							LParameter1.Add("CommandTitleAdd", (string)LCommunityUI.CommandTitleAdd[i]);
							LParameter1.Add("CommandTitleAddDescription", (string)LCommunityUI.CommandTitleAddDescription[i]);
							LParameter1.Add("CommandTitleQuery", (string)LCommunityUI.CommandTitleQuery[i]);
							LParameter1.Add("CommandTitleQueryDescription", (string)LCommunityUI.CommandTitleQueryDescription[i]);
							LParameter1.Add("TopicStatusCustomizationEmptyTopic", (string)LCommunityUI.TopicStatusCustomizationEmptyTopic[i]);
							LParameter1.Add("TopicStatusCustomizationSolidTopic", (string)LCommunityUI.TopicStatusCustomizationSolidTopic[i]);
							LParameter1.Add("TopicStatusCustomizationHotTopic", (string)LCommunityUI.TopicStatusCustomizationHotTopic[i]);
							LParameter1.Add("TopicStatusCustomizationEliteTopic", (string)LCommunityUI.TopicStatusCustomizationEliteTopic[i]);
							LParameter1.Add("TopicStatusCustomizationTabooTopic", (string)LCommunityUI.TopicStatusCustomizationTabooTopic[i]);
							LParameter1.Add("TopicStatusCustomizationStickyTopic", (string)LCommunityUI.TopicStatusCustomizationStickyTopic[i]);
							LParameter1.Add("TopicCommandSetEliteTopic", (string)LCommunityUI.TopicCommandSetEliteTopic[i]);
							LParameter1.Add("TopicCommandSetTabooTopic", (string)LCommunityUI.TopicCommandSetTabooTopic[i]);
							LParameter1.Add("TopicCommandSetStickyTopic", (string)LCommunityUI.TopicCommandSetStickyTopic[i]);
							LParameter1.Add("User", UserName);
							// This links each content row to the community saved above.
							LParameter1.Add("CommunityID", mNewID);
							LParameter1.Add("oNewID", null);
							LExecuteStoredProcedure1 = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "CommunityContentSave", LParameter1);
							LResultTable1 = (System.Collections.Hashtable)LExecuteStoredProcedure1.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);
						}
						// Name and RedirectBack are copied only after every save in this branch
						// has finished; an exception leaves them as they were, though mNewID may
						// already be set.
						Name = LCommunityUI.Name;
						mRedirectBack = LCommunityUI.RedirectBack;
						break;
					case CommunityDirectoryEnum.Forum:
						ExecuteStoredProcedure LExecuteStoredProcedure2 = null;
						Hashtable LResultTable2 = new Hashtable();
						// The forum form is built without the image path, and this branch does no
						// banner rewrite and no file handling.
						CommunityUI LCommunityUI2 = new CommunityUI(mCommunityDirectory);
						PortalHashTable LParameter2 = new PortalHashTable(LCommunityUI2.BuildStoredProcedureParameterValues());
						LParameter2.Add("User", UserName);
						// The forum is attached to the community given by Parent.
						LParameter2.Add("CommunityID", mParent);
						LParameter2.Add("oNewID", null);
						LExecuteStoredProcedure2 = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "ForumSave", LParameter2);
						LResultTable2 = (System.Collections.Hashtable)LExecuteStoredProcedure2.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);
						// The forum's new ID becomes ForumID for each ForumContentSave call below.
						mNewID = CommonHelper.ReplaceNullInt(LResultTable2["oNewID"].ToString());
						ExecuteStoredProcedure LExecuteStoredProcedure3 = null;
						Hashtable LResultTable3 = new Hashtable();
						// This sends the same per-culture parameter set as the community branch,
						// index-aligned with Culture, but saves it through ForumContentSave.
						for (int i = 0; i <= LCommunityUI2.Culture.Count - 1; i++)
						{
							PortalHashTable LParameter3 = new PortalHashTable();
							LParameter3.Add("Culture", (string)LCommunityUI2.Culture[i]);
							LParameter3.Add("Title", (string)LCommunityUI2.Title[i]);
							LParameter3.Add("Description", (string)LCommunityUI2.Description[i]);
							LParameter3.Add("Hidden", (bool)LCommunityUI2.Hidden[i]);
							LParameter3.Add("CommandTitleTaskList", (string)LCommunityUI2.CommandTitleTaskList[i]);
							LParameter3.Add("CommandTitleTaskListDescription", (string)LCommunityUI2.CommandTitleTaskListDescription[i]);
							LParameter3.Add("CommandTitleAdd", (string)LCommunityUI2.CommandTitleAdd[i]);
							LParameter3.Add("CommandTitleAddDescription", (string)LCommunityUI2.CommandTitleAddDescription[i]);
							LParameter3.Add("CommandTitleQuery", (string)LCommunityUI2.CommandTitleQuery[i]);
							LParameter3.Add("CommandTitleQueryDescription", (string)LCommunityUI2.CommandTitleQueryDescription[i]);
							LParameter3.Add("TopicStatusCustomizationEmptyTopic", (string)LCommunityUI2.TopicStatusCustomizationEmptyTopic[i]);
							LParameter3.Add("TopicStatusCustomizationSolidTopic", (string)LCommunityUI2.TopicStatusCustomizationSolidTopic[i]);
							LParameter3.Add("TopicStatusCustomizationHotTopic", (string)LCommunityUI2.TopicStatusCustomizationHotTopic[i]);
							LParameter3.Add("TopicStatusCustomizationEliteTopic", (string)LCommunityUI2.TopicStatusCustomizationEliteTopic[i]);
							LParameter3.Add("TopicStatusCustomizationTabooTopic", (string)LCommunityUI2.TopicStatusCustomizationTabooTopic[i]);
							LParameter3.Add("TopicStatusCustomizationStickyTopic", (string)LCommunityUI2.TopicStatusCustomizationStickyTopic[i]);
							LParameter3.Add("TopicCommandSetEliteTopic", (string)LCommunityUI2.TopicCommandSetEliteTopic[i]);
							LParameter3.Add("TopicCommandSetTabooTopic", (string)LCommunityUI2.TopicCommandSetTabooTopic[i]);
							LParameter3.Add("TopicCommandSetStickyTopic", (string)LCommunityUI2.TopicCommandSetStickyTopic[i]);
							LParameter3.Add("User", UserName);
							LParameter3.Add("ForumID", mNewID);
							LParameter3.Add("oNewID", null);
							LExecuteStoredProcedure3 = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "ForumContentSave", LParameter3);
							LResultTable3 = (System.Collections.Hashtable)LExecuteStoredProcedure3.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);
						}
						Name = LCommunityUI2.Name;
						mRedirectBack = LCommunityUI2.RedirectBack;
						break;
				}
			}
			catch (Exception ex)
			{
				// Failures from the UI object, the file system or any stored procedure go to the
				// caller; saves and file changes already made are not undone here.
				throw ex;
			}
		}
	}
}
