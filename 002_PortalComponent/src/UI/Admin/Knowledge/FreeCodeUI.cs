/*
 * Builds the admin edit form for a free-code knowledge item and moves its values between the
 * database, the HTML form and the posted request. DataBind or BuildStoredProcedureParameterValues
 * fill the scalar fields and seven parallel per-culture lists, where index i of Title,
 * Description, FreeCode, Abstract, Tag, Hidden and Culture all describe one culture. Render then
 * draws a collapsible attributes table plus one tab per entry of CommonHelper.Cultures, finding
 * each culture's values by matching it against the Culture list. The posted keys read back, such
 * as textKnowledgeTitle plus a culture code, correspond to the control names Render passes, so
 * renaming one side means renaming the other. ResolveActionIndicatorTitle and DataBind set the
 * banner title, and CurrentSerialBind supplies a serial for a new item.
 */
using System;
using System.Collections;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using System.Web.UI;
using System.Data;
using PortalComponent.BL;
using PortalComponent.BL.DataAccess;
using PortalComponent.UI;
using PortalComponent.UI.PortalInput;
using PortalComponent.UI.PortalDataPresentation;

namespace PortalComponent.UI.Admin.Knowledge {
  /// <summary>
  ///   FreeCodeUI用户界面的摘要说明。
  /// </summary>
  public class FreeCodeUI : PortalComponentBase {
    #region [初始化参数及属性声明]
      public PortalComponent.UI.Menu.Menu Menu = null;
      /// <summary>
      /// Bold text shown in the banner Render draws; ResolveActionIndicatorTitle or DataBind fill
      /// it from the row whose culture equals the current thread culture, and it stays empty when
      /// neither finds one.
      /// </summary>
      public string ActionIndicatorTitle = "";
      /// <summary>
      ///   客户端图片逻辑路径。
      /// </summary>
      public string ClientImagesLogicalPath { get { return mClientImagesLogicalPath; } set { mClientImagesLogicalPath = value; } }
      /// <summary>
      /// Joined straight onto the icon name in the banner's img src with no separator added, so any
      /// slash must already be part of this value or of the icon name; it is also handed to every
      /// PortalTab.
      /// </summary>
      private string mClientImagesLogicalPath = "";

      /// <summary>
      ///   当前处理内容的主键ID。
      /// </summary>
      public int KnowledgeItem { get { return mKnowledgeItem; } set { mKnowledgeItem = value; } }
      /// <summary>
      /// Primary key sent as the KnowledgeItem parameter to both select procedures in DataBind; it
      /// stays 0 until a constructor or the property sets it.
      /// </summary>
      private int mKnowledgeItem = 0;

      /// <summary>
      ///   内容序列号。
      /// </summary>
      public int Serial { get { return mSerial; } set { mSerial = value; } }
      /// <summary>
      /// Starts at 1; DataBind, CurrentSerialBind or a posted form replace it, and Render shows it
      /// in the serial text box.
      /// </summary>
      private int mSerial = 1;

      /// <summary>
      ///   发布时间。
      /// </summary>
      public DateTime UpdateTime { get { return mUpdateTime; } set { mUpdateTime = value; } }
      /// <summary>
      /// Set when the object is constructed, so a new item shows the current moment in the date
      /// picker.
      /// </summary>
      private DateTime mUpdateTime = DateTime.Now;

      /// <summary>
      ///   维护人。
      /// </summary>
      public string Editor { get { return mEditor; } set { mEditor = value; } }
      private string mEditor = "";

      /// <summary>
      ///   允许看到。
      /// </summary>
      public string DedicatedTo { get { return mDedicatedTo; } set { mDedicatedTo = value; } }
      /// <summary>
      /// Dedicated-to and comments-permission values are shown in 4-row text areas, so multi-line
      /// text is kept; the posted text is trimmed when read back.
      /// </summary>
      private string mDedicatedTo = "";

      /// <summary>
      ///   允许评论。
      /// </summary>
      public string CommentsPermission { get { return mCommentsPermission; } set { mCommentsPermission = value; } }
      private string mCommentsPermission = "";

      /// <summary>
      ///   标题。
      /// </summary>
      public ArrayList Title { get { return mTitle; } set { mTitle = value; } }
      /// <summary>
      /// Per-culture titles, aligned by index with Culture. The list is null until DataBind or
      /// BuildStoredProcedureParameterValues runs, and Render uses that null to pick the create-new
      /// banner text instead of the edit text.
      /// </summary>
      private ArrayList mTitle = null;

      /// <summary>
      ///   描述。
      /// </summary>
      public ArrayList Description { get { return mDescription; } set { mDescription = value; } }
      private ArrayList mDescription = null;

      /// <summary>
      ///   自由代码。
      /// </summary>
      public ArrayList FreeCode { get { return mFreeCode; } set { mFreeCode = value; } }
      /// <summary>
      /// Per-culture free code. DataBind takes it from a base64 attribute inside the stored
      /// content, the form posts it back as plain text, and it is never passed through the Chinese
      /// conversion.
      /// </summary>
      private ArrayList mFreeCode = null;

      /// <summary>
      ///   摘要。
      /// </summary>
      public ArrayList Abstract { get { return mAbstract; } set { mAbstract = value; } }
      private ArrayList mAbstract = null;

      /// <summary>
      ///   标签。
      /// </summary>
      public ArrayList Tag { get { return mTag; } set { mTag = value; } }
      private ArrayList mTag = null;

      /// <summary>
      ///   隐藏。
      /// </summary>
      public ArrayList Hidden { get { return mHidden; } set { mHidden = value; } }
      /// <summary>
      /// Render unboxes each entry with a Boolean cast, so every entry must hold a bool value, as
      /// the true and false added in BuildStoredProcedureParameterValues do.
      /// </summary>
      private ArrayList mHidden = null;

      /// <summary>
      ///   语种。
      /// </summary>
      public ArrayList Culture { get { return mCulture; } set { mCulture = value; } }
      /// <summary>
      /// Culture codes that key the other six lists. Render searches this list after trimming and
      /// lowercasing and, on a match, reads the same index from every other list, so each of those
      /// lists needs at least as many entries as this one.
      /// </summary>
      private ArrayList mCulture = null;

      /// <summary>
      ///   渲染简体中文繁体中文一键转换复选框。
      /// </summary>
      public bool RenderSimplifiedChineseTraditionalChineseTranslateCheckbox { get { return mRenderSimplifiedChineseTraditionalChineseTranslateCheckbox; } set { mRenderSimplifiedChineseTraditionalChineseTranslateCheckbox = value; } }
      /// <summary>
      /// Defaults to true, so Render appends the Translation checkbox markup unless a caller turns
      /// it off.
      /// </summary>
      private bool mRenderSimplifiedChineseTraditionalChineseTranslateCheckbox = true;

