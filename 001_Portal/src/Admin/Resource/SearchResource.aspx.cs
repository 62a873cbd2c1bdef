/*
 * Reads display and search options from the query string and renders a resource search page,
 * either as a full admin page or inside a dialog. Page_Load fills the fields first, then registers
 * scripts and an optional knowledge template, writes the page opening, writes the dialog tab bar
 * if needed, and dispatches on Current.PageMode. Query modes run BusinessLogicQuery, which writes
 * search results and, optionally, the search form; every other mode writes only the empty form.
 * PageFrameClose runs last, so a lightbox error set by either branch is shown there.
 * InitializeComponent lifts the login requirement when the Token parameter matches the active menu
 * name.
 */
#region

using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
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
    /// SearchResource 的摘要说明。
    /// </summary>
    public class SearchResource : Template
    {
        #region 页面参数区

        /// <summary>
        /// Besides choosing the tab bar, this flag adds the tiny_mce popup script and is passed to
        /// both PageOpen.Render and PageClose.Render.
        /// </summary>
        private bool mDialogue = false;
        //是否处于对话框中
        private bool mLightboxView = true;
        //是否显示轻量级
        private bool mRenderInfo = true;
        //是否显示资源属性
        private bool mRenderDownload = true;
        /// <summary>
        /// The defaults for this flag and the two below are overwritten in Page_Load, and they only
        /// keep these values when the query value fails to convert.
        /// </summary>
        private bool mRenderEmbed = true;
        private bool mRenderSearchUI = true;
        /// <summary>
        /// Passed only to ResourceSearch.
        /// </summary>
        private bool mJumpToContent = false;
        /// <summary>
        /// When true, the dialog tab bar gets a fourth tab and the lightbox-mode checkbox, and
        /// every tab link carries this value.
        /// </summary>
        private bool mIncludeKnowledgeTreeInNavigationTab = false;

        /// <summary>
        /// Page_Load falls back to this same resource string when SR_Title is absent.
        /// </summary>
        private string mSR_Title = CommonHelper.GetResourceString("ResourceSearch_CS_Render_SearchResult", "搜索结果");
        /// <summary>
        /// An empty value means no knowledge template is registered; Page_Load resets the value to
        /// empty when IsTemplateNameInFolder rejects the name.
        /// </summary>
        private string mSR_KnowledgeTemplate = "";

        //知识展现模板逻辑位置
        private int mSR_Thumb_Width = CommonHelper.ReplaceNullInt(Regex.Match(CommonHelper.GetOption("ThumbnailWidth"), @"\d+", RegexOptions.IgnoreCase).Value, 100) + 20;

        //容器（缩略图+边框）宽度
        private int mSR_Thumb_Height = CommonHelper.ReplaceNullInt(Regex.Match(CommonHelper.GetOption("ThumbnailHeight"), @"\d+", RegexOptions.IgnoreCase).Value, 100) + 20;

        //容器（缩略图+边框）高度
        private int mSR_Thumb_Border_Width = 1; //缩略图四周边框大小，1或者2

        /// <summary>
        /// The query-string fallback in Page_Load uses the same literal, so this value and that
        /// fallback must be changed together.
        /// </summary>
        private string mSR_Thumb_Border_Color = "#e5e5e5";

        //边框颜色
        private string mSR_Thumb_Border_Color_Hover = "#808080"; //边框颜色（鼠标Hover的时候）

        /// <summary>
        /// This margin and the bottom margin are reparsed in Page_Load with a fallback of "30".
        /// </summary>
        private int mSR_Thumb_Margin_Right = 30;

        //缩略图容器之间右方间距
        private int mSR_Thumb_Margin_Bottom = 30;

        //缩略图容器之间下方间距
        private bool mSR_Show_Resource_Name = false; //是否显示资源名称

        /// <summary>
        /// Page_Load sets this flag, and the three flags around it, with a fallback of "true", so a
        /// request that omits the parameter shows the element despite this false initializer.
        /// </summary>
        private bool mSR_Show_Resource_Summary = false; //是否显示资源摘要

        /// <summary>
        /// Only meaningful together with the summary flag; ResourceSearch receives both.
        /// </summary>
        private bool mSR_Show_Resource_Summary_Over_Thumb = false; //是否鼠标Hover的时候覆盖显示资源摘要

        /// <summary>
        /// The tool flag and the tool font colours are passed to ResourceSearch as one set.
        /// </summary>
        private bool mSR_Show_Resource_Tool = false; //是否显示资源工具

        /// <summary>
        /// Read from options when the page object is built, and read again in Page_Load as the
        /// query-string fallback, so the result is the same option value unless the request
        /// overrides it.
        /// </summary>
        private string mSR_Resource_Name_Font_Color = CommonHelper.GetOption("GridNormalFontColor"); //资源名称字体颜色

        /// <summary>
        /// Same option key as the name colour, so by default the name and the summary share a
        /// colour.
        /// </summary>
        private string mSR_Resource_Summary_Font_Color = CommonHelper.GetOption("GridNormalFontColor"); //资源摘要字体颜色

        /// <summary>
        /// Paired with the hover colour below, which reads a separate option key.
        /// </summary>
        private string mSR_Resource_Tool_Font_Color = CommonHelper.GetOption("GridNormalFontColor"); //资源工具字体颜色

        /// <summary>
        /// Only the hover colour uses the GridNormalHoverFontColor option.
        /// </summary>
        private string mSR_Resource_Tool_Hover_Font_Color = CommonHelper.GetOption("GridNormalHoverFontColor");
        //资源工具字体鼠标停留颜色

        //搜索字符串
        private string mKeyword = "";

        //搜索类型:简单搜索,高级搜索,AND,OR
        private ResourceSearchTypeEnum mResourceSearchType = ResourceSearchTypeEnum.FileName;

        //是否在搜索结果前显示资源预览，只在简单搜索的时候有效
        private bool mShowPreview = false;

        //搜索指定目录
        private string mSearchDirectory = "";

        //是否搜索子目录
        private bool mIncludeSubdirectory = true;

        //资源排序字段：FileDate,FileName,FileSize
        private string mOrderBy = "FileDate";

        //资源排序方式（升序或者降序、DESC）
        private string mOrderByOrder = "DESC";

        //安全校验标示
        private string mToken = "";

        /// <summary>
        /// Zero is the fallback; this value reaches only the ResourceSearch built in keyword-search
        /// mode.
        /// </summary>
        private int mPageSize = 0;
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

            //获取页面参数
            mDialogue = CommonHelper.ReplaceNullBool(GetQueryString("Dialogue", "false").Trim());
            // Each try/catch keeps the field's initializer if converting the query value throws,
            // so one malformed flag does not stop the page.
            try
            {
                mLightboxView = CommonHelper.ReplaceNullBool(GetQueryString("LightboxView", "true"));
            }
            catch
            {
            }

            try
            {
                mRenderInfo = CommonHelper.ReplaceNullBool(GetQueryString("RenderInfo", "true"));
            }
            catch
            {
            }

            try
            {
                mRenderDownload = CommonHelper.ReplaceNullBool(GetQueryString("RenderDownload", "true"));
            }
            catch
            {
            }

            try
            {
                mRenderEmbed = CommonHelper.ReplaceNullBool(GetQueryString("RenderEmbed", "true"));
            }
            catch
            {
            }

            try
            {
                mRenderSearchUI = CommonHelper.ReplaceNullBool(GetQueryString("RenderSearchUI", "true"));
            }
            catch
            {
            }

            try
            {
                mJumpToContent = CommonHelper.ReplaceNullBool(GetQueryString("JumpToContent", "false"));
            }
            catch
            {
            }

            // This conversion is not wrapped in try/catch like the flags above.
            mIncludeKnowledgeTreeInNavigationTab =
                CommonHelper.ReplaceNullBool(GetQueryString("IncludeKnowledgeTreeInNavigationTab", "false").Trim());
            // A request can override the heading; otherwise the localized default is used.
            mSR_Title = GetQueryString("SR_Title", CommonHelper.GetResourceString("ResourceSearch_CS_Render_SearchResult", "搜索结果"));

            mSR_KnowledgeTemplate = GetQueryString("SR_KnowledgeTemplate");
            // Rejected names become empty, so PageFrameInitialization registers no template. For
            // example, "Cards/Item" is kept, while "../x" or "C:\x" is cleared.
            if (!IsTemplateNameInFolder(mSR_KnowledgeTemplate)) mSR_KnowledgeTemplate = "";
            try
            {
                // The fallback is the current field value. If the ThumbnailWidth option is
                // "120px", the regex keeps 120, and adding 20 gives 140; if the option has no
                // digits, ReplaceNullInt falls back to 100, giving 120.
                mSR_Thumb_Width = CommonHelper.ReplaceNullInt(GetQueryString("SR_Thumb_Width", mSR_Thumb_Width.ToString()));
            }
            catch
            {
            }
            try
            {
                mSR_Thumb_Height = CommonHelper.ReplaceNullInt(GetQueryString("SR_Thumb_Height", mSR_Thumb_Height.ToString()));
            }
            catch
            {
            }

            try
            {
                // Falls back to "1", the same value as the initializer.
                mSR_Thumb_Border_Width = CommonHelper.ReplaceNullInt(GetQueryString("SR_Thumb_Border_Width", "1"));
            }
            catch
            {
            }

            // The colours are passed through as given, with no conversion, so nothing here can
            // fail.
            mSR_Thumb_Border_Color = GetQueryString("SR_Thumb_Border_Color", "#e5e5e5");
            mSR_Thumb_Border_Color_Hover = GetQueryString("SR_Thumb_Border_Color_Hover", "#808080");

            try
            {
                mSR_Thumb_Margin_Right = CommonHelper.ReplaceNullInt(GetQueryString("SR_Thumb_Margin_Right", "30"));
            }
            catch
            {
            }

            try
            {
                mSR_Thumb_Margin_Bottom = CommonHelper.ReplaceNullInt(GetQueryString("SR_Thumb_Margin_Bottom", "30"));
            }
            catch
            {
            }

            // Not wrapped in try/catch. When absent, these four flags default to true.
            mSR_Show_Resource_Name = CommonHelper.ReplaceNullBool(GetQueryString("SR_Show_Resource_Name", "true"));
            mSR_Show_Resource_Summary = CommonHelper.ReplaceNullBool(GetQueryString("SR_Show_Resource_Summary", "true"));
            mSR_Show_Resource_Summary_Over_Thumb =
                CommonHelper.ReplaceNullBool(GetQueryString("SR_Show_Resource_Summary_Over_Thumb", "true"));
            mSR_Show_Resource_Tool = CommonHelper.ReplaceNullBool(GetQueryString("SR_Show_Resource_Tool", "true"));

            // Each fallback rereads the option, so a missing parameter gives the same colour as
            // the field initializer.
            mSR_Resource_Name_Font_Color = GetQueryString("SR_Resource_Name_Font_Color",
                                                          CommonHelper.GetOption("GridNormalFontColor"));
            mSR_Resource_Summary_Font_Color = GetQueryString("SR_Resource_Summary_Font_Color",
                                                             CommonHelper.GetOption("GridNormalFontColor"));
            mSR_Resource_Tool_Font_Color = GetQueryString("SR_Resource_Tool_Font_Color",
                                                          CommonHelper.GetOption("GridNormalFontColor"));
            mSR_Resource_Tool_Hover_Font_Color = GetQueryString("SR_Resource_Tool_Hover_Font_Color",
                                                                CommonHelper.GetOption("GridNormalHoverFontColor"));

            // An empty or blank keyword selects the browse branch in BusinessLogicQuery instead of
            // the search branch.
            mKeyword = GetQueryString("Keyword");

            try
            {
                // Enum.Parse is case-sensitive here. A missing or undefined name throws, the catch
                // swallows it, and FileName stays selected.
                mResourceSearchType = (ResourceSearchTypeEnum) Enum.Parse(typeof (ResourceSearchTypeEnum),
                                                                          GetQueryString("ResourceSearchType"));
            }
            catch
            {
            }

            mShowPreview = CommonHelper.ReplaceNullBool(GetQueryString("ShowPreview", "false"));
            mSearchDirectory = GetQueryString("SearchDirectory");

            mIncludeSubdirectory = CommonHelper.ReplaceNullBool(GetQueryString("IncludeSubdirectory", "true"));

            // Assigned from the single-argument GetQueryString even when the parameter is absent,
            // replacing the FileDate/DESC initializers with whatever that call returns.
            mOrderBy = GetQueryString("OrderBy");

            mOrderByOrder = GetQueryString("OrderByOrder");

            // Passed on to the search objects.
            mToken = GetQueryString("Token");

            try
            {
                // Falls back to 0; a non-numeric value throws and leaves the field at 0.
                mPageSize = CommonHelper.ReplaceNullInt(GetQueryString("PageSize", "0"));
            }
            catch
            {
            }


            //页面初始化
            PageFrameInitialization();

            //输出PageOpenPanzel对象的内容
            PageFrameOpen();

            // Written after PageFrameOpen and before the body, so in dialog mode the tab bar sits
            // above both the search form and the results. Tab 2 (search) is the active tab on this
            // page.
            if (mDialogue)
            {
                StringBuilder stringBuilder = new StringBuilder("");
                // The format string has no placeholders, so the extra "" argument is not used.
                stringBuilder.AppendFormat(@"<table class='TabContainer' cellspacing='0' cellpadding='0'><tr><td>", "");
                // Each tab link points to PickupResource.aspx with its own ActiveTab index and
                // carries the current culture name and the knowledge-tree flag, so switching tabs
                // keeps both.
                stringBuilder.AppendFormat(
                    @"<div class='InActiveTab'><a class='GridTitle' href='{0}Admin/Resource/PickupResource.aspx?Culture={1}&ActiveTab=0&IncludeKnowledgeTreeInNavigationTab={2}'>{3}</a></div>",
                    CommonHelper.HtmlEscape(BaseUrl), Thread.CurrentThread.CurrentCulture.Name,
                    mIncludeKnowledgeTreeInNavigationTab,
                    CommonHelper.GetResourceString("KnowledgeUI_CS_Render_CheckRandomResource", "随机资源"));

                stringBuilder.AppendFormat(
                    @"<div class='InActiveTab'><a class='GridTitle' href='{0}Admin/Resource/PickupResource.aspx?Culture={1}&ActiveTab=1&IncludeKnowledgeTreeInNavigationTab={2}'>{3}</a></div>",
                    CommonHelper.HtmlEscape(BaseUrl), Thread.CurrentThread.CurrentCulture.Name,
                    mIncludeKnowledgeTreeInNavigationTab,
                    CommonHelper.GetResourceString("KnowledgeUI_CS_Render_CheckResourceTree", "资源树"));

                stringBuilder.AppendFormat(
                    @"<div class='ActiveTab'><a class='GridTitle' href='{0}Admin/Resource/PickupResource.aspx?Culture={1}&ActiveTab=2&IncludeKnowledgeTreeInNavigationTab={2}'>{3}</a></div>",
                    CommonHelper.HtmlEscape(BaseUrl), Thread.CurrentThread.CurrentCulture.Name,
                    mIncludeKnowledgeTreeInNavigationTab,
                    CommonHelper.GetResourceString("KnowledgeUI_CS_Render_CheckResourceSearch", "资源搜索"));

                // The fourth tab and the lightbox checkbox appear only when the knowledge tree is
                // included.
                if (mIncludeKnowledgeTreeInNavigationTab)
                {
                    stringBuilder.AppendFormat(
                        @"<div class='InActiveTab'><a class='GridTitle' href='{0}Admin/Resource/PickupResource.aspx?Culture={1}&ActiveTab=3&IncludeKnowledgeTreeInNavigationTab={2}'>{3}</a></div>",
                        CommonHelper.HtmlEscape(BaseUrl), Thread.CurrentThread.CurrentCulture.Name,
                        mIncludeKnowledgeTreeInNavigationTab,
                        CommonHelper.GetResourceString("KnowledgeUI_CS_Render_CheckKnowledgeTree", "内容树"));


                    // The checkbox reflects the LightboxMode cookie, compared case-insensitively
                    // with "true". Clicking the box writes the cookie through CommonSetCookie with
                    // 365 as its last argument, so the state takes effect on later requests.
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

            // Both Query and BusinessLogicQuery run the search. Any other mode falls through to
            // the empty search form.
            switch (Current.PageMode)
            {
                    #region 业务逻辑层输出区

                case PageModeEnum.Query:
                case PageModeEnum.BusinessLogicQuery:
                    BusinessLogicQuery();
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
        private void BusinessLogicQuery()
        {
            // The lightbox starts switched off; only the catch below turns it on, to show an
            // error.
            try
            {
                //轻量级弹出窗口类型
                PageClose.LightboxType = LightboxTypeEnum.MessageBox;
                //关闭轻量级窗口弹出
                PageClose.LightboxOn = false;

                StringBuilder stringBuilder = new StringBuilder("");
                // With no keyword, ResourceSearch is built without the search parameters and left
                // to choose what to show by itself.
                if (mKeyword.Trim().Length == 0)
                {
                    //按照播放模式
                    ResourceSearch resourceSearch = new ResourceSearch(UserName, BaseUrl, ThisContextPage, ClientImagesLogicalPath, ResourceLogicalPath,
                                         mDialogue, mLightboxView, mRenderInfo,
                                         mRenderDownload, mRenderEmbed, mRenderSearchUI, mJumpToContent,
                                         mIncludeKnowledgeTreeInNavigationTab,
                                         mSR_Title, mSR_KnowledgeTemplate, mSR_Thumb_Width, mSR_Thumb_Height,
                                         mSR_Thumb_Border_Width, mSR_Thumb_Border_Color, mSR_Thumb_Border_Color_Hover,
                                         mSR_Thumb_Margin_Right, mSR_Thumb_Margin_Bottom, mSR_Show_Resource_Name,
                                         mSR_Show_Resource_Summary, mSR_Show_Resource_Summary_Over_Thumb,
                                         mSR_Show_Resource_Tool, mSR_Resource_Name_Font_Color,
                                         mSR_Resource_Summary_Font_Color, mSR_Resource_Tool_Font_Color,
                                         mSR_Resource_Tool_Hover_Font_Color);
                    // This branch sets Token through a property; the keyword branch passes mToken
                    // in the constructor instead.
                    resourceSearch.Token = mToken;
                    resourceSearch.Menu = Menu;
                    resourceSearch.PrintFriendly = CurrentBase.PrintFriendly;
                    resourceSearch.KnowledgeTemplateLogicalPath = KnowledgeTemplateLogicalPath;
                    // Execute runs before the form is built. The form is then filled from
                    // resourceSearch's own Keyword, SearchType and ordering properties rather than
                    // this page's query fields.
                    string stringResourceSearch = resourceSearch.Execute();
                    if (mRenderSearchUI)
                    {
                        SearchResourceUI searchResourceUI = new SearchResourceUI(UserName, BaseUrl, ThisContextPage,
                                                                                 ClientImagesLogicalPath,
                                                                                 ResourceLogicalPath,
                                                                                 RandomResourceLogicalPath,
                                                                                 mDialogue,
                                                                                 mIncludeKnowledgeTreeInNavigationTab,
                                                                                 resourceSearch.Keyword,
                                                                                 resourceSearch.ResourceSearchType,
                                                                                 resourceSearch.ShowPreview,
                                                                                 resourceSearch.SearchDirectory,
                                                                                 resourceSearch.IncludeSubdirectory,
                                                                                 resourceSearch.OrderBy,
                                                                                 resourceSearch.OrderByOrder,
                                                                                 resourceSearch.Token);
                        searchResourceUI.PrintFriendly = CurrentBase.PrintFriendly;
                        stringBuilder.Append(searchResourceUI.Render());
                    }
                    // The results are appended after the form in both branches, so the form always
                    // appears above the results.
                    stringBuilder.Append(stringResourceSearch);
                }
                else
                {
                    //按照搜索模式
                    if (mRenderSearchUI)
                    {
                        SearchResourceUI searchResourceUI = new SearchResourceUI(UserName, BaseUrl, ThisContextPage,
                                                                                 ClientImagesLogicalPath,
                                                                                 ResourceLogicalPath,
                                                                                 RandomResourceLogicalPath,
                                                                                 mDialogue,
                                                                                 mIncludeKnowledgeTreeInNavigationTab,
                                                                                 mKeyword, mResourceSearchType, mShowPreview,
                                                                                 mSearchDirectory, mIncludeSubdirectory,
                                                                                 mOrderBy, mOrderByOrder, mToken);
                        searchResourceUI.PrintFriendly = CurrentBase.PrintFriendly;
                        stringBuilder.Append(searchResourceUI.Render());
                    }
                    // This constructor also takes the search criteria, mPageSize and
                    // CurrentBase.CurrentPage, which drive the keyword search and its paging.
                    ResourceSearch resourceSearch = new ResourceSearch(UserName, BaseUrl, ThisContextPage, ClientImagesLogicalPath, ResourceLogicalPath,
                                         mDialogue, mLightboxView, mRenderInfo,
                                         mRenderDownload, mRenderEmbed, mRenderSearchUI, mJumpToContent,
                                         mIncludeKnowledgeTreeInNavigationTab,
                                         mSR_Title, mSR_KnowledgeTemplate, mSR_Thumb_Width, mSR_Thumb_Height,
                                         mSR_Thumb_Border_Width, mSR_Thumb_Border_Color, mSR_Thumb_Border_Color_Hover,
                                         mSR_Thumb_Margin_Right, mSR_Thumb_Margin_Bottom, mSR_Show_Resource_Name,
                                         mSR_Show_Resource_Summary, mSR_Show_Resource_Summary_Over_Thumb,
                                         mSR_Show_Resource_Tool, mSR_Resource_Name_Font_Color,
                                         mSR_Resource_Summary_Font_Color, mSR_Resource_Tool_Font_Color,
                                         mSR_Resource_Tool_Hover_Font_Color,
                                         mKeyword, mResourceSearchType, mShowPreview, mSearchDirectory,
                                         mIncludeSubdirectory,
                                         mOrderBy, mOrderByOrder, mToken, mPageSize, CurrentBase.CurrentPage);
                    resourceSearch.Menu = Menu;
                    resourceSearch.PrintFriendly = CurrentBase.PrintFriendly;
                    resourceSearch.KnowledgeTemplateLogicalPath = KnowledgeTemplateLogicalPath;
                    stringBuilder.Append(resourceSearch.Execute());
                }

                // The whole body is written in one call. If an exception is thrown earlier,
                // nothing from this method reaches the response.
                Response.Write(stringBuilder.ToString());
            }
            catch (ThreadAbortException)
            {
            }
            catch (Exception ex)
            {
                // The report offers a back link using history.go(-2). PageClose shows it as an
                // Enquiry lightbox when PageFrameClose runs after this method returns.
                ErrorReport errorReport = new ErrorReport(BaseUrl, ClientImagesLogicalPath,
                    CommonHelper.GetResourceString("SearchResource_ASPX_BusinessLogicQuery_ErrorTitle", "搜索资源"),
                    ex.Message, //错误信息
                    CommonHelper.GetResourceString("SearchResource_ASPX_BusinessLogicQuery_ErrorAction", "返回"), "javascript:history.go(-2);");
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
            try
            {
                //轻量级弹出窗口类型
                PageClose.LightboxType = LightboxTypeEnum.MessageBox;
                //关闭轻量级窗口弹出
                PageClose.LightboxOn = false;

                // This constructor takes no search criteria, so the form starts empty; only the
                // token is carried over.
                SearchResourceUI searchResourceUI = new SearchResourceUI(UserName, BaseUrl, ThisContextPage,
                                                                         ClientImagesLogicalPath, ResourceLogicalPath,
                                                                         RandomResourceLogicalPath, mDialogue,
                                                                         mIncludeKnowledgeTreeInNavigationTab);
                searchResourceUI.PrintFriendly = CurrentBase.PrintFriendly;
                searchResourceUI.Token = mToken;
                Response.Write(searchResourceUI.Render());
            }
            catch (Exception ex)
            {
                // Unlike the query error, this report appends the stack trace to the message and
                // has no action link.
                ErrorReport errorReport = new ErrorReport(BaseUrl, ClientImagesLogicalPath,
                    CommonHelper.GetResourceString("SearchResource_ASPX_UserInterFace_ErrorTitle", "搜索资源"),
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
            // The scripts are registered here and emitted by PageOpen.Render, so they must be
            // added before PageFrameOpen.
            PageOpen.JavaScripts.Add(new JavaScript(BaseUrl, "Admin/Resource/ResourceInputValidate.js"));
            PageOpen.JavaScripts.Add(new JavaScript(BaseUrl, "CheckBoxAutoCheck.js"));
            PageOpen.JavaScripts.Add(new JavaScript(BaseUrl, "ToggleLessMore.js"));
            PageOpen.JavaScripts.Add(new JavaScript(BaseUrl, "TreeNodeMouseEvent.js"));
            PageOpen.JavaScripts.Add(new JavaScript(BaseUrl, "Lightbox.js"));
            // The popup script is added only in dialog mode, with an extra true argument.
            if (mDialogue) PageOpen.JavaScripts.Add(new JavaScript(BaseUrl, "tiny_mce/tiny_mce_popup.js", true));
            //配置需要知识展现模板
            PageOpen.KnowledgeTemplates = new KnowledgeTemplates();
            // A new collection is assigned on every load; a template is added only when the
            // validated name is non-empty.
            if (mSR_KnowledgeTemplate.Trim().Length > 0) PageOpen.KnowledgeTemplates.Add(new KnowledgeTemplate(KnowledgeTemplateLogicalPath, mSR_KnowledgeTemplate));
        }

        private void PageFrameOpen()
        {
            // The dialog flag is passed through to the renderer.
            Response.Write(PageOpen.Render(mDialogue));
        }

        /// <summary>
        /// Accepts only relative names without parent-style segments. An empty or null name passes,
        /// because the caller treats it as "no template".
        /// </summary>
        private static bool IsTemplateNameInFolder(string name)
        {
            if (string.IsNullOrEmpty(name)) return true;
            try
            {
                // Rooted names such as "/x" or "C:\x" are rejected.
                if (Path.IsPathRooted(name)) return false;
            }
            catch (ArgumentException)
            {
                // IsPathRooted can throw ArgumentException on invalid path characters; such names
                // are rejected.
                return false;
            }
            // Both slash kinds are split, so "a\..\b" and "a/../b" are checked the same way.
            foreach (string segment in name.Split('/', '\\'))
            {
                string part = segment.Trim();
                // A segment made of two or more dots, such as ".." or "...", is rejected; a single
                // "." is allowed.
                if (part.Length > 1 && part.Trim('.').Length == 0) return false;
            }
            return true;
        }

        private void PageFrameClose()
        {
            // Renders the closing frame, including any lightbox message set by the body methods.
            Response.Write(PageClose.Render(mDialogue));
        }
        #endregion

        #region Web 窗体设计器生成的代码

        /// <summary>
        /// InitializeComponent runs before base.OnInit, so the Load handler and the
        /// NeedLogin/NeedAdmin/NeedAdminEditor flags are set before the base class initializes.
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
            if (CommonHelper.ActivePageMenuNameMatchToken(ActivePageMenuName, GetQueryString("Token"))) //安全Token与GET参数传递过来的是匹配的
            {
                NeedLogin = false;
                NeedAdmin = false;
                NeedAdminEditor = false;
            }
            else
            {
                NeedLogin = true;
                NeedAdmin = false;
                NeedAdminEditor = true;
            }
        }

        #endregion
    }
}
