/*
 * Builds the confirmation message shown before a backup instance is deleted. Render reads the
 * instance folder's last write time to show when the backup was made. It links to
 * DeleteBackup.aspx with the instance value in the same form that DataBackupDelete passes to
 * UnFuscate.
 */
using System;
using System.Web;
using System.IO;
using System.Data.SqlClient;
using PortalComponent.BL;
using PortalComponent.BL.DataAccess;
using PortalComponent.UI;
using PortalComponent.UI.Admin.Maintain;

namespace PortalComponent.BL.Admin.Maintain
{
    /// <summary>
    /// DataBackupDeleteConfirm 的摘要说明。
    /// </summary>
    public class DataBackupDeleteConfirm : PortalComponentBase
    {
        #region Fields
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

        /// <summary>
        /// Render uses this value twice: as stored, in the link, and through UnFuscate, for the
        /// folder path.
        /// </summary>
        private string mBackupInstance = "";
        public string BackupInstance
        {
            get { return mBackupInstance; }
            set { mBackupInstance = value; }
        }
        #endregion

        #region Constructor
        public DataBackupDeleteConfirm() { ; }

        public DataBackupDeleteConfirm(string pUserName
            , string pBaseUrl
            , string pClientImagesLogicalPath
            , string pThisContextPage
            , string pBackupPhysicalPath
            , string pBackupInstance
            )
        {
            UserName = pUserName;
            BaseUrl = pBaseUrl;
            mClientImagesLogicalPath = pClientImagesLogicalPath;
            ThisContextPage = pThisContextPage;
            mBackupPhysicalPath = pBackupPhysicalPath;
            mBackupInstance = pBackupInstance;
        }
        #endregion

        public string Render()
        {
            string vRenderText = "";

            try
            {
                // Uses the same folder path rule as DataBackupDelete.Execute, so
                // BackupPhysicalPath needs its trailing backslash.
                string physicalPath = string.Format("{0}{1}\\", BackupPhysicalPath, PortalFuscator.PortalFuscator.UnFuscate(mBackupInstance)); 
                DirectoryInfo vDirectoryInfo = new DirectoryInfo(physicalPath);

                // The folder's last write time is shown as the backup date, in the current
                // culture's short date and short time formats. For a folder that does not exist,
                // DirectoryInfo returns a fixed far-past time instead of throwing.
                string vBackupDate = string.Format("{0} {1}"
                    , vDirectoryInfo.LastWriteTime.ToShortDateString() 
                    , vDirectoryInfo.LastWriteTime.ToShortTimeString()
                    );
                string vNaviTo = CommonHelper.GetActivePageMenuNameFromThisContextPage(ThisContextPage);
                // Unlike DataBackupConfirm, the instance is only URL-encoded, not passed through
                // Fuscate. This object already holds it in the form DataBackupDelete passes to
                // UnFuscate.
                string vRedirectBackExecutePage = string.Format("{0}&BackupInstance={1}&RedirectBack={2}#UiBookmark"
                    , CommonHelper.AttachMenuContextPageMode2Url("DeleteBackup.aspx", vNaviTo, PageModeEnum.BusinessLogicDelete)
                    , HttpContext.Current.Server.UrlEncode(mBackupInstance)
                    , HttpContext.Current.Server.UrlEncode(CommonHelper.RedirectBack())
                    );
                Exclaim vExclaim = new Exclaim(BaseUrl, mClientImagesLogicalPath
                    , CommonHelper.GetResourceString("DataBackupDeleteConfirm_CS_Execute_ConfirmTitle", "备份删除确认")
                    , string.Format("{0}<br/><br/>{1}<br/><br/>{2}"
                        , CommonHelper.GetResourceString("DataBackupDeleteConfirm_CS_Execute_ConfirmMessageOne", "您选择了删除以下备份实例：")
                        , vBackupDate
                        , CommonHelper.GetResourceString("DataBackupDeleteConfirm_CS_Execute_ConfirmMessageTwo", "请确认")
                        )
                    , vRedirectBackExecutePage
                    );

                vRenderText = vExclaim.Render();
            }
            catch (Exception pErr) { throw pErr; }

            return vRenderText;
        }
    }
}
