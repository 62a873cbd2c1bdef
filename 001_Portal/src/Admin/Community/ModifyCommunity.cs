/*
 * Serves the admin page that edits an existing community or forum item. Page_Load reads directory,
 * item, tree flag and, for communities only, the banner layer state and an optional banner layer
 * command. It then renders the edit form (Run mode) or applies the posted changes (ModifyCommunity
 * mode). The save either reloads this page, returns to the origin, or runs a banner layer command
 * and reloads at the banner anchor. State travels between requests only in query strings.
 */
using System;
using System.Text;
using System.Web;
using PortalComponent;
using PortalComponent.BL.Admin;
using PortalComponent.BL.Admin.Community;
using PortalComponent.BL.Community;
using PortalComponent.UI;
using PortalComponent.UI.Admin;
using PortalComponent.UI.Admin.Community;
using PortalComponent.UI.Menu;

namespace Portal.Admin.Community
{
	/// <summary>
	/// ModifyCommunity 的摘要说明。
	/// </summary>
	public class ModifyCommunity : Template
	{
		#region "Private Member Variables Declare"
		
		private CommunityDirectoryEnum   mCommunityDirectory       = CommunityDirectoryEnum.Community;
		private int                      mCommunityItem            = 0;
		private bool                     mFromTree                 = false;
		private string                   mBannerLayer              = "";
		private string                   mBannerLayer2Save         = "";
		/// <summary>
		/// Set only in Community mode, so in Forum mode it stays empty and the banner command block
		/// in BusinessLogicModify is skipped.
		/// </summary>
		private string                   mBannerLayerCommand       = "";
		/// <summary>
		/// Carried into CommunityUI; the command branch sets it to True on the reload URL.
		/// </summary>
		private bool                     mGotoBannerLayerBookmark  = false;
		
		#endregion
		
		#region "Page_Load"
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			RemoveCache();
			PageFrameInitialization();
			PageFrameOpen();
			mCommunityDirectory      = (CommunityDirectoryEnum)Enum.Parse(typeof(CommunityDirectoryEnum), GetQueryString("CommunityDirectory","Community"));
			mCommunityItem           = CommonHelper.ReplaceNullInt(GetQueryString("CommunityItem", "0"));
			mFromTree                = CommonHelper.ReplaceNullBool(GetQueryString("FromTree", "false"));
			if (mCommunityDirectory == CommunityDirectoryEnum.Community)
			{
				mBannerLayer          = CommonHelper.ReplaceNullString(GetQueryString("BannerLayer","")); 
				mBannerLayer2Save     = CommonHelper.ReplaceNullString(GetQueryString("BannerLayer2Save","")); 
				mBannerLayerCommand   = CommonHelper.ReplaceNullString(GetQueryString("BannerLayerCommand",""));
				// Banner fields are read only for a Community, and blank layers are replaced with
				// an initial one.
				mGotoBannerLayerBookmark = CommonHelper.ReplaceNullBool(GetQueryString("GotoBannerLayerBookmark",""));
				if (mBannerLayer.Trim().Length == 0)      mBannerLayer      = CommonHelper.BannerLayerInitialization();
				if (mBannerLayer2Save.Trim().Length == 0) mBannerLayer2Save = CommonHelper.BannerLayerInitialization();
			}
			// ModifyCommunity mode comes from the form's action URL, so only that POST applies
			// changes; other modes render the form.
			switch (Current.PageMode)
			{
				case PageModeEnum.Run:
					UserInterFace();
					break;
				case PageModeEnum.ModifyCommunity:
					BusinessLogicModify();
					break;
				default:
					UserInterFace();
					break;
			}
			PageFrameClose();
		}

		#endregion

		#region "自订功能函数区：BusinessLogicModify"

