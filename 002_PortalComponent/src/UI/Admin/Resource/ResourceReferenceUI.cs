/*
 * Builds the HTML form for composing a resource reference code, and turns the posted form back
 * into such a code. Render reads the ReferenceCode field with a set of regular expressions and
 * fills defaults for anything absent. It passes those values to four option sections (keyword,
 * folder tree, result options, display options), which prefill their controls with them. When the
 * form is posted, BuildStoredProcedureParameterValues reads those controls from the current
 * request and writes a new code into ReferenceCode, so a following Render shows it. The Dialogue
 * flag switches between a plain page layout and a self-posting form with a submit button.
 */
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using PortalComponent.UI.Menu;
using PortalComponent.UI.PortalInput;
using PortalComponent.UI.PortalDataPresentation;

/// <summary>
/// 引用资源 - 用户界面
/// </summary>

namespace PortalComponent.UI.Admin.Resource
{

/// <summary>
/// Every renderer reads the instance fields, so the paths, Dialogue and ReferenceCode should be set
/// before Render is called. Apart from the property setter, BuildStoredProcedureParameterValues is
/// the only member that changes ReferenceCode after construction.
/// </summary>
public class ResourceReferenceUI:PortalComponentBase
  {
    // - - - - - - Variables/Properties
    public Menu.Menu Menu = null;

    private string mClientImagesLogicalPath="";
    public string ClientImagesLogicalPath
    {
      get { return mClientImagesLogicalPath; }
      set { mClientImagesLogicalPath=value; }
    }

    /// <summary>
    /// Logical path of the resource root. RenderResourceTree uses it as the tree root and puts it
    /// in front of the parsed folder. BuildStoredProcedureParameterValues strips it from the front
    /// of the posted folder, so the code itself holds only paths relative to this root.
    /// </summary>
    private string mResourceLogicalPath="";
    public string ResourceLogicalPath
    {
      get { return mResourceLogicalPath; }
      set { mResourceLogicalPath=value; }
    }

    /// <summary>
    /// When true, Render wraps the sections in a form that posts back to ThisContextPage in
    /// Generate mode and ends with a submit button. When false, the page ends with the reference
    /// code box instead. The keyword and code sections also swap their rounded grid header for a
    /// plain title table when this is set.
    /// </summary>
    private bool mDialogue=false;
    public bool Dialogue
    {
      get { return mDialogue; }
      set { mDialogue=value; }
    }

    /// <summary>
    /// Text shaped like
    /// [%rf(keyword)(count):d(folder):o(dd):r(flags):s(w,h):m(r,b):b(w,color,hover):ns(name,summary):t(tool,hover)%].
    /// rt replaces rf for tag search, and ds replaces d to include subfolders. Render parses it,
    /// and BuildStoredProcedureParameterValues overwrites it.
    /// </summary>
    private string mReferenceCode="";
    public string ReferenceCode
    {
      get { return mReferenceCode; }
      set { mReferenceCode=value; }
    }

    // - - - - - - Methods
    public ResourceReferenceUI()
    {
    }

    /// <summary>
    /// Sets the inherited user name, base URL and context page together with both logical paths.
    /// Dialogue keeps its default of false.
    /// </summary>
    public ResourceReferenceUI(
      string pUserName,
      string pBaseUrl,string pThisContextPage,
      string pClientImagesLogicalPath,
      string pResourceLogicalPath)
    {
      UserName=pUserName;
      BaseUrl=pBaseUrl;
      ThisContextPage=pThisContextPage;
      mClientImagesLogicalPath=pClientImagesLogicalPath;
      mResourceLogicalPath=pResourceLogicalPath;
    }

    /// <summary>
    /// Chains to the five-argument constructor so the shared fields are assigned first, then sets
    /// the dialogue flag.
    /// </summary>
    public ResourceReferenceUI(
      string pUserName,
      string pBaseUrl,string pThisContextPage,
      string pClientImagesLogicalPath,
      string pResourceLogicalPath,
      bool pDialogue):this(pUserName,pBaseUrl,pThisContextPage,pClientImagesLogicalPath,pResourceLogicalPath)
    {
      mDialogue=pDialogue;
    }

