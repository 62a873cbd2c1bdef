/*
 * Builds the confirmation message shown before a backup runs, with a link that carries the chosen
 * instance to the page that runs it. Render asks DataBackupUI for the selected instance and its
 * date, then builds the BackupData.aspx URL. It renders an Exclaim whose wording depends on
 * whether that date is present.
 */
using System;
using System.Web;
using System.Data.SqlClient;
using PortalComponent.BL;
using PortalComponent.BL.DataAccess;
using PortalComponent.UI;
using PortalComponent.UI.Admin.Maintain;
using ICSharpCode.SharpZipLib.Zip;

namespace PortalComponent.BL.Admin.Maintain
{
    /// <summary>
    /// DataBackupConfirm 的摘要说明。
    /// </summary>
    public class DataBackupConfirm : PortalComponentBase
    {
        #region Fields
        /// <summary>
        /// Image path handed on both to DataBackupUI and to Exclaim.
        /// </summary>
        private string mClientImagesLogicalPath = "";
        public string ClientImagesLogicalPath
        {
            get { return mClientImagesLogicalPath; }
            set { mClientImagesLogicalPath = value; }
        }

        /// <summary>
        /// Handed on to DataBackupUI, which supplies the instance and date used by Render.
        /// </summary>
        private string mBackupPhysicalPath = "";
        public string BackupPhysicalPath
        {
            get { return mBackupPhysicalPath; }
            set { mBackupPhysicalPath = value; }
        }
        #endregion

        #region Constructor
        public DataBackupConfirm() { ; }

        public DataBackupConfirm(string pUserName
            , string pBaseUrl
            , string pClientImagesLogicalPath
            , string pThisContextPage
            , string pBackupPhysicalPath
            )
        {
            UserName = pUserName;
            BaseUrl = pBaseUrl;
            mClientImagesLogicalPath = pClientImagesLogicalPath;
            ThisContextPage = pThisContextPage;
            mBackupPhysicalPath = pBackupPhysicalPath;
        }
        #endregion

        /// <summary>
        /// Returns the HTML from Exclaim.Render; any failure propagates to the caller.
        /// </summary>
        public string Render()
        {
            string vRenderText = "";

            try
            {
                DataBackupUI vDataBackupUI = new DataBackupUI(UserName, BaseUrl, mClientImagesLogicalPath, ThisContextPage, mBackupPhysicalPath);
                vDataBackupUI.BuildStoredProcedureParameterValues();
                string vBackupInstance = vDataBackupUI.BackupInstance;
                string vBackupInstanceDate = vDataBackupUI.BackupInstanceDate;
                string vNaviTo = CommonHelper.GetActivePageMenuNameFromThisContextPage(ThisContextPage);
                // The instance goes into the query string in its PortalFuscator.Fuscate form,
                // URL-encoded, the counterpart of the UnFuscate call DataBackup.Execute makes on
                // its BackupInstance. RedirectBack is encoded too, and #UiBookmark is appended as
                // the fragment.
                string vRedirectBackExecutePage = string.Format("{0}&BackupInstance={1}&RedirectBack={2}#UiBookmark"
                    , CommonHelper.AttachMenuContextPageMode2Url("BackupData.aspx", vNaviTo, PageModeEnum.BusinessLogicBackup)
                    , HttpContext.Current.Server.UrlEncode(PortalFuscator.PortalFuscator.Fuscate(vBackupInstance))
                    , HttpContext.Current.Server.UrlEncode(CommonHelper.RedirectBack())
                    );
                Exclaim vExclaim = null;
                // The default texts treat a non-blank date as an instance that already holds a
                // backup and warn that it will be overwritten. An empty date gets the message for
                // a new instance. Both messages link to the same page.
                if (vBackupInstanceDate.Trim().Length > 0)
                    vExclaim = new Exclaim(BaseUrl, mClientImagesLogicalPath
                        , CommonHelper.GetResourceString("DataBackupConfirm_CS_Execute_ConfirmTitle", "备份确认")
                        , string.Format("{0}<br/><br/>{1}<br/><br/>{2}"
                            , CommonHelper.GetResourceString("DataBackupConfirm_CS_Execute_ConfirmMessageOne", "您选择备份到以下备份实例:")
                            , vBackupInstanceDate
                            , CommonHelper.GetResourceString("DataBackupConfirm_CS_Execute_ConfirmMessageTwo", "该备份实例中已有的备份将被覆盖，请确认")
                            )
                        , vRedirectBackExecutePage
                        );
                else
                    vExclaim = new Exclaim(BaseUrl, mClientImagesLogicalPath
                        , CommonHelper.GetResourceString("DataBackupConfirm_CS_Execute_ConfirmTitle", "备份确认")
                        , string.Format("{0}"
                            , CommonHelper.GetResourceString("DataBackupConfirm_CS_Execute_ConfirmMessageThree", "您选择备份到新的备份实例，请确认。")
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
