/*
 * Builds and reads back the admin form for a multimedia knowledge item that carries one content
 * entry per culture. The item's scalar settings (serial, publish time, editor, access and comment
 * permissions) sit in fields, and the per-culture values sit in parallel ArrayLists where index i
 * of every list belongs to the culture code at mCulture[i]. DataBind and CurrentSerialBind fill
 * these fields from stored procedures. Render turns them into HTML: a collapsible properties
 * block, then one tab per configured culture, each holding a nested upload/property tab pair from
 * RenderMultiMediaFileUI. After a post, BuildStoredProcedureParameterValues reads the same inputs
 * back from the request, refreshes the fields and returns the scalar values as stored-procedure
 * parameters.
 */
using System;
using System.Data;
using System.Collections;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Threading;

using PortalComponent;
using PortalComponent.BL;
using PortalComponent.BL.DataAccess;
using PortalComponent.UI.PortalInput;
using PortalComponent.UI.Menu;
using PortalComponent.UI.PortalDataPresentation;

namespace PortalComponent.UI.Admin.Knowledge
{
    /// <summary>
    /// MultiMediaUI 的摘要说明
    /// </summary>
    public class MultiMediaUI : PortalComponentBase
    {
        public Menu.Menu Menu = null;
        /// <summary>
        /// Text shown in bold in the header row that Render writes. DataBind and
        /// ResolveActionIndicatorTitle set it from the stored row whose Culture equals the current
        /// thread culture name.
        /// </summary>
        public string ActionIndicatorTitle = "";

        /// <summary>
        /// Prefix placed directly in front of icon names to form image src values. With "/images/"
        /// and an icon name "x.gif", the src becomes "/images/x.gif", so the value needs its own
        /// trailing separator.
        /// </summary>
        private string mClientImagesLogicalPath = "";
        /// <summary>
        /// Key passed as the KnowledgeItem parameter to KnowledgeSelect and KnowledgeContentSelect
        /// in DataBind. It stays 0 unless a constructor or the property sets it.
        /// </summary>
        private int mKnowledgeItem = 0;
        /// <summary>
        /// Starts at 1 and is shown in the serial box. DataBind, CurrentSerialBind or a posted form
        /// replace it.
        /// </summary>
        private int mSerial = 1;
        /// <summary>
        /// Defaults to the moment the object is built. DataBind also falls back to the current time
        /// when the stored value is null.
        /// </summary>
        private DateTime mUpdateTime = DateTime.Now;
        private string mEditor = "";
        private string mDedicatedTo = "";
        private string mCommentsPermission = "";
        /// <summary>
        /// Stays null until DataBind or BuildStoredProcedureParameterValues assigns a list. Render
        /// uses null here to choose the "creating new content" header over the "editing" header.
        /// </summary>
        private ArrayList mTitle = null;
        private ArrayList mDescription = null;
        /// <summary>
        /// Holds one HttpPostedFile or null per culture. Only BuildStoredProcedureParameterValues
        /// fills it, and Render never reads it.
        /// </summary>
        private ArrayList mMultiMediaFile = null;
        /// <summary>
        /// Stored file paths, one per culture, taken from the content markup in DataBind. Render
        /// uses them to show a link to the current file.
        /// </summary>
        private ArrayList mMultiMediaFileName = null;
        /// <summary>
        /// Width and height stay as the text that was entered or stored, for example "400". They
        /// are not parsed to numbers here.
        /// </summary>
        private ArrayList mMultiMediaWidth = null;
        private ArrayList mMultiMediaHeight = null;
        private ArrayList mFlashVars = null;
        private ArrayList mAbstract = null;
        private ArrayList mTag = null;
        /// <summary>
        /// Holds boxed bool values. Render unboxes them with a cast, so any other element type
        /// would throw there.
        /// </summary>
        private ArrayList mHidden = null;
        /// <summary>
        /// Culture codes that line up by index with every other per-culture list. Render matches
        /// them to configured cultures after trimming and lowercasing both sides.
        /// </summary>
        private ArrayList mCulture = null;
        /// <summary>
        /// Defaults to true, so Render appends the simplified/traditional Chinese conversion
        /// control unless a caller turns it off.
        /// </summary>
        private bool mRenderSimplifiedChineseTraditionalChineseTranslateCheckbox = true;
        /// <summary>
        /// When this is empty or whitespace, Render asks CommonHelper.RedirectBack for the target.
        /// The posted hidden field later replaces it.
        /// </summary>
        private string mRedirectBack = "";

