/*
 * Shows the site map: the map rendered by Menu is written between the open and close frames, and
 * any exception from rendering becomes an error lightbox carrying the exception message. The page
 * sets NeedLogin, NeedAdmin and NeedAdminEditor to false.
 */
using System;
using PortalComponent;
using PortalComponent.UI;
using PortalComponent.UI.Page;

namespace Portal
{
	public class SiteMap : TemplateBase
	{
		private void Page_Load(Object sender, EventArgs e)
		{
			PageFrameInitialization();
			PageFrameOpen();

			UserInterFace();

			PageFrameClose();
		}

		#region Business Logic Layer

		private void UserInterFace()
		{
			try
			{
				// If RenderMap throws, nothing is written here and PageFrameClose shows the error
				// lightbox instead.
				Response.Write(Menu.RenderMap());
			}
			catch (Exception e)
			{
				ErrorReport iErrorReport = new ErrorReport(BaseUrl, ClientImagesLogicalPath, CommonHelper.GetResourceString("SiteMap_ASPX_UserInterFace_ErrorTitle", "站点地图"), e.Message);
				PageClose.LightboxMessage = iErrorReport.Render();
				PageClose.LightboxOn = true;
				PageClose.LightboxType = LightboxTypeEnum.Error;
			}
		}

		#endregion

		#region Page Frame

		private void PageFrameInitialization()
		{
			PageOpen.JavaScripts.Add(new JavaScript(BaseUrl, "InputValidate.js"));
			PageOpen.JavaScripts.Add(new JavaScript(BaseUrl, "ToggleLessMore.js"));
			PageOpen.JavaScripts.Add(new JavaScript(BaseUrl, "Lightbox.js"));
		}

		private void PageFrameOpen()
		{
			Response.Write(PageOpen.Render());
		}

		private void PageFrameClose()
		{
			Response.Write(PageClose.Render());
		}

		#endregion

		#region Web Form Designer generated code

		protected override void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);

			NeedLogin = false;
			NeedAdmin = false;
			NeedAdminEditor = false;
		}

		#endregion
	}
}
