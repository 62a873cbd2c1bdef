/*
 * Lists knowledge-base comments for administrators and handles deleting them in two steps.
 * Page_Load maps the page mode to one of three flows. The list flow builds a query object and
 * hands it to the inherited Query. The confirmation flow goes through DeleteFromQueryConfirm, and
 * the delete itself goes through DeleteFromQuery. Each flow writes its output between the page
 * header and footer.
 */
using System;
using System.Data;
using PortalComponent;
using PortalComponent.BL.Admin.Tools;
using PortalComponent.UI;
using PortalComponent.UI.Page;

namespace Portal.Admin.Tools
{
    public class KnowledgeCommentsTaskList : Template
    {
        #region 页面框架生成函数(PageFrameInitialization, Page_Load, PageFrameOpen, PageFrameClose)
        private void Page_Load(object sender, System.EventArgs e)
        {
            RemoveCache();
            PageFrameInitialization();
            PageFrameOpen();
            // Each delete step is reachable by two modes. Removing either label of a pair would
            // make the matching form's post fall through to the list instead.
            switch (Current.PageMode)
            {
                case PageModeEnum.PageDeleteSubmit:  //删除评论
                case PageModeEnum.Delete:  // the confirm form's post (DeleteFromQueryConfirm)
                    //业务逻辑处理
                    BusinessLogicDelete();
                    break;
                case PageModeEnum.PageDeleteConfirm:  //确认删除
                case PageModeEnum.Top:  // the list form's post (Query)
                    //业务逻辑处理
                    BusinessLogicConfirm();
                    break;
                // These labels behave exactly like default. They only make explicit which modes
                // end up back at the list.
                case PageModeEnum.PageList:
                case PageModeEnum.PageModifyCommentsSubmit:
                case PageModeEnum.PageBanIpSubmit:
                case PageModeEnum.PageNotBanip:
                default:
                    //业务逻辑处理
                    BusinessLogicTaskList();
                    break;
            }
            PageFrameClose();
        }
        #endregion
        #region 页面逻辑(BusinessLogic, UserInterFace)
        private void BusinessLogicDelete()
        {
            // The delete object gets the user and this page's address, and DeleteFromQuery runs
            // it. Unlike the sibling pages, no try/catch here turns failures into an error
            // lightbox.
            KnowledgeCommentsDelete cKnowledgeCommentsDelete = new KnowledgeCommentsDelete(UserName, ThisContextPage);
            DeleteFromQuery(cKnowledgeCommentsDelete);
        }

        private void BusinessLogicConfirm()
        {
            DeleteFromQueryConfirm();
        }
        private void BusinessLogicTaskList()
        {
            // Paging and sort order come from the current request. PageModifyCommentsSubmit is
            // passed as a mode to the query, and that mode routes back into this list branch.
            KnowledgeCommentsQuery cKnowledgeCommentsQuery = new KnowledgeCommentsQuery(
                UserName, BaseUrl, ThisContextPage, ClientImagesLogicalPath, Current.CurrentPage, Current.OrderBy, Current.OrderByOrder
                , PageModeEnum.PageModifyCommentsSubmit, "", true, CurrentBase.PrintFriendly);
            Query(cKnowledgeCommentsQuery);
        }
        #endregion
        #region 页面框架(PageFrameInitialization, PageFrameOpen, PageFrameClose)
        private void PageFrameInitialization()
        {
            // All four scripts must be added before PageFrameOpen renders PageOpen.
            this.PageOpen.JavaScripts.Add(new JavaScript(this.BaseUrl, "InputValidate.js"));
            this.PageOpen.JavaScripts.Add(new JavaScript(this.BaseUrl, "CheckBoxAutoCheck.js"));
            this.PageOpen.JavaScripts.Add(new JavaScript(this.BaseUrl, "BufDeleteItems.js"));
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
        /// InitializeComponent runs first so the Load handler and access flags exist before
        /// base.OnInit.
        /// </summary>
        override protected void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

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
