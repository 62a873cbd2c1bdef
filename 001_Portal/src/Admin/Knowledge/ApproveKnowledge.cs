/*
 * Serves an admin page that approves one knowledge content entry, identified by the
 * KnowledgeContentID query value. In UI mode the page binds and renders the approval view inside a
 * form with a single approve button. That form posts back in BusinessLogicSave mode. In save mode
 * the approval logic runs, and the browser is redirected to this same page in UI mode for the same
 * id. Unlike the add pages, the header and footer are written through Render(true). Failures
 * become an error report that the footer shows in a lightbox.
 */
namespace Portal.Admin.Knowledge
{
    using PortalComponent;
    using System;
    using System.Text;
    using System.Threading;
    using System.Web;
    using System.Web.SessionState;

    public class ApproveKnowledge : Template
    {
        /// <summary>
        /// Content id read from the query string, with "0" as the default text. Both the approve
        /// logic and the view use it, and the form action carries it back.
        /// </summary>
        private int mKnowledgeContentID = 0;
        
        private void Page_Load(object sender, System.EventArgs e)
        {
            this.RemoveCache();
            this.PageFrameInitialization();
            this.PageFrameOpen();
            this.mKnowledgeContentID = PortalComponent.CommonHelper.ReplaceNullInt(GetQueryString("KnowledgeContentID", "0"));
            // Any mode other than BusinessLogicSave, the default included, shows the approval
            // view.
            switch (Current.PageMode)
            {
                case PortalComponent.PageModeEnum.UserInterFace: default: UserInterFace(); break;
                case PortalComponent.PageModeEnum.BusinessLogicSave: BusinessLogicSave(); break;
            }
            // The footer is written after the handler so that an error report set there is shown.
            // A successful redirect ends the response before this line.
            this.PageFrameClose();
        }

        private void BusinessLogicSave()
        {
            try
            {
                PortalComponent.BL.Admin.Knowledge.KnowledgeApproveSave vBLKnowledgeApproveSave = new PortalComponent.BL.Admin.Knowledge.KnowledgeApproveSave(this.UserName, this.ClientImagesLogicalPath, this.mKnowledgeContentID);
                // The save step does not check which button was posted, so any post in this mode
                // runs the approval.
                vBLKnowledgeApproveSave.Execute();
                // Example: for id 15, the browser returns to this page in UI mode with
                // &KnowledgeContentID=15, so the user sees the same entry after approving it.
                string vRedirectBack = string.Format("{0}&KnowledgeContentID={1}", PortalComponent.CommonHelper.AttachPageMode2Url(this.ThisContextPage, PortalComponent.PageModeEnum.UserInterFace), this.mKnowledgeContentID);
                vRedirectBack = PortalComponent.CommonHelper.AttachPrintFriendly2Url(vRedirectBack, CurrentBase.PrintFriendly);
                // Redirect with true throws ThreadAbortException to end the response. The first
                // catch below swallows it.
                Response.Redirect(vRedirectBack, true);
            }
            catch (System.Threading.ThreadAbortException) { }
            catch (System.Exception ex)
            {
                // Only the exception message is shown here. The back link moves two entries back
                // in browser history.
                PortalComponent.UI.ErrorReport vErrorReport = new PortalComponent.UI.ErrorReport(this.BaseUrl, this.ClientImagesLogicalPath, PortalComponent.CommonHelper.GetResourceString("ApproveKnowledge_ASPX_BusinessLogicSave_ErrorTitle", "内容审核"), ex.Message, PortalComponent.CommonHelper.GetResourceString("ApproveKnowledge_ASPX_BusinessLogicSave_ErrorAction", "返回"), "javascript:history.go(-2);");
                PageClose.LightboxMessage = vErrorReport.Render();
                PageClose.LightboxOn = true;
                PageClose.LightboxType = LightboxTypeEnum.ErrorReport;
            }
        }

