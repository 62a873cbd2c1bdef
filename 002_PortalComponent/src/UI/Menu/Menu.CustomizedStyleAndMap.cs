/*
 * Builds the HTML for the portal's side menus and its map page, either by filling admin-editable
 * HTML templates or by writing fixed markup. A template is one string whose sections are fenced by
 * paired HTML comments such as <!-- PlaceHolder-ActiveSubMenu -->. Small private helpers cut out
 * the text between a pair. The two resolvers copy that fragment once per shown menu item,
 * substitute [%...%] tokens, and splice the joined result back over the marked span. The resolvers
 * read the active menus and UserAdmin from the Menu instance, so those must be set before they
 * run, and each of these methods returns its input unchanged when an exception is thrown.
 * RenderMap walks the whole main, sub and page menu tree, and RenderLoginWelcomeMenu writes two
 * rounded-corner grids.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using PortalComponent.UI.PortalDataPresentation;
using System.Web;
using System.Threading;
using System.Collections;
using System.Web.SessionState;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace PortalComponent.UI.Menu
{
    public partial class Menu : PortalComponentBase
    {
        #region Private Methods

        /// <summary>
        /// Resolve SubMenu PageMenuCustomizedStyleReference
        /// 用来解决子菜单自定义引用样板
        /// </summary>
        /// <param name="pPageMenuCustomizedContainer"></param>
        /// <returns></returns>
        private string ResolveSubMenuPageMenuCustomizedStyleReference(string pPageMenuCustomizedContainer)
        {
            // The result defaults to the input template and is replaced only after the whole
            // sub-menu tree renders without error.
            string styleReference = pPageMenuCustomizedContainer;

            // Any exception in the loop, such as a null Name or a null value passed as a
            // Regex.Replace replacement, discards all partial output, and the catch returns the
            // template exactly as given.
            try
            {
                // Collects, in menu order, one filled sub-menu fragment per shown sub menu. When
                // that sub menu is the active one, its page-menu container follows it.
                StringBuilder renderedContain = new StringBuilder("");

                // With no sub menus the loop is skipped and renderedContain stays empty, so the
                // final replace below deletes the marked sub-menu span from the template.
                if (ActiveMainMenu.SubMenus.Count > 0)
                    foreach (SubMenu subMenu in ActiveMainMenu.SubMenus)
                    {
                        // A hidden sub menu is still listed when EditorPermission is 1, drawn
                        // semi-transparent through subMenuHiddenStyle below. For anyone else,
                        // hidden entries are dropped.
                        if (!subMenu.Hidden
                            || (subMenu.Hidden
                                && subMenu.EditorPermission == 1
                               )
                            )
                        {
                            // Both sides are trimmed and lower-cased, so a role stored as " ADMIN
                            // " also counts as admin. Such entries are shown only when UserAdmin
                            // is 1.
                            if ((subMenu.UserRole.Trim().ToLower() == "Admin".Trim().ToLower())
                                && (UserAdmin != 1)
                               )
                            {
                                continue;
                            }

                            // Overview sub menus produce neither an entry of their own nor a
                            // page-menu list here.
                            if (!subMenu.Overview)
                            {
                                // Title and Description are HTML-escaped before substitution,
                                // while Name and Url are inserted as stored.
                                string subMenuName = subMenu.Name;
                                string subMenuTitle = CommonHelper.HtmlEscape(subMenu.Title);
                                string subMenuUrl = subMenu.Url;
                                string subMenuDescription = CommonHelper.HtmlEscape(subMenu.Description);
                                string subMenuTarget = "";
                                // These values are raw attribute text appended to the
                                // [%MenuToolJavaScript%] expansion, so an empty string adds no
                                // attribute.
                                if (subMenu.NewWindow)
                                    subMenuTarget = "target='_blank'";
                                else
                                    subMenuTarget = "";

                                string subMenuHiddenStyle = "";
                                if (subMenu.Hidden)
                                    subMenuHiddenStyle = "style='-moz-opacity:0.6;opacity:.60;filter:alpha(opacity=60);zoom:1;'";

                                string subMenuContainer = "";
                                // The active sub menu is matched by trimmed, case-insensitive name
                                // and takes the ActiveSubMenu fragment, and all others take the
                                // InActiveSubMenu fragment. The fragment is cut from the full
                                // template on every pass, so each item starts from a fresh copy.
                                if (subMenu.Name.Trim().ToLower() == ActiveSubMenu.Name.Trim().ToLower())
                                    subMenuContainer = this.ResolvePlaceHolderActiveSubMenu(pPageMenuCustomizedContainer);
                                else
                                    subMenuContainer = this.ResolvePlaceHolderInActiveSubMenu(pPageMenuCustomizedContainer);

                                //***MenuTool 专用***
                                Hashtable toolHTable = this.RenderSubMenuTool(subMenu, SubMenuLocationEnum.SideBar);

                                // RenderSubMenuTool supplies the Show_Free_Menu and Hide_Free_Menu
                                // script snippets and the MenuTool markup used below. Tokens are
                                // matched case-insensitively and every occurrence is replaced.
                                // Culture becomes the current thread's culture name, for example
                                // en-US.
                                subMenuContainer = Regex.Replace(subMenuContainer, @"\[\%Culture\%\]", Thread.CurrentThread.CurrentCulture.Name, RegexOptions.IgnoreCase);
                                subMenuContainer = Regex.Replace(subMenuContainer, @"\[\%SubMenuName\%\]", subMenuName, RegexOptions.IgnoreCase);
                                subMenuContainer = Regex.Replace(subMenuContainer, @"\[\%SubMenuTitle\%\]", subMenuTitle, RegexOptions.IgnoreCase);
                                subMenuContainer = Regex.Replace(subMenuContainer, @"\[\%SubMenuUrl\%\]", subMenuUrl, RegexOptions.IgnoreCase);
                                subMenuContainer = Regex.Replace(subMenuContainer, @"\[\%SubMenuDescription\%\]", subMenuDescription, RegexOptions.IgnoreCase);
                                // Builds one attribute string, such as onmouseover='javascript:X;'
                                // onmouseout='javascript:Y;' target='_blank' plus the opacity
                                // style, so the template only needs the token inside the anchor
                                // tag. A missing hashtable key casts to null, which string.Format
                                // writes as empty text. The [%MenuTool%] pattern cannot match
                                // inside this token, because %] must follow MenuTool directly.
                                subMenuContainer = Regex.Replace(subMenuContainer, @"\[\%MenuToolJavaScript\%\]", string.Format("onmouseover='javascript:{0};' onmouseout='javascript:{1};' {2} {3}", (string)toolHTable["Show_Free_Menu"], (string)toolHTable["Hide_Free_Menu"], subMenuTarget, subMenuHiddenStyle), RegexOptions.IgnoreCase);
                                //***MenuTool 专用***
                                subMenuContainer = Regex.Replace(subMenuContainer, @"\[\%MenuTool\%\]", (string)toolHTable["MenuTool"], RegexOptions.IgnoreCase);

                                // The filled sub-menu fragment is written before its page menus,
                                // so the container of the active sub menu directly follows its
                                // entry.
                                renderedContain.Append(subMenuContainer);

                                // Holds this sub menu's page-menu fragments. It stays empty for
                                // every sub menu except the active one, so only the active one
                                // expands.
                                StringBuilder renderedPageMenusContainer = new StringBuilder("");
                                if (subMenu.PageMenus.Count > 0)
                                {
                                    // Only the active sub menu's page menus are rendered. For the
                                    // others this loop is skipped and no container is appended
                                    // below.
                                    if (subMenuName.Trim().ToLower() == ActiveSubMenu.Name.Trim().ToLower())
                                        foreach (PageMenu pageMenu in subMenu.PageMenus)
                                        {
                                            // The visibility rules match those for sub menus:
                                            // hidden page menus appear only with EditorPermission
                                            // 1, and admin-role ones only when UserAdmin is 1.
                                            if (!pageMenu.Hidden
                                                || (pageMenu.Hidden
                                                    && pageMenu.EditorPermission == 1
                                                   )
                                                )
                                            {
                                                if ((pageMenu.UserRole.Trim().ToLower() == "Admin".Trim().ToLower())
                                                    && (UserAdmin != 1)
                                                   )
                                                {
                                                    continue;
                                                }

                                                if (!pageMenu.Overview)
                                                {
                                                    #region  Resolve Several Strings

                                                    // RightIndent is scaled by ten and passed as a bare
                                                    // number, so RightIndent 2 gives
                                                    // [%PageMenuRightIndent%] = 20. Any unit has to come
                                                    // from the template.
                                                    int pageMenuRightIndent = pageMenu.RightIndent * 10;
                                                    string pageMenuName = pageMenu.Name;
                                                    string pageMenuTitle = CommonHelper.HtmlEscape(pageMenu.Title);
                                                    string pageMenuUrl = pageMenu.Url;
                                                    string pageMenuDescription = CommonHelper.HtmlEscape(pageMenu.Description);
                                                    string pageMenuRightIndentString = pageMenuRightIndent.ToString();
                                                    string pageMenuTarget = "";
                                                    if (pageMenu.NewWindow)
                                                        pageMenuTarget = "target='_blank'";
                                                    else
                                                        pageMenuTarget = "";

                                                    string pageMenuHiddenStyle = "";
                                                    if (pageMenu.Hidden)
                                                        pageMenuHiddenStyle = "style='-moz-opacity:0.6;opacity:.60;filter:alpha(opacity=60);zoom:1;'";

                                                    string pageMenuContainer = "";
                                                    // The active page menu is recognised here by
                                                    // mActivePageMenuName, compared trimmed and
                                                    // case-insensitively. The item fragment is cut from
                                                    // the full template, not from the container
                                                    // fragment.
                                                    if (pageMenuName.Trim().ToLower() == this.mActivePageMenuName.Trim().ToLower())
                                                        pageMenuContainer = this.ResolvePlaceHolderActivePageMenu(pPageMenuCustomizedContainer);
                                                    else
                                                        pageMenuContainer = this.ResolvePlaceHolderInActivePageMenu(pPageMenuCustomizedContainer);

                                                    #endregion

                                                    //***MenuTool 专用***
                                                    Hashtable pageToolHTable = this.RenderPageMenuTool(pageMenu);

                                                    // Uses the same substitution order as for sub menus
                                                    // plus the [%PageMenuRightIndent%] token, with the
                                                    // script snippets and tool markup coming from
                                                    // RenderPageMenuTool.
                                                    pageMenuContainer = Regex.Replace(pageMenuContainer, @"\[\%Culture\%\]", Thread.CurrentThread.CurrentCulture.Name, RegexOptions.IgnoreCase);
                                                    pageMenuContainer = Regex.Replace(pageMenuContainer, @"\[\%PageMenuName\%\]", pageMenuName, RegexOptions.IgnoreCase);
                                                    pageMenuContainer = Regex.Replace(pageMenuContainer, @"\[\%PageMenuTitle\%\]", pageMenuTitle, RegexOptions.IgnoreCase);
                                                    pageMenuContainer = Regex.Replace(pageMenuContainer, @"\[\%PageMenuUrl\%\]", pageMenuUrl, RegexOptions.IgnoreCase);
                                                    pageMenuContainer = Regex.Replace(pageMenuContainer, @"\[\%PageMenuDescription\%\]", pageMenuDescription, RegexOptions.IgnoreCase);
                                                    pageMenuContainer = Regex.Replace(pageMenuContainer, @"\[\%PageMenuRightIndent\%\]", pageMenuRightIndentString, RegexOptions.IgnoreCase);
                                                    pageMenuContainer = Regex.Replace(pageMenuContainer, @"\[\%MenuToolJavaScript\%\]", string.Format("onmouseover='javascript:{0};' onmouseout='javascript:{1};' {2} {3}", (string)pageToolHTable["Show_Free_Menu"], (string)pageToolHTable["Hide_Free_Menu"], pageMenuTarget, pageMenuHiddenStyle), RegexOptions.IgnoreCase);
                                                    //***MenuTool 专用***
                                                    pageMenuContainer = Regex.Replace(pageMenuContainer, @"\[\%MenuTool\%\]", (string)pageToolHTable["MenuTool"], RegexOptions.IgnoreCase);

                                                    renderedPageMenusContainer.Append(pageMenuContainer);
                                                }
                                            }
                                        }
                                }

                                // The container is written only if at least one page menu produced
                                // non-whitespace output. Otherwise the active sub menu is listed
                                // without a container.
                                string renderedPageMenusContainers = renderedPageMenusContainer.ToString();
                                if (renderedPageMenusContainers.Trim().Length > 0)
                                {
                                    // Cuts the text between the PageMenuContainer markers, which
                                    // serves as the wrapper holding the page-menu marker pairs.
                                    string pageMenuContainerOriginal = this.ResolvePlaceHolderPageMenuContainer(pPageMenuCustomizedContainer);
                                    // Greedily replaces everything from the first page-menu marker
                                    // to the last marker of the other kind with the rendered list,
                                    // keeping the wrapper text around it. For example,
                                    // "<ul><!--PlaceHolder-InActivePageMenu-->a<!--PlaceHolder-InActivePageMenu--><!--PlaceHolder-ActivePageMenu-->b<!--PlaceHolder-ActivePageMenu--></ul>"
                                    // becomes "<ul>" + rendered + "</ul>". With no match, the
                                    // container text is appended unchanged.
                                    pageMenuContainerOriginal = Regex.Replace(pageMenuContainerOriginal, @"(?:<!--\s*PlaceHolder-InActivePageMenu\s*-->[\s\S]+<!--\s*PlaceHolder-ActivePageMenu\s*-->)|(?:<!--\s*PlaceHolder-ActivePageMenu\s*-->[\s\S]+<!--\s*PlaceHolder-InActivePageMenu\s*-->)", renderedPageMenusContainers, RegexOptions.IgnoreCase);

                                    // Placed directly after the active sub menu's own entry.
                                    renderedContain.Append(pageMenuContainerOriginal);
                                }
                            }
                        }
                    }

                // The span runs from the first sub-menu marker, inactive or active, whichever
                // comes first, to the last PageMenuContainer marker, and all rendered entries
                // replace it. Template text outside that span stays as the wrapper. An empty
                // result removes the span, and a template without such a span comes back
                // unchanged.
                styleReference = Regex.Replace(pPageMenuCustomizedContainer, @"(?:<!--\s*PlaceHolder-InActiveSubMenu\s*-->[\s\S]+<!--\s*PlaceHolder-PageMenuContainer\s*-->)|(?:<!--\s*PlaceHolder-ActiveSubMenu\s*-->[\s\S]+<!--\s*PlaceHolder-PageMenuContainer\s*-->)", renderedContain.ToString(), RegexOptions.IgnoreCase);
            }
            catch
            {
                // Fallback for any failure in the try block, so no partial rendering is returned.
                styleReference = pPageMenuCustomizedContainer;
            }

            return styleReference;
        }

        /// <summary>
        /// Resolve PageMenu CustomizedStyleReference
        /// 用来解决分菜单目录自定义引用样板
        /// </summary>
        /// <param name="pPageMenuCustomizedContainer"></param>
        /// <returns></returns>
        private string ResolvePageMenuCustomizedStyleReference(string pPageMenuCustomizedContainer)
        {
            // Renders the active sub menu's page menus as one flat list, using the same template
            // markers as the sub-menu resolver. The input template is both the default result and
            // the fallback.
            string styleReference = pPageMenuCustomizedContainer;

            // Any exception, such as a null ActiveSubMenu or ActivePageMenu, ends in the catch and
            // returns the template unchanged.
            try
            {
                StringBuilder renderedContain = new StringBuilder("");

                // An empty list leaves renderedContain empty, and the replace below then deletes
                // the marked span.
                foreach (PageMenu pageMenu in ActiveSubMenu.PageMenus)
                {
                    // Hidden page menus are listed only with EditorPermission 1, admin-role ones
                    // only when UserAdmin is 1, and Overview page menus are never listed.
                    if (!pageMenu.Hidden
                        || (pageMenu.Hidden
                            && pageMenu.EditorPermission == 1
                           )
                        )
                    {
                        if ((pageMenu.UserRole.Trim().ToLower() == "Admin".Trim().ToLower())
                            && (UserAdmin != 1)
                           )
                        {
                            continue;
                        }

                        if (!pageMenu.Overview)
                        {
                            #region  Resolve Several Strings

                            // RightIndent times ten, as a bare number: RightIndent 3 yields "30".
                            int pageMenuRightIndent = pageMenu.RightIndent * 10;
                            string pageMenuName = pageMenu.Name;
                            string pageMenuTitle = CommonHelper.HtmlEscape(pageMenu.Title);
                            string pageMenuUrl = pageMenu.Url;
                            string pageMenuDescription = CommonHelper.HtmlEscape(pageMenu.Description);
                            string pageMenuRightIndentString = pageMenuRightIndent.ToString();
                            string pageMenuTarget = "";
                            if (pageMenu.NewWindow)
                                pageMenuTarget = "target='_blank'";
                            else
                                pageMenuTarget = "";

                            string pageMenuHiddenStyle = "";
                            if (pageMenu.Hidden)
                                pageMenuHiddenStyle = "style='-moz-opacity:0.6;opacity:.60;filter:alpha(opacity=60);zoom:1;'";

                            string pageMenuContainer = "";
                            // This resolver identifies the active page menu through
                            // ActivePageMenu.Name, trimmed and lower-cased on both sides, and
                            // picks the active or inactive item fragment from the full template.
                            if (pageMenuName.Trim().ToLower() == this.ActivePageMenu.Name.Trim().ToLower())
                                pageMenuContainer = this.ResolvePlaceHolderActivePageMenu(pPageMenuCustomizedContainer);
                            else
                                pageMenuContainer = this.ResolvePlaceHolderInActivePageMenu(pPageMenuCustomizedContainer);

                            #endregion
                            
                            //***MenuTool 专用***
                            Hashtable toolHTable = this.RenderPageMenuTool(pageMenu);

                            // Tokens are replaced case-insensitively in this fixed order. Title
                            // and Description are HTML-escaped, while Name and Url are inserted as
                            // stored.
                            pageMenuContainer = Regex.Replace(pageMenuContainer, @"\[\%Culture\%\]", Thread.CurrentThread.CurrentCulture.Name, RegexOptions.IgnoreCase);
                            pageMenuContainer = Regex.Replace(pageMenuContainer, @"\[\%PageMenuName\%\]", pageMenuName, RegexOptions.IgnoreCase);
                            pageMenuContainer = Regex.Replace(pageMenuContainer, @"\[\%PageMenuTitle\%\]", pageMenuTitle, RegexOptions.IgnoreCase);
                            pageMenuContainer = Regex.Replace(pageMenuContainer, @"\[\%PageMenuUrl\%\]", pageMenuUrl, RegexOptions.IgnoreCase);
                            pageMenuContainer = Regex.Replace(pageMenuContainer, @"\[\%PageMenuDescription\%\]", pageMenuDescription, RegexOptions.IgnoreCase);
                            pageMenuContainer = Regex.Replace(pageMenuContainer, @"\[\%PageMenuRightIndent\%\]", pageMenuRightIndentString, RegexOptions.IgnoreCase);
                            // [%MenuToolJavaScript%] expands to the mouse-over and mouse-out calls
                            // from RenderPageMenuTool, followed by the target and hidden-opacity
                            // attributes. [%MenuTool%] receives the tool markup itself.
                            pageMenuContainer = Regex.Replace(pageMenuContainer, @"\[\%MenuToolJavaScript\%\]", string.Format("onmouseover='javascript:{0};' onmouseout='javascript:{1};' {2} {3}", (string)toolHTable["Show_Free_Menu"], (string)toolHTable["Hide_Free_Menu"], pageMenuTarget, pageMenuHiddenStyle), RegexOptions.IgnoreCase);
                            //***MenuTool 专用***
                            pageMenuContainer = Regex.Replace(pageMenuContainer, @"\[\%MenuTool\%\]", (string)toolHTable["MenuTool"], RegexOptions.IgnoreCase);

                            renderedContain.Append(pageMenuContainer);

                        }//---if (!pageMenu.Overview)
                    }
                }//---foreach

                // regex1 spans from the first sub-menu marker to the last PageMenuContainer
                // marker. In a template laid out for the sub-menu resolver, the whole sub-menu
                // block, page-menu container included, is therefore replaced by this flat
                // page-menu list.
                Regex regex1 = new Regex(@"(?:<!--\s*PlaceHolder-InActiveSubMenu\s*-->[\s\S]+<!--\s*PlaceHolder-PageMenuContainer\s*-->)|(?:<!--\s*PlaceHolder-ActiveSubMenu\s*-->[\s\S]+<!--\s*PlaceHolder-PageMenuContainer\s*-->)", RegexOptions.IgnoreCase);
                // regex2 spans from the first page-menu marker to the last marker of the other
                // kind, matching a template that holds only page-menu sections.
                Regex regex2 = new Regex(@"(?:<!--\s*PlaceHolder-InActivePageMenu\s*-->[\s\S]+<!--\s*PlaceHolder-ActivePageMenu\s*-->)|(?:<!--\s*PlaceHolder-ActivePageMenu\s*-->[\s\S]+<!--\s*PlaceHolder-InActivePageMenu\s*-->)", RegexOptions.IgnoreCase);

                // regex1 is tried first, so a template with both sets of markers is handled at
                // sub-menu level. A template with neither is returned unchanged.
                if (regex1.IsMatch(pPageMenuCustomizedContainer))
                    styleReference = regex1.Replace(pPageMenuCustomizedContainer, renderedContain.ToString());
                else if (regex2.IsMatch(pPageMenuCustomizedContainer))
                    styleReference = regex2.Replace(pPageMenuCustomizedContainer, renderedContain.ToString());
                else
                    styleReference = pPageMenuCustomizedContainer;
            }
            catch
            {
                // Fallback for any failure above, so the caller receives the template as it was
                // passed in.
                styleReference = pPageMenuCustomizedContainer;
            }

            return styleReference;
        }

        /// <summary>
        /// Resolve PlaceHolder Of InActiveSubMenu
        /// </summary>
        /// <param name="pPageMenuCustomizedContainer"></param>
        /// <returns></returns>
        private string ResolvePlaceHolderInActiveSubMenu(string pPageMenuCustomizedContainer)
        {
            // Returns the text strictly between the first and the last <!--
            // PlaceHolder-InActiveSubMenu --> markers, ignoring letter case and whitespace inside
            // the comment.
            string resolvedString = pPageMenuCustomizedContainer;

            try
            {
                // With fewer than two markers the match fails and Value is the empty string, so
                // the item renders as nothing. Because [\s\S]+ is greedy, three or more markers
                // leave the inner markers inside the result.
                resolvedString = Regex.Match(pPageMenuCustomizedContainer, @"(?<=<!--\s*PlaceHolder-InActiveSubMenu\s*-->)[\s\S]+(?=<!--\s*PlaceHolder-InActiveSubMenu\s*-->)", RegexOptions.IgnoreCase).Value;
            }
            catch
            {
                // Reached only if Regex.Match throws, for example on a null input, and returns the
                // input itself.
                resolvedString = pPageMenuCustomizedContainer;
            }

            return resolvedString;
        }

        /// <summary>
        /// Resolve PlaceHolder Of ActiveSubMenu
        /// </summary>
        /// <param name="pPageMenuCustomizedContainer"></param>
        /// <returns></returns>
        private string ResolvePlaceHolderActiveSubMenu(string pPageMenuCustomizedContainer)
        {
            string resolvedString = pPageMenuCustomizedContainer;

            try
            {
                // Same extraction between the ActiveSubMenu markers. The result is the per-item
                // template for the sub menu whose name matches ActiveSubMenu.
                resolvedString = Regex.Match(pPageMenuCustomizedContainer, @"(?<=<!--\s*PlaceHolder-ActiveSubMenu\s*-->)[\s\S]+(?=<!--\s*PlaceHolder-ActiveSubMenu\s*-->)", RegexOptions.IgnoreCase).Value;
            }
            catch
            {
                resolvedString = pPageMenuCustomizedContainer;
            }

            return resolvedString;
        }

        /// <summary>
        /// Resolve PlaceHolder Of InActivePageMenu
        /// </summary>
        /// <param name="pPageMenuCustomizedContainer"></param>
        /// <returns></returns>
        private string ResolvePlaceHolderInActivePageMenu(string pPageMenuCustomizedContainer)
        {
            string resolvedString = pPageMenuCustomizedContainer;

            try
            {
                // Bounded by the InActivePageMenu markers and used for every listed page menu
                // other than the active one, so an empty result makes those items disappear.
                resolvedString = Regex.Match(pPageMenuCustomizedContainer, @"(?<=<!--\s*PlaceHolder-InActivePageMenu\s*-->)[\s\S]+(?=<!--\s*PlaceHolder-InActivePageMenu\s*-->)", RegexOptions.IgnoreCase).Value;
            }
            catch
            {
                resolvedString = pPageMenuCustomizedContainer;
            }

            return resolvedString;
        }

        /// <summary>
        /// Resolve PlaceHolder Of ActivePageMenu
        /// </summary>
        /// <param name="pPageMenuCustomizedContainer"></param>
        /// <returns></returns>
        private string ResolvePlaceHolderActivePageMenu(string pPageMenuCustomizedContainer)
        {
            string resolvedString = pPageMenuCustomizedContainer;

            try
            {
                // Bounded by the ActivePageMenu markers and used for the single page menu
                // recognised as active.
                resolvedString = Regex.Match(pPageMenuCustomizedContainer, @"(?<=<!--\s*PlaceHolder-ActivePageMenu\s*-->)[\s\S]+(?=<!--\s*PlaceHolder-ActivePageMenu\s*-->)", RegexOptions.IgnoreCase).Value;
            }
            catch
            {
                resolvedString = pPageMenuCustomizedContainer;
            }

            return resolvedString;
        }

        /// <summary>
        /// Resolve PlaceHolder Of PageMenuContainer
        /// </summary>
        /// <param name="pPageMenuCustomizedContainer"></param>
        /// <returns></returns>
        private string ResolvePlaceHolderPageMenuContainer(string pPageMenuCustomizedContainer)
        {
            string resolvedString = pPageMenuCustomizedContainer;

            try
            {
                // Bounded by the PageMenuContainer markers. The sub-menu resolver uses this text
                // as the wrapper around the active sub menu's page-menu list.
                resolvedString = Regex.Match(pPageMenuCustomizedContainer, @"(?<=<!--\s*PlaceHolder-PageMenuContainer\s*-->)[\s\S]+(?=<!--\s*PlaceHolder-PageMenuContainer\s*-->)", RegexOptions.IgnoreCase).Value;
            }
            catch
            {
                resolvedString = pPageMenuCustomizedContainer;
            }

            return resolvedString;
        }

        #endregion

        #region Public Methods为动态菜单服务

        /// <summary>
        /// 渲染用户登陆欢迎提示菜单
        /// Method Name:   RenderLoginWelcomeMenu
        /// <returns>String</returns> 
        /// </summary>
        public string RenderLoginWelcomeMenu()
        {
            StringBuilder renderedContainer = new StringBuilder("");

            // Writes a grid header titled from the resource string Menu_CS_LoginWelcomeMenuTitle,
            // then a grid footer whose content is the LoginWelcomeMessage option, in that order.
            PortalRoundCornerGrid portalRcGrid1 = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridHeader, CommonHelper.GetResourceString("Menu_CS_LoginWelcomeMenuTitle", "登陆验证通过"));
            renderedContainer.Append(portalRcGrid1.Render());

            PortalRoundCornerGrid portalRcGrid2 = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridFooter, CommonHelper.GetOption("LoginWelcomeMessage"));
            renderedContainer.Append(portalRcGrid2.Render());

            return renderedContainer.ToString();
        }

        /// <summary>
        /// 渲染地图式导航菜单
        /// Method Name:   RenderMap
        /// <returns>String</returns> 
        /// </summary>
        public string RenderMap()
        {
            // Produces one table cell holding, for each shown main menu, its title, its sub menus
            // as single-item lists and their page menus as a list below, with a <br/> after each
            // main menu.
            StringBuilder renderedContainer = new StringBuilder("");

            PortalRoundCornerGrid portalRcGrid = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridHeader, CommonHelper.GetResourceString("Menu_CS_RenderMap_Title", "站点地图"));
            renderedContainer.Append(portalRcGrid.Render());

            // The whole map sits in a single row and cell, and TableCellBorderWidthStyle("BLR")
            // supplies the cell's border style.
            renderedContainer.AppendFormat("<table id='SiteMap' {0}>\n", "width='100%' border='0' cellspacing='0' cellpadding='6'");
            renderedContainer.Append("<tr>\n");
            renderedContainer.AppendFormat("<td class='GridNormalText' {0}>\n", CommonHelper.TableCellBorderWidthStyle("BLR"));

            // The MainMenuAlign option only sets the order: "1" walks mMainMenus first to last,
            // and any other value walks it last to first. Both branches otherwise write identical
            // markup, so a change to one must be mirrored in the other.
            if (CommonHelper.GetOption("MainMenuAlign").Trim().ToLower()
                == "1"
                )
            {
                foreach (MainMenu mainMenu in this.mMainMenus)
                {
                    // Hidden main menus are kept only with EditorPermission 1.
                    if (!mainMenu.Hidden
                        || (mainMenu.Hidden
                            && mainMenu.EditorPermission == 1
                           )
                       )
                    {
                        // Admin main menus additionally need a non-empty user name and
                        // UserAdminEditor 1. Main menus are filtered by IsAdminMenu, not by
                        // UserRole as sub and page menus are.
                        if (!mainMenu.IsAdminMenu
                        || (mainMenu.IsAdminMenu
                            && UserName.Trim().Length >= 1
                            && UserAdminEditor == 1
                           )
                        )
                        {
                            bool renderedWithLink = false;
                            // The main-menu title becomes a link only when both its overview sub
                            // menu and that sub menu's overview page menu exist. The link then
                            // uses that page menu's Url and NewWindow flag.
                            if (mainMenu.OverviewSubMenu != null
                                && mainMenu.OverviewSubMenu.OverviewPageMenu != null
                               )
                                renderedWithLink = true;

                            if (renderedWithLink)
                            {
                                string mainMenuTarget = "";
                                if (mainMenu.OverviewSubMenu.OverviewPageMenu.NewWindow)
                                    mainMenuTarget = "target='_blank'";
                                else
                                    mainMenuTarget = "";

                                // Url and Title are HTML-escaped before going into the href
                                // attribute and the link text.
                                renderedContainer.AppendFormat("<div class='SiteMapMainMenu'><a class='GridHighlight' href='{0}' {1}>{2}</a></div>", CommonHelper.HtmlEscape(mainMenu.OverviewSubMenu.OverviewPageMenu.Url), mainMenuTarget, CommonHelper.HtmlEscape(mainMenu.Title));
                            }
                            else
                                renderedContainer.AppendFormat("<div class='SiteMapMainMenu'>{0}</div>", CommonHelper.HtmlEscape(mainMenu.Title));

                            // Sub menus keep their stored order in both branches, and only main
                            // menus are reversed.
                            foreach (SubMenu subMenu in mainMenu.SubMenus)
                            {
                                if (!subMenu.Hidden
                                    || (subMenu.Hidden
                                        && subMenu.EditorPermission == 1
                                       )
                                    )
                                {
                                    // Admin-role sub menus are skipped unless UserAdmin is 1,
                                    // comparing the role trimmed and lower-cased.
                                    if ((subMenu.UserRole.Trim().ToLower() == "Admin".Trim().ToLower())
                                        && (UserAdmin != 1)
                                       )
                                    {
                                        continue;
                                    }

                                    // A sub menu's own line links to its overview page menu when
                                    // one exists. Otherwise it shows the escaped, trimmed title as
                                    // plain text.
                                    bool renderedWithLink2 = false;
                                    if (subMenu.OverviewPageMenu != null)
                                        renderedWithLink2 = true;

                                    // Overview sub menus get no line of their own, but their page
                                    // menus are still listed below, because the page-menu block
                                    // lies outside this if.
                                    if (!subMenu.Overview)
                                        if (renderedWithLink2)
                                        {
                                            string subMenuTarget = "";
                                            if (subMenu.OverviewPageMenu.NewWindow)
                                                subMenuTarget = "target='_blank'";
                                            else
                                                subMenuTarget = "";

                                            renderedContainer.AppendFormat("<ul class='SiteMapSubMenu'><li><a class='GridNormal' href='{0}' {1}>{2}</a>&nbsp;--&nbsp;{3}</li></ul>", CommonHelper.HtmlEscape(subMenu.OverviewPageMenu.Url), subMenuTarget, CommonHelper.HtmlEscape(subMenu.Title), CommonHelper.HtmlEscape(subMenu.Description));
                                        }
                                        else
                                            renderedContainer.AppendFormat("<ul class='SiteMapSubMenu'><li>{0}</li></ul>", CommonHelper.ReplaceNullString(CommonHelper.HtmlEscape(subMenu.Title.Trim())));

                                    // Page-menu items are gathered first, so the SiteMapPageMenu
                                    // list is opened only when at least one item exists.
                                    StringBuilder discreteContainer = new StringBuilder("");
                                    foreach (PageMenu pageMenu in subMenu.PageMenus)
                                        if (!pageMenu.Hidden
                                            || (pageMenu.Hidden
                                                && pageMenu.EditorPermission == 1
                                               )
                                               )
                                        {
                                            // Same admin-role rule as for sub menus, applied to
                                            // each page menu.
                                            if ((pageMenu.UserRole.Trim().ToLower() == "Admin".Trim().ToLower())
                                                && (UserAdmin != 1)
                                               )
                                            {
                                                continue;
                                            }

                                            string pageMenuTarget = "";
                                            if (pageMenu.NewWindow)
                                                pageMenuTarget = "target='_blank'";
                                            else
                                                pageMenuTarget = "";

                                            // Overview page menus pass the filters but write
                                            // nothing, so a sub menu whose page menus are all
                                            // overviews gets no list.
                                            if (!pageMenu.Overview)
                                                discreteContainer.AppendFormat("<li><a class='GridNormal' href='{0}' {1}>{2}</a>&nbsp;--&nbsp;{3}</li>", CommonHelper.HtmlEscape(pageMenu.Url), pageMenuTarget, CommonHelper.HtmlEscape(pageMenu.Title), CommonHelper.HtmlEscape(pageMenu.Description));
                                        }
                                    string renderedDiscrete = discreteContainer.ToString();
                                    // A whitespace-only result counts as empty, and no <ul> is
                                    // written.
                                    if (renderedDiscrete.Trim().Length > 0)
                                    {
                                        renderedContainer.Append("<ul class='SiteMapPageMenu'>");
                                        renderedContainer.Append(renderedDiscrete);
                                        renderedContainer.Append("</ul>");
                                    }
                                }
                            }

                            // Separates one main menu's block from the next.
                            renderedContainer.Append("<br/>");
                        }
                    }
                }
            }
            else
            {
                // Reverse walk for any MainMenuAlign value other than "1". For example, main menus
                // A, B, C are listed C, B, A. The loop body mirrors the branch above.
                for (int i = this.mMainMenus.Count - 1; i >= 0; i--)
                {
                    MainMenu mainMenu = this.mMainMenus[i];
                    if (!mainMenu.Hidden
                        || (mainMenu.Hidden
                            && mainMenu.EditorPermission == 1
                           )
                       )
                    {
                        // Same admin main-menu condition: a non-empty UserName and UserAdminEditor
                        // 1.
                        if (!mainMenu.IsAdminMenu
                        || (mainMenu.IsAdminMenu
                            && UserName.Trim().Length >= 1
                            && UserAdminEditor == 1
                           )
                        )
                        {
                            bool renderedWithLink = false;
                            if (mainMenu.OverviewSubMenu != null
                                && mainMenu.OverviewSubMenu.OverviewPageMenu != null
                               )
                                renderedWithLink = true;

                            if (renderedWithLink)
                            {
                                string mainMenuTarget = "";
                                if (mainMenu.OverviewSubMenu.OverviewPageMenu.NewWindow)
                                    mainMenuTarget = "target='_blank'";
                                else
                                    mainMenuTarget = "";

                                renderedContainer.AppendFormat("<div class='SiteMapMainMenu'><a class='GridHighlight' href='{0}' {1}>{2}</a></div>", CommonHelper.HtmlEscape(mainMenu.OverviewSubMenu.OverviewPageMenu.Url), mainMenuTarget, CommonHelper.HtmlEscape(mainMenu.Title));
                            }
                            else
                                renderedContainer.AppendFormat("<div class='SiteMapMainMenu'>{0}</div>", CommonHelper.HtmlEscape(mainMenu.Title));

                            foreach (SubMenu subMenu in mainMenu.SubMenus)
                            {
                                if (!subMenu.Hidden
                                    || (subMenu.Hidden
                                        && subMenu.EditorPermission == 1
                                       )
                                )
                                {
                                    if ((subMenu.UserRole.Trim().ToLower() == "Admin".Trim().ToLower())
                                        && (UserAdmin != 1)
                                       )
                                    {
                                        continue;
                                    }

                                    bool renderedWithLink2 = false;
                                    if (subMenu.OverviewPageMenu != null)
                                        renderedWithLink2 = true;

                                    // As in the forward branch, only the sub menu's own line
                                    // depends on Overview.
                                    if (!subMenu.Overview)
                                        if (renderedWithLink2)
                                        {
                                            string subMenuTarget = "";
                                            if (subMenu.OverviewPageMenu.NewWindow)
                                                subMenuTarget = "target='_blank'";
                                            else
                                                subMenuTarget = "";

                                            renderedContainer.AppendFormat("<ul class='SiteMapSubMenu'><li><a class='GridNormal' href='{0}' {1}>{2}</a>&nbsp;--&nbsp;{3}</li></ul>", CommonHelper.HtmlEscape(subMenu.OverviewPageMenu.Url), subMenuTarget, CommonHelper.HtmlEscape(subMenu.Title), CommonHelper.HtmlEscape(subMenu.Description));
                                        }
                                        else
                                            renderedContainer.AppendFormat("<ul class='SiteMapSubMenu'><li>{0}</li></ul>", CommonHelper.ReplaceNullString(CommonHelper.HtmlEscape(subMenu.Title.Trim())));

                                    // Collected separately so that an empty page-menu set writes
                                    // no list markup.
                                    StringBuilder discreteContainer = new StringBuilder("");
                                    foreach (PageMenu pageMenu in subMenu.PageMenus)
                                        if (!pageMenu.Hidden
                                            || (pageMenu.Hidden
                                                && pageMenu.EditorPermission == 1
                                               )
                                               )
                                        {
                                            if ((pageMenu.UserRole.Trim().ToLower() == "Admin".Trim().ToLower())
                                                && (UserAdmin != 1)
                                               )
                                            {
                                                continue;
                                            }

                                            string pageMenuTarget = "";
                                            if (pageMenu.NewWindow)
                                                pageMenuTarget = "target='_blank'";
                                            else
                                                pageMenuTarget = "";

                                            if (!pageMenu.Overview)
                                                discreteContainer.AppendFormat("<li><a class='GridNormal' href='{0}' {1}>{2}</a>&nbsp;--&nbsp;{3}</li>", CommonHelper.HtmlEscape(pageMenu.Url), pageMenuTarget, CommonHelper.HtmlEscape(pageMenu.Title), CommonHelper.HtmlEscape(pageMenu.Description));
                                        }
                                    string renderedDiscrete = discreteContainer.ToString();
                                    if (renderedDiscrete.Trim().Length > 0)
                                    {
                                        renderedContainer.Append("<ul class='SiteMapPageMenu'>");
                                        renderedContainer.Append(renderedDiscrete);
                                        renderedContainer.Append("</ul>");
                                    }
                                }
                            }

                            renderedContainer.Append("<br/>");
                        }
                    }
                }
            }

            // Closes the cell, row and table opened before the branch, whichever order was used.
            renderedContainer.Append("</td>\n");
            renderedContainer.Append("</tr>\n");
            renderedContainer.Append("</table>\n");

            return renderedContainer.ToString();
        }

        #endregion
    }
}
