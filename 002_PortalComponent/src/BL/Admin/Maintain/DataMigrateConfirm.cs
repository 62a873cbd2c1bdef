/*
 * Renders the confirmation message shown before a migration package is generated. It links to
 * MigrateData.aspx in Generate page mode, with CommonHelper.RedirectBack() URL-encoded as the
 * RedirectBack parameter.
 */
using System;
using System.Web;
using System.Data.SqlClient;
using PortalComponent.BL;
using PortalComponent.BL.DataAccess;
using PortalComponent.UI;

namespace PortalComponent.BL.Admin.Maintain
{
    /// <summary>
    /// DataMigrateConfirm 的摘要说明。
    /// </summary>
    public class DataMigrateConfirm : PortalComponentBase
    {
        #region Fields
        private string mClientImagesLogicalPath = "";
        public string ClientImagesLogicalPath
        {
            get { return mClientImagesLogicalPath; }
            set { mClientImagesLogicalPath = value; }
        }
        #endregion

        #region Constructor
        public DataMigrateConfirm() { ; }

        public DataMigrateConfirm(string pUserName
            , string pBaseUrl
            , string pClientImagesLogicalPath
            , string pThisContextPage
            )
        {
            UserName = pUserName;
            BaseUrl = pBaseUrl;
            mClientImagesLogicalPath = pClientImagesLogicalPath;
            ThisContextPage = pThisContextPage;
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
                string vNaviTo = CommonHelper.GetActivePageMenuNameFromThisContextPage(ThisContextPage);
                // No instance parameter is sent, since DataMigrate builds a new GUID-named
                // package. Unlike the backup links, no #UiBookmark fragment is appended.
                string vRedirectBackExecutePage = string.Format("{0}&RedirectBack={1}"
                    , CommonHelper.AttachMenuContextPageMode2Url("MigrateData.aspx", vNaviTo, PageModeEnum.Generate)
                    , HttpContext.Current.Server.UrlEncode(CommonHelper.RedirectBack())
                    );
                Exclaim vExclaim = new Exclaim(BaseUrl, mClientImagesLogicalPath
                    , CommonHelper.GetResourceString("MigrateBackupConfirm_CS_Execute_ConfirmTitle", "生成站点迁移包")
                    , string.Format("{0}", CommonHelper.GetResourceString("MigrateBackupConfirm_CS_Execute_ConfirmMessageOne", "请确认"))
                    , vRedirectBackExecutePage
                    );

                vRenderText = vExclaim.Render();
            }
            catch (Exception pErr) { throw pErr; }

            return vRenderText;
        }
    }
}