        private void UserInterFace()
        {
            try
            {
                StringBuilder vHtml = new StringBuilder("");
                PortalComponent.UI.Admin.Knowledge.KnowledgeApproveUI vUIKnowledgeApprove = new PortalComponent.UI.Admin.Knowledge.KnowledgeApproveUI(this.UserName, this.BaseUrl, this.ThisContextPage, this.ClientImagesLogicalPath, this.mKnowledgeContentID);
                // DataBind is called before Render, so the view is filled for this id when it
                // renders.
                vUIKnowledgeApprove.DataBind();
                // There is a single button, whose caption comes from the resource key, with a
                // fallback default.
                PortalComponent.UI.SubmitButton vUISubmit = new PortalComponent.UI.SubmitButton(this.BaseUrl, new string[,] { { "submitSave", PortalComponent.CommonHelper.GetResourceString("ApproveKnowledge_ASPX_UserInterFace_ButtonSaveCaption", "审核") } }, "width='100%' border='0' cellspacing='0' cellpadding='0'");
                // The action keeps the same content id and switches the mode to save, so the
                // approve step works on the entry that was displayed.
                string vAction = string.Format("{0}&KnowledgeContentID={1}", PortalComponent.CommonHelper.AttachPageMode2Url(this.ThisContextPage, PortalComponent.PageModeEnum.BusinessLogicSave), this.mKnowledgeContentID.ToString());
                vAction = PortalComponent.CommonHelper.AttachPrintFriendly2Url(vAction, CurrentBase.PrintFriendly);
                string vOnsubmit = "";
                // With no enctype given, the form uses the browser's default URL-encoded posting.
                vHtml.AppendFormat("<form name='formApproveKnowledge' id='formApproveKnowledge' method='post' action='{0}' onsubmit='{1}'>\n", PortalComponent.CommonHelper.HtmlEscape(vAction), vOnsubmit);
                vHtml.Append(vUIKnowledgeApprove.Render());
                vHtml.Append(vUISubmit.Render());
                vHtml.Append("</form>\n\n");
                Response.Write(vHtml.ToString());
            }
            catch (System.Exception ex)
            {
                PortalComponent.UI.ErrorReport vErrorReport = new PortalComponent.UI.ErrorReport(this.BaseUrl, this.ClientImagesLogicalPath, PortalComponent.CommonHelper.GetResourceString("ApproveKnowledge_ASPX_UserInterFace_ErrorTitle", "审核内容"), ex.Message);
                PageClose.LightboxMessage = vErrorReport.Render();
                PageClose.LightboxOn = true;
                PageClose.LightboxType = LightboxTypeEnum.ErrorReport;
            }
        }
        
        private void PageFrameInitialization()
        {
            PageOpen.JavaScripts.Add(new PortalComponent.UI.Page.JavaScript(this.BaseUrl, "InputValidate.js"));
            PageOpen.JavaScripts.Add(new PortalComponent.UI.Page.JavaScript(this.BaseUrl, "CheckBoxAutoCheck.js"));
            PageOpen.JavaScripts.Add(new PortalComponent.UI.Page.JavaScript(this.BaseUrl, "ToggleLessMore.js"));
            PageOpen.JavaScripts.Add(new PortalComponent.UI.Page.JavaScript(this.BaseUrl, "TreeNodeMouseEvent.js"));
            PageOpen.JavaScripts.Add(new PortalComponent.UI.Page.JavaScript(this.BaseUrl, "Lightbox.js"));
        }

        private void PageFrameOpen()
        {
            // This page uses the Render(true) overload for both header and footer.
            Response.Write(PageOpen.Render(true));
        }

        private void PageFrameClose()
        {
            Response.Write(PageClose.Render(true));
        }

        #region Web 鍙黂璁捐鍣ㄧ敓鎴愮殑浠ｇ爜

        /// <summary>
        /// InitializeComponent runs before base.OnInit, so the Load handler and access flags are
        /// set before base initialization.
        /// </summary>
        override protected void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }
        
        private void InitializeComponent()
        {    
            this.Load += new System.EventHandler(this.Page_Load);
            this.NeedLogin = true;
            this.NeedAdmin = false;
            this.NeedAdminEditor = true;
        }
        #endregion
    }
}