      /// <summary>
      ///   重定向到返回节点。
      /// </summary>
      public string RedirectBack { get { return mRedirectBack; } set { mRedirectBack = value; } }
      /// <summary>
      /// When blank, Render asks CommonHelper.RedirectBack for the target; otherwise this value
      /// goes into the hidden redirect field.
      /// </summary>
      private string mRedirectBack = "";
    #endregion

    #region [方法区]
      /// <summary>
      ///   构造方法。
      /// </summary>
      public FreeCodeUI() { }

      /// <summary>
      ///   构造方法。
      /// </summary>
      /// <param name="pUserName">用户名。</param>
      public FreeCodeUI(String pUserName) {
        // The longer constructors chain here first, so UserName is set before the base url, page
        // name and image path.
        this.UserName = pUserName;
      }

      /// <summary>
      ///   构造方法。
      /// </summary>
      /// <param name="pUserName">用户名。</param>
      /// <param name="pBaseUrl">基本地址。</param>
      /// <param name="pThisContextPage">当前系统页面文件名。</param>
      /// <param name="pClientImagesLogicalPath">客户端图片逻辑路径。</param>
      public FreeCodeUI(String pUserName, String pBaseUrl, String pThisContextPage, String pClientImagesLogicalPath)
        : this(pUserName) {
        this.BaseUrl = pBaseUrl;
        this.ThisContextPage = pThisContextPage;
        // Writes the backing field directly, with the same effect as the property setter.
        this.mClientImagesLogicalPath = pClientImagesLogicalPath;
      }

      /// <summary>
      ///   构造方法。
      /// </summary>
      /// <param name="pUserName">用户名。</param>
      /// <param name="pBaseUrl">基本地址。</param>
      /// <param name="pThisContextPage">当前系统页面文件名。</param>
      /// <param name="pClientImagesLogicalPath">客户端图片逻辑路径。</param>
      /// <param name="pKnowledgeItem">当前发布ID。</param>
      public FreeCodeUI(String pUserName, String pBaseUrl, String pThisContextPage, String pClientImagesLogicalPath, Int32 pKnowledgeItem)
        : this(pUserName, pBaseUrl, pThisContextPage, pClientImagesLogicalPath) {
        // Only stores the key; nothing is loaded until DataBind is called.
        this.mKnowledgeItem = pKnowledgeItem;
      }

