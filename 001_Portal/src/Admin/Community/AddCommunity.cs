/*
 * Serves the admin page that creates a community entry, either a top-level community together with
 * its first forum or a forum under an existing community. Page_Load reads the target directory,
 * the parent id, the tree flag and the banner layer state from the query string. It then either
 * renders the input form (Run mode) or saves the posted form (AddCommunity mode). The form's
 * action URL carries that same state back with the AddCommunity mode attached, so the POST sees
 * what the GET saw. Page output is framed by PageOpen and PageClose, and errors are shown as a
 * lightbox through PageClose.
 */
using System;
using System.Text;
using System.Web;
using PortalComponent;
using PortalComponent.BL.Admin.Community;
using PortalComponent.BL.Community;
using PortalComponent.UI;
using PortalComponent.UI.Admin;
using PortalComponent.UI.Admin.Community;
using PortalComponent.UI.Menu;

namespace Portal.Admin.Community
{
	/// <summary>
	/// AddCommunity 的摘要说明。
	/// </summary>
	public class AddCommunity : Template
	{
		#region "Private Member Variables Declare"
		
		/// <summary>
		/// Selects the branch in both the form and the save: Community adds a community plus a
		/// forum under it, Forum adds only a forum under mParent.
		/// </summary>
		private CommunityDirectoryEnum   mCommunityDirectory = CommunityDirectoryEnum.Community;
		/// <summary>
		/// Id of the community that a new Forum goes under; ReplaceNullInt turns a missing Parent
		/// into 0.
		/// </summary>
		private int                      mParent             = 0;
		private bool                     mFromTree           = false;
		/// <summary>
		/// Banner layer state, passed along in the query string between form and save. It is read
		/// only when adding a Community.
		/// </summary>
		private string                   mBannerLayer        = "";
		private string                   mBannerLayer2Save   = "";

		#endregion
		
		#region "Page_Load"
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			// The order matters: scripts are registered before PageFrameOpen renders PageOpen, and
			// the body is written between PageFrameOpen and PageFrameClose.
			RemoveCache();
			PageFrameInitialization();
			PageFrameOpen();
			
			// Enum.Parse runs outside any try block and is case-sensitive, so an unrecognised
			// CommunityDirectory value throws from Page_Load and no error lightbox is shown.
			mCommunityDirectory = (CommunityDirectoryEnum)Enum.Parse(typeof(CommunityDirectoryEnum), GetQueryString("CommunityDirectory","Community"));
			mParent             = CommonHelper.ReplaceNullInt(GetQueryString("Parent", "0"));
			mFromTree           = CommonHelper.ReplaceNullBool(GetQueryString("FromTree", "false"));
			if (mCommunityDirectory == CommunityDirectoryEnum.Community)
			{
				mBannerLayer      = CommonHelper.ReplaceNullString(GetQueryString("BannerLayer","")); 
				mBannerLayer2Save = CommonHelper.ReplaceNullString(GetQueryString("BannerLayer2Save","")); 
				// A blank or whitespace-only value is replaced with a fresh initial layer, so
				// later code never works with an empty banner layer.
				if (mBannerLayer.Trim().Length == 0)      mBannerLayer      = CommonHelper.BannerLayerInitialization();
				if (mBannerLayer2Save.Trim().Length == 0) mBannerLayer2Save = CommonHelper.BannerLayerInitialization();
			}
			// The form's action URL sets PageModeEnum.AddCommunity, so the POST goes to the save.
			// Any other mode renders the form again.
			switch (Current.PageMode)
			{
				case PageModeEnum.Run:
					UserInterFace();
					break;
				case PageModeEnum.AddCommunity:
					BusinessLogicSave();
					break;
				default:
					UserInterFace();
					break;
			}
			// Runs after the body so that lightbox settings made in a catch block are rendered
			// into PageClose.
			PageFrameClose();
		}

		#endregion

		#region "自订功能函数区：BusinessLogicSave"

