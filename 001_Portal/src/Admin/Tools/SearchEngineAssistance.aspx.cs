/*
 * Serves an admin page that edits and saves the search-engine publishing options, and only
 * logged-in administrators may use it. Page_Load writes the header, then by page mode either saves
 * a posted form or renders the options form, and finally writes the footer. The form posts back
 * here in PageSaveSubmit mode. A successful save redirects to list mode, which is not the save
 * mode and so lands in the default branch and redisplays the form. Failures in either path are
 * reported as an error lightbox in the footer.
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
    public class SearchEngineAssistance : Template
    {
        #region 页面框架生成函数(PageFrameInitialization, Page_Load, PageFrameOpen, PageFrameClose)
        private void Page_Load(object sender, System.EventArgs e)
        {
            RemoveCache();
            // Script registration has to precede PageFrameOpen, and the lightbox state set below
            // has to precede PageFrameClose, because each renders what was set before it.
            PageFrameInitialization();
            PageFrameOpen();
            switch (Current.PageMode)
            {
                case PageModeEnum.PageSaveSubmit:  //保存搜索引擎发布协助选项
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
                SearchEngineAssistanceSave cSearchEngineAssistanceSave = new SearchEngineAssistanceSave(UserName, ClientImagesLogicalPath);
                // If Execute throws, the redirect is skipped and the general catch shows the
                // error.
                cSearchEngineAssistanceSave.Execute();
                string Url = string.Format("{0}#UiBookmark", CommonHelper.AttachPageMode2Url(ThisContextPage, PageModeEnum.PageList));
                Url = CommonHelper.AttachPrintFriendly2Url(Url, this.CurrentBase.PrintFriendly);
                // With true, Redirect aborts the request via ThreadAbortException. The empty catch
                // stops that abort from being treated as a save error, and it still propagates
                // afterward, so PageFrameClose is not reached.
                Response.Redirect(Url, true);
            }
            catch (ThreadAbortException) { }
            catch (Exception ex)
            {
                ErrorReport cErrorReport = new ErrorReport(this.BaseUrl, this.ClientImagesLogicalPath, CommonHelper.GetResourceString("SearchEngineAssistance_ASPX_BusinessLogicSave_ErrorTitle", "搜索引擎发布协助保存"), ex.Message);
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
                SearchEngineAssistanceUI cSearchEngineAssistanceUI = new SearchEngineAssistanceUI(UserName, this.BaseUrl, this.ClientImagesLogicalPath);
                // DataBind is called before Render so the form shows the bound values.
                cSearchEngineAssistanceUI.DataBind();
                SubmitButton cSubmitButton = new SubmitButton(this.BaseUrl, new string[,] { { "submitSave", CommonHelper.GetResourceString(
                    "SearchEngineAssistance_ASPX_UserInterFace_ButtonSaveCaption", "保存") } }, "width='100%' border='0' cellspacing='0' cellpadding='0'");
                // The form action targets PageSaveSubmit so its post is routed to
                // BusinessLogicSave. It carries no page number because there is only this one
                // form.
                string Url = string.Format("{0}#UiBookmark", CommonHelper.AttachPageMode2Url(ThisContextPage, PageModeEnum.PageSaveSubmit));
                Url = CommonHelper.AttachPrintFriendly2Url(Url, this.CurrentBase.PrintFriendly);
                // Left empty, so the form submits without calling any validation script or showing
                // a waiting lightbox.
                string OnSubmit = "";
                // HtmlEscape keeps the URL intact inside the single-quoted action attribute.
                cStringBuilder.AppendFormat("<form name='formSave' id='formSave' method='post' action='{0}' onsubmit='{1}'>\n", CommonHelper.HtmlEscape(Url), OnSubmit);
                cStringBuilder.Append(cSearchEngineAssistanceUI.Render());
                cStringBuilder.Append(cSubmitButton.Render());
                cStringBuilder.Append("</form>\n\n");
                Response.Write(cStringBuilder.ToString());
            }
            catch (Exception ex)
            {
                // The title differs from the save path's, which tells the user whether rendering
                // or saving failed.
                ErrorReport cErrorReport = new ErrorReport(this.BaseUrl, this.ClientImagesLogicalPath, CommonHelper.GetResourceString("SearchEngineAssistance_ASPX_UserInterFace_ErrorTitle", "搜索引擎发布协助"), ex.Message);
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
        /// The Load handler and the login and admin flags are set by InitializeComponent before
        /// base.OnInit runs.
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
