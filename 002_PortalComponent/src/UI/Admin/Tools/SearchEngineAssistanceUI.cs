/*
 * Builds the admin page for search engine support. Render assembles one HTML panel per engine, in
 * the order Dmoz, Google, Yahoo, Baidu and Bing, and hands them to a PortalTab control as five
 * tabs. The Google and Yahoo panels hold text boxes for verification values kept in two string
 * fields. DataBind fills those fields from CommonHelper after calling SeaParameterGet.
 * BuildStoredProcedureParameterValues refreshes them from the posted form and returns them in a
 * PortalHashTable, so a Render after either call shows the current values. The Dmoz panel links to
 * a DMOZ directory path chosen from the current thread's culture.
 */
namespace PortalComponent.UI.Admin.Tools
{
  using System;
  using System.Collections;
  using System.Text;
  using System.Threading;
  using System.Web;
  using System.Web.UI.WebControls;

  using PortalComponent.UI.PortalInput;
  using PortalComponent.UI.PortalDataPresentation;

  /// <summary>
  /// State lives in three string fields that start empty, so a Render with no earlier DataBind,
  /// form read or property set shows empty verification boxes.
  /// </summary>
  public class SearchEngineAssistanceUI : PortalComponentBase
  {
    /// <summary>
    /// Base path for client images; Render passes it unchanged to the PortalTab constructor
    /// together with BaseUrl.
    /// </summary>
    private string mClientImagesLogicalPath = "";
    /// <summary>
    /// Value shown in the Google text box. DataBind sets it from CommonHelper,
    /// BuildStoredProcedureParameterValues sets it from the posted form, or it is set through the
    /// property.
    /// </summary>
    private string mGoogleVerification = "";
    private string mYahooVerification = "";

    //---------- Public member (field) ----------

    public string ClientImagesLogicalPath { get { return mClientImagesLogicalPath; } set { mClientImagesLogicalPath = value; } }
    public string GoogleVerification { get { return mGoogleVerification; } set { mGoogleVerification = value; } }
    public string YahooVerification { get { return mYahooVerification; } set { mYahooVerification = value; } }

    //---------- Constructor ----------

    public SearchEngineAssistanceUI()
    {
    }

    /// <summary>
    /// Sets the inherited UserName and BaseUrl; BaseUrl is later passed to PortalTab in Render, so
    /// a control built with the parameterless constructor needs BaseUrl set before rendering.
    /// </summary>
    public SearchEngineAssistanceUI(string pUserName, string pBaseUrl, string pClientImagesLogicalPath)
    {
      this.UserName = pUserName;
      this.BaseUrl = pBaseUrl;

      mClientImagesLogicalPath = pClientImagesLogicalPath;
    }

    //---------- Public member method ----------

