/*
 * Deletes the site-migration output for the logged-in administrator, with a confirmation step
 * first. Page_Load writes the opening page frame, then, depending on the page mode, either runs
 * the delete and redirects or renders a confirmation lightbox, and finally writes the closing
 * frame. Lightbox fields set on PageClose inside a mode handler reach the browser only because
 * PageClose is rendered after the handler has run.
 */
using System;
using System.Data.OleDb;
using System.ComponentModel;
using System.Web;
using System.Threading;
using PortalComponent;
using BL = PortalComponent.BL;
using UI = PortalComponent.UI;

namespace Portal.Admin.Maintain
{
    /// <summary>
    /// Summary description for DeleteMigrate.
    /// </summary>
    public class DeleteMigrate : Template
    {
        /// <summary>
        /// The order matters. Scripts are added before PageOpen renders, so they appear in its
        /// output. PageFrameClose runs last, so any lightbox set by the handler is included.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
            RemoveCache();
            PageFrameInitialization();
            PageFrameOpen();
            // Only Delete performs the removal. DeleteItem, Confirm and any other or missing mode
            // fall through to the confirmation.
            switch (Current.PageMode)
            {
                case PageModeEnum.Delete:
                    BusinessLogicDelete();
                    break;
                case PageModeEnum.DeleteItem:
                case PageModeEnum.Confirm:
                default:    // Show Confirm UI.
                    BusinessLogicConfirm();
                    break;
            }
            PageFrameClose();
        }

        private void BusinessLogicDelete()
        {
            try
            {
                String mRedirectBack = GetQueryString("RedirectBack");
                BL.Admin.Maintain.DataMigrateDelete mDataMigrateDelete = new BL.Admin.Maintain.DataMigrateDelete(UserName, MigratePhysicalPath);
                mDataMigrateDelete.Execute();
                // The redirect target comes from the query string, so any value that IsLocalUrl
                // rejects is replaced with BaseUrl. This check runs after Execute, so the delete
                // has already happened whichever target is used.
                if (!IsLocalUrl(mRedirectBack))
                {
                    mRedirectBack = BaseUrl;
                }
                // Passing true ends the response by throwing ThreadAbortException. The first catch
                // swallows it, so a successful delete is not shown as an error.
                Response.Redirect(mRedirectBack, true);
            }
            catch (System.Threading.ThreadAbortException)
            {
                // This catch is required becaue Response.Redirect cause ThreadAbortException
            }
            catch (Exception ex)
            {
                // Any other failure becomes a Message lightbox in the closing frame. It uses a
                // resource title with a built-in default and the exception text.
                UI.ErrorReport mErrorReport = new UI.ErrorReport(BaseUrl, ClientImagesLogicalPath, CommonHelper.GetResourceString("DeleteMigrate_ASPX_BusinessLogicDelete_ErrorTitle", "删除"), ex.Message);
                PageClose.LightboxMessage = mErrorReport.Render();
                PageClose.LightboxOn = true;
                PageClose.LightboxType = LightboxTypeEnum.Message;
            }
        }

        private void BusinessLogicConfirm()
        {
            try
            {
                BL.Admin.Maintain.DataMigrateDeleteConfirm mDataMigrateDeleteConfirm = new BL.Admin.Maintain.DataMigrateDeleteConfirm(UserName, BaseUrl, ClientImagesLogicalPath, ThisContextPage, MigratePhysicalPath);
                PageClose.LightboxMessage = mDataMigrateDeleteConfirm.Render();
                PageClose.LightboxOn = true;
                // The Confirm type, unlike the Message type used for errors, marks this lightbox
                // as a confirmation. It is written out by PageFrameClose.
                PageClose.LightboxType = LightboxTypeEnum.Confirm;
            }
            catch (Exception ex)
            {
                UI.ErrorReport mErrorReport = new UI.ErrorReport(BaseUrl, ClientImagesLogicalPath, CommonHelper.GetResourceString("DeleteMigrate_ASPX_BusinessLogicConfirm_ErrorTitle", "删除确认"), ex.Message, CommonHelper.GetResourceString("DeleteMigrate_ASPX_BusinessLogicConfirm_ErrorAction", "返回"));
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
            // InitializeComponent runs first, so the Load handler and the login and admin
            // requirement flags are set before the base Template's OnInit runs.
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