        /// <summary>
        /// 构造函数
        /// </summary>
        public MultiMediaUI()
        {

        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="pUserName">用户</param>
        public MultiMediaUI(string pUserName)
        {
            UserName = pUserName;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="pUserName">用户</param>
        /// <param name="pBaseUrl">应用程序基路径</param>
        /// <param name="pThisContextPage">当前上下文页面位置</param>
        /// <param name="pClientImagesLogicalPath">客户端图像文件(表情和图标)逻辑路径</param>
        public MultiMediaUI(string pUserName, string pBaseUrl, string pThisContextPage, string pClientImagesLogicalPath)
            : this(pUserName)
        {
            // The one-argument constructor runs first, so UserName is already set when these three
            // values are assigned.
            BaseUrl = pBaseUrl;
            ThisContextPage = pThisContextPage;
            mClientImagesLogicalPath = pClientImagesLogicalPath;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="pUserName">用户</param>
        /// <param name="pBaseUrl">应用程序基路径</param>
        /// <param name="pThisContextPage">当前上下文页面位置</param>
        /// <param name="pClientImagesLogicalPath">客户端图像文件(表情和图标)逻辑路径</param>
        /// <param name="pKnowledgeItem">知识内容项目ID</param>
        public MultiMediaUI(string pUserName, string pBaseUrl, string pThisContextPage, string pClientImagesLogicalPath, int pKnowledgeItem)
            : this(pUserName,pBaseUrl,pThisContextPage,pClientImagesLogicalPath)
        {
            // Chains through the four-argument constructor, so all five arguments end up set.
            // DataBind later uses this id.
            mKnowledgeItem = pKnowledgeItem;
        }

        /// <summary>
        /// 客户端图像文件(表情和图标)逻辑路径
        /// </summary>
        public string ClientImagesLogicalPath
        {
            get { return mClientImagesLogicalPath; }
            set { mClientImagesLogicalPath = value; }
        }

            /// <summary>
        /// 知识内容项目ID
        /// </summary>
        public int KnowledgeItem
        {
            get { return mKnowledgeItem; }
            set { mKnowledgeItem = value; }
        }

        /// <summary>
        /// 序列号
        /// </summary>
        public int Serial
        {
            get { return mSerial; }
            set { mSerial = value; }
        }

        /// <summary>
        /// 更新时间（自动生成）
        /// </summary>
        public DateTime UpdateTime
        {
            get { return mUpdateTime; }
            set { mUpdateTime = value; }
        }

        /// <summary>
        /// 编辑权限
        /// </summary>
        public string Editor
        {
            get { return mEditor; }
            set { mEditor = value; }
        }

        /// <summary>
        /// 访问权限
        /// </summary>
        public string DedicatedTo
        {
            get { return mDedicatedTo; }
            set { mDedicatedTo = value; }
        }

        /// <summary>
        /// 评论权限
        /// </summary>
        public string CommentsPermission
        {
            get { return mCommentsPermission; }
            set { mCommentsPermission = value; }
        }

        /// <summary>
        /// 标题
        /// </summary>
        public ArrayList Title
        {
            // A null value tells Render the item is new. After DataBind it is a list, empty when
            // no content rows exist, so the editing header appears even then.
            get { return mTitle; }
            set { mTitle = value; }
        }

        /// <summary>
        /// 描述
        /// </summary>
        public ArrayList Description
        {
            get { return mDescription; }
            set { mDescription = value; }
        }

        /// <summary>
        /// HttpFilePost多媒体文件对象
        /// </summary>
        public ArrayList MultiMediaFile
        {
            // Entries are HttpPostedFile objects or null, in the order of CommonHelper.Cultures,
            // as built by BuildStoredProcedureParameterValues.
            get { return mMultiMediaFile; }
            set { mMultiMediaFile = value; }
        }

        /// <summary>
        /// 多媒体文件名
        /// </summary>
        public ArrayList MultiMediaFileName
        {
            // Paths recovered from stored content by DataBind. BuildStoredProcedureParameterValues
            // does not rebuild this list.
            get { return mMultiMediaFileName; }
            set { mMultiMediaFileName = value; }
        }

        /// <summary>
        /// 多媒体宽度
        /// </summary>
        public ArrayList MultiMediaWidth
        {
            get { return mMultiMediaWidth; }
            set { mMultiMediaWidth = value; }
        }

        /// <summary>
        /// 多媒体高度
        /// </summary>
        public ArrayList MultiMediaHeight
        {
            get { return mMultiMediaHeight; }
            set { mMultiMediaHeight = value; }
        }

        /// <summary>
        /// FlashVars参数包
        /// </summary>
        public ArrayList FlashVars
        {
            get { return mFlashVars; }
            set { mFlashVars = value; }
        }

        /// <summary>
        /// 摘要
        /// </summary>
        public ArrayList Abstract
        {
            get { return mAbstract; }
            set { mAbstract = value; }
        }

        /// <summary>
        /// 标签
        /// </summary>
        public ArrayList Tag
        {
            get { return mTag; }
            set { mTag = value; }
        }

        /// <summary>
        /// 隐藏
        /// </summary>
        public ArrayList Hidden
        {
            // Each element is a bool; true marks the culture's content as hidden.
            get { return mHidden; }
            set { mHidden = value; }
        }

        /// <summary>
        /// 语言文化
        /// </summary>
        public ArrayList Culture
        {
            get { return mCulture; }
            set { mCulture = value; }
        }

        /// <summary>
        /// 呈现简体和繁体中文转换
        /// </summary>
        public bool RenderSimplifiedChineseTraditionalChineseTranslateCheckbox
        {
            get { return mRenderSimplifiedChineseTraditionalChineseTranslateCheckbox; }
            set { mRenderSimplifiedChineseTraditionalChineseTranslateCheckbox = value; }
        }

        /// <summary>
        /// 重定向返回
        /// </summary>
        public string RedirectBack
        {
            get { return mRedirectBack; }
            set { mRedirectBack = value; }
        }

        /// <summary>
        /// 显示
        /// </summary>
        public string Render()
        {
            // Receives the builder's text only after every step succeeds. On an exception it is
            // cleared and the exception is rethrown, so callers never get partial markup.
            string returnValue = "";
            StringBuilder builder = new StringBuilder("");

            try
            {
                // A single PortalInput serves every row: controls are added to pi and then written
                // with pi.Render() before the closing </tr>. The add calls for a row must
                // therefore come before that row's Render call.
                PortalInput.PortalInput pi = new PortalInput.PortalInput();
                string redirectBack = "";

                //内容属性
                builder.Append("<a name='UiBookmark' id='UiBookmark'></a>");
                // The right-hand cell of the header: the section caption plus a More/Less button
                // created with the key "Knp". That is the same key carried by the divContainerKnp
                // block below.
                string knpMoreLess = string.Format("<span class='GridHighlightHighlight' style='margin-right:5px;'>{0}</span><span>{1}</span> \n",
                                                    CommonHelper.GetResourceString("KnowledgeUI_CS_Render_KnowledgeHeader", "内容属性"),
                                                    CommonHelper.MoreLessButton(mClientImagesLogicalPath, "Knp", CommonHelper.GetResourceString("KnowledgeUI_CS_Render_KnowledgeHeaderMore", "打开内容属性"), CommonHelper.GetResourceString("KnowledgeUI_CS_Render_KnowledgeHeaderLess", "关闭内容属性"), GridTypeEnum.GridHighlight, false)
                                                    );
                // Chooses the header wording. A null title list means nothing has been bound or
                // posted yet, so the "creating" message is used; otherwise the "editing" message
                // is used. Both show ActionIndicatorTitle and the More/Less button.
                if (mTitle != null)
                {
                    builder.AppendFormat("<table {0}><tr><td class='GridHighlight' style='border-width:1px 0px 1px 1px;'><img src='{1}{2}' style='position:relative;top:2px;margin-right:12px;' />{3}<b>{4}</b></td><td class='GridHighlight' style='border-width:1px 1px 1px 0px;text-align:right;'>{5}</td></tr></table> \n\n",
                                         "width='100%' border='0' cellspacing='0' cellpadding='8'"
                                         , mClientImagesLogicalPath
                                         , CommonHelper.SystemElementActionIndicatorIconNaming()
                                         , CommonHelper.GetResourceString("MultiMediaUI_CS_Render_KnowledgeActionIndicatorModify", "您现在编辑的是当前页上的多媒体内容条目： ")
                                         , ActionIndicatorTitle
                                         , knpMoreLess
                                         );
                }
                else
                {
                    builder.AppendFormat("<table {0}><tr><td class='GridHighlight' style='border-width:1px 0px 1px 1px;'><img src='{1}{2}' style='position:relative;top:2px;margin-right:12px;' />{3} <b>{4}</b></td><td class='GridHighlight' style='border-width:1px 1px 1px 0px;text-align:right;'>{5}</td></tr></table> \n\n",
                                         "width='100%' border='0' cellspacing='0' cellpadding='8'"
                                         , mClientImagesLogicalPath
                                         , CommonHelper.SystemElementActionIndicatorIconNaming()
                                         , CommonHelper.GetResourceString("MultiMediaUI_CS_Render_KnowledgeActionIndicatorAdd", "您正在当前页上创建的是一个新的多媒体内容")
                                         , ActionIndicatorTitle
                                         , knpMoreLess
                                         );
                }

                // The properties block starts hidden with display:none and is only revealed on the
                // client.
                builder.Append("<div id='divContainerKnp' style='display:none;'> \n");

                builder.AppendFormat("<table id='KnowledgeKnowledge' {0}>\n", "width='100%' border='0' cellspacing='0' cellpadding='8'");
                builder.Append("<tr>\n");
                // Each property row pairs a caption cell, bordered "BL", with an input cell,
                // bordered "BR".
                pi.AddCaption(new PortalInput.PortalCaption(CommonHelper.GetResourceString("KnowledgeUI_CS_Render_KnowledgeSerial", "序列号"), new PortalTableElement("GridNormal", "1%", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
                // Posted back under the name textKnowledgeSerial, which
                // BuildStoredProcedureParameterValues reads.
                pi.AddTextBox(new PortalTextBox("KnowledgeSerial", "GridNormalTextBox", "100%", true, new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), mSerial.ToString()));
                builder.Append(pi.Render());
                builder.Append("</tr>\n");
                builder.Append("<tr>\n");
                pi.AddCaption(new PortalInput.PortalCaption(CommonHelper.GetResourceString("KnowledgeUI_CS_Render_KnowledgeUpdateTime", "发布时间"), new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
                // A year-to-second date picker preset to mUpdateTime.
                // BuildStoredProcedureParameterValues rebuilds the value from the six
                // selectKnowledgeUpdateTime... fields.
                pi.AddSelectDate(new PortalSelectDate(DatePartEnum.YearMonthDayHourMinuteSecond, "KnowledgeUpdateTime", "16.6%", new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), mUpdateTime));
                builder.Append(pi.Render());
                builder.Append("</tr>\n");
                builder.Append("<tr>\n");
                pi.AddCaption(new PortalInput.PortalCaption(CommonHelper.GetResourceString("KnowledgeUI_CS_Render_KnowledgeEditor", "编辑权限"), new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
                // Read back as textKnowledgeEditor and trimmed.
                pi.AddTextBox(new PortalTextBox("KnowledgeEditor", "GridNormalTextBox", "100%", false, new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), mEditor));
                builder.Append(pi.Render());
                builder.Append("</tr>\n");
                builder.Append("<tr>\n");
                pi.AddCaption(new PortalInput.PortalCaption(CommonHelper.GetResourceString("KnowledgeUI_CS_Render_KnowledgeDedicatedTo", "访问权限"), new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
                // Multi-line box read back as textKnowledgeDedicatedTo.
                pi.AddTextArea(new PortalTextArea("KnowledgeDedicatedTo", "GridNormalTextBox", "100%", 4, 40, new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), mDedicatedTo));
                builder.Append(pi.Render());
                builder.Append("</tr>\n");
                builder.Append("<tr>\n");
                pi.AddCaption(new PortalInput.PortalCaption(CommonHelper.GetResourceString("KnowledgeUI_CS_Render_KnowledgeCommentsPermission", "评论权限"), new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
                // Read back as textKnowledgeCommentsPermission.
                pi.AddTextArea(new PortalTextArea("KnowledgeCommentsPermission", "GridNormalTextBox", "100%", 4, 40, new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), mCommentsPermission));
                builder.Append(pi.Render());
                builder.Append("</tr>\n");
                builder.Append("</table>\n\n");

                // The footer grid with the description caption closes the properties section
                // inside the hidden div.
                PortalRoundCornerGrid prcKnowledge = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridFooter, CommonHelper.GetResourceString("KnowledgeUI_CS_Render_KnowledgeDescription", "内容描述"));
                builder.Append(prcKnowledge.Render());
                //内容属性

                builder.Append("</div> \n");

                builder.Append("<br/>\n");

                //多媒体内容多语言
                ArrayList headers = CommonHelper.Cultures;
                // These four lists grow together, one element per culture, so index i in each
                // describes the same tab when they are passed to PortalTab.
                ArrayList ids = new ArrayList();
                ArrayList texts = new ArrayList();
                ArrayList descriptions = new ArrayList();
                ArrayList displayTops = new ArrayList();

                if (headers != null)
                {
                    foreach (DictionaryEntry entry in headers)
                    {
                        // The tab id is the code with "-" changed to "_" and lowercased. For
                        // "zh-CN" that gives "Knowledgezh_cn", the same form used below for the
                        // default tab and the toggle events.
                        ids.Add(string.Format("Knowledge{0}", ((string)entry.Value).Replace("-", "_").ToLower()));

                        texts.Add((string)entry.Key);

                        descriptions.Add(string.Format("{0} {1}", (string)entry.Key, CommonHelper.GetResourceString("KnowledgeUI_CS_Render_KnowledgeCultureTips", "语种下的内容")));

                        string title = "";
                        string description = "";
                        string multiMediaFileName = "";
                        // The default size is the first run of digits in the AutoScaleWidth
                        // option. For "600px" that is "600"; with no digits the default is an
                        // empty string.
                        string multiMediaWidth = Regex.Match(CommonHelper.GetOption("AutoScaleWidth"), "[\\d]+").Value;
                        string multiMediaHeight = Regex.Match(CommonHelper.GetOption("AutoScaleWidth"), "[\\d]+").Value;
                        string flashVars = "";
                        string abstr = "";
                        string tag = "";
                        bool hidden = false;
                        // Becomes "on" only when the matched entry is hidden; that text is passed
                        // to the checkbox as its checked value.
                        string hiddenChecked = "";

                        // With no bound or posted cultures, every input for this tab keeps the
                        // defaults set just above.
                        if (mCulture != null)
                        {
                            for (int i = 0; i <= mCulture.Count - 1; i++)
                            {
                                // A trimmed, case-insensitive match, so "ZH-CN " matches "zh-CN".
                                // Index i is then read from all ten lists, so each of them must be
                                // at least as long as mCulture. DataBind builds them that way.
                                if (((string)mCulture[i]).Trim().ToLower() == ((string)entry.Value).Trim().ToLower())
                                {
                                    title = (string)mTitle[i];
                                    description = (string)mDescription[i];
                                    multiMediaFileName = (string)mMultiMediaFileName[i];
                                    multiMediaWidth = (string)mMultiMediaWidth[i];
                                    multiMediaHeight = (string)mMultiMediaHeight[i];
                                    flashVars = (string)mFlashVars[i];
                                    abstr = (string)mAbstract[i];
                                    tag = (string)mTag[i];
                                    hidden = (bool)mHidden[i];

                                    if (hidden)
                                    {
                                        hiddenChecked = "on";
                                    }
                                    // Stops at the first matching index, so a later duplicate
                                    // culture entry is ignored.
                                    break;
                                }
                            }
                        }

                        // Each culture gets its own table, built in ssb. The finished text becomes
                        // that tab's content in displayTops.
                        StringBuilder ssb = new StringBuilder();
                        ssb.AppendFormat("<table id='KnowledgeKnowledgeContent' {0}>\n", "width='100%' border='0' cellspacing='0' cellpadding='8'");
                        ssb.Append("<tr>\n");
                        pi.AddLiteral(new PortalLiteral(string.Format("<div style='font-weight:bold;margin-bottom:9px;'>{0}</div>", CommonHelper.GetResourceString("KnowledgeUI_CS_Render_KnowledgeCultureTitle", "标题")), new PortalTableElement("GridNormal", 2, TalnodorCellOpenCloseEnum.CellOpen, "TBLR")));
                        // Named KnowledgeTitle plus the raw culture code, limited to 200
                        // characters by the validator, and read back as textKnowledgeTitle{code}.
                        pi.AddTextBox(
                                     new PortalTextBox(
                                                      string.Format("KnowledgeTitle{0}", entry.Value)
                                                     , "GridNormalTextBox"
                                                     , "100%"
                                                     , ""
                                                     , string.Format("title='{0}'", CommonHelper.GetResourceString("KnowledgeUI_CS_Render_KnowledgeCultureTitle", "标题"))
                                                     , new PortalMaxLengthValidator(200)
                                                     , new PortalTableElement("GridNormal", 2, TalnodorCellOpenCloseEnum.CellClose, "BLR")
                                                     , title
                                                      )
                                     );
                        ssb.Append(pi.Render());
                        ssb.Append("</tr>\n");
                        ssb.Append("<tr>\n");
                        pi.AddLiteral(new PortalLiteral(string.Format("<div style='font-weight:bold;margin-bottom:9px;'>{0}</div>", CommonHelper.GetResourceString("KnowledgeUI_CS_Render_KnowledgeCultureDescription", "描述")), new PortalTableElement("GridNormal", 2, TalnodorCellOpenCloseEnum.CellOpen, "BLR")));
                        // Uses the TinyMce class so the page's HTML editor can attach to it. The
                        // stored description passes through TinyCodeEscape before it is placed in
                        // the box.
                        pi.AddTextArea(
                                      new PortalTextArea(
                                                        string.Format("KnowledgeDescription{0}", entry.Value)
                                                        , "TinyMce"
                                                       , "100%"
                                                       , 10
                                                       , 100
                                                       , ""
                                                       , string.Format("title='{0}'", CommonHelper.GetResourceString("KnowledgeUI_CS_Render_KnowledgeCultureDescription", "描述"))
                                                       , new PortalTableElement("GridNormal", 2, TalnodorCellOpenCloseEnum.CellClose, "BLR")
                                                       , CommonHelper.TinyCodeEscape(description)
                                                        )
                                      );
                        ssb.Append(pi.Render());
                        ssb.Append("</tr>\n");
                        ssb.Append("<tr>\n");
                        pi.AddLiteral(new PortalLiteral(string.Format("<div style='font-weight:bold;margin-bottom:9px;'>{0}</div>", CommonHelper.GetResourceString("MultiMediaUI_CS_Render_MultiMediaFile", "多媒体文件")), new PortalTableElement("GridNormal", 2, TalnodorCellOpenCloseEnum.CellOpen, "BLR", false)));
                        // Embeds the nested Upload/Property tab pair for this culture, filled with
                        // the matched file name, size and FlashVars values.
                        pi.AddLiteral(new PortalLiteral(RenderMultiMediaFileUI(((string)entry.Value), multiMediaFileName, multiMediaWidth, multiMediaHeight, flashVars), new PortalTableElement("GridNormal", 2, TalnodorCellOpenCloseEnum.CellClose, "BLR")));
                        ssb.Append(pi.Render());
                        ssb.Append("</tr>\n");
                        ssb.Append("<tr>\n");
                        pi.AddLiteral(new PortalLiteral(string.Format("<div style='font-weight:bold;margin-bottom:9px;'>{0}</div>", CommonHelper.GetResourceString("KnowledgeUI_CS_Render_KnowledgeCultureAbstract", "摘要")), new PortalTableElement("GridNormal", 2, TalnodorCellOpenCloseEnum.CellOpen, "BLR")));
                        // The abstract editor follows the same pattern as the description, with 20
                        // instead of 10 as the third numeric argument, and is read back as
                        // textKnowledgeAbstract{code}.
                        pi.AddTextArea(
                                      new PortalTextArea(
                                                        string.Format("KnowledgeAbstract{0}", entry.Value)
                                                        , "TinyMce"
                                                       , "100%"
                                                       , 20
                                                       , 100
                                                       , ""
                                                       , string.Format("title='{0}'", CommonHelper.GetResourceString("KnowledgeUI_CS_Render_KnowledgeCultureAbstract", "摘要"))
                                                       , new PortalTableElement("GridNormal", 2, TalnodorCellOpenCloseEnum.CellClose, "BLR")
                                                       , CommonHelper.TinyCodeEscape(abstr)
                                                        )
                                      );
                        ssb.Append(pi.Render());
                        ssb.Append("</tr>\n");
                        ssb.Append("<tr>\n");
                        pi.AddLiteral(new PortalLiteral(string.Format("<div style='font-weight:bold;margin-bottom:9px;'>{0}</div>", CommonHelper.GetResourceString("KnowledgeUI_CS_Render_KnowledgeCultureTag", "标签")), new PortalTableElement("GridNormal", 2, TalnodorCellOpenCloseEnum.CellOpen, "BLR")));
                        // Tags are capped at 50 characters and read back as
                        // textKnowledgeTag{code}.
                        pi.AddTextBox(
                                     new PortalTextBox(
                                                       string.Format("KnowledgeTag{0}", entry.Value)
                                                      , "GridNormalTextBox"
                                                      , "100%"
                                                      , ""
                                                      , string.Format("title='{0}'", CommonHelper.GetResourceString("KnowledgeUI_CS_Render_KnowledgeCultureTag", "标签"))
                                                      , new PortalMaxLengthValidator(50)
                                                      , new PortalTableElement("GridNormal", 2, TalnodorCellOpenCloseEnum.CellClose, "BLR")
                                                      , tag
                                                       )
                                     );
                        ssb.Append(pi.Render());
                        ssb.Append("</tr>\n");
                        ssb.Append("<tr>\n");
                        pi.AddCaption(new PortalInput.PortalCaption(CommonHelper.GetResourceString("KnowledgeUI_CS_Render_KnowledgeCultureHidden", "隐藏当前语种下的内容"), new PortalTableElement("GridNormal", 2, TalnodorCellOpenCloseEnum.CellOpen, "BLR")));
                        // Read back as checkKnowledgeHidden{code}. Only the value "on" counts as
                        // hidden there.
                        pi.AddCheckBox(new PortalCheckBox(string.Format("KnowledgeHidden{0}", entry.Value), "", "style='position:relative;top:2px;'", new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellClose), hiddenChecked));
                        ssb.Append(pi.Render());
                        ssb.Append("</tr>\n");
                        ssb.Append("</table>\n\n");

                        // Added at the same index as the id, text and description added at the top
                        // of this iteration.
                        displayTops.Add(ssb.ToString());
                    }
                }

                // The HtmlEditSolution option picks the client editor: "2" wires TinyMceToggle for
                // the description and abstract editors, and any other value wires UEditorToggle.
                // Apart from that, both branches build the same tab control.
                if (CommonHelper.GetOption("HtmlEditSolution").Trim() == "2")
                {
                    //描述TinyMce编辑器和摘要TinyMce编辑器关闭
                    StringBuilder tabEvents = new StringBuilder("");
                    if (headers != null)
                    {
                        foreach (DictionaryEntry entry in headers)
                        {
                            string value = (string)entry.Value;

                            // For the code "en-US" this emits
                            // TinyMceToggle("divTabContentKnowledgeen_us","textKnowledgeDescriptionen-US").
                            // The div id uses the lowercased, underscored form, while the textarea
                            // id keeps the raw code.
                            tabEvents.AppendFormat(" TinyMceToggle(\"divTabContentKnowledge{0}\",\"textKnowledgeDescription{1}\"); ", value.Replace("-", "_").ToLower(), value);
                            tabEvents.AppendFormat(" TinyMceToggle(\"divTabContentKnowledge{0}\",\"textKnowledgeAbstract{1}\"); ", value.Replace("-", "_").ToLower(), value);
                        }
                    }

                    // The tab group is named KnowledgeMultiCulture. Its initially selected tab is
                    // built from the current thread culture in the same lowercased, underscored
                    // form as the ids, so it only selects a tab when that culture appears in
                    // CommonHelper.Cultures.
                    PortalInput.PortalTab headerPortalTab = new PortalInput.PortalTab(
                                                                                      BaseUrl
                                                                                      , mClientImagesLogicalPath
                                                                                      , "KnowledgeMultiCulture"
                                                                                      , ids
                                                                                      , texts
                                                                                      , descriptions
                                                                                      , displayTops
                                                                                      , string.Format("Knowledge{0}", Thread.CurrentThread.CurrentCulture.Name.Replace("-", "_").ToLower())
                                                                                      , tabEvents.ToString()
                                                                                      );
                    builder.Append(headerPortalTab.Render());
                }
                else
                {
                    //描述UEditor编辑器和摘要UEditor编辑器关闭
                    StringBuilder tabEvents = new StringBuilder("");
                    if (headers != null)
                    {
                        foreach (DictionaryEntry entry in headers)
                        {
                            string value = (string)entry.Value;

                            // Same pairing as the TinyMce branch, but calling UEditorToggle for
                            // the description and abstract editors of each culture.
                            tabEvents.AppendFormat(" UEditorToggle(\"divTabContentKnowledge{0}\",\"textKnowledgeDescription{1}\"); ", value.Replace("-", "_").ToLower(), value);
                            tabEvents.AppendFormat(" UEditorToggle(\"divTabContentKnowledge{0}\",\"textKnowledgeAbstract{1}\"); ", value.Replace("-", "_").ToLower(), value);
                        }
                    }

                    PortalInput.PortalTab headerPortalTab = new PortalInput.PortalTab(
                                                                                     BaseUrl
                                                                                     , mClientImagesLogicalPath
                                                                                     , "KnowledgeMultiCulture"
                                                                                     , ids
                                                                                     , texts
                                                                                     , descriptions
                                                                                     , displayTops
                                                                                     , string.Format("Knowledge{0}", Thread.CurrentThread.CurrentCulture.Name.Replace("-", "_").ToLower())
                                                                                     , tabEvents.ToString()
                                                                                     );
                    builder.Append(headerPortalTab.Render());
                }

                // Footer grid closing the multi-culture content area.
                PortalRoundCornerGrid prcKnowledgeContent = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridFooter, CommonHelper.GetResourceString("MultiMediaUI_CS_Render_MultiMediaContentDescription", "多媒体内容描述"));
                builder.Append(prcKnowledgeContent.Render());
                //多媒体内容多语言

                builder.Append("<br/>\n");

                //简体、繁体中文转换
                if (mRenderSimplifiedChineseTraditionalChineseTranslateCheckbox)
                {
                    // The conversion control is written only when the flag is true.
                    // BuildStoredProcedureParameterValues runs the conversion on title,
                    // description, tag and abstract.
                    builder.Append(Translation.TranslationCheckRender());
                }

                //重定向
                if (mRedirectBack.Trim().Length == 0)
                {
                    // An empty or whitespace-only mRedirectBack falls back to the helper's value.
                    redirectBack = CommonHelper.RedirectBack();
                }
                else
                {
                    redirectBack = mRedirectBack;
                }
                // The target is HTML-escaped into a hidden field so that quotes cannot end the
                // attribute. BuildStoredProcedureParameterValues reads it back into mRedirectBack.
                builder.AppendFormat("<input type='hidden' name='hiddenKnowledgeRedirectBack' id='hiddenKnowledgeRedirectBack' value='{0}' />", CommonHelper.HtmlEscape(redirectBack));

                returnValue = builder.ToString();
            }
            catch (Exception ex)
            {
                // Clears any partial result before the exception is rethrown to the caller.
                returnValue = "";

                throw ex;
            }

            return returnValue;
        }

        /// <summary>
        /// 呈现多媒体文件界面
        /// </summary>
        /// <param name="pCulture">多媒体文件的语种</param>
        /// <param name="pFileName">多媒体文件名</param>
        /// <param name="pWidth">多媒体文件宽度</param>
        /// <param name="pHeight">多媒体文件高度</param>
        /// <param name="pFlashVars">多媒体文件槽参数</param>
        /// <returns>呈现多媒体文件界面</returns>
        private string RenderMultiMediaFileUI(string pCulture, string pFileName, string pWidth, string pHeight, string pFlashVars)
        {
            // Uses its own builder and PortalInput, separate from the ones Render is filling while
            // it calls this method.
            StringBuilder builder = new StringBuilder("");
            PortalInput.PortalInput pi = new PortalInput.PortalInput();

            // Only "-" is replaced and the case is kept, so "zh-CN" becomes "zh_CN" for the tab
            // ids. Element names and table ids use the raw pCulture.
            string strCulture = pCulture.Replace("-", "_");
            // Parallel lists for the two inner tabs, Upload then Property, in the form PortalTab
            // expects.
            ArrayList texts = new ArrayList();
            ArrayList ids = new ArrayList();
            ArrayList descriptions = new ArrayList();
            ArrayList displayTops = new ArrayList();

            StringBuilder ussb = new StringBuilder("");
            ussb.AppendFormat("<table id='MultiMediaFileUpload{0}' {1}> \n", pCulture, "width='100%' border='0' cellspacing='0' cellpadding='14'");
            ussb.Append("<tr> \n");
            ussb.AppendFormat("<td class='GridNormal' {0}> \n", CommonHelper.TableCellBorderWidthStyle("TBLR"));
            // The file input is named per culture. BuildStoredProcedureParameterValues, however,
            // picks uploads by their position in Request.Files, not by this name.
            ussb.AppendFormat("<input class='GridNormalFile' type='file' name='fileMultiMediaFile{0}' id='fileMultiMediaFile{0}' title='{1}' style='width:100%;' /> \n", pCulture, CommonHelper.HtmlEscape(CommonHelper.GetResourceString("ResourceUI_CS_Render_FileUploadTips", "文件上传")));
            ussb.AppendFormat("</td> \n");
            ussb.Append("</tr> \n");
            // The link row appears only when a stored file name exists, which normally means
            // DataBind found one in the content markup.
            if (pFileName.Trim().Length > 0)
            {
                ussb.Append("<tr> \n");
                ussb.AppendFormat("<td class='GridNormal' {0}> \n", CommonHelper.TableCellBorderWidthStyle("BLR"));
                // The href gets the whole escaped path, while the visible text is only the final
                // segment, HTML-encoded. For "/files/intro.swf" the link text is "intro.swf".
                ussb.AppendFormat("<span class='Code'><a class='GridNormal' href='{0}'>{1}</a></span>", CommonHelper.HtmlEscape(pFileName), HttpUtility.HtmlEncode(Path.GetFileName(pFileName)));
                ussb.AppendFormat("</td> \n");
                ussb.Append("</tr> \n");
            }
            ussb.Append("</table> \n");
            // The Upload tab comes first; its id "Upload{strCulture}" is also the tab selected
            // when the group opens.
            ids.Add(string.Format("Upload{0}", strCulture));
            texts.Add(CommonHelper.GetResourceString("MultiMediaUI_CS_Render_MultiMediaFileUpload", "上传"));
            descriptions.Add(CommonHelper.GetResourceString("MultiMediaUI_CS_Render_MultiMediaFileUploadDscription", "上传多媒体文件"));
            displayTops.Add(ussb.ToString());

            //产生属性
            StringBuilder psb = new StringBuilder("");
            // The Property tab holds the width, height and FlashVars inputs inside a single cell.
            psb.AppendFormat("<table id='MultiMediaProperty{0}' {1}>\n", pCulture, "width='100%' border='0' cellspacing='0' cellpadding='14'");
            psb.Append("<tr> \n");
            psb.AppendFormat("<td class='GridNormal' {0}> \n", CommonHelper.TableCellBorderWidthStyle("TBLR"));
            pi.AddMisc(string.Format("<div style='margin-bottom:9px;'>{0}</div> \n", CommonHelper.GetResourceString("MultiMediaUI_CS_Render_MediaWidthTitle", "媒体宽度")));
            // Read back as textMultiMediaWidth{code}. The value is kept as entered, without a
            // numeric check here.
            pi.AddTextBox(new PortalTextBox(string.Format("MultiMediaWidth{0}", pCulture), "GridNormalTextBox", "100%", true, "", string.Format("title='{0}'", CommonHelper.GetResourceString("MultiMediaUI_CS_Render_MediaWidthDescription", "您的媒体的渲染宽度")), pWidth));
            pi.AddMisc("<br/><br/> \n");
            pi.AddMisc(string.Format("<div style='margin-bottom:9px;'>{0}</div> \n", CommonHelper.GetResourceString("MultiMediaUI_CS_Render_MediaHeightTitle", "媒体高度")));
            // Read back as textMultiMediaHeight{code}.
            pi.AddTextBox(new PortalTextBox(string.Format("MultiMediaHeight{0}", pCulture), "GridNormalTextBox", "100%", true, "", string.Format("title='{0}'", CommonHelper.GetResourceString("MultiMediaUI_CS_Render_MediaHeightDescription", "您的媒体的渲染高度")), pHeight));
            pi.AddMisc("<br/><br/> \n");
            pi.AddMisc(string.Format("<div style='margin-bottom:9px;'> \n"));
            pi.AddMisc(string.Format("<span>{0}</span> \n", CommonHelper.GetResourceString("MultiMediaUI_CS_Render_FlashVarsTitle", "FlashVars（仅用于 Flash）")));
            // The Less and More icons start in opposite display states. Each one passes itself
            // first to ToggleLessMore, together with the other icon and the help div, so clicking
            // switches which icon shows and the help display.
            pi.AddMisc(string.Format("<img id='img{0}Less' alt='{1}' title='{1}' style='display:none;cursor:pointer;' src='{2}{3}' onclick='javascript:ToggleLessMore(document.getElementById(\"img{0}Less\"),document.getElementById(\"img{0}More\"),document.getElementById(\"div{0}FlashVarsDescription\"),\"block\");' /> \n"
                , pCulture.Replace("-", "_")
                , CommonHelper.GetResourceString("Element_UI_Render_ShowMainMenuTitleOffsetDescription", "隐藏")
                , CommonHelper.HtmlEscape(mClientImagesLogicalPath)
                , CommonHelper.HtmlEscape(CommonHelper.SystemElementLessIconNaming(GridTypeEnum.GridNormal))));
            pi.AddMisc(string.Format("<img id='img{0}More' alt='{1}' title='{1}' style='display:inline;cursor:pointer;' src='{2}{3}' onclick='javascript:ToggleLessMore(document.getElementById(\"img{0}More\"),document.getElementById(\"img{0}Less\"),document.getElementById(\"div{0}FlashVarsDescription\"),\"block\");' /> \n"
                , pCulture.Replace("-", "_")
                , CommonHelper.GetResourceString("Element_UI_Render_HideMainMenuTitleOffsetDescription", "显示")
                , CommonHelper.HtmlEscape(mClientImagesLogicalPath)
                , CommonHelper.HtmlEscape(CommonHelper.SystemElementMoreIconNaming(GridTypeEnum.GridNormal))));
            // The FlashVars help text starts hidden until the More icon is clicked.
            pi.AddMisc(string.Format("<div id='div{0}FlashVarsDescription' style='display:none;'><span class='Code'>{1}</span></div> \n"
                , pCulture.Replace("-", "_")
                , CommonHelper.GetResourceString("MultiMediaUI_CS_Render_FlashVarsInstruction", "参数 FlashVars 的使用说明")));
            pi.AddMisc(string.Format("</div> \n"));
            // Read back as textFlashVars{code} and stored without conversion.
            pi.AddTextBox(new PortalTextBox(string.Format("FlashVars{0}", pCulture), "GridNormalTextBox", "100%", false, "", string.Format("title='{0}'", CommonHelper.GetResourceString("MultiMediaUI_CS_Render_FlashVarsDescription", "用于向 Flash 传递参数的 FlashVars 属性")), pFlashVars));
            psb.Append(pi.Render());
            psb.Append("</td> \n");
            psb.Append("</tr> \n");
            psb.Append("</table> \n");
            // The Property tab is added second, so it lines up with the second entry of ids, texts
            // and descriptions.
            ids.Add(string.Format("Property{0}", strCulture));
            texts.Add(CommonHelper.GetResourceString("MultiMediaUI_CS_Render_MultiMediaFileProperty", "属性"));
            descriptions.Add(CommonHelper.GetResourceString("MultiMediaUI_CS_Render_MultiMediaFilePropertyDescription", "设置多媒体属性"));
            displayTops.Add(psb.ToString());

            // The group name "MultiMedia{strCulture}" keeps each culture's nested tabs distinct.
            // No tab event script is passed here, unlike the outer culture tabs.
            PortalInput.PortalTab portalTab = new PortalInput.PortalTab(
                                                                       BaseUrl
                                                                       , mClientImagesLogicalPath
                                                                       , string.Format("MultiMedia{0}", strCulture)
                                                                       , ids
                                                                       , texts
                                                                       , descriptions
                                                                       , displayTops
                                                                       , string.Format("Upload{0}", strCulture)
                                                                       );
            builder.Append(portalTab.Render());

            return builder.ToString();
        }

        /// <summary>
        /// 解析当前语种界面显示的动作提示器标题
        /// </summary>
        public void ResolveActionIndicatorTitle(int pParent)
        {
            // An exception anywhere in this block is ignored, and ActionIndicatorTitle then keeps
            // its earlier value.
            try
            {
                PortalHashTable portalHashTable = new PortalHashTable();
                // pParent is sent as the KnowledgeItem parameter of PageDirectoryContentSelect.
                portalHashTable.Add("KnowledgeItem", pParent);
                ExecuteStoredProcedure eps = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "PageDirectoryContentSelect", portalHashTable);
                DataTable dt = (DataTable)eps.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.DataTable);
                if (dt.Rows.Count >= 1)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        // The culture comparison is case-insensitive and uses the current thread
                        // culture. Rows whose culture differs are skipped.
                        if (CommonHelper.ReplaceNullString(dr["Culture"].ToString()).ToLower() == Thread.CurrentThread.CurrentCulture.Name.ToLower())
                        {
                            this.ActionIndicatorTitle = CommonHelper.ReplaceNullString(dr["ActionIndicatorTitle"].ToString());
                            // The first matching row wins. If no row matches, ActionIndicatorTitle
                            // keeps its earlier value.
                            break;
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// 建立存储过程参数值
        /// </summary>
        public PortalHashTable BuildStoredProcedureParameterValues()
        {
            // Reads the current request through HttpContext.Current, so this only works while a
            // request is being handled.
            HttpRequest Request = HttpContext.Current.Request;
            PortalHashTable paramValues = new PortalHashTable();

            // Uploaded files are matched to cultures by their position in this collection in the
            // loop below.
            HttpFileCollection files = Request.Files;

            //初始化
            int serial = mSerial;
            // The locals start from the fields, but each one is replaced from the request before
            // the fields are written back.
            DateTime updateTime = mUpdateTime;
            string editor = mEditor;
            string dedicatedTo = mDedicatedTo;
            string commentsPermission = mCommentsPermission;

            ArrayList title = mTitle;
            ArrayList description = mDescription;
            ArrayList multiMediaFile = mMultiMediaFile;
            ArrayList multiMediaWidth = mMultiMediaWidth;
            ArrayList multiMediaHeight = mMultiMediaHeight;
            ArrayList flashVars = mFlashVars;
            ArrayList abstr = mAbstract;
            ArrayList tag = mTag;
            ArrayList hidden = mHidden;
            ArrayList culture = mCulture;
            string redirectBack = mRedirectBack;

            //赋予实参数

            serial = CommonHelper.ReplaceNullInt(Request.Form["textKnowledgeSerial"]);
            // A day past the end of the chosen month, for example day 31 in a 30-day month, is
            // taken as the month's last day.
            updateTime =
                        new DateTime(
                                     CommonHelper.ReplaceNullYear(Request.Form["selectKnowledgeUpdateTimeYear"]),
                                     CommonHelper.ReplaceNullMonth(Request.Form["selectKnowledgeUpdateTimeMonth"]),
                                     Math.Min(CommonHelper.ReplaceNullDay(Request.Form["selectKnowledgeUpdateTimeDay"]), DateTime.DaysInMonth(CommonHelper.ReplaceNullYear(Request.Form["selectKnowledgeUpdateTimeYear"]), CommonHelper.ReplaceNullMonth(Request.Form["selectKnowledgeUpdateTimeMonth"]))),
                                     CommonHelper.ReplaceNullHour(Request.Form["selectKnowledgeUpdateTimeHour"]),
                                     CommonHelper.ReplaceNullMinute(Request.Form["selectKnowledgeUpdateTimeMinute"]),
                                     CommonHelper.ReplaceNullSecond(Request.Form["selectKnowledgeUpdateTimeSecond"])
                                     );
            // Each scalar text field is run through ReplaceNullString and trimmed before being
            // stored.
            editor = CommonHelper.ReplaceNullString(Request.Form["textKnowledgeEditor"]).Trim();
            dedicatedTo = CommonHelper.ReplaceNullString(Request.Form["textKnowledgeDedicatedTo"]).Trim();
            commentsPermission = CommonHelper.ReplaceNullString(Request.Form["textKnowledgeCommentsPermission"]).Trim();

            // New lists replace the earlier ones, so posted values are never merged with bound
            // ones. mMultiMediaFileName is not among them and keeps what DataBind stored.
            title = new ArrayList();
            description = new ArrayList();
            multiMediaFile = new ArrayList();
            multiMediaWidth = new ArrayList();
            multiMediaHeight = new ArrayList();
            flashVars = new ArrayList();
            abstr = new ArrayList();
            tag = new ArrayList();
            hidden = new ArrayList();
            culture = new ArrayList();

            // Starts at -1 and is incremented at the top of each iteration, so the first culture
            // uses index 0 and the position tracks the order of CommonHelper.Cultures.
            int fileIndex = -1;
            foreach (DictionaryEntry entry in CommonHelper.Cultures)
            {
                fileIndex = fileIndex + 1;

                string strCulture = (string)entry.Value;

                title.Add(CommonHelper.ReplaceNullString(Request.Form[string.Format("textKnowledgeTitle{0}", strCulture)]).Trim());
                // Description and abstract are run through TinyMceClean after trimming; title and
                // tag are only trimmed.
                description.Add(CommonHelper.TinyMceClean(CommonHelper.ReplaceNullString(Request.Form[string.Format("textKnowledgeDescription{0}", strCulture)]).Trim()));
                tag.Add(CommonHelper.ReplaceNullString(Request.Form[string.Format("textKnowledgeTag{0}", strCulture)]).Trim());
                // Only a posted value of "on", case-insensitive, marks the culture hidden; a box
                // that was not posted gives false.
                if (CommonHelper.ReplaceNullString(Request.Form[string.Format("checkKnowledgeHidden{0}", strCulture)]).Trim().ToLower() == "on".Trim().ToLower())
                {
                    hidden.Add(true);
                }
                else
                {
                    hidden.Add(false);
                }
                abstr.Add(CommonHelper.TinyMceClean(CommonHelper.ReplaceNullString(Request.Form[string.Format("textKnowledgeAbstract{0}", strCulture)]).Trim()));
                // Width, height and FlashVars are stored as trimmed text, one entry per culture.
                multiMediaWidth.Add(CommonHelper.ReplaceNullString(Request.Form[string.Format("textMultiMediaWidth{0}", strCulture)]).Trim());
                multiMediaHeight.Add(CommonHelper.ReplaceNullString(Request.Form[string.Format("textMultiMediaHeight{0}", strCulture)]).Trim());
                flashVars.Add(CommonHelper.ReplaceNullString(Request.Form[string.Format("textFlashVars{0}", strCulture)]).Trim());

                // Picks the upload at this culture's position. With two cultures and two file
                // inputs where only the first holds a file, the list becomes [file, null].
                HttpPostedFile hpfMultiMediaFile = null;
                if (files != null)
                {
                    // When fewer files than cultures are posted, every culture gets null, even if
                    // one file was sent.
                    if (files.Count >= CommonHelper.Cultures.Count)
                    {
                        // A file counts only when it has content and a name, so an empty file
                        // input yields null.
                        if (files[fileIndex].ContentLength > 0 && files[fileIndex].FileName != "")
                        {
                            hpfMultiMediaFile = files[fileIndex];
                        }
                        else
                        {
                            hpfMultiMediaFile = null;
                        }
                    }
                    else
                    {
                        hpfMultiMediaFile = null;
                    }
                }
                else
                {
                    hpfMultiMediaFile = null;
                }
                multiMediaFile.Add(hpfMultiMediaFile);

                // The trimmed code is stored so that Render's case-insensitive match finds it
                // again.
                culture.Add(((string)entry.Value).Trim());
            }

            // Only these four text lists go through the Chinese conversion. File, size and
            // FlashVars values pass through unchanged.
            title = Translation.SimplifiedChineseTraditionalChineseConvert(title);
            description = Translation.SimplifiedChineseTraditionalChineseConvert(description);
            tag = Translation.SimplifiedChineseTraditionalChineseConvert(tag);
            abstr = Translation.SimplifiedChineseTraditionalChineseConvert(abstr);

            // The hidden field written by Render carries the redirect target across the post.
            redirectBack = CommonHelper.ReplaceNullString(Request.Form["hiddenKnowledgeRedirectBack"]).Trim();

            //回复公共M变量的值
            mSerial = serial;
            // The fields are refreshed from the post so that Render can redraw the submitted
            // values and callers can read the per-culture lists through the properties.
            mUpdateTime = updateTime;
            mEditor = editor;
            mDedicatedTo = dedicatedTo;
            mCommentsPermission = commentsPermission;

            mTitle = title;
            mDescription = description;
            mMultiMediaFile = multiMediaFile;
            mMultiMediaWidth = multiMediaWidth;
            mMultiMediaHeight = multiMediaHeight;
            mFlashVars = flashVars;
            mAbstract = abstr;
            mTag = tag;
            mHidden = hidden;
            mCulture = culture;
            mRedirectBack = redirectBack;

            //对于存储过程中没有的字段不予考虑
            paramValues.Add("Serial", serial);
            // Only the five scalar values become parameters. The per-culture lists are reached
            // only through the properties.
            paramValues.Add("UpdateTime", updateTime);
            paramValues.Add("Editor", editor);
            paramValues.Add("DedicatedTo", dedicatedTo);
            paramValues.Add("CommentsPermission", commentsPermission);

            return paramValues;
        }

        /// <summary>
        /// 绑定数据源
        /// </summary>
        public void DataBind()
        {
            try
            {
                // Loads the item's scalar settings with mKnowledgeItem as the key.
                PortalHashTable portalHashTable = new PortalHashTable("KnowledgeItem", mKnowledgeItem);
                ExecuteStoredProcedure eps = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "KnowledgeSelect", portalHashTable);
                DataTable dt = (DataTable)eps.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.DataTable);
                // Only the first row is used. With no rows the scalar fields keep their current
                // values.
                if (dt.Rows.Count >= 1)
                {
                    DataRow dr = dt.Rows[0];

                    mSerial = CommonHelper.ReplaceNullInt(dr["Serial"].ToString());
                    // A null stored time falls back to the current time rather than keeping the
                    // earlier field value.
                    mUpdateTime = CommonHelper.ReplaceNullDateTime(dr["UpdateTime"].ToString(), DateTime.Now);
                    mEditor = CommonHelper.ReplaceNullString(dr["Editor"].ToString());
                    mDedicatedTo = CommonHelper.ReplaceNullString(dr["DedicatedTo"].ToString());
                    mCommentsPermission = CommonHelper.ReplaceNullString(dr["CommentsPermission"].ToString());
                }

                // Loads one content row per stored culture for the same item.
                PortalHashTable portalHashTable1 = new PortalHashTable("KnowledgeItem", mKnowledgeItem);
                ExecuteStoredProcedure eps1 = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "KnowledgeContentSelect", portalHashTable1);
                DataTable dt1 = (DataTable)eps1.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.DataTable);

                // All per-culture lists except mMultiMediaFile are replaced before the loop, so
                // after DataBind mTitle is a list, possibly empty, even when no content rows
                // exist.
                this.mTitle = new ArrayList();
                this.mDescription = new ArrayList();
                this.mMultiMediaFileName = new ArrayList();
                this.mMultiMediaWidth = new ArrayList();
                this.mMultiMediaHeight = new ArrayList();
                this.mFlashVars = new ArrayList();
                this.mAbstract = new ArrayList();
                this.mTag = new ArrayList();
                this.mHidden = new ArrayList();
                this.mCulture = new ArrayList();

                if (dt1.Rows.Count >= 1)
                {
                    // Each row appends to every list once, which keeps index i aligned across all
                    // lists for the same culture.
                    foreach (DataRow dr in dt1.Rows)
                    {
                        mTitle.Add(CommonHelper.ReplaceNullString(dr["Title"].ToString()));
                        mAbstract.Add(CommonHelper.ReplaceNullString(dr["Abstract"].ToString()));
                        mTag.Add(CommonHelper.ReplaceNullString(dr["Tag"].ToString()));
                        mHidden.Add(CommonHelper.ReplaceNullBool(dr["Hidden"].ToString(), false));
                        mCulture.Add(CommonHelper.ReplaceNullString(dr["Culture"].ToString()));

                        string content = CommonHelper.ReplaceNullString(dr["Content"].ToString());

                        // Takes everything between "<!--MultiMedia" and "MultiMedia-->",
                        // case-insensitive. For "a<!--MultiMedia Width='400' MultiMedia-->b" the
                        // block is " Width='400' ". The match is greedy, so with several markers
                        // it runs from the first opening to the last closing; with none it is
                        // empty.
                        string multiMedia = Regex.Match(content, "(?<=\\<!--MultiMedia)[\\s\\S]+(?=MultiMedia--\\>)", RegexOptions.IgnoreCase).Value;

                        string multiMediaFileName = "";
                        try
                        {
                            // FileName is first decoded as Base64 UTF-8 text. If the value is not
                            // valid Base64, the catch keeps the raw attribute text. An empty match
                            // decodes to an empty string.
                            multiMediaFileName = Encoding.UTF8.GetString(Convert.FromBase64String(Regex.Match(multiMedia, "(?<=FileName=')[^']+(?=')", RegexOptions.IgnoreCase).Value));
                        }
                        catch
                        {
                            multiMediaFileName = Regex.Match(multiMedia, "(?<=FileName=')[^']+(?=')", RegexOptions.IgnoreCase).Value;
                        }

                        // Width and Height are plain attribute values. With Width='400' the result
                        // is "400"; without the attribute it is empty.
                        string multiMediaWidth = Regex.Match(multiMedia, "(?<=Width=')[^']+(?=')", RegexOptions.IgnoreCase).Value;

                        string multiMediaHeight = Regex.Match(multiMedia, "(?<=Height=')[^']+(?=')", RegexOptions.IgnoreCase).Value;

                        string flashVars = "";
                        try
                        {
                            // FlashVars follows the same decode-or-raw rule as FileName.
                            flashVars = Encoding.UTF8.GetString(Convert.FromBase64String(Regex.Match(multiMedia, "(?<=FlashVars=')[^']+(?=')", RegexOptions.IgnoreCase).Value));
                        }
                        catch
                        {
                            flashVars = Regex.Match(multiMedia, "(?<=FlashVars=')[^']+(?=')", RegexOptions.IgnoreCase).Value;
                        }

                        string description = "";
                        try
                        {
                            // The description comes from the Description attribute inside the
                            // markup block, decoded the same way, not from a column of the row.
                            description = Encoding.UTF8.GetString(Convert.FromBase64String(Regex.Match(multiMedia, "(?<=Description=')[^']+(?=')", RegexOptions.IgnoreCase).Value));
                        }
                        catch
                        {
                            description = Regex.Match(multiMedia, "(?<=Description=')[^']+(?=')", RegexOptions.IgnoreCase).Value;
                        }

                        // These appends complete the row's entry in the lists at the same index as
                        // its title, abstract, tag, hidden flag and culture.
                        mMultiMediaFileName.Add(multiMediaFileName);
                        mMultiMediaWidth.Add(multiMediaWidth);
                        mMultiMediaHeight.Add(multiMediaHeight);
                        mFlashVars.Add(flashVars);
                        mDescription.Add(description);

                        // There is no break here, so when several rows match the current culture
                        // the last one sets ActionIndicatorTitle.
                        if (CommonHelper.ReplaceNullString(dr["Culture"].ToString()).ToLower() == Thread.CurrentThread.CurrentCulture.Name.ToLower())
                        {
                            this.ActionIndicatorTitle = CommonHelper.ReplaceNullString(dr["ActionIndicatorTitle"].ToString());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Rethrows to the caller, so any list filling that already happened stays in the
                // fields.
                throw ex;
            }
        }

        /// <summary>
        /// 绑定当前序列
        /// </summary>
        /// <param name="pParent">目录</param>
        public void CurrentSerialBind(int pParent)
        {
            try
            {
                PortalHashTable portalHashTable = new PortalHashTable();
                // The directory type is sent as the enum name "Knowledge", with pParent as the
                // parent.
                portalHashTable.Add("KnowledgeDirectory", KnowledgeDirectoryEnum.Knowledge.ToString());
                portalHashTable.Add("Parent", pParent);
                // Serial is sent as null and then read back by name from the returned Hashtable.
                portalHashTable.Add("Serial", null);
                ExecuteStoredProcedure eps = new ExecuteStoredProcedure(
                                                                        CommonHelper.BuiltInConnectionString
                                                                        , "KnowledgeCurrentSerial"
                                                                        , portalHashTable
                                                                        );
                // Asks for a Hashtable result, which is then read by the key "Serial".
                Hashtable ht = (Hashtable)eps.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);
                if (ht != null)
                {
                    // When the call returns null, mSerial keeps its current value.
                    mSerial = CommonHelper.ReplaceNullInt(ht["Serial"].ToString());
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
