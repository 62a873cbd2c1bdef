/*
 * Renders the confirmation message shown before the migration folder is cleared, linking to
 * DeleteMigrate.aspx in Delete page mode.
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
    /// DataMigrateDeleteConfirm 的摘要说明。
    /// </summary>
    public class DataMigrateDeleteConfirm : PortalComponentBase
    {
        #region Fields
        private string mClientImagesLogicalPath = "";
        public string ClientImagesLogicalPath
        {
            get { return mClientImagesLogicalPath; }
            set { mClientImagesLogicalPath = value; }
        }

        private string mMigratePhysicalPath = "";
        public string MigratePhysicalPath
        {
            get { return mMigratePhysicalPath; }
            set { mMigratePhysicalPath = value; }
        }
        #endregion

        #region Constructor
        public DataMigrateDeleteConfirm() { ; }

        public DataMigrateDeleteConfirm(string pUserName
            , string pBaseUrl
            , string pClientImagesLogicalPath
            , string pThisContextPage
            , string pMigratePhysicalPath
            )
        {
            UserName = pUserName;
            BaseUrl = pBaseUrl;
            mClientImagesLogicalPath = pClientImagesLogicalPath;
            ThisContextPage = pThisContextPage;
            mMigratePhysicalPath = pMigratePhysicalPath;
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
                // The link carries only RedirectBack and the #UiBookmark fragment. Nothing selects
                // a single package, because DataMigrateDelete clears the whole folder.
                string vRedirectBackExecutePage = string.Format("{0}&RedirectBack={1}#UiBookmark"
                    , CommonHelper.AttachMenuContextPageMode2Url("DeleteMigrate.aspx", vNaviTo, PageModeEnum.Delete)
                    , HttpContext.Current.Server.UrlEncode(CommonHelper.RedirectBack())
                    );
                Exclaim vExclaim = new Exclaim(BaseUrl, mClientImagesLogicalPath
                    , CommonHelper.GetResourceString("DataMigrateDeleteConfirm_CS_Execute_ConfirmTitle", "删除确认")
                    , string.Format("{0}", CommonHelper.GetResourceString("DataMigrateDeleteConfirm_CS_Execute_ConfirmMessage", "请确认"))
                    , vRedirectBackExecutePage
                    );

                vRenderText = vExclaim.Render();
            }
            catch (Exception pErr) { throw pErr; }

            return vRenderText;
        }
    }
}