    /// <summary>
    /// Composes the fragment in a fixed order: bookmark anchor, an optional code box on top, an
    /// optional form opening, the keyword section, the folder tree, the result options, the display
    /// options, and then either the code box with its footer or the submit button and form close.
    /// Values parsed from ReferenceCode seed every control. Anything missing falls back to the
    /// defaults BuildStoredProcedureParameterValues also uses, so an empty code renders 4 results,
    /// date descending, 120 by 120 thumbnails and the default colors.
    /// </summary>
    public string Render()
    {
      // All sections append into this one builder. A helper that fails and returns an empty string
      // simply leaves its section out.
      StringBuilder mRender=new StringBuilder("");
      // Start of top bookmark jumping point
      mRender.Append("<a name='UiBookmark' id='UiBookmark'></a>\n");
      // Add Reference Code section if necessary:
      if (mReferenceCode.Trim().Length>0)
      {
        // Passing true drops the leading break and the description footer, giving a compact copy
        // of the current code above the options; this only happens when the code is non-blank.
        mRender.Append(RenderReferenceCode(true));
        mRender.Append("<br/>\n");
      }
      // Prepare for form submit
      string mRedirect="",mOnSubmit="";
      // In dialogue mode a single form spans every section up to the submit button, so all their
      // fields post together.
      if (mDialogue)
      {
        // The action is the context page with Generate mode attached, followed by
        // &ReferenceCategory=Resource; the enum value is formatted by its name.
        mRedirect=string.Format("{0}&ReferenceCategory={1}",CommonHelper.AttachPageMode2Url(ThisContextPage,PageModeEnum.Generate),ReferenceCategoryEnum.Resource);
        // The handler returns the result of RadioValidate for radioResourceItem, and a false
        // return cancels the submit.
        mOnSubmit="javascript:return RadioValidate(\"radioResourceItem\");";
        // Reference common JavaScript
        mRender.AppendFormat("<script type='text/javascript' src='{0}JavaScript/CommonJavaScript.js'></script> \n",BaseUrl);
        // The action URL is HTML-escaped because it sits in a single-quoted attribute and already
        // carries an ampersand-joined query string.
        mRender.AppendFormat("<form name='formResourceReferenceGenerate' id='formResourceReferenceGenerate' method='post' action='{0}' onsubmit='{1}'>\n",
                                                                                                               CommonHelper.HtmlEscape(mRedirect),
                                                                                                               mOnSubmit);
      }
      // Parse reference code
      Regex mResourceReferenceKeywordRegex=new Regex("(?<=\\[\\%r[ft]\\()[^\\)]*(?=\\))",RegexOptions.Multiline|RegexOptions.IgnoreCase);
      // The keyword pattern just above takes everything between [%rf( or [%rt( and the next
      // closing parenthesis, so a keyword holding ')' is cut off there. These two patterns only
      // test which prefix appears. All matching ignores case, so [%RF( also counts as a file-name
      // search.
      Regex mResourceReferenceKeywordFileNameRegex=new Regex("\\[\\%rf",RegexOptions.Multiline|RegexOptions.IgnoreCase);
      Regex mResourceReferenceKeywordTagRegex=new Regex("\\[\\%rt",RegexOptions.Multiline|RegexOptions.IgnoreCase);
      // Match returns the first hit, or an empty Value when there is none, which leaves the
      // keyword box blank. Example: [%rf(cat)(4):... gives cat, with by-file-name true and by-tag
      // false.
      string mResourceReferenceKeyword=mResourceReferenceKeywordRegex.Match(mReferenceCode).Value;
      bool mResourceReferenceKeywordByFileName=mResourceReferenceKeywordFileNameRegex.IsMatch(mReferenceCode);
      // When neither prefix is found, as with an empty code, both flags stay false and
      // RenderReferenceKeyword lets the ResourceSearchType cookie choose the radio.
      bool mResourceReferenceKeywordByTag=mResourceReferenceKeywordTagRegex.IsMatch(mReferenceCode);

      // The folder is the shortest text between :d( or :ds( and the next ):. For example,
      // [%rt(x)(4):ds(photos/a):o(dd):... yields photos/a, and an empty :d(): yields an empty
      // string, which checks the root radio. The second pattern only asks whether the ds form is
      // present, which ticks the include-subfolders box.
      Regex mResourceReferenceDirectoryRegex=new Regex("(?<=\\:d[s]*\\()[\\s\\S]*?(?=\\)\\:)",RegexOptions.Multiline|RegexOptions.IgnoreCase);
      Regex mResourceReferenceDirectoryIncludeSubDirectoryRegex=new Regex("\\:ds\\(",RegexOptions.Multiline|RegexOptions.IgnoreCase);
      string mResourceReferenceDirectory=mResourceReferenceDirectoryRegex.Match(mReferenceCode).Value;
      bool mResourceReferenceDirectoryIncludeSubDirectory=mResourceReferenceDirectoryIncludeSubDirectoryRegex.IsMatch(mReferenceCode);

      // The count is the run of digits in the parenthesised group right after the keyword group,
      // for example 12 in [%rf(cat)(12):.... A non-numeric count does not match, and the default 4
      // is used.
      Regex mResourceReferenceResultCountRegex=new Regex("(?<=\\[\\%r[tf]\\([^\\)]*\\)\\()\\d+(?=\\))",RegexOptions.Multiline|RegexOptions.IgnoreCase);
      // The order field and direction come from the two letters inside :o(..):. The first must be
      // n, d or s and the second a or d, so :o(sa): gives s and a, while any other pair matches
      // neither pattern.
      Regex mResourceReferenceResultOrderByRegex=new Regex("(?<=\\:o\\()[nds](?=[ad]\\)\\:)",RegexOptions.Multiline|RegexOptions.IgnoreCase);
      Regex mResourceReferenceResultOrderByOrderRegex=new Regex("(?<=\\:o\\([nds])[ad](?=\\)\\:)",RegexOptions.Multiline|RegexOptions.IgnoreCase);
      // Each flag pattern needs the :r(...): group to hold only the letters l, i, d, e, p, n, s, o
      // and t, and to contain its own letter, so order and repeats do not matter. Example: :r(nl):
      // sets lightbox and name. :r(): or a group with any other character sets no flag.
      Regex mResourceReferenceResultLighboxViewRegex=new Regex("\\:r\\([lidepnsot]*l[lidepnsot]*\\)\\:",RegexOptions.Multiline|RegexOptions.IgnoreCase);
      Regex mResourceReferenceResultDisplayInfoRegex=new Regex("\\:r\\([lidepnsot]*i[lidepnsot]*\\)\\:",RegexOptions.Multiline|RegexOptions.IgnoreCase);
      Regex mResourceReferenceResultDownloadLinkRegex=new Regex("\\:r\\([lidepnsot]*d[lidepnsot]*\\)\\:",RegexOptions.Multiline|RegexOptions.IgnoreCase);
      Regex mResourceReferenceResultEmbedCodeRegex=new Regex("\\:r\\([lidepnsot]*e[lidepnsot]*\\)\\:",RegexOptions.Multiline|RegexOptions.IgnoreCase);
      Regex mResourceReferenceResultPreviewRegex=new Regex("\\:r\\([lidepnsot]*p[lidepnsot]*\\)\\:",RegexOptions.Multiline|RegexOptions.IgnoreCase);
      Regex mResourceReferenceResultNameRegex=new Regex("\\:r\\([lidepnsot]*n[lidepnsot]*\\)\\:",RegexOptions.Multiline|RegexOptions.IgnoreCase);
      Regex mResourceReferenceResultSummaryRegex=new Regex("\\:r\\([lidepnsot]*s[lidepnsot]*\\)\\:",RegexOptions.Multiline|RegexOptions.IgnoreCase);
      Regex mResourceReferenceResultSummaryOverThumbRegex=new Regex("\\:r\\([lidepnsot]*o[lidepnsot]*\\)\\:",RegexOptions.Multiline|RegexOptions.IgnoreCase);
      Regex mResourceReferenceResultToolRegex=new Regex("\\:r\\([lidepnsot]*t[lidepnsot]*\\)\\:",RegexOptions.Multiline|RegexOptions.IgnoreCase);
      string mResourceReferenceResultCount=mResourceReferenceResultCountRegex.Match(mReferenceCode).Value;
      // An unmatched count, order field or direction falls back to 4, d and d, the same defaults
      // BuildStoredProcedureParameterValues starts from.
      if (mResourceReferenceResultCount.Trim().Length==0) mResourceReferenceResultCount="4";
      string mResourceReferenceResultOrderBy=mResourceReferenceResultOrderByRegex.Match(mReferenceCode).Value;
      if (mResourceReferenceResultOrderBy.Trim().Length==0) mResourceReferenceResultOrderBy="d";
      string mResourceReferenceResultOrderByOrder=mResourceReferenceResultOrderByOrderRegex.Match(mReferenceCode).Value;
      if (mResourceReferenceResultOrderByOrder.Trim().Length==0) mResourceReferenceResultOrderByOrder="d";
      // These nine booleans become the checked state of the nine checkboxes in RenderResultOption.
      bool mResourceReferenceResultLighboxView=mResourceReferenceResultLighboxViewRegex.IsMatch(mReferenceCode);
      bool mResourceReferenceResultDisplayInfo=mResourceReferenceResultDisplayInfoRegex.IsMatch(mReferenceCode);
      bool mResourceReferenceResultDownloadLink=mResourceReferenceResultDownloadLinkRegex.IsMatch(mReferenceCode);
      bool mResourceReferenceResultEmbedCode=mResourceReferenceResultEmbedCodeRegex.IsMatch(mReferenceCode);
      bool mResourceReferenceResultPreview=mResourceReferenceResultPreviewRegex.IsMatch(mReferenceCode);
      bool mResourceReferenceResultName=mResourceReferenceResultNameRegex.IsMatch(mReferenceCode);
      bool mResourceReferenceResultSummary=mResourceReferenceResultSummaryRegex.IsMatch(mReferenceCode);
      bool mResourceReferenceResultSummaryOverThumb=mResourceReferenceResultSummaryOverThumbRegex.IsMatch(mReferenceCode);
      bool mResourceReferenceResultTool=mResourceReferenceResultToolRegex.IsMatch(mReferenceCode);

      // Width and height are the two numbers in :s(w,h):, and the margins are the two in :m(r,b):.
      // Both numbers must be digits for either to match, so :s(120,): leaves both at their
      // defaults. The colon required before s keeps :ns( from being read as a size group.
      Regex mResourceReferenceDisplayThumbWidthRegex=new Regex("(?<=\\:s\\()\\d+(?=\\,\\d+\\)\\:)",RegexOptions.Multiline|RegexOptions.IgnoreCase);
      Regex mResourceReferenceDisplayThumbHeightRegex=new Regex("(?<=\\:s\\(\\d+\\,)\\d+(?=\\)\\:)",RegexOptions.Multiline|RegexOptions.IgnoreCase);
      Regex mResourceReferenceDisplayThumbMarginRigthRegex=new Regex("(?<=\\:m\\()\\d+(?=\\,\\d+\\)\\:)",RegexOptions.Multiline|RegexOptions.IgnoreCase);
      Regex mResourceReferenceDisplayThumbMarginBottomRegex=new Regex("(?<=\\:m\\(\\d+\\,)\\d+(?=\\)\\:)",RegexOptions.Multiline|RegexOptions.IgnoreCase);
      // The border width must be digits followed by two more comma-separated values. The border
      // color ends at the next comma and the hover color at the next ')'. Example:
      // :b(2,#000,#f00): gives 2, #000 and #f00.
      Regex mResourceReferenceDisplayThumbBorderWidthRegex=new Regex("(?<=\\:b\\()\\d+(?=\\,[^\\,]+\\,[^\\)]+\\)\\:)",RegexOptions.Multiline|RegexOptions.IgnoreCase);
      Regex mResourceReferenceDisplayThumbBorderColorRegex=new Regex("(?<=\\:b\\(\\d+\\,)[^\\,]+(?=\\,[^\\)]+\\)\\:)",RegexOptions.Multiline|RegexOptions.IgnoreCase);
      Regex mResourceReferenceDisplayThumbBorderColorHoverRegex=new Regex("(?<=\\:b\\(\\d+\\,[^\\,]+\\,)[^\\)]+(?=\\)\\:)",RegexOptions.Multiline|RegexOptions.IgnoreCase);
      // The name and summary colors come from :ns(a,b):. The tool colors come from :t(a,b) and
      // need %] directly after it, so they are only found when the t group closes the code.
      Regex mResourceReferenceDisplayNameFontColorRegex=new Regex("(?<=\\:ns\\()[^\\,]+(?=\\,[^\\)]+\\)\\:)",RegexOptions.Multiline|RegexOptions.IgnoreCase);
      Regex mResourceReferenceDisplaySummaryFontColorRegex=new Regex("(?<=\\:ns\\([^\\,]+\\,)[^\\)]+(?=\\)\\:)",RegexOptions.Multiline|RegexOptions.IgnoreCase);
      Regex mResourceReferenceDisplayToolFontColorRegex=new Regex("(?<=\\:t\\()[^\\,]+(?=\\,[^\\)]+\\)\\%\\])",RegexOptions.Multiline|RegexOptions.IgnoreCase);
      Regex mResourceReferenceDisplayToolHoverFontColorRegex=new Regex("(?<=\\:t\\([^\\,]+\\,)[^\\)]+(?=\\)\\%\\])",RegexOptions.Multiline|RegexOptions.IgnoreCase);
      string mResourceReferenceDisplayThumbWidth=mResourceReferenceDisplayThumbWidthRegex.Match(mReferenceCode).Value;
      string mResourceReferenceDisplayThumbHeight=mResourceReferenceDisplayThumbHeightRegex.Match(mReferenceCode).Value;
      string mResourceReferenceDisplayThumbMarginRigth=mResourceReferenceDisplayThumbMarginRigthRegex.Match(mReferenceCode).Value;
      string mResourceReferenceDisplayThumbMarginBottom=mResourceReferenceDisplayThumbMarginBottomRegex.Match(mReferenceCode).Value;
      string mResourceReferenceDisplayThumbBorderWidth=mResourceReferenceDisplayThumbBorderWidthRegex.Match(mReferenceCode).Value;
      string mResourceReferenceDisplayThumbBorderColor=mResourceReferenceDisplayThumbBorderColorRegex.Match(mReferenceCode).Value;
      string mResourceReferenceDisplayThumbBorderColorHover=mResourceReferenceDisplayThumbBorderColorHoverRegex.Match(mReferenceCode).Value;
      string mResourceReferenceDisplayNameFontColor=mResourceReferenceDisplayNameFontColorRegex.Match(mReferenceCode).Value;
      string mResourceReferenceDisplaySummaryFontColor=mResourceReferenceDisplaySummaryFontColorRegex.Match(mReferenceCode).Value;
      string mResourceReferenceDisplayToolFontColor=mResourceReferenceDisplayToolFontColorRegex.Match(mReferenceCode).Value;
      string mResourceReferenceDisplayToolHoverFontColor=mResourceReferenceDisplayToolHoverFontColorRegex.Match(mReferenceCode).Value;
      // Anything not found takes the defaults BuildStoredProcedureParameterValues also writes: 120
      // by 120 thumbnails, margins of 30, a border 1 wide in #888888 with #ff8888 on hover,
      // #888888 name, summary and tool text, and #ff8888 tool hover.
      if (mResourceReferenceDisplayThumbWidth.Trim().Length==0) mResourceReferenceDisplayThumbWidth="120";
      if (mResourceReferenceDisplayThumbHeight.Trim().Length==0) mResourceReferenceDisplayThumbHeight="120";
      if (mResourceReferenceDisplayThumbMarginRigth.Trim().Length==0) mResourceReferenceDisplayThumbMarginRigth="30";
      if (mResourceReferenceDisplayThumbMarginBottom.Trim().Length==0) mResourceReferenceDisplayThumbMarginBottom="30";
      if (mResourceReferenceDisplayThumbBorderWidth.Trim().Length==0) mResourceReferenceDisplayThumbBorderWidth="1";
      if (mResourceReferenceDisplayThumbBorderColor.Trim().Length==0) mResourceReferenceDisplayThumbBorderColor="#888888";
      if (mResourceReferenceDisplayThumbBorderColorHover.Trim().Length==0) mResourceReferenceDisplayThumbBorderColorHover="#ff8888";
      if (mResourceReferenceDisplayNameFontColor.Trim().Length==0) mResourceReferenceDisplayNameFontColor="#888888";
      if (mResourceReferenceDisplaySummaryFontColor.Trim().Length==0) mResourceReferenceDisplaySummaryFontColor="#888888";
      if (mResourceReferenceDisplayToolFontColor.Trim().Length==0) mResourceReferenceDisplayToolFontColor="#888888";
      if (mResourceReferenceDisplayToolHoverFontColor.Trim().Length==0) mResourceReferenceDisplayToolHoverFontColor="#ff8888";

      // Options for reference keyword
      mRender.Append(RenderReferenceKeyword(mResourceReferenceKeyword,mResourceReferenceKeywordByFileName,mResourceReferenceKeywordByTag));
      // Options for resource tree
      mRender.Append(RenderResourceTree(mResourceReferenceDirectory,mResourceReferenceDirectoryIncludeSubDirectory));
      // Options for result
      mRender.Append(RenderResultOption(mResourceReferenceResultCount,
                                                  mResourceReferenceResultOrderBy,
                                                  mResourceReferenceResultOrderByOrder,
                                                  mResourceReferenceResultLighboxView,
                                                  mResourceReferenceResultDisplayInfo,
                                                  mResourceReferenceResultDownloadLink,
                                                  mResourceReferenceResultEmbedCode,
                                                  mResourceReferenceResultPreview,
                                                  mResourceReferenceResultName,
                                                  mResourceReferenceResultSummary,
                                                  mResourceReferenceResultSummaryOverThumb,
                                                  mResourceReferenceResultTool));
      // Options for display
      mRender.Append(RenderDisplayOption(mResourceReferenceDisplayThumbWidth,mResourceReferenceDisplayThumbHeight,
                                         mResourceReferenceDisplayThumbMarginRigth,mResourceReferenceDisplayThumbMarginBottom,
                                         mResourceReferenceDisplayThumbBorderWidth,mResourceReferenceDisplayThumbBorderColor,mResourceReferenceDisplayThumbBorderColorHover,
                                         mResourceReferenceDisplayNameFontColor,
                                         mResourceReferenceDisplaySummaryFontColor,
                                         mResourceReferenceDisplayToolFontColor,mResourceReferenceDisplayToolHoverFontColor));
      // Outside dialogue mode the page ends with the code box and its description footer, and no
      // form or submit button is emitted here.
      if (!mDialogue)
        // Generate Reference Code Section
        mRender.Append(RenderReferenceCode(false));
      else
      {
        // The caption is looked up by resource key and HTML-escaped because it fills two
        // single-quoted attributes, value and title.
        mRender.AppendFormat("<input type='submit' name='submitResourceReferenceGenerate' id='submitResourceReferenceGenerate' value='{0}' title='{0}' style='margin-top:12px;width:150px;height:25px;'> \n",
                              CommonHelper.HtmlEscape(CommonHelper.GetResourceString("ReferenceResource_ASPX_UserInterFace_ButtonGenerateCaption","生成引用代码")));
        // Closes the form opened near the top of Render, after every section's controls.
        mRender.Append("</form> \n");
      }
      // Return results
      return mRender.ToString();
    }

