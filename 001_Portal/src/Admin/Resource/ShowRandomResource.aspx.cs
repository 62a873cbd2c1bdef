/*
 * Shows, and lets editors save, the random-resource list for one directory, either as a full admin
 * page or as the first tab of a resource-picker dialog. Page_Load reads the directory, dialog,
 * knowledge-tree, edit-tool and height parameters, registers scripts, writes the page opening,
 * then dispatches on Current.PageMode. In BusinessLogicSave mode the submitted list is saved and
 * the browser is redirected back to this page; in every other mode the tab bar (dialog only) and
 * RandomResourceUI are written. InitializeComponent always requires a logged-in admin editor, with
 * no token exemption.
 */
#region

using System;
using System.Text;
using System.Threading;
using PortalComponent;
using PortalComponent.BL.Admin.Resource;
using PortalComponent.UI;
using PortalComponent.UI.Admin.Resource;
using PortalComponent.UI.Page;

#endregion

namespace Portal.Admin.Resource
{
    /// <summary>
    /// ShowRandomResource 的摘要说明。
    /// </summary>
    public class ShowRandomResource : Template
    {
        #region 页面参数区
        /// <summary>
        /// Trimmed in Page_Load and passed to RandomResourceUI. On save, the redirect takes the
        /// directory from RandomResourceSave instead.
        /// </summary>
        private string mDirectory = "";

        /// <summary>
        /// Selects the redirect form after saving, the tab bar, the popup script and the frame
        /// render mode.
        /// </summary>
        private bool mDialogue = false;
        //是否处于对话框中
        private bool mIncludeKnowledgeTreeInNavigationTab = false;
        /// <summary>
        /// Passed to RandomResourceUI and repeated in the dialog redirect URL.
        /// </summary>
        private bool mEditTool = true;
        /// <summary>
        /// Passed through as a string to RandomResourceUI and URL-encoded when it is put into the
        /// dialog redirect.
        /// </summary>
        private string mHeight = "100%";
        #endregion

        #region 页面载入函数
        /// <summary>
        /// 页面载入的时候完成两件事：
        /// 第一，实例化PageOpen和PageClose
        /// 第二，获取页面参数
        /// 介于两个事件之间的时候，每个文件都要执行以下两个步骤：
        /// 第一，实例化业务逻辑层或者UI层，对于增、删或者修改数据的请求实例化BL层，对数据的展现需要实例化UI层。
        /// 第二，通过Response.Write(相应对象.Execute())，输出页面执行结果
        /// 页面参数的传递存在Get和Post两种方式
        /// </summary>
        private void Page_Load(object sender, EventArgs e)
        {
            // Runs before any output is written.
            RemoveCache();

            // Has no try/catch; the value is kept as a string.
            mDirectory = GetQueryString("Directory").Trim();

            // Each try/catch keeps the field's initializer if the conversion throws.
            try
            {
                mDialogue = CommonHelper.ReplaceNullBool(GetQueryString("Dialogue", "false").Trim());
            }
            catch
            {
            }

            try
            {
                mIncludeKnowledgeTreeInNavigationTab =
                    CommonHelper.ReplaceNullBool(GetQueryString("IncludeKnowledgeTreeInNavigationTab", "false").Trim());
            }
            catch
            {
            }

            try
            {
                mEditTool = CommonHelper.ReplaceNullBool(GetQueryString("EditTool", "true").Trim());
            }
            catch
            {
            }

            // Trimmed, but not validated.
            mHeight = GetQueryString("Height", "100%").Trim();


            //页面初始化
            PageFrameInitialization();

            //输出PageOpenPanzel对象的内容
            PageFrameOpen();

            // Only BusinessLogicSave saves; every other mode, including unknown ones, shows the
            // list.
            switch (Current.PageMode)
            {
                    #region 业务逻辑层输出区
                case PageModeEnum.BusinessLogicSave:
                    BusinessLogicSave();
                    break;

                    #endregion
                case PageModeEnum.UserInterFace:
                default:
                    UserInterFace();
                    break;
            }


            //输出PageClosePanzel对象的内容
            PageFrameClose();
        }
        #endregion

