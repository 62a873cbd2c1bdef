/*
 * Deletes one stored backup after a confirmation step. Any PageMode other than BusinessLogicDelete
 * renders a DataBackupDeleteConfirm for the BackupInstance query value into the lightbox.
 * BusinessLogicDelete runs DataBackupDelete for that instance and redirects to RedirectBack or
 * BaseUrl. The head is written first and the tail last, so an error lightbox set on failure is
 * drawn by PageFrameClose. Full admin rights are required.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using PortalComponent;
using PortalComponent.BL;
using PortalComponent.BL.Admin.Maintain;
using PortalComponent.UI;
using PortalComponent.UI.Page;

namespace Portal.Admin.Maintain
{
    /// <summary>
    /// 系统管理 - 数据维护 - 备份删除入口模块页（DeleteBackup）。
    /// </summary>
    public class DeleteBackup : Template
    {
        //
        // 在模板页中改写的成员
        //

        private void Page_Load(object sender, System.EventArgs e)
        {
            RemoveCache();

            PageFrameInitialization();

            PageFrameOpen();

            // There is no form mode: BusinessLogicConfirm and every unknown mode show the
            // confirmation.
            switch (Current.PageMode)
            {
                case PageModeEnum.BusinessLogicDelete:
                    BusinessLogicDelete();
                    break;

                case PageModeEnum.BusinessLogicConfirm:
                default:
                    BusinessLogicConfirm();
                    break;
            }

            PageFrameClose();
        }

        //
        // 执行类方法
        //

        private void BusinessLogicDelete()
        {
            try
            {
                string mBackupInstance = GetQueryString("BackupInstance");
                // The return address is checked before the delete runs. A RedirectBack on another
                // host or a malformed one becomes BaseUrl, and no print-friendly flag is added.
                string RedirectBackUrl = LocalRedirectUrl(GetQueryString("RedirectBack"), BaseUrl);
                // Only the backup folder path and the instance name reach DataBackupDelete.
                PortalComponent.BL.Admin.Maintain.DataBackupDelete mDataBackupDelete = new PortalComponent.BL.Admin.Maintain.DataBackupDelete(UserName, BackupPhysicalPath, mBackupInstance);
                mDataBackupDelete.Execute();

                // Passing true ends the response with ThreadAbortException. The first catch
                // ignores it so a finished delete is not reported as an error.
                Response.Redirect(RedirectBackUrl, true);
            }
            catch (System.Threading.ThreadAbortException)
            {
            }
            catch (System.Exception e)
            {
                // The delete error report has no action button, while the confirm error below has
                // a caption-only one.
                PortalComponent.UI.ErrorReport mErrorReport = new PortalComponent.UI.ErrorReport(BaseUrl, ClientImagesLogicalPath, CommonHelper.GetResourceString("DeleteBackup_ASPX_BusinessLogicDelete_ErrorTitle", "数据备份删除"), e.Message);
                PageClose.LightboxMessage = mErrorReport.Render();
                PageClose.LightboxOn = true;
                PageClose.LightboxType = LightboxTypeEnum.Error;
            }
        }

        private void BusinessLogicConfirm()
        {
            try
            {
                // Reads BackupInstance the same way the delete mode does.
                string mBackupInstance = GetQueryString("BackupInstance");
                PortalComponent.BL.Admin.Maintain.DataBackupDeleteConfirm mDataBackupDeleteConfirm = new PortalComponent.BL.Admin.Maintain.DataBackupDeleteConfirm(UserName, BaseUrl, ClientImagesLogicalPath, ThisContextPage, BackupPhysicalPath, mBackupInstance);

                // Only renders the confirmation; nothing is deleted in this mode.
                PageClose.LightboxMessage = mDataBackupDeleteConfirm.Render();
                PageClose.LightboxOn = true;
                PageClose.LightboxType = LightboxTypeEnum.Confirm;
            }
            catch (System.Exception e)
            {
                PortalComponent.UI.ErrorReport mErrorReport = new PortalComponent.UI.ErrorReport(BaseUrl, ClientImagesLogicalPath, CommonHelper.GetResourceString("DeleteBackup_ASPX_BusinessLogicConfirm_ErrorTitle", "备份删除确认"), e.Message, CommonHelper.GetResourceString("DeleteBackup_ASPX_BusinessLogicConfirm_ErrorAction", "返回"));
                PageClose.LightboxMessage = mErrorReport.Render();
                PageClose.LightboxOn = true;
                PageClose.LightboxType = LightboxTypeEnum.Error;
            }
        }

        /// <summary>
        /// Returns pUrl untouched when it is acceptable, else pDefaultUrl. A null or empty pUrl
        /// comes back unchanged, and a tab, CR or LF anywhere rejects the value.
        /// </summary>
        private string LocalRedirectUrl(string pUrl, string pDefaultUrl)
        {
            string mUrl = (pUrl == null) ? "" : pUrl.Trim();
            if (mUrl.IndexOfAny(new char[] { '\t', '\r', '\n' }) >= 0)
                return pDefaultUrl;
            Uri mUri;
            // A value that begins with "/" is a path on this site (Mono reads it as an absolute file: URI),
            // so it is checked as a relative one below.
            if (!mUrl.StartsWith("/") && Uri.TryCreate(mUrl, UriKind.Absolute, out mUri))
            {
                Uri mBaseUri;
                // An absolute URL needs http or https, and its authority, port included, must
                // equal this request's or BaseUrl's, ignoring case.
                bool mSameHost = String.Equals(mUri.Authority, Request.Url.Authority, StringComparison.OrdinalIgnoreCase)
                    || (Uri.TryCreate(BaseUrl, UriKind.Absolute, out mBaseUri) && String.Equals(mUri.Authority, mBaseUri.Authority, StringComparison.OrdinalIgnoreCase));
                if ((mUri.Scheme == Uri.UriSchemeHttp || mUri.Scheme == Uri.UriSchemeHttps) && mSameHost)
                    return pUrl;
                return pDefaultUrl;
            }
            // Browsers can resolve relative values starting with "//", "\" or "/\" to another
            // host, so these get the default; "Admin/Page.aspx" passes.
            if (mUrl.StartsWith("//") || mUrl.StartsWith("\\") || mUrl.StartsWith("/\\"))
                return pDefaultUrl;
            return pUrl;
        }

        /// <summary>
        /// 页面打开初始化。
        /// </summary>
        private void PageFrameInitialization()
        {
            PageOpen.JavaScripts.Add(new JavaScript(BaseUrl, "InputValidate.js"));
            PageOpen.JavaScripts.Add(new JavaScript(BaseUrl, "Lightbox.js"));
        }

        /// <summary>
        /// 页面开始部分。
        /// </summary>
        private void PageFrameOpen()
        {
            Response.Write(PageOpen.Render());
        }

        /// <summary>
        /// 页面结束部分。
        /// </summary>
        private void PageFrameClose()
        {
            Response.Write(PageClose.Render());
        }

        //
        // 原来在 Visual Studio .NET 生成的代码中的 Web Form Designer generated code
        //

        override protected void OnInit(System.EventArgs e)
        {
            InitializeComponent();
            
            base.OnInit(e);
        }

        /// <summary>
        /// Requires login and full admin rights but not editor rights; the flags are set before
        /// base.OnInit runs.
        /// </summary>
        private void InitializeComponent()
        { 
            this.Load += new System.EventHandler(this.Page_Load);

            NeedLogin = true;
            NeedAdmin = true;
            NeedAdminEditor = false;
        }
    }
}