    /// <summary>
    /// Renders the heading and the keyword row: a text box prefilled with the parsed keyword, and a
    /// pair of radios choosing file-name or tag search. Any exception inside is swallowed and
    /// yields an empty string, so Render then omits this section.
    /// </summary>
    private string RenderReferenceKeyword(string pKeyword,bool pByFileName,bool pByTag)
    {
      string mRender="";
      try
      {
        StringBuilder b=new StringBuilder("");
        PortalInput.PortalInput PortalInput=new PortalComponent.UI.PortalInput.PortalInput();
        // ------ Header
        PortalRoundCornerGrid PortalRoundCornerGridHeader;
        // Normal pages get the rounded grid header; the dialogue gets a plain one-row title table
        // with the same title text.
        if (!mDialogue)
        {
          PortalRoundCornerGridHeader=new PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridHeader,
                                                                CommonHelper.GetResourceString("ResourceReferenceUI_CS_Title","资源引用"));
          b.Append(PortalRoundCornerGridHeader.Render());
        }
        else
        {
          b.AppendFormat("<table {0}>\n","width='100%' border='0' cellspacing='0' cellpadding='6'");
          b.AppendFormat("<tr><td class='GridTitle'>{0}</td></tr>",
                         CommonHelper.GetResourceString("ResourceReferenceUI_CS_Title","资源引用"));
          b.Append("</table>\n\n");
        }
        // ------ Body
        // Start outer table
        b.AppendFormat("<table {0}>\n","width='100%' border='0' cellspacing='0' cellpadding='14'");
        b.AppendFormat("<tr><td class='GridNormal' {0}>\n",
                       CommonHelper.TableCellBorderWidthStyle("LR"));
        b.AppendFormat("<table {0}><tr><td class='GridNormal' {1}><b>{2}</b></td></tr></table>\n",
                       "width='100%' border='0' cellspacing='0' cellpadding='6'",
                       CommonHelper.TableCellBorderWidthStyle("TBRL"),
                       CommonHelper.GetResourceString("ResourceReferenceUI_CS_RenderReferenceKeyword_Title","引用关键词"));
        // Start inner table
        b.AppendFormat("<table {0}>\n","width='100%' border='0' cellspacing='0' cellpadding='14'");
        b.Append("<tr>\n");
        // Resource Keyword
        PortalInput.AddTextBox(new PortalTextBox("ResourceKeyword",
                                                 "GridNormalTextBox","100%",
                                                 new PortalTableElement("GridNormal",
                                                                        "50%",
                                                                        TalnodorCellOpenCloseEnum.CellOpenAndClose,"BL"),
                                                                pKeyword));
        // The keyword box takes half the row; the radio cell written below fills the other half.
        b.Append(PortalInput.Render());

        // Each string stays empty or becomes checked, and is written straight into its radio tag.
        string mResourceSearachTypeFileName="";
        string mResourceSearachTypeTag="";
        // With no rf or rt prefix in the code, the last choice stored in the ResourceSearchType
        // cookie decides. Only FileName, compared trimmed and in lower case, selects file-name
        // search. Anything else, including a missing cookie, selects tag search.
        if (!pByFileName && !pByTag)
        {
          string mResourceSearchType="";
          try
          {
            // A missing cookie makes the indexer return null, and the exception from reading Value
            // is caught below and treated as an empty choice.
            mResourceSearchType=CommonHelper.Unescape(HttpContext.Current.Request.Cookies["ResourceSearchType"].Value);
          }
          catch
          {
            mResourceSearchType="";
          }
          if (mResourceSearchType.Trim().ToLower()=="FileName".ToLower())
            mResourceSearachTypeFileName="checked";
          else
            mResourceSearachTypeTag="checked";
        }
        else
        {
          // A search type named in the code overrides the cookie.
          if (pByFileName) mResourceSearachTypeFileName="checked";
          if (pByTag) mResourceSearachTypeTag="checked";
        }

        // Both radios share the name radioResourceSearchType, and
        // BuildStoredProcedureParameterValues maps its posted value, FileName or Tag, to rf or rt.
        // Clicking a radio also passes its choice and 365 to CommonSetCookie under the name
        // ResourceSearchType, the cookie read above on the next render.
        b.AppendFormat("<td class='GridNormal' {0}><input type='radio' id='radioResourceSearchTypeFileName' name='radioResourceSearchType' value='FileName' onclick='javascript:CommonSetCookie(\"ResourceSearchType\",\"FileName\",365);' style='position:relative;top:2px;border:0px;background-color:transparent;' {1} />{2}<input type='radio' id='radioResourceSearchTypeTag' name='radioResourceSearchType' value='Tag' onclick='javascript:CommonSetCookie(\"ResourceSearchType\",\"Tag\",365);' style='position:relative;top:2px;margin-left:10px;border:0px;background-color:transparent;' {3} />{4}</td>\n",
                       CommonHelper.TableCellBorderWidthStyle("BR"),
                       mResourceSearachTypeFileName,CommonHelper.HtmlEscape(CommonHelper.GetResourceString("SearchResourceUI_CS_Render_ResourceSearchTypeFileName","搜索文件名")),
                       mResourceSearachTypeTag,CommonHelper.HtmlEscape(CommonHelper.GetResourceString("SearchResourceUI_CS_Render_ResourceSearchTypeTag","搜索标签")));
        b.Append("</tr>\n");
        // End of Inner table
        b.Append("</table>\n");
        // End of Outer Table
        b.Append("</td></tr>\n");
        b.Append("</table>\n");
        // - - - - - -
        // End of body
        
        mRender=b.ToString();
      }
      catch
      {
        mRender="";
      }
      return mRender;
    }
    
