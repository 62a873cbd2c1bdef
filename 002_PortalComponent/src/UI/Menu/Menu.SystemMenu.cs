/*
 * Builds the HTML for the portal's right-aligned system menu area as one table and returns it as a
 * string. Rows come in a fixed order: an optional language row of culture links, the menu row of
 * links, and an optional search row. The menu row joins its links with a styled "|" separator and
 * drops it after whichever entry ends up last, which is why the same site options are read again
 * at each step. When its editing or adding branch runs, the method also assigns
 * SystemEntryMainMenuCommand and SystemEntryMainMenu.Url, so those values are only current after a
 * call.
 */
namespace PortalComponent.UI.Menu {
public partial class Menu : PortalComponentBase {
    /// <summary>
    /// pWholeUrl is only passed to CultureChange to build each language link. Everything else comes
    /// from instance state (mMainMenus, ActiveSubMenu, mActivePageMenuName, user flags, BaseUrl)
    /// and CommonHelper options, so those must be set before this is called.
    /// </summary>
    public string RenderSystemMenu(string pWholeUrl)
    {
		System.Text.StringBuilder aStringBuilder = new System.Text.StringBuilder("");

        aStringBuilder.AppendFormat("<table {0}>\n\n", "width='100%' border='0' cellspacing='0' cellpadding='0'");

        //Culture Change Begin.
        System.Collections.ArrayList aCultures = CommonHelper.CulturesUnhidden;
        System.Collections.ArrayList aLinkedCultures = CommonHelper.LinkedCultures;
        int aCulturesCount = 0;
        int aLinkedCulturesCount = 0;
        if (aCultures != null) aCulturesCount = aCultures.Count;
        if (aLinkedCultures != null) aLinkedCulturesCount = aLinkedCultures.Count;
        // The language row appears when at least one list exists and either there are two or more
        // cultures in total or the user is an admin. For example, one unhidden culture and no
        // linked cultures gives 1 + 0 = 1, so a non-admin sees no row, while an admin still does.
        if (aCultures != null || aLinkedCultures != null)
            if (aCulturesCount + aLinkedCulturesCount > 1 || UserAdmin == 1)
            {

                aStringBuilder.Append("<tr>\n");
                aStringBuilder.Append("<td style='text-align:right;'>\n");

                // Each culture link is followed by a non-breaking space. The counter i tracks
                // position so the last link can drop it.
                string aSeparator = "&nbsp;";
                int i = 0;

                System.Collections.ArrayList aCulturesSelect = CommonHelper.Cultures;
                if (aCulturesSelect != null)
                {
                    foreach (System.Collections.DictionaryEntry aDictionaryEntry in aCulturesSelect)
                    {
                        i++;
                        // The trailing space is removed from the final culture only when there are
                        // no linked cultures. When linked cultures exist, they follow on the same
                        // line and still need the gap.
                        if (i == aCulturesSelect.Count && aLinkedCultures == null) aSeparator = "";

                        // A key containing bracketed text such as "[x]" marks a culture that is
                        // shown only to admins. Keys without brackets are shown to everyone.
                        bool aIsMatch = System.Text.RegularExpressions.Regex.IsMatch(aDictionaryEntry.Key.ToString(), @"\s*\[[^\]]+\]\s*", System.Text.RegularExpressions.RegexOptions.Multiline);
                        if (!aIsMatch || (aIsMatch && UserAdmin == 1))
                        {
                            string aCultureCssClass = "Culture";
                            // The link for the culture running on the current thread gets the
                            // "CultureActive" class. Trimmed, lower-cased text is compared, so
                            // "zh-CN" and "zh-cn" match.
                            if (aDictionaryEntry.Value.ToString().Trim().ToLower() == System.Threading.Thread.CurrentThread.CurrentCulture.Name.Trim().ToLower())
                                aCultureCssClass = "CultureActive";
                            // The key is the visible label and title text. The value is the
                            // culture name that CultureChange combines with pWholeUrl to form the
                            // link target.
                            aStringBuilder.AppendFormat("<a class='{0}' href='{1}' title='Click this to change current language to {2}'>{2}</a>{3}", aCultureCssClass, CultureChange(pWholeUrl, aDictionaryEntry.Value.ToString()), aDictionaryEntry.Key.ToString(), aSeparator);
                        }
                    }
                }

                // The separator and counter are reset so the linked-culture loop applies its own
                // last-entry rule.
                aSeparator = "&nbsp;";
                i = 0;
                if (aLinkedCultures != null)
                {
                    foreach (System.Collections.DictionaryEntry aDictionaryEntry in aLinkedCultures)
                    {
                        i++;
                        if (i == aLinkedCultures.Count) aSeparator = "";
                        // In a linked culture, the value is used directly as the target URL and
                        // opens in a new window. The key is the label.
                        aStringBuilder.AppendFormat("<a class='Culture' href='{0}' target='_blank' title='{1}'>{1}</a>{2}", aDictionaryEntry.Value.ToString(), aDictionaryEntry.Key.ToString(), aSeparator);
                    }
                }

                aStringBuilder.Append("</td>\n");
                aStringBuilder.Append("</tr>\n\n");

                // An empty 5px row spaces the language row from the menu row below it.
                aStringBuilder.Append("<tr>\n");
                aStringBuilder.Append("<td style='height:5px;'></td>\n");
                aStringBuilder.Append("</tr>\n\n");

            }
        //Culture Change End.

        aStringBuilder.Append("<tr>\n");
        // The menu row holds the system sub menus, the system entry or add link, site map,
        // register and login/logout, in that order.
        aStringBuilder.Append("<td style='text-align:right;'>\n");

        string aScreenSearchEntryBoldCSS = "";
        // Bold is applied only when the option reads "true" after trimming and lower-casing. Any
        // other value leaves the separator normal weight.
        if (CommonHelper.GetOption("SystemMenuFontBold").Trim().ToLower() == "true")
            aScreenSearchEntryBoldCSS = "font-weight:bold;";
        // The separator takes the colour, size and weight configured for the system menu, with its
        // line height derived from that same font size, so it lines up with the links.
        string Separator = string.Format("<span style='padding-left:5px;padding-right:5px;color:{0};font-size:{1};line-height:{2};{3}'>|</span>"
                            , CommonHelper.GetOption("SystemMenuFontColor")
                            , CommonHelper.GetOption("SystemMenuFontSize")
                            , CommonHelper.CalculateLineHeightByFontSize(CommonHelper.GetOption("SystemMenuFontSize"))
                            , aScreenSearchEntryBoldCSS);

        // After the loop this holds the last system main menu that passed the visibility test, not
        // the first one. It stays null when no system menu is visible, which selects the add-menu
        // branch further down.
        MainMenu aFirstMainMenu = null;
        foreach (MainMenu aMainMenu in mMainMenus)
        {
            // A hidden main menu is skipped unless the user has editor permission on it, so
            // editors still see hidden menus.
            if (aMainMenu.Hidden && aMainMenu.EditorPermission != 1) continue;
            if (!aMainMenu.IsSystemMenu) continue;
            aFirstMainMenu = aMainMenu;

            // Visible sub menus are counted in a first pass so the second pass can recognise the
            // last one and decide whether a separator must follow it.
            int aSubMenusTableCount = 0;//Menus Count.
            foreach (SubMenu aSubMenu in aMainMenu.SubMenus)
            {
                if (aSubMenu.Hidden && aSubMenu.EditorPermission != 1) continue;
                aSubMenusTableCount++;
            }
            int aSubMenusTableCount2 = 0;//Menus Count Temporary.
            foreach (SubMenu aSubMenu in aMainMenu.SubMenus)
            {
                // The same visibility rule as the counting pass is applied, so the two counts stay
                // in step.
                if (aSubMenu.Hidden && aSubMenu.EditorPermission != 1) continue;
                aSubMenusTableCount2++;
                string aMenuName = aSubMenu.Name;
                string aMenuTitle = aSubMenu.Title;
                string aMenuDescription = aSubMenu.Description;
                string aMenuUrl = aSubMenu.Url;

                string aTarget = "";
                // Sub menus flagged for a new window get target='_blank'. Otherwise the attribute
                // slot stays empty.
                if (aSubMenu.NewWindow) aTarget = "target='_blank'";
                else aTarget = "";

                string aHiddenCss = "";
                // Hidden sub menus that an editor can still see are drawn at 60% opacity, with
                // vendor variants for older browsers.
                if (aSubMenu.Hidden) aHiddenCss = "style='-moz-opacity:0.6;opacity:.60;filter:alpha(opacity=60);zoom:1;'";

                bool showMenuTool0 = false;
                // showMenuTool0 is true when the user can edit this main menu. In that case the
                // system entry link is added after the sub menus, so the last sub menu still needs
                // its separator.
                if (aMainMenu != null) //System Menu.
                {
                    if (aMainMenu.EditorPermission == 1) showMenuTool0 = true;
                }
                else
                {
                    if (UserAdmin == 1 || UserChiefEditor == 1) showMenuTool0 = true;
                }

                string strSeparator = Separator;
                // The separator after the last sub menu is dropped only when nothing else follows
                // it. That requires no system entry link, and the site map, register and login
                // entries all configured as hidden. For example, with 3 visible sub menus, only
                // the third can lose it, and only when all four conditions hold.
                if (aSubMenusTableCount2 == aSubMenusTableCount && !showMenuTool0 && CommonHelper.GetOption("SiteMapEntryHidden").Trim().ToLower() == "true" && CommonHelper.GetOption("RegisterEntryHidden").Trim().ToLower() == "true" && CommonHelper.GetOption("LoginEntryHidden").Trim().ToLower() == "true")
                    strSeparator = "";

                string aCss = "SystemMenu";
                // The sub menu whose trimmed, lower-cased name equals the active sub menu's name
                // is styled as active.
                if (aSubMenu.Name.Trim().ToLower() == ActiveSubMenu.Name.Trim().ToLower()) aCss = "SystemMenuActive";
                // The returned table supplies the hover scripts and the per-item tool markup by
                // key. A missing key yields null, which AppendFormat writes as an empty string.
                System.Collections.Hashtable aHashtable = RenderSubMenuTool(aSubMenu, SubMenuLocationEnum.SystemMenu);
                // The URL, description and title are HTML-escaped before being placed in
                // attributes and text. The tool markup and separator are appended right after the
                // closing anchor.
                aStringBuilder.AppendFormat("<a class='{0}' href='{1}' title='{2}' {3} onmouseover='javascript:{4};' onmouseout='javascript:{5};' {6} >{7}</a>{8}{9}", aCss, CommonHelper.HtmlEscape(aMenuUrl), CommonHelper.HtmlEscape(aMenuDescription), aTarget, (string)aHashtable["Show_Free_Menu"], (string)aHashtable["Hide_Free_Menu"], aHiddenCss, CommonHelper.HtmlEscape(aMenuTitle), (string)aHashtable["MenuTool"], strSeparator);

            }//End for.
        }//End for.

            // With a visible system main menu, only a user with editor permission on it gets the
            // system entry link and its tools. Without one, admins and chief editors get a link to
            // create it instead.
            if (aFirstMainMenu != null)
            {
                if (aFirstMainMenu.EditorPermission == 1)
                {
                    //MainMenu Tool Begin.

                    System.Text.StringBuilder aMainMenuToolWholeStringBuilder;
                    aMainMenuToolWholeStringBuilder = new System.Text.StringBuilder("");

                    string MouseOverScript = "";
                    string MouseOutScript = "";
                    string MouseOverKeepScript = "";

                    // Each command URL receives menu context and page mode, then the menu's
                    // directory and item, plus a "#UiBookmark" anchor. Edit, hide and show use the
                    // system-entry menu name in UI mode.
                    string aKnowledgeEdit = CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Admin/Knowledge/ModifyKnowledge.aspx", BaseUrl), SystemPageMenuNameEnum.System_System_Entry.ToString(), PageModeEnum.UI);
                    aKnowledgeEdit = string.Format("{0}&KnowledgeDirectory={1}&KnowledgeItem={2}#UiBookmark", aKnowledgeEdit, aFirstMainMenu.Directory, aFirstMainMenu.Item);
                    string aKnowledgeHide = CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Admin/Knowledge/HideKnowledge.aspx", BaseUrl), SystemPageMenuNameEnum.System_System_Entry.ToString(), PageModeEnum.UI);
                    aKnowledgeHide = string.Format("{0}&KnowledgeDirectory={1}&KnowledgeItem={2}#UiBookmark", aKnowledgeHide, aFirstMainMenu.Directory, aFirstMainMenu.Item);
                    string aKnowledgeShow = CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Admin/Knowledge/ShowKnowledge.aspx", BaseUrl), SystemPageMenuNameEnum.System_System_Entry.ToString(), PageModeEnum.UI);
                    aKnowledgeShow = string.Format("{0}&KnowledgeDirectory={1}&KnowledgeItem={2}#UiBookmark", aKnowledgeShow, aFirstMainMenu.Directory, aFirstMainMenu.Item);
                    // Delete goes to the knowledge tree page in Confirm mode and carries the
                    // currently active page menu name rather than the system-entry name.
                    string aKnowledgeDelete = CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Admin/Knowledge/ShowKnowledgeTree.aspx", BaseUrl), mActivePageMenuName, PageModeEnum.Confirm);
                    aKnowledgeDelete = string.Format("{0}&KnowledgeDirectory={1}&KnowledgeItem={2}#UiBookmark", aKnowledgeDelete, aFirstMainMenu.Directory, aFirstMainMenu.Item);

                    string aKnowledgeNew = CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Admin/Knowledge/AddKnowledge.aspx", BaseUrl), SystemPageMenuNameEnum.System_System_Entry.ToString(), PageModeEnum.UI);
                    // A new item is added under the sub directory with this main menu's item as
                    // its parent.
                    aKnowledgeNew = string.Format("{0}&KnowledgeDirectory={1}&Parent={2}#UiBookmark", aKnowledgeNew, KnowledgeDirectoryEnum.SubDirectory, aFirstMainMenu.Item);

                    // When the option is "1", each command is drawn as its own icon link. Any
                    // other value draws one icon that opens a hover panel listing the commands.
                    if (CommonHelper.GetOption("FreeMenuStyle").Trim() == "1")
                    {
                        aMainMenuToolWholeStringBuilder.AppendFormat("<a class='SystemMenuTool' href='{0}' title='{1}'><img class='SystemMenuTool' alt='{2}' src='{3}eti/{4}' /></a>"
                               , aKnowledgeEdit, CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderSystemMenu_EditSystemMenu_Description", "编辑系统区菜单")), CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderSystemMenu_EditSystemMenu_Title", "编辑系统菜单")), CommonHelper.HtmlEscape(this.mClientImagesLogicalPath), CommonHelper.HtmlEscape("eti_ym_m.png"));

                        // Only one of hide or show is offered, chosen from the menu's current
                        // Hidden state.
                        if (!aFirstMainMenu.Hidden)
                            aMainMenuToolWholeStringBuilder.AppendFormat("<a class='SystemMenuTool' href='{0}' title='{1}'><img class='SystemMenuTool' alt='{2}' src='{3}eti/{4}' /></a>"
                                   , aKnowledgeHide, CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderSystemMenu_HideSystemMenu_Description", "隐藏整个系统区菜单")), CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderSystemMenu_HideSystemMenu_Title", "隐藏系统菜单")), CommonHelper.HtmlEscape(this.mClientImagesLogicalPath), CommonHelper.HtmlEscape("eti_ym_h.png"));
                        else
                            aMainMenuToolWholeStringBuilder.AppendFormat("<a class='SystemMenuTool' href='{0}' title='{1}'><img class='SystemMenuTool' alt='{2}' src='{3}eti/{4}' /></a>"
                                   , aKnowledgeShow, CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderSystemMenu_ShowSystemMenu_Description", "显示整个系统区菜单")), CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderSystemMenu_ShowSystemMenu_Title", "显示系统菜单")), CommonHelper.HtmlEscape(this.mClientImagesLogicalPath), CommonHelper.HtmlEscape("eti_ym_s.png"));

                        aMainMenuToolWholeStringBuilder.AppendFormat("<a class='SystemMenuTool' href='{0}' title='{1}'><img class='SystemMenuTool' alt='{2}' src='{3}eti/{4}' /></a>"
                               , aKnowledgeDelete, CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderSystemMenu_DeleteSystemMenu_Description", "删除整个系统菜单")), CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderSystemMenu_DeleteSystemMenu_Title", "删除系统菜单")), CommonHelper.HtmlEscape(this.mClientImagesLogicalPath), CommonHelper.HtmlEscape("eti_ym_d.png"));

                        aMainMenuToolWholeStringBuilder.AppendFormat("<a class='SystemMenuTool' href='{0}' title='{1}'><img class='SystemMenuTool' alt='{2}' src='{3}eti/{4}' /></a>"
                               , aKnowledgeNew, CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderSystemMenu_AddSubMenu_Description", "添加系统区菜单")), CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderSystemMenu_AddSubMenu_Title", "添加系统子菜单")), CommonHelper.HtmlEscape(this.mClientImagesLogicalPath), CommonHelper.HtmlEscape("eti_ym_a.png"));
                    }
                    else
                    {
                        // The element ids passed to show_free_menu match the icon id and the panel
                        // table and cell ids written below. These scripts are also attached to the
                        // system entry link itself; in icon-link style they stay empty.
                        MouseOverScript = string.Format("show_free_menu(\"free_menu_icon_system_entry\",\"free_menu_panel_system_entry\",\"free_menu_panel_cell_system_entry\",\"{0}\");", Free_Menu_Type_Enum.System_Entry.ToString().ToLower());
                        MouseOutScript = string.Format("hide_free_menu(\"free_menu_panel_system_entry\");");
                        MouseOverKeepScript = string.Format("keep_free_menu(\"free_menu_panel_system_entry\");");

                        // The icon image is chosen from two flags, hidden and Home, giving four
                        // variants. For example, a visible non-Home menu uses fmi_ym.png, and a
                        // hidden Home menu uses fmi_ym_oh.png.
                        if (!aFirstMainMenu.Hidden)
                            if (!aFirstMainMenu.Home)
                                aMainMenuToolWholeStringBuilder.AppendFormat("<img class='free_menu_icon' id='free_menu_icon_system_entry' alt='{2}' src='{3}eti/{4}' onmouseover='javascript:{0}'  onmouseout='javascript:{1}' />"
                                       , MouseOverScript, MouseOutScript, CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_FreeMenuIcon_Title", "编辑菜单")), CommonHelper.HtmlEscape(this.mClientImagesLogicalPath), CommonHelper.HtmlEscape("fmi_ym.png"));
                            else
                                aMainMenuToolWholeStringBuilder.AppendFormat("<img class='free_menu_icon' id='free_menu_icon_system_entry' alt='{2}' src='{3}eti/{4}' onmouseover='javascript:{0}'  onmouseout='javascript:{1}' />"
                                       , MouseOverScript, MouseOutScript, CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_FreeMenuIcon_Title", "编辑菜单")), CommonHelper.HtmlEscape(this.mClientImagesLogicalPath), CommonHelper.HtmlEscape("fmi_ym_o.png"));
                        else
                            if (!aFirstMainMenu.Home)
                                aMainMenuToolWholeStringBuilder.AppendFormat("<img class='free_menu_icon' id='free_menu_icon_system_entry' alt='{2}' src='{3}eti/{4}' onmouseover='javascript:{0}'  onmouseout='javascript:{1}' />"
                                       , MouseOverScript, MouseOutScript, CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_FreeMenuIcon_Title", "编辑菜单")), CommonHelper.HtmlEscape(this.mClientImagesLogicalPath), CommonHelper.HtmlEscape("fmi_ym_h.png"));
                            else
                                aMainMenuToolWholeStringBuilder.AppendFormat("<img class='free_menu_icon' id='free_menu_icon_system_entry' alt='{2}' src='{3}eti/{4}' onmouseover='javascript:{0}'  onmouseout='javascript:{1}' />"
                                       , MouseOverScript, MouseOutScript, CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_FreeMenuIcon_Title", "编辑菜单")), CommonHelper.HtmlEscape(this.mClientImagesLogicalPath), CommonHelper.HtmlEscape("fmi_ym_oh.png"));

                        // The panel calls keep_free_menu on mouse-over, so moving the pointer from
                        // the icon into the panel keeps it open. Leaving the panel calls
                        // hide_free_menu.
                        aMainMenuToolWholeStringBuilder.AppendFormat("<table class='free_menu_panel_system_entry_center' id='free_menu_panel_system_entry' cellspacing='0' cellpadding='0' onmouseover='javascript:{0}' onmouseout='javascript:{1}'><tr><td class='free_menu_panel_system_entry_center' id='free_menu_panel_cell_system_entry'>", MouseOverKeepScript, MouseOutScript);

                        // The panel lists the same commands as the icon style, in the same order:
                        // edit, hide or show, delete, add.
                        aMainMenuToolWholeStringBuilder.AppendFormat("<a class='free_menu' href='{0}'>{1}</a><br/>", aKnowledgeEdit, CommonHelper.GetResourceString("Menu_CS_RenderSystemMenu_EditSystemMenu_Description", "编辑系统区菜单"));
                        if (!aFirstMainMenu.Hidden)
                            aMainMenuToolWholeStringBuilder.AppendFormat("<a class='free_menu' href='{0}'>{1}</a><br/>", aKnowledgeHide, CommonHelper.GetResourceString("Menu_CS_RenderSystemMenu_HideSystemMenu_Description", "隐藏整个系统区菜单"));
                        else
                            aMainMenuToolWholeStringBuilder.AppendFormat("<a class='free_menu' href='{0}'>{1}</a><br/>", aKnowledgeShow, CommonHelper.GetResourceString("Menu_CS_RenderSystemMenu_ShowSystemMenu_Description", "显示整个系统区菜单"));

                        aMainMenuToolWholeStringBuilder.AppendFormat("<a class='free_menu' href='{0}'>{1}</a><br/>", aKnowledgeDelete, CommonHelper.GetResourceString("Menu_CS_RenderSystemMenu_DeleteSystemMenu_Description", "删除整个系统区菜单"));

                        aMainMenuToolWholeStringBuilder.AppendFormat("<a class='free_menu' href='{0}'>{1}</a>", aKnowledgeNew, CommonHelper.GetResourceString("Menu_CS_RenderSystemMenu_AddSubMenu_Description", "添加系统区菜单"));

                        aMainMenuToolWholeStringBuilder.AppendFormat("</td></tr></table>");
                    }
                    //MainMenu Tool End.

                    //SystemEntryMainMenuCommand Begin.
                    System.Text.StringBuilder aSystemEntryMainMenuCommandStringBuilder;
                    // The same command set is also built as a bulleted list and stored in
                    // SystemEntryMainMenuCommand for use outside this markup.
                    aSystemEntryMainMenuCommandStringBuilder = new System.Text.StringBuilder("");
                    aSystemEntryMainMenuCommandStringBuilder.Append("<ul style='line-height:25px;'>\n");

                    aSystemEntryMainMenuCommandStringBuilder.AppendFormat("<li><a class='GridNormal' href='{0}' title='{1}'>{2}</a></li>\n", aKnowledgeEdit, CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderSystemMenu_EditSystemMenu_Description", "编辑系统区菜单")), CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderSystemMenu_EditSystemMenu_Title", "编辑系统菜单")));

                    if (!aFirstMainMenu.Hidden)
                        aSystemEntryMainMenuCommandStringBuilder.AppendFormat("<li><a class='GridNormal' href='{0}' title='{1}'>{2}</a></li>\n", aKnowledgeHide, CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderSystemMenu_HideSystemMenu_Description", "隐藏整个系统区菜单")), CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderSystemMenu_HideSystemMenu_Title", "隐藏系统菜单")));
                    else
                        aSystemEntryMainMenuCommandStringBuilder.AppendFormat("<li><a class='GridNormal' href='{0}' title='{1}'>{2}</a></li>\n", aKnowledgeShow, CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderSystemMenu_ShowSystemMenu_Description", "显示整个系统区菜单")), CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderSystemMenu_ShowSystemMenu_Title", "显示系统菜单")));


                    aSystemEntryMainMenuCommandStringBuilder.AppendFormat("<li><a class='GridNormal' href='{0}' title='{1}'>{2}</a></li>\n", aKnowledgeDelete, CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderSystemMenu_DeleteSystemMenu_Description", "删除整个系统菜单")), CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderSystemMenu_DeleteSystemMenu_Title", "删除系统菜单")));

                    aSystemEntryMainMenuCommandStringBuilder.AppendFormat("<li><a class='GridNormal' href='{0}' title='{1}'>{2}</a></li>\n", aKnowledgeNew, CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderSystemMenu_AddSubMenu_Description", "添加系统区菜单")), CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderSystemMenu_AddSubMenu_Title", "添加系统子菜单")));


                    aSystemEntryMainMenuCommandStringBuilder.Append("</ul>\n");
                    SystemEntryMainMenuCommand = aSystemEntryMainMenuCommandStringBuilder.ToString();
                    //SystemEntryMainMenuCommand End.


                    string aKneHidden = "";
                    // The system entry link is faded when any system main menu is both hidden and
                    // editable by the user. The search stops at the first such menu.
                    foreach (MainMenu aMainMenu100 in mMainMenus)
                    {
                        if (aMainMenu100.IsSystemMenu && aMainMenu100.Hidden && aMainMenu100.EditorPermission == 1)
                        {
                            aKneHidden = "style='-moz-opacity:0.6;opacity:.60;filter:alpha(opacity=60);zoom:1;'";
                            break;
                        }
                    }

                    int aKneItem = 0;
                    if (aFirstMainMenu != null) aKneItem = aFirstMainMenu.Item;

                    // The entry is followed by a separator unless the site map, register and login
                    // entries are all hidden.
                    string strSeparator = Separator;
                    if (CommonHelper.GetOption("SiteMapEntryHidden").Trim().ToLower() == "true" && CommonHelper.GetOption("RegisterEntryHidden").Trim().ToLower() == "true" && CommonHelper.GetOption("LoginEntryHidden").Trim().ToLower() == "true")
                        strSeparator = "";

                    string aCss = "SystemMenu";
                    // The entry is marked active when the page being shown belongs to the
                    // system-entry menu name.
                    if (mActivePageMenuName == SystemPageMenuNameEnum.System_System_Entry.ToString())
                        aCss = "SystemMenuActive";
                    // The entry's URL is stored on SystemEntryMainMenu as well as used here, so
                    // later readers of that object see the same link.
                    SystemEntryMainMenu.Url = string.Format("{0}#UiBookmark", CommonHelper.AttachMenuContext2Url(CommonHelper.AttachPageMode2Url(string.Format("{0}Admin/SystemMenu.aspx", BaseUrl), PageModeEnum.UI), SystemPageMenuNameEnum.System_System_Entry.ToString()));
                    // The entry link is followed by its tool markup (icons or hover panel) and
                    // then the separator.
                    aStringBuilder.AppendFormat("<a class='{0}' href='{1}' title='{2}' onmouseover='javascript:{3};' onmouseout='javascript:{4};' {5}>{6}</a>{7}{8}", aCss, CommonHelper.HtmlEscape(SystemEntryMainMenu.Url), CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderSystemMenu_SystemEntryDescription", "系统区菜单")), MouseOverScript, MouseOutScript, aKneHidden, CommonHelper.GetResourceString("Menu_CS_RenderSystemMenu_SystemEntryTitle", "系统区菜单"), aMainMenuToolWholeStringBuilder.ToString(), strSeparator);
                }
            }//End if.
            else
            {
                // Only admins and chief editors see this link; other users get nothing in this
                // slot.
                if (UserAdmin == 1 || UserChiefEditor == 1)
                {
                    string aKnowledgeNew = CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Admin/Knowledge/AddKnowledge.aspx", BaseUrl), SystemPageMenuNameEnum.System_Add_MainMenu.ToString(), PageModeEnum.UI);
                    // Parent=0 and IsSystemMenu=True in the main directory request a new top-level
                    // system menu. This differs from the sub-menu add link above, which passes the
                    // existing item as parent.
                    aKnowledgeNew = string.Format("{0}&KnowledgeDirectory={1}&Parent=0&IsSystemMenu=True#UiBookmark", aKnowledgeNew, KnowledgeDirectoryEnum.MainDirectory);


                    // The same trailing-separator rule as the system entry link applies.
                    string strSeparator = Separator;
                    if (CommonHelper.GetOption("SiteMapEntryHidden").Trim().ToLower() == "true" && CommonHelper.GetOption("RegisterEntryHidden").Trim().ToLower() == "true" && CommonHelper.GetOption("LoginEntryHidden").Trim().ToLower() == "true")
                        strSeparator = "";

                    string aCss = "SystemMenu";
                    if (mActivePageMenuName == SystemPageMenuNameEnum.System_Add_MainMenu.ToString())
                        aCss = "SystemMenuActive";
                    aStringBuilder.AppendFormat("<a class='{0}' href='{1}' title='{2}'>{3}</a>{4}", aCss, CommonHelper.HtmlEscape(aKnowledgeNew), CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderSystemMenu_AddSubMenu_Description", "添加系统区菜单")), CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderSystemMenu_AddSubMenu_Title", "添加系统子菜单")), strSeparator);


                    //SystemEntryMainMenuCommand Begin.
                    System.Text.StringBuilder aSystemEntryMainMenuCommandStringBuilder;
                    aSystemEntryMainMenuCommandStringBuilder = new System.Text.StringBuilder("");
                    aSystemEntryMainMenuCommandStringBuilder.Append("<ul style='line-height:25px;'>\n");
                    aSystemEntryMainMenuCommandStringBuilder.AppendFormat("<li><a class='GridNormal' href='{0}' title='{1}'>{2}</a></li>\n", aKnowledgeNew, CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderSystemMenu_AddSubMenu_Description", "添加系统区菜单")), CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderSystemMenu_AddSubMenu_Title", "添加系统子菜单")));
                    aSystemEntryMainMenuCommandStringBuilder.Append("</ul>\n");
                    // In this branch the command list holds only the add command.
                    SystemEntryMainMenuCommand = aSystemEntryMainMenuCommandStringBuilder.ToString();
                    //SystemEntryMainMenuCommand End.
                }
            }

        // The site map link is shown only when the option reads exactly "false" after trimming and
        // lower-casing. Any other value, including an empty one, hides it.
        if (CommonHelper.GetOption("SiteMapEntryHidden").Trim().ToLower() == "false")
        {
            string strSeparator = Separator;
            // The site map keeps its separator unless both register and login are hidden, since it
            // would then be the last entry.
            if (CommonHelper.GetOption("RegisterEntryHidden").Trim().ToLower() == "true" && CommonHelper.GetOption("LoginEntryHidden").Trim().ToLower() == "true")
                strSeparator = "";

            string aCss = "SystemMenu";
            if (mActivePageMenuName == SystemPageMenuNameEnum.System_SiteMap.ToString())
                aCss = "SystemMenuActive";
            string aSiteMap = CommonHelper.AttachMenuContext2Url(CommonHelper.AttachPageMode2Url(string.Format("{0}SiteMap.aspx", BaseUrl), PageModeEnum.UI), SystemPageMenuNameEnum.System_SiteMap.ToString());
            aStringBuilder.AppendFormat("<a class='{0}' href='{1}' title='{2}'>{3}</a>{4}", aCss, CommonHelper.HtmlEscape(aSiteMap), CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderSystemMenu_MapDescription", "站点地图")), CommonHelper.GetResourceString("Menu_CS_RenderSystemMenu_MapTitle", "地图"), strSeparator);
        }

        // Register follows the same "false"-only visibility rule. Its separator is dropped when
        // login is hidden.
        if (CommonHelper.GetOption("RegisterEntryHidden").Trim().ToLower() == "false")
        {
            string strSeparator = Separator;
            if (CommonHelper.GetOption("LoginEntryHidden").Trim().ToLower() == "true")
                strSeparator = "";

            string aCss = "SystemMenu";
            if (mActivePageMenuName == SystemPageMenuNameEnum.System_Register.ToString())
                aCss = "SystemMenuActive";
            string aRegister = CommonHelper.AttachMenuContext2Url(CommonHelper.AttachPageMode2Url(string.Format("{0}Register.aspx", BaseUrl), PageModeEnum.UI), SystemPageMenuNameEnum.System_Register.ToString());
            aStringBuilder.AppendFormat("<a class='{0}' href='{1}' title='{2}'>{3}</a>{4}", aCss, CommonHelper.HtmlEscape(aRegister), CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderSystemMenu_SignupDescription", "注册访问我们的公众论坛")), CommonHelper.GetResourceString("Menu_CS_RenderSystemMenu_SignupTitle", "注册"), strSeparator);
        }
        // Login/logout is always the last entry when shown, so it never gets a separator.
        if (CommonHelper.GetOption("LoginEntryHidden").Trim().ToLower() == "false")
            if (UserName.Trim().Length > 0)
            {
                // A logged-in user sees a logout link in Logout mode labelled with the escaped
                // user name. It carries the current page menu name.
                string aLogout = CommonHelper.AttachMenuContext2Url(CommonHelper.AttachPageMode2Url(string.Format("{0}Login.aspx", BaseUrl), PageModeEnum.Logout), mActivePageMenuName);
                aStringBuilder.AppendFormat("<a class='SystemMenu' href='{0}' title='{1}'>{2}({3})</a>", CommonHelper.HtmlEscape(aLogout), CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderSystemMenu_LogoutDescription", "登出")), CommonHelper.GetResourceString("Menu_CS_RenderSystemMenu_LogoutTitle", "登出"), CommonHelper.HtmlEscape(UserName));
            }
            else
            {
                // An anonymous user sees a login link in UI mode that carries the current page
                // menu name.
                string aLogin = CommonHelper.AttachMenuContext2Url(CommonHelper.AttachPageMode2Url(string.Format("{0}Login.aspx", BaseUrl), PageModeEnum.UI), mActivePageMenuName);
                aStringBuilder.AppendFormat("<a class='SystemMenu' href='{0}' title='{1}'>{2}</a>", CommonHelper.HtmlEscape(aLogin), CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderSystemMenu_LoginDescription", "登录访问您的专属服务频道或我们的公众论坛")), CommonHelper.GetResourceString("Menu_CS_RenderSystemMenu_LoginTitle", "登录"));
            }
        #region "ScreenWidth:1000"
        aStringBuilder.Append("</td>\n");
        aStringBuilder.Append("</tr>\n\n");
        // The option is compared without trimming or lower-casing, so only the exact value "2"
        // places the quick search in its own row below the menu.
        if (CommonHelper.GetOption("FastSearchPosition") == "2")
        {
            aStringBuilder.Append("<tr>\n");
            aStringBuilder.Append("<td style='height:5px;'></td>\n");
            aStringBuilder.Append("</tr>\n\n");
            aStringBuilder.Append("<tr>\n");
            aStringBuilder.Append("<td style='text-align:right;white-space:nowrap;'>\n");

            // The knowledge UI is created with the current user, base URL, page and image path,
            // and its Query-mode output is inserted directly into the cell.
            PortalComponent.UI.Admin.Knowledge.KnowledgeUI aKnowledgeUI = new PortalComponent.UI.Admin.Knowledge.KnowledgeUI(UserName, BaseUrl, ThisContextPage, mClientImagesLogicalPath, KnowledgeDirectoryEnum.Knowledge);
            aStringBuilder.Append(aKnowledgeUI.Render(PageModeEnum.Query));

            aStringBuilder.Append("</td>\n");
            aStringBuilder.Append("</tr>\n");
        }
        #endregion
        // The table opened at the start is closed here. The finished markup is the return value,
        // while the properties assigned above remain as side effects.
        aStringBuilder.Append("</table>\n\n");
        return aStringBuilder.ToString();
    } //RenderSystemMenu
} //Menu
} //PortalComponent.UI.Menu