        #region 页面主体区
        #region 业务逻辑层
        /// <summary>
        /// 业务逻辑层
        /// </summary>
        private void BusinessLogicSave()
        {
            // The save happens before the redirect, and Directory is read from the save object
            // after Execute.
            try
            {
                // 保存表单项
                RandomResourceSave randomResourceSave = new RandomResourceSave(UserName, RandomResourceLogicalPath);
                // Uses the current user name and RandomResourceLogicalPath.
                randomResourceSave.Execute();

                // The URL is built as "{0}&...", so it joins ThisContextPage as if that page
                // already carries a query string. #UiBookmark puts the browser back at the list.
                if (!mDialogue)
                {
                    //重定向到某个页面
                    string redirectUrl = string.Format("{0}&Directory={1}#UiBookmark", ThisContextPage,
                                                       Server.UrlEncode(randomResourceSave.Directory));
                    redirectUrl = CommonHelper.AttachPrintFriendly2Url(redirectUrl, CurrentBase.PrintFriendly);
                    // Redirect with true ends the request by throwing ThreadAbortException; the
                    // empty catch below keeps that from being reported as an error.
                    Response.Redirect(redirectUrl, true);
                }
                else
                {
                    // Carries all dialog parameters so the reloaded page stays in dialog mode with
                    // the same tab options. The bools are formatted as "True" or "False".
                    string url = string.Format("{0}&Directory={1}&Dialogue={2}&IncludeKnowledgeTreeInNavigationTab={3}&EditTool={4}&Height={5}", ThisContextPage,
                                               Server.UrlEncode(randomResourceSave.Directory), mDialogue,
                                               mIncludeKnowledgeTreeInNavigationTab, mEditTool,
                                               Server.UrlEncode(mHeight));
                    url = CommonHelper.AttachPrintFriendly2Url(url, CurrentBase.PrintFriendly);
                    Response.Redirect(url, true);
                }
            }
            catch (ThreadAbortException)
            {
            }
            catch (Exception ex)
            {
                // The report offers a back link using history.go(-2) and is shown as an Enquiry
                // lightbox by PageFrameClose.
                ErrorReport errorReport = new ErrorReport(BaseUrl, ClientImagesLogicalPath,
                                                          CommonHelper.GetResourceString("ShowRandomResource_ASPX_BusinessLogicSave_ErrorTitle", "保存随机资源条目"),
                                                          ex.Message, //错误信息
                                                          CommonHelper.GetResourceString("ShowRandomResource_ASPX_BusinessLogicSave_ErrorAction", "返回"),
                                                          "javascript:history.go(-2);");
                PageClose.LightboxMessage = errorReport.Render();
                PageClose.LightboxOn = true;
                PageClose.LightboxType = LightboxTypeEnum.Enquiry;
            }
        }
        #endregion

