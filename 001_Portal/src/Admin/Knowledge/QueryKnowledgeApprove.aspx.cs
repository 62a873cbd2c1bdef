/*
 * Lists knowledge items for approval under three tabs chosen by ApproveQueryFlag. Page_Load writes
 * the opening frame, then a tab strip whose links reload this page with flag 0, 1 or 2, then the
 * list, then the closing frame. Both branches of the page-mode switch build the same
 * KnowledgeApproveQuery from the current page, sort settings, page mode and flag, and pass it to
 * Query. The page mode therefore reaches the query object rather than selecting different code
 * here. The lightbox is hidden in Edit state unless something later enables it.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using PortalComponent;
using PortalComponent.BL.Admin.Knowledge;
using PortalComponent.UI;
using PortalComponent.UI.Admin.Knowledge;
using PortalComponent.UI.Menu;


namespace Portal.Admin.Knowledge
{
	/// <summary>
	/// 查询内容审核
	/// </summary>
	public partial class QueryKnowledgeApprove : Template
	{

        /// <summary>
        /// 0 is the tab whose default caption means awaiting approval, 1 already approved, 2 my
        /// approvals; the query object receives the same number.
        /// </summary>
        private int mApproveQueryFlag = 0;

        // BaseUrl/Admin/Knowledge/QueryKnowledgeApprove.aspx?ApproveQueryFlag=0|1|2

        private void Page_Load(object sender, System.EventArgs e)
		{
            RemoveCache();

            PageFrameInitialization();
            PageFrameOpen();

            mApproveQueryFlag = CommonHelper.ReplaceNullInt(GetQueryString("ApproveQueryFlag", "0"));

            PageClose.LightboxType = LightboxTypeEnum.Edit;
            PageClose.LightboxOn = false;

            string ApproveTreeClassApprovedSelect = "";
            string ApprovedTreeClass = "";
            string MyApproveTreeClassApprovedSelect = "";

            // Exactly one tab gets ActiveTab for 0, 1 or 2. Any other value leaves all three class
            // names empty, so no tab is marked active, while the number still goes to the query.
            if (mApproveQueryFlag == 0) { ApproveTreeClassApprovedSelect = "ActiveTab"; ApprovedTreeClass = "InActiveTab"; MyApproveTreeClassApprovedSelect = "InActiveTab"; }
            if (mApproveQueryFlag == 1) { ApproveTreeClassApprovedSelect = "InActiveTab"; ApprovedTreeClass = "ActiveTab"; MyApproveTreeClassApprovedSelect = "InActiveTab"; }
            if (mApproveQueryFlag == 2) { ApproveTreeClassApprovedSelect = "InActiveTab"; ApprovedTreeClass = "InActiveTab"; MyApproveTreeClassApprovedSelect = "ActiveTab"; }

            // Tab links point back here in DefaultBrowserUI mode with the print-friendly flag; for
            // example, flag 1 gives "{Url}&ApproveQueryFlag=1#UiBookmark".
            string Url = CommonHelper.AttachPageMode2Url(ThisContextPage, PageModeEnum.DefaultBrowserUI);
            Url = CommonHelper.AttachPrintFriendly2Url(Url, CurrentBase.PrintFriendly);

            StringBuilder HTML = new StringBuilder("");
            string HashCode = "";
            // The UiBookmark anchor and the "#UiBookmark" suffix are added only outside
            // print-friendly mode, so print-friendly tab links carry no fragment.
            if (!CurrentBase.PrintFriendly)
            {
                HTML.Append("<a name='UiBookmark' id='UiBookmark'></a>");
                HashCode = "#UiBookmark";
            }
            HTML.AppendFormat("<table class='TabContainer' cellspacing='0' cellpadding='0'><tr><td>\n");
            HTML.AppendFormat("<div class='{0}'><a class='GridTitle' href='{1}&ApproveQueryFlag=0{2}'>{3}</a></div>", ApproveTreeClassApprovedSelect, Url, HashCode, CommonHelper.GetResourceString("QueryKnowledgeApprove_ASPX_Tab0", "等待审核"));
            HTML.AppendFormat("<div class='{0}'><a class='GridTitle' href='{1}&ApproveQueryFlag=1{2}'>{3}</a></div>", ApprovedTreeClass, Url, HashCode, CommonHelper.GetResourceString("QueryKnowledgeApprove_ASPX_Tab1", "已审核"));
            HTML.AppendFormat("<div class='{0}'><a class='GridTitle' href='{1}&ApproveQueryFlag=2{2}'>{3}</a></div>", MyApproveTreeClassApprovedSelect, Url, HashCode, CommonHelper.GetResourceString("QueryKnowledgeApprove_ASPX_Tab2", "我的审核"));
            // The settings link opens the KnowledgeApprove entry of GlobalObject.SaveOptionUrl in
            // a new window; the value is cast to string and HTML-escaped.
            HTML.AppendFormat("<div class='CommandTab'><a class='Icon' href='{0}' target='_blank' style='position:relative;top:15px;'>{1}</a></div>", CommonHelper.HtmlEscape((string)GlobalObject.SaveOptionUrl["KnowledgeApprove"]), CommonHelper.GetResourceString("QueryKnowledgeApprove_ASPX_Tab3", "审核设置"));
            HTML.Append("</td></tr></table>\n\n");
            // The tab strip is written before either branch runs, so it sits above the list in
            // both cases.
            Response.Write(HTML.ToString());

            // AdminListUI, AdvancedSearch and QueryKnowledgeApprove go to BusinessLogicQuery;
            // every other mode goes to UserInterFace.
            switch (Current.PageMode)
            {
                case PageModeEnum.AdminListUI:
                case PageModeEnum.AdvancedSearch:
                case PageModeEnum.QueryKnowledgeApprove: BusinessLogicQuery(); break;

                case PageModeEnum.DefaultBrowserUI:
                case PageModeEnum.AdvancedSearchUI:
                default: UserInterFace(); break;
            }

            PageFrameClose();
        }



        private void BusinessLogicQuery()
        {
            // Paging and sorting come from Current, and the print-friendly flag and approval tab
            // are passed along, so each tab link keeps its own result set.
            KnowledgeApproveQuery anKnowledgeApproveQuery = new KnowledgeApproveQuery(UserName, BaseUrl, ThisContextPage, ClientImagesLogicalPath,
                Current.CurrentPage, Current.OrderBy, Current.OrderByOrder, Current.PageMode, "", CurrentBase.PrintFriendly,
                mApproveQueryFlag);

            Query(anKnowledgeApproveQuery);
        }


        private void UserInterFace()
        {
            KnowledgeApproveQuery anKnowledgeApproveQuery = new KnowledgeApproveQuery(UserName, BaseUrl, ThisContextPage, ClientImagesLogicalPath,
                Current.CurrentPage, Current.OrderBy, Current.OrderByOrder, Current.PageMode, "", CurrentBase.PrintFriendly,
                mApproveQueryFlag);
            Query(anKnowledgeApproveQuery);
        }




        private void PageFrameInitialization()
        {
            PageOpen.JavaScripts.Add(new PortalComponent.UI.Page.JavaScript(BaseUrl, "InputValidate.js"));
            PageOpen.JavaScripts.Add(new PortalComponent.UI.Page.JavaScript(BaseUrl, "CheckBoxAutoCheck.js"));
            PageOpen.JavaScripts.Add(new PortalComponent.UI.Page.JavaScript(BaseUrl, "ToggleLessMore.js"));
            PageOpen.JavaScripts.Add(new PortalComponent.UI.Page.JavaScript(BaseUrl, "BufDeleteItems.js"));
            PageOpen.JavaScripts.Add(new PortalComponent.UI.Page.JavaScript(BaseUrl, "Lightbox.js"));

        }


        private void PageFrameOpen()
        {
            Response.Write(PageOpen.Render());
        }


        private void PageFrameClose()
        {
            Response.Write(PageClose.Render());
        }


        #region Web 窗体设计器生成的代码

        protected override void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
            // The Load handler and the login and editor flags are set before the base OnInit runs.
            base.OnInit(e);
        }

        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器
        /// 修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
            NeedLogin = true;
            NeedAdmin = false;
            NeedAdminEditor = true;
        }
        #endregion
    }
}
