/*
 * Shows and handles the add form for a knowledge tree entry at one of four levels: main directory,
 * subdirectory, page directory or knowledge item, chosen by the KnowledgeDirectory query value.
 * Page_Load reads the level, the parent, the system-menu flag and the tree-origin flag, plus the
 * banner layers for main directories. It then either renders the form in UserInterFace or, on the
 * Save-mode post, saves through KnowledgeSave and redirects in BusinessLogicSave. The form action
 * re-encodes these values into its query string because the Save request reads them again from
 * there. After saving, the return URL comes either from the saver, when the page was opened from
 * the tree, or from menus rebuilt after the save.
 */
using System;
using PortalComponent;
using PortalComponent.UI;
using PortalComponent.UI.Menu;
using PortalComponent.UI.Admin;
using PortalComponent.UI.Admin.Knowledge;
using PortalComponent.BL.Admin.Knowledge;

namespace Portal.Admin.Knowledge
{
	public class AddKnowledge : Template
	{
		/// <summary>
		/// Page_Load always overwrites this from the query string, where a missing value means
		/// MainDirectory.
		/// </summary>
		private KnowledgeDirectoryEnum mKnowledgeDirectory = KnowledgeDirectoryEnum.MainDirectory;
		private int mParent = 0;
		/// <summary>
		/// Passed only to the main-directory UI. It is carried in the form action as
		/// "&amp;IsSystemMenu=True" only when true.
		/// </summary>
		private bool mIsSystemMenu = false;
		/// <summary>
		/// When true, every level takes its return URL from the saver's RedirectBack instead of
		/// looking up a menu entry.
		/// </summary>
		private bool mFromTree = false;
		/// <summary>
		/// Banner layer used for rendering the main-directory form. The next field holds the layer
		/// handed to the saver, and both stay empty for the other levels.
		/// </summary>
		private string mBannerLayer = "";
		private string mBannerLayer2Save = "";

		private void Page_Load(object sender, System.EventArgs e)
		{
			this.RemoveCache();

			this.PageFrameInitialization();
			this.PageFrameOpen();

			// Enum.Parse matches member names case-sensitively here. A value that is not a member
			// name throws at this point, outside any try block, after the frame opening has
			// already been written.
			this.mKnowledgeDirectory = (KnowledgeDirectoryEnum) Enum.Parse(typeof(KnowledgeDirectoryEnum), this.GetQueryString("KnowledgeDirectory", "MainDirectory"));			
			this.mParent = CommonHelper.ReplaceNullInt(this.GetQueryString("Parent", "0"));
			this.mIsSystemMenu = CommonHelper.ReplaceNullBool(this.GetQueryString("IsSystemMenu", "false"));
			this.mFromTree = CommonHelper.ReplaceNullBool(this.GetQueryString("FromTree", "false"));

			if(this.mKnowledgeDirectory == KnowledgeDirectoryEnum.MainDirectory)
			{
				this.mBannerLayer = CommonHelper.ReplaceNullString(this.GetQueryString("BannerLayer", ""));
				this.mBannerLayer2Save = CommonHelper.ReplaceNullString(this.GetQueryString("BannerLayer2Save", ""));

				// Empty or whitespace-only values are replaced with a fresh initial layer, so both
				// fields are non-empty for main directories from here on.
				if(this.mBannerLayer.Trim().Length == 0)
					this.mBannerLayer = CommonHelper.BannerLayerInitialization();
				if(this.mBannerLayer2Save.Trim().Length == 0)
					this.mBannerLayer2Save = CommonHelper.BannerLayerInitialization();
			}			

			switch(this.Current.PageMode)
			{
				case PageModeEnum.Save:
					this.BusinessLogicSave();
					break;
				case PageModeEnum.None:
				default:
					this.UserInterFace();
					break;
			}

			this.PageFrameClose();
		}

