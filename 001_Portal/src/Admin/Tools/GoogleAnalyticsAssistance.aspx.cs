/*
 * Serves an admin page that edits and saves the Google Analytics settings, and only logged-in
 * administrators may use it. Page_Load writes the page header, then either saves a posted form
 * (PageSaveSubmit mode) or renders the settings form, and ends by writing the footer. The form
 * posts back to this page in save mode. After a successful save the browser is redirected to list
 * mode, which falls into the default branch and shows the form again. Errors in either path become
 * an error lightbox rendered with the footer.
 */
using System;
using System.Text;
using System.Threading;
using PortalComponent;
using PortalComponent.BL.Admin.Tools;
using PortalComponent.UI;
using PortalComponent.UI.Admin.Tools;
using PortalComponent.UI.Page;

namespace Portal.Admin.Tools
{
    public class GoogleAnalyticsAssistance : Template
    {
        #region 页面框架生成函数(PageFrameInitialization, Page_Load, PageFrameOpen, PageFrameClose)
        private void Page_Load(object sender, System.EventArgs e)
        {
            RemoveCache();
            // Scripts must be added before PageFrameOpen writes PageOpen, and any lightbox set in
            // the branch below must be set before PageFrameClose writes PageClose.
            PageFrameInitialization();
            PageFrameOpen();
            switch (Current.PageMode)
            {
                case PageModeEnum.PageSaveSubmit:  //保存GOOGLE分析参数
                    //业务逻辑处理
                    BusinessLogicSave();
                    break;
                default:
                    //用户界面显示处理
                    UserInterFace();
                    break;
            }
            PageFrameClose();
        }
        #endregion

        #region 页面逻辑(BusinessLogic, UserInterFace)
        private void BusinessLogicSave()
        {
            try
            {
                GoogleAnalyticsAssistanceSave cGoogleAnalyticsAssistanceSave = new GoogleAnalyticsAssistanceSave(UserName, ClientImagesLogicalPath);
                // Any exception thrown by Execute skips the redirect and is reported through the
                // general catch below.
                cGoogleAnalyticsAssistanceSave.Execute();
                string Url = string.Format("{0}#UiBookmark", CommonHelper.AttachPageMode2Url(ThisContextPage, PageModeEnum.PageList));
                Url = CommonHelper.AttachPrintFriendly2Url(Url, this.CurrentBase.PrintFriendly);
                // Redirect(…, true) throws ThreadAbortException to end the response. The empty
                // catch keeps it from being shown as an error, and the runtime rethrows it, so the
                // footer is not written after a save.
                Response.Redirect(Url, true);
            }
            catch (ThreadAbortException) { }
            catch (Exception ex)
            {
                // Both this title and the form's error title use the same fallback text, so a
                // failed save and a failed render look alike to the user.
                ErrorReport cErrorReport = new ErrorReport(this.BaseUrl, this.ClientImagesLogicalPath, CommonHelper.GetResourceString("GoogleAnalyticsAssistance_ASPX_BusinessLogicSave_ErrorTitle", "Google 流量分析"), ex.Message);
                this.PageClose.LightboxMessage = cErrorReport.Render();
                this.PageClose.LightboxOn = true;
                this.PageClose.LightboxType = LightboxTypeEnum.ErrorMessage;
            }
        }
        private void UserInterFace()
        {
            try
            {
                StringBuilder cStringBuilder = new StringBuilder("");
                GoogleAnalyticsAssistanceUI cGoogleAnalyticsAssistanceUI = new GoogleAnalyticsAssistanceUI(UserName, this.BaseUrl, this.ClientImagesLogicalPath);
                // DataBind runs before Render so the rendered form reflects the bound data.
                cGoogleAnalyticsAssistanceUI.DataBind();
                
                SubmitButton cSubmitButton = new SubmitButton(this.BaseUrl, new string[,] { { "submitSave", CommonHelper.GetResourceString(
                    "GoogleAnalyticsAssistance_ASPX_UserInterFace_ButtonSaveCaption", "保存") } }, "width='100%' border='0' cellspacing='0' cellpadding='0'");
                // The action points at PageSaveSubmit mode so the post reaches BusinessLogicSave.
                // No CurrentPage is carried because this page shows a single form.
                string Url = string.Format("{0}#UiBookmark", CommonHelper.AttachPageMode2Url(ThisContextPage, PageModeEnum.PageSaveSubmit));
                Url = CommonHelper.AttachPrintFriendly2Url(Url, this.CurrentBase.PrintFriendly);
                // An empty onsubmit means the form posts with no client-side validation call and
                // no waiting lightbox.
                string OnSubmit = "";
                // The URL is HTML-escaped because it is placed inside a single-quoted attribute.
                cStringBuilder.AppendFormat("<form name='formSave' id='formSave' method='post' action='{0}' onsubmit='{1}'>\n", CommonHelper.HtmlEscape(Url), OnSubmit);
                cStringBuilder.Append(cGoogleAnalyticsAssistanceUI.Render());
                cStringBuilder.Append(cSubmitButton.Render());
                cStringBuilder.Append("</form>\n\n");
                Response.Write(cStringBuilder.ToString());
            }
            catch (Exception ex)
            {
                ErrorReport cErrorReport = new ErrorReport(this.BaseUrl, this.ClientImagesLogicalPath, CommonHelper.GetResourceString("GoogleAnalyticsAssistance_ASPX_UserInterFace_ErrorTitle", "Google 流量分析"), ex.Message);
                this.PageClose.LightboxMessage = cErrorReport.Render();
                this.PageClose.LightboxOn = true;
                this.PageClose.LightboxType = LightboxTypeEnum.ErrorMessage;
            }
        }
        #endregion
        #region 页面框架(PageFrameInitialization, PageFrameOpen, PageFrameClose)
        private void PageFrameInitialization()
        {
            this.PageOpen.JavaScripts.Add(new JavaScript(this.BaseUrl, "InputValidate.js"));
            this.PageOpen.JavaScripts.Add(new JavaScript(this.BaseUrl, "Lightbox.js"));
        }
        private void PageFrameOpen()
        {
            Response.Write(PageOpen.Render());
        }
        private void PageFrameClose()
        {
            Response.Write(PageClose.Render());
        }
        #endregion
        #region Web 窗体设计器生成的代码
        /// <summary>
        /// InitializeComponent runs before base.OnInit, so the Load handler and the login and admin
        /// requirements are in place first.
        /// </summary>
        override protected void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }
        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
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
