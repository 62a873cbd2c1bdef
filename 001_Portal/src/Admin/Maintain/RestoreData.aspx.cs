/*
 * Restores site data from a chosen backup for an administrator. The default mode renders the
 * DataRestoreUI form built from BackupPhysicalPath, with its button disabled when the UI reports
 * no backup. Submitting leads to a Confirm-mode lightbox from DataRestoreConfirm, and Restore mode
 * restores the BackupInstance named in the query string, then redirects. Before anything is
 * restored, IsInsideFolder requires the folder that the restore object reports to resolve at or
 * below BackupPhysicalPath.
 */
using System;
using System.Data.OleDb;
using System.IO;
using System.Text;
using System.ComponentModel;
using System.Web;
using System.Threading;
using PortalComponent;
using BL = PortalComponent.BL;
using UI = PortalComponent.UI;

namespace Portal.Admin.Maintain
{
    /// <summary>
    /// Summary description for RestoreData.
    /// </summary>
    public class RestoreData : Template
    {
        private void Page_Load(object sender, System.EventArgs e)
        {
            RemoveCache();
            PageFrameInitialization();
            PageFrameOpen();
            // Restore and Confirm are handled explicitly. New, Open and any unrecognised mode show
            // the form.
            switch (Current.PageMode)
            {
                case PageModeEnum.Restore:
                    BusinessLogicRestore();
                    break;
                case PageModeEnum.Confirm:
                    BusinessLogicConfirm();
                    break;
                case PageModeEnum.New:
                case PageModeEnum.Open:
                default:    // Show User Interface.
                    UserInterFace();
                    break;
            }
            PageFrameClose();
        }

        private void BusinessLogicRestore()
        {
            try
            {
                // BackupInstance comes straight from the query string. It is used for the restore
                // only after IsInsideFolder below accepts the folder it leads to.
                String mBackupInstance = GetQueryString("BackupInstance");
                String mRedirectBack = GetQueryString("RedirectBack");
                // Unlike the migrate pages, this page validates the redirect target before any
                // work is done. A non-local value becomes BaseUrl.
                if (!IsLocalUrl(mRedirectBack))
                    mRedirectBack = BaseUrl;
                BL.Admin.Maintain.DataRestore mDataRestore = new BL.Admin.Maintain.DataRestore(UserName, WritablePhysicalPath, BackupPhysicalPath, mBackupInstance);
                // The check uses mDataRestore.BackupFolder rather than the raw query value. If the
                // check fails, ArgumentException is thrown before Execute, and the general catch
                // shows it as an error lightbox.
                if (!IsInsideFolder(BackupPhysicalPath, mDataRestore.BackupFolder))
                    throw new ArgumentException("Invalid backup instance.", "BackupInstance");
                mDataRestore.Execute();
                // Redirect with true throws ThreadAbortException, which the first catch swallows
                // so a completed restore is not reported as a failure.
                Response.Redirect(mRedirectBack, true);
            }
            catch (System.Threading.ThreadAbortException)
            {
                // This catch is required becaue Response.Redirect cause ThreadAbortException
            }
            catch (Exception ex)
            {
                UI.ErrorReport mErrorReport = new UI.ErrorReport(BaseUrl, ClientImagesLogicalPath, CommonHelper.GetResourceString("RestoreData_ASPX_BusinessLogicRestore_ErrorTitle", "数据恢复"), ex.Message);
                PageClose.LightboxMessage = mErrorReport.Render();
                PageClose.LightboxOn = true;
                PageClose.LightboxType = LightboxTypeEnum.Message;
            }
        }

