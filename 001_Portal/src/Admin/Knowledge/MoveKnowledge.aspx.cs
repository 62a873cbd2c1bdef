/*
 * Moves a knowledge item under another parent through a form-and-post round trip on this page.
 * Page_Load reads the directory kind, item id, parent id and tree flag from the query string. It
 * then either renders a selection form or, for a post in MoveKnowledge mode, runs KnowledgeMove
 * and redirects. The form action repeats all four values, so the post rebuilds the same state.
 * Failures in either branch go into the lightbox that PageFrameClose writes at the end.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using PortalComponent;
using PortalComponent.BL.Admin.Knowledge;
using PortalComponent.UI.Admin.Knowledge;
using PortalComponent.UI;
using PortalComponent.UI.Menu;

namespace Portal.Admin.Knowledge
{
    /// <summary>
    /// 移动内容条目
    /// </summary>
    public partial class MoveKnowledge : Template
    {

        /// <summary>
        /// Kind of directory the item belongs to; SubDirectory when the query value is absent.
        /// </summary>
        private KnowledgeDirectoryEnum mKnowledgeDirectory = KnowledgeDirectoryEnum.SubDirectory;
        private int mKnowledgeItem = 0;
        /// <summary>
        /// Parent id from the query string, "0" when absent; it is passed unchanged to
        /// KnowledgeMove and KnowledgeMoveUI.
        /// </summary>
        private int mParent = 0;
        private bool mFromTree = false;

        // BaseUrl/Admin/Knowledge/MoveKnowledge.aspx?KnowledgeDirectory=...&KnowledgeItem=...&Parent=...&FromTree=...

        private void Page_Load(object sender, System.EventArgs e)
        {
            RemoveCache();

            PageFrameInitialization();
            PageFrameOpen();

            // Enum.Parse throws on a name that is not a KnowledgeDirectoryEnum member, and this
            // call is outside any try block, so such a request fails without the lightbox report.
            mKnowledgeDirectory = (KnowledgeDirectoryEnum)Enum.Parse(typeof(KnowledgeDirectoryEnum), GetQueryString("KnowledgeDirectory", KnowledgeDirectoryEnum.SubDirectory.ToString()));
            mKnowledgeItem = CommonHelper.ReplaceNullInt(GetQueryString("KnowledgeItem", "0"));
            mParent = CommonHelper.ReplaceNullInt(GetQueryString("Parent", "0"));
            mFromTree = CommonHelper.ReplaceNullBool(GetQueryString("FromTree", "false"));

            switch (Current.PageMode)
            {
                // A post in MoveKnowledge mode performs the move; every other mode shows the
                // selection form.
                case PageModeEnum.MoveKnowledge: BusinessLogicMove(); break;
                case PageModeEnum.DefaultBrowserUI:
                default: UserInterFace(); break;
            }

            PageFrameClose();
        }



        private void BusinessLogicMove()
        {

            // 解析浏览器提交的命令
            //
            try
            {
                // No button field is checked here: any request in MoveKnowledge mode runs the
                // move.
                KnowledgeMove aKnowledgeMove = new KnowledgeMove(UserName, ClientImagesLogicalPath, mKnowledgeDirectory, mKnowledgeItem, mParent);
                aKnowledgeMove.Execute();

                // Tree callers return to the move object's RedirectBack; others go to the active
                // menu page's URL. Both get the print-friendly flag.
                if (mFromTree)
                {
                    string aUrl = aKnowledgeMove.RedirectBack;
                    aUrl = CommonHelper.AttachPrintFriendly2Url(aUrl, CurrentBase.PrintFriendly);
                    // Redirect ends the request with ThreadAbortException; the catch below
                    // swallows it so it is not shown as a failure.
                    Response.Redirect(aUrl, true);
                }
                else
                {
                    string aUrl = ((MenuBase)Menu.ActivePageMenu).Url;
                    aUrl = CommonHelper.AttachPrintFriendly2Url(aUrl, CurrentBase.PrintFriendly);
                    Response.Redirect(aUrl, true);
                }
            }
            catch (System.Threading.ThreadAbortException ex) { }
            catch (Exception Ex)
            {
                // Only the exception message is shown, with a back link two history entries back.
                ErrorReport anErrorReport = new ErrorReport(BaseUrl, ClientImagesLogicalPath, CommonHelper.GetResourceString("MoveKnowledge_ASPX_BusinessLogicMove_ErrorTitle", "移动内容条目"),
                    Ex.Message, CommonHelper.GetResourceString("MoveKnowledge_ASPX_BusinessLogicMove_ErrorAction", "返回"), "javascript:history.go(-2);");
                PageClose.LightboxMessage = anErrorReport.Render();
                PageClose.LightboxOn = true;
                PageClose.LightboxType = LightboxTypeEnum.Warn;
            }

        }


        private void UserInterFace()
        {
            StringBuilder HTML;
            KnowledgeMoveUI aKnowledgeMoveUI;
            SubmitButton SubmitMove;
            string Url;
            string onSubmit;
            ErrorReport anErrorReport;


            try
            {
                // The lightbox starts as Edit and hidden, so it appears only if the catch below
                // turns it on.
                PageClose.LightboxType = LightboxTypeEnum.Edit;
                PageClose.LightboxOn = false;

                HTML = new StringBuilder("");
                aKnowledgeMoveUI = new KnowledgeMoveUI(UserName, BaseUrl, ThisContextPage, this.ClientImagesLogicalPath, mKnowledgeDirectory, mKnowledgeItem, mParent);
                aKnowledgeMoveUI.Menu = Menu;
                aKnowledgeMoveUI.RedirectBack = GetQueryString("RedirectBack");


                SubmitMove = new SubmitButton(BaseUrl, new string[,] { { "submitMove", CommonHelper.GetResourceString("MoveKnowledge_ASPX_UserInterFace_ButtonMoveCaption", "移动") } }, "width='100%' border='0' cellspacing='0' cellpadding='0'");

                // The action URL repeats every query value, with the directory name URL-encoded.
                // For example, SubDirectory, item 7 and parent 3, not from the tree, give
                // "...&KnowledgeDirectory=SubDirectory&KnowledgeItem=7&Parent=3&FromTree=False&CalendarShowMask=...#UiBookmark".
                Url = string.Format("{0}&KnowledgeDirectory={1}&KnowledgeItem={2}&Parent={3}&FromTree={4}&CalendarShowMask={5}#UiBookmark",
                    CommonHelper.AttachPageMode2Url(ThisContextPage, PageModeEnum.MoveKnowledge), Server.UrlEncode(mKnowledgeDirectory.ToString()), mKnowledgeItem.ToString(),
                    mParent.ToString(), mFromTree.ToString(), CommonHelper.DefaultDateTimeMinValue.ToString());
                Url = CommonHelper.AttachPrintFriendly2Url(Url, CurrentBase.PrintFriendly);
                // onsubmit returns RadioValidate's result for the radioKnowledgeItem group, so a
                // false result cancels the post.
                onSubmit = "javascript:return RadioValidate(\"radioKnowledgeItem\");";

                HTML.AppendFormat("<form name='formMoveKnowledge' id='formMoveKnowledge' method='post' action='{0}' onsubmit='{1}'>\n",
                    CommonHelper.HtmlEscape(Url), onSubmit);
                // The form has one submit button, submitMove, which BusinessLogicMove does not
                // check.
                HTML.Append(aKnowledgeMoveUI.Render());
                HTML.Append(SubmitMove.Render());
                HTML.Append("</form>\n\n");

                Response.Write(HTML.ToString());
            }
            catch (System.Threading.ThreadAbortException ex) { }
            catch (Exception Ex)
            {
                // Errors while building the form become an Error lightbox with the message only.
                anErrorReport = new ErrorReport(BaseUrl, ClientImagesLogicalPath, CommonHelper.GetResourceString("MoveKnowledge_ASPX_UserInterFace_ErrorTitle", "移动内容"),
                    Ex.Message);
                PageClose.LightboxMessage = anErrorReport.Render();
                PageClose.LightboxOn = true;
                PageClose.LightboxType = LightboxTypeEnum.Error;
            }

        }




        private void PageFrameInitialization()
        {
            PageOpen.JavaScripts.Add(new PortalComponent.UI.Page.JavaScript(BaseUrl, "InputValidate.js"));
            PageOpen.JavaScripts.Add(new PortalComponent.UI.Page.JavaScript(BaseUrl, "CheckBoxAutoCheck.js"));
            PageOpen.JavaScripts.Add(new PortalComponent.UI.Page.JavaScript(BaseUrl, "ToggleLessMore.js"));
            PageOpen.JavaScripts.Add(new PortalComponent.UI.Page.JavaScript(BaseUrl, "TreeNodeMouseEvent.js"));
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
            // Load wiring and the access flags are in place before the base OnInit runs.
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