		/// <summary>
		/// Saves the posted form and then redirects according to which submit button was pressed.
		/// In Community mode it makes two saves: the community under mParent, then a forum under
		/// the community's NewID.
		/// </summary>
		private void BusinessLogicSave()
		{
			int    iNewID = 0;
			string sRedirectBack;
			string sTargetSubMenuName;
			try
			{
				iNewID            = 0;
				sRedirectBack     = "";
				// Default target submenu for the Modify redirect. It is replaced when the menus
				// are rebuilt below.
				sTargetSubMenuName = Menu.ActivePageMenu.Name;
				if (mCommunityDirectory == CommunityDirectoryEnum.Community)
				{
					CommunitySave oCommunitySave = new CommunitySave(UserName, ClientImagesLogicalPath, CommunityDirectoryEnum.Community, mParent);
					oCommunitySave.BannerLayer2Save = mBannerLayer2Save;
					oCommunitySave.Execute();
					// Uses the first save's NewID as parent, so this call must follow
					// oCommunitySave.Execute().
					CommunitySave oCommunitySave2 = new CommunitySave(UserName, ClientImagesLogicalPath, CommunityDirectoryEnum.Forum, oCommunitySave.NewID);
					oCommunitySave2.Execute();
					iNewID          = oCommunitySave.NewID;
					if (mFromTree)
						sRedirectBack = oCommunitySave.RedirectBack;
					else
					{
						// The menus are rebuilt so that the new community's main menu exists. The
						// return URL and target name come from its first submenu's first page
						// menu.
						Menu.MainMenus = new PortalComponent.UI.Menu.MainMenus();
						Menu.MenuBuild();
						sRedirectBack      = Menu.MainMenus[oCommunitySave.Name].SubMenus[0].PageMenus[0].Url;
						sTargetSubMenuName = Menu.MainMenus[oCommunitySave.Name].SubMenus[0].PageMenus[0].Name;
					}
				}
				else if (mCommunityDirectory == CommunityDirectoryEnum.Forum)
				{
					CommunitySave oCommunitySave = new CommunitySave(UserName, ClientImagesLogicalPath, CommunityDirectoryEnum.Forum, mParent);
					oCommunitySave.Execute();
					iNewID = oCommunitySave.NewID;
					if (mFromTree)
						sRedirectBack = oCommunitySave.RedirectBack;
					else
					{
						Menu.MainMenus = new PortalComponent.UI.Menu.MainMenus();
						Menu.MenuBuild();
						// A new forum appears as a submenu of the active main menu and is looked
						// up by the saved name.
						sRedirectBack      = Menu.ActiveMainMenu.SubMenus[oCommunitySave.Name].PageMenus[0].Url;
						sTargetSubMenuName = Menu.ActiveMainMenu.SubMenus[oCommunitySave.Name].PageMenus[0].Name;
					}
				}
				// These field names match the buttons built in UserInterFace. If neither field is
				// non-blank, the data is saved but no redirect happens.
				if (CommonHelper.ReplaceNullString(HttpContext.Current.Request.Form["submitSave"]).Trim().Length > 0)
				{
					string sBannerLayer = "";
					if (mCommunityDirectory == CommunityDirectoryEnum.Community)
						sBannerLayer = string.Format("&BannerLayer={0}&BannerLayer2Save={1}",
							HttpContext.Current.Server.UrlEncode(mBannerLayer),
							HttpContext.Current.Server.UrlEncode(mBannerLayer));
					// Sends the user to ModifyCommunity in Run mode for the new item.
					// sRedirectBack is passed along so that the modify page can still return to
					// the origin.
					string sTmp = string.Format("{0}&CommunityDirectory={1}&CommunityItem={2}&RedirectBack={3}{4}#UiBookmark",
						CommonHelper.AttachMenuContextPageMode2Url("ModifyCommunity.aspx", sTargetSubMenuName, PageModeEnum.Run),
						HttpContext.Current.Server.UrlEncode(mCommunityDirectory.ToString()),
						iNewID,
						HttpContext.Current.Server.UrlEncode(sRedirectBack),
						sBannerLayer);
					// Redirect with endResponse true stops the request by throwing
					// ThreadAbortException. The catch below swallows it so it is not reported as
					// an error.
					HttpContext.Current.Response.Redirect(CommonHelper.AttachPrintFriendly2Url(sTmp, CurrentBase.PrintFriendly), true);
				}
				else if (CommonHelper.ReplaceNullString(HttpContext.Current.Request.Form["submitSaveAndReturn"]).Trim().Length > 0)
					HttpContext.Current.Response.Redirect(CommonHelper.AttachPrintFriendly2Url(sRedirectBack, CurrentBase.PrintFriendly), true);
			}
			catch (System.Threading.ThreadAbortException)
			{
				//Do nothing
			}
			catch (Exception ex)
			{
				// The error is shown in a lightbox whose action goes back two history entries.
				ErrorReport oErrorReport = new ErrorReport(BaseUrl,
					ClientImagesLogicalPath,
					CommonHelper.GetResourceString("AddCommunity_ASPX_BusinessLogicSave_ErrorTitle", "新增社区条目"),
					ex.Message,
					CommonHelper.GetResourceString("AddCommunity_ASPX_BusinessLogicSave_ErrorAction", "返回"),
					"javascript:history.go(-2);");
				PageClose.LightboxMessage = oErrorReport.Render();
				PageClose.LightboxOn      = true;
				PageClose.LightboxType    = LightboxTypeEnum.MessageOrigin;
			}
		}