      /// <summary>
      ///   渲染用户界面。
      /// </summary>
      public String Render() {
        // The result stays empty until the whole page string is built, and the catch resets it
        // before rethrowing, so a caller never receives partial HTML while the exception still
        // propagates.
        String RenderResult = "";
        StringBuilder RenderBuilder = new StringBuilder("");
        try {
          PortalInput.PortalInput iPortalInput = new PortalInput.PortalInput();

          // This local hides the RedirectBack property, which is why the redirect choice near the
          // end reads the field mRedirectBack directly.
          String RedirectBack = "";
          // Named anchor at the top of the form that a link fragment can jump to.
          RenderBuilder.Append("<a name='UiBookmark' id='UiBookmark'></a>");
          
          //渲染发布头部。
          String RenderGridHighlightTaskBar = String.Format(
            "<span class='GridHighlightHighlight' style='margin-right:5px;'>{0}</span>" +
            "<span>{1}</span> \n",
            CommonHelper.GetResourceString("KnowledgeUI_CS_Render_KnowledgeHeader", "内容属性"),
            CommonHelper.MoreLessButton(
              ClientImagesLogicalPath, "Knp",
              CommonHelper.GetResourceString("KnowledgeUI_CS_Render_KnowledgeHeaderMore", "打开内容属性"),
              CommonHelper.GetResourceString("KnowledgeUI_CS_Render_KnowledgeHeaderLess", "关闭内容属性"),
              GridTypeEnum.GridHighlight, false)
            );

          // A non-null Title list means data was bound or posted, so the banner uses the edit
          // wording; a null list, the state right after construction, uses the create-new wording.
          // The two format strings differ only in that text and one space.
          if (this.Title != null) {
            RenderBuilder.AppendFormat(
              "<table {0}><tr><td class='GridHighlight' style='border-width:1px 0px 1px 1px;'><img src='{1}{2}' style='position:relative;top:2px;margin-right:12px;' />{3}<b>{4}</b></td>" +
              "<td class='GridHighlight' style='border-width:1px 1px 1px 0px;text-align:right;'>{5}</td></tr></table> \n\n",
              "width='100%' border='0' cellspacing='0' cellpadding='8'",
              ClientImagesLogicalPath,
              CommonHelper.SystemElementActionIndicatorIconNaming(),
              CommonHelper.GetResourceString("FreeCodeUI_CS_Render_KnowledgeActionIndicatorModify", "您现在编辑的是当前页上的自由代码条目： "),
              ActionIndicatorTitle,
              RenderGridHighlightTaskBar
              );
          }
          else {
            RenderBuilder.AppendFormat(
              "<table {0}><tr><td class='GridHighlight' style='border-width:1px 0px 1px 1px;'><img src='{1}{2}' style='position:relative;top:2px;margin-right:12px;' />{3} <b>{4}</b></td>" +
              "<td class='GridHighlight' style='border-width:1px 1px 1px 0px;text-align:right;'>{5}</td></tr></table> \n\n",
              "width='100%' border='0' cellspacing='0' cellpadding='8'",
              ClientImagesLogicalPath,
              CommonHelper.SystemElementActionIndicatorIconNaming(),
              CommonHelper.GetResourceString("FreeCodeUI_CS_Render_KnowledgeActionIndicatorAdd", "您正在当前页上创建的是一个新的自由代码内容"),
              ActionIndicatorTitle,
              RenderGridHighlightTaskBar
              );
          }

          // Container for the attribute rows, hidden at first; the more/less button above was
          // built with the same Knp suffix, and the matching closing div is appended after the
          // footer grid.
          RenderBuilder.Append("<div id='divContainerKnp' style='display:none;'> \n");

          RenderBuilder.AppendFormat(@"<table id='KnowledgeKnowledge' {0}>
", "width='100%' border='0' cellspacing='0' cellpadding='8'");
          RenderBuilder.Append(@"<tr>
");
                  //序列号。
                  iPortalInput.AddCaption(
                    new PortalCaption(CommonHelper.GetResourceString("KnowledgeUI_CS_Render_KnowledgeSerial", "序列号"),
                    new PortalTableElement("GridNormal", "1%", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")
                    )
                    );

                  // Serial text box, filled with Serial.ToString().
                  iPortalInput.AddTextBox(
                    new PortalTextBox("KnowledgeSerial", "GridNormalTextBox", "100%", true,
                    new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), Serial.ToString()
                    )
                    );

                  // Each attribute row follows one pattern: a caption and one input are added to
                  // the shared iPortalInput, then its rendered markup is appended between that
                  // row's tr tags.
                  RenderBuilder.Append(iPortalInput.Render());
          RenderBuilder.Append(@"</tr>
");
          RenderBuilder.Append(@"<tr>
");
                  //发布时间。
                  iPortalInput.AddCaption(
                    new PortalCaption(CommonHelper.GetResourceString("KnowledgeUI_CS_Render_KnowledgeUpdateTime", "发布时间"),
                    new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")
                    )
                    );

                  // Date picker running from year down to second;
                  // BuildStoredProcedureParameterValues rebuilds the DateTime from the six posted
                  // selectKnowledgeUpdateTime part fields.
                  iPortalInput.AddSelectDate(
                    new PortalSelectDate(DatePartEnum.YearMonthDayHourMinuteSecond, "KnowledgeUpdateTime", "16.6%",
                    new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), UpdateTime
                    )
                    );

                  RenderBuilder.Append(iPortalInput.Render());
          RenderBuilder.Append(@"</tr>
");
          RenderBuilder.Append(@"<tr>
");
                  //编辑权限。
                  iPortalInput.AddCaption(
                    new PortalCaption(CommonHelper.GetResourceString("KnowledgeUI_CS_Render_KnowledgeEditor", "编辑权限"),
                    new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")
                    )
                    );

                  iPortalInput.AddTextBox(
                    new PortalTextBox("KnowledgeEditor", "GridNormalTextBox", "100%", false,
                    new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), Editor
                    )
                    );

                  RenderBuilder.Append(iPortalInput.Render());
          RenderBuilder.Append(@"</tr>
");
          RenderBuilder.Append(@"<tr>
");
                  //访问权限。
                  iPortalInput.AddCaption(
                    new PortalCaption(CommonHelper.GetResourceString("KnowledgeUI_CS_Render_KnowledgeDedicatedTo", "访问权限"),
                    new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")
                    )
                    );

                  // Access permission uses a 4-row, 40-column text area; the comments-permission
                  // row below uses the same shape.
                  iPortalInput.AddTextArea(
                    new PortalTextArea("KnowledgeDedicatedTo", "GridNormalTextBox", "100%", 4, 40,
                    new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), DedicatedTo
                    )
                    );

                  RenderBuilder.Append(iPortalInput.Render());
          RenderBuilder.Append(@"</tr>
");
          RenderBuilder.Append(@"<tr>
");
                  //评论权限。
                  iPortalInput.AddCaption(
                    new PortalCaption(CommonHelper.GetResourceString("KnowledgeUI_CS_Render_KnowledgeCommentsPermission", "评论权限"),
                    new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")
                    )
                    );

                  iPortalInput.AddTextArea(
                    new PortalTextArea("KnowledgeCommentsPermission", "GridNormalTextBox", "100%", 4, 40,
                    new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), CommentsPermission
                    )
                    );

                  RenderBuilder.Append(iPortalInput.Render());
          RenderBuilder.Append(@"</tr>
");
          RenderBuilder.Append(@"</table>

");
          //表格框架底部。
          PortalRoundCornerGrid iPortalRoundCornerGridKnowledgeDescription = new PortalRoundCornerGrid(
            PortalRoundCornerGridEnum.GridFooter,
            CommonHelper.GetResourceString("KnowledgeUI_CS_Render_KnowledgeDescription", "内容描述")
            );
          // Footer of the rounded grid, captioned with the content-description resource, closes
          // the attribute section before the container div ends.
          RenderBuilder.Append(iPortalRoundCornerGridKnowledgeDescription.Render());

          RenderBuilder.Append("</div> \n");
          RenderBuilder.Append("<br/>\n");
          //多语种展示。
          ArrayList mKnowledgeCultures = CommonHelper.Cultures;

          // Four parallel lists feed PortalTab: element ids, captions, tooltips and HTML content,
          // one entry per culture and all in the order of CommonHelper.Cultures.
          ArrayList pKnowledgeCultureTitle = new ArrayList();
          ArrayList pKnowledgeCultureTabTitle = new ArrayList();
          ArrayList pKnowledgeCultureTabTooltips = new ArrayList();
          ArrayList pKnowledgeCultureTabContent = new ArrayList();

          // Each entry's Key becomes the tab caption and its Value is the culture code used in
          // every control name; a null culture list yields no tabs, yet the tab control and footer
          // are still rendered.
          if (mKnowledgeCultures != null) { 
            foreach (DictionaryEntry de in mKnowledgeCultures) {
              // Tab id is Knowledge plus the code with hyphens turned into underscores and
              // lowercased; a code such as zh-CN gives Knowledgezh_cn, the same form the
              // selected-tab argument and the toggle scripts build.
              pKnowledgeCultureTitle.Add(String.Format("Knowledge{0}", ((String)de.Value).Replace("-", "_").ToLower()));
              //标题Tab标题。
              pKnowledgeCultureTabTitle.Add((String)de.Key);
              //标题Tab简要说明。
              pKnowledgeCultureTabTooltips.Add(String.Format("{0} {1}", (String)de.Key, CommonHelper.GetResourceString("KnowledgeUI_CS_Render_KnowledgeCultureTips", "语种下的内容")));

              // Defaults are empty and unchecked, so a culture with no stored row renders blank
              // inputs.
              String _Title = "";
              String _Description = "";
              String _FreeCode = "";
              String _Abstract = "";
              String _Tag = "";
              Boolean _Hidden = false;
              String _HiddenChecked = "";

              // Linear search by culture code. Both sides are trimmed and lowercased, so ' ZH-cn '
              // in Culture matches zh-CN from Cultures; the first match wins and the same index i
              // is read from all six other lists.
              if (mCulture != null) {
                for (int i = 0; i <= mCulture.Count - 1; i++) {
                  if (((String)mCulture[i]).Trim().ToLower() == ((String)de.Value).Trim().ToLower()) {
                    _Title = (String)mTitle[i];
                    _Description = (String)mDescription[i];
                    _FreeCode = (String)mFreeCode[i];
                    _Abstract = (String)mAbstract[i];
                    _Tag = (String)mTag[i];
                    _Hidden = (Boolean)mHidden[i];

                    // Only the string on marks the box as checked, the same value
                    // BuildStoredProcedureParameterValues later tests for in the posted form.
                    if (_Hidden) _HiddenChecked = "on";

                    break;
                  }
                }
              }

              // A fresh builder per culture collects that tab's table, which becomes one entry of
              // pKnowledgeCultureTabContent.
              StringBuilder RenderKnowledgeKnowledgeContentBuilder = new StringBuilder();
              RenderKnowledgeKnowledgeContentBuilder.AppendFormat(@"<table id='KnowledgeKnowledgeContent' {0}>
", "width='100%' border='0' cellspacing='0' cellpadding='8'");
              RenderKnowledgeKnowledgeContentBuilder.Append(@"<tr>
");
                    //标题表格行。
                    iPortalInput.AddLiteral(
                      new PortalLiteral(
                        String.Format(@"<div style='font-weight:bold;margin-bottom:9px;'>{0}</div>", CommonHelper.GetResourceString("KnowledgeUI_CS_Render_KnowledgeCultureTitle", "标题")),
                        new PortalTableElement("GridNormal", 2, TalnodorCellOpenCloseEnum.CellOpen, "TBLR")
                        )
                      );

                    // Title input is limited by a 200-character max-length validator; its name
                    // carries the raw culture code, hyphen included, which is what the posted key
                    // textKnowledgeTitle plus the code relies on.
                    iPortalInput.AddTextBox(
                      new PortalTextBox(
                        String.Format("KnowledgeTitle{0}", de.Value), "GridNormalTextBox", "100%", "",
                        String.Format(@"title='{0}'", CommonHelper.GetResourceString("KnowledgeUI_CS_Render_KnowledgeCultureTitle", "标题")),
                        new PortalMaxLengthValidator(200),
                        new PortalTableElement("GridNormal", 2, TalnodorCellOpenCloseEnum.CellClose, "BLR"), _Title
                        )
                      );

                    RenderKnowledgeKnowledgeContentBuilder.Append(iPortalInput.Render());
              RenderKnowledgeKnowledgeContentBuilder.Append(@"</tr>
");
              RenderKnowledgeKnowledgeContentBuilder.Append(@"<tr>
");
                    //描述表格行。
                    iPortalInput.AddLiteral(
                      new PortalLiteral(
                        String.Format(@"<div style='font-weight:bold;margin-bottom:9px;'>{0}</div>", CommonHelper.GetResourceString("KnowledgeUI_CS_Render_KnowledgeCultureDescription", "描述")),
                        new PortalTableElement("GridNormal", 2, TalnodorCellOpenCloseEnum.CellOpen, "BLR")
                        )
                      );

                    // Description uses the TinyMce class and a 10-row area; the stored text goes
                    // through TinyCodeEscape for display, and the posted text later goes through
                    // TinyMceClean.
                    iPortalInput.AddTextArea(
                      new PortalTextArea(
                        String.Format("KnowledgeDescription{0}", de.Value), "TinyMce", "100%", 10, 100, "",
                        String.Format(@"title='{0}'", CommonHelper.GetResourceString("KnowledgeUI_CS_Render_KnowledgeCultureDescription", "描述")),
                        new PortalTableElement("GridNormal", 2, TalnodorCellOpenCloseEnum.CellClose, "BLR"), CommonHelper.TinyCodeEscape(_Description)
                        )
                      );

                    RenderKnowledgeKnowledgeContentBuilder.Append(iPortalInput.Render());
              RenderKnowledgeKnowledgeContentBuilder.Append(@"</tr>
");
              RenderKnowledgeKnowledgeContentBuilder.Append(@"<tr>
");
                    //自由代码。
                    iPortalInput.AddLiteral(
                      new PortalLiteral(
                        String.Format(@"<div style='font-weight:bold;margin-bottom:9px;'>{0}</div>", CommonHelper.GetResourceString("FreeCodeUI_CS_Render_FreeCode", "自由代码")),
                        new PortalTableElement("GridNormal", 2, TalnodorCellOpenCloseEnum.CellOpen, "BLR", false)
                        )
                      );

                    // The free-code cell holds a nested single-tab control from RenderFreeCodeUI,
                    // given the raw culture code and the stored code.
                    iPortalInput.AddLiteral(
                      new PortalLiteral(
                        RenderFreeCodeUI(de.Value.ToString(), _FreeCode),
                        new PortalTableElement("GridNormal", 2, TalnodorCellOpenCloseEnum.CellClose, "BLR")
                      )
                      );

                    RenderKnowledgeKnowledgeContentBuilder.Append(iPortalInput.Render());
              RenderKnowledgeKnowledgeContentBuilder.Append(@"</tr>
");
              RenderKnowledgeKnowledgeContentBuilder.Append(@"<tr>
");
                    //摘要表格行。
                    iPortalInput.AddLiteral(
                      new PortalLiteral(
                        String.Format(@"<div style='font-weight:bold;margin-bottom:9px;'>{0}</div>", CommonHelper.GetResourceString("KnowledgeUI_CS_Render_KnowledgeCultureAbstract", "摘要")),
                        new PortalTableElement("GridNormal", 2, TalnodorCellOpenCloseEnum.CellOpen, "BLR")
                        )
                      );

                    // Abstract is built like the description but with 20 rows.
                    iPortalInput.AddTextArea(
                      new PortalTextArea(
                        String.Format("KnowledgeAbstract{0}", de.Value), "TinyMce", "100%", 20, 100, "",
                        String.Format(@"title='{0}'", CommonHelper.GetResourceString("KnowledgeUI_CS_Render_KnowledgeCultureAbstract", "摘要")),
                        new PortalTableElement("GridNormal", 2, TalnodorCellOpenCloseEnum.CellClose, "BLR"), CommonHelper.TinyCodeEscape(_Abstract)
                        )
                      );

                    RenderKnowledgeKnowledgeContentBuilder.Append(iPortalInput.Render());
              RenderKnowledgeKnowledgeContentBuilder.Append(@"</tr>
");
              RenderKnowledgeKnowledgeContentBuilder.Append(@"<tr>
");
                    //标签表格行。
                    iPortalInput.AddLiteral(
                      new PortalLiteral(
                        String.Format(@"<div style='font-weight:bold;margin-bottom:9px;'>{0}</div>", CommonHelper.GetResourceString("KnowledgeUI_CS_Render_KnowledgeCultureTag", "标签")),
                        new PortalTableElement("GridNormal", 2, TalnodorCellOpenCloseEnum.CellOpen, "BLR")
                        )
                      );

                    // Tags are limited to 50 characters by the validator.
                    iPortalInput.AddTextBox(
                      new PortalTextBox(
                        String.Format("KnowledgeTag{0}", de.Value), "GridNormalTextBox", "100%", "",
                        String.Format(@"title='{0}'", CommonHelper.GetResourceString("KnowledgeUI_CS_Render_KnowledgeCultureTag", "标签")),
                        new PortalMaxLengthValidator(50),
                        new PortalTableElement("GridNormal", 2, TalnodorCellOpenCloseEnum.CellClose, "BLR"), _Tag
                        )
                      );

                    RenderKnowledgeKnowledgeContentBuilder.Append(iPortalInput.Render());
              RenderKnowledgeKnowledgeContentBuilder.Append(@"</tr>
");
              RenderKnowledgeKnowledgeContentBuilder.Append(@"<tr>
");
                    //隐藏表格行。
                    iPortalInput.AddCaption(
                      new PortalCaption(CommonHelper.GetResourceString("KnowledgeUI_CS_Render_KnowledgeCultureHidden", "隐藏当前语种下的内容"),
                        new PortalTableElement("GridNormal", 2, TalnodorCellOpenCloseEnum.CellOpen, "BLR")
                        )
                      );

                    // Hidden flag checkbox; _HiddenChecked is on for hidden cultures and empty
                    // otherwise.
                    iPortalInput.AddCheckBox(
                      new PortalCheckBox(
                        String.Format("KnowledgeHidden{0}", de.Value), "", "style='position:relative;top:2px;'",
                        new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellClose), _HiddenChecked
                        )
                      );

                    RenderKnowledgeKnowledgeContentBuilder.Append(iPortalInput.Render());
              RenderKnowledgeKnowledgeContentBuilder.Append(@"</tr>
");
              RenderKnowledgeKnowledgeContentBuilder.Append(@"</table>

");
              // One content string per culture, kept in the same order as the id, caption and
              // tooltip lists.
              pKnowledgeCultureTabContent.Add(RenderKnowledgeKnowledgeContentBuilder.ToString());
            }
          }

          //富文本编辑器切换脚本。
          if (CommonHelper.GetOption("HtmlEditSolution").Trim() == "2") {
            // When the HtmlEditSolution option, trimmed, equals 2, TinyMceToggle calls are
            // generated; any other value selects UEditorToggle. Apart from the script function
            // name, the two branches build the same PortalTab.
            StringBuilder _ScriptUITranslateTinyMceToggle = new StringBuilder("");

            if (mKnowledgeCultures != null) {
              foreach (DictionaryEntry de in mKnowledgeCultures) {
                String LanguageKey = (String)de.Value;
            
                // For each culture, two calls link the tab's content div to its description and
                // abstract editors; for zh-CN this yields divTabContentKnowledgezh_cn paired with
                // textKnowledgeDescriptionzh-CN, with the div part transformed and the text-area
                // part left raw.
                _ScriptUITranslateTinyMceToggle.AppendFormat(
                  " TinyMceToggle(\"divTabContentKnowledge{0}\",\"textKnowledgeDescription{1}\"); ", LanguageKey.Replace("-", "_").ToLower(), LanguageKey
                  );
                _ScriptUITranslateTinyMceToggle.AppendFormat(
                  " TinyMceToggle(\"divTabContentKnowledge{0}\",\"textKnowledgeAbstract{1}\"); ", LanguageKey.Replace("-", "_").ToLower(), LanguageKey
                  );
              }
            }

            // The initially selected tab is derived from the current thread culture with the same
            // underscore-and-lowercase transform as the tab ids, so it can match a tab only when
            // that culture appears in CommonHelper.Cultures.
            PortalTab iPortalTabKnowledgeMultiCulture = new PortalTab(
              this.BaseUrl, this.mClientImagesLogicalPath, "KnowledgeMultiCulture",
              pKnowledgeCultureTitle, pKnowledgeCultureTabTitle, pKnowledgeCultureTabTooltips,
              pKnowledgeCultureTabContent,
              String.Format("Knowledge{0}", Thread.CurrentThread.CurrentCulture.Name.Replace("-", "_").ToLower()),
              _ScriptUITranslateTinyMceToggle.ToString()
              );

            RenderBuilder.Append(iPortalTabKnowledgeMultiCulture.Render());
          }
          else {
            // Same construction as the TinyMCE branch, with UEditorToggle calls instead.
            StringBuilder _ScriptUITranslateUEditorToggle = new StringBuilder("");

            if (mKnowledgeCultures != null) {
              foreach (DictionaryEntry de in mKnowledgeCultures) {
                String LanguageKey = (String)de.Value;
            
                _ScriptUITranslateUEditorToggle.AppendFormat(
                  " UEditorToggle(\"divTabContentKnowledge{0}\",\"textKnowledgeDescription{1}\"); ", LanguageKey.Replace("-", "_").ToLower(), LanguageKey
                  );
                _ScriptUITranslateUEditorToggle.AppendFormat(
                  " UEditorToggle(\"divTabContentKnowledge{0}\",\"textKnowledgeAbstract{1}\"); ", LanguageKey.Replace("-", "_").ToLower(), LanguageKey
                  );
              }
            }

            PortalTab iPortalTabKnowledgeMultiCulture = new PortalTab(
              this.BaseUrl, this.mClientImagesLogicalPath, "KnowledgeMultiCulture",
              pKnowledgeCultureTitle, pKnowledgeCultureTabTitle, pKnowledgeCultureTabTooltips,
              pKnowledgeCultureTabContent,
              String.Format("Knowledge{0}", Thread.CurrentThread.CurrentCulture.Name.Replace("-", "_").ToLower()),
              _ScriptUITranslateUEditorToggle.ToString()
              );

            RenderBuilder.Append(iPortalTabKnowledgeMultiCulture.Render());
          }
          // Footer captioned with the free-code content description closes the culture tabs.
          PortalRoundCornerGrid iPortalRoundCornerGridKnowledgeMultiCulture = new PortalRoundCornerGrid(
            PortalRoundCornerGridEnum.GridFooter,
            CommonHelper.GetResourceString("FreeCodeUI_CS_Render_FreeCodeContentDescription", "自由代码内容描述")
            );

          RenderBuilder.Append(iPortalRoundCornerGridKnowledgeMultiCulture.Render());

          RenderBuilder.Append("<br/>\n");
          
          // Translation checkbox markup, appended only while the property is true.
          if (RenderSimplifiedChineseTraditionalChineseTranslateCheckbox) RenderBuilder.Append(Translation.TranslationCheckRender());
          // A blank or whitespace-only property falls back to CommonHelper.RedirectBack. The
          // chosen target is HTML-escaped into a hidden field that
          // BuildStoredProcedureParameterValues reads back.
          if (mRedirectBack.Trim().Length == 0) RedirectBack = CommonHelper.RedirectBack();
          else RedirectBack = mRedirectBack;

          RenderBuilder.AppendFormat(
                        "<input type='hidden' name='hiddenKnowledgeRedirectBack' id='hiddenKnowledgeRedirectBack' value='{0}' />",
                        CommonHelper.HtmlEscape(RedirectBack)
                        );

          RenderResult = RenderBuilder.ToString();
        }
        catch (Exception ex) {
          RenderResult = "";
          throw ex;
        }

        return RenderResult;
      }

      /// <summary>
      /// Wraps one culture's free-code text area in a single-tab PortalTab. The area's name,
      /// textFreeCodeEdit plus the raw culture code, is the key BuildStoredProcedureParameterValues
      /// reads. Tab ids replace hyphens with underscores but keep the case, so zh-CN gives
      /// FreeCodezh_CN and the selected tab FreeCodeEditzh_CN, unlike the lowercased culture tab
      /// ids in Render.
      /// </summary>
      private String RenderFreeCodeUI(String pCulture, String pFreeCode) {
        StringBuilder RenderResult = new StringBuilder("");

        PortalInput.PortalInput iPortalInput = new PortalInput.PortalInput();

        String pTabId = pCulture.Replace("-", "_");
        ArrayList TabTitle = new ArrayList();
        ArrayList pTabTooltips = new ArrayList();
        ArrayList pTabDescription = new ArrayList();
        ArrayList TabContent = new ArrayList();

        StringBuilder _FreeCodeBuilder = new StringBuilder("");
        _FreeCodeBuilder.AppendFormat(@"<table id='FreeCodeEdit{0}' {1}> 
", pCulture, "width='100%' border='0' cellspacing='0' cellpadding='14'");
        _FreeCodeBuilder.Append(@"<tr> 
");
        _FreeCodeBuilder.AppendFormat(@"<td class='GridNormal' {0}> 
", CommonHelper.TableCellBorderWidthStyle("TBLR"));
        // HtmlEncode turns characters such as < and & into entities, so stored code containing
        // </textarea> cannot end the element early; the browser decodes them again in the value it
        // posts.
        _FreeCodeBuilder.AppendFormat(@"<textarea class='GridNormalTextBox' name='textFreeCodeEdit{0}' id='textFreeCodeEdit{0}' cols='40' rows='5' title='{1}' style='width:100%;height:120px;overflow:scroll;' />{2}</textarea> 
", pCulture, CommonHelper.HtmlEscape(CommonHelper.GetResourceString("FreeCodeUI_CS_Render_FreeCodeEdit", "自由代码编辑")), HttpUtility.HtmlEncode(pFreeCode));
        _FreeCodeBuilder.AppendFormat(@"</td> 
");
        _FreeCodeBuilder.Append(@"</tr> 
");
        _FreeCodeBuilder.Append(@"</table> 
");

        // This single title entry is the same string passed below as the selected tab, so that tab
        // opens selected.
        TabTitle.Add(String.Format("FreeCodeEdit{0}", pTabId));
        pTabTooltips.Add(CommonHelper.GetResourceString("FreeCodeUI_CS_Render_FreeCodeEdit", "编辑自由代码"));
        pTabDescription.Add(CommonHelper.GetResourceString("FreeCodeUI_CS_Render_FreeCodeEditDescription", "编辑自由代码"));
        TabContent.Add(_FreeCodeBuilder.ToString());

        // Built with the eight-argument PortalTab constructor, without the editor toggle script
        // the culture tabs receive.
        PortalTab iPortalTabKnowledgeMultiCulture = new PortalTab(
          this.BaseUrl, this.mClientImagesLogicalPath, String.Format("FreeCode{0}", pTabId),
          TabTitle, pTabTooltips, pTabDescription, TabContent, String.Format("FreeCodeEdit{0}", pTabId)
          );

        RenderResult.Append(iPortalTabKnowledgeMultiCulture.Render());

        return RenderResult.ToString();
      }

      /// <summary>
      ///   解决功能树目录对象动作向导条的标题。
      /// </summary>
      /// <param name="pParent">父。</param>
      public void ResolveActionIndicatorTitle(Int32 pParent) {
        // Loads the directory content rows for pParent, sent as the KnowledgeItem parameter, and
        // takes ActionIndicatorTitle from the first row whose Culture equals the current thread
        // culture name, ignoring case. When no row matches the title is unchanged, and every
        // exception is swallowed, so a failed query also leaves it unchanged.
        try {
          PortalHashTable pPlanet = new PortalHashTable("KnowledgeItem", pParent);
          ExecuteStoredProcedure iExecuteStoredProcedure =
            new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "PageDirectoryContentSelect", pPlanet);
          DataTable rDataTable = (DataTable)iExecuteStoredProcedure.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.DataTable);

          if (rDataTable.Rows.Count >= 1) {
            foreach (DataRow rDataRow in rDataTable.Rows) {
              if (CommonHelper.ReplaceNullString(rDataRow["Culture"].ToString()).ToLower() == Thread.CurrentThread.CurrentCulture.Name.ToLower()) {
                ActionIndicatorTitle = CommonHelper.ReplaceNullString(rDataRow["ActionIndicatorTitle"].ToString());
                break;
              }
            }
          }
        }
        catch { }
      }

      /// <summary>
      ///   创建当前实体对象的存储过程参数集合对象。
      /// </summary>
      /// <returns>当前实体对象的存储过程参数集合对象。</returns>
      public PortalHashTable BuildStoredProcedureParameterValues() {
        // Reads the current HTTP request, so this only works while a request is being served;
        // HttpContext.Current is null outside one.
        HttpRequest Request = System.Web.HttpContext.Current.Request;
        PortalHashTable iPortalHashTable = new PortalHashTable();
        
        Int32 __Serial = Serial;
        DateTime __UpdateTime = this.UpdateTime;
        String __Editor = Editor;
        String __DedicatedTo = DedicatedTo;
        String __CommentsPermission = this.CommentsPermission;

        ArrayList __Title = Title;
        ArrayList __Description = Description;
        ArrayList __FreeCode = FreeCode;
        ArrayList __Abstract = Abstract;
        ArrayList __Tag = Tag;
        ArrayList __Hidden = Hidden;
        ArrayList __Culture = Culture;

        String __RedirectBack = mRedirectBack;

        // Serial comes from the posted text box, converted by ReplaceNullInt.
        __Serial = CommonHelper.ReplaceNullInt(Request.Form["textKnowledgeSerial"]);

        // Each date part goes through its own ReplaceNull helper, which supplies a fallback when
        // the field is missing. A day past the end of the chosen month, such as 31 February, is
        // taken as the month's last day.
        __UpdateTime = new DateTime(
          CommonHelper.ReplaceNullYear(Request.Form["selectKnowledgeUpdateTimeYear"]),
          CommonHelper.ReplaceNullMonth(Request.Form["selectKnowledgeUpdateTimeMonth"]),
          Math.Min(CommonHelper.ReplaceNullDay(Request.Form["selectKnowledgeUpdateTimeDay"]), DateTime.DaysInMonth(CommonHelper.ReplaceNullYear(Request.Form["selectKnowledgeUpdateTimeYear"]), CommonHelper.ReplaceNullMonth(Request.Form["selectKnowledgeUpdateTimeMonth"]))), 
          CommonHelper.ReplaceNullHour(Request.Form["selectKnowledgeUpdateTimeHour"]),
          CommonHelper.ReplaceNullMinute(Request.Form["selectKnowledgeUpdateTimeMinute"]), 
          CommonHelper.ReplaceNullSecond(Request.Form["selectKnowledgeUpdateTimeSecond"])
          );
 
        // Scalar text fields are trimmed after ReplaceNullString, so surrounding whitespace is not
        // stored.
        __Editor = CommonHelper.ReplaceNullString(Request.Form["textKnowledgeEditor"]).Trim();
        __DedicatedTo = CommonHelper.ReplaceNullString(Request.Form["textKnowledgeDedicatedTo"]).Trim();
        __CommentsPermission = CommonHelper.ReplaceNullString(Request.Form["textKnowledgeCommentsPermission"]).Trim();

        // The lists are rebuilt from scratch, so the posted form fully replaces any previously
        // bound per-culture values.
        __Title = new ArrayList();
        __Description = new ArrayList();
        __FreeCode = new ArrayList();
        __Abstract = new ArrayList();
        __Tag = new ArrayList();
        __Hidden = new ArrayList();
        __Culture = new ArrayList();

        int z = -1;
        // Walks CommonHelper.Cultures in its own order and adds exactly one entry per culture to
        // each of the seven lists, keeping them aligned by index as Render requires.
        foreach (DictionaryEntry de in CommonHelper.Cultures) {
          z = z + 1;
          String LanguageKey = (String)de.Value;

          __Title.Add(CommonHelper.ReplaceNullString(Request.Form[String.Format("textKnowledgeTitle{0}", LanguageKey)]).Trim());
          // Description and abstract go through TinyMceClean after trimming; title, tag and free
          // code are only trimmed.
          __Description.Add(CommonHelper.TinyMceClean(CommonHelper.ReplaceNullString(Request.Form[String.Format("textKnowledgeDescription{0}", LanguageKey)]).Trim()));
          __Tag.Add(CommonHelper.ReplaceNullString(Request.Form[String.Format("textKnowledgeTag{0}", LanguageKey)]).Trim());
          // A checked box posts on; any other value, including a missing field for an unchecked
          // box, is stored as false. The comparison ignores case and surrounding spaces.
          if (CommonHelper.ReplaceNullString(Request.Form[String.Format("checkKnowledgeHidden{0}", LanguageKey)]).Trim().ToLower() == "on".Trim().ToLower()) __Hidden.Add(true);
          else __Hidden.Add(false);
          __Abstract.Add(CommonHelper.TinyMceClean(CommonHelper.ReplaceNullString(Request.Form[String.Format("textKnowledgeAbstract{0}", LanguageKey)]).Trim()));
          // Key matches the text area RenderFreeCodeUI writes: textFreeCodeEdit plus the raw
          // culture code.
          __FreeCode.Add(CommonHelper.ReplaceNullString(Request.Form[String.Format("textFreeCodeEdit{0}", LanguageKey)]).Trim());
          __Culture.Add(LanguageKey.Trim());
        }

        // Title, description, tag and abstract pass through
        // Translation.SimplifiedChineseTraditionalChineseConvert; the free code and the culture
        // codes are kept as posted.
        __Title = Translation.SimplifiedChineseTraditionalChineseConvert(__Title);
        __Description = Translation.SimplifiedChineseTraditionalChineseConvert(__Description);
        __Tag = Translation.SimplifiedChineseTraditionalChineseConvert(__Tag);
        __Abstract = Translation.SimplifiedChineseTraditionalChineseConvert(__Abstract);

        // Redirect target comes back from the hidden field Render wrote.
        __RedirectBack = CommonHelper.ReplaceNullString(Request.Form["hiddenKnowledgeRedirectBack"]).Trim();

        //赋值给属性实现数据回传。
        this.Serial = __Serial;
        this.UpdateTime = __UpdateTime;
        this.Editor = __Editor;
        this.DedicatedTo = __DedicatedTo;
        this.CommentsPermission = __CommentsPermission;

        // The properties receive the posted lists, so a later Render call shows the posted values.
        this.Title = __Title;
        this.Description = __Description;
        this.FreeCode = __FreeCode;
        this.Abstract = __Abstract;
        this.Tag = __Tag;
        this.Hidden = __Hidden;
        this.Culture = __Culture;

        this.RedirectBack = __RedirectBack;

        // The returned table holds only the five scalar values; the per-culture lists and the
        // redirect target reach callers through the properties set above, and KnowledgeItem is not
        // added.
        iPortalHashTable.Add("Serial", __Serial);
        iPortalHashTable.Add("UpdateTime", __UpdateTime);
        iPortalHashTable.Add("Editor", __Editor);
        iPortalHashTable.Add("DedicatedTo", __DedicatedTo);
        iPortalHashTable.Add("CommentsPermission", __CommentsPermission);

        return iPortalHashTable;
      }

      /// <summary>
      ///   数据绑定当前实体对象。
      /// </summary>
      public void DataBind() {
        // Two queries run: KnowledgeSelect supplies the scalar fields from its first row, and
        // KnowledgeContentSelect supplies one row per culture. When the first query returns no
        // rows, the scalars keep their current values.
        try {
          PortalHashTable pPlanet = new PortalHashTable("KnowledgeItem", mKnowledgeItem);
          ExecuteStoredProcedure iExecuteStoredProcedure =
            new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "KnowledgeSelect", pPlanet);
          DataTable rDataTable = (DataTable)iExecuteStoredProcedure.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.DataTable);

          if (rDataTable.Rows.Count >= 1) {
            DataRow rDataRow = rDataTable.Rows[0];

            Serial = CommonHelper.ReplaceNullInt(rDataRow["Serial"].ToString());
            UpdateTime = CommonHelper.ReplaceNullDateTime(rDataRow["UpdateTime"].ToString(), DateTime.Now);
            Editor = CommonHelper.ReplaceNullString(rDataRow["Editor"].ToString());
            DedicatedTo = CommonHelper.ReplaceNullString(rDataRow["DedicatedTo"].ToString());
            CommentsPermission = CommonHelper.ReplaceNullString(rDataRow["CommentsPermission"].ToString());
          }

          PortalHashTable pPlanetContent = new PortalHashTable("KnowledgeItem", mKnowledgeItem);
          ExecuteStoredProcedure iExecuteStoredProcedureContent =
            new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "KnowledgeContentSelect", pPlanetContent);
          DataTable rDataTableContent = (DataTable)iExecuteStoredProcedureContent.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.DataTable);

          // The lists are recreated before the content rows are read, so after DataBind Title is
          // never null, even with no content rows, and Render shows the edit banner.
          mTitle = new ArrayList();
          mDescription = new ArrayList();
          mFreeCode = new ArrayList();
          mAbstract = new ArrayList();
          mTag = new ArrayList();
          mHidden = new ArrayList();
          mCulture = new ArrayList();

          if (rDataTableContent.Rows.Count >= 1) {
            foreach (DataRow rDataRowContent in rDataTableContent.Rows) {
              mTitle.Add(CommonHelper.ReplaceNullString(rDataRowContent["Title"].ToString()));
              mAbstract.Add(CommonHelper.ReplaceNullString(rDataRowContent["Abstract"].ToString()));
              mTag.Add(CommonHelper.ReplaceNullString(rDataRowContent["Tag"].ToString()));
              // ReplaceNullBool with false as the fallback supplies the Hidden entry that Render
              // later unboxes.
              mHidden.Add(CommonHelper.ReplaceNullBool(rDataRowContent["Hidden"].ToString(), false));
              mCulture.Add(CommonHelper.ReplaceNullString(rDataRowContent["Culture"].ToString()));

              String DescriptionContent = CommonHelper.ReplaceNullString(rDataRowContent["Content"].ToString());
              // Description and free code are not read from columns of their own; both sit inside
              // a marker in Content of the form <!--FreeCode ... FreeCode-->. The greedy [\s\S]+
              // spans from the first opening marker to the last closing one, and without a marker
              // the match is empty, so both fields become empty.
              String DescriptionFreeCode = Regex.Match(DescriptionContent, @"(?<=\<!--FreeCode)[\s\S]+(?=FreeCode--\>)", RegexOptions.IgnoreCase).Value;

              String DescriptionFreeCodeContent = "";
              try {
                // Attribute values are decoded as base64 UTF-8 text. The pattern [^']+ needs at
                // least one character, so FreeCode='' gives an empty match and an empty result.
                DescriptionFreeCodeContent = Encoding.UTF8.GetString(Convert.FromBase64String(
                  Regex.Match(DescriptionFreeCode, @"(?<=FreeCode=')[^']+(?=')", RegexOptions.IgnoreCase).Value
                  ));
              }
              catch {
                // When the value is not valid base64, the raw attribute text is kept instead:
                // FreeCode='abc' has length 3, so FromBase64String throws and the field becomes
                // abc.
                DescriptionFreeCodeContent = Regex.Match(DescriptionFreeCode, @"(?<=FreeCode=')[^']+(?=')", RegexOptions.IgnoreCase).Value;
              }

              String DescriptionFreeCodeDescription = "";
              try {
                DescriptionFreeCodeDescription = Encoding.UTF8.GetString(Convert.FromBase64String(
                  Regex.Match(DescriptionFreeCode, @"(?<=Description=')[^']+(?=')", RegexOptions.IgnoreCase).Value
                  ));
              }
              catch {
                DescriptionFreeCodeDescription = Regex.Match(DescriptionFreeCode, @"(?<=Description=')[^']+(?=')", RegexOptions.IgnoreCase).Value;
              }

              // Both values are added in row order, staying aligned with the other five lists
              // filled for the same row.
              mFreeCode.Add(DescriptionFreeCodeContent);
              mDescription.Add(DescriptionFreeCodeDescription);
              // The loop does not stop at a match, so when several rows carry the current thread
              // culture, the last one's ActionIndicatorTitle is kept.
              if (CommonHelper.ReplaceNullString(rDataRowContent["Culture"].ToString()).ToLower() == Thread.CurrentThread.CurrentCulture.Name.ToLower()) ActionIndicatorTitle = CommonHelper.ReplaceNullString(rDataRowContent["ActionIndicatorTitle"].ToString());
            }
          }
        }
        catch (Exception ex) {
          // Exceptions from either query are passed on to the caller.
          throw ex;
        }
      }

      /// <summary>
      ///   当前序列新序号绑定。
      /// </summary>
      public void CurrentSerialBind(Int32 pParent) {
        // Asks KnowledgeCurrentSerial for the serial to use under pParent in the Knowledge
        // directory. The Serial parameter is sent as null and its value read from the returned
        // hashtable, which is expected to hold a Serial entry; a null hashtable leaves mSerial
        // unchanged.
        try {
          // KnowledgeDirectoryEnum.Knowledge.ToString() sends the member name Knowledge as text.
          PortalHashTable pPlanet = new PortalHashTable("KnowledgeDirectory", KnowledgeDirectoryEnum.Knowledge.ToString());
          pPlanet.Add("Parent", pParent);
          pPlanet.Add("Serial", null);

          ExecuteStoredProcedure iExecuteStoredProcedure =
            new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "KnowledgeCurrentSerial", pPlanet);
          Hashtable rHashtable = (Hashtable)iExecuteStoredProcedure.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);

          if (rHashtable != null)
            mSerial = CommonHelper.ReplaceNullInt(rHashtable["Serial"].ToString());
        }
        catch (Exception ex) {
          throw ex;
        }
      }
    #endregion
  }
}
