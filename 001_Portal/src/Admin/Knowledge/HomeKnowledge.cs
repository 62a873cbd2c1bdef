namespace Portal.Admin.Knowledge
{
    using PortalComponent;
    using System;
    using System.Threading;
    using System.Web;
    using System.Web.SessionState;

    /// <summary>
    /// Runs the KnowledgeHome logic for one knowledge entry and then redirects, without showing a
    /// form. Page_Load reads the directory kind, item id and FromTree flag from the query string
    /// and calls Knowledge_Home. With FromTree the browser returns to the previous page. Otherwise
    /// it goes to the active menu URL. Both targets keep print-friendly state. An exception becomes
    /// an error report shown in a lightbox by the footer.
    /// </summary>
    public class HomeKnowledge : Template
    {
        /// <summary>
        /// The default directory here is PageDirectory, where the hide page defaults to
        /// MainDirectory.
        /// </summary>
        private KnowledgeDirectoryEnum mKnowledgeDirectory = KnowledgeDirectoryEnum.PageDirectory;
        private int mKnowledgeItem = 0;
        private bool mFromTree = false;
        
        private void Page_Load(object sender, System.EventArgs e)
        {
            this.RemoveCache();
            this.PageFrameInitialization();
            this.PageFrameOpen();
            // Enum.Parse accepts only a defined KnowledgeDirectoryEnum name, matched
            // case-sensitively, and throws ArgumentException otherwise. The call is outside the
            // try in Knowledge_Home.
            this.mKnowledgeDirectory = (KnowledgeDirectoryEnum)Enum.Parse(typeof(KnowledgeDirectoryEnum), GetQueryString("KnowledgeDirectory", "PageDirectory"));
            this.mKnowledgeItem = PortalComponent.CommonHelper.ReplaceNullInt(GetQueryString("KnowledgeItem", "0"));
            this.mFromTree = PortalComponent.CommonHelper.ReplaceNullBool(GetQueryString("FromTree", "false"));
            // Every request to this page runs the action, because no page mode is checked.
            Knowledge_Home(this.mKnowledgeDirectory, this.mKnowledgeItem);
            this.PageFrameClose();
        }

        private void Knowledge_Home(PortalComponent.KnowledgeDirectoryEnum pKnowledgeDirectory, int pKnowledgeItem)
        {
            try
            {
                PortalComponent.BL.Admin.Knowledge.KnowledgeHome vBLKnowledgeHome = new PortalComponent.BL.Admin.Knowledge.KnowledgeHome(this.UserName, pKnowledgeDirectory, pKnowledgeItem);
                vBLKnowledgeHome.Execute();
                // FromTree decides the target: the previous page when true, and the active menu
                // URL otherwise.
                if (this.mFromTree)
                {
                    string vRedirectBack = PortalComponent.CommonHelper.RedirectBack();
                    vRedirectBack = PortalComponent.CommonHelper.AttachPrintFriendly2Url(vRedirectBack, CurrentBase.PrintFriendly);
                    Response.Redirect(vRedirectBack, true);
                }
                else
                {
                    // The menu URL is used as it is, with no fallback for a blank value.
                    string vRedirectBack = Menu.ActivePageMenu.Url;
                    vRedirectBack = PortalComponent.CommonHelper.AttachPrintFriendly2Url(vRedirectBack, CurrentBase.PrintFriendly);
                    // The true argument ends the response through ThreadAbortException, which the
                    // next catch swallows.
                    Response.Redirect(vRedirectBack, true);
                }
            }
            catch (System.Threading.ThreadAbortException) { }
            catch (System.Exception ex)
            {
                // The back link moves one entry back in history, since no form post came before
                // this page.
                PortalComponent.UI.ErrorReport vErrorReport = new PortalComponent.UI.ErrorReport(this.BaseUrl, this.ClientImagesLogicalPath, PortalComponent.CommonHelper.GetResourceString("HomeKnowledge_ASPX_KnowledgeHome_ErrorTitle", "设为首页"), ex.Message, PortalComponent.CommonHelper.GetResourceString("HomeKnowledge_ASPX_KnowledgeHome_ErrorAction", "返回"), "javascript:history.go(-1);");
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
        /// InitializeComponent runs before base.OnInit, so the Load handler and the access flags
        /// are set first.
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
