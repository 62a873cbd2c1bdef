/*
 * Edits one category of system options. When the query string has a Cat value, the default mode
 * renders an OptionUI form for that category, which posts to this page in Save mode; without Cat,
 * it shows general instructions instead. Save mode runs OptionSave and then redirects, depending
 * on which submit button was pressed. It either reopens the form in Open mode or goes to the
 * RedirectBack value that OptionSave exposes. Every request is wrapped by the client scripts, the
 * opening frame and the closing frame, and the closing frame carries any lightbox.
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

namespace Portal.Admin.Option
{
    /// <summary>
    /// Summary description for SaveOption.
    /// </summary>
    public class SaveOption : Template
    {
        private void Page_Load(object sender, System.EventArgs e)
        {
            RemoveCache();
            PageFrameInitialization();
            PageFrameOpen();
            // Only Save writes data. New, Open and any other mode render the form or the
            // instructions.
            switch (Current.PageMode)
            {
                case PageModeEnum.Save:
                    BusinessLogicSave();
                    break;
                case PageModeEnum.New:
                case PageModeEnum.Open:
                default:    // Show User Interface.
                    UserInterFace();
                    break;
            }
            PageFrameClose();
        }

        private void BusinessLogicSave()
        {
            try
            {
                BL.Admin.Option.OptionSave mOptionSave = new BL.Admin.Option.OptionSave(UserName, ClientImagesLogicalPath);
                mOptionSave.Execute();
                // The two buttons are named submitSave and submitSaveAndReturn, and a browser
                // posts only the button that was pressed. A non-empty submitSave therefore means
                // plain Save. Any other post, including one with neither button, takes the return
                // path.
                if (CommonHelper.ReplaceNullString(Request.Form["submitSave"]).Trim().Length > 0)
                {   // If click 'Save', then return to this page
                    // Rebuilds the Open-mode URL with RedirectBack, Cat and CatTitle URL-encoded,
                    // so the form reopens on the same category and still knows where to return.
                    // For example, Cat "Mail Server" is encoded by Server.UrlEncode as
                    // "Mail+Server".
                    String mSubmitAction = String.Format("{0}&RedirectBack={1}&Cat={2}&CatTitle={3}#UiBookmark", CommonHelper.AttachPageMode2Url(ThisContextPage, PageModeEnum.Open), Server.UrlEncode(mOptionSave.RedirectBack), Server.UrlEncode(GetQueryString("Cat")), Server.UrlEncode(GetQueryString("CatTitle")));
                    Response.Redirect(mSubmitAction, true);
                }
                else
                {   // If click 'Save and Return', then jump to the 'RedirectBack'
                    // Uses the RedirectBack value that OptionSave exposes, exactly as given.
                    Response.Redirect(mOptionSave.RedirectBack, true);
                }
            }
            catch (System.Threading.ThreadAbortException)
            {
                // This catch is required becaue Response.Redirect cause ThreadAbortException
            }
            catch (Exception ex)
            {
                // For this page's save errors, the stack trace is appended to the exception
                // message shown in the lightbox.
                UI.ErrorReport mErrorReport = new UI.ErrorReport(BaseUrl, ClientImagesLogicalPath, CommonHelper.GetResourceString("SaveOption_ASPX_BusinessLogicSave_ErrorTitle", "保存系统参数设置"), ex.Message + ex.StackTrace);
                PageClose.LightboxMessage = mErrorReport.Render();
                PageClose.LightboxOn = true;
                PageClose.LightboxType = LightboxTypeEnum.Message;
            }
        }

        private void UserInterFace()
        {
            try
            {
                // A non-blank Cat selects the category form; otherwise the instruction page is
                // shown.
                if (GetQueryString("Cat").Trim().Length > 0)
                {   // Normal Section option
                    StringBuilder mCommand = new StringBuilder("");
                    UI.Admin.Option.OptionUI mSaveOptionUI = new UI.Admin.Option.OptionUI(UserName, BaseUrl, ClientImagesLogicalPath);
                    mSaveOptionUI.Cat = GetQueryString("Cat");
                    mSaveOptionUI.CatTitle = GetQueryString("CatTitle");
                    mSaveOptionUI.ActiveOption = GetQueryString("ActiveOption");
                    // RedirectBack is handed to the UI so the value can travel with the save post
                    // and reach OptionSave.
                    mSaveOptionUI.RedirectBack = GetQueryString("RedirectBack");
                    UI.SubmitButton mSubmitButton = new UI.SubmitButton(BaseUrl, new String[,] { { "submitSave", CommonHelper.GetResourceString("SaveOption_ASPX_UserInterFace_ButtonSaveCaption", "保存") }, { "submitSaveAndReturn", CommonHelper.GetResourceString("SaveOption_ASPX_UserInterFace_ButtonSaveAndReturnCaption", "保存并返回") } }, "width='100%' border='0' cellspacing='0' cellpadding='0'");
                    String mSubmitAction = CommonHelper.AttachPageMode2Url(ThisContextPage, PageModeEnum.Save);
                    // Cat and CatTitle are kept in the Save-mode query string so that
                    // BusinessLogicSave can read them back for its plain-Save redirect.
                    mSubmitAction = String.Format("{0}&Cat={1}&CatTitle={2}#UiBookmark", mSubmitAction, HttpContext.Current.Server.UrlEncode(mSaveOptionUI.Cat), HttpContext.Current.Server.UrlEncode(mSaveOptionUI.CatTitle));
                    // The handler returns whatever the client-side LightboxOn(false) returns, so
                    // that function decides whether the form posts.
                    String mSubmitEvent = "javascript:return LightboxOn(false);";
                    // The wait text and the Wait type are set on PageClose, but LightboxOn is left
                    // unset. They are sent with the closing frame and nothing is shown on load.
                    // The client-side call in the onsubmit handler above is what brings up the
                    // lightbox.
                    PageClose.LightboxMessage = CommonHelper.GetResourceString("SaveOption_ASPX_WaitMessage", "系统配置保存可能需要很长时间的运行，请耐心等待...");
                    PageClose.LightboxType = LightboxTypeEnum.Wait;
                    mCommand.AppendFormat("<form name='formSaveOption' id='formSaveOption' method='post' action='{0}' onsubmit='{1}'>\n", CommonHelper.HtmlEscape(mSubmitAction), mSubmitEvent);
                    mCommand.Append(mSaveOptionUI.Render());
                    mCommand.Append(mSubmitButton.Render());
                    mCommand.Append("</form>\n\n");
                    mCommand.Append("<br/>\n");
                    Response.Write(mCommand.ToString());
                }
                else
                {   // All Sections Instruction
                    // The parameterless OptionUI is used only to render the instructions that
                    // apply to all sections.
                    UI.Admin.Option.OptionUI mOptionUI = new UI.Admin.Option.OptionUI();
                    Response.Write(mOptionUI.RenderInstruction());
                }
            }
            catch (Exception ex)
            {
                UI.ErrorReport mErrorReport = new UI.ErrorReport(BaseUrl, ClientImagesLogicalPath, CommonHelper.GetResourceString("SaveOption_ASPX_UserInterFace_ErrorTitle", "系统参数设置"), ex.Message);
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
            // flags are set first.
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
