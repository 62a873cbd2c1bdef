/*
 * Renders an add form for a map item under a parent node, and on the post back saves it and
 * redirects. Page_Load opens the page frame, reads Parent and then chooses by page mode. Save goes
 * to BusinessLogicSave, which stores the item through MapSave and redirects according to the
 * pressed button. Any other mode goes to UserInterFace, which writes a form posting to this page
 * in Save mode with Parent repeated. Errors in either branch end up in the lightbox of the closing
 * frame, which is written last.
 */
using System;
using PortalComponent;
using PortalComponent.UI;
using PortalComponent.UI.Admin;
using PortalComponent.UI.Admin.Knowledge;
using PortalComponent.BL.Admin.Knowledge;

namespace Portal.Admin.Knowledge
{
	public class AddMap : Template
	{
		/// <summary>
		/// Parent node id, read on every request, including the Save post, which receives it
		/// through the form action.
		/// </summary>
		private int mParent = 0;

		private void Page_Load(object sender, System.EventArgs e)
		{
			this.RemoveCache();

			this.PageFrameInitialization();
			this.PageFrameOpen();

			this.mParent = CommonHelper.ReplaceNullInt(this.GetQueryString("Parent", "0"));

			// Every mode except Save, None included, shows the form.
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

				// The parent id tells the saver where the new map item belongs. NewID is
				// meaningful only after Execute.
				MapSave tSave = new MapSave(this.UserName, this.BaseUrl, this.ThisContextPage, this.ClientImagesLogicalPath, this.RandomResourceLogicalPath, this.mParent);
				tSave.Execute();
				tID = tSave.NewID;				
				// The return URL and the menu name passed to the edit page both come from the page
				// menu active at save time.
				tRedirectBack = this.Menu.ActivePageMenu.Url;
				tMenuName = this.Menu.ActivePageMenu.Name;

				// The field names are the ones registered with SubmitButton. With neither present,
				// nothing redirects and the page just closes its frame.
				if(CommonHelper.ReplaceNullString(this.Request.Form["submitSave"]).Trim().Length > 0)
				{
					// Example: NewID 4 gives a target ending in
					// "&KnowledgeItem=4&RedirectBack=<encoded url>#UiBookmark" for ModifyMap.aspx.
					string tTargetPage = String.Format("{0}&KnowledgeItem={1}&RedirectBack={2}#UiBookmark", CommonHelper.AttachMenuContextPageMode2Url("ModifyMap.aspx", tMenuName, PageModeEnum.None), tID, this.Server.UrlEncode(tRedirectBack));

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
				// The message includes the stack trace, and the action link steps back two history
				// entries.
				ErrorReport tErrorReport = new ErrorReport(this.BaseUrl, this.ClientImagesLogicalPath, CommonHelper.GetResourceString("AddMap_ASPX_BusinessLogicSave_ErrorTitle", "新增地图内容"), tE.Message + tE.StackTrace, CommonHelper.GetResourceString("AddKnowledge_ASPX_BusinessLogicSave_ErrorAction", "返回"), "javascript:history.go(-2);");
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

				MapUI tMapUI = new MapUI(this.UserName, this.BaseUrl, this.ThisContextPage, this.ClientImagesLogicalPath);
				// Each row pairs a posted field name, which BusinessLogicSave checks, with its
				// caption.
				SubmitButton tSubmitButton = new SubmitButton(this.BaseUrl, new string[,]{{"submitSave", CommonHelper.GetResourceString("AddKnowledge_ASPX_UserInterFace_ButtonSaveCaption", "保存")}, {"submitSaveAndReturn", CommonHelper.GetResourceString("AddKnowledge_ASPX_UserInterFace_ButtonSaveAndReturnCaption", "保存并返回")}}, "width='100%' border='0' cellspacing='0' cellpadding='0'");

				// Example: Parent 3 yields the Save-mode URL plus "&Parent=3#UiBookmark", so the
				// post keeps the same parent.
				string tFormAction = string.Format("{0}&Parent={1}#UiBookmark", CommonHelper.AttachPageMode2Url(this.ThisContextPage, PageModeEnum.Save), this.mParent.ToString());
				tFormAction = CommonHelper.AttachPrintFriendly2Url(tFormAction, this.CurrentBase.PrintFriendly);
				string tFormOnsubmit = "";

				// The single-quoted attributes need the HTML and JavaScript escaping. Multipart
				// encoding is the form type file upload fields require.
				tStringBuilderRender.AppendFormat("<form enctype='multipart/form-data' name='formAddMap' id='formAddMap' method='post' action='{0}' onsubmit='{1}'>\n", CommonHelper.HtmlEscape(tFormAction), CommonHelper.HtmlJavaScriptEscape(tFormOnsubmit));
				
				// The title, checkbox flag and parent binding are applied before Render is called.
				tMapUI.ResolveActionIndicatorTitle(this.mParent);
				tMapUI.RenderSimplifiedChineseTraditionalChineseTranslateCheckbox = true;
				tMapUI.CurrentSerialBind(this.mParent);
				tStringBuilderRender.Append(tMapUI.Render());
				tStringBuilderRender.Append(tSubmitButton.Render());

				tStringBuilderRender.Append("</form>\n\n");
				tStringBuilderRender.Append("<br/>\n");

				this.Response.Write(tStringBuilderRender.ToString());
			}
			catch (System.Exception tE)
			{
				ErrorReport tErrorReport = new ErrorReport(this.BaseUrl, this.ClientImagesLogicalPath, CommonHelper.GetResourceString("AddMap_ASPX_UserInterFace_ErrorTitle", "新增地图内容"), tE.Message);
				this.PageClose.LightboxMessage = tErrorReport.Render();
				this.PageClose.LightboxOn = true;
				this.PageClose.LightboxType = LightboxTypeEnum.ErrorReport;
			}
		}

		private void PageFrameInitialization()
		{
			// These scripts go out with PageOpen.Render, so they are added before PageFrameOpen
			// runs.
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
			// Ends the frame and shows any error lightbox set earlier in the request.
			this.Response.Write(this.PageClose.Render());
		}

		#region Web 表单设计器生成的代码
		/// <summary>
		/// The Load handler and access flags are set in InitializeComponent before base.OnInit is
		/// called.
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