		/// <summary>
		/// Runs CommunityModify before looking at any button, so every branch saves first. It then
		/// picks the redirect from submitModify, submitModifyAndReturn, or neither; the last case
		/// handles a banner layer command.
		/// </summary>
		private void BusinessLogicModify()
		{
			try
			{
				CommunityModify oCommunityModify = new CommunityModify(UserName, ClientImagesLogicalPath, mCommunityDirectory, mCommunityItem);
				// The banner layer to save is attached only for a Community.
				if (mCommunityDirectory == CommunityDirectoryEnum.Community) oCommunityModify.BannerLayer2Save = mBannerLayer2Save;
				oCommunityModify.Execute();
				// Reloads this page in Run mode after the save.
				if (CommonHelper.ReplaceNullString(HttpContext.Current.Request.Form["submitModify"]).Trim().Length > 0)
				{
					string sTargetSubMenuName = ActivePageMenuName;
					// A renamed forum gets a new submenu named after it, so the target becomes
					// "{ForumName}TaskList". The comparison ignores case and surrounding spaces:
					// "News" to " news" counts as unchanged, while "News" to "Sports" targets
					// "SportsTaskList".
					if (oCommunityModify.CommunityDirectory == CommunityDirectoryEnum.Forum && 
						oCommunityModify.ForumName.Trim().ToLower() != oCommunityModify.ForumNameOld.Trim().ToLower()) 
						sTargetSubMenuName = string.Format("{0}TaskList", oCommunityModify.ForumName);
					string sBannerLayer = "";
					if (mCommunityDirectory == CommunityDirectoryEnum.Community)
						sBannerLayer = string.Format("&BannerLayer={0}&BannerLayer2Save={1}", 
							HttpContext.Current.Server.UrlEncode(mBannerLayer),
							HttpContext.Current.Server.UrlEncode(mBannerLayer));
					// Keeps the item id and RedirectBack so the reloaded form can still return to
					// its origin.
					string sTmp = string.Format("{0}&CommunityDirectory={1}&CommunityItem={2}&RedirectBack={3}{4}#UiBookmark",
						CommonHelper.AttachMenuContextPageMode2Url("ModifyCommunity.aspx", sTargetSubMenuName, PageModeEnum.Run),
						HttpContext.Current.Server.UrlEncode(mCommunityDirectory.ToString()),
						mCommunityItem,
						HttpContext.Current.Server.UrlEncode(oCommunityModify.RedirectBack),
						sBannerLayer);
					sTmp = CommonHelper.AttachPrintFriendly2Url(sTmp, CurrentBase.PrintFriendly);
					HttpContext.Current.Response.Redirect(sTmp, true);
				}
				else if (CommonHelper.ReplaceNullString(HttpContext.Current.Request.Form["submitModifyAndReturn"]).Trim().Length > 0)
					if (mFromTree)
						HttpContext.Current.Response.Redirect(CommonHelper.AttachPrintFriendly2Url(oCommunityModify.RedirectBack, CurrentBase.PrintFriendly), true);
					else
					{
						// Same rename rule as above, here applied by swapping the menu name inside
						// the active page menu's URL.
						string sReturnUrl = Menu.ActivePageMenu.Url;
						if (oCommunityModify.CommunityDirectory == CommunityDirectoryEnum.Forum && 
							oCommunityModify.ForumName.Trim().ToLower() != oCommunityModify.ForumNameOld.Trim().ToLower()) 
							sReturnUrl = CommonHelper.ReplaceActivePageMenuName(sReturnUrl, string.Format("{0}TaskList", oCommunityModify.ForumName));
						HttpContext.Current.Response.Redirect(CommonHelper.AttachPrintFriendly2Url(sReturnUrl, CurrentBase.PrintFriendly), true);
					}
				else
				{
					///////////////////////////////////////////////////////////////////////////////////
					// Begin: Execute BannerLayerCommand if any.
					///////////////////////////////////////////////////////////////////////////////////
					if (mBannerLayerCommand.Trim().Length > 0)
					{
						// Applies the banner layer command to the current layer, with the
						// community name looked up from mCommunityItem. The resulting layer
						// replaces mBannerLayer before it is written into the reload URL.
						BannerLayerTypeEnum oBannerLayerType = BannerLayerTypeEnum.Community;
						string sBannerLayerTypeName = PortalComponent.UI.UIHelper.GetCommunityNameFromCommunityID(UserName, mCommunityItem);
						BannerLayerCommands oBannerLayerCommands = new BannerLayerCommands(UserName,
							ClientImagesLogicalPath,
							oBannerLayerType,
							sBannerLayerTypeName,
							mBannerLayerCommand);
						oBannerLayerCommands.BannerLayer = mBannerLayer;
						oBannerLayerCommands.Execute();
						mBannerLayer = oBannerLayerCommands.BannerLayer;
					}
					///////////////////////////////////////////////////////////////////////////////////
					// End: Execute BannerLayerCommand if any.
					///////////////////////////////////////////////////////////////////////////////////
					string sBannerLayer = "";
					// GotoBannerLayerBookmark=True and the #BannerLayer anchor bring the reloaded
					// form back to the banner section.
					if (mCommunityDirectory == CommunityDirectoryEnum.Community)
						sBannerLayer = string.Format("&BannerLayer={0}&BannerLayer2Save={1}&GotoBannerLayerBookmark=True", 
							HttpContext.Current.Server.UrlEncode(mBannerLayer), 
							HttpContext.Current.Server.UrlEncode(mBannerLayer));
					string sTmp = string.Format("{0}&CommunityDirectory={1}&CommunityItem={2}&RedirectBack={3}{4}#BannerLayer",
						CommonHelper.AttachMenuContextPageMode2Url("ModifyCommunity.aspx", ActivePageMenuName, PageModeEnum.Run),
						HttpContext.Current.Server.UrlEncode(mCommunityDirectory.ToString()),
						mCommunityItem,
						HttpContext.Current.Server.UrlEncode(oCommunityModify.RedirectBack),
						sBannerLayer);
					sTmp = CommonHelper.AttachPrintFriendly2Url(sTmp, CurrentBase.PrintFriendly);
					// With endResponse true this throws ThreadAbortException, which the next catch
					// ignores.
					HttpContext.Current.Response.Redirect(sTmp, true);
				}
			}
			catch (System.Threading.ThreadAbortException)
			{
				//Do nothing
			}
			catch (Exception ex)
			{
				// Shows the error in a lightbox whose action goes back two history entries.
				ErrorReport oErrorReport = new ErrorReport(BaseUrl,
					ClientImagesLogicalPath,
					CommonHelper.GetResourceString("ModifyCommunity_ASPX_BusinessLogicSave_ErrorTitle", "修改社区条目"),
					ex.Message,
					CommonHelper.GetResourceString("ModifyCommunity_ASPX_BusinessLogicSave_ErrorAction", "返回"),
					"javascript:history.go(-2);");
				PageClose.LightboxMessage = oErrorReport.Render();
				PageClose.LightboxOn      = true;
				PageClose.LightboxType    = LightboxTypeEnum.MessageOrigin;
			}
		}

