/*
 * Produces the HTML of a confirmation prompt for restoring a backup instance. Render first asks
 * DataRestoreUI for the chosen backup's instance and date. It then builds a link to
 * RestoreData.aspx in restore mode that carries the instance and a return address. Finally it
 * hands a title, a message and that link to Exclaim and returns Exclaim's rendered output. Nothing
 * is restored by this class itself.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using PortalComponent;
using PortalComponent.BL.PortalFuscator;
using PortalComponent.UI;
using PortalComponent.UI.Admin.Maintain;

namespace PortalComponent.BL.Admin.Maintain
{
    public class DataRestoreConfirm : PortalComponentBase
    {
        private string mClientImagesLogicalPath = "";
        public string ClientImagesLogicalPath
        {
            get { return mClientImagesLogicalPath; }
            set { mClientImagesLogicalPath = value; }
        }

        private string mBackupPhysicalPath = "";
        public string BackupPhysicalPath
        {
            get { return mBackupPhysicalPath; }
            set { mBackupPhysicalPath = value; }
        }

        public DataRestoreConfirm()
        {
            // null constructor
        }
        /// <summary>
        /// Stores all five values, three of them through inherited members. Render passes the same
        /// five on to DataRestoreUI, so an object made with the parameterless constructor needs
        /// every one of them set before Render.
        /// </summary>
        public DataRestoreConfirm(string pUserName, string pBaseUrl, string pClientImagesLogicalPath, string pThisContextPage, string pBackupPhysicalPath)
        {
            UserName = pUserName;
            BaseUrl = pBaseUrl;
            mClientImagesLogicalPath = pClientImagesLogicalPath;
            ThisContextPage = pThisContextPage;
            mBackupPhysicalPath = pBackupPhysicalPath;
        }

        public string Render()
        {
            string ResultOutput = "";
            try
            {
                DataRestoreUI Ui = new DataRestoreUI(UserName, BaseUrl, mClientImagesLogicalPath, ThisContextPage, mBackupPhysicalPath);
                // Called before BackupInstance and BackupInstanceDate are read, so both are read
                // only after the UI object has built its values.
                Ui.BuildStoredProcedureParameterValues();
                string BackupInstance = Ui.BackupInstance;
                string BackupInstanceDate = Ui.BackupInstanceDate;

                string ActivePageMenuName = CommonHelper.GetActivePageMenuNameFromThisContextPage(ThisContextPage);
                // The format joins with '&', so the address from AttachMenuContextPageMode2Url is
                // expected to already hold a query string. The instance goes through Fuscate first
                // and UrlEncode second, so whatever Fuscate emits is encoded for the query string.
                // The return address from RedirectBack is URL-encoded too.
                string DestinationUrl = string.Format
                (
                    "{0}&BackupInstance={1}&RedirectBack={2}",
                    CommonHelper.AttachMenuContextPageMode2Url("RestoreData.aspx", ActivePageMenuName, PageModeEnum.Restore),
                    HttpContext.Current.Server.UrlEncode(PortalFuscator.PortalFuscator.Fuscate(BackupInstance)),
                    HttpContext.Current.Server.UrlEncode(CommonHelper.RedirectBack())
                );
                // The message has three parts separated by blank lines: the first resource text,
                // the backup date, and the second resource text, giving
                // "first<br/><br/>date<br/><br/>second". The destination link is passed to Exclaim
                // along with the title and message.
                Exclaim ExclaimUi = new Exclaim
                (
                    BaseUrl, mClientImagesLogicalPath,
                    CommonHelper.GetResourceString("DataRestoreConfirm_CS_Execute_ConfirmTitle", "站点恢复确认"),
                    string.Format
                    (
                        "{0}<br/><br/>{1}<br/><br/>{2}",
                        CommonHelper.GetResourceString("DataRestoreConfirm_CS_Execute_ConfirmMessageOne", "您选择将以下备份实例恢复至站点："),
                        BackupInstanceDate,
                        CommonHelper.GetResourceString("DataRestoreConfirm_CS_Execute_ConfirmMessageTwo", "请确认")
                    ),
                    DestinationUrl
                );
                ResultOutput = ExclaimUi.Render();

            }
            catch (Exception ex)
            {
                // Any failure is rethrown, so the return below is reached only after
                // ExclaimUi.Render has succeeded.
                throw ex;
            }

            return ResultOutput;
        }
    }
}
