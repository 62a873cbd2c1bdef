/*
 * Shows a form for adding a free-code item under a parent node, and when that form is posted back
 * it saves the item and redirects. Page_Load writes the opening of the page frame and reads Parent
 * from the query string. It then branches on the page mode: Save runs BusinessLogicSave, and any
 * other mode runs UserInterFace, whose form posts back to this page in Save mode with Parent
 * carried along. Both branches write between PageFrameOpen and PageFrameClose, and on failure they
 * fill the closing frame's lightbox, so PageFrameClose has to stay the last call.
 */
using System;
using PortalComponent;
using PortalComponent.UI;
using PortalComponent.UI.Admin;
using PortalComponent.UI.Admin.Knowledge;
using PortalComponent.BL.Admin.Knowledge;

namespace Portal.Admin.Knowledge
{
	public class AddFreeCode : Template
	{
		/// <summary>
		/// Parent node id. It is read again on the Save post because the form action repeats it in
		/// the query string.
		/// </summary>
		private int mParent = 0;

		private void Page_Load(object sender, System.EventArgs e)
		{
			this.RemoveCache();

			this.PageFrameInitialization();
			this.PageFrameOpen();

			this.mParent = CommonHelper.ReplaceNullInt(this.GetQueryString("Parent", "0"));

			// Any mode other than Save, None included, shows the form.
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
				string tMenuName = "";

				// The saver gets the parent id, so the new item is stored under the node named by
				// Parent. NewID is read only after Execute has run.
				FreeCodeSave tSave = new FreeCodeSave(this.UserName, this.BaseUrl, this.ThisContextPage, this.ClientImagesLogicalPath, this.RandomResourceLogicalPath, this.mParent);
				tSave.Execute();
				tID = tSave.NewID;				
				// Both the return target and the menu name for the edit page come from the page
				// menu that is active while saving.
				tRedirectBack = this.Menu.ActivePageMenu.Url;
				tMenuName = this.Menu.ActivePageMenu.Name;

				// These field names match the ones given to SubmitButton in UserInterFace. If
				// neither button was posted, no redirect happens and only the closing frame is
				// written.
				if(CommonHelper.ReplaceNullString(this.Request.Form["submitSave"]).Trim().Length > 0)
				{
					// Example: with NewID 12 the target ends in
					// "&KnowledgeItem=12&RedirectBack=<encoded url>#UiBookmark", which lets the
					// edit page return to the same menu page.
					string tTargetPage = String.Format("{0}&KnowledgeItem={1}&RedirectBack={2}#UiBookmark", CommonHelper.AttachMenuContextPageMode2Url("ModifyFreeCode.aspx", tMenuName, PageModeEnum.None), tID, this.Server.UrlEncode(tRedirectBack));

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
				// Unlike the form-view error, this report includes the stack trace, and its action
				// link goes back two history entries.
				ErrorReport tErrorReport = new ErrorReport(this.BaseUrl, this.ClientImagesLogicalPath, CommonHelper.GetResourceString("AddFreeCode_ASPX_BusinessLogicSave_ErrorTitle", "新增自由代码内容"), tE.Message + tE.StackTrace, CommonHelper.GetResourceString("AddKnowledge_ASPX_BusinessLogicSave_ErrorAction", "返回"), "javascript:history.go(-2);");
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

				FreeCodeUI tFreeCodeUI = new FreeCodeUI(this.UserName, this.BaseUrl, this.ThisContextPage, this.ClientImagesLogicalPath);
				// The first entry of each row is the posted field name that BusinessLogicSave
				// checks to choose the redirect.
				SubmitButton tSubmitButton = new SubmitButton(this.BaseUrl, new string[,]{{"submitSave", CommonHelper.GetResourceString("AddKnowledge_ASPX_UserInterFace_ButtonSaveCaption", "保存")}, {"submitSaveAndReturn", CommonHelper.GetResourceString("AddKnowledge_ASPX_UserInterFace_ButtonSaveAndReturnCaption", "保存并返回")}}, "width='100%' border='0' cellspacing='0' cellpadding='0'");

				// Example: with Parent 7 the action is the Save-mode URL followed by
				// "&Parent=7#UiBookmark", so the post reaches BusinessLogicSave with the same
				// parent.
				string tFormAction = string.Format("{0}&Parent={1}#UiBookmark", CommonHelper.AttachPageMode2Url(this.ThisContextPage, PageModeEnum.Save), this.mParent.ToString());
				tFormAction = CommonHelper.AttachPrintFriendly2Url(tFormAction, this.CurrentBase.PrintFriendly);
				string tFormOnsubmit = "";

				// Both values sit inside single-quoted attributes, which is why they get HTML and
				// JavaScript escaping. The multipart encoding is the one file upload fields need.
				tStringBuilderRender.AppendFormat("<form enctype='multipart/form-data' name='formAddFreeCode' id='formAddFreeCode' method='post' action='{0}' onsubmit='{1}'>\n", CommonHelper.HtmlEscape(tFormAction), CommonHelper.HtmlJavaScriptEscape(tFormOnsubmit));
				
				// The title, the translate checkbox flag and the serial binding are all set from
				// the parent before Render is called.
				tFreeCodeUI.ResolveActionIndicatorTitle(this.mParent);
				tFreeCodeUI.RenderSimplifiedChineseTraditionalChineseTranslateCheckbox = true;
				tFreeCodeUI.CurrentSerialBind(this.mParent);
				tStringBuilderRender.Append(tFreeCodeUI.Render());
				tStringBuilderRender.Append(tSubmitButton.Render());

				tStringBuilderRender.Append("</form>\n\n");
				tStringBuilderRender.Append("<br/>\n");

				this.Response.Write(tStringBuilderRender.ToString());
			}
			catch (System.Exception tE)
			{
				ErrorReport tErrorReport = new ErrorReport(this.BaseUrl, this.ClientImagesLogicalPath, CommonHelper.GetResourceString("AddFreeCode_ASPX_UserInterFace_ErrorTitle", "新增自由代码内容"), tE.Message);
				this.PageClose.LightboxMessage = tErrorReport.Render();
				this.PageClose.LightboxOn = true;
				this.PageClose.LightboxType = LightboxTypeEnum.ErrorReport;
			}
		}