        #region 用户界面层
        /// <summary>
        /// 用户界面层
        /// </summary>
        private void UserInterFace()
        {
            // The lightbox starts off by default in PageClose, and only the catch below sets it.
            try
            {
                //试图模式下直接输出Dialogue导航条
                if (mDialogue)
                {
                    // Because the tab bar is built inside UserInterFace, save requests never write
                    // it. Tab 0 (random resource) is the active tab here.
                    StringBuilder stringBuilder = new StringBuilder("");
                    stringBuilder.AppendFormat(@"<table class='TabContainer' cellspacing='0' cellpadding='0'><tr><td>", "");
                    // Each link carries the culture name and the knowledge-tree flag so the picker
                    // keeps both when the user switches tabs.
                    stringBuilder.AppendFormat(
                        "<div class='ActiveTab'><a class='GridTitle' href='{0}Admin/Resource/PickupResource.aspx?Culture={1}&ActiveTab=0&IncludeKnowledgeTreeInNavigationTab={2}'>{3}</a></div>",
                        CommonHelper.HtmlEscape(BaseUrl), Thread.CurrentThread.CurrentCulture.Name,
                        mIncludeKnowledgeTreeInNavigationTab, CommonHelper.GetResourceString("KnowledgeUI_CS_Render_CheckRandomResource", "随机资源"));

                    stringBuilder.AppendFormat(
                        "<div class='InActiveTab'><a class='GridTitle' href='{0}Admin/Resource/PickupResource.aspx?Culture={1}&ActiveTab=1&IncludeKnowledgeTreeInNavigationTab={2}'>{3}</a></div>",
                        CommonHelper.HtmlEscape(BaseUrl), Thread.CurrentThread.CurrentCulture.Name,
                        mIncludeKnowledgeTreeInNavigationTab, CommonHelper.GetResourceString("KnowledgeUI_CS_Render_CheckResourceTree", "资源树"));

                    stringBuilder.AppendFormat(
                        "<div class='InActiveTab'><a class='GridTitle' href='{0}Admin/Resource/PickupResource.aspx?Culture={1}&ActiveTab=2&IncludeKnowledgeTreeInNavigationTab={2}'>{3}</a></div>",
                        CommonHelper.HtmlEscape(BaseUrl), Thread.CurrentThread.CurrentCulture.Name,
                        mIncludeKnowledgeTreeInNavigationTab, CommonHelper.GetResourceString("KnowledgeUI_CS_Render_CheckResourceSearch", "资源搜索"));

                    // The knowledge tab and the lightbox checkbox appear only when the knowledge
                    // tree is included.
                    if (mIncludeKnowledgeTreeInNavigationTab)
                    {
                        stringBuilder.AppendFormat(
                            "<div class='InActiveTab'><a class='GridTitle' href='{0}Admin/Resource/PickupResource.aspx?Culture={1}&ActiveTab=3&IncludeKnowledgeTreeInNavigationTab={2}'>{3}</a></div>",
                            CommonHelper.HtmlEscape(BaseUrl), Thread.CurrentThread.CurrentCulture.Name,
                            mIncludeKnowledgeTreeInNavigationTab, CommonHelper.GetResourceString("KnowledgeUI_CS_Render_CheckKnowledgeTree", "内容树"));

                        // The checkbox is checked when the LightboxMode cookie equals "true",
                        // compared case-insensitively; clicking it rewrites the cookie through
                        // CommonSetCookie.
                        string checkLightboxMode = GetCookie("LightboxMode", "false");
                        string checkLightboxMode_Selected = "";
                        if (checkLightboxMode.Trim().ToLower() == "true") checkLightboxMode_Selected = "checked";
                        stringBuilder.AppendFormat(
                            "<div style='float:right;margin-top:13px;'><input class='radio' type='checkbox' id='checkLightboxMode' name='checkLightboxMode' onclick='javascript:CommonSetCookie(\"LightboxMode\",this.checked,365);' {0} />&nbsp;<span style='position:relative;top:3px;'>{1}</span></div>\n",
                            checkLightboxMode_Selected,
                            CommonHelper.GetResourceString("KnowledgeUI_CS_Render_CheckLightboxMode", "灯箱模式"));
                    }


                    stringBuilder.Append("</td></tr></table>\n");

                    Response.Write(stringBuilder.ToString());
                }


                // The parsed fields are passed straight to RandomResourceUI; this page does no
                // further processing on them.
                RandomResourceUI randomResourceUI = new RandomResourceUI(UserName, BaseUrl, ThisContextPage, ClientImagesLogicalPath,
                                             RandomResourceLogicalPath, mDirectory, mDialogue, mIncludeKnowledgeTreeInNavigationTab,
                                             mEditTool, mHeight);
                randomResourceUI.PrintFriendly = CurrentBase.PrintFriendly;
                Response.Write(randomResourceUI.Render());
            }
            catch (Exception ex)
            {
                // The stack trace is appended to the message, and no back link is given.
                ErrorReport errorReport = new ErrorReport(BaseUrl, ClientImagesLogicalPath,
                    CommonHelper.GetResourceString("ShowRandomResource_ASPX_UserInterFace_ErrorTitle", "随机资源"),
                    ex.Message + ex.StackTrace);
                PageClose.LightboxMessage = errorReport.Render();
                PageClose.LightboxOn = true;
                PageClose.LightboxType = LightboxTypeEnum.Enquiry;
            }
        }

        #endregion
        #endregion

        #region 页面框架区
        /// <summary>
        /// 页面框架初始化
        /// </summary>
        private void PageFrameInitialization()
        {
            //配置基本的操作脚本
            PageOpen.JavaScripts.Add(new JavaScript(BaseUrl, "InputValidate.js"));
            // Registered before PageFrameOpen so PageOpen.Render emits them.
            PageOpen.JavaScripts.Add(new JavaScript(BaseUrl, "Lightbox.js"));
            // The popup script is added only in dialog mode.
            if (mDialogue) PageOpen.JavaScripts.Add(new JavaScript(BaseUrl, "tiny_mce/tiny_mce_popup.js", true));
        }
        private void PageFrameOpen()
        {
            // The dialog flag is passed through to the renderer.
            Response.Write(PageOpen.Render(mDialogue));
        }

        private void PageFrameClose()
        {
            // Renders the closing frame, including any error lightbox set by the body methods.
            Response.Write(PageClose.Render(mDialogue));
        }
        #endregion

        #region Web 窗体设计器生成的代码
        /// <summary>
        /// InitializeComponent runs before base.OnInit, so the Load handler and the access flags
        /// are in place before the base class initializes.
        /// </summary>
        override protected void OnInit(EventArgs e)
        {
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            Load += new EventHandler(Page_Load);
            NeedLogin = true;
            NeedAdmin = false;
            NeedAdminEditor = true;
        }
        #endregion
    }
}
