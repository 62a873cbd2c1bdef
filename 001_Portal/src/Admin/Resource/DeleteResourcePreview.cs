/*
 * Deletes a resource's preview image, preview video and thumbnail once an admin has confirmed it.
 * Page_Load reads the three paths and a return URL from the query string and dispatches on
 * Current.PageMode. Delete mode runs the delete and redirects to RedirectBack. Any other mode
 * renders a confirmation lightbox from the same values, and PageFrameClose writes it with the
 * footer.
 */
using System;

using PortalComponent;
namespace Portal.Admin.Resource
{
	public class DeleteResourcePreview : Template
	{
		/// <summary>
		/// These three paths are the only input to the delete object; it receives no user name and
		/// no logical root path.
		/// </summary>
		private string mResourcePreviewImagePath = "";
		private string mResourcePreviewVideoPath = "";
		private string mResourceThumbnailPath = "";
		/// <summary>
		/// Taken unchanged from the query string and used as the redirect target after a successful
		/// delete.
		/// </summary>
		private string mRedirectBack = "";
		private void Page_Load(object sender, EventArgs e)
		{
			RemoveCache();
			PageFrameInitialization();
			PageFrameOpen();
			mResourcePreviewImagePath = GetQueryString("ResourcePreviewImagePath");
			mResourcePreviewVideoPath = GetQueryString("ResourcePreviewVideoPath");
			mResourceThumbnailPath = GetQueryString("ResourceThumbnailPath");
			mRedirectBack = GetQueryString("RedirectBack");

			switch (Current.PageMode)
			{
				case PortalComponent.PageModeEnum.Delete:
					MainDeleteResourcePreview();
					break; 
				default:
					MainConfirm();
					break;
			}

			PageFrameClose();
		}

		/// <summary>
		/// If Execute throws, the redirect never runs and the exception text is shown in a Message
		/// lightbox.
		/// </summary>
		private void MainDeleteResourcePreview()
		{
			PortalComponent.BL.Admin.Resource.ResourcePreviewDelete businessLogicResourcePreviewDelete = null;
			PortalComponent.UI.ErrorReport errorReport = null;

			try
			{
				businessLogicResourcePreviewDelete = new PortalComponent.BL.Admin.Resource.ResourcePreviewDelete(mResourcePreviewImagePath, mResourcePreviewVideoPath, mResourceThumbnailPath);
				businessLogicResourcePreviewDelete.Execute();
				// With true, Response.Redirect ends the request by throwing ThreadAbortException,
				// which the empty catch below absorbs.
				Response.Redirect(mRedirectBack, true);
			}
			catch (System.Threading.ThreadAbortException)
			{
			}
			catch (Exception e)
			{
				errorReport = new PortalComponent.UI.ErrorReport(BaseUrl, ClientImagesLogicalPath, PortalComponent.CommonHelper.GetResourceString("DeleteResourcePreview_ASPX_BusinessLogicDelete_ErrorTitle", "删除预览图片"), e.Message, PortalComponent.CommonHelper.GetResourceString("DeleteResourcePreview_ASPX_BusinessLogicDelete_ErrorAction", "返回"), "javascript:history.go(-2);");
				PageClose.LightboxMessage = errorReport.Render();
				PageClose.LightboxOn = true;
				PageClose.LightboxType = PortalComponent.LightboxTypeEnum.Message;
			}
		}

		/// <summary>
		/// Renders the confirmation through ResourcePreviewDeleteConfirm, given this page and the
		/// return URL, and shows it as a Confirm-type lightbox.
		/// </summary>
		private void MainConfirm()
		{
			PortalComponent.BL.Admin.Resource.ResourcePreviewDeleteConfirm businessLogicDeleteConfirm = null;
			PortalComponent.UI.ErrorReport errorReport = null;

			try
			{
				businessLogicDeleteConfirm = new PortalComponent.BL.Admin.Resource.ResourcePreviewDeleteConfirm(BaseUrl, ClientImagesLogicalPath, ThisContextPage, mResourcePreviewImagePath, mResourcePreviewVideoPath, mResourceThumbnailPath, mRedirectBack);
				PageClose.LightboxMessage = businessLogicDeleteConfirm.Render();
				PageClose.LightboxOn = true;
				PageClose.LightboxType = PortalComponent.LightboxTypeEnum.Confirm;
			}
			catch (Exception e)
			{
				// No back-link URL is given here, whereas the delete error goes two history
				// entries back.
				errorReport = new PortalComponent.UI.ErrorReport(BaseUrl, ClientImagesLogicalPath, PortalComponent.CommonHelper.GetResourceString("DeleteResourcePreview_ASPX_BusinessLogicConfirm_ErrorTitle", "条目删除确认"), e.Message, PortalComponent.CommonHelper.GetResourceString("DeleteResourcePreview_ASPX_BusinessLogicConfirm_ErrorAction", "返回"));
				PageClose.LightboxMessage = errorReport.Render();
				PageClose.LightboxOn = true;
				PageClose.LightboxType = PortalComponent.LightboxTypeEnum.Message;
			}
		}

		private void PageFrameInitialization()
		{
			PageOpen.JavaScripts.Add(new PortalComponent.UI.Page.JavaScript(BaseUrl, "InputValidate.js"));
			PageOpen.JavaScripts.Add(new PortalComponent.UI.Page.JavaScript(BaseUrl, "Lightbox.js"));
		}

		private void PageFrameOpen()
		{
			Response.Write(PageOpen.Render());
		}

		private void PageFrameClose()
		{
			Response.Write(PageClose.Render());
		}

		/// <summary>
		/// Hooks Load and sets the login and admin requirements before base.OnInit runs.
		/// </summary>
		protected override void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}
		
		private void InitializeComponent()
		{
			this.Load += new EventHandler(Page_Load);
			this.NeedLogin = true;
			this.NeedAdmin = true;
			this.NeedAdminEditor = false;
		}
	}
}