		#endregion

		#region "自订功能函数区：UserInterFace"

		/// <summary>
		/// Writes the add form. Community mode shows a community section followed by a forum
		/// section, and Forum mode shows only the forum section under mParent.
		/// </summary>
		private void UserInterFace()
		{
			StringBuilder oHtmlListing = new StringBuilder("");

			try
			{
				CommunityUI   oCommunityUICommunity, oCommunityUIForum;
				oCommunityUICommunity = new CommunityUI(UserName, BaseUrl, ClientImagesLogicalPath, CommunityDirectoryEnum.Community);
				oCommunityUIForum     = new CommunityUI(UserName, BaseUrl, ClientImagesLogicalPath, CommunityDirectoryEnum.Forum);
				oCommunityUICommunity.BannerLayer = mBannerLayer;
				// The button names submitSave and submitSaveAndReturn are the form fields that
				// BusinessLogicSave checks.
				SubmitButton  oSubmitButton = new SubmitButton(BaseUrl, new string[2, 2] { { "submitSave", CommonHelper.GetResourceString("AddCommunity_ASPX_UserInterFace_ButtonSaveCaption", "保存") }, { "submitSaveAndReturn", CommonHelper.GetResourceString("AddCommunity_ASPX_UserInterFace_ButtonSaveAndReturnCaption", "保存并返回") } }, "width='100%' border='0' cellspacing='0' cellpadding='0'");
				string sBannerLayer = "";
				if (mCommunityDirectory == CommunityDirectoryEnum.Community)
					sBannerLayer = string.Format("&BannerLayer={0}&BannerLayer2Save={1}",
						HttpContext.Current.Server.UrlEncode(mBannerLayer),
						HttpContext.Current.Server.UrlEncode(mBannerLayer2Save));
				// Posts back to this page in AddCommunity mode with directory, parent, FromTree
				// and both banner layers. Example: Forum, Parent=7, FromTree=False gives
				// "…&CommunityDirectory=Forum&Parent=7&FromTree=False#UiBookmark".
				string sTmp = string.Format(
							"{0}&CommunityDirectory={1}&Parent={2}&FromTree={3}{4}#UiBookmark",
							CommonHelper.AttachPageMode2Url(ThisContextPage, PageModeEnum.AddCommunity),
							HttpContext.Current.Server.UrlEncode(mCommunityDirectory.ToString()),
							mParent.ToString(),
							mFromTree.ToString(),
							sBannerLayer);
				sTmp = CommonHelper.AttachPrintFriendly2Url(sTmp, CurrentBase.PrintFriendly);
				string sOnSubmit    = "javascript:return CommunityInputValidate();";
				// The action URL is HTML-escaped because it sits inside a single-quoted attribute.
				// onsubmit calls CommunityInputValidate from the script registered in
				// PageFrameInitialization.
				oHtmlListing.AppendFormat("<form enctype='multipart/form-data' name='formAddCommunity' id='formAddCommunity' method='post' action='{0}' onsubmit='{1}'>\n", CommonHelper.HtmlEscape(sTmp), sOnSubmit);
				if (mCommunityDirectory == CommunityDirectoryEnum.Community)
				{
					// Nothing exists yet, so both sections bind to serial 0, and the forum section
					// is titled as going under the community above.
					oCommunityUIForum.ActionIndicatorTitle = CommonHelper.GetResourceString("CommunityUI_CS_Render_ForumActionIndicatorAddUnderPreviousCreatedCommunity", "上面创建的社区下");
					oCommunityUICommunity.CurrentSerialBind(0);
					oCommunityUIForum.CurrentSerialBind(0);
					oHtmlListing.Append(oCommunityUICommunity.Render());
					oHtmlListing.Append("<br/><br/>");
					oHtmlListing.Append(oCommunityUIForum.Render());
				}
				else if (mCommunityDirectory == CommunityDirectoryEnum.Forum)
				{
					// The forum section takes its title and binding from the existing parent
					// community.
					oCommunityUIForum.ResolveActionIndicatorTitle(mParent);
					oCommunityUIForum.CurrentSerialBind(mParent);
					oHtmlListing.Append(oCommunityUIForum.Render());
				}
				oHtmlListing.Append(oSubmitButton.Render());
				oHtmlListing.Append("</form>\n\n");
				oHtmlListing.Append("<br/>\n");
				HttpContext.Current.Response.Write(oHtmlListing.ToString());
			}
			catch (Exception ex)
			{
				ErrorReport oErrorReport = new ErrorReport(BaseUrl,
					ClientImagesLogicalPath,
					CommonHelper.GetResourceString("AddCommunity_ASPX_UserInterFace_ErrorTitle", "新增社区条目"),
					ex.Message);
				PageClose.LightboxMessage = oErrorReport.Render();
				PageClose.LightboxOn      = true;
				PageClose.LightboxType    = LightboxTypeEnum.MessageOrigin;
			}
		}

