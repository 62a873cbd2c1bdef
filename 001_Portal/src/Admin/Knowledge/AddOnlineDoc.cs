/*
 * Serves an admin page that adds an online document knowledge item under the parent named by the
 * Parent query value. Page_Load writes the header first. Then, depending on the page mode, it
 * either renders the entry form or saves what was posted. It writes the footer last, unless a
 * redirect has ended the response. The form posts back here in BusinessLogicSave mode and carries
 * Parent, so the save step uses the same parent. The pressed button decides whether the browser
 * goes on to the modify page or returns to the menu page. Exceptions in either step are turned
 * into a lightbox error report that the footer displays.
 */
namespace Portal.Admin.Knowledge
{
    using PortalComponent;
    using System;
    using System.Text;
    using System.Threading;
    using System.Web;
    using System.Web.SessionState;

    public class AddOnlineDoc : Template
    {
        /// <summary>
        /// Parent id taken from the query string, with "0" as the default text. It is set in
        /// Page_Load before either mode handler runs.
        /// </summary>
        private int mParent = 0;
        
        private void Page_Load(object sender, System.EventArgs e)
        {
            this.RemoveCache();
            // Script registration has to precede PageFrameOpen, since that call writes the header
            // to the response.
            this.PageFrameInitialization();
            this.PageFrameOpen();
            this.mParent = PortalComponent.CommonHelper.ReplaceNullInt(GetQueryString("Parent", "0"));
            // Every mode except BusinessLogicSave, including the default, falls through to the
            // form.
            switch (Current.PageMode)
            {
                case PortalComponent.PageModeEnum.UserInterFace: default: UserInterFace(); break;
                case PortalComponent.PageModeEnum.BusinessLogicSave: BusinessLogicSave(); break;
            }
            // The footer is rendered last so that any error report set by the handler is included.
            // A successful redirect ends the response before this point.
            this.PageFrameClose();
        }

