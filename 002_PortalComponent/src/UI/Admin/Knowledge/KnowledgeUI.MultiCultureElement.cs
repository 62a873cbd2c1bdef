/*
 * Builds the HTML editor section for one page element (the inactive or active main-menu icon, or
 * the Banner), with one tab per culture taken from CommonHelper.Cultures. For each culture,
 * MultiCultureElement renders a header grid, a file input, the current element preview from
 * RenderElement, and a map textarea; for Banner it also adds a content-layer textarea and a
 * numbered layer toolbar built by RenderBannerLayer. RenderBannerLayer emits one clickable div per
 * layer. Each div calls BannerLayerPaging with a modify-page URL in which this culture's entry in
 * BannerLayer is rewritten to that layer, sometimes with a BannerLayerCommand added. Both methods
 * read the BannerLayer property and the instance map fields, swallow every exception, and return
 * whatever markup was built before the failure.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Collections;
using System.Threading;
using PortalComponent.UI.PortalDataPresentation;
using PortalComponent.UI.PortalInput;


namespace PortalComponent.UI.Admin.Knowledge
{
    public partial class KnowledgeUI : PortalComponentBase
    {
        /// <summary>
        /// 多语言元素
        /// </summary>
        public string MultiCultureElement(string pMainDirectoryName, string pElement, string pElementTitle)
        {
            // Collects the whole section; because the catch below is empty, an exception part-way
            // returns this partial markup, which may contain unclosed table or div tags.
            StringBuilder oStringBuilder = new StringBuilder("");

            // Any failure, such as a null pElement or a null culture value, ends rendering
            // silently rather than reaching the caller.
            try
            {
                // Controls whether the title's More/Less button starts in the open state; it must
                // agree with pDisplay below, or the button and the container would disagree.
                bool pShowMore = false;
                // The right side is always "banner", so this is a trimmed, case-insensitive match;
                // the switches further down compare case-sensitively, so only an exact "Banner"
                // selects the banner icon and maps there.
                if (pElement.Trim().ToLower() == "Banner".Trim().ToLower() && this.BannerLayer.Trim().Length > 0)
                {
                    pShowMore = true;
                    // The anchor lets the page scroll to this section when a banner layer is being
                    // edited.
                    oStringBuilder.Append("<a name='BannerLayer' id='BannerLayer'></a>");
                }

                // The button key is "Element" plus pElement, for example "ElementBanner", and
                // pShowMore chooses its initial state.
                string oTitle = string.Format("{0}<span class='SeparatorSL'>{1}</span>",
                    CommonHelper.MoreLessButton(this.mClientImagesLogicalPath, string.Format("Element{0}", pElement),
                        CommonHelper.GetResourceString("KnowledgeUI_CS_Render_MoreButton", "打开"),
                        CommonHelper.GetResourceString("KnowledgeUI_CS_Render_LessButton", "关闭"),
                        GridTypeEnum.GridTitle, pShowMore),
                    pElementTitle);

                // Title row, kept in its own table outside the collapsible container.
                oStringBuilder.AppendFormat("<table {0}> \n", "width='100%' border='0' cellspacing='0' cellpadding='6'");
                oStringBuilder.AppendFormat("<tr><td class='GridTitle'>{0}</td></tr> \n", oTitle);
                oStringBuilder.Append("</table> \n\n");

                // Same condition as pShowMore above, so the container is visible exactly when the
                // button starts in the open state.
                string pDisplay = "none";
                if (pElement.Trim().ToLower() == "Banner".Trim().ToLower() && this.BannerLayer.Trim().Length > 0) pDisplay = "block";
                // Opens the collapsible container with id "divContainerElement" plus pElement; it
                // and the table opened on the next line are closed after the tab control near the
                // end.
                oStringBuilder.AppendFormat("<div id='divContainerElement{0}' style='display:{1};'> \n", pElement, pDisplay);
                oStringBuilder.AppendFormat("<table {0}><tr><td class='GridNormal' {1}> \n", "width='100%' border='0' cellspacing='0' cellpadding='14'",
                    CommonHelper.TableCellBorderWidthStyle("BRL"));

                // Four parallel lists, one entry per culture at the same index; PortalTab pairs
                // them by position, so every iteration must add to all four in the same order.
                ArrayList oContainerIDList = new ArrayList();
                ArrayList oTabTitleList = new ArrayList();
                ArrayList oTabNameList = new ArrayList();
                ArrayList oTabContentList = new ArrayList();

                // When the culture list is null, no tabs are built, but the tab control is still
                // rendered with empty lists.
                ArrayList oCulturesList = CommonHelper.Cultures;
                if (oCulturesList != null)
                {
                    foreach (object oElement in oCulturesList)
                    {
                        // Each entry is a DictionaryEntry whose Key is the native display name and
                        // whose Value is the culture name; the casts throw if that shape changes,
                        // which the catch turns into a truncated section.
                        DictionaryEntry oCulture = (DictionaryEntry)oElement;
                        string oCultureName = (string)oCulture.Value;
                        string oCultureNativeName = (string)oCulture.Key;

                        // Container id is pElement followed by the lowercased culture with dashes
                        // turned to underscores, for example "Banner" and "zh-CN" give
                        // "Bannerzh_cn"; the selected-tab id is built the same way and must match.
                        oContainerIDList.Add(string.Format("{0}{1}", pElement, oCultureName.Replace("-", "_").ToLower()));
                        // The native name serves as both the tab's title and its name.
                        oTabTitleList.Add(oCultureNativeName);
                        oTabNameList.Add(oCultureNativeName);

                        StringBuilder oTabContent = new StringBuilder("");
                        string pIcon = "";

                        // The default label shares the inactive-icon branch, so any unrecognised
                        // element name shows the inactive main-menu icon legend.
                        switch (pElement.Trim())
                        {
                            case "InActiveMainMenuIcon":
                            default:
                                pIcon = string.Format("<img style='margin-right:10px;position:relative;top:2px;' src='{0}{1}' />", this.mClientImagesLogicalPath,
                                    CommonHelper.SystemElementGridTitleInActiveMainMenuIconLegendNaming());
                                break;
                            case "ActiveMainMenuIcon":
                                pIcon = string.Format("<img style='margin-right:10px;position:relative;top:2px;' src='{0}{1}' />", this.mClientImagesLogicalPath,
                                    CommonHelper.SystemElementGridTitleActiveMainMenuIconLegendNaming());
                                break;
                            case "Banner":
                                pIcon = string.Format("<img style='margin-right:10px;position:relative;top:2px;' src='{0}{1}' />", this.mClientImagesLogicalPath,
                                    CommonHelper.SystemElementGridTitleBannerLegendNaming());
                                break;
                        }

                        string pMainMenuRenderOption = "";
                        // With MainMenuRenderOption "4", non-banner elements get a suffix noting
                        // that the icon is output as a background image.
                        if (CommonHelper.GetOption("MainMenuRenderOption").Trim().ToLower() == "4" && pElement.Trim() != "Banner")
                            pMainMenuRenderOption = string.Format(" ( {0} )", CommonHelper.GetResourceString("Element_UI_Render_MainMenuIconRenderAsTexture", "输出为背景图片"));

                        string pBannerLayerTools = "";
                        int pCurrentBannerLayer = 0;
                        // Only the banner has layers: the current layer for this culture comes
                        // from BannerLayer, and the layer count comes from the culture's entry in
                        // mBannerMap.
                        if (pElement.Trim().ToLower() == "Banner".Trim().ToLower())
                        {
                            pCurrentBannerLayer = CommonHelper.BannerLayerResolve(this.BannerLayer, oCultureName);
                            pBannerLayerTools = this.RenderBannerLayer(pMainDirectoryName, oCultureName, pCurrentBannerLayer,
                                CommonHelper.BannerLayersResolve(this.mBannerMap, oCultureName), this.BannerLayer);
                        }
                        else
                        {
                            pBannerLayerTools = "";
                        }

                        // 容器标题
                        PortalRoundCornerGrid oPortalRoundCornerGrid = new PortalRoundCornerGrid(
                            PortalRoundCornerGridEnum.Grid, string.Format("<table {0}><tr><td style='width:30%;'>{1}<b>{2}</b>{3} - {4}</td><td>{5}</td></tr></table>",
                            "width='100%' border='0' cellspacing='0' cellpadding='0'", pIcon, pElementTitle, pMainMenuRenderOption, oCultureNativeName, pBannerLayerTools));
                        // Header row combining icon, element title, render-option suffix, culture
                        // name and, for the banner, the layer toolbar.
                        oTabContent.Append(oPortalRoundCornerGrid.Render());

                        // Inner table for the tab body, closed after the textareas.
                        oTabContent.AppendFormat("<table {0}><tr><td class='GridNormal' {1}>\n",
                            "width='100%' border='0' cellspacing='0' cellpadding='8'", CommonHelper.TableCellBorderWidthStyle("BLR"));

                        // “读”内容，从文件
                        oTabContent.AppendFormat("<input class='GridNormalFile' type='file' name='file{0}{1}' id='file{0}{1}' /><br/>\n", pElement, oCultureName);

                        // 展示图片
                        string oElementPath = this.RenderElement(pMainDirectoryName, pElement, oCultureName);
                        // An empty preview is replaced by a line break so the layout below keeps
                        // its spacing.
                        if (oElementPath.Trim().Length > 0)
                            oTabContent.Append(oElementPath);
                        else
                            oTabContent.Append("<br/>");

                        // Value shown in the map textarea for this culture.
                        string oElementMap = "";

                        // Value shown in the banner content-layer textarea; it stays empty for the
                        // icon elements.
                        string oBannerMap = "";
                        switch (pElement.Trim())
                        {
                            case "InActiveMainMenuIcon":
                            default:
                                // Icons store one value per culture, read straight from the
                                // multi-culture option string.
                                oElementMap = CommonHelper.MultiCultureOptionValueGet(this.mInActiveMainMenuIconMap, oCultureName);
                                break;
                            case "ActiveMainMenuIcon":
                                oElementMap = CommonHelper.MultiCultureOptionValueGet(this.mActiveMainMenuIconMap, oCultureName);
                                break;
                            case "Banner":
                                // Banner values are nested: first this culture's part of
                                // mBannerMap, then the entry for the current layer number within
                                // it.
                                oElementMap = CommonHelper.MultiBannerLayerOptionValueGet(CommonHelper.MultiCultureOptionValueGet(this.mBannerMap, oCultureName), pCurrentBannerLayer.ToString());
                                // Same two-step lookup against mBannerContentLayer for the content
                                // shown above the banner.
                                oBannerMap = CommonHelper.MultiBannerLayerOptionValueGet(CommonHelper.MultiCultureOptionValueGet(this.mBannerContentLayer, oCultureName), pCurrentBannerLayer.ToString());
                                break;
                        }

                        // Rows of the map textarea: 2 by default, reduced to 1 in background-image
                        // mode.
                        int pTextAreaHeight = 2;
                        // In background-image mode the textarea holds a menu text offset instead
                        // of a hotspot map, so a different label and help text are shown.
                        if (CommonHelper.GetOption("MainMenuRenderOption").Trim().ToLower() == "4" && pElement.Trim() != "Banner")
                        {
                            oTabContent.AppendFormat("<span>{0}</span>", CommonHelper.GetResourceString("Element_UI_Render_MainMenuTitleOffset", "菜单文字位移"));
                            // Less icon starts hidden and More starts shown; clicking either one
                            // calls ToggleLessMore with the pair swapped and the help div. Ids use
                            // the culture with underscores but keep its case, for example
                            // "imgBannerzh_CNLess", unlike the lowercased container id.
                            oTabContent.AppendFormat("<img id='img{0}{1}Less' alt='{2}' title='{2}' style='display:none;cursor:pointer;' src='{3}{4}' onclick='javascript:ToggleLessMore(document.getElementById(\"img{0}{1}Less\"),document.getElementById(\"img{0}{1}More\"),document.getElementById(\"div{0}{1}MainMenuTitleOffsetDescription\"),\"block\");' />",
                                pElement.Trim(), oCultureName.Replace("-", "_"),
                                CommonHelper.GetResourceString("Element_UI_Render_ShowMainMenuTitleOffsetDescription", "隐藏"),
                                CommonHelper.HtmlEscape(this.mClientImagesLogicalPath),
                                CommonHelper.HtmlEscape(CommonHelper.SystemElementLessIconNaming(GridTypeEnum.GridNormal)));
                            oTabContent.AppendFormat("<img id='img{0}{1}More' alt='{2}' title='{2}' style='display:inline;cursor:pointer;' src='{3}{4}' onclick='javascript:ToggleLessMore(document.getElementById(\"img{0}{1}More\"),document.getElementById(\"img{0}{1}Less\"),document.getElementById(\"div{0}{1}MainMenuTitleOffsetDescription\"),\"block\");' />",
                                pElement.Trim(), oCultureName.Replace("-", "_"),
                                CommonHelper.GetResourceString("Element_UI_Render_HideMainMenuTitleOffsetDescription", "显示"),
                                CommonHelper.HtmlEscape(this.mClientImagesLogicalPath),
                                CommonHelper.HtmlEscape(CommonHelper.SystemElementMoreIconNaming(GridTypeEnum.GridNormal)));
                            // Help text for the offset, hidden until the More icon is clicked.
                            oTabContent.AppendFormat("<div id='div{0}{1}MainMenuTitleOffsetDescription' style='display:none;'><span class='Code'>{2}</span></div>\n",
                                    pElement.Trim(), oCultureName.Replace("-", "_"),
                                    CommonHelper.GetResourceString("Element_UI_Render_MainMenuTitleOffsetDescription", "菜单文字位移说明"));

                            // One row is enough for an offset value.
                            pTextAreaHeight = 1;
                        }
                        else
                        {
                            string pMapDescription = "";
                            // Banner-only note appended after the general map help.
                            if (pElement.Trim() == "Banner") pMapDescription = string.Format("<span class='Code'>{0}</span>", CommonHelper.GetResourceString("Element_UI_Render_MapAsUrl", "热点地图作为链接"));

                            oTabContent.AppendFormat("<span>{0}</span>", CommonHelper.GetResourceString("Element_UI_Render_Map", "热点定义"));
                            // Same Less/More toggle pattern as the offset help, here targeting the
                            // MapDescription div.
                            oTabContent.AppendFormat("<img id='img{0}{1}Less' alt='{2}' title='{2}' style='display:none;cursor:pointer;' src='{3}{4}' onclick='javascript:ToggleLessMore(document.getElementById(\"img{0}{1}Less\"),document.getElementById(\"img{0}{1}More\"),document.getElementById(\"div{0}{1}MapDescription\"),\"block\");' />",
                                pElement.Trim(), oCultureName.Replace("-", "_"),
                                CommonHelper.GetResourceString("Element_UI_MultiCultureElement_ShowMapDescription", "关闭"),
                                CommonHelper.HtmlEscape(this.mClientImagesLogicalPath),
                                CommonHelper.HtmlEscape(CommonHelper.SystemElementLessIconNaming(GridTypeEnum.GridNormal)));
                            oTabContent.AppendFormat("<img id='img{0}{1}More' alt='{2}' title='{2}' style='display:inline;cursor:pointer;' src='{3}{4}' onclick='javascript:ToggleLessMore(document.getElementById(\"img{0}{1}More\"),document.getElementById(\"img{0}{1}Less\"),document.getElementById(\"div{0}{1}MapDescription\"),\"block\");' />",
                                pElement.Trim(), oCultureName.Replace("-", "_"),
                                CommonHelper.GetResourceString("Element_UI_MultiCultureElement_HideMapDescription", "显示热点地图说明与示例"),
                                CommonHelper.HtmlEscape(this.mClientImagesLogicalPath),
                                CommonHelper.HtmlEscape(CommonHelper.SystemElementMoreIconNaming(GridTypeEnum.GridNormal)));
                            // Map help comes from UIHelper.GetBannerMapDescription for the current
                            // user, followed by the banner note when present.
                            oTabContent.AppendFormat("<div id='div{0}{1}MapDescription' style='display:none;'><span class='Code'>{2}</span>{3}</div>\n",
                                    pElement.Trim(), oCultureName.Replace("-", "_"),
                                    UIHelper.GetBannerMapDescription(this.UserName), pMapDescription);

                            pTextAreaHeight = 2;
                        }

                        // Field name is pElement + "Map_" + culture with its dash kept, for
                        // example "BannerMap_zh-CN"; the browser posts the value under this name,
                        // so it must match the code that reads the form.
                        PortalComponent.UI.PortalInput.PortalInput oPortalInput = new PortalComponent.UI.PortalInput.PortalInput();
                        oPortalInput.AddTextArea(new PortalTextArea(string.Format("{0}Map_{1}", pElement, oCultureName), "GridNormalTextBox", "100%", pTextAreaHeight, 40, oElementMap));
                        oTabContent.Append(oPortalInput.Render());

                        // Uses the same case-insensitive test as the title, so a lowercase
                        // "banner" still gets this textarea even though the switch above left
                        // oBannerMap empty for it.
                        if (pElement.Trim().ToLower() == "Banner".Trim().ToLower())
                        {
                            oTabContent.AppendFormat("<br/><br/><div>{0}</div>\n", CommonHelper.GetResourceString("Element_UI_Render_BannerContentLayer", "Banner上方内容层"));
                            PortalComponent.UI.PortalInput.PortalInput oPortalInput2 = new PortalComponent.UI.PortalInput.PortalInput();
                            // Eight-row textarea posted as pElement + "ContentLayer_" + culture,
                            // filled with the current layer's content.
                            oPortalInput2.AddTextArea(new PortalTextArea(string.Format("{0}ContentLayer_{1}", pElement, oCultureName), "GridNormalTextBox", "100%", 8, 40,
                                oBannerMap));
                            oTabContent.Append(oPortalInput2.Render());
                        }

                        // Closes the tab body table opened before the file input.
                        oTabContent.Append("</td></tr></table>\n");

                        // Added last, so the content list only grows when the whole body was
                        // built, keeping it aligned with the three lists filled at the top of the
                        // loop.
                        oTabContentList.Add(oTabContent.ToString());
                    }
                }

                // Selects the tab of the request thread's culture, formatted exactly like the
                // container ids, for example "en-US" gives "Banneren_us".
                string oSelectedTabContainerID = string.Format("{0}{1}", pElement, Thread.CurrentThread.CurrentCulture.Name.Replace("-", "_").ToLower());
                // Tab control id is pElement + "MultiCulture"; it receives the four parallel lists
                // in their built order.
                PortalTab oPortalTab = new PortalTab(this.BaseUrl, this.mClientImagesLogicalPath, string.Format("{0}MultiCulture", pElement),
                    oContainerIDList, oTabTitleList, oTabNameList, oTabContentList, oSelectedTabContainerID);

                oStringBuilder.Append(oPortalTab.Render());

                // Closes the table and the collapsible div opened before the culture loop.
                oStringBuilder.Append("</td></tr></table> \n");
                oStringBuilder.Append("</div> \n");
            }
            catch { }

            // Returns the full section, or the partial markup collected before an exception.
            return oStringBuilder.ToString();
        }

        /// <summary>
        /// 输出 Banner 中层的工具
        /// </summary>
        private string RenderBannerLayer(string pMainDirectoryName, string pCurrentCulture,
            int pCurrentBannerLayer, int pCurrentBannerLayers, string pBannerLayer)
        {
            // Collects one div per layer; the empty catch below returns what was built so far.
            StringBuilder oStringBuilder = new StringBuilder("");

            try
            {
                // A zero or negative layer count yields an empty toolbar.
                if (pCurrentBannerLayers > 0)
                {
                    // Counts down, so for 3 layers the divs are emitted as 3, 2, 1.
                    for (int pPascalBannerLayer = pCurrentBannerLayers; pPascalBannerLayer >= 1; pPascalBannerLayer--)
                    {
                        StringBuilder oFreeMenu = new StringBuilder("");
                        StringBuilder oFreeMenuIconHotSpot = new StringBuilder("");
                        StringBuilder oFreeMenuIconCommand = new StringBuilder("");

                        // Ids end in the lowercased culture with underscores and the layer number,
                        // for example "zh-CN" and layer 2 give
                        // "free_menu_icon_bannerlayer_zh_cn_2"; the icon, the panel and its cell
                        // below use the same suffix.
                        string oFreeMenuIconShow = string.Format("show_free_menu(\"free_menu_icon_bannerlayer_{0}_{1}\",\"free_menu_panel_bannerlayer_{0}_{1}\",\"free_menu_panel_cell_bannerlayer_{0}_{1}\",\"{2}\");",
                            pCurrentCulture.ToLower().Replace('-', '_'), pPascalBannerLayer, Free_Menu_Type_Enum.BannerLayer.ToString().ToLower());
                        // Hide is wired to the icon's and the panel's mouseout, keep to the
                        // panel's mouseover, so the menu stays open while the pointer moves from
                        // icon to panel.
                        string oFreeMenuIconHide = string.Format("hide_free_menu(\"free_menu_panel_bannerlayer_{0}_{1}\");", pCurrentCulture.ToLower().Replace('-', '_'), pPascalBannerLayer);
                        string oFreeMenuIconKeep = string.Format("keep_free_menu(\"free_menu_panel_bannerlayer_{0}_{1}\");", pCurrentCulture.ToLower().Replace('-', '_'), pPascalBannerLayer);

                        // Hot-spot icon placed inside the layer div in the editable branch below.
                        oFreeMenuIconHotSpot.AppendFormat("<img class='free_menu_icon' id='free_menu_icon_bannerlayer_{0}_{1}' onmouseover='javascript:{2}'  onmouseout='javascript:{3}' alt='{4}' src='{5}eti/{6}' />",
                            pCurrentCulture.ToLower().Replace('-', '_'), pPascalBannerLayer, oFreeMenuIconShow, oFreeMenuIconHide,
                            CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_FreeMenuIcon_Title", "编辑菜单")),
                            CommonHelper.HtmlEscape(this.mClientImagesLogicalPath), CommonHelper.HtmlEscape("fmi_ibl.png"));

                        // Same id and handlers as the hot-spot icon, differing only in the image
                        // file.
                        oFreeMenuIconCommand.AppendFormat("<img class='free_menu_icon' id='free_menu_icon_bannerlayer_{0}_{1}' onmouseover='javascript:{2}'  onmouseout='javascript:{3}' alt='{4}' src='{5}eti/{6}' />",
                            pCurrentCulture.ToLower().Replace('-', '_'), pPascalBannerLayer, oFreeMenuIconShow, oFreeMenuIconHide,
                            CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_FreeMenuIcon_Title", "编辑菜单")),
                            CommonHelper.HtmlEscape(this.mClientImagesLogicalPath), CommonHelper.HtmlEscape("fmi_abl.png"));

                        #region Banner Layer 菜单 && 指令

                        // The unchanged BannerLayer value, passed as BannerLayer2Save by the plain
                        // edit link.
                        string oBannerLayer2Save = this.BannerLayer;
                        // Rewrites this culture's "culture:number" pair to point at the loop's
                        // layer, ignoring case; Regex.Escape keeps the dash literal. For example
                        // "zh-CN:1" becomes "zh-CN:3" for layer 3; if the culture has no pair, the
                        // string is returned unchanged.
                        string oCurrentBannerLayerParameter = Regex.Replace(this.BannerLayer, string.Format("{0}\\:\\d+", Regex.Escape(pCurrentCulture)), string.Format("{0}:{1}", pCurrentCulture, pPascalBannerLayer), RegexOptions.IgnoreCase);

                        // Commands read "Member:culture:layer", for example "Delete:zh-CN:2",
                        // since formatting an enum writes its member name.
                        string oBannerLayerCommandDelete = string.Format("{0}:{1}:{2}", BannerLayerCommandEnum.Delete, pCurrentCulture, pPascalBannerLayer);
                        string oBannerLayerCommandAddBefore = string.Format("{0}:{1}:{2}", BannerLayerCommandEnum.AddBefore, pCurrentCulture, pPascalBannerLayer);
                        string oBannerLayerCommandAddAfter = string.Format("{0}:{1}:{2}", BannerLayerCommandEnum.AddAfter, pCurrentCulture, pPascalBannerLayer);
                        string oBannerLayerCommandUp = string.Format("{0}:{1}:{2}", BannerLayerCommandEnum.OrderUp, pCurrentCulture, pPascalBannerLayer);
                        string oBannerLayerCommandDown = string.Format("{0}:{1}:{2}", BannerLayerCommandEnum.OrderDown, pCurrentCulture, pPascalBannerLayer);

                        // 读取Banner中层内容
                        string oBannerLayerPaging = string.Format("javascript:BannerLayerPaging(\"{0}\",\"{1}\",{2},\"{3}\");", pMainDirectoryName, pCurrentCulture.Replace('-', '_'), pPascalBannerLayer,
                            string.Format("{0}&KnowledgeDirectory={1}&KnowledgeItem={2}&OnPageModifyPageDirectory={3}&FromTree=False&BannerLayer={4}&BannerLayer2Save={5}#UiBookmark",
                                CommonHelper.AttachPageMode2Url(this.ThisContextPage, PageModeEnum.Modify),
                                HttpContext.Current.Server.UrlEncode(this.mKnowledgeDirectory.ToString()), this.mKnowledgeItem.ToString(),
                                this.OnPageModifyPageDirectory.ToString(),
                                HttpContext.Current.Server.UrlEncode(oCurrentBannerLayerParameter), HttpContext.Current.Server.UrlEncode(oBannerLayer2Save)));
                        // Unlike the edit link, the command links pass the rewritten value as both
                        // BannerLayer and BannerLayer2Save and add an encoded BannerLayerCommand.
                        string oBannerLayerDelete = string.Format("javascript:BannerLayerPaging(\"{0}\",\"{1}\",{2},\"{3}\");", pMainDirectoryName, pCurrentCulture.Replace('-', '_'), pPascalBannerLayer,
                            string.Format("{0}&KnowledgeDirectory={1}&KnowledgeItem={2}&OnPageModifyPageDirectory={3}&FromTree=False&BannerLayer={4}&BannerLayer2Save={5}&BannerLayerCommand={6}#UiBookmark",
                                CommonHelper.AttachPageMode2Url(this.ThisContextPage, PageModeEnum.Modify),
                                HttpContext.Current.Server.UrlEncode(this.mKnowledgeDirectory.ToString()), this.mKnowledgeItem.ToString(),
                                this.OnPageModifyPageDirectory.ToString(),
                                HttpContext.Current.Server.UrlEncode(oCurrentBannerLayerParameter), HttpContext.Current.Server.UrlEncode(oCurrentBannerLayerParameter), HttpContext.Current.Server.UrlEncode(oBannerLayerCommandDelete)));
                        // Add-before link; same URL shape as the delete link, differing only in
                        // the command.
                        string oBannerLayerAddBefore = string.Format("javascript:BannerLayerPaging(\"{0}\",\"{1}\",{2},\"{3}\");", pMainDirectoryName, pCurrentCulture.Replace('-', '_'), pPascalBannerLayer,
                            string.Format("{0}&KnowledgeDirectory={1}&KnowledgeItem={2}&OnPageModifyPageDirectory={3}&FromTree=False&BannerLayer={4}&BannerLayer2Save={5}&BannerLayerCommand={6}#UiBookmark",
                                CommonHelper.AttachPageMode2Url(this.ThisContextPage, PageModeEnum.Modify),
                                HttpContext.Current.Server.UrlEncode(this.mKnowledgeDirectory.ToString()), this.mKnowledgeItem.ToString(),
                                this.OnPageModifyPageDirectory.ToString(),
                                HttpContext.Current.Server.UrlEncode(oCurrentBannerLayerParameter), HttpContext.Current.Server.UrlEncode(oCurrentBannerLayerParameter), HttpContext.Current.Server.UrlEncode(oBannerLayerCommandAddBefore)));
                        // Add-after link, same shape.
                        string oBannerLayerAddAfter = string.Format("javascript:BannerLayerPaging(\"{0}\",\"{1}\",{2},\"{3}\");", pMainDirectoryName, pCurrentCulture.Replace('-', '_'), pPascalBannerLayer,
                            string.Format("{0}&KnowledgeDirectory={1}&KnowledgeItem={2}&OnPageModifyPageDirectory={3}&FromTree=False&BannerLayer={4}&BannerLayer2Save={5}&BannerLayerCommand={6}#UiBookmark",
                                CommonHelper.AttachPageMode2Url(this.ThisContextPage, PageModeEnum.Modify),
                                HttpContext.Current.Server.UrlEncode(this.mKnowledgeDirectory.ToString()), this.mKnowledgeItem.ToString(),
                                this.OnPageModifyPageDirectory.ToString(),
                                HttpContext.Current.Server.UrlEncode(oCurrentBannerLayerParameter), HttpContext.Current.Server.UrlEncode(oCurrentBannerLayerParameter), HttpContext.Current.Server.UrlEncode(oBannerLayerCommandAddAfter)));
                        // Move-up link, same shape.
                        string oBannerLayerUp = string.Format("javascript:BannerLayerPaging(\"{0}\",\"{1}\",{2},\"{3}\");", pMainDirectoryName, pCurrentCulture.Replace('-', '_'), pPascalBannerLayer,
                            string.Format("{0}&KnowledgeDirectory={1}&KnowledgeItem={2}&OnPageModifyPageDirectory={3}&FromTree=False&BannerLayer={4}&BannerLayer2Save={5}&BannerLayerCommand={6}#UiBookmark",
                                CommonHelper.AttachPageMode2Url(this.ThisContextPage, PageModeEnum.Modify),
                                HttpContext.Current.Server.UrlEncode(this.mKnowledgeDirectory.ToString()), this.mKnowledgeItem.ToString(),
                                this.OnPageModifyPageDirectory.ToString(),
                                HttpContext.Current.Server.UrlEncode(oCurrentBannerLayerParameter), HttpContext.Current.Server.UrlEncode(oCurrentBannerLayerParameter), HttpContext.Current.Server.UrlEncode(oBannerLayerCommandUp)));
                        // Move-down link, same shape.
                        string oBannerLayerDown = string.Format("javascript:BannerLayerPaging(\"{0}\",\"{1}\",{2},\"{3}\");", pMainDirectoryName, pCurrentCulture.Replace('-', '_'), pPascalBannerLayer,
                            string.Format("{0}&KnowledgeDirectory={1}&KnowledgeItem={2}&OnPageModifyPageDirectory={3}&FromTree=False&BannerLayer={4}&BannerLayer2Save={5}&BannerLayerCommand={6}#UiBookmark",
                                CommonHelper.AttachPageMode2Url(this.ThisContextPage, PageModeEnum.Modify),
                                HttpContext.Current.Server.UrlEncode(this.mKnowledgeDirectory.ToString()), this.mKnowledgeItem.ToString(),
                                this.OnPageModifyPageDirectory.ToString(),
                                HttpContext.Current.Server.UrlEncode(oCurrentBannerLayerParameter), HttpContext.Current.Server.UrlEncode(oCurrentBannerLayerParameter), HttpContext.Current.Server.UrlEncode(oBannerLayerCommandDown)));

                        // Dimmed style for a menu item shown without a link.
                        string oUnEnableStyle = "style='-moz-opacity:0.6;opacity:.60;filter:alpha(opacity=60);zoom:1;'";

                        // Pop-up panel sharing the icon's id suffix; keep on mouseover and hide on
                        // mouseout.
                        oFreeMenu.AppendFormat("<table class='free_menu_panel_bannerlayer_center' id='free_menu_panel_bannerlayer_{0}_{1}' cellspacing='0' cellpadding='0' onmouseover='javascript:{2}' onmouseout='javascript:{3}'><tr><td class='free_menu_panel_bannerlayer_center' id='free_menu_panel_cell_bannerlayer_{0}_{1}'>",
                            pCurrentCulture.ToLower().Replace('-', '_'), pPascalBannerLayer, oFreeMenuIconKeep, oFreeMenuIconHide);
                        // Loads this layer for editing without a command.
                        oFreeMenu.AppendFormat("<a class='free_menu' href='{0}'>{1}</a><br/>", oBannerLayerPaging, CommonHelper.GetResourceString("Element_UI_Render_BannerLayerTool_EditDescription", "修改当前 Banner 层"));
                        // Delete is a link only when there is more than one layer; with a single
                        // layer it is a dimmed span, so the last layer cannot be deleted here.
                        if (pCurrentBannerLayers > 1)
                            oFreeMenu.AppendFormat("<a class='free_menu' href='{0}'>{1}</a><br/>", oBannerLayerDelete, CommonHelper.GetResourceString("Element_UI_Render_BannerLayerTool_DeleteDescription", "删除当前 Banner 层"));
                        else
                            oFreeMenu.AppendFormat("<span {0}>{1}</span><br/>", oUnEnableStyle, CommonHelper.GetResourceString("Element_UI_Render_BannerLayerTool_DeleteDescription", "删除当前 Banner 层"));
                        // Add and move items are always links, whatever the layer's position.
                        oFreeMenu.AppendFormat("<a class='free_menu' href='{0}'>{1}</a><br/>", oBannerLayerAddBefore, CommonHelper.GetResourceString("Element_UI_Render_BannerLayerTool_AddBeforeDescription", "在当前 Banner 层前新增层"));
                        oFreeMenu.AppendFormat("<a class='free_menu' href='{0}'>{1}</a><br/>", oBannerLayerAddAfter, CommonHelper.GetResourceString("Element_UI_Render_BannerLayerTool_AddAfterDescription", "在当前 Banner 层后新增层"));
                        oFreeMenu.AppendFormat("<a class='free_menu' href='{0}'>{1}</a><br/>", oBannerLayerUp, CommonHelper.GetResourceString("Element_UI_Render_BannerLayerTool_OrderUpDescription", "将当前 Banner 层前移"));
                        oFreeMenu.AppendFormat("<a class='free_menu' href='{0}'>{1}</a>", oBannerLayerDown, CommonHelper.GetResourceString("Element_UI_Render_BannerLayerTool_OrderDownDescription", "将当前 Banner 层后移"));
                        oFreeMenu.AppendFormat("</td></tr></table>"
                            );

                        #endregion

                        // 色彩方案
                        string pBannerLayerCssClass = "BannerLayer";
                        // Highlights the current layer; when the current layer is 0, layer 1 is
                        // highlighted instead.
                        if (pPascalBannerLayer == pCurrentBannerLayer || (pPascalBannerLayer == 1 && pCurrentBannerLayer == 0)) pBannerLayerCssClass = "BannerLayer BannerLayerActive";
                        string oBannerLayer2Load = this.BannerLayer;
                        // Same rewrite as oCurrentBannerLayerParameter above, recomputed for the
                        // click target of the layer div.
                        string oBannerLayerPagingRemote = Regex.Replace(this.BannerLayer, string.Format("{0}\\:\\d+", Regex.Escape(pCurrentCulture)), string.Format("{0}:{1}", pCurrentCulture, pPascalBannerLayer), RegexOptions.IgnoreCase);
                        // Same URL as the edit link: rewritten BannerLayer plus the original value
                        // to save. When mTitle is null and the directory is not
                        // MainDirectoryAdmin, the div below gets only the number and a hidden wait
                        // image; otherwise it also gets the hot-spot icon, hover handlers and the
                        // menu panel right after it.
                        string oBannerLayerRemote = string.Format("{0}&KnowledgeDirectory={1}&KnowledgeItem={2}&OnPageModifyPageDirectory={3}&FromTree=False&BannerLayer={4}&BannerLayer2Save={5}#UiBookmark",
                            CommonHelper.AttachPageMode2Url(this.ThisContextPage, PageModeEnum.Modify),
                            HttpContext.Current.Server.UrlEncode(this.mKnowledgeDirectory.ToString()), this.mKnowledgeItem.ToString(), this.OnPageModifyPageDirectory.ToString(),
                            HttpContext.Current.Server.UrlEncode(oBannerLayerPagingRemote), HttpContext.Current.Server.UrlEncode(oBannerLayer2Load));

                        // 读取Banner中层内容输出层
                        if (this.mTitle == null && this.mKnowledgeDirectory != KnowledgeDirectoryEnum.MainDirectoryAdmin)
                            oStringBuilder.AppendFormat("<div class='{0}' id='divBannerlayer{1}{2}{3}' onclick='javascript:BannerLayerPaging(\"{1}\",\"{2}\",{3},\"{4}\");'><span id='spanBannerLayer{1}{2}{3}'>{3}</span><img id='imgBannerLayerWait{1}{2}{3}' src='{5}images/wait.gif' style='margin-top:1px;display:none;'/></div>",
                                pBannerLayerCssClass, pMainDirectoryName, pCurrentCulture.Replace('-', '_'), pPascalBannerLayer,
                                oBannerLayerRemote, this.BaseUrl);
                        else
                            oStringBuilder.AppendFormat("<div class='{0}' id='divBannerlayer{1}{2}{3}' onclick='javascript:BannerLayerPaging(\"{1}\",\"{2}\",{3},\"{4}\");' onmouseover='javascript:{8}'  onmouseout='javascript:{9}'><span id='spanBannerLayer{1}{2}{3}'>{3}</span><img id='imgBannerLayerWait{1}{2}{3}' src='{5}images/wait.gif' style='margin-top:1px;display:none;'/>{6}</div>{7}",
                                pBannerLayerCssClass, pMainDirectoryName, pCurrentCulture.Replace('-', '_'), pPascalBannerLayer,
                                oBannerLayerRemote, this.BaseUrl, oFreeMenuIconHotSpot.ToString(), oFreeMenu.ToString(),
                                oFreeMenuIconShow, oFreeMenuIconHide);
                    }
                }
            }
            catch { }

            // Empty when there are no layers or when the first iteration failed.
            return oStringBuilder.ToString();
        }


    }
}