		private void BusinessLogicSave()
		{
			try
			{
				int tID = 0;

				string tRedirectBack = "";
				// Starts as the active page menu's name and is replaced only in branches that look
				// up a menu entry for the new item.
				string tMenuName = this.Menu.ActivePageMenu.Name;

				// Each branch saves at its own level under mParent and records NewID. If the level
				// is none of these four, nothing is saved, tID stays 0 and tRedirectBack stays
				// empty.
				if(this.mKnowledgeDirectory == KnowledgeDirectoryEnum.MainDirectory)
				{
					KnowledgeSave tKnowledgeSave = new KnowledgeSave(this.UserName, this.ClientImagesLogicalPath, KnowledgeDirectoryEnum.MainDirectory, this.mParent);
					// Only the main-directory save receives a banner layer.
					tKnowledgeSave.BannerLayer2Save = this.mBannerLayer2Save;
					tKnowledgeSave.Execute();
					tID = tKnowledgeSave.NewID;

					if(this.mFromTree)
					{
						tRedirectBack = tKnowledgeSave.RedirectBack;
					}
					else
					{
						// The menu set is replaced and rebuilt after Execute, so the lookup by the
						// saved Name reads menus built after the new main directory was stored.
						// The return then goes to that main menu's overview page.
						this.Menu.MainMenus = new MainMenus();
						this.Menu.MenuBuild();

						tRedirectBack = this.Menu.MainMenus[tKnowledgeSave.Name].OverviewSubMenu.OverviewPageMenu.Url;
						tMenuName = this.Menu.MainMenus[tKnowledgeSave.Name].OverviewSubMenu.OverviewPageMenu.Name;
					}
				}
				else if(this.mKnowledgeDirectory == KnowledgeDirectoryEnum.SubDirectory)
				{
					KnowledgeSave tKnowledgeSave = new KnowledgeSave(this.UserName, this.ClientImagesLogicalPath, KnowledgeDirectoryEnum.SubDirectory, this.mParent);
					tKnowledgeSave.Execute();
					tID = tKnowledgeSave.NewID;

					if(this.mFromTree)
					{
						tRedirectBack = tKnowledgeSave.RedirectBack;
					}
					else
					{
						this.Menu.MainMenus = new MainMenus();
						this.Menu.MenuBuild();

						// Both sides are trimmed and lower-cased, so a name that differs only in
						// case or surrounding spaces still matches. In that case the target is the
						// first page menu of the new subdirectory under the system entry menu.
						if(this.ActivePageMenuName.Trim().ToLower() == SystemPageMenuNameEnum.System_System_Entry.ToString().Trim().ToLower())
						{
							tRedirectBack = this.Menu.SystemEntryMainMenu.SubMenus[tKnowledgeSave.Name].PageMenus[0].Url;
							tMenuName = this.Menu.SystemEntryMainMenu.SubMenus[tKnowledgeSave.Name].PageMenus[0].Name;
						}
						else
						{
							// Otherwise the target is the overview page of the new subdirectory
							// within the currently active main menu.
							tRedirectBack = this.Menu.ActiveMainMenu.SubMenus[tKnowledgeSave.Name].OverviewPageMenu.Url;
							tMenuName = this.Menu.ActiveMainMenu.SubMenus[tKnowledgeSave.Name].OverviewPageMenu.Name;
						}
					}
				}
				else if(this.mKnowledgeDirectory == KnowledgeDirectoryEnum.PageDirectory) 
				{
					KnowledgeSave tKnowledgeSave = new KnowledgeSave(this.UserName, this.ClientImagesLogicalPath, KnowledgeDirectoryEnum.PageDirectory, this.mParent);
					tKnowledgeSave.Execute();
					tID = tKnowledgeSave.NewID;

					if(this.mFromTree)
					{
						tRedirectBack = tKnowledgeSave.RedirectBack;
					}
					else
					{
						this.Menu.MainMenus = new MainMenus();
						this.Menu.MenuBuild();

						// The new page directory is found by Name among the active submenu's page
						// menus, and the return goes to that page.
						tRedirectBack = this.Menu.ActiveSubMenu.PageMenus[tKnowledgeSave.Name].Url;
						tMenuName = this.Menu.ActiveSubMenu.PageMenus[tKnowledgeSave.Name].Name;
					}
				}
				else if(this.mKnowledgeDirectory == KnowledgeDirectoryEnum.Knowledge)
				{
					KnowledgeSave tKnowledgeSave = new KnowledgeSave(this.UserName, this.ClientImagesLogicalPath, KnowledgeDirectoryEnum.Knowledge, this.mParent);
					tKnowledgeSave.Execute();
					tID = tKnowledgeSave.NewID;

					if(this.mFromTree)
					{
						tRedirectBack = tKnowledgeSave.RedirectBack;
					}
					else
					{
						// For a knowledge item the menus are not rebuilt, and the return goes to
						// the page menu that was active while saving.
						tRedirectBack = this.Menu.ActivePageMenu.Url;
						tMenuName = this.Menu.ActivePageMenu.Name;
					}
				}				

				// These field names match the ones given to SubmitButton. If neither button was
				// posted, no redirect happens and only the closing frame is written.
				if(CommonHelper.ReplaceNullString(this.Request.Form["submitSave"]).Trim().Length > 0)
				{
					string tBannerAttachment = "";
					// Only main directories carry banner layer parameters on to the edit page,
					// URL-encoded.
					if(this.mKnowledgeDirectory == KnowledgeDirectoryEnum.MainDirectory)
						tBannerAttachment = string.Format("&BannerLayer={0}&BannerLayer2Save={1}", this.Server.UrlEncode(this.mBannerLayer), this.Server.UrlEncode(this.mBannerLayer));

					// Example: level SubDirectory with NewID 12 gives the edit URL followed by
					// "&KnowledgeDirectory=SubDirectory&KnowledgeItem=12&RedirectBack=<encoded
					// url>#UiBookmark", with no banner part.
					string tTargetPage = String.Format("{0}&KnowledgeDirectory={1}&KnowledgeItem={2}&RedirectBack={3}{4}#UiBookmark", CommonHelper.AttachMenuContextPageMode2Url("ModifyKnowledge.aspx", tMenuName, PageModeEnum.None), this.Server.UrlEncode(this.mKnowledgeDirectory.ToString()), tID, this.Server.UrlEncode(tRedirectBack), tBannerAttachment);

					tTargetPage = CommonHelper.AttachPrintFriendly2Url(tTargetPage, this.CurrentBase.PrintFriendly);

					this.Response.Redirect(tTargetPage, true);
				}
				else if(CommonHelper.ReplaceNullString(this.Request.Form["submitSaveAndReturn"]).Trim().Length > 0)
				{
					tRedirectBack = CommonHelper.AttachPrintFriendly2Url(tRedirectBack, this.CurrentBase.PrintFriendly);

					this.Response.Redirect(tRedirectBack, true);
				}
			}
			catch(System.Threading.ThreadAbortException)
			{
				//response.redirect will Response.End a web page, execute redirect can not throw exception, capture and omit its
			}
			catch (System.Exception tE)
			{
				// The action link of the report goes back two history entries.
				ErrorReport tErrorReport = new ErrorReport(this.BaseUrl, this.ClientImagesLogicalPath, CommonHelper.GetResourceString("AddKnowledge_ASPX_BusinessLogicSave_ErrorTitle", "新增内容条目"), tE.Message, CommonHelper.GetResourceString("AddKnowledge_ASPX_BusinessLogicSave_ErrorAction", "返回"), "javascript:history.go(-2);");
				this.PageClose.LightboxMessage = tErrorReport.Render();
				this.PageClose.LightboxOn = true;
				this.PageClose.LightboxType = LightboxTypeEnum.ErrorReport;
			}
		}

