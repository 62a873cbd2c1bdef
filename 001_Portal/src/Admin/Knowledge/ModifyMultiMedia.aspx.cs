/*
 * Lets an editor change an existing multimedia knowledge item in a round trip on this one page. A
 * normal request renders the edit form. The form posts back here in ModifyMultiMedia page mode,
 * which runs BusinessLogicModify to apply the change and redirect according to the button pressed.
 * Page_Load writes the output in a fixed order: it registers the scripts, writes the opening
 * frame, produces the body from one of the two branches and writes the closing frame last. Errors
 * in either branch are not rethrown; they are placed in the closing frame's lightbox, so PageClose
 * has to be set up before PageFrameClose runs.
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
    /// 修改多媒体内容条目
    /// </summary>
    public partial class ModifyMultiMedia : Template
    {

        /// <summary>
        /// Id of the item being edited, read from the KnowledgeItem query value with "0" as the
        /// default and carried into every URL this page builds.
        /// </summary>
        private int mKnowledgeItem = 0;
        /// <summary>
        /// True when the caller was the knowledge tree. It picks the redirect target after "modify
        /// and return", and it is repeated in each URL so the choice survives the round trip.
        /// </summary>
        private bool mFromTree = false;

        // BaseUrl/Admin/Knowledge/ModifyMultiMedia.aspx?KnowledgeItem=...&FromTree=...

        private void Page_Load(object sender, System.EventArgs e)
        {
            RemoveCache();

            // The scripts must be added before PageFrameOpen, because the opening frame is written
            // to the response there and anything added afterwards is not in that output.
            PageFrameInitialization();
            PageFrameOpen();

            mKnowledgeItem = CommonHelper.ReplaceNullInt(GetQueryString("KnowledgeItem", "0"));
            mFromTree = CommonHelper.ReplaceNullBool(GetQueryString("FromTree", "false"));

            // A post from the rendered form carries ModifyMultiMedia as its page mode and runs the
            // update; every other mode, including none, renders the form.
            switch (Current.PageMode)
            {
                case PageModeEnum.ModifyMultiMedia: BusinessLogicModify(); break;
                case PageModeEnum.DefaultBrowserUI:
                default: UserInterFace(); break;
            }

            // This runs after either branch, so a lightbox set in a catch block is part of the
            // closing frame. After a successful redirect the request has already ended and this
            // line is not reached.
            PageFrameClose();
        }



        private void BusinessLogicModify()
        {
            MultiMediaModify aMultiMediaModify;

            // 解析浏览器提交的命令
            //
            try
            {
                // Execute runs before any button is checked, so the change is applied whichever
                // button was pressed. If neither button field holds a non-blank value, no redirect
                // happens and only the frames are written.
                aMultiMediaModify = new MultiMediaModify(UserName, BaseUrl, ThisContextPage, ClientImagesLogicalPath, RandomResourceLogicalPath, mKnowledgeItem);
                aMultiMediaModify.Execute();

                // "Modify" reopens the form in DefaultBrowserUI mode; for example, item 42 not
                // from the tree gives
                // "...&KnowledgeItem=42&RedirectBack=...&FromTree=False#UiBookmark". RedirectBack
                // is URL-encoded so that its own query string stays one value.
                if (CommonHelper.ReplaceNullString(Request.Form["submitModify"]).Trim().Length > 0)
                {
                    // 已经处于主体管理界面，本次提交“修改”按钮，则再次送本页

                    string aUrl = string.Format("{0}&KnowledgeItem={1}&RedirectBack={2}&FromTree={3}#UiBookmark",
                            CommonHelper.AttachMenuContextPageMode2Url("ModifyMultiMedia.aspx", ActivePageMenuName, PageModeEnum.DefaultBrowserUI), mKnowledgeItem,
                            Server.UrlEncode(aMultiMediaModify.RedirectBack), mFromTree.ToString());
                    aUrl = CommonHelper.AttachPrintFriendly2Url(aUrl, CurrentBase.PrintFriendly);
                    // Redirect with endResponse true ends the request by throwing
                    // ThreadAbortException; the empty catch below keeps that from being reported
                    // as a failure.
                    Response.Redirect(aUrl,true);
                }
                else if (CommonHelper.ReplaceNullString(Request.Form["submitModifyAndReturn"]).Trim().Length > 0)
                {
                    if (mFromTree)
                    {
                        // From the tree, the browser goes straight to the modify object's
                        // RedirectBack address with the print-friendly flag attached.
                        string aUrl = aMultiMediaModify.RedirectBack;
                        aUrl = CommonHelper.AttachPrintFriendly2Url(aUrl, CurrentBase.PrintFriendly);
                        Response.Redirect(aUrl, true);
                    }
                    else
                    {
                        // Otherwise the list reopens at this item's anchor; for example,
                        // RedirectBack "List.aspx?p=1" and item 42 give "List.aspx?p=1#Content42".
                        // This branch does not add the print-friendly flag.
                        string aUrl = string.Format("{0}#Content{1}", aMultiMediaModify.RedirectBack, aMultiMediaModify.KnowledgeItem);
                        Response.Redirect(aUrl, true);
                    }
                }
            }
            catch (System.Threading.ThreadAbortException) { }
            catch (Exception Ex)
            {
                // A failed update becomes a Warn lightbox showing the message and stack trace,
                // with a back link that goes two history entries back.
                ErrorReport anErrorReport = new ErrorReport(BaseUrl, ClientImagesLogicalPath, CommonHelper.GetResourceString("ModifyMultiMedia_ASPX_BusinessLogicModify_ErrorTitle", "修改多媒体内容条目"),
                    Ex.Message + Ex.StackTrace, CommonHelper.GetResourceString("ModifyKnowledge_ASPX_BusinessLogicModify_ErrorAction", "返回"), "javascript:history.go(-2);");
                PageClose.LightboxMessage = anErrorReport.Render();
                PageClose.LightboxOn = true;
                PageClose.LightboxType = LightboxTypeEnum.Warn;
            }

        }


        private void UserInterFace()
        {
            StringBuilder HTML;
            MultiMediaUI anMultiMediaUI;
            SubmitButton SubmitMultiMedia;
            string Url;
            string onSubmit;
            ErrorReport anErrorReport;


            try
            {
                HTML = new StringBuilder("");
                // RedirectBack from the query string and the menu are set on the UI object before
                // DataBind and Render are called.
                anMultiMediaUI = new MultiMediaUI(UserName, BaseUrl, ThisContextPage, this.ClientImagesLogicalPath, mKnowledgeItem);
                anMultiMediaUI.RedirectBack = GetQueryString("RedirectBack");
                anMultiMediaUI.Menu = Menu;
                anMultiMediaUI.DataBind();


                // The names submitModify and submitModifyAndReturn are the form fields
                // BusinessLogicModify tests, so renaming one here breaks the matching branch
                // there.
                SubmitMultiMedia = new SubmitButton(BaseUrl, new string[,] { { "submitModify", CommonHelper.GetResourceString("ModifyKnowledge_ASPX_UserInterFace_ButtonModifyCaption", "修改") }, 
                    { "submitModifyAndReturn", CommonHelper.GetResourceString("ModifyKnowledge_ASPX_UserInterFace_ButtonModifyAndReturnCaption", "修改并返回") } }, "width='100%' border='0' cellspacing='0' cellpadding='0'");

                // The form action targets this page in ModifyMultiMedia mode with the same item
                // and tree flag; for example, item 42 gives
                // "...&KnowledgeItem=42&FromTree=False#UiBookmark".
                Url = string.Format("{0}&KnowledgeItem={1}&FromTree={2}#UiBookmark",
                    CommonHelper.AttachPageMode2Url(ThisContextPage, PageModeEnum.ModifyMultiMedia), mKnowledgeItem.ToString(),mFromTree.ToString());
                Url = CommonHelper.AttachPrintFriendly2Url(Url, CurrentBase.PrintFriendly);
                onSubmit = "";

                // Multipart encoding lets the post carry file fields. The URL is HTML-escaped
                // because its & separators sit inside an attribute.
                HTML.AppendFormat("<form enctype='multipart/form-data' name='formModifyMultiMedia' id='formModifyMultiMedia' method='post' action='{0}' onsubmit='{1}'>\n",
                    CommonHelper.HtmlEscape(Url), onSubmit);
                HTML.Append(anMultiMediaUI.Render());
                HTML.Append(SubmitMultiMedia.Render());
                HTML.Append("</form>\n\n");
                HTML.Append("<br/>\n");

                // The whole form is written in one call, so a failure while building it leaves no
                // partial form in the output.
                Response.Write(HTML.ToString());
            }
            catch (Exception Ex)
            {
                // A failure while building the form shows as an Error lightbox with message and
                // stack trace, without a back link.
                anErrorReport = new ErrorReport(BaseUrl, ClientImagesLogicalPath, CommonHelper.GetResourceString("ModifyMultiMedia_ASPX_UserInterFace_ErrorTitle", "修改多媒体内容"),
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
            // InitializeComponent runs first so the Load handler and the NeedLogin and
            // NeedAdminEditor flags are set before the base OnInit runs.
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