    /// <summary>
    /// Renders the folder section: a hidden prompt, a root radio, a container that jQuery File Tree
    /// fills from RetrieveResourceTree.aspx, and the include-subfolders checkbox. It also emits the
    /// script that builds the tree and lists the folders leading to the current selection. Unlike
    /// the other section renderers it rethrows any exception, so a failure here, such as a missing
    /// HTTP context, stops Render.
    /// </summary>
    private string RenderResourceTree(string pReferenceDirectory,bool pIncludeSubdirectory)
    {
      string mRender="";
      try
      {
        StringBuilder b=new StringBuilder("");
        b.AppendFormat("<table {0}>\n","width='100%' border='0' cellspacing='0' cellpadding='14'");

        b.AppendFormat("<tr><td class='GridNormal' colspan='2' {0}>\n",
                       CommonHelper.TableCellBorderWidthStyle("BLR"));
        b.AppendFormat("<table {0}><tr><td class='GridTitle' {1}>{2}</td></tr></table>",
                       "width='100%' border='0' cellspacing='0' cellpadding='6'",
                       CommonHelper.TableCellBorderWidthStyle("TBRL"),
                       CommonHelper.GetResourceString("ResourceReferenceUI_CS_RenderResourceTree_Title","引用路径"));
        b.AppendFormat("<table {0}>\n","width='100%' border='0' cellspacing='0' cellpadding='14'");

        // Select a radio item
        StringBuilder mSelectRadioItem=new StringBuilder("");
        // The prompt block starts hidden with display:none behind an aSelectRadioItem anchor. Its
        // border color is read from the GridNormalHoverFontColor option.
        mSelectRadioItem.Append("<a name='aSelectRadioItem'></a>\n");
        mSelectRadioItem.AppendFormat("<div id='divSelectRadioItem' style='padding:15px;border:solid 1px {0};display:none;'>\n",CommonHelper.GetOption("GridNormalHoverFontColor"));
        mSelectRadioItem.AppendFormat("<span class='GridNormalHighlight'>{0}</span>\n",
                                      CommonHelper.GetResourceString("ResourceReferenceUI_CS_RenderResourceTree_SelectItem","请选择一个引用项目"));
        mSelectRadioItem.Append("</div>\n\n");

        // root folder
        string mResourceReferenceDirectoryCheckedRoot="";
        // The root radio has an empty value, matching an empty folder in the code, so it is
        // checked only when the parsed folder is blank. A click copies that empty value into
        // hiddenReturnValue. Because it shares the name radioResourceItem, posting with it
        // selected sends an empty folder.
        if (pReferenceDirectory.Trim().Length==0) mResourceReferenceDirectoryCheckedRoot="checked";
        string mResourceReferenceDirectoryRoot=string.Format("<input type='radio' id='radioResourceItem0' name='radioResourceItem' value='' onclick='javascript:document.getElementById(\"hiddenReturnValue\").value=this.value;' class='radio' {0} />",
                                                             mResourceReferenceDirectoryCheckedRoot);

        // Hint for selecting an item
        b.Append("<tr>\n");
        b.AppendFormat("<td class='GridNormal' {0}>{1}</td>\n",
                       CommonHelper.TableCellBorderWidthStyle("LR","padding-left:24px;padding-bottom:0px;"),
                       mSelectRadioItem.ToString());
        b.Append("</tr>\n");


        b.Append("<tr>\n");
        // Root folder row
        b.AppendFormat("<td class='GridNormal' {0}>{1}{2}</td>\n",
                       CommonHelper.TableCellBorderWidthStyle("BLR","padding-left:24px;"),
                       CommonHelper.GetResourceString("ResourceMoveUI_CS_ResourceRootFolder","资源根目录"),mResourceReferenceDirectoryRoot);
        b.Append("</tr>\n");

        // Folder tree
        b.Append("<tr>\n");
        // The div is empty on the server; the script at the end of this method turns it into the
        // folder tree.
        b.AppendFormat("<td class='GridNormal' {0}><div class='jqueryFileTree'id='jQueryFileTree'></div></td>\n\n",
                       CommonHelper.TableCellBorderWidthStyle("BLR","padding:2px;"));
        b.Append("</tr>\n");

        // Include subdirectory
        string mResourceReferenceDirectoryCheckedIncludeSubDirectory="";
        // The checkbox posts ds when ticked and nothing otherwise.
        // BuildStoredProcedureParameterValues turns that into the ds or d marker of the code.
        if (pIncludeSubdirectory) mResourceReferenceDirectoryCheckedIncludeSubDirectory="checked";
        string mResourceReferenceDirectoryIncludeSubDirectory=string.Format("<input type='checkbox' id='checkIncludeSubdirectory' name='checkIncludeSubdirectory' value='ds' style='position:relative;top:3px;margin-right:3px;' {0} />",
                                                                            mResourceReferenceDirectoryCheckedIncludeSubDirectory);
        b.Append("<tr>\n");
        b.AppendFormat("<td class='GridNormal' {0}>{1}{2}</td>\n\n",
                       CommonHelper.TableCellBorderWidthStyle("BLR","padding-left:20px;"),
                       mResourceReferenceDirectoryIncludeSubDirectory,
                       CommonHelper.GetResourceString("SearchResourceOption_CS_IncludeSubdirectory","包含子目录"));
        b.Append("</tr>\n");

        b.Append("</table>\n\n");
        b.Append("</td></tr>\n");
        b.Append("</table>\n\n");
        // hiddenReturnValue starts empty. The root radio writes into it, and its id is also passed
        // to the tree service as HiddenReturnValueControlID.
        b.Append("<input type='hidden' id='hiddenReturnValue' name='hiddenReturnValue' value='' />");

        // Real path
        string mSelectedPath=string.Format("{0}{1}",ResourceLogicalPath,CommonHelper.PathTrim(pReferenceDirectory,"/"));
        // The active menu name derived from the context page is attached to both service URLs
        // below.
        string mActivePageMenuName=CommonHelper.GetActivePageMenuNameFromThisContextPage(ThisContextPage);
        string mRetrieveResourceTreeUrl1=CommonHelper.AttachMenuContext2Url(string.Format("{0}Admin/Resource/RetrieveResourceTree.aspx",BaseUrl),mActivePageMenuName);
        // The query asks for folder radios, no edit tools and no random resource, and names
        // hiddenReturnValue as the control to fill. SelectedItem is the resource root plus the
        // trimmed folder, URL-encoded. It is built before the cookie fallback below, so the cookie
        // never changes it.
        mRetrieveResourceTreeUrl1=string.Format("{0}&EditTool=false&ResourceTreeRadioOption={1}&SelectedItem={2}&IncludeRandomResource=false&HiddenReturnValueControlID=hiddenReturnValue",
                                                mRetrieveResourceTreeUrl1,ResourceTreeRadioOptionEnum.Folder,HttpContext.Current.Server.UrlEncode(mSelectedPath));
        // ModifyResource.aspx in UI mode is the page loaded into the lightbox when a file in the
        // tree is clicked.
        string mModifyResourceUrl=CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Admin/Resource/ModifyResource.aspx",BaseUrl),mActivePageMenuName,PageModeEnum.UI);
        // Expand tree nodes by CurrentTreeNode Cookie
        string mTreeNodesOnTheWay="";
        // The CurrentTreeNode cookie is consulted only when the combined path is blank, which
        // cannot happen while ResourceLogicalPath holds non-space text. A missing cookie leaves
        // the path empty, and the exception is ignored.
        if (mSelectedPath.Trim().Length==0)
        {
          try
          {
            mSelectedPath=CommonHelper.Unescape(HttpContext.Current.Request.Cookies["CurrentTreeNode"].Value);
          }
          catch
          {
            // do nothing
          }
        }
        // Replace drops every occurrence of the root string, not only a leading one. Each
        // non-empty segment then extends a running path ending in '/'. Example: root /Res/ and
        // path /Res/a/b give the segments a and b, and the list becomes /Res/, /Res/a/ and
        // /Res/a/b/.
        string mTreeNodesRelativePath=string.IsNullOrEmpty(ResourceLogicalPath)?mSelectedPath:mSelectedPath.Replace(ResourceLogicalPath,"");
        string[] mTreeNodesPath=mTreeNodesRelativePath.Split('/');
        StringBuilder mTreeNodesOnTheWay_pre=new StringBuilder("");
        string mTreeNodePath=ResourceLogicalPath;
        // Splitting on '/' yields empty pieces for leading, trailing or doubled slashes, and the
        // length check skips them, so no entry gets an extra slash.
        foreach (string mOnePath in mTreeNodesPath)
          if (mOnePath.Trim().Length>0)
          {
            mTreeNodePath=string.Format("{0}{1}/",mTreeNodePath,mOnePath);
            // Each entry is JavaScript-string-encoded because it lands inside a single-quoted
            // literal in the emitted script.
            mTreeNodesOnTheWay_pre.AppendFormat("'{0}',",HttpUtility.JavaScriptStringEncode(mTreeNodePath));
          }
        // The root is always the first entry; with no segments the list holds only the root.
        mTreeNodesOnTheWay=string.Format("['{0}',{1}]",HttpUtility.JavaScriptStringEncode(ResourceLogicalPath),CommonHelper.TrimEndChar(mTreeNodesOnTheWay_pre.ToString(),','));

        // Fill results
        b.Append("\n\n");
        // === JavaScript
        // Reference jQuery class
        b.AppendFormat("<script type='text/javascript' src='{0}JavaScript/jQuery.js'></script> \n",BaseUrl);
        // The File Tree plugin extends jQuery, so jQuery has to be included before it.
        b.AppendFormat("<script type='text/javascript' src='{0}JavaScript/jQueryFileTree/jQueryFileTree.js'></script> \n",BaseUrl);
        b.AppendFormat("<link rel='stylesheet' href='{0}JavaScript/jQueryFileTree/jQueryFileTree.css' media='screen' /> \n",BaseUrl);
        b.Append("\n\n");
        // The script body is wrapped in HTML comment and CDATA markers so that neither HTML nor
        // XHTML parsers treat its characters as markup.
        b.Append("<script type='text/javascript'> \n");
        b.Append("<!-- <![CDATA[ \n");
        // The folder list is assigned to a window global before the ready handler runs, so it
        // exists by the time the tree is built.
        b.AppendFormat("window.TreeNodesOnTheWay={0}; \n",mTreeNodesOnTheWay);
        b.Append("$(document).ready( function() { \n");
        b.Append("$('#jQueryFileTree').fileTree({ \n");
        // The tree root is the resource root, JavaScript-encoded for the single-quoted literal.
        // multiFolder false lets only one branch stay open at a time.
        b.AppendFormat("root: '{0}', \n",HttpUtility.JavaScriptStringEncode(ResourceLogicalPath));
        b.AppendFormat("script: '{0}', \n",mRetrieveResourceTreeUrl1);
        b.Append("expandSpeed: 10, \n");
        b.Append("collapseSpeed: 10, \n");
        b.Append("multiFolder: false \n");
        // The second argument to fileTree is the handler called with the path of a clicked file.
        b.Append("}, function(file) { \n");
        // Open up lightbox
        b.AppendFormat("var ModifyResourceUrl=\"{0}&Dialogue=true&EditTool=false&File=\" + escape(file); \n",mModifyResourceUrl);
        b.Append("$('#iFrameLightbox').attr('src',ModifyResourceUrl); \n");
        b.Append("LightboxOn(true); \n");
        b.Append("}); \n");
        b.Append("}); \n");
        b.Append("// ]]> --> \n");
        b.Append("</script> \n\n");
        // === Return results
        mRender=b.ToString();
      }
      catch(Exception e)
      {
        mRender="";
        // The exception is thrown again, so callers see the failure rather than an empty section.
        throw e;
      }
      return mRender;
    }

