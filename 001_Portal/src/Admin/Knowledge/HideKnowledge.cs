namespace Portal.Admin.Knowledge
{
    using PortalComponent;
    using System;
    using System.Threading;
    using System.Web;
    using System.Web.SessionState;

    /// <summary>
    /// Hides one knowledge entry without showing a form. Page_Load reads the directory kind, the
    /// item id and the FromTree flag from the query string, then runs the hide logic and redirects.
    /// The redirect target depends on how the request arrived. With FromTree, the browser returns
    /// to the previous page. An item in the Knowledge directory returns to the previous page,
    /// anchored at that item. Anything else returns to the active menu URL, or to the previous page
    /// when that URL is blank. Failures are shown as an error report in a lightbox written by the
    /// footer.
    /// </summary>
    public class HideKnowledge : Template
    {
        /// <summary>
        /// Defaults used when the query string supplies nothing: MainDirectory, item 0, and not
        /// from the tree.
        /// </summary>
        private KnowledgeDirectoryEnum mKnowledgeDirectory = KnowledgeDirectoryEnum.MainDirectory;
        private int mKnowledgeItem = 0;
        private bool mFromTree = false;
        
        private void Page_Load(object sender, System.EventArgs e)
        {
            this.RemoveCache();
            this.PageFrameInitialization();
            this.PageFrameOpen();
            // Enum.Parse needs a name defined in KnowledgeDirectoryEnum, matched case-sensitively,
            // and throws ArgumentException otherwise. This call sits outside the try in
            // Knowledge_Hide.
            this.mKnowledgeDirectory = (KnowledgeDirectoryEnum)Enum.Parse(typeof(KnowledgeDirectoryEnum), GetQueryString("KnowledgeDirectory", "MainDirectory"));
            this.mKnowledgeItem = PortalComponent.CommonHelper.ReplaceNullInt(GetQueryString("KnowledgeItem", "0"));
            this.mFromTree = PortalComponent.CommonHelper.ReplaceNullBool(GetQueryString("FromTree", "false"));
            // No page mode is checked, so every request to this page performs the hide.
            Knowledge_Hide(this.mKnowledgeDirectory, this.mKnowledgeItem);
            this.PageFrameClose();
        }

        private void Knowledge_Hide(PortalComponent.KnowledgeDirectoryEnum pKnowledgeDirectory, int pKnowledgeItem)
        {
            try
            {
                PortalComponent.BL.Admin.Knowledge.KnowledgeHide vBLKnowledgeHide = new PortalComponent.BL.Admin.Knowledge.KnowledgeHide(this.UserName, pKnowledgeDirectory, pKnowledgeItem);
                vBLKnowledgeHide.Execute();
                // FromTree is tested first, so it overrides the directory-based choice below.
                if (this.mFromTree)
                {
                    string vRedirectBack = PortalComponent.CommonHelper.RedirectBack();
                    vRedirectBack = PortalComponent.CommonHelper.AttachPrintFriendly2Url(vRedirectBack, CurrentBase.PrintFriendly);
                    Response.Redirect(vRedirectBack, true);
                }
                else if (vBLKnowledgeHide.KnowledgeDirectory == PortalComponent.KnowledgeDirectoryEnum.Knowledge)
                {
                    string vRedirectBack = PortalComponent.CommonHelper.RedirectBack();
                    // Example: for item 9 the target becomes the previous-page URL plus #Content9,
                    // which scrolls to that entry. This branch attaches no print-friendly marker.
                    vRedirectBack = string.Format("{0}#Content{1}", vRedirectBack, vBLKnowledgeHide.KnowledgeItem);
                    Response.Redirect(vRedirectBack, true);
                }
                else
                {
                    string vRedirectBack = Menu.ActivePageMenu.Url;
                    // A blank menu URL falls back to the previous page.
                    if (vRedirectBack.Trim().Length > 0) vRedirectBack = PortalComponent.CommonHelper.AttachPrintFriendly2Url(vRedirectBack, CurrentBase.PrintFriendly);
                    else vRedirectBack = PortalComponent.CommonHelper.RedirectBack();
                    // Redirect with true ends the response by throwing ThreadAbortException, which
                    // the next catch swallows.
                    Response.Redirect(vRedirectBack, true);
                }
            }
            catch (System.Threading.ThreadAbortException) { }
            catch (System.Exception ex)
            {
                // The back link goes one entry back in history, because this page shows no form of
                // its own.
                PortalComponent.UI.ErrorReport vErrorReport = new PortalComponent.UI.ErrorReport(this.BaseUrl, this.ClientImagesLogicalPath, PortalComponent.CommonHelper.GetResourceString("HideKnowledge_ASPX_KnowledgeHide_ErrorTitle", "隐藏内容条目"), ex.Message, PortalComponent.CommonHelper.GetResourceString("HideKnowledge_ASPX_KnowledgeHide_ErrorAction", "返回"), "javascript:history.go(-1);");
                PageClose.LightboxMessage = vErrorReport.Render();
                PageClose.LightboxOn = true;
                PageClose.LightboxType = LightboxTypeEnum.ErrorReport;
            }
        }
        
        private void PageFrameInitialization()
        {
            PageOpen.JavaScripts.Add(new PortalComponent.UI.Page.JavaScript(this.BaseUrl, "Lightbox.js"));
        }

        private void PageFrameOpen()
        {
            Response.Write(PageOpen.Render());
        }

        private void PageFrameClose()
        {
            Response.Write(PageClose.Render());
        }

        #region Web 鍙黂璁捐鍣ㄧ敓鎴愮殑浠ｇ爜

        /// <summary>
        /// InitializeComponent runs ahead of base.OnInit, so the Load handler and flags are in
        /// place first.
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
