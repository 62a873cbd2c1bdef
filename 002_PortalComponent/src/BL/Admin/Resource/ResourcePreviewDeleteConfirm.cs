/*
 * Builds the confirmation page shown before a resource's previews are deleted. Render makes a link
 * to DeleteResourcePreview.aspx whose query string carries the three preview paths and the return
 * address. It wraps that link in an Exclaim page with a localized warning that names the preview
 * image path. Nothing is deleted here.
 */
using System;

namespace PortalComponent.BL.Admin.Resource
{
    /// <summary>
    /// Summary description for ResourcePreviewDeleteConfirm.
    /// </summary>
    public class ResourcePreviewDeleteConfirm : PortalComponentBase
    {
        private string mClientImagesLogicalPath = "";
        private string mResourcePreviewImagePath = "";
        private string mResourcePreviewVideoPath = "";
        private string mResourceThumbnailPath = "";

        public string ClientImagesLogicalPath
        {
            get
            {
                return mClientImagesLogicalPath;
            }
            set
            {
                mClientImagesLogicalPath = value;
            }
        }

        public string ResourcePreviewImagePath
        {
            get
            {
                return mResourcePreviewImagePath;
            }
            set
            {
                mResourcePreviewImagePath = value;
            }
        }

        public string ResourcePreviewVideoPath
        {
            get
            {
                return mResourcePreviewVideoPath;
            }
            set
            {
                mResourcePreviewVideoPath = value;
            }
        }

        public string ResourceThumbnailPath
        {
            get
            {
                return mResourceThumbnailPath;
            }
            set
            {
                mResourceThumbnailPath = value;
            }
        }

        private string mRedirectBack = "";
        /// <summary>
        /// 重定向的string属性
        /// </summary>
        public string RedirectBack
        {
            get
            {
                return mRedirectBack;
            }
            set
            {
                mRedirectBack = value;
            }
        }

        public ResourcePreviewDeleteConfirm() { }

        /// <summary>
        /// BaseUrl and ThisContextPage are base-class members. Render uses ThisContextPage to pick
        /// the active menu name for the link.
        /// </summary>
        public ResourcePreviewDeleteConfirm(string pBaseUrl, string pClientImagesLogicalPath, string pThisContextPage, string pResourcePreviewImagePath, string pResourcePreviewVideoPath, string pResourceThumbnailPath, string pRedirectBack)
        {
            BaseUrl = pBaseUrl;
            mClientImagesLogicalPath = pClientImagesLogicalPath;
            ThisContextPage = pThisContextPage;
            mResourcePreviewImagePath = pResourcePreviewImagePath;
            mResourcePreviewVideoPath = pResourcePreviewVideoPath;
            mResourceThumbnailPath = pResourceThumbnailPath;
            mRedirectBack = pRedirectBack;
        }
        /// <summary>
        /// Renders the delete confirmation page.
        /// </summary>
        public string Render()
        {
            string output = "";
            try
            {
                #region menu write
                // The active menu name comes from ThisContextPage. It is combined with
                // PageModeEnum.Delete to build the base link before the query parameters are
                // appended.
                string activePageMenuName = CommonHelper.GetActivePageMenuNameFromThisContextPage(ThisContextPage);
                string menu = CommonHelper.AttachMenuContextPageMode2Url("DeleteResourcePreview.aspx", activePageMenuName, PageModeEnum.Delete);
                // Each value is URL-encoded before it is appended, so paths with spaces,
                // ampersands or non-ASCII characters survive. An empty field still appears as an
                // empty parameter, for example "&ResourcePreviewVideoPath=&".
                menu = string.Format("{0}&ResourcePreviewImagePath={1}&ResourcePreviewVideoPath={2}&ResourceThumbnailPath={3}&RedirectBack={4}", menu, System.Web.HttpContext.Current.Server.UrlEncode(mResourcePreviewImagePath), System.Web.HttpContext.Current.Server.UrlEncode(mResourcePreviewVideoPath), System.Web.HttpContext.Current.Server.UrlEncode(mResourceThumbnailPath), System.Web.HttpContext.Current.Server.UrlEncode(mRedirectBack));
                #endregion

                #region General Page Write
                // The message is the first warning, then the preview image path, then the
                // confirmation question, joined by double line breaks. Only the image path is
                // named, even when video or thumbnail paths are set. Each GetResourceString call
                // gives a resource key plus Chinese text as its second argument.
                PortalComponent.UI.Exclaim uiPageLayout = new PortalComponent.UI.Exclaim(BaseUrl, mClientImagesLogicalPath, CommonHelper.GetResourceString("ResourcePreviewDeleteConfirm_CS_Render_DeleteWarnTitle", "预览删除警告"), string.Format("{0}<br/><br/>{1}<br/><br/>{2}", CommonHelper.GetResourceString("ResourcePreviewDeleteConfirm_CS_Render_DeleteWarnMessageOne", "以下预览即将被删除"), mResourcePreviewImagePath, CommonHelper.GetResourceString("ResourcePreviewDeleteConfirm_CS_Render_DeleteWarnMessageTwo", "您确认这一操作吗？")), menu);
                output = uiPageLayout.Render();
                #endregion
            }
            catch (Exception ex)
            {
                // Errors from the helpers or the Exclaim layout reach the caller, and no partial
                // output is returned.
                throw ex;
            }
            return output;
        }
    }
}
