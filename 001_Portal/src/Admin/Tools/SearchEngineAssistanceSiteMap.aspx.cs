/*
 * Renders the search-engine sitemap for administrators, built from the portal's Menu. Unlike its
 * sibling pages it has no page-mode switch and no form. Every request writes the header, the
 * sitemap and the footer.
 */
using System;
using PortalComponent;
using PortalComponent.BL.Admin.Tools;
using PortalComponent.UI;
using PortalComponent.UI.Admin.Tools;
using PortalComponent.UI.Page;

namespace Portal.Admin.Tools
{
    public class SearchEngineAssistanceSiteMap : Template
    {
        #region 页面框架生成函数(PageFrameInitialization, Page_Load, PageFrameOpen, PageFrameClose)
        private void Page_Load(object sender, System.EventArgs e)
        {
            RemoveCache();
            PageFrameInitialization();
            PageFrameOpen();
            // No post handling exists here, so the UI is rendered for every page mode.
            UserInterFace();
            PageFrameClose();
        }
        #endregion
        #region 页面逻辑(BusinessLogic, UserInterFace)
        private void UserInterFace()
        {
            try
            {
                // Render runs before anything is written. If it throws, no partial sitemap reaches
                // the response, and the error is shown as a lightbox with the footer instead.
                SearchEngineAssistanceSiteMapUI cSearchEngineAssistanceSiteMapUI = new SearchEngineAssistanceSiteMapUI(this.BaseUrl, this.ClientImagesLogicalPath, this.Menu);
                Response.Write(cSearchEngineAssistanceSiteMapUI.Render());
            }
            catch (Exception ex)
            {
                ErrorReport cErrorReport = new ErrorReport(this.BaseUrl, this.ClientImagesLogicalPath, CommonHelper.GetResourceString("SearchEngineAssistanceSiteMap_ASPX_UserInterFace_ErrorTitle", "搜索引擎站点地图"), ex.Message);
                this.PageClose.LightboxMessage = cErrorReport.Render();
                this.PageClose.LightboxOn = true;
                this.PageClose.LightboxType = LightboxTypeEnum.ErrorMessage;
            }
        }
        #endregion
        #region 页面框架(PageFrameInitialization, PageFrameOpen, PageFrameClose)
        /// <summary>
        /// Added before PageFrameOpen so PageOpen includes them when rendered.
        /// </summary>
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
        /// Setting up the handler and the access flags first means they exist when base.OnInit
        /// runs.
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
