/*
 * Makes a data backup across three page modes. The default form, built from DataBackupUI and a
 * "submitBackup" button, posts back to this page in BusinessLogicConfirm mode. That mode puts a
 * DataBackupConfirm into the lightbox. BusinessLogicBackup runs DataBackup for the BackupInstance
 * query value and redirects to RedirectBack or BaseUrl. Each mode writes the page head first and
 * the tail last, and failures set an error lightbox that the tail draws. Unlike the knowledge
 * pages, full admin rights are required.
 */
using System;
using System.ComponentModel;
using System.Text;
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
    /// 系统管理 - 数据维护 - 数据备份入口模块页（BackupData）。
    /// </summary>
    public class BackupData : Template
    {
        //
        // 在模板页中改写的成员
        //

        private void Page_Load(object sender, System.EventArgs e)
        {
            RemoveCache();

            PageFrameInitialization();

            PageFrameOpen();

            // LoadControl, UserInterface and any unknown mode all show the form.
            switch (Current.PageMode)
            {
                case PageModeEnum.BusinessLogicBackup:
                    BusinessLogicBackup();
                    break;

                case PageModeEnum.BusinessLogicConfirm:
                    BusinessLogicConfirm();
                    break;

                case PageModeEnum.LoadControl :
                case PageModeEnum.UserInterface:
                default:
                    UserInterFace();
                    break;
            }

            PageFrameClose();
        }

        //
        // 执行类方法
        //

        private void BusinessLogicBackup()
        {
            try
            {
                // BackupInstance is handed to DataBackup as read from the query string.
                string mBackupInstance = GetQueryString("BackupInstance");
                // The return address is checked before the backup runs. A RedirectBack on another
                // host or a malformed one becomes BaseUrl, and no print-friendly flag is added.
                string RedirectBackUrl = LocalRedirectUrl(GetQueryString("RedirectBack"), BaseUrl);
                // DataBackup gets the site's writable, backup and migrate physical paths together
                // with the instance name.
                PortalComponent.BL.Admin.Maintain.DataBackup mDataBackup = new PortalComponent.BL.Admin.Maintain.DataBackup(UserName, BaseUrl, WritablePhysicalPath, BackupPhysicalPath, MigratePhysicalPath, mBackupInstance);
                mDataBackup.Execute();

                // Passing true ends the response with ThreadAbortException. The first catch
                // ignores it so a finished backup is not shown as an error.
                Response.Redirect(RedirectBackUrl, true);
            }
            catch (System.Threading.ThreadAbortException)
            {
            }
            catch (System.Exception e)
            {
                // The backup error report has no action button, while the confirm error below has
                // a caption-only one.
                PortalComponent.UI.ErrorReport mErrorReport = new PortalComponent.UI.ErrorReport(BaseUrl, ClientImagesLogicalPath, CommonHelper.GetResourceString("BackupData_ASPX_BusinessLogicBackup_ErrorTitle", "数据备份"), e.Message);
                PageClose.LightboxMessage = mErrorReport.Render();
                PageClose.LightboxOn = true;
                PageClose.LightboxType = LightboxTypeEnum.Error;
            }
        }

        private void BusinessLogicConfirm()
        {
            try
            {
                // Only renders the confirmation; no backup is taken in this mode.
                PortalComponent.BL.Admin.Maintain.DataBackupConfirm mDataBackupConfirm = new PortalComponent.BL.Admin.Maintain.DataBackupConfirm(UserName, BaseUrl, ClientImagesLogicalPath, ThisContextPage, BackupPhysicalPath);

                PageClose.LightboxMessage = mDataBackupConfirm.Render();
                PageClose.LightboxOn = true;
                PageClose.LightboxType = LightboxTypeEnum.Confirm;
            }
            catch (System.Exception e)
            {
                PortalComponent.UI.ErrorReport mErrorReport = new PortalComponent.UI.ErrorReport(BaseUrl, ClientImagesLogicalPath, CommonHelper.GetResourceString("BackupData_ASPX_BusinessLogicConfirm_ErrorTitle", "备份确认"), e.Message, CommonHelper.GetResourceString("BackupData_ASPX_BusinessLogicConfirm_ErrorAction", "返回"));
                PageClose.LightboxMessage = mErrorReport.Render();
                PageClose.LightboxOn = true;
                PageClose.LightboxType = LightboxTypeEnum.Error;
            }
        }

        //
        // 用户接口方法
        //

        private void UserInterFace()
        {
            StringBuilder OutputHtml;

            try
            {
                // Collects the whole form so it is written with one Response.Write, and only if
                // building it did not throw.
                OutputHtml = new StringBuilder("");

                PortalComponent.UI.Admin.Maintain.DataBackupUI mDataBackupUI = new PortalComponent.UI.Admin.Maintain.DataBackupUI(UserName, BaseUrl, ClientImagesLogicalPath, ThisContextPage, BackupPhysicalPath);
                mDataBackupUI.PrintFriendly = CurrentBase.PrintFriendly;

                // Adds one button named "submitBackup" with a localized caption, laid out in a
                // full-width table.
                PortalComponent.UI.SubmitButton mSubmitButton = new PortalComponent.UI.SubmitButton(BaseUrl, new String[,]
                    {{"submitBackup", CommonHelper.GetResourceString("BackupData_ASPX_UserInterFace_ButtonBackupCaption", "开始备份")}}
                    , @"width='100%' border='0' cellspacing='0' cellpadding='0'");

                // The form action is this page in BusinessLogicConfirm mode, anchored at
                // "#UiBookmark", carrying the current print-friendly setting.
                string FormSubmitUrl = String.Format("{0}#UiBookmark", CommonHelper.AttachPageMode2Url(ThisContextPage, PageModeEnum.BusinessLogicConfirm));
                FormSubmitUrl = CommonHelper.AttachPrintFriendly2Url(FormSubmitUrl, CurrentBase.PrintFriendly);
                string FormSubmitJavaScriptCall = "";
                // The action URL is HTML-escaped for the attribute. onsubmit is empty, so no
                // client-side check runs before posting.
                OutputHtml.AppendFormat("<form name='formBackupData' id='formBackupData' method='post' action='{0}' onsubmit='{1}'>\n", CommonHelper.HtmlEscape(FormSubmitUrl), FormSubmitJavaScriptCall);
                OutputHtml.Append(mDataBackupUI.Render());
                OutputHtml.Append(mSubmitButton.Render());
                OutputHtml.Append("</form>\n\n");

                Response.Write(OutputHtml.ToString());
            }
            catch (System.Exception e)
            {
                PortalComponent.UI.ErrorReport mErrorReport = new PortalComponent.UI.ErrorReport(BaseUrl, ClientImagesLogicalPath, CommonHelper.GetResourceString("BackupData_ASPX_UserInterFace_ErrorTitle", "数据备份"), e.Message);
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

        //
        // 页面框架
        //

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
        /// NeedAdmin is true and NeedAdminEditor false here, the reverse of the knowledge pages.
        /// Both are set before base.OnInit runs.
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