    //--------------------
    /// <summary><b>검색엔진 지원 화면을 조립한다</b></summary>
    /// <returns>HTML 내용</returns>
    //--------------------
    public string Render()
    {
      string lHtml = "";

      try
      {
        // Output starts with a named anchor UiBookmark, placed ahead of the tab control's HTML.
        System.Text.StringBuilder lSource = new System.Text.StringBuilder("");
        lSource.Append("<a name='UiBookmark' id='UiBookmark'></a>");
        // One PortalInput is reused for every row of every panel: each row adds its cells with
        // AddMisc or AddTextBox, and then the result of Render is appended between that row's tr
        // tags.
        PortalInput lExternalObject = new PortalInput();

        // Four parallel lists describe the tabs: item i of the keys, labels, tips and contents
        // belongs to the same tab, so each engine section adds exactly one item to each list, in
        // the same order.
        ArrayList lTabLabels = new ArrayList();
        ArrayList lTabKeys = new ArrayList();
        ArrayList lTabTips = new ArrayList();
        ArrayList lTabContents = new ArrayList();

        // One builder per engine; each builder's final text becomes the contents of one tab.
        StringBuilder lContentsDmoz = new StringBuilder("");
        StringBuilder lContentsGoogle = new StringBuilder("");
        StringBuilder lContentsYahoo = new StringBuilder("");
        StringBuilder lContentsBaidu = new StringBuilder("");
        StringBuilder lContentsBing = new StringBuilder("");

        //== Dmoz Start

        PortalRoundCornerGrid lFrameHeaderDmoz = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridHeader, CommonHelper.GetResourceString("SearchEngineAssistance_UI_Render_DmozHeader", "DMOZ"));
        // Every panel has the same shape: a header grid, a table with its own id, a footer grid
        // carrying a description resource string, then a line break.
        lContentsDmoz.Append(lFrameHeaderDmoz.Render());

        lContentsDmoz.AppendFormat("<table id='SeaDmoz' {0}>\n", "width='100%' border='0' cellspacing='0' cellpadding='6'");
        lContentsDmoz.Append("<tr>\n");
        lExternalObject.AddMisc(string.Format("<td class='GridNormalText' {0}>{1}</td>\n", CommonHelper.TableCellBorderWidthStyle("BLR"), CommonHelper.GetResourceString("SearchEngineAssistance_UI_Render_DmozDefault", "DMOZ Default")));
        lContentsDmoz.Append(lExternalObject.Render());
        lContentsDmoz.Append("</tr>\n");

        lContentsDmoz.Append("<tr>\n");
        // The link is the DMOZ site root followed by the culture path. With thread culture fr-CA,
        // CurrentDmozCulture returns /World/French and that is appended to the root. For en-US or
        // an unlisted culture it returns an empty string and the href is just the root. The path
        // is HTML-escaped before it goes into the attribute.
        lExternalObject.AddMisc(string.Format("<td class='GridNormalText' {0}>{1}<a class='GridNormal' href='http://www.dmoz.org{2}' target='_blank'>{3}</a><br/><br/></td>\n", CommonHelper.TableCellBorderWidthStyle("BLR"), CommonHelper.GetResourceString("SearchEngineAssistance_UI_Render_DmozCurrentCulture", "DMOZ Current Culture"), CommonHelper.HtmlEscape(this.CurrentDmozCulture()), CommonHelper.GetResourceString("SearchEngineAssistance_UI_Render_DmozCurrentCultureLinkLabel", "DMOZ Current Culture Page")));
        lContentsDmoz.Append(lExternalObject.Render());
        lContentsDmoz.Append("</tr>\n");
        lContentsDmoz.Append("</table>\n\n");

        PortalRoundCornerGrid lFrameFooterDmoz = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridFooter, CommonHelper.GetResourceString("SearchEngineAssistance_UI_Render_DmozDescription", "Description"));
        lContentsDmoz.Append(lFrameFooterDmoz.Render());
        lContentsDmoz.Append("<br/>\n");

        // Key and label are fixed English text; only the tip goes through the resource lookup,
        // with the engine name as the fallback when the resource is absent.
        lTabKeys.Add("Dmoz");
        lTabLabels.Add("Dmoz");
        lTabTips.Add(CommonHelper.GetResourceString("SearchEngineAssistance_UI_Render_DmozTabTips", "DMOZ"));
        lTabContents.Add(lContentsDmoz.ToString());

        //== Dmoz End

        //== Google Start

        PortalRoundCornerGrid lFrameHeaderGoogle = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridHeader, CommonHelper.GetResourceString("SearchEngineAssistance_UI_Render_GoogleHeader", "Google"));
        lContentsGoogle.Append(lFrameHeaderGoogle.Render());

        lContentsGoogle.AppendFormat("<table id='SeaGoogle' {0}>\n", "width='100%' border='0' cellspacing='0' cellpadding='6'");
        lContentsGoogle.Append("<tr>\n");
        lExternalObject.AddMisc(string.Format("<td class='GridNormalText' {0}>{1}</td>\n", CommonHelper.TableCellBorderWidthStyle("BLR"), CommonHelper.GetResourceString("SearchEngineAssistance_UI_Render_GoogleDefault", "Google Default")));
        lContentsGoogle.Append(lExternalObject.Render());
        lContentsGoogle.Append("</tr>\n");
                                 