		#endregion

		#region "自订功能函数区：UserInterFace"

		/// <summary>
		/// Loads the item into CommunityUI and writes it inside a form that posts back to this page
		/// in ModifyCommunity mode.
		/// </summary>
		private void UserInterFace()
		{
			StringBuilder   oHtmlListing = new StringBuilder("");
			
			try
			{
				CommunityUI   oCommunityUI;
				// The banner properties are set only for a Community and must be assigned before
				// DataBind and Render.
				oCommunityUI = new CommunityUI(UserName, BaseUrl, ThisContextPage, ClientImagesLogicalPath, mCommunityDirectory, mCommunityItem);
				if (mCommunityDirectory == CommunityDirectoryEnum.Community)
				{
					oCommunityUI.BannerLayer             = mBannerLayer;
					oCommunityUI.GotoBannerLayerBookmark = mGotoBannerLayerBookmark;
				}
				// The incoming RedirectBack is handed to the UI unchanged.
				oCommunityUI.RedirectBack                = GetQueryString("RedirectBack");
				oCommunityUI.DataBind();
				// submitModify and submitModifyAndReturn are the field names BusinessLogicModify
				// checks to choose its redirect.
				SubmitButton  oSubmitButton = new SubmitButton(BaseUrl, new string[2, 2] { { "submitModify", CommonHelper.GetResourceString("ModifyCommunity_ASPX_UserInterFace_ButtonSaveCaption", "修改") }, { "submitModifyAndReturn", CommonHelper.GetResourceString("ModifyCommunity_ASPX_UserInterFace_ButtonSaveAndReturnCaption", "修改并返回") } }, "width='100%' border='0' cellspacing='0' cellpadding='0'");
				string sBannerLayer = "";
				if (mCommunityDirectory == CommunityDirectoryEnum.Community)
					sBannerLayer = string.Format("&BannerLayer={0}&BannerLayer2Save={1}", 
						HttpContext.Current.Server.UrlEncode(mBannerLayer),
						HttpContext.Current.Server.UrlEncode(mBannerLayer2Save));
				// Carries directory, item, FromTree and both banner layers so the POST has the
				// same state as this render.
				string sTmp = string.Format("{0}&CommunityDirectory={1}&CommunityItem={2}&FromTree={3}{4}#UiBookmark",
					CommonHelper.AttachPageMode2Url(ThisContextPage, PageModeEnum.ModifyCommunity),
					HttpContext.Current.Server.UrlEncode(mCommunityDirectory.ToString()),
					mCommunityItem.ToString(),
					mFromTree.ToString(),
					sBannerLayer);
				sTmp                = CommonHelper.AttachPrintFriendly2Url(sTmp, CurrentBase.PrintFriendly);
				string sOnSubmit    = "javascript:return CommunityInputValidate();";
				oHtmlListing.AppendFormat("<form enctype='multipart/form-data' name='formModifyCommunity' id='formModifyCommunity' method='post' action='{0}' onsubmit='{1}'>\n", CommonHelper.HtmlEscape(sTmp), sOnSubmit);
				oHtmlListing.Append(oCommunityUI.Render());
				oHtmlListing.Append(oSubmitButton.Render());
				oHtmlListing.Append("</form>\n\n");
				oHtmlListing.Append("<br/>\n");
				HttpContext.Current.Response.Write(oHtmlListing.ToString());
			}
			catch (Exception ex)
			{
				ErrorReport oErrorReport = new ErrorReport(BaseUrl,
					ClientImagesLogicalPath,
					CommonHelper.GetResourceString("ModifyCommunity_ASPX_UserInterFace_ErrorTitle", "修改社区条目"),
					ex.Message);
				PageClose.LightboxMessage = oErrorReport.Render();
				PageClose.LightboxOn      = true;
				PageClose.LightboxType    = LightboxTypeEnum.MessageOrigin;
			}
		}

		#endregion
		
		#region "自订功能函数区：PageFrameInitialization PageFrameOpen PageFrameClose"

		/// <summary>
		/// Must run before PageFrameOpen so these scripts are part of the rendered PageOpen.
		/// CommunityInputValidate.js supplies the form's onsubmit check.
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
		/// InitializeComponent attaches Page_Load to Load before base.OnInit.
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
