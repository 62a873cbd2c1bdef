/*
 * Changes an item's position among its siblings in one request, with no form of its own. Page_Load
 * reads the directory kind, item id, action and tree flag, calls Knowledge_Order and writes the
 * closing frame. A successful call redirects and ends the request before that last step.
 * KnowledgeOrder does the reordering; this page only chooses where to send the browser afterwards
 * and reports failures in the closing lightbox.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using PortalComponent;
using PortalComponent.BL.Admin.Knowledge;
using PortalComponent.UI;
using PortalComponent.UI.Menu;


namespace Portal.Admin.Knowledge
{
    /// <summary>
    /// 设置内容条目次序
    /// </summary>
    public partial class OrderKnowledge : Template
    {

        /// <summary>
        /// MainDirectory when the query omits the value; the Knowledge kind gets its own redirect.
        /// </summary>
        private KnowledgeDirectoryEnum mKnowledgeDirectory = KnowledgeDirectoryEnum.MainDirectory;
        private int mKnowledgeItem = 0;
        /// <summary>
        /// Action value passed unchanged to KnowledgeOrder, 1 when absent; what each number means
        /// is decided there.
        /// </summary>
        private int mAction = 1;
        private bool mFromTree = false;

        // BaseUrl/Admin/Knowledge/OrderKnowledge.aspx?KnowledgeDirectory=...&KnowledgeItem=...&Action=...&FromTree=...

        private void Page_Load(object sender, System.EventArgs e)
        {
            RemoveCache();

            PageFrameInitialization();
            PageFrameOpen();

            // An unknown directory name makes Enum.Parse throw outside any try block, so it is not
            // reported in the lightbox.
            mKnowledgeDirectory = (KnowledgeDirectoryEnum)Enum.Parse(typeof(KnowledgeDirectoryEnum), GetQueryString("KnowledgeDirectory", KnowledgeDirectoryEnum.MainDirectory.ToString()));
            mKnowledgeItem = CommonHelper.ReplaceNullInt(GetQueryString("KnowledgeItem", "0"));
            mAction = CommonHelper.ReplaceNullInt(GetQueryString("Action", "1"));
            mFromTree = CommonHelper.ReplaceNullBool(GetQueryString("FromTree", "false"));

            // Runs on every request, whatever the page mode.
            Knowledge_Order(mKnowledgeDirectory, mKnowledgeItem, mAction);

            PageFrameClose();
        }


        /// <summary>
        /// Redirect order: tree caller first, then the Knowledge view with an anchor to the
        /// item, else the active menu page.
        /// </summary>
        private void Knowledge_Order(KnowledgeDirectoryEnum pKnowledgeDirectory, int pKnowledgeItem, int pAction)
        {

            try
            {
                KnowledgeOrder aKnowledgeHide = new KnowledgeOrder(UserName, pKnowledgeDirectory, pKnowledgeItem, pAction);
                // Redirects below use the directory and item read back from the order object, not
                // the query values.
                aKnowledgeHide.Execute();

                if (mFromTree)
                {
                    // The return address comes from CommonHelper.RedirectBack rather than from the
                    // order object.
                    string aUrl = CommonHelper.RedirectBack();
                    aUrl = CommonHelper.AttachPrintFriendly2Url(aUrl, CurrentBase.PrintFriendly);
                    // Redirect ends the request with ThreadAbortException, which the empty catch
                    // below absorbs.
                    Response.Redirect(aUrl, true);
                }
                else if (aKnowledgeHide.KnowledgeDirectory == KnowledgeDirectoryEnum.Knowledge)
                {
                    string aUrl = CommonHelper.RedirectBack();
                    // For example, a return address "View.aspx?id=5" and item 42 give
                    // "View.aspx?id=5#Content42", so the page opens at that item's anchor; no
                    // print-friendly flag is attached.
                    aUrl = string.Format("{0}#Content{1}", aUrl, aKnowledgeHide.KnowledgeItem);
                    Response.Redirect(aUrl, true);
                }
                else
                {
                    string aUrl = ((MenuBase)Menu.ActivePageMenu).Url;
                    // A blank menu URL falls back to the return address, which then gets no
                    // print-friendly flag.
                    if (aUrl.Trim().Length > 0)
                        aUrl = CommonHelper.AttachPrintFriendly2Url(aUrl, CurrentBase.PrintFriendly);
                    else
                        aUrl = CommonHelper.RedirectBack();
                    Response.Redirect(aUrl, true);
                }
            }
            catch (System.Threading.ThreadAbortException ex) { }
            catch (Exception Ex)
            {
                // Failures show a Warn lightbox with the message and a back link one history entry
                // back.
                ErrorReport anErrorReport = new ErrorReport(BaseUrl, ClientImagesLogicalPath, CommonHelper.GetResourceString("HideKnowledge_ASPX_KnowledgeOrder_ErrorTitle", "设置内容条目次序"),
                    Ex.Message, CommonHelper.GetResourceString("HideKnowledge_ASPX_KnowledgeOrder_ErrorAction", "返回"), "javascript:history.go(-1);");
                PageClose.LightboxMessage = anErrorReport.Render();
                PageClose.LightboxOn = true;
                PageClose.LightboxType = LightboxTypeEnum.Warn;
            }
        }




        private void PageFrameInitialization()
        {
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