        lContentsGoogle.Append("<tr>\n");
        // The format string opens a td and leaves it open. The text box added next carries a table
        // element built with CellClose, and both are rendered by the same Render call before the
        // row's closing tr.
        lExternalObject.AddMisc(string.Format("<td class='GridNormalText' {0}>{1} \n", CommonHelper.TableCellBorderWidthStyle("BLR"), CommonHelper.GetResourceString("SearchEngineAssistance_UI_Render_GoogleVerification", "Google Verification")));
        // The text box is prefilled from mGoogleVerification and given
        // PortalMaxLengthValidator(1000). Its posted value is read back by
        // BuildStoredProcedureParameterValues under the key textGoogleVerification.
        lExternalObject.AddTextBox(new PortalTextBox("GoogleVerification", "GridNormalTextBox", "100%", new PortalMaxLengthValidator(1000), new PortalTableElement("GridNormalText", TalnodorCellOpenCloseEnum.CellClose, ""), mGoogleVerification));
        lContentsGoogle.Append(lExternalObject.Render());
        lContentsGoogle.Append("</tr>\n");
        lContentsGoogle.Append("</table>\n\n");

        PortalRoundCornerGrid lFrameFooterGoogle = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridFooter, CommonHelper.GetResourceString("SearchEngineAssistance_UI_Render_GoogleDescription", "Description"));
        lContentsGoogle.Append(lFrameFooterGoogle.Render());
        lContentsGoogle.Append("<br/>\n");

        lTabKeys.Add("Google");
        lTabLabels.Add("Google");
        lTabTips.Add(CommonHelper.GetResourceString("SearchEngineAssistance_UI_Render_GoogleTabTips", "Google"));
        lTabContents.Add(lContentsGoogle.ToString());

        //== Google End

        //== Yahoo Start

        PortalRoundCornerGrid lFrameHeaderYahoo = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridHeader, CommonHelper.GetResourceString("SearchEngineAssistance_UI_Render_YahooHeader", "Yahoo"));
        lContentsYahoo.Append(lFrameHeaderYahoo.Render());

        lContentsYahoo.AppendFormat("<table id='SeaYahoo' {0}>\n", "width='100%' border='0' cellspacing='0' cellpadding='6'");
        lContentsYahoo.Append("<tr>\n");
        lExternalObject.AddMisc(string.Format("<td class='GridNormalText' {0}>{1}</td>\n", CommonHelper.TableCellBorderWidthStyle("BLR"), CommonHelper.GetResourceString("SearchEngineAssistance_UI_Render_YahooDefault", "Yahoo Default")));
        lContentsYahoo.Append(lExternalObject.Render());
        lContentsYahoo.Append("</tr>\n");
                               
        lContentsYahoo.Append("<tr>\n");
        // Same label and text box row as in the Google panel, bound to mYahooVerification and read
        // back under the key textYahooVerification.
        lExternalObject.AddMisc(string.Format("<td class='GridNormalText' {0}>{1} \n", CommonHelper.TableCellBorderWidthStyle("BLR"), CommonHelper.GetResourceString("SearchEngineAssistance_UI_Render_YahooVerification", "Yahoo Verification")));
        lExternalObject.AddTextBox(new PortalTextBox("YahooVerification", "GridNormalTextBox", "100%", new PortalMaxLengthValidator(1000), new PortalTableElement("GridNormalText", TalnodorCellOpenCloseEnum.CellClose, ""), mYahooVerification));
        lContentsYahoo.Append(lExternalObject.Render());
        lContentsYahoo.Append("</tr>\n");
        lContentsYahoo.Append("</table>\n\n");

        PortalRoundCornerGrid lFrameFooterYahoo = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridFooter, CommonHelper.GetResourceString("SearchEngineAssistance_UI_Render_YahooDescription", "Description"));
        lContentsYahoo.Append(lFrameFooterYahoo.Render());
        lContentsYahoo.Append("<br/>\n");

        lTabKeys.Add("Yahoo");
        lTabLabels.Add("Yahoo");
        lTabTips.Add(CommonHelper.GetResourceString("SearchEngineAssistance_UI_Render_YahooTabTips", "Yahoo"));
        lTabContents.Add(lContentsYahoo.ToString());

        //== Yahoo End

        //== Baidu Start

        PortalRoundCornerGrid lFrameHeaderBaidu = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridHeader, CommonHelper.GetResourceString("SearchEngineAssistance_UI_Render_BaiduHeader", "Baidu"));
        lContentsBaidu.Append(lFrameHeaderBaidu.Render());

        lContentsBaidu.AppendFormat("<table id='SeaBaidu' {0}>\n", "width='100%' border='0' cellspacing='0' cellpadding='6'");
        lContentsBaidu.Append("<tr>\n");
        // The Baidu and Bing panels have only their default text row and no input, so neither adds
        // anything to what is posted back.
        lExternalObject.AddMisc(string.Format("<td class='GridNormalText' {0}>{1}</td>\n", CommonHelper.TableCellBorderWidthStyle("BLR"), CommonHelper.GetResourceString("SearchEngineAssistance_UI_Render_BaiduDefault", "Baidu Default")));
        lContentsBaidu.Append(lExternalObject.Render());
        lContentsBaidu.Append("</tr>\n");
        lContentsBaidu.Append("</table>\n\n");

        PortalRoundCornerGrid lFrameFooterBaidu = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridFooter, CommonHelper.GetResourceString("SearchEngineAssistance_UI_Render_BaiduDescription", "Description"));
        lContentsBaidu.Append(lFrameFooterBaidu.Render());
        lContentsBaidu.Append("<br/>\n");

        lTabKeys.Add("Baidu");
        lTabLabels.Add("Baidu");
        lTabTips.Add(CommonHelper.GetResourceString("SearchEngineAssistance_UI_Render_BaiduTabTips", "Baidu"));
        lTabContents.Add(lContentsBaidu.ToString());

        //== Baidu End

        //== Bing Start

        PortalRoundCornerGrid lFrameHeaderBing = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridHeader, CommonHelper.GetResourceString("SearchEngineAssistance_UI_Render_BingHeader", "Bing"));
        lContentsBing.Append(lFrameHeaderBing.Render());

        lContentsBing.AppendFormat("<table id='SeaBing' {0}>\n", "width='100%' border='0' cellspacing='0' cellpadding='6'");
        lContentsBing.Append("<tr>\n");
        lExternalObject.AddMisc(string.Format("<td class='GridNormalText' {0}>{1}</td>\n", CommonHelper.TableCellBorderWidthStyle("BLR"), CommonHelper.GetResourceString("SearchEngineAssistance_UI_Render_BingDefault", "Bing Default")));
        lContentsBing.Append(lExternalObject.Render());
        lContentsBing.Append("</tr>\n");
                                 
        lContentsBing.Append("</table>\n\n");

        PortalRoundCornerGrid lFrameFooterBing = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridFooter, CommonHelper.GetResourceString("SearchEngineAssistance_UI_Render_BingDescription", "Description"));
        lContentsBing.Append(lFrameFooterBing.Render());
        lContentsBing.Append("<br/>\n");

        lTabKeys.Add("Bing");
        lTabLabels.Add("Bing");
        lTabTips.Add(CommonHelper.GetResourceString("SearchEngineAssistance_UI_Render_BingTabTips", "Bing"));
        lTabContents.Add(lContentsBing.ToString());

        //== Bing End

        PortalTab lTab = new PortalTab(this.BaseUrl, mClientImagesLogicalPath, "SeaMultiTab", lTabKeys, lTabLabels, lTabTips, lTabContents, "");

        // PortalTab gets the five-item lists in Dmoz, Google, Yahoo, Baidu, Bing order, with
        // SeaMultiTab as its id and an empty last argument; its HTML follows the bookmark anchor.
        lSource.Append(lTab.Render());

        //== Output Start

        lHtml = lSource.ToString();

        //== Output End
      }
      catch (Exception e)
      {
        // Any exception while building the panels propagates to the caller, so no partial HTML is
        // returned.
        lHtml = "";
        throw e;
      }

      return lHtml;
    }

    //--------------------
    /// <summary><b>현재 스레드에 설정된 컬춰에 가장 적합한 DMOZ 의 지역을 구한다</b></summary>
    /// <returns>DMOZ 의 지역, DMOZ Culture</returns>
    //--------------------
    private string CurrentDmozCulture()
    {
      // Maps the thread's current culture name to a DMOZ World category path. The result is either
      // empty or starts with /World/, so Render can append it directly to the DMOZ site root.
      string lDmozCulture = "";

      try
      {
        // The name is trimmed and lower-cased so that comparisons do not depend on case: zh-TW
        // becomes zh-tw and maps to /World/Chinese_Traditional. The invariant culture has an empty
        // name, which matches no branch and falls to the default.
        string lCulture = Thread.CurrentThread.CurrentCulture.Name.Trim().ToLower();

        // English cultures give the empty path, so their link points at the DMOZ root. Several
        // regional cultures share one category: es-MX and es-ES both give /World/Spanish. Matching
        // is on the whole string, so script-tagged names such as az-latn-az or sr-cyrl-cs are
        // listed in full, and a culture must be added here exactly as lower-cased for it to match.
        if (lCulture == "en-au" || lCulture == "en-bz" || lCulture == "en-ca" || lCulture == "en-029" || lCulture == "en-ie" || lCulture == "en-jm" || lCulture == "en-nz" || lCulture == "en-ph" || lCulture == "en-za" || lCulture == "en-tt" || lCulture == "en-gb" || lCulture == "en-us" || lCulture == "en-zw") { lDmozCulture = ""; } // English
        else if (lCulture == "af-za") { lDmozCulture = "/World/Afrikaans"; } // Afrikaans
        else if (lCulture == "sq-al") { lDmozCulture = "/World/Albanian"; } // Albanian
        else if (lCulture == "ar-dz" || lCulture == "ar-bh" || lCulture == "ar-eg" || lCulture == "ar-iq" || lCulture == "ar-jo" || lCulture == "ar-kw" || lCulture == "ar-lb" || lCulture == "ar-ly" || lCulture == "ar-ma" || lCulture == "ar-om" || lCulture == "ar-qa" || lCulture == "ar-sa" || lCulture == "ar-sy" || lCulture == "ar-tn" || lCulture == "ar-ae" || lCulture == "ar-ye") { lDmozCulture = "/World/Arabic"; } // Arabic
        else if (lCulture == "hy-am") { lDmozCulture = "/World/Armenian"; } // Armenian
        else if (lCulture == "az-cyrl-az" || lCulture == "az-latn-az") { lDmozCulture = "/World/Azeri"; } // Azeri
        else if (lCulture == "eu-es") { lDmozCulture = "/World/Basque"; } // Basque
        else if (lCulture == "be-by" || lCulture == "bg-bg") { lDmozCulture = "/World/Bulgarian"; } // Bulgarian
        else if (lCulture == "zh-hk" || lCulture == "zh-mo" || lCulture == "zh-tw" || lCulture == "zh-hant") { lDmozCulture = "/World/Chinese_Traditional"; } //Chinese_Traditional
        else if (lCulture == "zh-cn" || lCulture == "zh-hans" || lCulture == "zh-sg") { lDmozCulture = "/World/Chinese_Simplified"; } //Chinese_Simplified
        else if (lCulture == "hr-hr") { lDmozCulture = "/World/Croatian"; } // Croatian
        else if (lCulture == "cs-cz") { lDmozCulture = "/World/Czech"; } // Czech
        else if (lCulture == "da-dk") { lDmozCulture = "/World/Danish"; } // Danish
        else if (lCulture == "dv-mv") { lDmozCulture = "/World/Divehi"; } // Divehi
        else if (lCulture == "nl-be" || lCulture == "nl-nl") { lDmozCulture = "/World/Dutch"; } // Dutch
        else if (lCulture == "et-ee") { lDmozCulture = "/World/Estonian"; } // Estonian
        else if (lCulture == "fo-fo") { lDmozCulture = "/World/Faroese"; } // Faroese
        else if (lCulture == "fa-ir") { lDmozCulture = "/World/Farsi"; } // Farsi
        else if (lCulture == "fi-fi") { lDmozCulture = "/World/Finnish"; } // Finnish
        else if (lCulture == "fr-be" || lCulture == "fr-ca" || lCulture == "fr-fr" || lCulture == "fr-lu" || lCulture == "fr-mc" || lCulture == "fr-ch") { lDmozCulture = "/World/French"; } // French
        else if (lCulture == "gl-es") { lDmozCulture = "/World/Galician"; } // Galician
        else if (lCulture == "ka-ge") { lDmozCulture = "/World/Georgian"; } // Georgian
        else if (lCulture == "de-at" || lCulture == "de-de" || lCulture == "de-li" || lCulture == "de-lu" || lCulture == "de-ch") { lDmozCulture = "/World/German"; } // German
        else if (lCulture == "el-gr") { lDmozCulture = "/World/Greek"; } // Greek
        else if (lCulture == "gu-in") { lDmozCulture = "/World/Gujarati"; } // Gujarati
        else if (lCulture == "he-il") { lDmozCulture = "/World/Hebrew"; } // Hebrew
        else if (lCulture == "hi-in") { lDmozCulture = "/World/Hindi"; } // Hindi
        else if (lCulture == "hu-hu") { lDmozCulture = "/World/Hungarian"; } // Hungarian
        else if (lCulture == "is-is") { lDmozCulture = "/World/Icelandic"; } // Icelandic
        else if (lCulture == "id-id") { lDmozCulture = "/World/Indonesian"; } // Indonesian
        else if (lCulture == "it-it" || lCulture == "it-ch") { lDmozCulture = "/World/Italian"; } // Italian
        else if (lCulture == "ja-jp") { lDmozCulture = "/World/Japanese"; } // Japanese
        else if (lCulture == "kn-in") { lDmozCulture = "/World/Kannada"; } // Kannada
        else if (lCulture == "kk-kz") { lDmozCulture = "/World/Kazakh"; } // Kazakh
        else if (lCulture == "kok-in") { lDmozCulture = "/World/Konkani"; } // Konkani
        else if (lCulture == "ko-kr") { lDmozCulture = "/World/Korean"; } // Korean
        else if (lCulture == "ky-kg") { lDmozCulture = "/World/Kyrgyz"; } // Kyrgyz
        else if (lCulture == "lv-lv") { lDmozCulture = "/World/Latvian"; } // Latvian
        else if (lCulture == "lt-lt") { lDmozCulture = "/World/Lithuanian"; } // Lithuanian
        else if (lCulture == "mk-mk") { lDmozCulture = "/World/Macedonian"; } // Macedonian
        else if (lCulture == "ms-bn" || lCulture == "ms-my") { lDmozCulture = "/World/Malay"; } // Malay
        else if (lCulture == "mr-in") { lDmozCulture = "/World/Mmarathi"; } // Mmarathi
        else if (lCulture == "mn-mn") { lDmozCulture = "/World/Mongolian"; } // Mongolian
        else if (lCulture == "nb-no" || lCulture == "nn-no") { lDmozCulture = "/World/Norwegian"; } // Norwegian
        else if (lCulture == "pl-pl") { lDmozCulture = "/World/Polish"; } // Polish
        else if (lCulture == "pt-br" || lCulture == "pt-pt") { lDmozCulture = "/World/Portuguese"; } // Portuguese
        else if (lCulture == "pa-in") { lDmozCulture = "/World/Punjabi"; } // Punjabi
        else if (lCulture == "ro-ro") { lDmozCulture = "/World/Romanian"; } // Romanian
        else if (lCulture == "ru-ru") { lDmozCulture = "/World/Russian"; } // Russian
        else if (lCulture == "sa-in") { lDmozCulture = "/World/Sanskrit"; } // Sanskrit
        else if (lCulture == "sr-cyrl-cs" || lCulture == "sr-latn-cs") { lDmozCulture = "/World/Serbian"; } // Serbian
        else if (lCulture == "sk-sk") { lDmozCulture = "/World/Slovak"; } // Slovak
        else if (lCulture == "sl-si") { lDmozCulture = "/World/Slovenian"; } // Slovenian
        else if (lCulture == "es-ar" || lCulture == "es-bo" || lCulture == "es-cl" || lCulture == "es-co" || lCulture == "es-cr" || lCulture == "es-do" || lCulture == "es-ec" || lCulture == "es-sv" || lCulture == "es-gt" || lCulture == "es-hn" || lCulture == "es-mx" || lCulture == "es-ni" || lCulture == "es-pa" || lCulture == "es-py" || lCulture == "es-pe" || lCulture == "es-pr" || lCulture == "es-es" || lCulture == "es-uy" || lCulture == "es-ve") { lDmozCulture = "/World/Spanish"; } // Spanish
        else if (lCulture == "sw-ke") { lDmozCulture = "/World/Swahili"; } // Swahili
        else if (lCulture == "sv-fi" || lCulture == "sv-se") { lDmozCulture = "/World/Swedish"; } // Swedish
        else if (lCulture == "syr-sy") { lDmozCulture = "/World/Syriac"; } // Syriac
        else if (lCulture == "ta-in") { lDmozCulture = "/World/Tamil"; } // Tamil
        else if (lCulture == "tt-ru") { lDmozCulture = "/World/Tatar"; } // Tatar
        else if (lCulture == "te-in") { lDmozCulture = "/World/Telugu"; } // Telugu
        else if (lCulture == "th-th") { lDmozCulture = "/World/Thai"; } // Thai
        else if (lCulture == "tr-tr") { lDmozCulture = "/World/Turkish"; } // Turkish
        else if (lCulture == "uk-ua") { lDmozCulture = "/World/Ukrainian"; } // Ukrainian
        else if (lCulture == "ur-pk") { lDmozCulture = "/World/Urdu"; } // Urdu
        else if (lCulture == "uz-cyrl-uz" || lCulture == "uz-latn-uz") { lDmozCulture = "/World/Uzbek"; } // Uzbek
        else if (lCulture == "vi-vn") { lDmozCulture = "/World/Vietnamese"; } // Vietnamese
        else // Default
        {
          // A culture without a branch gets the empty path, the same result as English.
          lDmozCulture = "";
        }
      }
      catch
      {
        // If reading the culture throws, the method returns the empty path instead of failing, so
        // Render still produces a link to the DMOZ root.
        lDmozCulture = "";
      }

      // Returned without escaping; Render escapes it with HtmlEscape before it is placed in the
      // href.
      return lDmozCulture;
    }

    //--------------------
    /// <summary><b>검색엔진 지원 의 파라메터값을 조립한다</b></summary>
    /// <returns>Hashtable 전달할 값</returns>
    //--------------------
    public PortalHashTable BuildStoredProcedureParameterValues()
    {
      // Needs a request in progress, since the posted form comes from HttpContext.Current.
      HttpRequest lRequest = HttpContext.Current.Request as HttpRequest;

      PortalHashTable lHashTable = new PortalHashTable();

      // The posted keys are the text box names used in Render with a text prefix in front. Each
      // value is passed through ReplaceNullString and then trimmed, so surrounding whitespace is
      // never stored.
      string lGoogleVerification = CommonHelper.ReplaceNullString(lRequest.Form["textGoogleVerification"]).Trim();
      string lYahooVerification = CommonHelper.ReplaceNullString(lRequest.Form["textYahooVerification"]).Trim();

      // The fields are updated so that a Render after this call shows the posted values rather
      // than the ones loaded by DataBind.
      mGoogleVerification = lGoogleVerification;
      mYahooVerification = lYahooVerification;

      // The returned table has three entries: the two trimmed verification strings, and
      // GoogleAnalyticsCode, which is always added with a null value.
      lHashTable.Add("GoogleVerification", lGoogleVerification);
      lHashTable.Add("YahooVerification", lYahooVerification);

      lHashTable.Add("GoogleAnalyticsCode", null);

      return lHashTable;
    }

    //--------------------
    /// <summary><b>데이터바인드</b></summary>
    //--------------------
    public void DataBind()
    {
      try
      {
        // SeaParameterGet runs first. The two values are then copied from CommonHelper's
        // GoogleVerification and YahooVerification members into the fields that Render uses.
        CommonHelper.SeaParameterGet();

        mGoogleVerification = CommonHelper.GoogleVerification;
        mYahooVerification = CommonHelper.YahooVerification;
      }
      catch (Exception e)
      {
        // If SeaParameterGet throws, the fields keep their previous values and the exception is
        // rethrown to the caller.
        throw e;
      }
    }
  }
}
