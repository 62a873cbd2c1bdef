/*
 * Builds the HTML for a forum topic's edit form and its search form, and turns the matching posted
 * form or query string back into stored-procedure parameters. Render writes the edit table for
 * Input, Modify and SaveAs, or a collapsible search table for Query.
 * BuildStoredProcedureParameterValues reads the posted fields for the same mode, copies the
 * results into the instance fields and returns them as a PortalHashTable. In Modify mode, DataBind
 * should run before Render so the title, content and attachment name come from the TopicSelect
 * procedure. The search branches also build QueryPersistString, whose keys are the ones the Paging
 * and OrderBy branch reads back from the query string, so the filters carry over to later
 * requests.
 */
using System;
using System.Web;
using System.Text;
using System.Threading;
using System.IO;
using PortalComponent.BL.DataAccess;
using PortalComponent.UI.PortalInput;
using PortalComponent.UI.PortalDataPresentation;

namespace PortalComponent.UI.Community.Forum
{
    /// <summary>
    /// 论坛主题信息类。
    /// </summary>
    public class TopicUI:PortalComponentBase
    {

        #region 属性

        /// <summary>
        /// 为了复用客户端资源附件逻辑，设置临时客户端资源虚拟路径，在论坛主题附件创建处赋值。
        /// </summary>
        public string ClientImagesLogicalPath
        {
            // Render uses this value as the prefix of the less/more toggle icon URLs in Query
            // mode, and passes it to CommonHelper.RenderResource when it previews an existing
            // attachment in Modify mode.
            get { return this.mClientImagesLogicalPath; }
            set { this.mClientImagesLogicalPath = value; }
        }


        /// <summary>
        /// 主题编号
        /// </summary>
        public int TopicID
        {
            // Only DataBind reads this, as the TopicID parameter of TopicSelect; neither Render
            // nor BuildStoredProcedureParameterValues uses it.
            get { return this.mTopicID; }
            set { this.mTopicID = value; }
        }

        /// <summary>
        /// 论坛编号
        /// </summary>
        public int ForumID
        {
            // TopicStatusSelectRender filters the customization view by this value, and each
            // non-default branch of BuildStoredProcedureParameterValues sends it as ForumID.
            // Paging and OrderBy overwrite it from the query string.
            get { return this.mForumID; }
            set { this.mForumID = value; }
        }

        /// <summary>
        /// 主题标题
        /// </summary>
        public string Title
        {
            // DataBind fills this from TopicSelect, and the edit branches of
            // BuildStoredProcedureParameterValues overwrite it with the cleaned posted title.
            // Render places it in the Title text box, so Modify shows the stored title.
            get { return this.mTitle; }
            set { this.mTitle = value; }
        }

        /// <summary>
        /// 主题内容
        /// </summary>
        public string Content
        {
            // Render passes this through CommonHelper.TinyCodeEscape before it goes into the
            // editor textarea. DataBind loads it after JavascriptUnClean, and the edit branch
            // stores it after JavascriptClean and TinyMceClean.
            get { return this.mContent; }
            set { this.mContent = value; }
        }

        /// <summary>
        /// 附件名称
        /// </summary>
        public string AttachmentName
        {
            // Holds a virtual path, not a disk path: Render maps it with Server.MapPath and shows
            // the existing-attachment block only when that file exists. The edit branch replaces
            // it with a new community-path name, the posted hidden value, or an empty string.
            get { return this.mAttachmentName; }
            set { this.mAttachmentName = value; }
        }

        /// <summary>
        /// 指示是否删除已经存在的附件
        /// </summary>
        public bool DeleteAttachment = false;

        /// <summary>
        /// 社区附件虚拟路径
        /// </summary>
        public string CommunityAttachmentLogicalPath = "";

        /// <summary>
        /// 附件
        /// </summary>
        public HttpPostedFile Attachment
        {
            // The edit branch sets this to the first posted file only when that file has content
            // and a file name, and to null otherwise. No method in this class writes the file
            // anywhere.
            get { return this.mAttachment; }
            set { this.mAttachment = value; }
        }

        /// <summary>
        /// 是否等比率改变图像尺寸
        /// </summary>
        public bool AutoScale
        {
            // Holds the state of the checkAutoScale box after an edit-mode build.
            get { return this.mAutoScale; }
            set { this.mAutoScale = value; }
        }

        /// <summary>
        /// 关键字查询文本
        /// </summary>
        public string Keyword
        {
            // Search text. Query mode sets it to null when the keyword box is unchecked, and every
            // search branch URL-encodes it into QueryPersistString.
            get { return this.mKeyword; }
            set { this.mKeyword = value; }
        }

        /// <summary>
        /// 关键字是否包含查询类型：1（Title Only) 2（Both Title And Content）
        /// </summary>
        public int KeywordFlag
        {
            get { return this.mKeywordFlag; }
            set { this.mKeywordFlag = value; }
        }

        /// <summary>
        /// 用户名查询文本
        /// </summary>
        public string UserName
        {
            // This search filter is separate from base.UserName. The constructors set
            // base.UserName, and DataBind sends that value as the User parameter.
            get { return this.mUserName; }
            set { this.mUserName = value; }
        }

        /// <summary>
        /// 用户名查询类型：1（Start）2（Exclu）3（Include）4（End）。
        /// </summary>
        public int UserFlag
        {
            get { return this.mUserFlag; }
            set { this.mUserFlag = value; }
        }

        /// <summary>
        /// 发表时间查询开始日期
        /// </summary>
        public DateTime PostTimeFrom
        {
            // After a search build this holds the lower bound. It comes from the posted date
            // parts, or from the DateTimeMinValueForSQL option when its box is unchecked, and is
            // then passed through CommonHelper.Resort together with PostTimeTo.
            get { return this.mPostTimeFrom; }
            set { this.mPostTimeFrom = value; }
        }

        /// <summary>
        /// 发表时间查询结束日期
        /// </summary>
        public DateTime PostTimeTo
        {
            get { return this.mPostTimeTo; }
            set { this.mPostTimeTo = value; }
        }

        /// <summary>
        /// 主题状态查询类型：-1（ALL）	0（NONE）	1（Empty）	2（Solid） 3（Hot）	4（Elite） 5（Taboo）	6（Sticky）
        /// </summary>
        public int TopicStatus
        {
            // Query mode stores the selected status, or 0 when its box is unchecked; TaskList
            // stores -1. The status select offers the values 1 to 6 and 0.
            get { return this.mTopicStatus; }
            set { this.mTopicStatus = value; }
        }

        /// <summary>
        /// 查询字符串
        /// </summary>
        public string QueryPersistString
        {
            // Read-only. Only the Query, TaskList, Paging and OrderBy branches of
            // BuildStoredProcedureParameterValues assign it, so it stays empty after an edit-mode
            // build.
            get { return this.mQueryPersistString; }
        }

        #endregion

        #region 构造函数

        /// <summary>
        /// 默认构造函数。
        /// </summary>
        public TopicUI()
        {
        }

        /// <summary>
        /// 带论坛编号的构造函数。
        /// </summary>
        /// <param name="pForumID">论坛编号</param>
        public TopicUI(int pForumID)
        {
            // Both longer constructors chain through here, so the forum id is set before the user
            // and path values.
            this.mForumID = pForumID;
        }

        /// <summary>
        /// 带用户名，基站路径，客户端资源虚拟路径，论坛编号的构造函数。
        /// </summary>
        /// <param name="pUserName">用户名</param>
        /// <param name="pBaseUrl">基站路径</param>
        /// <param name="pClientImagesLogicalPath">客户端资源虚拟路径</param>
        /// <param name="pForumID">论坛编号</param>
        public TopicUI(string pUserName,string pBaseUrl,string pClientImagesLogicalPath,int pForumID):this(pForumID)
        {
            // Sets the base class's UserName, not this class's search filter of the same name.
            // DataBind later sends this value to TopicSelect as User.
            base.UserName = pUserName;
            this.BaseUrl = pBaseUrl;
            this.mClientImagesLogicalPath = pClientImagesLogicalPath;
        }