		#endregion

		#region "自订功能函数区：PageFrameInitialization PageFrameOpen PageFrameClose"

		/// <summary>
		/// Must run before PageFrameOpen, which renders PageOpen together with these scripts.
		/// </summary>
		private void PageFrameInitialization()
		{
			PageOpen.JavaScripts.Add(new PortalComponent.UI.Page.JavaScript(BaseUrl, "InputValidate.js"));
			PageOpen.JavaScripts.Add(new PortalComponent.UI.Page.JavaScript(BaseUrl, "Admin/Community/CommunityInputValidate.js"));
			PageOpen.JavaScripts.Add(new PortalComponent.UI.Page.JavaScript(BaseUrl, "CheckBoxAutoCheck.js"));
			PageOpen.JavaScripts.Add(new PortalComponent.UI.Page.JavaScript(BaseUrl, "ToggleLessMore.js"));
			PageOpen.JavaScripts.Add(new PortalComponent.UI.Page.JavaScript(BaseUrl, "TreeNodeMouseEvent.js"));
			PageOpen.JavaScripts.Add(new PortalComponent.UI.Page.JavaScript(BaseUrl, "Lightbox.js"));
			PageOpen.JavaScripts.Add(new PortalComponent.UI.Page.JavaScript(BaseUrl, "jQuery.js"));
		}

		private void PageFrameOpen()
		{
			HttpContext.Current.Response.Write(PageOpen.Render());
		}

		private void PageFrameClose()
		{
			HttpContext.Current.Response.Write(PageClose.Render());
		}

		#endregion

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent attaches Page_Load to Load before base.OnInit runs.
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
			NeedLogin      = true;
			NeedAdmin      = true;
			NeedAdminEditor= false;
		}
		#endregion
	}
}
