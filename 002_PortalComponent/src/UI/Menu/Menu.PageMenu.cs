/*
 * Builds the sidebar navigation HTML for the active menu. RenderSubMenuPageMenu lists the sub
 * menus of the active main menu and nests the page menus of the active sub menu under it.
 * RenderPageMenu lists only the page menus of the active sub menu. Each reads the
 * PageMenuCustomizedContainer template first. If the template has the matching URL placeholder and
 * the main menu is not an admin menu, the template is resolved and returned without any built
 * list. Otherwise each picks a header bar from two site options, filters items by hidden state,
 * editor permission, admin role and overview flag, and marks the active item. Both read shared
 * class state (ActiveMainMenu, ActiveSubMenu, mActivePageMenuName, mClientImagesLogicalPath,
 * UserAdmin), and they dereference the active menus without null checks, so that state has to be
 * set before either method is called.
 */
using System;
using System.Collections;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace PortalComponent.UI.Menu
{
    public partial class Menu : PortalComponentBase
    {
        /// <summary>
        /// Returns the sub menu list of ActiveMainMenu as HTML, with the visible page menus of
        /// ActiveSubMenu nested under the matching sub menu entry. It returns an empty string when
        /// no sub menu survives the filters and the placeholder path is not taken.
        /// </summary>
        public string RenderSubMenuPageMenu()
        {
            StringBuilder sb = new StringBuilder("");
            // The template decides the wrapping. If it has the [%SubMenuUrl%] placeholder, the
            // template takes over completely (see the else branch below). If it is non-empty
            // without the placeholder, it wraps the built list. If it is empty or whitespace, the
            // method wraps the list itself with its own header bar.
            string customizedContent = CommonHelper.SideBarCustomizedContainerX("PageMenuCustomizedContainer");
            // Admin main menus take the built path even when the template has the placeholder. So
            // the placeholder path is used only when the placeholder is present, matched
            // case-insensitively, and IsAdminMenu is false.
            if (!Regex.IsMatch(customizedContent, @"\[\%SubMenuUrl\%\]", RegexOptions.IgnoreCase) || ActiveMainMenu.IsAdminMenu == true)
            {
                StringBuilder pageMenuBar2 = new StringBuilder("");
                // The option is read again for each comparison and trimmed first. Only "2" and "3"
                // select a special layout. Any other value, including empty, falls to the default
                // layout in the final else.
                if (CommonHelper.GetOption("SideBarColumnStyle").Trim() == "2")   //默认:1  Tab标签:2  嵌入带图标的条:3
                {
                    // Only the value "2" shows the main menu title as bold text. Every other value
                    // shows the legend icon image instead.
                    if (CommonHelper.GetOption("SideBarColumnLegendIconOption").Trim() == "2")  //使用带图标的条标题:1 使用文字标题:2
                    {
                        // The tab layout wraps the legend in an outer PageMenuBarContainer cell
                        // and adds an empty PageMenuBar row below it. Style 3 and the default
                        // layout have neither.
                        pageMenuBar2.AppendFormat("<table {0}>", "width='100%' border='0' cellspacing='0' cellpadding='0'");
                        pageMenuBar2.Append("<tr><td class='PageMenuBarContainer'>");
                        pageMenuBar2.AppendFormat("<table {0} style='margin-bottom:1px;'>", "width='100%' border='0' cellspacing='0' cellpadding='0'");
                        pageMenuBar2.AppendFormat("<tr><td class='PageMenuLegendIcon'><b>{0}</b></td></tr>", CommonHelper.HtmlEscape(ActiveMainMenu.Title));
                        pageMenuBar2.Append("<tr><td class='PageMenuBar'></td></tr>");
                        pageMenuBar2.Append("</table>\n");
                        pageMenuBar2.Append("</td></tr>\n");
                        pageMenuBar2.Append("</table>\n");
                    }
                    else
                    {
                        pageMenuBar2.AppendFormat("<table {0}>", "width='100%' border='0' cellspacing='0' cellpadding='0'");
                        pageMenuBar2.Append("<tr><td class='PageMenuBarContainer'>");
                        pageMenuBar2.AppendFormat("<table {0} style='margin-bottom:1px;'>", "width='100%' border='0' cellspacing='0' cellpadding='0'");
                        // The image src is the escaped images path directly joined to the escaped
                        // icon file name, with no separator added, so the path must already end
                        // where the name begins. The alt and title text come from a resource
                        // string that falls back to the built-in label when the resource is
                        // missing.
                        pageMenuBar2.AppendFormat("<tr><td class='PageMenuLegendIcon'><img src='{0}{1}' alt='{2}' title='{2}' /></td></tr>", CommonHelper.HtmlEscape(mClientImagesLogicalPath), CommonHelper.HtmlEscape(CommonHelper.SystemElementPageMenuLegendIconLwNaming()), CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderPageMenuLegendIcon_PageMenuLegendIconAlt", "页面菜单")));
                        pageMenuBar2.Append("<tr><td class='PageMenuBar'></td></tr>");
                        pageMenuBar2.Append("</table>\n");
                        pageMenuBar2.Append("</td></tr>\n");
                        pageMenuBar2.Append("</table>\n");
                    }
                }
                else if (CommonHelper.GetOption("SideBarColumnStyle").Trim() == "3")   //默认:1  Tab标签:2  嵌入带图标的条:3
                {
                    if (CommonHelper.GetOption("SideBarColumnLegendIconOption").Trim() == "2")  //使用带图标的条标题:1 使用文字标题:2
                    {
                        // Style 3 is a single table holding only the legend row, with no container
                        // cell or bar row.
                        pageMenuBar2.AppendFormat("<table {0} style='margin-bottom:1px;'>", "width='100%' border='0' cellspacing='0' cellpadding='0'");
                        pageMenuBar2.AppendFormat("<tr><td class='PageMenuLegendIcon'><b>{0}</b></td></tr>", CommonHelper.HtmlEscape(ActiveMainMenu.Title));
                        pageMenuBar2.Append("</table>\n");
                    }
                    else
                    {
                        pageMenuBar2.AppendFormat("<table {0} style='margin-bottom:1px;'>", "width='100%' border='0' cellspacing='0' cellpadding='0'");
                        pageMenuBar2.AppendFormat("<tr><td class='PageMenuLegendIcon'><img src='{0}{1}' alt='{2}' title='{2}' /></td></tr>", CommonHelper.HtmlEscape(mClientImagesLogicalPath), CommonHelper.HtmlEscape(CommonHelper.SystemElementPageMenuLegendIconLwNaming()), CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderPageMenuLegendIcon_PageMenuLegendIconAlt", "页面菜单")));
                        pageMenuBar2.Append("</table>\n");
                    }
                }
                else
                {
                    if (CommonHelper.GetOption("SideBarColumnLegendIconOption").Trim() == "2")  //使用带图标的条标题:1 使用文字标题:2
                    {
                        // The default layout builds the whole legend table in one format call: {0}
                        // is the shared table attribute string and {1} is the escaped title.
                        pageMenuBar2.AppendFormat("<table {0} style='margin-bottom:1px;'><tr><td class='PageMenuLegendIcon'><b>{1}</b></td></tr></table>\n", "width='100%' border='0' cellspacing='0' cellpadding='0'", CommonHelper.HtmlEscape(ActiveMainMenu.Title));
                    }
                    else
                    {
                        // Unlike styles 2 and 3, the default layout takes the icon name from
                        // SystemElementPageMenuLegendIconNaming rather than the Lw variant.
                        pageMenuBar2.AppendFormat("<table {0} style='margin-bottom:1px;'><tr><td class='PageMenuLegendIcon'><img src='{1}{2}' alt='{3}' title='{3}' /></td></tr></table>\n", "width='100%' border='0' cellspacing='0' cellpadding='0'", CommonHelper.HtmlEscape(mClientImagesLogicalPath), CommonHelper.HtmlEscape(CommonHelper.SystemElementPageMenuLegendIconNaming()), CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderPageMenuLegendIcon_PageMenuLegendIconAlt", "页面菜单")));
                    }
                }

                // Collects the sub menu rows and any nested page menu list. If nothing is appended
                // here, the check after the loop drops the header bar as well and the method
                // returns an empty string.
                StringBuilder subMenuContent2 = new StringBuilder("");
                if (ActiveMainMenu.SubMenus.Count > 0)
                {
                    foreach (SubMenu s in ActiveMainMenu.SubMenus)
                    {
                        // A hidden sub menu is still listed when EditorPermission is 1, so editors
                        // see it, drawn faded further down. A hidden item with any other
                        // permission value is skipped.
                        if (s.Hidden == false || (s.Hidden == true && s.EditorPermission == 1))
                        {
                            // Both sides are trimmed and lower-cased, so a role such as " ADMIN "
                            // counts as the admin role. Such items are skipped for every user
                            // whose UserAdmin is not exactly 1.
                            if ((s.UserRole.Trim().ToLower() == "Admin".Trim().ToLower()) && (UserAdmin != 1))
                            {
                                continue;
                            }
                            // Overview sub menus produce no row, and their page menus are never
                            // nested either, because the nesting code sits inside this branch.
                            if (s.Overview == false)
                            {
                                string subMenuName = s.Name;
                                string subMenuTitle = s.Title;
                                string subMenuUrl = s.Url;
                                string subMenuDescription = s.Description;
                                string subMenuNewWindow;
                                if (s.NewWindow == true)  //链接目标使用新窗口:1 使用当前窗口:2
                                    subMenuNewWindow = "target='_blank'";
                                else
                                    subMenuNewWindow = "";
                                string subMenuRightIndicator = "";
                                string subMenuCssClass = "InActiveSubMenu";
                                // The arrow and the ActiveSubMenu class need both conditions. The
                                // names must match case-insensitively, and the active page menu
                                // must be an overview. For example, if ActiveSubMenu is "News" and
                                // ActivePageMenu.Overview is false, the "News" row keeps
                                // InActiveSubMenu and gets no arrow, but it still gets the active
                                // icon below.
                                if (ActiveSubMenu.Name.Trim().ToLower() == s.Name.Trim().ToLower() && ActivePageMenu.Overview == true)
                                {
                                    subMenuRightIndicator = string.Format("<img style='border:solid 0px black;margin-left:3px;' src='{0}{1}' />", mClientImagesLogicalPath, CommonHelper.SystemElementPageMenuRightArrowNaming());
                                    subMenuCssClass = "ActiveSubMenu";
                                }
                                string subMenuHidden = "";
                                if (s.Hidden == true)  //代表菜单隐藏
                                    subMenuHidden = "style='-moz-opacity:0.6;opacity:.60;filter:alpha(opacity=60);zoom:1;'";
                                StringBuilder subMenuBuilder = new StringBuilder("");
                                // The leading icon depends only on the name match, not on the
                                // overview flag. Admin menus derive the icon from the sub menu
                                // name; other menus pass the images path to the naming helper.
                                if (ActiveSubMenu.Name.Trim().ToLower() == s.Name.Trim().ToLower())
                                {
                                    if (ActiveMainMenu.IsAdminMenu == false)  //非管理菜单
                                        subMenuBuilder.AppendFormat("<img style='margin-right:3px;' src='{0}{1}'  />&nbsp;", mClientImagesLogicalPath, CommonHelper.SystemElementActiveSubMenuIconNaming(mClientImagesLogicalPath));
                                    else  //管理菜单
                                        subMenuBuilder.AppendFormat("<img style='margin-right:3px;' src='{0}{1}'  />&nbsp;", mClientImagesLogicalPath, CommonHelper.SystemElementActiveAdminSubMenuIconNaming(s.Name));
                                }
                                else
                                {
                                    if (ActiveMainMenu.IsAdminMenu == false)  //非管理菜单
                                        subMenuBuilder.AppendFormat("<img style='margin-right:3px;' src='{0}{1}'  />&nbsp;", mClientImagesLogicalPath, CommonHelper.SystemElementInActiveSubMenuIconNaming(mClientImagesLogicalPath));
                                    else  //管理菜单
                                        subMenuBuilder.AppendFormat("<img style='margin-right:3px;' src='{0}{1}'  />&nbsp;", mClientImagesLogicalPath, CommonHelper.SystemElementInActiveAdminSubMenuIconNaming(s.Name));
                                }
                                // The returned table is read by the keys Show_Free_Menu,
                                // Hide_Free_Menu and MenuTool. A missing key gives null from a
                                // Hashtable, and a null argument formats as an empty string.
                                Hashtable subMenuToolHashtable = this.RenderSubMenuTool(s, SubMenuLocationEnum.SideBar);
                                // The URL, description and title are HTML-escaped. The mouse
                                // handler strings, the menu tool markup and the arrow image are
                                // inserted as they are. Placeholder {6} puts the hidden-state
                                // style inside the anchor tag.
                                subMenuBuilder.AppendFormat("<a class='{0}' href='{1}' {2} title='{3}' onmouseover='javascript:{4};' onmouseout='javascript:{5};' {6}>{7}</a>{8}{9}", subMenuCssClass, CommonHelper.HtmlEscape(subMenuUrl), subMenuNewWindow, CommonHelper.HtmlEscape(subMenuDescription), subMenuToolHashtable["Show_Free_Menu"], subMenuToolHashtable["Hide_Free_Menu"], subMenuHidden, CommonHelper.HtmlEscape(subMenuTitle), subMenuToolHashtable["MenuTool"], subMenuRightIndicator);

                                // Each sub menu gets its own full-width table, so the rows stack
                                // vertically inside the PageMenuContentContainer cell added later.
                                subMenuContent2.AppendFormat("<table {0}><tr><td class='PageMenuContentPanel'>", "width='100%' border='0' cellspacing='0' cellpadding='0'");
                                subMenuContent2.Append(subMenuBuilder.ToString());
                                subMenuContent2.Append("</td></tr></table>");
                                // Page menus are nested only under the sub menu whose name matches
                                // ActiveSubMenu. For every other sub menu, only its single row is
                                // emitted.
                                if (s.PageMenus.Count > 0 && subMenuName.Trim().ToLower() == ActiveSubMenu.Name.Trim().ToLower())
                                {
                                    StringBuilder pageMenuBuilder = new StringBuilder("");
                                    foreach (PageMenu p in s.PageMenus)
                                    {
                                        // Page menus use the same rules as sub menus: hidden items
                                        // appear only with EditorPermission 1, admin-role items
                                        // appear only when UserAdmin is 1, and overview items are
                                        // left out.
                                        if (p.Hidden == false || (p.Hidden == true && p.EditorPermission == 1))
                                        {
                                            if ((p.UserRole.Trim().ToLower() == "Admin".Trim().ToLower()) && (UserAdmin != 1))
                                            {
                                                continue;
                                            }
                                            if (p.Overview == false)
                                            {
                                                string pageMenuName = p.Name;
                                                string pageMenuTitle = p.Title;
                                                string pageMenuUrl = p.Url;
                                                string pageMenuDescription = p.Description;
                                                string pageMenuNewWindow;
                                                if (p.NewWindow == true)  //链接目标使用新窗口:1 使用当前窗口:2
                                                    pageMenuNewWindow = "target='_blank'";
                                                else
                                                    pageMenuNewWindow = "";
                                                string pageMenuHidden = "";
                                                if (p.Hidden == true)  //代表菜单隐藏
                                                    pageMenuHidden = "style='-moz-opacity:0.6;opacity:.60;filter:alpha(opacity=60);zoom:1;'";
                                                string pageMenuPaddingLeft1 = "";
                                                string pageMenuPaddingLeft2 = "";
                                                // Indentation grows by 10px per level, and the
                                                // background image sits 10px left of the text. For
                                                // RightIndent 2 this gives padding-left 30px and
                                                // background-position 20px. A zero or negative
                                                // RightIndent gives a flat 10px padding.
                                                if (p.RightIndent > 0)   //一级菜单,缩进距离为0(不缩进);二级菜单,缩进距离为10
                                                {
                                                    pageMenuPaddingLeft1 = "style='padding-left:" + (p.RightIndent * 10 + 10).ToString() + "px;background-position:" + (p.RightIndent * 10).ToString() + "px center;'";
                                                    pageMenuPaddingLeft2 = "style='padding-left:" + (p.RightIndent * 10 + 10).ToString() + "px;background-position:" + (p.RightIndent * 10).ToString() + "px center;'";
                                                }
                                                else
                                                {
                                                    pageMenuPaddingLeft1 = "style='padding-left:10px;'";
                                                    pageMenuPaddingLeft2 = "style='padding-left:10px;'";
                                                }
                                                // RenderPageMenuTool supplies the same three keys as
                                                // the sub menu tool, read the same way, so missing
                                                // keys render as nothing.
                                                Hashtable pageMenuToolHashtable = this.RenderPageMenuTool(p);
                                                // The active page menu is found by a trimmed,
                                                // case-insensitive comparison with
                                                // mActivePageMenuName. Only that entry gets the
                                                // ActivePageMenu class and the right arrow. If no
                                                // names match, no entry is marked.
                                                if (p.Name.Trim().ToLower() == mActivePageMenuName.Trim().ToLower())
                                                {
                                                    string pageMenuRightIndicator = string.Format("<img style='border:solid 0px black;margin-left:3px;' src='{0}{1}' />", mClientImagesLogicalPath, CommonHelper.SystemElementPageMenuRightArrowNaming());
                                                    pageMenuBuilder.AppendFormat("<li class='ActivePageMenu' {0}>\n", pageMenuPaddingLeft1);
                                                    pageMenuBuilder.AppendFormat("<a class='ActivePageMenu' href='{0}' {1} title='{2}' onmouseover='javascript:{3};' onmouseout='javascript:{4};' {5}>{6}</a>{7}{8}", CommonHelper.HtmlEscape(pageMenuUrl), pageMenuNewWindow, CommonHelper.HtmlEscape(pageMenuDescription), pageMenuToolHashtable["Show_Free_Menu"], pageMenuToolHashtable["Hide_Free_Menu"], pageMenuHidden, CommonHelper.HtmlEscape(pageMenuTitle), pageMenuToolHashtable["MenuTool"], pageMenuRightIndicator);
                                                    pageMenuBuilder.Append("</li>");
                                                }
                                                else
                                                {
                                                    pageMenuBuilder.AppendFormat("<li class='InActivePageMenu' {0}>\n", pageMenuPaddingLeft2);
                                                    pageMenuBuilder.AppendFormat("<a class='InActivePageMenu' href='{0}' {1} title='{2}' onmouseover='javascript:{3};' onmouseout='javascript:{4};' {5}>{6}</a>{7}", CommonHelper.HtmlEscape(pageMenuUrl), pageMenuNewWindow, CommonHelper.HtmlEscape(pageMenuDescription), pageMenuToolHashtable["Show_Free_Menu"], pageMenuToolHashtable["Hide_Free_Menu"], pageMenuHidden, CommonHelper.HtmlEscape(pageMenuTitle), pageMenuToolHashtable["MenuTool"]);
                                                    pageMenuBuilder.Append("</li>");
                                                }
                                            }
                                        }
                                    }
                                    string pageMenuBuilderString = pageMenuBuilder.ToString();
                                    // The ul is emitted only when at least one page menu produced
                                    // markup. If all page menus are filtered out, only the sub
                                    // menu row remains.
                                    if (pageMenuBuilderString.Trim().Length > 0)
                                    {
                                        subMenuContent2.AppendFormat("<table {0}><tr><td class='PageMenuContentPanel'>", "width='100%' border='0' cellspacing='0' cellpadding='0'");
                                        subMenuContent2.Append("<ul class='PageMenu'>");
                                        subMenuContent2.Append(pageMenuBuilderString);
                                        subMenuContent2.Append("</ul>");
                                        subMenuContent2.Append("</td></tr></table>\n");
                                    }
                                }
                            }
                        }
                    }
                }
                string pageMenuBar2String = pageMenuBar2.ToString();
                string subMenuContent2String = subMenuContent2.ToString();
                // An empty list yields an empty result, dropping even the header bar, so the
                // sidebar shows nothing for this block.
                if (subMenuContent2String.Trim().Length > 0)
                {
                    // With no template, the output is the header bar followed by the list in a
                    // PageMenuContentContainer cell and two line breaks. With a template, the
                    // header bar is discarded and the template receives the main menu title and
                    // the list.
                    if (customizedContent.Trim().Length == 0)
                    {
                        sb.Append(pageMenuBar2String);
                        sb.AppendFormat("<table {0}><tr><td class='PageMenuContentContainer'>\n", "width='100%' border='0' cellspacing='0' cellpadding='0'");
                        sb.Append(subMenuContent2String);
                        sb.Append("<br/><br/>\n");
                        sb.Append("</td></tr></table>\n");
                    }
                    else
                    {
                        sb.Append(this.ResolveSideBarCustomizedContainerReference(customizedContent, ActiveMainMenu.Title, subMenuContent2String));
                    }
                }
            }
            else
            {
                // Placeholder path: the template's sub menu placeholders are resolved first, then
                // the container references are filled with the main menu title and an empty
                // content string.
                sb.Append(this.ResolveSideBarCustomizedContainerReference(this.ResolveSubMenuPageMenuCustomizedStyleReference(customizedContent), ActiveMainMenu.Title, ""));
            }
            return sb.ToString();
        }
        /// <summary>
        /// Returns the page menus of ActiveSubMenu as stacked tables with the sub menu title as
        /// legend. It follows the same template, header and filter rules as RenderSubMenuPageMenu,
        /// but matches the [%PageMenuUrl%] placeholder and has no sub menu level.
        /// </summary>
        public string RenderPageMenu()
        {
            StringBuilder sb = new StringBuilder("");
            string customizedContent = CommonHelper.SideBarCustomizedContainerX("PageMenuCustomizedContainer");
            // The same test as in RenderSubMenuPageMenu, but it looks for [%PageMenuUrl%], so a
            // template can take over one of the two renderings and leave the other on the built
            // path.
            if (!Regex.IsMatch(customizedContent, @"\[\%PageMenuUrl\%\]", RegexOptions.IgnoreCase) || ActiveMainMenu.IsAdminMenu == true)
            {
                StringBuilder pageMenuBar1 = new StringBuilder("");
                if (CommonHelper.GetOption("SideBarColumnStyle").Trim() == "2")   //默认:1  Tab标签:2  嵌入带图标的条:3
                {
                    if (CommonHelper.GetOption("SideBarColumnLegendIconOption").Trim() == "2")  //使用带图标的条标题:1 使用文字标题:2
                    {
                        pageMenuBar1.AppendFormat("<table {0}>", "width='100%' border='0' cellspacing='0' cellpadding='0'");
                        pageMenuBar1.Append("<tr><td class='PageMenuBarContainer'>");
                        pageMenuBar1.AppendFormat("<table {0} style='margin-bottom:1px;'>", "width='100%' border='0' cellspacing='0' cellpadding='0'");
                        // The legend shows the active sub menu's title here, whereas
                        // RenderSubMenuPageMenu shows the main menu's title.
                        pageMenuBar1.AppendFormat("<tr><td class='PageMenuLegendIcon'><b>{0}</b></td></tr>", CommonHelper.HtmlEscape(ActiveSubMenu.Title));
                        pageMenuBar1.Append("<tr><td class='PageMenuBar'></td></tr>");
                        pageMenuBar1.Append("</table>\n");
                        pageMenuBar1.Append("</td></tr>\n");
                        pageMenuBar1.Append("</table>\n");
                    }
                    else
                    {
                        pageMenuBar1.AppendFormat("<table {0}>", "width='100%' border='0' cellspacing='0' cellpadding='0'");
                        pageMenuBar1.Append("<tr><td class='PageMenuBarContainer'>");
                        pageMenuBar1.AppendFormat("<table {0} style='margin-bottom:1px;'>", "width='100%' border='0' cellspacing='0' cellpadding='0'");
                        pageMenuBar1.AppendFormat("<tr><td class='PageMenuLegendIcon'><img src='{0}{1}' alt='{2}' title='{2}' /></td></tr>", CommonHelper.HtmlEscape(mClientImagesLogicalPath), CommonHelper.HtmlEscape(CommonHelper.SystemElementPageMenuLegendIconLwNaming()), CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderPageMenuLegendIcon_PageMenuLegendIconAlt", "页面菜单")));
                        pageMenuBar1.Append("<tr><td class='PageMenuBar'></td></tr>");
                        pageMenuBar1.Append("</table>\n");
                        pageMenuBar1.Append("</td></tr>\n");
                        pageMenuBar1.Append("</table>\n");
                    }
                }
                else if (CommonHelper.GetOption("SideBarColumnStyle").Trim() == "3")   //默认:1  Tab标签:2  嵌入带图标的条:3
                {
                    if (CommonHelper.GetOption("SideBarColumnLegendIconOption").Trim() == "2")  //使用带图标的条标题:1 使用文字标题:2
                    {
                        pageMenuBar1.AppendFormat("<table {0} style='margin-bottom:1px;'>", "width='100%' border='0' cellspacing='0' cellpadding='0'");
                        pageMenuBar1.AppendFormat("<tr><td class='PageMenuLegendIcon'><b>{0}</b></td></tr>", CommonHelper.HtmlEscape(ActiveSubMenu.Title));
                        pageMenuBar1.Append("</table>\n");
                    }
                    else
                    {
                        pageMenuBar1.AppendFormat("<table {0} style='margin-bottom:1px;'>", "width='100%' border='0' cellspacing='0' cellpadding='0'");
                        pageMenuBar1.AppendFormat("<tr><td class='PageMenuLegendIcon'><img src='{0}{1}' alt='{2}' title='{2}' /></td></tr>", CommonHelper.HtmlEscape(mClientImagesLogicalPath), CommonHelper.HtmlEscape(CommonHelper.SystemElementPageMenuLegendIconLwNaming()), CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderPageMenuLegendIcon_PageMenuLegendIconAlt", "页面菜单")));
                        pageMenuBar1.Append("</table>\n");
                    }
                }
                else
                {
                    if (CommonHelper.GetOption("SideBarColumnLegendIconOption").Trim() == "2")  //使用带图标的条标题:1 使用文字标题:2
                    {
                        pageMenuBar1.AppendFormat("<table {0} style='margin-bottom:1px;'><tr><td class='PageMenuLegendIcon'><b>{1}</b></td></tr></table>\n", "width='100%' border='0' cellspacing='0' cellpadding='0'", CommonHelper.HtmlEscape(ActiveSubMenu.Title));
                    }
                    else
                    {
                        pageMenuBar1.AppendFormat("<table {0} style='margin-bottom:1px;'><tr><td class='PageMenuLegendIcon'><img src='{1}{2}' alt='{3}' title='{3}' /></td></tr></table>\n", "width='100%' border='0' cellspacing='0' cellpadding='0'", CommonHelper.HtmlEscape(mClientImagesLogicalPath), CommonHelper.HtmlEscape(CommonHelper.SystemElementPageMenuLegendIconNaming()), CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderPageMenuLegendIcon_PageMenuLegendIconAlt", "页面菜单")));
                    }
                }

                // Page menus here become one full-width table each rather than li items in a ul,
                // and the class and indentation style sit on the table.
                StringBuilder pageMenuContent3 = new StringBuilder("");
                // There is no count guard. An empty PageMenus collection leaves the builder empty,
                // and the check after the loop then returns an empty string.
                foreach (PageMenu p in ActiveSubMenu.PageMenus)
                {
                    if (p.Hidden == false || (p.Hidden == true && p.EditorPermission == 1))
                    {
                        if ((p.UserRole.Trim().ToLower() == "Admin".Trim().ToLower()) && (UserAdmin != 1))
                        {
                            continue;
                        }
                        // Overview page menus are left out of the list, even when one of them is
                        // the active page.
                        if (p.Overview == false)
                        {
                            string pageMenuName = p.Name;
                            string pageMenuTitle = p.Title;
                            string pageMenuUrl = p.Url;
                            string pageMenuDescription = p.Description;
                            string pageMenuNewWindow;
                            if (p.NewWindow == true)  //链接目标使用新窗口:1 使用当前窗口:2
                                pageMenuNewWindow = "target='_blank'";
                            else
                                pageMenuNewWindow = "";
                            string pageMenuHidden = "";
                            if (p.Hidden == true)  //代表菜单隐藏
                                pageMenuHidden = "style='-moz-opacity:0.6;opacity:.60;filter:alpha(opacity=60);zoom:1;'";
                            string pageMenuPaddingLeft1 = "";
                            string pageMenuPaddingLeft2 = "";
                            // Indentation grows by 20px per level here, twice the step in the
                            // nested list. For RightIndent 2 this gives padding-left 50px and
                            // background-position 40px. A zero or negative RightIndent gives 10px.
                            if (p.RightIndent > 0)   //一级菜单,缩进距离为0(不缩进);二级菜单,缩进距离为20
                            {
                                pageMenuPaddingLeft1 = "style='padding-left:" + (p.RightIndent * 20 + 10).ToString() + "px;background-position:" + (p.RightIndent * 20).ToString() + "px center;'";
                                pageMenuPaddingLeft2 = "style='padding-left:" + (p.RightIndent * 20 + 10).ToString() + "px;background-position:" + (p.RightIndent * 20).ToString() + "px center;'";
                            }
                            else
                            {
                                pageMenuPaddingLeft1 = "style='padding-left:10px;'";
                                pageMenuPaddingLeft2 = "style='padding-left:10px;'";
                            }
                            Hashtable pageMenuToolHashtable = this.RenderPageMenuTool(p);
                            // The active entry is matched against mActivePageMenuName in the same
                            // trimmed, case-insensitive way as the nested list, and only that
                            // entry gets the arrow after its link.
                            if (p.Name.Trim().ToLower() == mActivePageMenuName.Trim().ToLower())
                            {
                                // Here both parts of the arrow's src are HTML-escaped before being
                                // joined.
                                string pageMenuRightIndicator = string.Format("<img style='border:solid 0px black;margin-left:3px;' src='{0}{1}' />", CommonHelper.HtmlEscape(mClientImagesLogicalPath), CommonHelper.HtmlEscape(CommonHelper.SystemElementPageMenuRightArrowNaming()));
                                pageMenuContent3.AppendFormat("<table class='ActivePageMenu' {0} {1}><tr><td class='PageMenuContentPanel'>", "width='100%' border='0' cellspacing='0' cellpadding='0'", pageMenuPaddingLeft1);
                                pageMenuContent3.AppendFormat("<a class='ActivePageMenu' href='{0}' {1} title='{2}' onmouseover='javascript:{3};' onmouseout='javascript:{4};' {5}>{6}</a>{7}{8}", CommonHelper.HtmlEscape(pageMenuUrl), pageMenuNewWindow, CommonHelper.HtmlEscape(pageMenuDescription), pageMenuToolHashtable["Show_Free_Menu"], pageMenuToolHashtable["Hide_Free_Menu"], pageMenuHidden, CommonHelper.HtmlEscape(pageMenuTitle), pageMenuToolHashtable["MenuTool"], pageMenuRightIndicator);
                                pageMenuContent3.Append("</td></tr></table>");
                            }
                            else
                            {
                                pageMenuContent3.AppendFormat("<table class='InActivePageMenu' {0} {1}><tr><td class='PageMenuContentPanel'>", "width='100%' border='0' cellspacing='0' cellpadding='0'", pageMenuPaddingLeft2);
                                pageMenuContent3.AppendFormat("<a class='InActivePageMenu' href='{0}' {1} title='{2}' onmouseover='javascript:{3};' onmouseout='javascript:{4};' {5}>{6}</a>{7}", CommonHelper.HtmlEscape(pageMenuUrl), pageMenuNewWindow, CommonHelper.HtmlEscape(pageMenuDescription), pageMenuToolHashtable["Show_Free_Menu"], pageMenuToolHashtable["Hide_Free_Menu"], pageMenuHidden, CommonHelper.HtmlEscape(pageMenuTitle), pageMenuToolHashtable["MenuTool"]);
                                pageMenuContent3.Append("</td></tr></table>");
                            }
                        }
                    }
                }
                string pageMenuBar1String = pageMenuBar1.ToString();
                string pageMenuContent3String = pageMenuContent3.ToString();
                // Nothing is returned unless at least one page menu was rendered, so the header
                // bar alone never appears.
                if (pageMenuContent3String.Trim().Length > 0)
                {
                    if (customizedContent.Trim().Length == 0)
                    {
                        sb.Append(pageMenuBar1String);
                        sb.AppendFormat("<table {0}><tr><td class='PageMenuContentContainer'>\n", "width='100%' border='0' cellspacing='0' cellpadding='0'");
                        sb.Append(pageMenuContent3String);
                        sb.Append("<br/><br/>\n");
                        sb.Append("</td></tr></table>\n");
                    }
                    else
                    {
                        // A non-placeholder template gets the sub menu title and the built tables,
                        // and the header bar built above goes unused.
                        sb.Append(this.ResolveSideBarCustomizedContainerReference(customizedContent, ActiveSubMenu.Title, pageMenuContent3String));
                    }
                }
            }
            else
            {
                // Placeholder path: ResolvePageMenuCustomizedStyleReference fills the page menu
                // placeholders, then the container references get the sub menu title and empty
                // content.
                sb.Append(this.ResolveSideBarCustomizedContainerReference(this.ResolvePageMenuCustomizedStyleReference(customizedContent), ActiveSubMenu.Title, ""));
            }
            return sb.ToString();
        }
    }
}