    /// <summary>
    /// Renders the result options: the item count box, the order field and direction selects, and
    /// nine checkboxes whose letters l, i, d, e, p, n, s, o and t make up the r group of the code.
    /// Errors are swallowed and yield an empty string.
    /// </summary>
    private string RenderResultOption(string pTopN,string pOrderBy,string pOrderByOrder,bool pLightbox,bool pInfo,bool pDownload,bool pEmbed,
                                      bool pPreview,bool pName,bool pSummary,bool pSummaryOverThumb,bool pTool)
    {
      string mRender="";
      try
      {
        StringBuilder b=new StringBuilder("");
        // object declaration
        PortalInput.PortalInput PortalInput=new PortalComponent.UI.PortalInput.PortalInput();

        // Start outer table
        b.AppendFormat("<table {0}>\n","width='100%' border='0' cellspacing='0' cellpadding='14'");
        b.AppendFormat("<tr><td class='GridNormal' {0}>\n",
                       CommonHelper.TableCellBorderWidthStyle("BLR"));
        b.AppendFormat("<table {0}><tr><td class='GridTitle' {1}>{2}</td></tr></table>\n",
                       "width='100%' border='0' cellspacing='0' cellpadding='6'",
                       CommonHelper.TableCellBorderWidthStyle("TBRL"),
                       CommonHelper.GetResourceString("ResourceReferenceUI_CS_RenderResultOption_Title","结果选项"));
        // Start inner table
        b.AppendFormat("<table {0}>\n","width='100%' border='0' cellspacing='0' cellpadding='14'");

        // Topn
        // OrderBy option controls
        string mOrderByFileName="";
        // The starting choice is date and descending, matching the parsed defaults. Each branch
        // below sets all three field flags, so exactly one option carries selected.
        string mOrderByFileDateDesc="selected";
        string mOrderByFileScoreDesc="";
        string mOrderByOrderAsc="";
        string mOrderByOrderDesc="selected";
        // The order field is compared trimmed and in lower case: n picks file name, d picks date,
        // s picks score, and any other value falls back to date.
        if (pOrderBy.Trim().ToLower()=="n".Trim().ToLower())
        {
          mOrderByFileName="selected";
          mOrderByFileDateDesc="";
          mOrderByFileScoreDesc="";
        }
        else if (pOrderBy.Trim().ToLower()=="d".Trim().ToLower())
        {
          mOrderByFileName="";
          mOrderByFileDateDesc="selected";
          mOrderByFileScoreDesc="";
        }
        else if (pOrderBy.Trim().ToLower()=="s".Trim().ToLower())
        {
          mOrderByFileName="";
          mOrderByFileDateDesc="";
          mOrderByFileScoreDesc="selected";
        }
        else
        {
          mOrderByFileName="";
          mOrderByFileDateDesc="selected";
          mOrderByFileScoreDesc="";
        }
        // Direction a selects ascending; d or any other value selects descending.
        if (pOrderByOrder.Trim().ToLower()=="a".Trim().ToLower())
        {
          mOrderByOrderAsc="selected";
          mOrderByOrderDesc="";
        }
        else if (pOrderByOrder.Trim().ToLower()=="d".Trim().ToLower())
        {
          mOrderByOrderAsc="";
          mOrderByOrderDesc="selected";
        }
        else
        {
          mOrderByOrderAsc="";
          mOrderByOrderDesc="selected";
        }
        StringBuilder mOrderControl=new StringBuilder("");
        // BuildStoredProcedureParameterValues copies the values of selectOrderBy (n, d, s) and
        // selectOrderByOrder (a, d) straight into the o group, so changing these values changes
        // the generated code.
        mOrderControl.AppendFormat("<select id='selectOrderBy' name='selectOrderBy' style='width:200px;margin-right:10px;'> \n");
        mOrderControl.AppendFormat("<option value='n' {0}>{1}</option> \n",
                                   mOrderByFileName,CommonHelper.GetResourceString("SearchResourceOption_CS_OrderByFileName","文件名"));
        mOrderControl.AppendFormat("<option value='d' {0}>{1}</option> \n",
                                   mOrderByFileDateDesc,CommonHelper.GetResourceString("SearchResourceOption_CS_OrderByFileDate","文件日期"));
        mOrderControl.AppendFormat("<option value='s' {0}>{1}</option> \n",
                                   mOrderByFileScoreDesc,CommonHelper.GetResourceString("SearchResourceOption_CS_OrderByFileScore","文件评分"));
        mOrderControl.Append("</select> \n");
        mOrderControl.AppendFormat("<select id='selectOrderByOrder' name='selectOrderByOrder' style='width:75px;'> \n");
        mOrderControl.AppendFormat("<option value='a' {0}>{1}</option> \n",
                                   mOrderByOrderAsc,CommonHelper.GetResourceString("SearchResourceOption_CS_OrderByOrderAsc","顺序"));
        mOrderControl.AppendFormat("<option value='d' {0}>{1}</option> \n",
                                   mOrderByOrderDesc,CommonHelper.GetResourceString("SearchResourceOption_CS_OrderByOrderDesc","倒序"));
        mOrderControl.Append("</select> \n");
        b.Append("<tr>");
        // Each row adds its caption and control to PortalInput and renders them before the next
        // row starts. BuildStoredProcedureParameterValues reads the count back from textTopN and
        // does not check it for digits.
        PortalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("ResourceReferenceUI_CS_RenderResultOption_TopN","输出项目数量"),
                                                 new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BL")));
        PortalInput.AddTextBox(new PortalTextBox("TopN",
                                                 "GridNormalTextBox","100%",true,
                                                 new PortalTableElement("GridNormal",5,TalnodorCellOpenCloseEnum.CellOpenAndClose,"BR"),
                                                 pTopN));
        b.Append(PortalInput.Render());
        b.Append("</tr>");
        b.Append("<tr>");
        PortalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("ResourceReferenceUI_CS_RenderResultOption_OrderBy","排序方式"),
                                                 new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BL")));
        PortalInput.AddLiteral(new PortalLiteral(string.Format("{0}",mOrderControl.ToString()),
                                                 new PortalTableElement("GridNormal",5,TalnodorCellOpenCloseEnum.CellOpenAndClose,"BR")));
        b.Append(PortalInput.Render());
        b.Append("</tr>");

        // Lighbox, DisplayInfo, DownloadLink, EmbedCode
        string mLightbox="";
        string mInfo="";
        string mDownload="";
        string mEmbed="";
        string mPreview="";
        string mName="";
        string mSummary="";
        string mSummaryOverThumb="";
        string mTool="";
        // A set flag becomes the string 1 and an unset one stays empty; that string is the checked
        // value handed to each checkbox.
        if (pLightbox) mLightbox="1";
        if (pInfo) mInfo="1";
        if (pDownload) mDownload="1";
        if (pEmbed) mEmbed="1";
        if (pPreview) mPreview="1";
        if (pName) mName="1";
        if (pSummary) mSummary="1";
        if (pSummaryOverThumb) mSummaryOverThumb="1";
        if (pTool) mTool="1";
        b.Append("<tr>");
        PortalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("ResourceSearch_CS_Render_SearchReferenceCustomizeLightboxView","灯箱模式"),
                                                 new PortalTableElement("GridNormal","0.3%",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BL")));
        // All nine checkboxes share the group Lidepnsot and each carries one letter.
        // BuildStoredProcedureParameterValues reads the ticked letters from checkLidepnsot as a
        // comma-joined list such as l,n and removes the commas, giving the r group ln.
        PortalInput.AddCheckBox(new PortalCheckBox("Lidepnsot|Lidepnsot_l",
                                                   "radio","","value='l'",
                                                   new PortalTableElement("GridNormal","33%",TalnodorCellOpenCloseEnum.CellOpenAndClose,"B"),
                                                   mLightbox));
        PortalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("ResourceSearch_CS_Render_SearchReferenceCustomizeRenderInfo","显示文件信息"),
                                                 new PortalTableElement("GridNormal","0.3%",TalnodorCellOpenCloseEnum.CellOpenAndClose,"B")));
        PortalInput.AddCheckBox(new PortalCheckBox("Lidepnsot|Lidepnsot_i",
                                                   "radio","","value='i'",
                                                   new PortalTableElement("GridNormal","33%",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BR"),
                                                   mInfo));
        b.Append(PortalInput.Render());
        b.Append("</tr>");
        b.Append("<tr>");
        PortalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("ResourceSearch_CS_Render_SearchReferenceCustomizeRenderDownload","显示下载链接"),
                                                 new PortalTableElement("GridNormal","0.3%",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BL")));
        PortalInput.AddCheckBox(new PortalCheckBox("Lidepnsot|Lidepnsot_d",
                                                   "radio","","value='d'",
                                                   new PortalTableElement("GridNormal","33%",TalnodorCellOpenCloseEnum.CellOpenAndClose,"B"),
                                                   mDownload));
        PortalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("ResourceSearch_CS_Render_SearchReferenceCustomizeRenderEmbed","显示代码嵌入"),
                                                 new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"B")));
        PortalInput.AddCheckBox(new PortalCheckBox("Lidepnsot|Lidepnsot_e",
                                                   "radio","","value='e'",
                                                   new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BR"),
                                                   mEmbed));
        b.Append(PortalInput.Render());
        b.Append("</tr>");
        b.Append("<tr>");
        PortalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("SearchResourceUI_CS_Render_ResourceSearchCheckShowPreview","显示预览"),
                                                 new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BL")));
        PortalInput.AddCheckBox(new PortalCheckBox("Lidepnsot|Lidepnsot_p",
                                                   "radio","","value='p'",
                                                   new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"B"),
                                                   mPreview));
        PortalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("ResourceSearch_CS_Render_SearchReferenceCustomizeShowResourceName","显示资源文件名"),
                                                 new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"B")));
        PortalInput.AddCheckBox(new PortalCheckBox("Lidepnsot|Lidepnsot_n",
                                                   "radio","","value='n'",
                                                   new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BR"),
                                                   mName));
        b.Append(PortalInput.Render());
        b.Append("</tr>");
        b.Append("<tr>");
        PortalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("ResourceSearch_CS_Render_SearchReferenceCustomizeShowResourceSummary","显示资源概述"),
                                                 new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BL")));
        PortalInput.AddCheckBox(new PortalCheckBox("Lidepnsot|Lidepnsot_s",
                                                   "radio","","value='s'",
                                                   new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"B"),
                                                   mSummary));
        PortalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("ResourceSearch_CS_Render_SearchReferenceCustomizeShowResourceSummaryOverThumb","在缩略图上浮动显示资源概述"),
                                                 new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"B")));
        PortalInput.AddCheckBox(new PortalCheckBox("Lidepnsot|Lidepnsot_o",
                                                   "radio","","value='o'",
                                                   new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BR"),
                                                   mSummaryOverThumb));
        b.Append(PortalInput.Render());
        b.Append("</tr>");
        b.Append("<tr>");
        PortalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("ResourceSearch_CS_Render_SearchReferenceCustomizeShowResourceTool","显示资源工具"),
                                                 new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BL")));
        PortalInput.AddCheckBox(new PortalCheckBox("Lidepnsot|Lidepnsot_t",
                                                   "radio","","value='t'",
                                                   new PortalTableElement("GridNormal",3,TalnodorCellOpenCloseEnum.CellOpenAndClose,"BR"),
                                                   mTool));
        b.Append(PortalInput.Render());
        b.Append("</tr>");

        // End of Inner table
        b.AppendFormat("</table>\n");
        // End of Outer Table
        b.AppendFormat("</td></tr>\n");
        b.AppendFormat("</table>\n");

        // Return results
        mRender=b.ToString();
      }
      catch
      {
        mRender="";
      }
      return mRender;
    }

    /// <summary>
    /// Renders the display options: size, margins, border width and five colors. Each color box is
    /// paired with a read-only preview swatch that calls PickColor, after the colorpicker script
    /// and stylesheet are included. Errors are swallowed and yield an empty string.
    /// </summary>
    private string RenderDisplayOption(string pThumbWidth,string pThumbHeight,string pThumbMarginRight,string pThumbMarginBottom,
                                                       string pThumbBorderWidth,string pThumbBorderColor,string pThumbBorderColorHover,
                                                       string pNameFontColor,
                                                       string pSummaryFontColor,
                                                       string pToolFontColor,string pToolHoverFontColor)
    {
      string mRender="";
      try
      {
        StringBuilder b=new StringBuilder("");
        // object declaration
        PortalInput.PortalInput PortalInput=new PortalComponent.UI.PortalInput.PortalInput();

        // Color picker
        b.Append("\n\n");
        b.AppendFormat("<script type='text/javascript' src='{0}JavaScript/jQueryColorPicker/colorpicker.js'></script> \n",BaseUrl);
        b.AppendFormat("<link rel='stylesheet' href='{0}JavaScript/jQueryColorPicker/colorpicker.css' media='screen' /> \n",BaseUrl);

        // Start outer table
        b.AppendFormat("<table {0}>\n","width='100%' border='0' cellspacing='0' cellpadding='14'");
        b.AppendFormat("<tr><td class='GridNormal' {0}>\n",
                       CommonHelper.TableCellBorderWidthStyle("BLR"));
        b.AppendFormat("<table {0}><tr><td class='GridTitle' {1}>{2}</td></tr></table>\n",
                       "width='100%' border='0' cellspacing='0' cellpadding='6'",
                       CommonHelper.TableCellBorderWidthStyle("TBRL"),
                       CommonHelper.GetResourceString("ResourceReferenceUI_CS_RenderDisplayOption_Title","显示选项"));
        // Start inner table
        b.AppendFormat("<table {0}>\n","width='100%' border='0' cellspacing='0' cellpadding='14'");

        // Thumb dimension
        b.Append("<tr> \n");
        // Width and height each get a 1% caption cell and a 49% box cell, so the two pairs share
        // the row evenly.
        PortalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("ResourceSearch_CS_Render_SearchReferenceCustomizeThumbWidth","缩略图宽度"),
                                                 new PortalTableElement("GridNormal","1%",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BL")));
        PortalInput.AddTextBox(new PortalTextBox("ThumbWidth",
                                                 "GridNormalTextBox","100%",true,
                                                 new PortalTableElement("GridNormal","49%",TalnodorCellOpenCloseEnum.CellOpenAndClose,"B"),
                                                 pThumbWidth));
        b.Append(PortalInput.Render());
        PortalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("ResourceSearch_CS_Render_SearchReferenceCustomizeThumbHeight","缩略图高度"),
                                                 new PortalTableElement("GridNormal","1%",TalnodorCellOpenCloseEnum.CellOpenAndClose,"B")));
        PortalInput.AddTextBox(new PortalTextBox("ThumbHeight",
                                                 "GridNormalTextBox","100%",true,
                                                 new PortalTableElement("GridNormal","49%",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BR"),
                                                 pThumbHeight));
        b.Append(PortalInput.Render());
        b.Append("</tr> \n");

        // Thumb margin
        b.Append("<tr> \n");
        // The right margin comes first because the code writes margins as :m(right,bottom).
        PortalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("ResourceSearch_CS_Render_SearchReferenceCustomizeThumbMarginRight","缩略图水平间距"),
                                                 new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BL")));
        PortalInput.AddTextBox(new PortalTextBox("ThumbMarginRight",
                                                 "GridNormalTextBox","100%",true,
                                                 new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"B"),
                                                 pThumbMarginRight));
        b.Append(PortalInput.Render());
        PortalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("ResourceSearch_CS_Render_SearchReferenceCustomizeThumbMarginBottom","缩略图垂直间距"),
                                                 new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"B")));
        PortalInput.AddTextBox(new PortalTextBox("ThumbMarginBottom",
                                                 "GridNormalTextBox","100%",true,
                                                 new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BR"),
                                                 pThumbMarginBottom));
        b.Append(PortalInput.Render());
        b.Append("</tr> \n");

        // Thumb border color
        b.Append("<tr> \n");
        PortalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("ResourceSearch_CS_Render_SearchReferenceCustomizeThumbBorderColor","缩略图边界颜色"),
                                                 new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BL")));
        // Each color box opens a cell and the following preview literal closes it, so box and
        // swatch sit in one cell; the box is 60% wide to leave room for the swatch.
        PortalInput.AddTextBox(new PortalTextBox("ThumbBorderColor",
                                                 "GridNormalTextBox","60%",
                                                 new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpen,"B"),
                                                 pThumbBorderColor));
        // The swatch background uses the HTML-encoded color, because it sits in a style attribute.
        // The PickColor argument goes through ColorScriptArgument, because it is a JavaScript
        // string inside an attribute. PickColor also gets the swatch id and textThumbBorderColor,
        // the id under which this box is addressed.
        PortalInput.AddLiteral(new PortalLiteral(string.Format("<input type='text' class='ColorPreview' id='ThumbBorderColorPreview' readonly style='background-color:{0};' onmousemove='javascript:PickColor(this.id,\"textThumbBorderColor\",0,\"{1}\");' />",HttpUtility.HtmlEncode(pThumbBorderColor),ColorScriptArgument(pThumbBorderColor)),
                                                 new PortalTableElement("",TalnodorCellOpenCloseEnum.CellClose,"B")));
        b.Append(PortalInput.Render());
        PortalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("ResourceSearch_CS_Render_SearchReferenceCustomizeThumbBorderColorHover","缩略图加亮边界颜色"),
                                                 new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"B")));
        PortalInput.AddTextBox(new PortalTextBox("ThumbBorderColorHover",
                                                 "GridNormalTextBox","60%",
                                                 new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpen,"BR"),
                                                 pThumbBorderColorHover));
        PortalInput.AddLiteral(new PortalLiteral(string.Format("<input type='text' class='ColorPreview' id='ThumbBorderColorHoverPreview' readonly style='background-color:{0};' onmousemove='javascript:PickColor(this.id,\"textThumbBorderColorHover\",0,\"{1}\");' />",HttpUtility.HtmlEncode(pThumbBorderColorHover),ColorScriptArgument(pThumbBorderColorHover)),
                                                 new PortalTableElement("",TalnodorCellOpenCloseEnum.CellClose,"BR")));
        b.Append(PortalInput.Render());
        b.Append("</tr> \n");

        // Thumb border width
        b.Append("<tr> \n");
        PortalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("ResourceSearch_CS_Render_SearchReferenceCustomizeThumbBorderWidth","缩略图边界宽度"),
                                                 new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BL")));
        PortalInput.AddTextBox(new PortalTextBox("ThumbBorderWidth",
                                                 "GridNormalTextBox","100%",true,
                                                 new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"B"),
                                                 pThumbBorderWidth));
        b.Append(PortalInput.Render());
        // A blank caption and literal fill the right half of the border width row, so it keeps the
        // four-column layout of the other rows.
        PortalInput.AddCaption(new PortalCaption("&nbsp;",false,
                                                 new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"B")));
        PortalInput.AddLiteral(new PortalLiteral("&nbsp;",
                                                 new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BR")));
        b.Append(PortalInput.Render());
        b.Append("</tr> \n");

        // Name font color
        b.Append("<tr> \n");
        // The name and summary font colors become the two values of the ns group, name first.
        PortalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("ResourceSearch_CS_Render_SearchReferenceCustomizeResourceNameFontColor","资源文件名字体色"),
                                                 new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BL")));
        PortalInput.AddTextBox(new PortalTextBox("NameFontColor",
                                                 "GridNormalTextBox","60%",
                                                 new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpen,"B"),
                                                 pNameFontColor));
        PortalInput.AddLiteral(new PortalLiteral(string.Format("<input type='text' class='ColorPreview' id='NameFontColorPreview' readonly style='background-color:{0};' onmousemove='javascript:PickColor(this.id,\"textNameFontColor\",0,\"{1}\");' />",HttpUtility.HtmlEncode(pNameFontColor),ColorScriptArgument(pNameFontColor)),
                                                 new PortalTableElement("",TalnodorCellOpenCloseEnum.CellClose,"B")));
        b.Append(PortalInput.Render());
        PortalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("ResourceSearch_CS_Render_SearchReferenceCustomizeResourceSummaryFontColor","资源概述字体色"),
                                                 new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"B")));
        PortalInput.AddTextBox(new PortalTextBox("SummaryFontColor",
                                                 "GridNormalTextBox","60%",
                                                 new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpen,"BR"),
                                                 pSummaryFontColor));
        PortalInput.AddLiteral(new PortalLiteral(string.Format("<input type='text' class='ColorPreview' id='SummaryFontColorPreview' readonly style='background-color:{0};' onmousemove='javascript:PickColor(this.id,\"textSummaryFontColor\",0,\"{1}\");' />",HttpUtility.HtmlEncode(pSummaryFontColor),ColorScriptArgument(pSummaryFontColor)),
                                                 new PortalTableElement("",TalnodorCellOpenCloseEnum.CellClose,"BR")));
        b.Append(PortalInput.Render());
        b.Append("</tr> \n");

        // Tool font color
        b.Append("<tr> \n");
        // These two boxes feed the t group, the last group of the generated code.
        PortalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("ResourceSearch_CS_Render_SearchReferenceCustomizeResourceToolFontColor","资源工具字体颜色"),
                                                 new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BL")));
        PortalInput.AddTextBox(new PortalTextBox("ToolFontColor",
                                                 "GridNormalTextBox","60%",
                                                 new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpen,"B"),
                                                 pToolFontColor));
        PortalInput.AddLiteral(new PortalLiteral(string.Format("<input type='text' class='ColorPreview' id='ToolFontColorPreview' readonly style='background-color:{0};' onmousemove='javascript:PickColor(this.id,\"textToolFontColor\",0,\"{1}\");' />",HttpUtility.HtmlEncode(pToolFontColor),ColorScriptArgument(pToolFontColor)),
                                                 new PortalTableElement("",TalnodorCellOpenCloseEnum.CellClose,"B")));
        b.Append(PortalInput.Render());
        PortalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("ResourceSearch_CS_Render_SearchReferenceCustomizeResourceToolHoverFontColor","资源工具加亮字体颜色"),
                                                 new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"B")));
        PortalInput.AddTextBox(new PortalTextBox("ToolHoverFontColor",
                                                 "GridNormalTextBox","60%",
                                                 new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpen,"BR"),
                                                 pToolHoverFontColor));
        PortalInput.AddLiteral(new PortalLiteral(string.Format("<input type='text' class='ColorPreview' id='ToolHoverFontColorPreview' readonly style='background-color:{0};' onmousemove='javascript:PickColor(this.id,\"textToolHoverFontColor\",0,\"{1}\");' />",HttpUtility.HtmlEncode(pToolHoverFontColor),ColorScriptArgument(pToolHoverFontColor)),
                                                 new PortalTableElement("",TalnodorCellOpenCloseEnum.CellClose,"BR")));
        b.Append(PortalInput.Render());
        b.Append("</tr> \n");
        
        // End of Inner table
        b.Append("</table> \n");
        // End of Outer Table
        b.AppendFormat("</td></tr>\n");
        b.AppendFormat("</table>\n");

        // Return results
        mRender=b.ToString();
      }
      catch
      {
        mRender="";
      }
      return mRender;
    }
    
    /// <summary>
    /// Encodes a value for a double-quoted JavaScript string inside an HTML attribute. JavaScript
    /// escaping runs first and HTML encoding last, because the browser decodes the attribute before
    /// the script parser sees it. Example: a"b becomes a\"b, then a\&amp;quot;b in the markup; the
    /// browser decodes that back to a\"b, which JavaScript reads as a"b.
    /// </summary>
    private static string ColorScriptArgument(string pColor)
    {
      return HttpUtility.HtmlEncode(HttpUtility.JavaScriptStringEncode(pColor));
    }

    /// <summary>
    /// Renders the reference code text area. With pTop true, used above the options when a code
    /// exists, it has no leading break and no description footer. With pTop false, used at the end
    /// outside dialogue mode, it adds both. Errors yield an empty string.
    /// </summary>
    private string RenderReferenceCode(bool pTop)
    {
      string mRender="";
      try
      {
        StringBuilder b=new StringBuilder("");
        // Blank row
        if (!pTop) b.Append("<br/>");
        // object declaration
        PortalInput.PortalInput PortalInput=new PortalComponent.UI.PortalInput.PortalInput();
        // ------ Header
        PortalRoundCornerGrid PortalRoundCornerGridHeader;
        if (!mDialogue)
        {
          PortalRoundCornerGridHeader=new PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridHeader,
                                                                CommonHelper.GetResourceString("ResourceReferenceUI_CS_RenderReferenceCode_Header","引用代码"));
          b.Append(PortalRoundCornerGridHeader.Render());
        }
        else
        {
          b.AppendFormat("<table {0}>\n","width='100%' border='0' cellspacing='0' cellpadding='6'");
          b.AppendFormat("<tr><td class='GridTitle'>{0}</td></tr>",
                         CommonHelper.GetResourceString("ResourceReferenceUI_CS_RenderReferenceCode_Header","引用代码"));
          b.Append("</table>\n\n");
        }
        // ------ Body
        // Start outer table
        b.AppendFormat("<table {0}>\n","width='100%' border='0' cellspacing='0' cellpadding='14'");
        b.Append("<tr>\n");
        // The area is prefilled with ReferenceCode, so after BuildStoredProcedureParameterValues
        // runs, the next Render shows the newly composed code here.
        PortalInput.AddTextArea(new PortalTextArea("ReferenceCode",
                                                   "GridNormalTextBox","100%",5,40,
                                                   new PortalTableElement("GridNormal",
                                                                          "100%",TalnodorCellOpenCloseEnum.CellOpenAndClose,"RBL"),
                                                                                 mReferenceCode));
        b.Append(PortalInput.Render());
        b.Append("</tr>\n");
        // End of Outer Table
        b.Append("</table>\n\n");
        // ------ Footer
        if (!pTop)
        {
          // Only the bottom copy gets the footer, which shows the Description resource text.
          PortalRoundCornerGrid PortalRoundCornerGridFooter=new PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridFooter,
                                                                CommonHelper.GetResourceString("ResourceReferenceUI_CS_RenderReferenceCode_Description","描述"));
          b.Append(PortalRoundCornerGridFooter.Render());
        }
        // - - - - - -
        // End of body
        
        mRender=b.ToString();
      }
      catch
      {
        mRender="";
      }
      return mRender;
    }

    /// <summary>
    /// Composes a reference code from the posted option controls and stores it in ReferenceCode,
    /// where the next Render parses it back into the same controls.
    /// </summary>
    public PortalHashTable BuildStoredProcedureParameterValues()
    {
      // Every value is read from HttpContext.Current.Request.Form, so this must run while the post
      // of this form is being handled.
      HttpRequest mRequest=HttpContext.Current.Request;
      PortalHashTable mPortalHashTable=new PortalHashTable();

      // These starting values match the defaults Render fills in when parsing a code.
      string mReferenceKeyword="";
      string mKeywordType="rf";
      string mResourceReferenceDirectory="";
      string mIncludeSubdirectory="d";
      string mTopN="4";
      string mOrderBy="d";
      string mOrderByOrder="d";
      string mDisplayOption="";
      string mThumbWidth="120";
      string mThumbHeight="120";
      string mThumbMarginRight="30";
      string mThumbMarginBottom="30";
      string mThumbBorderWidth="1";
      string mThumbBorderColor="#888888";
      string mThumbBorderColorHover="#ff8888";
      string mResourceNameFontColor="#888888";
      string mResourceSummaryFontColor="#888888";
      string mResourceToolFontColor="#888888";
      string mResourceToolHoverFontColor="#ff8888";

      // Provide parameters for search resource
      mReferenceKeyword=CommonHelper.ReplaceNullString(mRequest.Form["textResourceKeyword"]);
      // Only FileName, compared trimmed and in lower case, yields rf. Any other value, including a
      // missing radio, yields tag search rt.
      if (CommonHelper.ReplaceNullString(mRequest.Form["radioResourceSearchType"]).Trim().ToLower()=="FileName".Trim().ToLower())
        mKeywordType="rf";
      else
        mKeywordType="rt";
      // Directory part
      mResourceReferenceDirectory=Regex.Replace(CommonHelper.ReplaceNullString(mRequest.Form["radioResourceItem"]),string.Format("^{0}",Regex.Escape(ResourceLogicalPath)),"",RegexOptions.IgnoreCase);
      // The folder taken just above is radioResourceItem with a leading ResourceLogicalPath
      // removed, ignoring case and with the root regex-escaped, so the code keeps a relative path;
      // an empty root leaves it unchanged. The subfolder checkbox posts ds when ticked, and an
      // empty value becomes d.
      mIncludeSubdirectory=CommonHelper.ReplaceNullString(mRequest.Form["checkIncludeSubdirectory"]);
      if (mIncludeSubdirectory.Trim().Length==0)
        mIncludeSubdirectory="d";
      // Result options
      mTopN=CommonHelper.ReplaceNullString(mRequest.Form["textTopN"],"4");
      // The count and order fields fall back to 4, d and d. They are written into the code as
      // posted, so a non-numeric count is read back by Render as the default 4.
      mOrderBy=CommonHelper.ReplaceNullString(mRequest.Form["selectOrderBy"],"d");
      mOrderByOrder=CommonHelper.ReplaceNullString(mRequest.Form["selectOrderByOrder"],"d");
      // Display options
      mDisplayOption=CommonHelper.ReplaceNullString(mRequest.Form["checkLidepnsot"]).Replace(",","");
      // Size, margin and border width fall back to 120, 120, 30, 30 and 1, the defaults Render
      // also applies.
      mThumbWidth=CommonHelper.ReplaceNullString(mRequest.Form["textThumbWidth"],"120");
      mThumbHeight=CommonHelper.ReplaceNullString(mRequest.Form["textThumbHeight"],"120");
      mThumbMarginRight=CommonHelper.ReplaceNullString(mRequest.Form["textThumbMarginRight"],"30");
      mThumbMarginBottom=CommonHelper.ReplaceNullString(mRequest.Form["textThumbMarginBottom"],"30");
      mThumbBorderWidth=CommonHelper.ReplaceNullString(mRequest.Form["textThumbBorderWidth"],"1");
      // Each color passes through ColorValidation after its default is supplied. A comma in a
      // color, or a ')' in a hover color, would stop Render's color patterns from reading it back.
      mThumbBorderColor=CommonHelper.ColorValidation(CommonHelper.ReplaceNullString(mRequest.Form["textThumbBorderColor"],"#888888"));
      mThumbBorderColorHover=CommonHelper.ColorValidation(CommonHelper.ReplaceNullString(mRequest.Form["textThumbBorderColorHover"],"#ff8888"));
      mResourceNameFontColor=CommonHelper.ColorValidation(CommonHelper.ReplaceNullString(mRequest.Form["textNameFontColor"],"#888888"));
      mResourceSummaryFontColor=CommonHelper.ColorValidation(CommonHelper.ReplaceNullString(mRequest.Form["textSummaryFontColor"],"#888888"));
      mResourceToolFontColor=CommonHelper.ColorValidation(CommonHelper.ReplaceNullString(mRequest.Form["textToolFontColor"],"#888888"));
      mResourceToolHoverFontColor=CommonHelper.ColorValidation(CommonHelper.ReplaceNullString(mRequest.Form["textToolHoverFontColor"],"#ff8888"));
      // Reference Code
      mReferenceCode=string.Format("[%{0}({1})({2}):{3}({4}):o({5}{6}):r({7}):s({8},{9}):m({10},{11}):b({12},{13},{14}):ns({15},{16}):t({17},{18})%]",
                                   mKeywordType,mReferenceKeyword,
                                   mTopN,
                                   mIncludeSubdirectory,mResourceReferenceDirectory,
                                   mOrderBy,mOrderByOrder,mDisplayOption,
                                   mThumbWidth,mThumbHeight,mThumbMarginRight,mThumbMarginBottom,
                                   mThumbBorderWidth,mThumbBorderColor,mThumbBorderColorHover,
                                   mResourceNameFontColor,
                                   mResourceSummaryFontColor,
                                   mResourceToolFontColor,mResourceToolHoverFontColor);

      // Example: keyword cat with FileName, folder photos without subfolders, count 4, date
      // descending and flags l and n give a code beginning
      // [%rf(cat)(4):d(photos):o(dd):r(ln):s(120,120):m(30,30):b(1, followed by the validated
      // colors and closing with the t group and %].
      return mPortalHashTable;
    }
    #pragma warning disable 109
    /// <summary>
    /// Suppresses warning 109, raised when new is written on a member that hides nothing, so this
    /// empty DataBind compiles quietly either way. It does nothing; Render builds all the output.
    /// </summary>
    public new void DataBind()
    {
    }
  }
}