        /// <summary>
        /// Returns true when name, resolved against basePath, lands at or below basePath. Both
        /// paths are made absolute with Path.GetFullPath, which collapses ".." segments. The base
        /// gets exactly one trailing separator, so a sibling such as C:\Data\Backup2 cannot pass as
        /// a prefix of C:\Data\Backup\. For example, with base C:\Data\Backup, the name ..\Site
        /// resolves to C:\Data\Site and returns false, while Inst1 gives C:\Data\Backup\Inst1 and
        /// returns true.
        /// </summary>
        private static bool IsInsideFolder(String basePath, String name)
        {
            // A null or empty base means the current directory.
            String mBase = Path.GetFullPath(String.IsNullOrEmpty(basePath) ? "." : basePath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            // Path.Combine returns name unchanged when it is rooted, so an absolute name is
            // checked as given. A null name is treated as empty, which resolves to the base itself
            // and passes.
            String mTarget = Path.GetFullPath(Path.Combine(mBase, name ?? ""));
            // The comparison ignores case, in line with case-insensitive Windows paths.
            return mTarget.StartsWith(mBase, StringComparison.OrdinalIgnoreCase);
        }

        private void BusinessLogicConfirm()
        {
            try
            {
                // The confirmation receives BackupPhysicalPath so it can render against the same
                // backup root that the form and the restore use.
                BL.Admin.Maintain.DataRestoreConfirm mDataRestoreConfirm = new BL.Admin.Maintain.DataRestoreConfirm(UserName, BaseUrl, ClientImagesLogicalPath, ThisContextPage, BackupPhysicalPath);
                PageClose.LightboxMessage = mDataRestoreConfirm.Render();
                PageClose.LightboxOn = true;
                PageClose.LightboxType = LightboxTypeEnum.Confirm;
            }
            catch (Exception ex)
            {
                UI.ErrorReport mErrorReport = new UI.ErrorReport(BaseUrl, ClientImagesLogicalPath, CommonHelper.GetResourceString("RestoreData_ASPX_BusinessLogicConfirm_ErrorTitle", "备份确认"), ex.Message, CommonHelper.GetResourceString("RestoreData_ASPX_BusinessLogicConfirm_ErrorAction", "返回"));
                PageClose.LightboxMessage = mErrorReport.Render();
                PageClose.LightboxOn = true;
                PageClose.LightboxType = LightboxTypeEnum.Message;
            }
        }

        private void UserInterFace()
        {
            try
            {
                StringBuilder mCommand = new StringBuilder("");
                UI.Admin.Maintain.DataRestoreUI mDataRestoreUI = new UI.Admin.Maintain.DataRestoreUI(UserName, BaseUrl, ClientImagesLogicalPath, ThisContextPage, BackupPhysicalPath);
                mDataRestoreUI.PrintFriendly = CurrentBase.PrintFriendly;
                UI.SubmitButton mSubmitButton = new UI.SubmitButton(BaseUrl, new String[,] { { "submitRestore", CommonHelper.GetResourceString("RestoreData_ASPX_UserInterFace_ButtonRestoreCaption", "开始恢复") } }, "width='100%' border='0' cellspacing='0' cellpadding='0'");
                // The form posts back to this page in Confirm mode, carrying the print-friendly
                // flag.
                String mSubmitAction = String.Format("{0}#UiBookmark", CommonHelper.AttachPageMode2Url(ThisContextPage, PageModeEnum.Confirm));
                mSubmitAction = CommonHelper.AttachPrintFriendly2Url(mSubmitAction, CurrentBase.PrintFriendly);
                String mSubmitEvent = "";

                mCommand.AppendFormat("<form name='formRestoreData' id='formRestoreData' method='post' action='{0}' onsubmit='{1}'>\n", CommonHelper.HtmlEscape(mSubmitAction), mSubmitEvent);
                mCommand.Append(mDataRestoreUI.Render());
                // The button follows BackupExists. When no backup is reported, the form is still
                // shown but cannot be submitted through its button.
                if (mDataRestoreUI.BackupExists == true)
                    mSubmitButton.Disabled = false;
                else
                    mSubmitButton.Disabled = true;
                mCommand.Append(mSubmitButton.Render());
                mCommand.Append("</form>\n\n");
                Response.Write(mCommand.ToString());
            }
            catch (Exception ex)
            {
                UI.ErrorReport mErrorReport = new UI.ErrorReport(BaseUrl, ClientImagesLogicalPath, CommonHelper.GetResourceString("RestoreData_ASPX_UserInterFace_ErrorTitle", "数据恢复"), ex.Message);
                PageClose.LightboxMessage = mErrorReport.Render();
                PageClose.LightboxOn = true;
                PageClose.LightboxType = LightboxTypeEnum.Message;
            }
        }

        private void PageFrameInitialization()
        {
            PageOpen.JavaScripts.Add(new UI.Page.JavaScript(BaseUrl, "InputValidate.js"));
            PageOpen.JavaScripts.Add(new UI.Page.JavaScript(BaseUrl, "Lightbox.js"));
        }

        private void PageFrameOpen()
        {
            Response.Write(PageOpen.Render());
        }

        private void PageFrameClose()
        {
            Response.Write(PageClose.Render());
        }

        #region Web Form Designer generated code
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            // InitializeComponent runs before base.OnInit, so the Load handler and the admin-only
            // flags are in place first.
            base.OnInit(e);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
            NeedLogin = true;
            NeedAdmin = true;
            NeedAdminEditor = false;
        }
        #endregion
    }
}
