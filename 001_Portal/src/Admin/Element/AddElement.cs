/*
 * Serves an admin page that uploads a page element and saves it for a main directory. Element
 * names the kind of element. When it is Banner, compared without case, three more query values
 * carry a working banner layer, a layer to save and a layer command, and any empty layer is
 * started with BannerLayerInitialization. The default mode shows a multipart form whose action
 * repeats these values and switches to Administer_Save. The save mode runs ElementSave, then any
 * banner layer command, and redirects back to the form with the resulting layer; errors go into
 * the closing lightbox.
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
using PortalComponent.UI.Admin.Element;
using PortalComponent.BL;
using PortalComponent.BL.Admin.Element;

namespace Portal.Admin.Element
{
	/// <summary>
	/// AddElement 的摘要说明。
	/// </summary>
	public class AddElement : Template
	{
		/// <summary>
		/// Element kind from the query string; the text Banner turns on the layer fields below.
		/// </summary>
		private string mElement = "";
		/// <summary>
		/// Working banner layer; a layer command may replace it during a save.
		/// </summary>
		private string mBannerLayer = "";
		/// <summary>
		/// Banner layer handed to ElementSave.
		/// </summary>
		private string mBannerLayer2Save = "";
		/// <summary>
		/// Layer command; when it is empty, no BannerLayerCommands step runs.
		/// </summary>
		private string mBannerLayerCommand = "";

		private void Page_Load(object sender, System.EventArgs e)
		{
			RemoveCache();
			PageFrameInitialization();
			PageFrameOpen();

			
			this.mElement = CommonHelper.ReplaceNullString(this.GetQueryString("Element", ""));
			// Both sides are trimmed and lowered, so " banner " and "BANNER" also match.
			if(this.mElement.Trim().ToLower() == "Banner".Trim().ToLower())
			{
				this.mBannerLayer = CommonHelper.ReplaceNullString(this.GetQueryString("BannerLayer", ""));
				this.mBannerLayer2Save = CommonHelper.ReplaceNullString(this.GetQueryString("BannerLayer2Save", ""));
				this.mBannerLayerCommand = CommonHelper.ReplaceNullString(this.GetQueryString("BannerLayerCommand", ""));
				// Whitespace-only values count as empty and are replaced, so a banner request
				// always has both layers.
				if(this.mBannerLayer.Trim().Length == 0)
				{
					this.mBannerLayer = CommonHelper.BannerLayerInitialization();
				}
				if(this.mBannerLayer2Save.Trim().Length == 0)
				{
					this.mBannerLayer2Save = CommonHelper.BannerLayerInitialization();
				}
			}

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
			PortalComponent.BL.Admin.Element.ElementSave instructorObj;
			try
			{
				instructorObj = new PortalComponent.BL.Admin.Element.ElementSave(this.UserName, this.ClientImagesLogicalPath);
				instructorObj.Menu = this.Menu;
				if(this.mElement.Trim().ToLower() == "Banner".Trim().ToLower())
				{
					// Only banner saves receive a layer; for other elements BannerLayer2Save is
					// not set on the save object.
					instructorObj.BannerLayer2Save = this.mBannerLayer2Save;
				}
				instructorObj.Element = this.mElement;
				instructorObj.MainDirectoryName = this.GetQueryString("MainDirectoryName");
				// The layer command runs only after Execute returns, so a save that throws skips
				// it and shows the error lightbox.
				instructorObj.Execute();
				
				if(this.mElement.Trim().ToLower() == "Banner".Trim().ToLower())
				{
					if(this.mBannerLayerCommand.Trim().Length > 0)
					{
						// The target is Default when MainDirectoryName is empty, MainDirectoryAdmin when it
						// matches the admin menu name, and MainDirectory otherwise.
						BannerLayerTypeEnum bannerLayerType = BannerLayerTypeEnum.Default;
						string mainDirectoryName = this.GetQueryString("MainDirectoryName");
						if(mainDirectoryName.Trim().Length > 0)
						{
							if(mainDirectoryName.Trim().ToLower() == this.Menu.AdminMenuName().Trim().ToLower())
								bannerLayerType = BannerLayerTypeEnum.MainDirectoryAdmin;
							else
								bannerLayerType = BannerLayerTypeEnum.MainDirectory;
						}
						PortalComponent.BL.Admin.BannerLayerCommands instructorObjBannerLayerCommands = new PortalComponent.BL.Admin.BannerLayerCommands(this.UserName, this.ClientImagesLogicalPath, 
							bannerLayerType, mainDirectoryName, this.mBannerLayerCommand);
						instructorObjBannerLayerCommands.BannerLayer = this.mBannerLayer;
						instructorObjBannerLayerCommands.Execute();
						// The command's result replaces the working layer that the redirect
						// carries.
						this.mBannerLayer = instructorObjBannerLayerCommands.BannerLayer;
					}
				}

				//Redirect
				string additionalQueryString = "";
				if(this.mElement.Trim().ToLower() == "Banner".Trim().ToLower())
				{
					// Both query values take the working layer, so the form reopened after a save
					// starts with the layer to save equal to the working layer.
					additionalQueryString = string.Format("&BannerLayer={0}&BannerLayer2Save={1}", 
						Server.UrlEncode(this.mBannerLayer), Server.UrlEncode(this.mBannerLayer));
				}
				// Element and MainDirectoryName are read back from the save object and
				// URL-encoded. The redirect keeps the active menu context and Normal mode.
				string redirectBackUrl = string.Format("{0}&Element={1}&MainDirectoryName={2}{3}#UiBookmark", 
					CommonHelper.AttachMenuContextPageMode2Url("AddElement.aspx", ActivePageMenuName, PageModeEnum.Normal), 
					Server.UrlEncode(instructorObj.Element), Server.UrlEncode(instructorObj.MainDirectoryName), additionalQueryString);
				Response.Redirect(redirectBackUrl, true);
			}
			catch(System.Threading.ThreadAbortException)
			{
			}
			catch(Exception ex)
			{
				// The error's link goes two entries back in browser history.
				ErrorReport errorReport = new ErrorReport(this.BaseUrl, this.ClientImagesLogicalPath, CommonHelper.GetResourceString("AddElement_ASPX_BusinessLogicSave_ErrorTitle", "上载页面元素"),
					ex.Message, CommonHelper.GetResourceString("AddElement_ASPX_BusinessLogicSave_ErrorAction", "返回"), "javascript:history.go(-2);");
				this.PageClose.LightboxMessage = errorReport.Render();
				this.PageClose.LightboxOn = true;
				this.PageClose.LightboxType = LightboxTypeEnum.WarningMessage;
			}
		}

		private void UserInterFace()
		{			
			StringBuilder htmlOut;
			ElementUI renderingObj;
			SubmitButton submitObj;
			string action;
			string submitText;

			try
			{
				htmlOut = new StringBuilder("");

				renderingObj = new ElementUI(this.UserName, this.BaseUrl, this.ThisContextPage, this.ClientImagesLogicalPath);
				renderingObj.Menu = this.Menu;
				if(this.mElement.Trim().ToLower() == "Banner".Trim().ToLower())
				{
					renderingObj.BannerLayer = this.mBannerLayer;
				}
				renderingObj.Element = this.GetQueryString("Element");
				renderingObj.MainDirectoryName = this.GetQueryString("MainDirectoryName");

				submitObj = new SubmitButton(this.BaseUrl, 
					new string[,]
					{
						{"submitSave", CommonHelper.GetResourceString("AddElement_ASPX_UserInterFace_ButtonSaveCaption", "保存")}
					}
					, "width='100%' border='0' cellspacing='0' cellpadding='0'");

				action = "";
				if(this.mElement.Trim().ToLower() == "Banner".Trim().ToLower())
				{
					// The layers go into the action because Page_Load reads them back with
					// GetQueryString on the save request. Each is URL-encoded first.
					action = string.Format("&BannerLayer={0}&BannerLayer2Save={1}", 
						Server.UrlEncode(this.mBannerLayer), Server.UrlEncode(this.mBannerLayer2Save));
				}
				action = string.Format("{0}&Element={1}&MainDirectoryName={2}{3}#UiBookmark", 
					CommonHelper.AttachPageMode2Url(this.ThisContextPage, PageModeEnum.Administer_Save), 
					Server.UrlEncode(this.GetQueryString("Element")), Server.UrlEncode(this.GetQueryString("MainDirectoryName")), action);
				submitText = "";
				// Multipart encoding lets the form post file fields. The action is HTML-escaped
				// because it sits in a single-quoted attribute.
				htmlOut.AppendFormat("<form enctype='multipart/form-data' name='formAddElement' id='formAddElement' method='post' action='{0}' onsubmit='{1}'>\n", CommonHelper.HtmlEscape(action), submitText);
				htmlOut.Append(renderingObj.Render());
				htmlOut.Append(submitObj.Render());

				htmlOut.Append("</form>\n\n");

				Response.Write(htmlOut.ToString());
			}
			catch(Exception ex)
			{
				ErrorReport errorReport = new ErrorReport(this.BaseUrl, this.ClientImagesLogicalPath, CommonHelper.GetResourceString("AddElement_ASPX_UserInterFace_ErrorTitle", "上载页面元素"),
					ex.Message);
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
			// InitializeComponent runs first, so the Load handler and the login and admin flags
			// are set before the base class handles Init.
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