		private void PageFrameInitialization()
		{
			// Scripts added here are written out by PageOpen.Render in PageFrameOpen, so they must
			// be registered before that call, and Page_Load keeps that order.
			this.PageOpen.JavaScripts.Add(new PortalComponent.UI.Page.JavaScript(this.BaseUrl, "InputValidate.js"));
			this.PageOpen.JavaScripts.Add(new PortalComponent.UI.Page.JavaScript(this.BaseUrl, "CheckBoxAutoCheck.js"));
			this.PageOpen.JavaScripts.Add(new PortalComponent.UI.Page.JavaScript(this.BaseUrl, "ToggleLessMore.js"));
			this.PageOpen.JavaScripts.Add(new PortalComponent.UI.Page.JavaScript(this.BaseUrl, "TreeNodeMouseEvent.js"));
			this.PageOpen.JavaScripts.Add(new PortalComponent.UI.Page.JavaScript(this.BaseUrl, "Lightbox.js"));
		}

		private void PageFrameOpen()
		{
			this.PageOpen.HtmlEdit = 2;
			this.PageOpen.Convert_urls = true;

			this.Response.Write(this.PageOpen.Render());
		}

		private void PageFrameClose()
		{
			// Writes the end of the frame, including any error lightbox that a catch block has
			// set.
			this.Response.Write(this.PageClose.Render());
		}

		#region Web 表单设计器生成的代码
		/// <summary>
		/// InitializeComponent runs before base.OnInit, so the Load handler and the login and
		/// editor flags are in place before the base class initializes.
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