		private void UserInterFace()
		{
			try
			{
				System.Text.StringBuilder tStringBuilderRender = new System.Text.StringBuilder("");

				// One UI object is built per level, but only the one matching mKnowledgeDirectory
				// is rendered below. All four share the same template path.
				KnowledgeUI tKnowledgeUIMainDirectory = new KnowledgeUI(this.UserName, this.BaseUrl, this.ClientImagesLogicalPath, KnowledgeDirectoryEnum.MainDirectory);
				KnowledgeUI tKnowledgeUISubDirectory = new KnowledgeUI(this.UserName, this.BaseUrl, this.ClientImagesLogicalPath, KnowledgeDirectoryEnum.SubDirectory);
				KnowledgeUI tKnowledgeUIPageDirectory = new KnowledgeUI(this.UserName, this.BaseUrl, this.ClientImagesLogicalPath, KnowledgeDirectoryEnum.PageDirectory);
				KnowledgeUI tKnowledgeUIKnowledgeItem = new KnowledgeUI(this.UserName, this.BaseUrl, this.ClientImagesLogicalPath, KnowledgeDirectoryEnum.Knowledge);

				tKnowledgeUIMainDirectory.KnowledgeTemplateLogicalPath = this.KnowledgeTemplateLogicalPath;
				tKnowledgeUISubDirectory.KnowledgeTemplateLogicalPath = this.KnowledgeTemplateLogicalPath;
				tKnowledgeUIPageDirectory.KnowledgeTemplateLogicalPath = this.KnowledgeTemplateLogicalPath;
				tKnowledgeUIKnowledgeItem.KnowledgeTemplateLogicalPath = this.KnowledgeTemplateLogicalPath;
				// The banner layer and the system-menu flag are applied to the main-directory UI
				// only.
				tKnowledgeUIMainDirectory.BannerLayer = this.mBannerLayer;
				tKnowledgeUIMainDirectory.IsSystemMenu = this.mIsSystemMenu;
				
				// The first entry of each row is the posted field name that BusinessLogicSave
				// checks to choose the redirect.
				SubmitButton tSubmitButton = new SubmitButton(this.BaseUrl, new string[,]{{"submitSave", CommonHelper.GetResourceString("AddKnowledge_ASPX_UserInterFace_ButtonSaveCaption", "保存")}, {"submitSaveAndReturn", CommonHelper.GetResourceString("AddKnowledge_ASPX_UserInterFace_ButtonSaveAndReturnCaption", "保存并返回")}}, "width='100%' border='0' cellspacing='0' cellpadding='0'");

				string tMenuRelationshipThisContextMark = "";
				if(this.mIsSystemMenu)
					tMenuRelationshipThisContextMark = "&IsSystemMenu=True";

				string tBannerAttachment = "";
				if(this.mKnowledgeDirectory == KnowledgeDirectoryEnum.MainDirectory)
					tBannerAttachment = string.Format("&BannerLayer={0}&BannerLayer2Save={1}", this.Server.UrlEncode(this.mBannerLayer), this.Server.UrlEncode(this.mBannerLayer2Save));

				// Example: SubDirectory with Parent 5 and both flags false gives the Save-mode URL
				// followed by
				// "&KnowledgeDirectory=SubDirectory&Parent=5&FromTree=False#UiBookmark". Main
				// directories also get the banner part just before the bookmark.
				string tFormAction = string.Format("{0}&KnowledgeDirectory={1}&Parent={2}{3}&FromTree={4}{5}#UiBookmark", CommonHelper.AttachPageMode2Url(this.ThisContextPage, PageModeEnum.Save), this.Server.UrlEncode(this.mKnowledgeDirectory.ToString()), this.mParent.ToString(), tMenuRelationshipThisContextMark, this.mFromTree.ToString(), tBannerAttachment);
				tFormAction = CommonHelper.AttachPrintFriendly2Url(tFormAction, this.CurrentBase.PrintFriendly);
				// KnowledgeInputValidate comes from the script registered in
				// PageFrameInitialization. If it returns false, the browser does not post the
				// form.
				string tFormOnsubmit = "javascript:return KnowledgeInputValidate();";

				// Both values sit inside single-quoted attributes, which is why they get HTML and
				// JavaScript escaping. The multipart encoding is the one file upload fields need.
				tStringBuilderRender.AppendFormat("<form enctype='multipart/form-data' name='formAddKnowledge' id='formAddKnowledge' method='post' action='{0}' onsubmit='{1}'>\n", CommonHelper.HtmlEscape(tFormAction), CommonHelper.HtmlJavaScriptEscape(tFormOnsubmit));

				if(this.mKnowledgeDirectory == KnowledgeDirectoryEnum.MainDirectory)
				{
					tKnowledgeUIMainDirectory.RenderSimplifiedChineseTraditionalChineseTranslateCheckbox = true;
					tKnowledgeUIMainDirectory.RenderPageHeaderFooter = false;

					// A new main directory is bound with 0 instead of mParent, and no
					// action-indicator title is resolved for it.
					tKnowledgeUIMainDirectory.CurrentSerialBind(0);
					tStringBuilderRender.Append(tKnowledgeUIMainDirectory.Render());
				}
				else if(this.mKnowledgeDirectory == KnowledgeDirectoryEnum.SubDirectory)
				{
					tKnowledgeUISubDirectory.ResolveActionIndicatorTitle(this.mParent);
					tKnowledgeUISubDirectory.RenderSimplifiedChineseTraditionalChineseTranslateCheckbox = true;
					// Main and sub directory forms turn off the page header and footer part. Page
					// directories and knowledge items leave that setting as the UI has it.
					tKnowledgeUISubDirectory.RenderPageHeaderFooter = false;
					tKnowledgeUISubDirectory.CurrentSerialBind(this.mParent);
					tStringBuilderRender.Append(tKnowledgeUISubDirectory.Render());
				}
				else if(this.mKnowledgeDirectory == KnowledgeDirectoryEnum.PageDirectory)				
				{
					tKnowledgeUIPageDirectory.ResolveActionIndicatorTitle(this.mParent);
					tKnowledgeUIPageDirectory.RenderSimplifiedChineseTraditionalChineseTranslateCheckbox = true;
					tKnowledgeUIPageDirectory.CurrentSerialBind(this.mParent);
					tStringBuilderRender.Append(tKnowledgeUIPageDirectory.Render());
				}
				else if(this.mKnowledgeDirectory == KnowledgeDirectoryEnum.Knowledge)
				{
					tKnowledgeUIKnowledgeItem.ResolveActionIndicatorTitle(this.mParent);
					tKnowledgeUIKnowledgeItem.RenderSimplifiedChineseTraditionalChineseTranslateCheckbox = true;
					tKnowledgeUIKnowledgeItem.CurrentSerialBind(this.mParent);
					tStringBuilderRender.Append(tKnowledgeUIKnowledgeItem.Render());
				}

				tStringBuilderRender.Append(tSubmitButton.Render());				

				tStringBuilderRender.Append("</form>\n\n");
				tStringBuilderRender.Append("<br/>\n");

				this.Response.Write(tStringBuilderRender.ToString());
			}
			catch (System.Exception tE)
			{
				ErrorReport tErrorReport = new ErrorReport(this.BaseUrl, this.ClientImagesLogicalPath, CommonHelper.GetResourceString("AddKnowledge_ASPX_UserInterFace_ErrorTitle", "新增内容"), tE.Message);
				this.PageClose.LightboxMessage = tErrorReport.Render();
				this.PageClose.LightboxOn = true;
				this.PageClose.LightboxType = LightboxTypeEnum.ErrorReport;
			}
		}
		
