/*
 * Serves an admin-editor page that generates markup for a tab container. The TabCount query value
 * sizes the form that UserInterFace renders. Submitting that form reloads the page in
 * DesignAssistant_Generate mode. In that mode BusinessLogicGenerate takes the generated code from
 * DesignAssistantTabUI and writes it out three ways: as code, as a preview and as a copy control.
 * Errors in either branch go into the closing lightbox instead.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Text;

using PortalComponent;
using PortalComponent.UI;
using PortalComponent.UI.Page;
using PortalComponent.UI.Admin.DesignAssistant;
using PortalComponent.BL;

namespace Portal.Admin.DesignAssistant
{
	/// <summary>
	/// DesignAssistantTab 的摘要说明。
	/// </summary>
	public class DesignAssistantTab : Template
	{
		/// <summary>
		/// Number of tabs handed to the rendering object; only UserInterFace reads it.
		/// </summary>
		private int mTabCount = 2;

		private void Page_Load(object sender, System.EventArgs e)
		{
			RemoveCache();
			// Read before the mode switch; the default text "2" is used when TabCount is absent.
			this.mTabCount = CommonHelper.ReplaceNullInt(this.GetQueryString("TabCount", "2").Trim());
			PageFrameInitialization();
			PageFrameOpen();
	
			switch((PageModeEnum)Current.PageMode)
			{
				case PageModeEnum.DesignAssistant_Generate:
					BusinessLogicGenerate();
					break;
				default:
					UserInterFace();
					break;
			}
			
			PageFrameClose();
		}

		private void BusinessLogicGenerate()
		{
			try
			{
				// The lightbox is set up but switched off, so the closing frame shows none unless
				// the catch turns it on.
				this.PageClose.LightboxType = LightboxTypeEnum.NormalWithCookie;
				this.PageClose.LightboxOn = false;

	
				//渲染代码
				PortalComponent.UI.Admin.DesignAssistant.DesignAssistantTabUI renderObj = new PortalComponent.UI.Admin.DesignAssistant.DesignAssistantTabUI();
				renderObj.DesignAssistantImageLogicalPath = this.DesignAssistantImageLogicalPath;
				PortalHashTable hashTable = renderObj.BuildStoredProcedureParameterValues();
				string generatedCode = renderObj.GeneratedCode;

				StringBuilder htmlOut = new StringBuilder("");
				// This anchor is the target of the #UiBookmark in the form action.
				htmlOut.Append("<a name='UiBookmark' id='UiBookmark'></a>");

				htmlOut.Append(renderObj.RenderGeneratedCode(generatedCode));
				htmlOut.Append("<br />");
				htmlOut.Append(renderObj.PreviewGeneratedCode(generatedCode));
				htmlOut.Append("<br />");
				htmlOut.Append(renderObj.CopyGeneratedCode(generatedCode));

				Response.Write(htmlOut.ToString());
			}
			catch(System.Threading.ThreadAbortException)
			{
			}
			catch(Exception ex)
			{
				// The error text includes the stack trace, and its link goes one entry back in
				// browser history.
				ErrorReport errorReport = new ErrorReport(this.BaseUrl, this.ClientImagesLogicalPath, CommonHelper.GetResourceString("DesignAssistantTab_ASPX_BusinessLogicGenerate_ErrorTitle", "生成 Tab 容器代码"),
					ex.Message + ex.StackTrace, CommonHelper.GetResourceString("DesignAssistantTab_ASPX_BusinessLogicGenerate_ErrorAction", "返回"), "javascript:history.go(-1);");
				this.PageClose.LightboxMessage = errorReport.Render();
				this.PageClose.LightboxOn = true;
				this.PageClose.LightboxType = LightboxTypeEnum.WarningMessage;
			}
		}

		private void UserInterFace()
		{
			StringBuilder htmlOut;
			PortalComponent.UI.Admin.DesignAssistant.DesignAssistantTabUI renderingObj;
			SubmitButton submitObj;
			string action;
			string submitText;

			try
			{
				this.PageClose.LightboxType = LightboxTypeEnum.NormalWithCookie;
				this.PageClose.LightboxOn = false;

				htmlOut = new StringBuilder("");

				renderingObj = new PortalComponent.UI.Admin.DesignAssistant.DesignAssistantTabUI(this.UserName, this.BaseUrl, this.ThisContextPage, 
					this.ClientImagesLogicalPath, this.DesignAssistantImageLogicalPath, this.mTabCount);
				// The menu is handed over before Render is called below.
				renderingObj.Menu = this.Menu;

				submitObj = new SubmitButton(this.BaseUrl, 
					new string[,]
					{
						{"submitGenerate", CommonHelper.GetResourceString("DesignAssistantTab_ASPX_UserInterFace_ButtonGenerateCaption", "生成代码")}
					}
					, "width='100%' border='0' cellspacing='0' cellpadding='0'", "250px");

				// The form posts back to this page in DesignAssistant_Generate mode and keeps the
				// print-friendly flag.
				action = string.Format("{0}#UiBookmark", CommonHelper.AttachPageMode2Url(this.ThisContextPage, PageModeEnum.DesignAssistant_Generate));
				action = CommonHelper.AttachPrintFriendly2Url(action, this.CurrentBase.PrintFriendly);
				submitText = "";
				// The action is HTML-escaped because it sits inside a single-quoted attribute;
				// onsubmit stays empty.
				htmlOut.AppendFormat("<form name='formGenerate' id='formGenerate' method='post' action='{0}' onsubmit='{1}'>\n", CommonHelper.HtmlEscape(action), submitText);
				htmlOut.Append(renderingObj.Render());
				htmlOut.Append(submitObj.Render());

				htmlOut.Append("</form>\n\n");

				Response.Write(htmlOut.ToString());
			}
			catch(Exception ex)
			{
				ErrorReport errorReport = new ErrorReport(this.BaseUrl, this.ClientImagesLogicalPath, CommonHelper.GetResourceString("DesignAssistantTab_ASPX_UserInterFace_ErrorTitle", "Tab 容器辅助设计"),
					ex.Message);
				this.PageClose.LightboxMessage = errorReport.Render();
				this.PageClose.LightboxOn = true;
				this.PageClose.LightboxType = LightboxTypeEnum.WarningMessage;
			}
		}
		
		private void PageFrameInitialization()
		{
			this.PageOpen.JavaScripts.Add(new JavaScript(this.BaseUrl, "InputValidate.js"));			
			this.PageOpen.JavaScripts.Add(new JavaScript(this.BaseUrl, "CheckBoxAutoCheck.js"));
			this.PageOpen.JavaScripts.Add(new JavaScript(this.BaseUrl, "ToggleLessMore.js"));
			this.PageOpen.JavaScripts.Add(new JavaScript(this.BaseUrl, "Lightbox.js"));
		}

		private void PageFrameOpen()
		{
			// These two settings are set before PageOpen.Render so that the written opening
			// reflects them.
			this.PageOpen.HtmlEdit = 2;
			this.PageOpen.Convert_urls = false;
			Response.Write(this.PageOpen.Render());
		}

		private void PageFrameClose()
		{
			Response.Write(this.PageClose.Render());
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			InitializeComponent();
			// InitializeComponent runs first, so the Load handler and the login and admin-editor
			// flags are in place before the base class handles Init.
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.NeedLogin = true;
			this.NeedAdmin = false;
			this.NeedAdminEditor = true;
		}
		#endregion
	}
}
