/*
 * Edits an existing online-document knowledge item with the same form-and-post round trip as the
 * multimedia edit page. Without the ModifyOnlineDoc page mode the page renders an OnlineDocUI form
 * inside a multipart form. The form posts back in that mode, so OnlineDocModify applies the
 * change, and the pressed button decides whether the browser returns to the form or to the caller.
 * The item id and tree flag are read once per request in Page_Load and repeated in every URL built
 * here, which keeps them across the round trip. Failures in either branch are written into the
 * closing frame's lightbox rather than thrown.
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
    /// 修改在线文档内容条目
    /// </summary>
    public partial class ModifyOnlineDoc : Template
    {

        /// <summary>
        /// Item id from the KnowledgeItem query value, "0" when absent; passed to both the UI and
        /// the modify object.
        /// </summary>
        private int mKnowledgeItem = 0;
        /// <summary>
        /// Set when the caller was the knowledge tree; it decides where "modify and return" sends
        /// the browser.
        /// </summary>
        private bool mFromTree = false;

        // BaseUrl/Admin/Knowledge/ModifyOnlineDoc.aspx?KnowledgeItem=...&FromTree=...

        private void Page_Load(object sender, System.EventArgs e)
        {
            RemoveCache();

            // Scripts are registered before the opening frame is rendered and written, which is
            // the only point where they can appear in it.
            PageFrameInitialization();
            PageFrameOpen();

            mKnowledgeItem = CommonHelper.ReplaceNullInt(GetQueryString("KnowledgeItem", "0"));
            mFromTree = CommonHelper.ReplaceNullBool(GetQueryString("FromTree", "false"));

            switch (Current.PageMode)
            {
                // Only a post in ModifyOnlineDoc mode changes data; any other mode shows the form.
                case PageModeEnum.ModifyOnlineDoc: BusinessLogicModify(); break;
                case PageModeEnum.DefaultBrowserUI:
                default: UserInterFace(); break;
            }

            PageFrameClose();
        }



        private void BusinessLogicModify()
        {
            OnlineDocModify anOnlineDocModify;

            // 解析浏览器提交的命令
            //
            try
            {
                anOnlineDocModify = new OnlineDocModify(UserName, BaseUrl, ThisContextPage, ClientImagesLogicalPath, RandomResourceLogicalPath, mKnowledgeItem);
                // The change is applied before the buttons are inspected. A post with neither
                // button field filled saves, then falls through without a redirect.
                anOnlineDocModify.Execute();

                if (CommonHelper.ReplaceNullString(Request.Form["submitModify"]).Trim().Length > 0)
                {
                    // "Modify" sends the browser back to this page's form with RedirectBack
                    // URL-encoded; for example, item 9 from the tree ends in
                    // "&KnowledgeItem=9&RedirectBack=...&FromTree=True#UiBookmark".
                    string aUrl = string.Format("{0}&KnowledgeItem={1}&RedirectBack={2}&FromTree={3}#UiBookmark",
                            CommonHelper.AttachMenuContextPageMode2Url("ModifyOnlineDoc.aspx", ActivePageMenuName, PageModeEnum.DefaultBrowserUI), mKnowledgeItem,
                            Server.UrlEncode(anOnlineDocModify.RedirectBack), mFromTree.ToString());
                    aUrl = CommonHelper.AttachPrintFriendly2Url(aUrl, CurrentBase.PrintFriendly);
                    // endResponse true ends the request with ThreadAbortException, which is
                    // swallowed below so it is not treated as an error.
                    Response.Redirect(aUrl, true);
                }
                else if (CommonHelper.ReplaceNullString(Request.Form["submitModifyAndReturn"]).Trim().Length > 0)
                {
                    if (mFromTree)
                    {
                        // Tree callers return to the modify object's RedirectBack address, with
                        // the print-friendly flag added.
                        string aUrl = anOnlineDocModify.RedirectBack;
                        aUrl = CommonHelper.AttachPrintFriendly2Url(aUrl, CurrentBase.PrintFriendly);
                        Response.Redirect(aUrl, true);
                    }
                    else
                    {
                        // Other callers return to RedirectBack with "#Content" and the item id
                        // appended, for example "#Content9"; no print-friendly flag is attached
                        // here.
                        string aUrl = string.Format("{0}#Content{1}", anOnlineDocModify.RedirectBack, anOnlineDocModify.KnowledgeItem);
                        Response.Redirect(aUrl, true);
                    }
                }
            }
            catch (System.Threading.ThreadAbortException) { }
            catch (Exception Ex)
            {
                // An update failure shows a Warn lightbox with message and stack trace; its back
                // link moves two entries back in history.
                ErrorReport anErrorReport = new ErrorReport(BaseUrl, ClientImagesLogicalPath, CommonHelper.GetResourceString("ModifyOnlineDoc_ASPX_BusinessLogicModify_ErrorTitle", "修改在线文档内容条目"),
                    Ex.Message + Ex.StackTrace, CommonHelper.GetResourceString("ModifyKnowledge_ASPX_BusinessLogicModify_ErrorAction", "返回"), "javascript:history.go(-2);");
                PageClose.LightboxMessage = anErrorReport.Render();
                PageClose.LightboxOn = true;
                PageClose.LightboxType = LightboxTypeEnum.Warn;
            }

        }


        private void UserInterFace()
        {
            StringBuilder HTML;
            OnlineDocUI anOnlineDocUI;
            SubmitButton SubmitOnlineDoc;
            string Url;
            string onSubmit;
            ErrorReport anErrorReport;


            try
            {
                HTML = new StringBuilder("");
                // The UI object receives the item id here and RedirectBack and the menu before
                // DataBind, and Render comes after both.
                anOnlineDocUI = new OnlineDocUI(UserName, BaseUrl, ThisContextPage, this.ClientImagesLogicalPath, mKnowledgeItem);
                anOnlineDocUI.RedirectBack = GetQueryString("RedirectBack");
                anOnlineDocUI.Menu = Menu;
                anOnlineDocUI.DataBind();


                // Both button names must match the Request.Form keys tested in
                // BusinessLogicModify.
                SubmitOnlineDoc = new SubmitButton(BaseUrl, new string[,] { { "submitModify", CommonHelper.GetResourceString("ModifyKnowledge_ASPX_UserInterFace_ButtonModifyCaption", "修改") }, 
                    { "submitModifyAndReturn", CommonHelper.GetResourceString("ModifyKnowledge_ASPX_UserInterFace_ButtonModifyAndReturnCaption", "修改并返回") } }, "width='100%' border='0' cellspacing='0' cellpadding='0'");

                // The post goes to this page in ModifyOnlineDoc mode with item and tree flag;
                // bool.ToString gives "True" or "False".
                Url = string.Format("{0}&KnowledgeItem={1}&FromTree={2}#UiBookmark",
                    CommonHelper.AttachPageMode2Url(ThisContextPage, PageModeEnum.ModifyOnlineDoc), mKnowledgeItem.ToString(), mFromTree.ToString());
                Url = CommonHelper.AttachPrintFriendly2Url(Url, CurrentBase.PrintFriendly);
                onSubmit = "";

                // Multipart encoding allows file fields in the post; HtmlEscape protects the &
                // separators inside the action attribute.
                HTML.AppendFormat("<form enctype='multipart/form-data' name='formModifyOnlineDoc' id='formModifyOnlineDoc' method='post' action='{0}' onsubmit='{1}'>\n",
                    CommonHelper.HtmlEscape(Url), onSubmit);
                HTML.Append(anOnlineDocUI.Render());
                HTML.Append(SubmitOnlineDoc.Render());
                HTML.Append("</form>\n\n");
                HTML.Append("<br/>\n");

                // The HTML is collected first and written once, so an exception leaves no
                // half-written form.
                Response.Write(HTML.ToString());
            }
            catch (Exception Ex)
            {
                // Rendering failures become an Error lightbox with message and stack trace and no
                // back link.
                anErrorReport = new ErrorReport(BaseUrl, ClientImagesLogicalPath, CommonHelper.GetResourceString("ModifyOnlineDoc_ASPX_UserInterFace_ErrorTitle", "修改在线文档内容"),
                    Ex.Message + Ex.StackTrace);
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
            PageOpen.HtmlEdit = 2;
            PageOpen.Convert_urls = true;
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
            // The handler and the access flags are set before the base OnInit runs.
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
