/*
 * Serves an admin page that uploads a texture image for the grid named by the Grid query value.
 * The default mode renders TextureUI inside a multipart form that posts back in Administer_Save
 * mode and keeps Grid in the URL. In that mode TextureSave runs and the browser is redirected to
 * the form in Normal mode. Any error goes into the closing lightbox instead.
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
using PortalComponent.UI.Admin.Element;
using PortalComponent.BL.Admin.Element;

namespace Portal.Admin.Element
{
	/// <summary>
	/// AddTexture 的摘要说明。
	/// </summary>
	public class AddTexture : Template
	{
		private void Page_Load(object sender, System.EventArgs e)
		{
			RemoveCache();
			// Scripts are added before PageFrameOpen renders PageOpen.
			PageFrameInitialization();
			PageFrameOpen();

			switch((PageModeEnum)Current.PageMode)
			{
				case PageModeEnum.Administer_Save:
					BusinessLogicSave();
					break;
				default:
					UserInterFace();
					break;
			}

			PageFrameClose();
		}

		private void BusinessLogicSave()
		{
			try
			{
				TextureSave instructorObj = new TextureSave(this.UserName, this.ClientImagesLogicalPath);
				// Grid reaches the save only through the query string, so the form action has to
				// carry it.
				instructorObj.Grid = this.GetQueryString("Grid");
				instructorObj.Execute();

				// The redirect reads Grid back from the save object, URL-encodes it and keeps the
				// active menu context.
				string redirectBackUrl = string.Format("{0}&Grid={1}#UiBookmark", CommonHelper.AttachMenuContextPageMode2Url("AddTexture.aspx", ActivePageMenuName, PageModeEnum.Normal), 
					Server.UrlEncode(instructorObj.Grid));
				// Ending the response raises ThreadAbortException; the empty catch below keeps it
				// from being shown as an error.
				Response.Redirect(redirectBackUrl, true);
			}
			catch(System.Threading.ThreadAbortException)
			{
			}
			catch(Exception ex)
			{
				// The error's link goes two entries back in browser history.
				ErrorReport errorReport = new ErrorReport(this.BaseUrl, this.ClientImagesLogicalPath, CommonHelper.GetResourceString("AddTexture_ASPX_BusinessLogicSave_ErrorTitle", "上载底纹图片"),
					ex.Message, CommonHelper.GetResourceString("AddTexture_ASPX_BusinessLogicSave_ErrorAction", "返回"), "javascript:history.go(-2);");
				this.PageClose.LightboxMessage = errorReport.Render();
				this.PageClose.LightboxOn = true;
				this.PageClose.LightboxType = LightboxTypeEnum.WarningMessage;
			}
		}

		private void UserInterFace()
		{			
			StringBuilder htmlOut;
			TextureUI renderingObj;
			SubmitButton submitObj;
			string action;
			string submitText;

			try
			{
				htmlOut = new StringBuilder("");

				renderingObj = new TextureUI(this.UserName, this.BaseUrl, this.ThisContextPage, this.ClientImagesLogicalPath);
				renderingObj.Grid = this.GetQueryString("Grid");

				submitObj = new SubmitButton(this.BaseUrl, 
					new string[,]
					{
						{"submitSave", CommonHelper.GetResourceString("AddTexture_ASPX_UserInterFace_ButtonSaveCaption", "保存")}
					}
					, "width='100%' border='0' cellspacing='0' cellpadding='0'");

				// Grid is URL-encoded into the action, and the whole action is HTML-escaped when
				// it is written into the form tag.
				action = string.Format("{0}&Grid={1}#UiBookmark", 
					CommonHelper.AttachPageMode2Url(this.ThisContextPage, PageModeEnum.Administer_Save), 
					Server.UrlEncode(this.GetQueryString("Grid")));
				submitText = "";
				// Multipart encoding lets this form post the image file.
				htmlOut.AppendFormat("<form enctype='multipart/form-data' name='formAddTexture' id='formAddTexture' method='post' action='{0}' onsubmit='{1}'>\n", CommonHelper.HtmlEscape(action), submitText);
				htmlOut.Append(renderingObj.Render());
				htmlOut.Append(submitObj.Render());

				htmlOut.Append("</form>\n\n");

				Response.Write(htmlOut.ToString());
			}
			catch(Exception ex)
			{
				// This error text includes the stack trace.
				ErrorReport errorReport = new ErrorReport(this.BaseUrl, this.ClientImagesLogicalPath, CommonHelper.GetResourceString("AddTexture_ASPX_UserInterFace_ErrorTitle", "上载底纹图片"),
					ex.Message + ex.StackTrace);
				this.PageClose.LightboxMessage = errorReport.Render();
				this.PageClose.LightboxOn = true;
				this.PageClose.LightboxType = LightboxTypeEnum.WarningMessage;
			}
		}

		private void PageFrameInitialization()
		{
			this.PageOpen.JavaScripts.Add(new JavaScript(this.BaseUrl, "InputValidate.js"));
			this.PageOpen.JavaScripts.Add(new JavaScript(this.BaseUrl, "ToggleLessMore.js"));
			this.PageOpen.JavaScripts.Add(new JavaScript(this.BaseUrl, "Lightbox.js"));
			this.PageOpen.JavaScripts.Add(new JavaScript(this.BaseUrl, "jQuery.js"));			
		}

		private void PageFrameOpen()
		{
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
			// InitializeComponent runs first, so the Load handler and the access flags are set
			// before the base class handles Init.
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
			this.NeedAdmin = true;
			this.NeedAdminEditor = false;
		}
		#endregion
	}
}
