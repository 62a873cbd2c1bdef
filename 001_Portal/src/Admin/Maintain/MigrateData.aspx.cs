/*
 * Builds a site-migration package for an administrator in three steps, driven by the page mode: a
 * form page, a confirmation lightbox, and the generation itself. The form posts back to this page
 * in Confirm mode. The confirmation markup from DataMigrateConfirm is placed in the closing frame,
 * and Generate mode runs DataMigrate and then redirects. Each step writes its output between the
 * opening frame from PageOpen and the closing frame from PageClose. Each step reports a failure by
 * filling PageClose's lightbox fields rather than letting the exception escape.
 */
using System;
using System.Data.OleDb;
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
    /// Summary description for MigrateData.
    /// </summary>
    public class MigrateData : Template
    {
        private void Page_Load(object sender, System.EventArgs e)
        {
            RemoveCache();
            PageFrameInitialization();
            PageFrameOpen();
            // Generate and Confirm are handled explicitly. New, Open and any unrecognised mode
            // show the form.
            switch (Current.PageMode)
            {
                case PageModeEnum.Generate:
                    BusinessLogicGenerate();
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

        private void BusinessLogicGenerate()
        {
            try
            {
                String mRedirectBack = GetQueryString("RedirectBack");
                // The generator receives MigratePhysicalPath, the same path that DeleteMigrate
                // passes to its delete object.
                BL.Admin.Maintain.DataMigrate mDataMigrate = new BL.Admin.Maintain.DataMigrate(UserName, BaseUrl, MigratePhysicalPath);
                mDataMigrate.Execute();
                // A RedirectBack value that IsLocalUrl rejects falls back to BaseUrl. The check
                // happens after Execute, so the package is generated whichever target ends up
                // used.
                if (!IsLocalUrl(mRedirectBack))
                {
                    mRedirectBack = BaseUrl;
                }
                // Redirect with true throws ThreadAbortException to end the request. The dedicated
                // catch keeps that from being reported as a failure.
                Response.Redirect(mRedirectBack, true);
            }
            catch (System.Threading.ThreadAbortException)
            {
                // This catch is required becaue Response.Redirect cause ThreadAbortException
            }
            catch (Exception ex)
            {
                UI.ErrorReport mErrorReport = new UI.ErrorReport(BaseUrl, ClientImagesLogicalPath, CommonHelper.GetResourceString("MigrateData_ASPX_BusinessLogicGenerate_ErrorTitle", "站点迁移"), ex.Message);
                PageClose.LightboxMessage = mErrorReport.Render();
                PageClose.LightboxOn = true;
                PageClose.LightboxType = LightboxTypeEnum.Message;
            }
        }

        private void BusinessLogicConfirm()
        {
            try
            {
                // The confirmation object gets no migration path, whereas the form UI below
                // receives both the logical and the physical migration paths.
                BL.Admin.Maintain.DataMigrateConfirm mDataMigrateConfirm = new BL.Admin.Maintain.DataMigrateConfirm(UserName, BaseUrl, ClientImagesLogicalPath, ThisContextPage);
                PageClose.LightboxMessage = mDataMigrateConfirm.Render();
                PageClose.LightboxOn = true;
                PageClose.LightboxType = LightboxTypeEnum.Confirm;
            }
            catch (Exception ex)
            {
                // Errors in the confirm step add an action caption to the report, which the
                // generate and form errors do not.
                UI.ErrorReport mErrorReport = new UI.ErrorReport(BaseUrl, ClientImagesLogicalPath, CommonHelper.GetResourceString("MigrateData_ASPX_BusinessLogicConfirm_ErrorTitle", "确认"), ex.Message, CommonHelper.GetResourceString("MigrateData_ASPX_BusinessLogicConfirm_ErrorAction", "返回"));
                PageClose.LightboxMessage = mErrorReport.Render();
                PageClose.LightboxOn = true;
                PageClose.LightboxType = LightboxTypeEnum.Message;
            }
        }

        private void UserInterFace()
        {
            try
            {
                // The form markup is built in memory and written once at the end. If rendering
                // throws, none of this method's partial output reaches the response, only the
                // error lightbox.
                StringBuilder mCommand = new StringBuilder("");
                UI.Admin.Maintain.DataMigrateUI mDataMigrateUI = new UI.Admin.Maintain.DataMigrateUI(UserName, BaseUrl, ClientImagesLogicalPath, ThisContextPage, MigrateLogicalPath, MigratePhysicalPath);
                mDataMigrateUI.PrintFriendly = CurrentBase.PrintFriendly;
                UI.SubmitButton mSubmitButton = new UI.SubmitButton(BaseUrl, new String[,] { { "submitGenerate", CommonHelper.GetResourceString("MigrateData_ASPX_UserInterFace_ButtonGenerateCaption", "生成迁移安装包") } }, "width='100%' border='0' cellspacing='0' cellpadding='0'");
                // The form posts back to this page in Confirm mode with the #UiBookmark fragment.
                // The print-friendly flag is attached so it survives the post.
                String mSubmitAction = String.Format("{0}#UiBookmark", CommonHelper.AttachPageMode2Url(ThisContextPage, PageModeEnum.Confirm));
                mSubmitAction = CommonHelper.AttachPrintFriendly2Url(mSubmitAction, CurrentBase.PrintFriendly);
                // An empty handler means the form posts without any client-side check.
                String mSubmitEvent = "";

                // The action URL is HTML-escaped because it sits inside a single-quoted attribute.
                mCommand.AppendFormat("<form name='formMigrateData' id='formMigrateData' method='post' action='{0}' onsubmit='{1}'>\n", CommonHelper.HtmlEscape(mSubmitAction), mSubmitEvent);
                mCommand.Append(mDataMigrateUI.Render());
                mCommand.Append(mSubmitButton.Render());
                mCommand.Append("</form>\n\n");
                Response.Write(mCommand.ToString());
            }
            catch (Exception ex)
            {
                UI.ErrorReport mErrorReport = new UI.ErrorReport(BaseUrl, ClientImagesLogicalPath, CommonHelper.GetResourceString("MigrateData_ASPX_UserInterFace_ErrorTitle", "站点迁移"), ex.Message);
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
            // InitializeComponent runs before base.OnInit, so the Load handler and the access
            // flags exist before the base class initialises.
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