        private void BusinessLogicSave()
        {
            try
            {
                int vNewID = 0;
                string vRedirectBack = "";
                string vMenuName = "";
                PortalComponent.BL.Admin.Knowledge.OnlineDocSave vBLOnlineDocSave = new PortalComponent.BL.Admin.Knowledge.OnlineDocSave(this.UserName, this.BaseUrl, this.ThisContextPage, this.ClientImagesLogicalPath, this.RandomResourceLogicalPath, this.mParent);
                vBLOnlineDocSave.Execute();
                // After Execute, NewID holds the id that is passed to the modify page as
                // KnowledgeItem.
                vNewID = vBLOnlineDocSave.NewID;
                // The return URL and the menu name both come from the active menu entry, so the
                // modify page stays in the same menu context.
                vRedirectBack = Menu.ActivePageMenu.Url;
                vMenuName = Menu.ActivePageMenu.Name;
                // A button counts as pressed when its form field is non-empty. submitSave is
                // tested first and wins if both are present. With neither, the page writes only
                // its header and footer.
                if (PortalComponent.CommonHelper.ReplaceNullString(Request.Form["submitSave"]).Trim().Length > 0)
                {
                    // Example: for new id 5, the target is the modify-page URL plus
                    // &KnowledgeItem=5&RedirectBack=<encoded menu URL>#UiBookmark. Encoding keeps
                    // the return URL's own query string inside a single parameter.
                    string vResult = string.Format("{0}&KnowledgeItem={1}&RedirectBack={2}#UiBookmark", PortalComponent.CommonHelper.AttachMenuContextPageMode2Url("ModifyOnlineDoc.aspx", vMenuName, PageModeEnum.UserInterFace), vNewID, Server.UrlEncode(vRedirectBack));
                    vResult = PortalComponent.CommonHelper.AttachPrintFriendly2Url(vResult, CurrentBase.PrintFriendly);
                    // The true argument ends the response by throwing ThreadAbortException. The
                    // first catch swallows it so that it does not become an error report.
                    Response.Redirect(vResult, true);
                }
                else if (PortalComponent.CommonHelper.ReplaceNullString(Request.Form["submitSaveAndReturn"]).Trim().Length > 0)
                {
                    vRedirectBack = PortalComponent.CommonHelper.AttachPrintFriendly2Url(vRedirectBack, CurrentBase.PrintFriendly);
                    Response.Redirect(vRedirectBack, true);
                }
            }
            catch (System.Threading.ThreadAbortException) { }
            catch (System.Exception ex)
            {
                // The message shown is the exception text followed by its stack trace. The back
                // link goes two entries back in history.
                PortalComponent.UI.ErrorReport vErrorReport = new PortalComponent.UI.ErrorReport(this.BaseUrl, this.ClientImagesLogicalPath, PortalComponent.CommonHelper.GetResourceString("AddOnlineDoc_ASPX_BusinessLogicSave_ErrorTitle", "新增在线文档内容"), ex.Message + ex.StackTrace, PortalComponent.CommonHelper.GetResourceString("AddKnowledge_ASPX_BusinessLogicSave_ErrorAction", "返回"), "javascript:history.go(-2);");
                // PageClose carries the report until PageFrameClose renders it.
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
                PortalComponent.UI.Admin.Knowledge.OnlineDocUI vUIOnlineDoc = new PortalComponent.UI.Admin.Knowledge.OnlineDocUI(this.UserName, this.BaseUrl, this.ThisContextPage, this.ClientImagesLogicalPath);
                // These button names are the form fields BusinessLogicSave checks, so renaming one
                // requires the same change there.
                PortalComponent.UI.SubmitButton vUISubmit = new PortalComponent.UI.SubmitButton(this.BaseUrl, new string[,] { { "submitSave", PortalComponent.CommonHelper.GetResourceString("AddKnowledge_ASPX_UserInterFace_ButtonSaveCaption", "保存") }, { "submitSaveAndReturn", PortalComponent.CommonHelper.GetResourceString("AddKnowledge_ASPX_UserInterFace_ButtonSaveAndReturnCaption", "保存并返回") } }, "width='100%' border='0' cellspacing='0' cellpadding='0'");
                // The form targets this page in save mode and keeps print-friendly state. For
                // parent 3 the action ends with &Parent=3#UiBookmark.
                string vAction = string.Format("{0}&Parent={1}#UiBookmark", PortalComponent.CommonHelper.AttachPageMode2Url(this.ThisContextPage, PortalComponent.PageModeEnum.BusinessLogicSave), this.mParent.ToString());
                vAction = PortalComponent.CommonHelper.AttachPrintFriendly2Url(vAction, CurrentBase.PrintFriendly);
                string vOnsubmit = "";
                // The multipart encoding is what browsers require to send file fields. The action
                // is HTML-escaped because its & separators sit in a quoted attribute.
                vHtml.AppendFormat("<form enctype='multipart/form-data' name='formAddOnlineDoc' id='formAddOnlineDoc' method='post' action='{0}' onsubmit='{1}'>\n", PortalComponent.CommonHelper.HtmlEscape(vAction), PortalComponent.CommonHelper.HtmlJavaScriptEscape(vOnsubmit));
                // The parent is handed to the UI object through these calls before it renders.
                vUIOnlineDoc.ResolveActionIndicatorTitle(this.mParent);
                vUIOnlineDoc.RenderSimplifiedChineseTraditionalChineseTranslateCheckbox = true;
                vUIOnlineDoc.CurrentSerialBind(this.mParent);
                vHtml.Append(vUIOnlineDoc.Render());
                vHtml.Append(vUISubmit.Render());
                vHtml.Append("</form>\n\n");
                vHtml.Append("<br/>\n");
                Response.Write(vHtml.ToString());
            }
            catch (System.Exception ex)
            {
                PortalComponent.UI.ErrorReport vErrorReport = new PortalComponent.UI.ErrorReport(this.BaseUrl, this.ClientImagesLogicalPath, PortalComponent.CommonHelper.GetResourceString("AddOnlineDoc_ASPX_UserInterFace_ErrorTitle", "新增在线文档内容"), ex.Message);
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
            PageOpen.HtmlEdit = PortalComponent.HtmlEditEnum.Lite;
            PageOpen.Convert_urls = true;
            Response.Write(PageOpen.Render());
        }

        private void PageFrameClose()
        {
            Response.Write(PageClose.Render());
        }

        #region Web 鍙黂璁捐鍣ㄧ敓鎴愮殑浠ｇ爜

        /// <summary>
        /// Calling InitializeComponent before base.OnInit means the Load handler and access flags
        /// are in place before base initialization.
        /// </summary>
        override protected void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }
        
        /// <summary>
        /// Login and the admin-editor flag are required, and NeedAdmin is left false.
        /// </summary>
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