		private void PageFrameInitialization()
		{
			// Scripts must be registered before PageOpen.Render in PageFrameOpen writes them out,
			// and Page_Load calls this method first.
			this.PageOpen.JavaScripts.Add(new PortalComponent.UI.Page.JavaScript(this.BaseUrl, "InputValidate.js"));
			this.PageOpen.JavaScripts.Add(new PortalComponent.UI.Page.JavaScript(this.BaseUrl, "Admin/Knowledge/KnowledgeInputValidate.js"));
			this.PageOpen.JavaScripts.Add(new PortalComponent.UI.Page.JavaScript(this.BaseUrl, "Admin/Knowledge/PageDirectoryNameClean.js"));
			this.PageOpen.JavaScripts.Add(new PortalComponent.UI.Page.JavaScript(this.BaseUrl, "Admin/Knowledge/CloneDown.js"));
			this.PageOpen.JavaScripts.Add(new PortalComponent.UI.Page.JavaScript(this.BaseUrl, "CheckBoxAutoCheck.js"));
			this.PageOpen.JavaScripts.Add(new PortalComponent.UI.Page.JavaScript(this.BaseUrl, "ToggleLessMore.js"));
			this.PageOpen.JavaScripts.Add(new PortalComponent.UI.Page.JavaScript(this.BaseUrl, "TreeNodeMouseEvent.js"));
			this.PageOpen.JavaScripts.Add(new PortalComponent.UI.Page.JavaScript(this.BaseUrl, "Lightbox.js"));
			this.PageOpen.JavaScripts.Add(new PortalComponent.UI.Page.JavaScript(this.BaseUrl, "jQuery.js"));
		}

		private void PageFrameOpen()
		{
			this.PageOpen.HtmlEdit = 2;
			this.PageOpen.Convert_urls = true;

			this.Response.Write(this.PageOpen.Render());
		}

		private void PageFrameClose()
		{
			this.Response.Write(this.PageClose.Render());
		}

		#region Web 表单设计器生成的代码
		/// <summary>
		/// InitializeComponent runs before base.OnInit, so the Load handler and the login and
		/// editor flags are set before the base class initializes.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);

			//父类参数初始化
			this.NeedLogin = true;
			this.NeedAdmin = false;
			this.NeedAdminEditor = true;
		}
		#endregion
	}
}