        /// <summary>
        /// 带用户名，基站路径，客户端资源虚拟路径，论坛编号，主题编号的构造函数。
        /// </summary>
        /// <param name="pUserName">用户名</param>
        /// <param name="pBaseUrl">基站路径</param>
        /// <param name="pClientImagesLogicalPath">客户端资源虚拟路径</param>
        /// <param name="pForumID">论坛编号</param>
        /// <param name="pTopicID">主题编号</param>
        public TopicUI(string pUserName,string pBaseUrl,string pClientImagesLogicalPath,int pForumID, int pTopicID):this(pUserName,pBaseUrl,pClientImagesLogicalPath,pForumID)
        {
            // Must be set before DataBind, which selects the topic by this id.
            this.mTopicID = pTopicID;
        }

        #endregion

        #region 方法

        /// <summary>
        /// 根据页面mode类型渲染主题界面
        /// </summary>
        /// <param name="pPageMode">页面mode类型：Input、Modify、SaveAs、Query</param>
        /// <returns>渲染的界面代码</returns>
        public string Render(PageModeEnum pPageMode)
        {
            string _HtmlString = "";


            StringBuilder _MessageBuilder = new StringBuilder("");

            try
            {
                // Every mode writes this UiBookmark anchor, including modes the switch ignores, so
                // the page always has that target.
                _MessageBuilder.Append("<a name='UiBookmark' id='UiBookmark'></a>");
                switch (pPageMode)
                {

                    case PageModeEnum.Input:
                    case PageModeEnum.Modify:
                    case PageModeEnum.SaveAs:
                        // One PortalInput is reused for all rows. For each row the elements are
                        // added first, and then Render writes them between that row's tr tags.
                        PortalInput.PortalInput _TopicInput = new PortalInput.PortalInput();

                        //Header
                        PortalRoundCornerGrid _DialogHeader = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridHeader, CommonHelper.GetResourceString("TopicUI_CS_Header", "主题"));
                        _MessageBuilder.Append(_DialogHeader.Render());

                        //Rendering
                        _MessageBuilder.AppendFormat("<table id='Topic' {0}>\n", "width='100%' border='0' cellspacing='0' cellpadding='8'");

                        _MessageBuilder.Append("<tr>\n");
                        // Title row: a caption cell at 1% width next to a full-width text box
                        // prefilled with mTitle.
                        _TopicInput.AddCaption(new PortalInput.PortalCaption(CommonHelper.GetResourceString("TopicUI_CS_Title", "标题"), new PortalInput.PortalTableElement("GridNormal", "1%", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
                        _TopicInput.AddTextBox(new PortalInput.PortalTextBox("Title", "GridNormalTextBox", "100%", new PortalInput.PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), this.mTitle));
                        _MessageBuilder.Append(_TopicInput.Render());
                        _MessageBuilder.Append("</tr>\n");


                        _MessageBuilder.Append("<tr>\n");
                        _TopicInput.AddCaption(new PortalInput.PortalCaption(CommonHelper.GetResourceString("TopicUI_CS_Content", "内容"), new PortalInput.PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
                        // The textarea gets class TinyMce, 20 rows and 100 columns. Its text is
                        // escaped with TinyCodeEscape and its title attribute with HtmlEscape. The
                        // editor scripts below attach to textContent, the same name
                        // BuildStoredProcedureParameterValues reads from the form.
                        _TopicInput.AddTextArea(new PortalInput.PortalTextArea("Content", "TinyMce", "100%", 20, 100, "", string.Format("title='{0}'", CommonHelper.HtmlEscape(CommonHelper.GetResourceString("TopicUI_CS_Content", "内容"))), new PortalInput.PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), CommonHelper.TinyCodeEscape(this.mContent)));
                        _MessageBuilder.Append(_TopicInput.Render());
                        _MessageBuilder.Append("</tr>\n");

                        //DealAttachmentBox
                        StringBuilder _DealAttachmentBoxBuilder = new StringBuilder("");
                        // The existing-attachment block appears only in Modify mode, and only if
                        // mAttachmentName maps to a file on disk, so DataBind must have loaded the
                        // name first. Input and SaveAs never write it, so their posts carry no
                        // hiddenAttachmentName.
                        if (pPageMode == PageModeEnum.Modify && File.Exists(HttpContext.Current.Server.MapPath(this.mAttachmentName)))
                        {
                            _DealAttachmentBoxBuilder.Append("<br/><br/>");
                            _DealAttachmentBoxBuilder.Append(CommonHelper.RenderResource(this.mClientImagesLogicalPath, this.mAttachmentName, true, true, true, false));
                            _DealAttachmentBoxBuilder.Append("<br/>");
                            _DealAttachmentBoxBuilder.Append("<span style='position:relative;left:-3px;top:1px;'>");
                            // When this box posts as on, the edit branch drops both the stored
                            // attachment and any file uploaded in the same post, and sets
                            // DeleteAttachment.
                            _DealAttachmentBoxBuilder.Append("<input type='checkbox' name='checkDeleteAttachment' id='checkDeleteAttachment' />");
                            _DealAttachmentBoxBuilder.Append("</span>");
                            _DealAttachmentBoxBuilder.Append("&nbsp;");
                            _DealAttachmentBoxBuilder.Append(CommonHelper.GetResourceString("TopicUI_CS_DeleteAttachment", "删除该附件"));

                            // The current name is echoed in a hidden field so a Modify post
                            // without a new upload can keep it. The edit branch accepts it back
                            // only if IsCommunityAttachmentName matches it.
                            _DealAttachmentBoxBuilder.AppendFormat("<input type='hidden' name='hiddenAttachmentName' id='hiddenAttachmentName' value='{0}' />", CommonHelper.HtmlEscape(this.mAttachmentName));
                        }

                        _MessageBuilder.Append("<tr>\n");
                        _TopicInput.AddCaption(new PortalInput.PortalCaption(CommonHelper.GetResourceString("TopicUI_CS_Attachment", "附件"), new PortalInput.PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "L")));
                        // The file input and the optional existing-attachment block share one
                        // right-hand cell. The edit branch reads only the first posted file.
                        _TopicInput.AddMisc(string.Format("<td class='GridNormal' {0}><input class='GridNormalFile' type='file' name='fileAttachment' id='fileAttachment' />{1}</td>\n", CommonHelper.TableCellBorderWidthStyle("R"), _DealAttachmentBoxBuilder.ToString()));
                        _MessageBuilder.Append(_TopicInput.Render());
                        _MessageBuilder.Append("</tr>\n");


                        _MessageBuilder.Append("<tr>\n");
                        // The auto-scale box is always rendered checked, so AutoScale becomes
                        // false only if the user clears it before posting.
                        _TopicInput.AddMisc(string.Format("<td class='GridNormal' {0} colspan='2'><input type='checkbox' id='checkAutoScale' name='checkAutoScale' class='radio' checked />{1}</td>\n", CommonHelper.TableCellBorderWidthStyle("BLR"), CommonHelper.GetResourceString("RandomResourceUI_CS_Render_AutoScale", "图片缩至安全宽度")));
                        _MessageBuilder.Append(_TopicInput.Render());
                        _MessageBuilder.Append("</tr>\n");



                        _MessageBuilder.Append("</table>\n");

                        //Footer
                        PortalRoundCornerGrid _DialogFooter = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridFooter, CommonHelper.GetResourceString("TopicUI_CS_Description", "描述"));
                        _MessageBuilder.Append(_DialogFooter.Render());


                        // The option is trimmed and compared with 2. If it matches, TinyMCE is
                        // attached to textContent; any other value, including blank, creates the
                        // baidu editor on the same element.
                        if ((CommonHelper.GetOption("HtmlEditSolution").Trim()) == "2")
                        {
                            _MessageBuilder.Append("<script type='text/javascript'>\t\t\t\t\t\t\t\t\t\t\n");
                            _MessageBuilder.Append("<!-- <![CDATA[\t\t\t\t\t\t\t\t\t\t\t\t\t\t\n");
                            _MessageBuilder.Append("tinyMCE.execCommand(\"mceAddControl\",false,\"textContent\");\t\t\n");
                            _MessageBuilder.Append("// ]]> -->\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\n");
                            _MessageBuilder.Append("</script>\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\n\n");
                        }
                        else
                        {
                            _MessageBuilder.Append("<script type='text/javascript'>\t\t\t\t\t\t\t\t\t\t\n");
                            _MessageBuilder.Append("<!-- <![CDATA[\t\t\t\t\t\t\t\t\t\t\t\t\t\t\n");
                            _MessageBuilder.Append("var ContentEditor = new baidu.editor.ui.Editor();\t\t\t\t\t\n");
                            _MessageBuilder.Append("ContentEditor.render(\"textContent\");\t\t\t\t\t\t\t\t\n");
                            _MessageBuilder.Append("// ]]> -->\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\n");
                            _MessageBuilder.Append("</script>\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\n\n");
                        }

                        break;

                    // Query mode splits the criteria into two parts: a keyword table that is
                    // always visible, and a hidden divTopicMore block holding the user, date and
                    // status filters.
                    case PageModeEnum.Query:
                        PortalInput.PortalInput _TopicQuery = new PortalInput.PortalInput();

                        //Header
                        PortalRoundCornerGrid _DialogBodyHeader = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridHeaderCap, "");
                        _MessageBuilder.Append(_DialogBodyHeader.Render());

                        //Rendering
                        _MessageBuilder.AppendFormat("<table id='tableTopicLess' {0}>\n", "width='100%' border='0' cellspacing='0' cellpadding='8'");
                        _MessageBuilder.Append("<tr>\n");
                        _MessageBuilder.AppendFormat("<td class='GridTitleRight' colspan='4' {0}>\n", CommonHelper.TableCellBorderWidthStyle("BLR"));

                        // imgTopicLess starts hidden and imgTopicMore visible. Each icon's onclick
                        // passes itself, the other icon, divTopicMore and the display value block
                        // to ToggleLessMore, so the icons swap as the extra criteria are shown or
                        // hidden.
                        _MessageBuilder.AppendFormat("<img id='imgTopicLess' alt='{0}' title='{0}' style='display:none;cursor:pointer;' src='{1}{2}' onclick='javascript:ToggleLessMore(document.getElementById(\"imgTopicLess\"),document.getElementById(\"imgTopicMore\"),document.getElementById(\"divTopicMore\"),\"block\");' />\n", CommonHelper.GetResourceString("TopicUI_CS_BriefQueryCriteria", "基本查询条件"), CommonHelper.HtmlEscape(this.mClientImagesLogicalPath), CommonHelper.HtmlEscape(CommonHelper.SystemElementLessIconNaming(GridTypeEnum.GridTitle)));
                        _MessageBuilder.AppendFormat("<img id='imgTopicMore' alt='{0}' title='{0}' style='display:inline;cursor:pointer;' src='{1}{2}' onclick='javascript:ToggleLessMore(document.getElementById(\"imgTopicMore\"),document.getElementById(\"imgTopicLess\"),document.getElementById(\"divTopicMore\"),\"block\");' />\n", CommonHelper.GetResourceString("TopicUI_CS_MoreQueryCriteria", "更多查询条件"), CommonHelper.HtmlEscape(this.mClientImagesLogicalPath), CommonHelper.HtmlEscape(CommonHelper.SystemElementMoreIconNaming(GridTypeEnum.GridTitle)));
                        _MessageBuilder.Append("</td>\n");
                        _MessageBuilder.Append("</tr>\n");

                        _MessageBuilder.Append("<tr>\n");
                        // Each criterion row starts with its own checkbox.
                        // BuildStoredProcedureParameterValues ignores a row's values unless that
                        // row's box posts as on.
                        _TopicQuery.AddCheckBox(new PortalInput.PortalCheckBox("Keyword", "", new PortalInput.PortalTableElement("GridNormal", "1%", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
                        _TopicQuery.AddCaption(new PortalInput.PortalCaption(CommonHelper.GetResourceString("TopicUI_CS_Keyword", "关键词"), new PortalInput.PortalTableElement("GridNormal", "1%", TalnodorCellOpenCloseEnum.CellOpenAndClose, "B")));
                        _TopicQuery.AddTextBox(new PortalInput.PortalTextBox("Keyword", "GridNormalTextBox", "100%", new PortalInput.PortalTableElement("GridNormal", "60%", TalnodorCellOpenCloseEnum.CellOpenAndClose, "B")));

                        // For the zh-cn culture, compared trimmed and lowercased, the select shows
                        // the NameC column; for any other culture it shows Name. In both cases the
                        // option values come from ID.
                        if (Thread.CurrentThread.CurrentCulture.Name.Trim().ToLower() == "zh-cn")
                            _TopicQuery.AddSelectBox(new PortalInput.PortalSelectBox("KeywordFlag", "100%", true, new PortalInput.PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), new PopulateSelectBox("KeywordFlag", "NameC", "ID")));
                        else
                            _TopicQuery.AddSelectBox(new PortalInput.PortalSelectBox("KeywordFlag", "100%", true, new PortalInput.PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), new PopulateSelectBox("KeywordFlag", "Name", "ID")));

                        _MessageBuilder.Append(_TopicQuery.Render());
                        _MessageBuilder.Append("</tr>\n");

                        _MessageBuilder.Append("</table>\n\n");

                        _MessageBuilder.Append("<div id='divTopicMore' style='display:none'>\n");
                        _MessageBuilder.AppendFormat("<table id='tableTopicMore' {0}>\n", "width='100%' border='0' cellspacing='0' cellpadding='8'");
                        _MessageBuilder.Append("<tr>\n");
                        _TopicQuery.AddCheckBox(new PortalInput.PortalCheckBox("User", "", new PortalInput.PortalTableElement("GridNormal", "1%", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
                        _TopicQuery.AddCaption(new PortalInput.PortalCaption(CommonHelper.GetResourceString("TopicUI_CS_UserName", "发帖人"), new PortalInput.PortalTableElement("GridNormal", "1%", TalnodorCellOpenCloseEnum.CellOpenAndClose, "B")));
                        _TopicQuery.AddTextBox(new PortalInput.PortalTextBox("UserName", "GridNormalTextBox", "100%", new PortalInput.PortalTableElement("GridNormal", "60%", TalnodorCellOpenCloseEnum.CellOpenAndClose, "B")));
                        if (Thread.CurrentThread.CurrentCulture.Name.Trim().ToLower() == "zh-cn")
                            _TopicQuery.AddSelectBox(new PortalInput.PortalSelectBox("UserFlag", "100%", true, new PortalInput.PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), new PopulateSelectBox("UserFlag", "NameC", "ID")));
                        else
                            _TopicQuery.AddSelectBox(new PortalInput.PortalSelectBox("UserFlag", "100%", true, new PortalInput.PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), new PopulateSelectBox("UserFlag", "Name", "ID")));
                        _MessageBuilder.Append(_TopicQuery.Render());
                        _MessageBuilder.Append("</tr>\n");


                        _MessageBuilder.Append("<tr>\n");
                        _TopicQuery.AddCheckBox(new PortalInput.PortalCheckBox("PostTimeFrom", "", new PortalInput.PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
                        _TopicQuery.AddCaption(new PortalInput.PortalCaption(CommonHelper.GetResourceString("TopicUI_CS_From", "从"), new PortalInput.PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "B")));
                        // The date selectors ask for year through second, so the DateTime built
                        // from the post can carry a time of day as well as a date.
                        _TopicQuery.AddSelectDate(new PortalInput.PortalSelectDate(DatePartEnum.YearMonthDayHourMinuteSecond, "PostTimeFrom", "16.6666%", false, new PortalInput.PortalTableElement("GridNormal", 2, TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR")));
                        _MessageBuilder.Append(_TopicQuery.Render());
                        _MessageBuilder.Append("</tr>\n");

                        _MessageBuilder.Append("<tr>\n");
                        _TopicQuery.AddCheckBox(new PortalInput.PortalCheckBox("PostTimeTo", "", new PortalInput.PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
                        _TopicQuery.AddCaption(new PortalInput.PortalCaption(CommonHelper.GetResourceString("TopicUI_CS_To", "到"), new PortalInput.PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "B")));
                        _TopicQuery.AddSelectDate(new PortalInput.PortalSelectDate(DatePartEnum.YearMonthDayHourMinuteSecond, "PostTimeTo", "16.6666%", false, new PortalInput.PortalTableElement("GridNormal", 2, TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR")));
                        _MessageBuilder.Append(_TopicQuery.Render());
                        _MessageBuilder.Append("</tr>\n");

                        _MessageBuilder.Append("<tr>\n");
                        _TopicQuery.AddCheckBox(new PortalInput.PortalCheckBox("TopicStatus", "", new PortalInput.PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
                        _TopicQuery.AddCaption(new PortalInput.PortalCaption(CommonHelper.GetResourceString("TopicUI_CS_Status", "状态"), new PortalInput.PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "B")));
                        // Status has no PortalInput select. TopicStatusSelectRender builds the
                        // whole select element, with forum-specific labels, and it is inserted
                        // here as a literal.
                        _TopicQuery.AddLiteral(new PortalInput.PortalLiteral(this.TopicStatusSelectRender(), new PortalInput.PortalTableElement("GridNormal", 2, TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR")));
                        _MessageBuilder.Append(_TopicQuery.Render());
                        _MessageBuilder.Append("</tr>\n");
                        _MessageBuilder.Append("</table>\n");
                        _MessageBuilder.Append("</div>\n\n");

                        //Footer
                        PortalRoundCornerGrid _DialogBodyFooter = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridFooter, CommonHelper.GetResourceString("TopicUI_CS_QueryDescription", "描述"));
                        _MessageBuilder.Append(_DialogBodyFooter.Render());
                        break;
                    // Any other mode, such as TaskList or Paging, renders only the bookmark
                    // anchor.
                    default:
                        break;
                }

                _HtmlString = _MessageBuilder.ToString();
            }
            catch (Exception e)
            {
                _HtmlString = "";
                throw e;
            }


            return _HtmlString;
        }

        /// <summary>
        /// 根据页面mode类型渲染主题界面
        /// </summary>
        /// <returns>渲染的界面代码</returns>
        public string Render()
        {
            // Defaults to Input mode, which gives an empty edit form unless Title and Content were
            // set beforehand.
            return this.Render(PageModeEnum.Input);
        }

        /// <summary>
        /// 帖子状态渲染函数。
        /// </summary>
        /// <returns>帖子状态的选项</returns>
        private string TopicStatusSelectRender()
        {
            StringBuilder _MessageBuilder = new StringBuilder("");

            // The select posts as selectTopicStatus. Its onkeydown runs
            // CharactorNumberInputValidate, and its onclick passes checkTopicStatus and the select
            // itself to CheckBoxAutoCheck.
            _MessageBuilder.Append("<select name='selectTopicStatus' id='selectTopicStatus' style='width:100%;' onkeydown='javascript:return CharactorNumberInputValidate(event,false)' onclick='javascript:CheckBoxAutoCheck(checkTopicStatus,this)'> \n");

            try
            {
                // Reads the forum UI customization view, filtered to this forum's id. Its rows are
                // matched to the current culture below.
                ExecuteTable _ForumTable = new ExecuteTable(CommonHelper.BuiltInConnectionString, "View_ForumUiCustomization", string.Format("ForumID={0}", this.mForumID), "");
                object _ForumObj = _ForumTable.Execute(ExecuteTableReturnObjectTypeEnum.DataTable);
                // If the lookup returns null, no rows or no columns, the select is closed with no
                // options at all.
                if (_ForumObj != null && ((System.Data.DataTable)_ForumObj).Rows.Count > 0 && ((System.Data.DataTable)_ForumObj).Columns.Count > 0)
                {
                    string _TopicStatusCustomizationEmptyTopic;
                    string _TopicStatusCustomizationSolidTopic;
                    string _TopicStatusCustomizationHotTopic;
                    string _TopicStatusCustomizationEliteTopic;
                    string _TopicStatusCustomizationTabooTopic;
                    string _TopicStatusCustomizationStickyTopic;

                    foreach (System.Data.DataRow _ForumDataRow in ((System.Data.DataTable)_ForumObj).Rows)
                    {
                        // Only rows whose Culture equals the thread culture, both trimmed and
                        // lowercased, add options. If several rows match, the seven options
                        // repeat; if none match, the select stays empty.
                        if (CommonHelper.ReplaceNullString(_ForumDataRow["Culture"].ToString()).Trim().ToLower() == Thread.CurrentThread.CurrentCulture.Name.Trim().ToLower())
                        {
                            _TopicStatusCustomizationEmptyTopic = CommonHelper.ReplaceNullString(_ForumDataRow["TopicStatusCustomizationEmptyTopic"].ToString());
                            _TopicStatusCustomizationSolidTopic = CommonHelper.ReplaceNullString(_ForumDataRow["TopicStatusCustomizationSolidTopic"].ToString());
                            _TopicStatusCustomizationHotTopic = CommonHelper.ReplaceNullString(_ForumDataRow["TopicStatusCustomizationHotTopic"].ToString());
                            _TopicStatusCustomizationEliteTopic = CommonHelper.ReplaceNullString(_ForumDataRow["TopicStatusCustomizationEliteTopic"].ToString());
                            _TopicStatusCustomizationTabooTopic = CommonHelper.ReplaceNullString(_ForumDataRow["TopicStatusCustomizationTabooTopic"].ToString());
                            _TopicStatusCustomizationStickyTopic = CommonHelper.ReplaceNullString(_ForumDataRow["TopicStatusCustomizationStickyTopic"].ToString());



                            // A blank customized label falls back to the shared CommunityUI
                            // resource string, so a forum without custom text shows the default
                            // label.
                            if (_TopicStatusCustomizationEmptyTopic.Trim().Length == 0)
                                _TopicStatusCustomizationEmptyTopic = CommonHelper.GetResourceString("CommunityUI_CS_Render_ForumCultureTopicStatusCustomizationEmptyTopic", "尚无跟贴");
                            if (_TopicStatusCustomizationSolidTopic.Trim().Length == 0)
                                _TopicStatusCustomizationSolidTopic = CommonHelper.GetResourceString("CommunityUI_CS_Render_ForumCultureTopicStatusCustomizationSolidTopic", "已有跟贴");
                            if (_TopicStatusCustomizationHotTopic.Trim().Length == 0)
                                _TopicStatusCustomizationHotTopic = CommonHelper.GetResourceString("CommunityUI_CS_Render_ForumCultureTopicStatusCustomizationHotTopic", "热帖");
                            if (_TopicStatusCustomizationEliteTopic.Trim().Length == 0)
                                _TopicStatusCustomizationEliteTopic = CommonHelper.GetResourceString("CommunityUI_CS_Render_ForumCultureTopicStatusCustomizationEliteTopic", "精华贴");
                            if (_TopicStatusCustomizationTabooTopic.Trim().Length == 0)
                                _TopicStatusCustomizationTabooTopic = CommonHelper.GetResourceString("CommunityUI_CS_Render_ForumCultureTopicStatusCustomizationTabooTopic", "违禁贴");
                            if (_TopicStatusCustomizationStickyTopic.Trim().Length == 0)
                                _TopicStatusCustomizationStickyTopic = CommonHelper.GetResourceString("CommunityUI_CS_Render_ForumCultureTopicStatusCustomizationStickyTopic", "置顶贴");

                            // Values 1 to 6 follow the order Empty, Solid, Hot, Elite, Taboo,
                            // Sticky, with 1 preselected. The final option shows * and posts 0.
                            _MessageBuilder.AppendFormat("<option value='1' selected>{0}</option>", _TopicStatusCustomizationEmptyTopic);
                            _MessageBuilder.AppendFormat("<option value='2'>{0}</option>", _TopicStatusCustomizationSolidTopic);
                            _MessageBuilder.AppendFormat("<option value='3'>{0}</option>", _TopicStatusCustomizationHotTopic);
                            _MessageBuilder.AppendFormat("<option value='4'>{0}</option>", _TopicStatusCustomizationEliteTopic);
                            _MessageBuilder.AppendFormat("<option value='5'>{0}</option>", _TopicStatusCustomizationTabooTopic);
                            _MessageBuilder.AppendFormat("<option value='6'>{0}</option>", _TopicStatusCustomizationStickyTopic);
                            _MessageBuilder.AppendFormat("<option value='0'>*</option>");
                        }
                    }


                }
            }
            catch (Exception e)
            {
                // If the lookup throws, the error message becomes a single option with value 0,
                // and the closing select tag below is still written.
                _MessageBuilder.AppendFormat("<option value='0'>{0}</option>", e.Message);
            }

            _MessageBuilder.Append("</select> \n");

            return _MessageBuilder.ToString();
        }

        /// <summary>
        /// 根据页面mode类型创建提交储存过程参数
        /// </summary>
        /// <param name="pPageMode">页面mode类型：Input、Modify、SaveAs、Query</param>
        /// <returns>储存过程参数</returns>
        public PortalHashTable BuildStoredProcedureParameterValues(PageModeEnum pPageMode)
        {
            // Form, file and query-string values come from the current HTTP request, so this
            // method must run inside one. Each branch copies its results into the instance fields
            // as well as into the returned table.
            HttpRequest _Request = HttpContext.Current.Request;
            PortalHashTable _StoredProcedureParameter = new PortalHashTable();

            //将实例的属性作为储存过程参数
            int _ForumID = this.mForumID;
            string _Title = this.mTitle;
            string _Content = this.mContent;
            string _AttachmentName = this.mAttachmentName;
            HttpPostedFile _Attachment = this.Attachment;
            // The local starts as true, so a post with the delete box ticked, whose branch never
            // reads the auto-scale box, stores AutoScale as true.
            bool _AutoScale = true;

            string _Keyword = this.mKeyword;
            int _KeywordFlag = this.mKeywordFlag;
            string _UserName = this.mUserName;
            int _UserFlag = this.mUserFlag;
            DateTime _PostTimeFrom = this.mPostTimeFrom;
            DateTime _PostTimeTo = this.mPostTimeTo;
            int _TopicStatus = this.mTopicStatus;
            StringBuilder _QueryPersistStringBuilder = new StringBuilder("");

            switch (pPageMode)
            {

                case PageModeEnum.Input:
                case PageModeEnum.Modify:
                case PageModeEnum.SaveAs:

                    _ForumID = this.mForumID;

                    // The title is trimmed and then passed through HtmlClean. The content is
                    // trimmed, passed through JavascriptClean and then TinyMceClean.
                    _Title = CommonHelper.HtmlClean(CommonHelper.ReplaceNullString(_Request.Form["textTitle"]).Trim());
                    _Content = CommonHelper.TinyMceClean(CommonHelper.JavascriptClean(CommonHelper.ReplaceNullString(_Request.Form["textContent"]).Trim()));
                    // A title that is blank after cleaning is stored as No Topic, so the edit
                    // branches never send an empty Title.
                    if (_Title.Trim().Length == 0) _Title = "No Topic";

                    // The delete box is compared as trimmed, lowercased text against on. A missing
                    // field becomes empty through ReplaceNullString and counts as not ticked.
                    if (CommonHelper.ReplaceNullString(_Request.Form["checkDeleteAttachment"], "").Trim().ToLower() != ("on".Trim().ToLower()))
                    {
                        //检查附件
                        HttpFileCollection _HttpFileCollection = _Request.Files;
                        // Only Files[0] is considered, and only if it has both bytes and a file
                        // name; otherwise the attachment is null.
                        if (_HttpFileCollection.Count > 0)
                            if (_HttpFileCollection[0].ContentLength > 0 && _HttpFileCollection[0].FileName != "")
                                _Attachment = _HttpFileCollection[0];
                            else
                                _Attachment = null;
                        else
                            _Attachment = null;

                        //附件储存路径
                        if (_Attachment != null)
                            _AttachmentName = (string.Format("{0}{1}/{2}", CommunityAttachmentLogicalPath, Guid.NewGuid().ToString(), Path.GetFileName(_Attachment.FileName)));
                        else
                        {
                            // Without a new upload, the name posted back in hiddenAttachmentName
                            // is kept only if it has the base path plus guid/file shape; any other
                            // value is cleared to empty.
                            _AttachmentName = CommonHelper.ReplaceNullString(_Request.Form["hiddenAttachmentName"]).Trim();
                            if (_AttachmentName.Length > 0 && !this.IsCommunityAttachmentName(_AttachmentName))
                                _AttachmentName = "";
                        }

                        //auto scale
                        if (CommonHelper.ReplaceNullString(_Request.Form["checkAutoScale"]).Trim().ToLower() == "on".Trim().ToLower())
                            _AutoScale = true;
                        else
                            _AutoScale = false;
                    }
                    else
                    {
                        // Only the flag and the cleared name are set here. This method deletes
                        // nothing itself, and a file uploaded in the same post is discarded.
                        this.DeleteAttachment = true;
                        _AttachmentName = "";
                        _Attachment = null;
                    }

                    // The cleaned values are written back to the fields, so a later Render on this
                    // instance shows the same values that were sent as parameters.
                    this.mForumID = _ForumID;
                    this.mTitle = _Title;
                    this.mContent = _Content;
                    this.mAttachmentName = _AttachmentName;
                    this.mAttachment = _Attachment;
                    this.mAutoScale = _AutoScale;

                    // The edit modes send only ForumID, Title, Content and AttachmentName. The
                    // topic id, the uploaded file and AutoScale stay on the instance.
                    _StoredProcedureParameter.Add("ForumID", _ForumID);
                    _StoredProcedureParameter.Add("Title", _Title);
                    _StoredProcedureParameter.Add("Content", _Content);
                    _StoredProcedureParameter.Add("AttachmentName", _AttachmentName);
                    break;
                case PageModeEnum.Query:

                    _ForumID = this.mForumID;
                    // Unlike the edit branch, these checks compare with on exactly, without
                    // trimming or lowercasing.
                    if (CommonHelper.ReplaceNullString(_Request.Form["checkKeyword"], "") == ("on"))
                    {
                        _Keyword = CommonHelper.ReplaceNullString(_Request.Form["textKeyword"]).Trim();
                        _KeywordFlag = CommonHelper.ReplaceNullInt(_Request.Form["selectKeywordFlag"]);
                    }
                    else
                    {
                        // An unticked keyword criterion sends null text and flag 0. The user
                        // criterion below works the same way.
                        _Keyword = null;
                        _KeywordFlag = 0;
                    }

                    if (CommonHelper.ReplaceNullString(_Request.Form["checkUser"], "") == ("on"))
                    {
                        _UserName = CommonHelper.ReplaceNullString(_Request.Form["textUserName"]).Trim();
                        _UserFlag = CommonHelper.ReplaceNullInt(_Request.Form["selectUserFlag"]);
                    }
                    else
                    {
                        _UserName = null;
                        _UserFlag = 0;
                    }

                    if (CommonHelper.ReplaceNullString(_Request.Form["checkPostTimeFrom"], "") == ("on"))
                    {
                        try
                        {
                            // Each of the six posted date parts goes through its ReplaceNull
                            // helper before reaching the DateTime constructor. The constructor
                            // throws ArgumentOutOfRangeException for an impossible date, such as
                            // day 30 of month 2. That exception is rethrown as a plain Exception
                            // whose HTML message echoes the raw posted parts.
                            _PostTimeFrom = (new DateTime(
                                                          CommonHelper.ReplaceNullYear(_Request.Form["selectPostTimeFromYear"])
                                                          , CommonHelper.ReplaceNullMonth(_Request.Form["selectPostTimeFromMonth"])
                                                          , CommonHelper.ReplaceNullDay(_Request.Form["selectPostTimeFromDay"])
                                                          , CommonHelper.ReplaceNullHour(_Request.Form["selectPostTimeFromHour"])
                                                          , CommonHelper.ReplaceNullMinute(_Request.Form["selectPostTimeFromMinute"])
                                                          , CommonHelper.ReplaceNullSecond(_Request.Form["selectPostTimeFromSecond"])
                                                          ));
                        }
                        catch (ArgumentOutOfRangeException e)
                        {
                            throw new Exception(string.Format("{0}<br/><br/>The Possible reason is，the time you selected {1}-{2}-{3} {4}:{5}:{6} is illegal,please try again."
                                 , e.Message
                                 , _Request.Form["selectPostTimeFromYear"]
                                 , _Request.Form["selectPostTimeFromMonth"]
                                 , _Request.Form["selectPostTimeFromDay"]
                                 , _Request.Form["selectPostTimeFromHour"]
                                 , _Request.Form["selectPostTimeFromMinute"]
                                 , _Request.Form["selectPostTimeFromSecond"]
                                 )
                             );
                        }

                    }
                    else
                    {
                        // An unticked lower bound comes from the DateTimeMinValueForSQL option.
                        // DateTime.Parse reads it under the current culture, so the option must
                        // hold a date string that culture can parse.
                        _PostTimeFrom = DateTime.Parse(CommonHelper.GetOption("DateTimeMinValueForSQL"));
                    }

                    if (CommonHelper.ReplaceNullString(_Request.Form["checkPostTimeTo"], "") == ("on"))
                    {
                        try
                        {
                            _PostTimeTo = (new DateTime(
                                                        CommonHelper.ReplaceNullYear(_Request.Form["selectPostTimeToYear"])
                                                        , CommonHelper.ReplaceNullMonth(_Request.Form["selectPostTimeToMonth"])
                                                        , CommonHelper.ReplaceNullDay(_Request.Form["selectPostTimeToDay"])
                                                        , CommonHelper.ReplaceNullHour(_Request.Form["selectPostTimeToHour"])
                                                        , CommonHelper.ReplaceNullMinute(_Request.Form["selectPostTimeToMinute"])
                                                        , CommonHelper.ReplaceNullSecond(_Request.Form["selectPostTimeToSecond"])
                                                        ));
                        }
                        catch (ArgumentOutOfRangeException e)
                        {
                            throw new Exception(string.Format("{0}<br/><br/>The Possible reason is，the time you selected {1}-{2}-{3} {4}:{5}:{6} is illegal,please try again."
                                 , e.Message
                                 , _Request.Form["selectPostTimeToYear"]
                                 , _Request.Form["selectPostTimeToMonth"]
                                 , _Request.Form["selectPostTimeToDay"]
                                 , _Request.Form["selectPostTimeToHour"]
                                 , _Request.Form["selectPostTimeToMinute"]
                                 , _Request.Form["selectPostTimeToSecond"]
                                 )
                             );
                        }
                    }
                    else
                    {
                        // An unticked upper bound likewise comes from the DateTimeMaxValueForSQL
                        // option.
                        _PostTimeTo = DateTime.Parse(CommonHelper.GetOption("DateTimeMaxValueForSQL"));
                    }

                    if (CommonHelper.ReplaceNullString(_Request.Form["checkTopicStatus"], "") == ("on"))
                    {
                        _TopicStatus = CommonHelper.ReplaceNullInt(_Request.Form["selectTopicStatus"]);
                    }
                    else
                    {
                        // An unticked status sends 0, whereas the TaskList branch below sends -1.
                        _TopicStatus = 0;
                    }

                    // Both bounds are passed by reference, so CommonHelper.Resort can change
                    // either one before the values are stored and sent.
                    CommonHelper.Resort(ref _PostTimeFrom, ref _PostTimeTo);

                    this.mForumID = _ForumID;
                    this.mKeyword = _Keyword;
                    this.mKeywordFlag = _KeywordFlag;
                    this.mUserName = _UserName;
                    this.mUserFlag = _UserFlag;
                    this.mPostTimeFrom = _PostTimeFrom;
                    this.mPostTimeTo = _PostTimeTo;
                    this.mTopicStatus = _TopicStatus;

                    _StoredProcedureParameter.Add("ForumID", _ForumID);
                    _StoredProcedureParameter.Add("Keyword", _Keyword);
                    _StoredProcedureParameter.Add("KeywordFlag", _KeywordFlag);
                    _StoredProcedureParameter.Add("UserName", _UserName);
                    _StoredProcedureParameter.Add("UserFlag", _UserFlag);
                    _StoredProcedureParameter.Add("PostTimeFrom", _PostTimeFrom);
                    _StoredProcedureParameter.Add("PostTimeTo", _PostTimeTo);
                    _StoredProcedureParameter.Add("TopicStatus", _TopicStatus);


                    // Every pair starts with &, so the whole string can be appended after an
                    // existing query string. Each date is split into six numeric parts under the
                    // keys the Paging and OrderBy branch reads back. For example, a lower bound at
                    // 14:05:09 adds PostTimeFromHour=14, PostTimeFromMinute=5 and
                    // PostTimeFromSecond=9.
                    _QueryPersistStringBuilder.Length = 0;
                    _QueryPersistStringBuilder.AppendFormat("&ForumID={0}", _ForumID);
                    // Keyword and UserName are URL-encoded here. The Paging branch reads them back
                    // through Request.QueryString, which ASP.NET decodes.
                    _QueryPersistStringBuilder.AppendFormat("&Keyword={0}", HttpContext.Current.Server.UrlEncode(_Keyword));
                    _QueryPersistStringBuilder.AppendFormat("&KeywordFlag={0}", _KeywordFlag);
                    _QueryPersistStringBuilder.AppendFormat("&UserName={0}", HttpContext.Current.Server.UrlEncode(_UserName));
                    _QueryPersistStringBuilder.AppendFormat("&UserFlag={0}", _UserFlag);
                    _QueryPersistStringBuilder.AppendFormat("&PostTimeFromYear={0}", _PostTimeFrom.Year);
                    _QueryPersistStringBuilder.AppendFormat("&PostTimeFromMonth={0}", _PostTimeFrom.Month);
                    _QueryPersistStringBuilder.AppendFormat("&PostTimeFromDay={0}", _PostTimeFrom.Day);
                    _QueryPersistStringBuilder.AppendFormat("&PostTimeFromHour={0}", _PostTimeFrom.Hour);
                    _QueryPersistStringBuilder.AppendFormat("&PostTimeFromMinute={0}", _PostTimeFrom.Minute);
                    _QueryPersistStringBuilder.AppendFormat("&PostTimeFromSecond={0}", _PostTimeFrom.Second);
                    _QueryPersistStringBuilder.AppendFormat("&PostTimeToYear={0}", _PostTimeTo.Year);
                    _QueryPersistStringBuilder.AppendFormat("&PostTimeToMonth={0}", _PostTimeTo.Month);
                    _QueryPersistStringBuilder.AppendFormat("&PostTimeToDay={0}", _PostTimeTo.Day);
                    _QueryPersistStringBuilder.AppendFormat("&PostTimeToHour={0}", _PostTimeTo.Hour);
                    _QueryPersistStringBuilder.AppendFormat("&PostTimeToMinute={0}", _PostTimeTo.Minute);
                    _QueryPersistStringBuilder.AppendFormat("&PostTimeToSecond={0}", _PostTimeTo.Second);
                    _QueryPersistStringBuilder.AppendFormat("&TopicStatus={0}", _TopicStatus);

                    this.mQueryPersistString = _QueryPersistStringBuilder.ToString();

                    break;

                case PageModeEnum.TaskList:

                    // TaskList ignores the form entirely and lists with no filters: null text,
                    // zero flags, the full configured date range and status -1.
                    _ForumID = this.mForumID;

                    _Keyword = null;
                    _KeywordFlag = 0;
                    _UserName = null;
                    _UserFlag = 0;

                    _PostTimeFrom = DateTime.Parse(CommonHelper.GetOption("DateTimeMinValueForSQL"));
                    _PostTimeTo = DateTime.Parse(CommonHelper.GetOption("DateTimeMaxValueForSQL"));

                    _TopicStatus = -1;

                    this.mForumID = _ForumID;
                    this.mKeyword = _Keyword;
                    this.mKeywordFlag = _KeywordFlag;
                    this.mUserName = _UserName;
                    this.mUserFlag = _UserFlag;
                    this.mPostTimeFrom = _PostTimeFrom;
                    this.mPostTimeTo = _PostTimeTo;
                    this.mTopicStatus = _TopicStatus;

                    _StoredProcedureParameter.Add("ForumID", _ForumID);
                    _StoredProcedureParameter.Add("Keyword", _Keyword);
                    _StoredProcedureParameter.Add("KeywordFlag", _KeywordFlag);
                    _StoredProcedureParameter.Add("UserName", _UserName);
                    _StoredProcedureParameter.Add("UserFlag", _UserFlag);
                    _StoredProcedureParameter.Add("PostTimeFrom", _PostTimeFrom);
                    _StoredProcedureParameter.Add("PostTimeTo", _PostTimeTo);
                    _StoredProcedureParameter.Add("TopicStatus", _TopicStatus);

                    // The persist string is built exactly as in Query mode, so later paging
                    // requests reproduce this unfiltered list.
                    _QueryPersistStringBuilder.Length = 0;
                    _QueryPersistStringBuilder.AppendFormat("&ForumID={0}", _ForumID);
                    _QueryPersistStringBuilder.AppendFormat("&Keyword={0}", HttpContext.Current.Server.UrlEncode(_Keyword));
                    _QueryPersistStringBuilder.AppendFormat("&KeywordFlag={0}", _KeywordFlag);
                    _QueryPersistStringBuilder.AppendFormat("&UserName={0}", HttpContext.Current.Server.UrlEncode(_UserName));
                    _QueryPersistStringBuilder.AppendFormat("&UserFlag={0}", _UserFlag);
                    _QueryPersistStringBuilder.AppendFormat("&PostTimeFromYear={0}", _PostTimeFrom.Year);
                    _QueryPersistStringBuilder.AppendFormat("&PostTimeFromMonth={0}", _PostTimeFrom.Month);
                    _QueryPersistStringBuilder.AppendFormat("&PostTimeFromDay={0}", _PostTimeFrom.Day);
                    _QueryPersistStringBuilder.AppendFormat("&PostTimeFromHour={0}", _PostTimeFrom.Hour);
                    _QueryPersistStringBuilder.AppendFormat("&PostTimeFromMinute={0}", _PostTimeFrom.Minute);
                    _QueryPersistStringBuilder.AppendFormat("&PostTimeFromSecond={0}", _PostTimeFrom.Second);
                    _QueryPersistStringBuilder.AppendFormat("&PostTimeToYear={0}", _PostTimeTo.Year);
                    _QueryPersistStringBuilder.AppendFormat("&PostTimeToMonth={0}", _PostTimeTo.Month);
                    _QueryPersistStringBuilder.AppendFormat("&PostTimeToDay={0}", _PostTimeTo.Day);
                    _QueryPersistStringBuilder.AppendFormat("&PostTimeToHour={0}", _PostTimeTo.Hour);
                    _QueryPersistStringBuilder.AppendFormat("&PostTimeToMinute={0}", _PostTimeTo.Minute);
                    _QueryPersistStringBuilder.AppendFormat("&PostTimeToSecond={0}", _PostTimeTo.Second);
                    _QueryPersistStringBuilder.AppendFormat("&TopicStatus={0}", _TopicStatus);

                    this.mQueryPersistString = _QueryPersistStringBuilder.ToString();

                    break;

                case PageModeEnum.Paging:
                case PageModeEnum.OrderBy:

                    // Paging and OrderBy rebuild every filter from the query string that
                    // QueryPersistString produced, without any checkboxes. A missing key goes
                    // through the matching ReplaceNull helper.
                    _ForumID = CommonHelper.ReplaceNullInt(HttpContext.Current.Request.QueryString["ForumID"]);
                    _Keyword = CommonHelper.ReplaceNullString(HttpContext.Current.Request.QueryString["Keyword"]).Trim();
                    _KeywordFlag = CommonHelper.ReplaceNullInt(HttpContext.Current.Request.QueryString["KeywordFlag"]);
                    // Text values are trimmed here and come back empty rather than null, unlike
                    // the Query branch, which sends null for unticked criteria.
                    _UserName = CommonHelper.ReplaceNullString(HttpContext.Current.Request.QueryString["UserName"]).Trim();
                    _UserFlag = CommonHelper.ReplaceNullInt(HttpContext.Current.Request.QueryString["UserFlag"]);

                    try
                    {
                        _PostTimeFrom = (new DateTime(
                                                      CommonHelper.ReplaceNullYear(HttpContext.Current.Request.QueryString["PostTimeFromYear"])
                                                      , CommonHelper.ReplaceNullMonth(HttpContext.Current.Request.QueryString["PostTimeFromMonth"])
                                                      , CommonHelper.ReplaceNullDay(HttpContext.Current.Request.QueryString["PostTimeFromDay"])
                                                      , CommonHelper.ReplaceNullHour(HttpContext.Current.Request.QueryString["PostTimeFromHour"])
                                                      , CommonHelper.ReplaceNullMinute(HttpContext.Current.Request.QueryString["PostTimeFromMinute"])
                                                      , CommonHelper.ReplaceNullSecond(HttpContext.Current.Request.QueryString["PostTimeFromSecond"])
                                                      ));
                    }
                    catch (ArgumentOutOfRangeException e)
                    {
                        // A query string edited by hand that yields an impossible date is reported
                        // through this wrapped exception rather than the raw
                        // ArgumentOutOfRangeException.
                        throw new Exception(string.Format("{0}<br/><br/>The Possible reason is，you modified the parameters in query string which result in time value {1}-{2}-{3} {4}:{5}:{6} illegal"
                             , e.Message
                             , HttpContext.Current.Request.QueryString["PostTimeFromYear"]
                             , HttpContext.Current.Request.QueryString["PostTimeFromMonth"]
                             , HttpContext.Current.Request.QueryString["PostTimeFromDay"]
                             , HttpContext.Current.Request.QueryString["PostTimeFromHour"]
                             , HttpContext.Current.Request.QueryString["PostTimeFromMinute"]
                             , HttpContext.Current.Request.QueryString["PostTimeFromSecond"]
                             )
                         );


                    }

                    try
                    {
                        _PostTimeTo = (new DateTime(
                                                    CommonHelper.ReplaceNullYear(HttpContext.Current.Request.QueryString["PostTimeToYear"])
                                                    , CommonHelper.ReplaceNullMonth(HttpContext.Current.Request.QueryString["PostTimeToMonth"])
                                                    , CommonHelper.ReplaceNullDay(HttpContext.Current.Request.QueryString["PostTimeToDay"])
                                                    , CommonHelper.ReplaceNullHour(HttpContext.Current.Request.QueryString["PostTimeToHour"])
                                                    , CommonHelper.ReplaceNullMinute(HttpContext.Current.Request.QueryString["PostTimeToMinute"])
                                                    , CommonHelper.ReplaceNullSecond(HttpContext.Current.Request.QueryString["PostTimeToSecond"])
                                                    ));
                    }
                    catch (ArgumentOutOfRangeException e)
                    {
                        throw new Exception(string.Format("{0}<br/><br/>The Possible reason is，you modified the parameters in query string which result in time value {1}-{2}-{3} {4}:{5}:{6} illegal"
                             , e.Message
                             , HttpContext.Current.Request.QueryString["PostTimeToYear"]
                             , HttpContext.Current.Request.QueryString["PostTimeToMonth"]
                             , HttpContext.Current.Request.QueryString["PostTimeToDay"]
                             , HttpContext.Current.Request.QueryString["PostTimeToHour"]
                             , HttpContext.Current.Request.QueryString["PostTimeToMinute"]
                             , HttpContext.Current.Request.QueryString["PostTimeToSecond"]
                             )
                         );


                    }

                    // Status is read back exactly as it was sent, so TaskList's -1 carries over to
                    // later pages.
                    _TopicStatus = CommonHelper.ReplaceNullInt(HttpContext.Current.Request.QueryString["TopicStatus"]);

                    // Resort runs here as well, so bounds edited in the URL go through the same
                    // step as posted ones.
                    CommonHelper.Resort(ref _PostTimeFrom, ref _PostTimeTo);

                    this.mForumID = _ForumID;
                    this.mKeyword = _Keyword;
                    this.mKeywordFlag = _KeywordFlag;
                    this.mUserName = _UserName;
                    this.mUserFlag = _UserFlag;
                    this.mPostTimeFrom = _PostTimeFrom;
                    this.mPostTimeTo = _PostTimeTo;
                    this.mTopicStatus = _TopicStatus;

                    _StoredProcedureParameter.Add("ForumID", _ForumID);
                    _StoredProcedureParameter.Add("Keyword", _Keyword);
                    _StoredProcedureParameter.Add("KeywordFlag", _KeywordFlag);
                    _StoredProcedureParameter.Add("UserName", _UserName);
                    _StoredProcedureParameter.Add("UserFlag", _UserFlag);
                    _StoredProcedureParameter.Add("PostTimeFrom", _PostTimeFrom);
                    _StoredProcedureParameter.Add("PostTimeTo", _PostTimeTo);
                    _StoredProcedureParameter.Add("TopicStatus", _TopicStatus);

                    // Rebuilt from the parsed values, so the next paging or ordering link carries
                    // the same filters.
                    _QueryPersistStringBuilder.Length = 0;
                    _QueryPersistStringBuilder.AppendFormat("&ForumID={0}", _ForumID);
                    _QueryPersistStringBuilder.AppendFormat("&Keyword={0}", HttpContext.Current.Server.UrlEncode(_Keyword));
                    _QueryPersistStringBuilder.AppendFormat("&KeywordFlag={0}", _KeywordFlag);
                    _QueryPersistStringBuilder.AppendFormat("&UserName={0}", HttpContext.Current.Server.UrlEncode(_UserName));
                    _QueryPersistStringBuilder.AppendFormat("&UserFlag={0}", _UserFlag);
                    _QueryPersistStringBuilder.AppendFormat("&PostTimeFromYear={0}", _PostTimeFrom.Year);
                    _QueryPersistStringBuilder.AppendFormat("&PostTimeFromMonth={0}", _PostTimeFrom.Month);
                    _QueryPersistStringBuilder.AppendFormat("&PostTimeFromDay={0}", _PostTimeFrom.Day);
                    _QueryPersistStringBuilder.AppendFormat("&PostTimeFromHour={0}", _PostTimeFrom.Hour);
                    _QueryPersistStringBuilder.AppendFormat("&PostTimeFromMinute={0}", _PostTimeFrom.Minute);
                    _QueryPersistStringBuilder.AppendFormat("&PostTimeFromSecond={0}", _PostTimeFrom.Second);
                    _QueryPersistStringBuilder.AppendFormat("&PostTimeToYear={0}", _PostTimeTo.Year);
                    _QueryPersistStringBuilder.AppendFormat("&PostTimeToMonth={0}", _PostTimeTo.Month);
                    _QueryPersistStringBuilder.AppendFormat("&PostTimeToDay={0}", _PostTimeTo.Day);
                    _QueryPersistStringBuilder.AppendFormat("&PostTimeToHour={0}", _PostTimeTo.Hour);
                    _QueryPersistStringBuilder.AppendFormat("&PostTimeToMinute={0}", _PostTimeTo.Minute);
                    _QueryPersistStringBuilder.AppendFormat("&PostTimeToSecond={0}", _PostTimeTo.Second);
                    _QueryPersistStringBuilder.AppendFormat("&TopicStatus={0}", _TopicStatus);

                    this.mQueryPersistString = _QueryPersistStringBuilder.ToString();

                    break;
                default:
                    break;
            }

            return _StoredProcedureParameter;
        }

        /// <summary>
        /// 检查附件名称是否为社区附件虚拟路径下的“编号/文件名”形式。
        /// </summary>
        /// <param name="pAttachmentName">附件名称</param>
        /// <returns>是否符合附件储存路径</returns>
        private bool IsCommunityAttachmentName(string pAttachmentName)
        {
            // A null base path is treated as empty. In that case every name passes the prefix
            // test, and only the guid/file shape is checked.
            string _Base = CommunityAttachmentLogicalPath ?? "";
            if (!pAttachmentName.StartsWith(_Base, StringComparison.OrdinalIgnoreCase))
                return false;
            string _Rest = pAttachmentName.Substring(_Base.Length);
            int _Slash = _Rest.IndexOf('/');
            // The rest must contain a slash that is not its first character. For example, cat.jpg
            // and /cat.jpg both fail.
            if (_Slash <= 0)
                return false;
            try
            {
                // The folder part must parse as a Guid. For text such as abc the constructor
                // throws FormatException, and the method returns false.
                new Guid(_Rest.Substring(0, _Slash));
                string _FileName = _Rest.Substring(_Slash + 1);
                // The file part must be a bare name that Path.GetFileName returns unchanged. For
                // example, <guid>/a/b.jpg fails because GetFileName gives b.jpg; the names . and
                // .. are rejected explicitly.
                return _FileName.Length > 0 && _FileName != "." && _FileName != ".." && _FileName == Path.GetFileName(_FileName);
            }
            catch (FormatException)
            {
                return false;
            }
            catch (ArgumentException)
            {
                // ArgumentException covers Path.GetFileName rejecting characters it treats as
                // invalid in a path.
                return false;
            }
        }

        /// <summary>
        /// 创建提交储存过程参数，默认页面mode类型：Input
        /// </summary>
        /// <returns>储存过程参数</returns>
        public PortalHashTable BuildStoredProcedureParameterValues()
        {
            // Defaults to Input mode, which reads the title, content and attachment from the
            // posted form.
            return this.BuildStoredProcedureParameterValues(PageModeEnum.Input);
        }
        
        /// <summary>
        /// 主题数据绑定。
        /// </summary>
        public void DataBind()
        {
            try
            {
                // TopicSelect receives the topic id and, as User, the base class's user name set
                // by the constructors.
                PortalHashTable _ParameterValues=new PortalHashTable("TopicID",this.mTopicID);
                _ParameterValues.Add("User",base.UserName);
                ExecuteStoredProcedure _TopicExecute = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "TopicSelect", _ParameterValues);
                System.Data.DataTable _TopicTable = (System.Data.DataTable)_TopicExecute.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.DataTable);
                // Only the first row is used. With no rows, the fields keep their previous values,
                // so Render shows whatever was set before.
                if (_TopicTable.Rows.Count >= 1)
                {
                    System.Data.DataRow _TopicData = _TopicTable.Rows[0];
                    this.mTitle=CommonHelper.JavascriptUnClean(CommonHelper.ReplaceNullString(_TopicData["Title"].ToString()));
                    this.mContent=CommonHelper.JavascriptUnClean(CommonHelper.ReplaceNullString(_TopicData["Content"].ToString()));
                    // Unlike the title and content, the attachment name is not unescaped. In
                    // Modify mode Render checks it against the disk.
                    this.mAttachmentName = CommonHelper.ReplaceNullString(_TopicData["AttachmentName"].ToString());
                }
             }
             catch(Exception e)
             {
                throw e;
             }
         }
        #endregion
        #region 字段,成员


        //暂存客户端资源虚拟路径
        private string mClientImagesLogicalPath = "";

        /// <summary>
        /// The ids stay 0 until a constructor or setter assigns them; DataBind and the status
        /// lookup then use 0 as given.
        /// </summary>
        private int mTopicID = 0;
        private int mForumID = 0;
        private string mTitle = "";
        private string mContent = "";
        private string mAttachmentName = "";
        private HttpPostedFile mAttachment = null;
        /// <summary>
        /// Starts true, matching the auto-scale box, which Render always writes checked.
        /// </summary>
        private bool mAutoScale = true;

        private string mKeyword = "";
        private int mKeywordFlag = 0;
        private string mUserName = "";
        private int mUserFlag = 0;
        /// <summary>
        /// Both date bounds start at the time the instance is built; the search branches replace
        /// them.
        /// </summary>
        private DateTime mPostTimeFrom = DateTime.Now;
        private DateTime mPostTimeTo = DateTime.Now;
        private int mTopicStatus = 0;
        private string mQueryPersistString = "";

        #endregion

    }
}
