/*
 * Builds the admin menu tree of main menus, sub menus and page menus from the XML file in
 * mXmlMenuFile, after expanding data-bound nodes into one copy per database row. AdminMenuBuild
 * first hands the loaded document to DataBoundXmlResolve, which uses DataBoundXmlNodeResolve,
 * ParameterBoundAttributeValueResolve and AttributeValueBind to replace each node carrying a
 * datasource with row-bound clones. It then walks three node levels, resolving "[group, name]"
 * resource references, composing URLs and registering save-option URLs through SaveOptionUrlBuild.
 * While walking, it records the active main, sub and page menus that match mActivePageMenuName.
 * The public lookups search mMainMenus, which the build appends to.
 */
using System;
using System.Collections;
using System.Data;
using System.Xml;
using System.Web;
using System.Text.RegularExpressions;

using PortalComponent.BL.DataAccess;

namespace PortalComponent.UI.Menu
{
    /// <summary>
    /// 功能描述:菜单对象
    /// </summary>
    public partial class Menu : PortalComponentBase
    {
        /// <summary>
        /// 功能描述:生成管理菜单
        /// </summary>
        private void AdminMenuBuild()
        {
            // Hold the node being built at each level; each is replaced for every XML node of its
            // level.
            PageMenu mPageMenu;
            SubMenu mSubMenu;
            MainMenu mMainMenu;

            XmlDocument doc = new XmlDocument();
            doc.Load(mXmlMenuFile);
            // Data-bound nodes are expanded before the walk, so the loops below only ever see
            // concrete menu nodes with row values already substituted.
            doc = DataBoundXmlResolve(doc);

            // The menu tree sits under the first child of the root element: its children are main
            // menus, their children sub menus, and theirs page menus; deeper nesting is not read.
            XmlNode xmlL0 = doc.DocumentElement.ChildNodes[0];

            // Working values shared by all three levels; each level reads every value its own
            // constructor takes before constructing, so values set for a parent are always
            // overwritten before a child uses them.
            bool system = false;
            bool admin = false;
            bool community = false;
            bool knowledge = false;
            bool thisIsLink = false;
            string name = "";
            string title = "";
            string description = "";

            string seoTitle = "";
            string seoDescription = "";
            string seoKeywords = "";

            bool overview = false;
            bool fastAccess = false;
            bool home = false;
            int rightIndent = 0;
            bool jQuery = false;
            bool logoHide = false;
            bool mainMenuHide = false;
            bool bannerHide = false;
            bool breadcrumbHide = false;
            bool pageMenuHide = false;
            bool pageBarHide = false;
            bool copyrightHide = false;

            bool newWindow = false;
            string userRole = "";
            bool hidden = false;
            bool hiddenInNavigationOnly = false;
            string url = "";

            string inActiveIcon = "";
            string activeIcon = "";

            string bannerMap = "";
            string bannerContentLayer = "";

            bool wizard = false;
            string previousTitle = "";
            string nextTitle = "";

            // Set when the active page is found anywhere under the current main menu; cleared
            // again for each main menu.
            bool mainMenuIsExists = false;

            foreach (XmlNode xmlL1 in xmlL0.ChildNodes)
            {
                mainMenuIsExists = false;

                // Each attribute is read by index and dereferenced with .Value without a check, so
                // every node at every level must carry all the attributes read here, even if
                // empty; a missing one throws a NullReferenceException.
                name = ((XmlAttribute)xmlL1.Attributes["name"]).Value.ToString();
                // Title and description may hold a "[group, name]" resource reference, which is
                // swapped for the resource string; plain text passes through unchanged.
                title = ResourceBoundAttributeValueResolve
                    (((XmlAttribute)xmlL1.Attributes["title"]).Value.ToString());
                description = ResourceBoundAttributeValueResolve
                    (((XmlAttribute)xmlL1.Attributes["description"]).Value.ToString());

                hidden = CommonHelper.ReplaceNullBool
                    (((XmlAttribute)xmlL1.Attributes["hidden"]).Value.ToString().Trim());
                hiddenInNavigationOnly = CommonHelper.ReplaceNullBool
                    (((XmlAttribute)xmlL1.Attributes["hiddeninnavigationonly"]).Value.ToString().Trim());

                url = ((XmlAttribute)xmlL1.Attributes["url"]).Value.ToString();

                newWindow = CommonHelper.ReplaceNullBool
                    (((XmlAttribute)xmlL1.Attributes["newwindow"]).Value.ToString().Trim());

                system = CommonHelper.ReplaceNullBool
                    (((XmlAttribute)xmlL1.Attributes["system"]).Value.ToString().Trim());
                admin = CommonHelper.ReplaceNullBool
                    (((XmlAttribute)xmlL1.Attributes["admin"]).Value.ToString().Trim());
                community = CommonHelper.ReplaceNullBool
                    (((XmlAttribute)xmlL1.Attributes["community"]).Value.ToString().Trim());
                knowledge = CommonHelper.ReplaceNullBool
                    (((XmlAttribute)xmlL1.Attributes["knowledge"]).Value.ToString().Trim());

                userRole = ((XmlAttribute)xmlL1.Attributes["userrole"]).Value.ToString();

                // Icons and banner settings come from options, not from the XML, chosen for the
                // current thread culture, so every main menu gets the same values; they are
                // recomputed for each main menu.
                inActiveIcon = CommonHelper.MultiCultureOptionValueGet(CommonHelper.GetRawOption
                    ("AdminInActiveMainMenuIconMap"), System.Threading.Thread.CurrentThread.CurrentCulture.Name);
                activeIcon = CommonHelper.MultiCultureOptionValueGet(CommonHelper.GetRawOption
                    ("AdminActiveMainMenuIconMap"), System.Threading.Thread.CurrentThread.CurrentCulture.Name);

                bannerMap = CommonHelper.MultiCultureOptionValueGet(CommonHelper.GetRawOption
                    ("AdminBannerMap"), System.Threading.Thread.CurrentThread.CurrentCulture.Name);
                bannerContentLayer = CommonHelper.MultiCultureOptionValueGet(CommonHelper.GetRawOption
                    ("AdminBannerContentLayer"), System.Threading.Thread.CurrentThread.CurrentCulture.Name);

                thisIsLink = CommonHelper.ReplaceNullBool
                    (((XmlAttribute)xmlL1.Attributes["thisislink"]).Value.ToString().Trim());

                mMainMenu = new MainMenu(mClientImagesLogicalPath,
                    system, admin, community, knowledge, inActiveIcon, activeIcon,
                    bannerMap, bannerContentLayer, newWindow,
                    userRole, url, thisIsLink,
                    name, title, description,
                    hidden, hiddenInNavigationOnly);
                // Directory, Item and Parent are set after construction rather than through the
                // constructor; Item and Parent go through ReplaceNullInt.
                mMainMenu.Directory = ((XmlAttribute)xmlL1.Attributes["directory"]).Value.ToString();
                mMainMenu.Item = CommonHelper.ReplaceNullInt
                    (((XmlAttribute)xmlL1.Attributes["item"]).Value.ToString());
                mMainMenu.Parent = CommonHelper.ReplaceNullInt
                    (((XmlAttribute)xmlL1.Attributes["parent"]).Value.ToString());

                if (xmlL1.HasChildNodes)
                {
                    foreach (XmlNode xmlL2 in xmlL1.ChildNodes)
                    {
                        string xmlL2LayoutTemplate = ((XmlAttribute)xmlL2.Attributes["layouttemplate"]).Value.ToString().Trim();
                        string layoutTemplate = CommonHelper.GetOption("LayoutTemplate").Trim();
                        // A non-empty "layouttemplate" holds comma-separated template names; when
                        // the LayoutTemplate option is not among them, the whole sub menu and its
                        // pages are skipped. Example: "Classic,Wide" with option "Wide" keeps it,
                        // with option "Dark" drops it, so it can never become active.
                        if (xmlL2LayoutTemplate.Trim().Length != 0)
                        {
                            if (xmlL2LayoutTemplate.Trim().Length > 0)
                            {
                                if (!CommonHelper.StringInArrayString(layoutTemplate, xmlL2LayoutTemplate.Split(',')))
                                {
                                    continue;
                                }
                            }
                        }

                        // Scoped to this sub menu; set when one of its pages is the active page.
                        bool subMenuIsExists = false;

                        name = ((XmlAttribute)xmlL2.Attributes["name"]).Value.ToString();
                        title = ResourceBoundAttributeValueResolve
                            (((XmlAttribute)xmlL2.Attributes["title"]).Value.ToString());
                        description = ResourceBoundAttributeValueResolve
                            (((XmlAttribute)xmlL2.Attributes["description"]).Value.ToString());

                        hidden = CommonHelper.ReplaceNullBool
                            (((XmlAttribute)xmlL2.Attributes["hidden"]).Value.ToString().Trim());
                        hiddenInNavigationOnly = CommonHelper.ReplaceNullBool
                            (((XmlAttribute)xmlL2.Attributes["hiddeninnavigationonly"]).Value.ToString().Trim());

                        url = ((XmlAttribute)xmlL2.Attributes["url"]).Value.ToString();

                        newWindow = CommonHelper.ReplaceNullBool
                            (((XmlAttribute)xmlL2.Attributes["newwindow"]).Value.ToString().Trim());

                        userRole = ((XmlAttribute)xmlL2.Attributes["userrole"]).Value.ToString();

                        thisIsLink = CommonHelper.ReplaceNullBool
                            (((XmlAttribute)xmlL2.Attributes["thisislink"]).Value.ToString().Trim());

                        overview = CommonHelper.ReplaceNullBool
                            (((XmlAttribute)xmlL2.Attributes["overview"]).Value.ToString().Trim());

                        // Wizard button titles are taken as written and are not passed through
                        // resource resolution, unlike title and description.
                        wizard = CommonHelper.ReplaceNullBool
                            (((XmlAttribute)xmlL2.Attributes["wizard"]).Value.ToString().Trim());
                        previousTitle = ((XmlAttribute)xmlL2.Attributes["wizardprevioustitle"]).Value.ToString();
                        nextTitle = ((XmlAttribute)xmlL2.Attributes["wizardnexttitle"]).Value.ToString();

                        mSubMenu = new SubMenu(newWindow, userRole,
                            url, thisIsLink, name, title, description,
                            hidden, hiddenInNavigationOnly, overview,
                            wizard, previousTitle, nextTitle);
                        mSubMenu.Directory = ((XmlAttribute)xmlL2.Attributes["directory"]).Value.ToString();
                        mSubMenu.Item = CommonHelper.ReplaceNullInt
                            (((XmlAttribute)xmlL2.Attributes["item"]).Value.ToString());
                        mSubMenu.Parent = CommonHelper.ReplaceNullInt
                            (((XmlAttribute)xmlL2.Attributes["parent"]).Value.ToString());

                        if (xmlL2.HasChildNodes)
                        {
                            foreach (XmlNode xmlL3 in xmlL2.ChildNodes)
                            {
                                // Scoped to a single page node.
                                bool pageMenuIsExists = false;

                                name = ((XmlAttribute)xmlL3.Attributes["name"]).Value.ToString();
                                title = ResourceBoundAttributeValueResolve
                                    (((XmlAttribute)xmlL3.Attributes["title"]).Value.ToString());
                                description = ResourceBoundAttributeValueResolve
                                    (((XmlAttribute)xmlL3.Attributes["description"]).Value.ToString());

                                hidden = CommonHelper.ReplaceNullBool
                                    (((XmlAttribute)xmlL3.Attributes["hidden"]).Value.ToString().Trim());
                                hiddenInNavigationOnly = CommonHelper.ReplaceNullBool
                                    (((XmlAttribute)xmlL3.Attributes["hiddeninnavigationonly"]).Value.ToString().Trim());

                                // Layout switches are read only at page level and are handed to
                                // the PageMenu constructor.
                                rightIndent = CommonHelper.ReplaceNullInt
                                    (((XmlAttribute)xmlL3.Attributes["rightindent"]).Value.ToString().Trim());
                                jQuery = CommonHelper.ReplaceNullBool
                                    (((XmlAttribute)xmlL3.Attributes["jquery"]).Value.ToString().Trim());
                                logoHide = CommonHelper.ReplaceNullBool
                                    (((XmlAttribute)xmlL3.Attributes["logohide"]).Value.ToString().Trim());
                                mainMenuHide = CommonHelper.ReplaceNullBool
                                    (((XmlAttribute)xmlL3.Attributes["mainmenuhide"]).Value.ToString().Trim());
                                bannerHide = CommonHelper.ReplaceNullBool
                                    (((XmlAttribute)xmlL3.Attributes["bannerhide"]).Value.ToString().Trim());
                                breadcrumbHide = CommonHelper.ReplaceNullBool
                                    (((XmlAttribute)xmlL3.Attributes["breadcrumbhide"]).Value.ToString().Trim());
                                pageMenuHide = CommonHelper.ReplaceNullBool
                                    (((XmlAttribute)xmlL3.Attributes["pagemenuhide"]).Value.ToString().Trim());
                                pageBarHide = CommonHelper.ReplaceNullBool
                                    (((XmlAttribute)xmlL3.Attributes["pagebarhide"]).Value.ToString().Trim());
                                copyrightHide = CommonHelper.ReplaceNullBool
                                    (((XmlAttribute)xmlL3.Attributes["copyrighthide"]).Value.ToString().Trim());

                                url = ((XmlAttribute)xmlL3.Attributes["url"]).Value.ToString();

                                // SEO texts are used as written, with no resource or parameter
                                // resolution.
                                seoTitle = ((XmlAttribute)xmlL3.Attributes["seotitle"]).Value.ToString();
                                seoDescription = ((XmlAttribute)xmlL3.Attributes["seodescription"]).Value.ToString();
                                seoKeywords = ((XmlAttribute)xmlL3.Attributes["seokeywords"]).Value.ToString();

                                newWindow = CommonHelper.ReplaceNullBool
                                    (((XmlAttribute)xmlL3.Attributes["newwindow"]).Value.ToString().Trim());

                                userRole = ((XmlAttribute)xmlL3.Attributes["userrole"]).Value.ToString();

                                overview = CommonHelper.ReplaceNullBool
                                    (((XmlAttribute)xmlL3.Attributes["overview"]).Value.ToString().Trim());
                                fastAccess = CommonHelper.ReplaceNullBool
                                    (((XmlAttribute)xmlL3.Attributes["fastaccess"]).Value.ToString().Trim());
                                home = CommonHelper.ReplaceNullBool
                                    (((XmlAttribute)xmlL3.Attributes["home"]).Value.ToString().Trim());

                                thisIsLink = CommonHelper.ReplaceNullBool
                                    (((XmlAttribute)xmlL3.Attributes["thisislink"]).Value.ToString().Trim());

                                // Pages with thisislink set keep their url exactly as written.
                                // Otherwise a url containing any of the listed schemes anywhere
                                // (the match is not anchored) is kept; any other url becomes
                                // BaseUrl plus url, gets the page name attached as menu context,
                                // and ends with "#UiBookmark".
                                if (!thisIsLink)
                                {
                                    if (System.Text.RegularExpressions.Regex.IsMatch(url.Trim().ToLower(),
                                        @"(?:http://)|(?:https://)|(?:ftp://)|(?:ftps://)|(?:news://)|(?:nntp://)|(?:irc://)|(?:gopher://)|(?:feed://)|(?:mailto://)|(?:telnet://)"))
                                    {
                                        url = url;
                                    }
                                    else
                                    {
                                        url = CommonHelper.AttachMenuContext2Url
                                            (string.Format("{0}{1}", BaseUrl, url), name
                                            ) + "#UiBookmark";
                                        // Only urls composed here reach SaveOptionUrlBuild;
                                        // absolute and link urls are never registered. Because
                                        // "#UiBookmark" is already appended, SaveOptionUrlBuild
                                        // always finds a fragment to replace.
                                        SaveOptionUrlBuild(url);
                                    }
                                }

                                // For a user with UserAdminEditor 1 but not UserAdmin 1, the
                                // composed url of the first page whose userrole is "admineditor"
                                // (trimmed, case-insensitive) is kept as the sub menu's landing
                                // url; later matches leave it unchanged.
                                if (UserAdminEditor == 1 && UserAdmin != 1
                                    && userRole.Trim().ToLower() == "AdminEditor".Trim().ToLower()
                                    && mSubMenu.FirstVisiblePageMenuName.Length == 0)
                                {
                                    mSubMenu.FirstVisiblePageMenuName = url;
                                }
                                // Same for the main menu, but only when the enclosing sub menu's
                                // own userrole is also "admineditor"; the first such page across
                                // all its sub menus, in document order, wins.
                                if (UserAdminEditor == 1 && UserAdmin != 1
                                    && userRole.Trim().ToLower() == "AdminEditor".Trim().ToLower()
                                    && ((XmlAttribute)xmlL2.Attributes["userrole"]).Value.ToString().Trim().ToLower() == "AdminEditor".Trim().ToLower()
                                    && mMainMenu.FirstVisiblePageMenuName.Length == 0)
                                {
                                    mMainMenu.FirstVisiblePageMenuName = url;
                                }

                                mPageMenu = new PageMenu(seoTitle, seoDescription, seoKeywords,
                                    overview, fastAccess, home, rightIndent, jQuery,
                                    logoHide, mainMenuHide, bannerHide, breadcrumbHide,
                                    pageMenuHide, pageBarHide, copyrightHide,
                                    newWindow, userRole, url, thisIsLink, name, title, description,
                                    hidden, hiddenInNavigationOnly);
                                mPageMenu.Directory = ((XmlAttribute)xmlL3.Attributes["directory"]).Value.ToString();
                                mPageMenu.Item = CommonHelper.ReplaceNullInt
                                    (((XmlAttribute)xmlL3.Attributes["item"]).Value.ToString());
                                mPageMenu.Parent = CommonHelper.ReplaceNullInt
                                    (((XmlAttribute)xmlL3.Attributes["parent"]).Value.ToString());

                                // Pages are added whether hidden or not; hiding is left to the
                                // stored flags.
                                mSubMenu.PageMenus.Add(mPageMenu);
                                // A home page marks its sub menu as Home, which in turn marks the
                                // main menu as Home further down.
                                if (mPageMenu.Home)
                                {
                                    mSubMenu.Home = true;
                                }

                                // Names are compared trimmed and case-insensitively. A match flags
                                // the page, its sub menu and its main menu as active; if several
                                // pages share the name, the last one in document order ends up
                                // active at every level.
                                if (mPageMenu.Name.Trim().ToLower() == mActivePageMenuName.Trim().ToLower())
                                {
                                    pageMenuIsExists = true;
                                    subMenuIsExists = true;
                                    mainMenuIsExists = true;
                                }

                                if (pageMenuIsExists)
                                {
                                    ActivePageMenu = mPageMenu;
                                }
                            }
                        }

                        // A sub menu url is rewritten only when it has pages and is not a link.
                        // Absolute urls stay; an admin editor with a recorded landing url goes
                        // there; otherwise BaseUrl plus its url gets the first page's name as
                        // context. Example: url "Admin/Users.aspx" with first page "UserList"
                        // gives the context url for "UserList" plus "#UiBookmark". A sub menu
                        // without pages keeps its raw url.
                        if (mSubMenu.PageMenus.Count > 0 && !mSubMenu.ThisIsLink)
                        {
                            if (System.Text.RegularExpressions.Regex.IsMatch(mSubMenu.Url.Trim().ToLower(),
                                @"(?:http://)|(?:https://)|(?:ftp://)|(?:ftps://)|(?:news://)|(?:nntp://)|(?:irc://)|(?:gopher://)|(?:feed://)|(?:mailto://)|(?:telnet://)"))
                            {
                                mSubMenu.Url = mSubMenu.Url;
                            }
                            else if (UserAdminEditor == 1 && UserAdmin != 1 && mSubMenu.FirstVisiblePageMenuName.Trim().Length > 0)
                            {
                                mSubMenu.Url = mSubMenu.FirstVisiblePageMenuName;
                            }
                            else
                            {
                                mSubMenu.Url = CommonHelper.AttachMenuContext2Url
                                    (string.Format("{0}{1}", BaseUrl, mSubMenu.Url), mSubMenu.PageMenus[0].Name
                                    ) + "#UiBookmark";
                            }
                        }

                        // The sub menu is added even when every page was read and none is visible;
                        // only the layout-template check removes sub menus.
                        mMainMenu.SubMenus.Add(mSubMenu);
                        if (mSubMenu.Home)
                        {
                            mMainMenu.Home = true;
                        }

                        if (subMenuIsExists)
                        {
                            ActiveSubMenu = mSubMenu;
                        }
                    }
                }

                // Same rule as for sub menus, but it requires that the first sub menu has pages
                // and uses the first page of the first sub menu as context; if only later sub
                // menus have pages, the raw url is kept.
                if (mMainMenu.SubMenus.Count > 0 && mMainMenu.SubMenus[0].PageMenus.Count > 0 && !mMainMenu.ThisIsLink)
                {
                    if (System.Text.RegularExpressions.Regex.IsMatch(mMainMenu.Url.Trim().ToLower(),
                        @"(?:http://)|(?:https://)|(?:ftp://)|(?:ftps://)|(?:news://)|(?:nntp://)|(?:irc://)|(?:gopher://)|(?:feed://)|(?:mailto://)|(?:telnet://)"))
                    {
                        mMainMenu.Url = mMainMenu.Url;
                    }
                    else if (UserAdminEditor == 1 && UserAdmin != 1 && mMainMenu.FirstVisiblePageMenuName.Trim().Length > 0)
                    {
                        mMainMenu.Url = mMainMenu.FirstVisiblePageMenuName;
                    }
                    else
                    {
                        mMainMenu.Url = CommonHelper.AttachMenuContext2Url
                            (string.Format("{0}{1}", BaseUrl, mMainMenu.Url), mMainMenu.SubMenus[0].PageMenus[0].Name
                            ) + "#UiBookmark";
                    }
                }

                mMainMenus.Add(mMainMenu);
                if (mainMenuIsExists)
                {
                    ActiveMainMenu = mMainMenu;
                }
            }

            // Without an active page name, the first main menu flagged as system becomes active
            // together with its first sub menu and first page, and mActivePageMenuName takes that
            // page's name for later callers. This branch assumes that main menu holds at least one
            // sub menu with at least one page. With no system menu, nothing is made active and the
            // name stays empty.
            if (mActivePageMenuName.Trim().Length == 0)
            {
                foreach (MainMenu aMainMenu in mMainMenus)
                {
                    if (aMainMenu.IsSystemMenu)
                    {
                        ActiveMainMenu = aMainMenu;
                        ActiveSubMenu = ActiveMainMenu.SubMenus[0];
                        ActivePageMenu = ActiveSubMenu.PageMenus[0];
                        mActivePageMenuName = ActivePageMenu.Name;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// 功能描述:保存选项网址构造
        /// </summary>
        private void SaveOptionUrlBuild(string pSaveOptionUrl)
        {
            // Only urls containing "admin/option/saveoption.aspx" anywhere, in any case, are
            // registered.
            if (pSaveOptionUrl.Trim().ToLower().IndexOf("admin/option/saveoption.aspx") != -1)
            {
                // The category is the text after "&Cat=" (any case) up to the next "&" or "#"; it
                // must follow "&", so a "Cat" that opens the query string after "?" is not picked
                // up.
                string cat = Regex.Match(pSaveOptionUrl, @"(?<=&Cat\=)[^&#]+", RegexOptions.IgnoreCase).Value;
                // Every OptionCat entry whose value equals the category, trimmed and
                // case-insensitive, gets its own url keyed by the entry's key, so several keys can
                // share one category.
                foreach (DictionaryEntry aEntry in GlobalObject.OptionCat)
                {
                    string key = (string)aEntry.Key;
                    string value = (string)aEntry.Value;

                    if (cat.Trim().ToLower() == value.Trim().ToLower())
                    {
                        string saveOptionUrl = pSaveOptionUrl;
                        // The trailing fragment is replaced by the key, or added if absent.
                        // Example: ".../SaveOption.aspx?a=1&Cat=Mail...#UiBookmark" with key
                        // "MailSetup" becomes "...#MailSetup", and then ActiveOption=MailSetup is
                        // attached as a query value.
                        if (Regex.IsMatch(pSaveOptionUrl, @"#[^#]+$", RegexOptions.IgnoreCase))
                        {
                            saveOptionUrl = Regex.Replace(pSaveOptionUrl, @"(?<=#)[^#]+$", key, RegexOptions.IgnoreCase);
                        }
                        else
                        {
                            saveOptionUrl = string.Format("{0}#{1}", pSaveOptionUrl, key);
                        }

                        saveOptionUrl = CommonHelper.AttachQueryString2Url(saveOptionUrl, "ActiveOption", key);

                        // Assigning by key overwrites any url stored earlier for that key, so the
                        // last registered page wins.
                        GlobalObject.SaveOptionUrl[key] = saveOptionUrl;
                    }
                }
            }
        }

        /// <summary>
        /// 功能描述:解决资源绑定特性值
        /// </summary>
        private string ResourceBoundAttributeValueResolve(string pAttributeValue)
        {
            // A value holding "[group, name]" anywhere is replaced as a whole by that resource
            // string, so text around the brackets is dropped and only the first reference is used.
            string attributeValue = "";

            //要绑定到的资源内容匹配正则表达式
            Regex regex = new Regex(@"\[\s*[^\,]+\s*\,\s*[^\]]+\s*\]");
            if (regex.IsMatch(pAttributeValue))
            {
                //绑定到的资源的类别，它在资源内容两边被加入方括弧，并且其字符串的起始位置为左方括弧的左面的字符，并且被逗号分割
                Regex regex2 = new Regex(@"(?<=\[\s*)[^\,]+(?=\s*\,*\s*[^\]]*\s*\])");
                // Whitespace next to the brackets and comma is not stripped from the parts:
                // "[Menu, AdminTitle]" yields group "Menu" and name " AdminTitle", which reach
                // GetResourceString as they are.
                string resourceGroup = regex2.Match(pAttributeValue).Value;

                //绑定到的资源的名称，它在资源内容两边被加入方括弧，并且其字符串的终止位置为右方括弧的右面的字符，并且被逗号分割
                Regex regex3 = new Regex(@"(?<=\[\s*[^\,]+\s*\,\s*)[^\]]+(?=\s*\])");
                string resourceName = regex3.Match(pAttributeValue).Value;

                attributeValue = CommonHelper.GetResourceString(resourceGroup, resourceName);
            }
            else
            {
                attributeValue = pAttributeValue;
            }

            return attributeValue;
        }

        /// <summary>
        /// 功能描述:解决参数绑定特性值
        /// </summary>
        private string ParameterBoundAttributeValueResolve(string pAttributeValue)
        {
            // Every "{%UserName%}" token, case-insensitive and with optional spaces such as "{ %
            // username % }", is replaced by the current UserName; other text is left as is.
            string attributeValue = "";

            //要绑定到的参数内容匹配正则表达式
            Regex regex = new Regex(@"\{\s*\%\s*UserName\s*\%\s*\}", RegexOptions.IgnoreCase);
            if (regex.IsMatch(pAttributeValue))
            {
                attributeValue = regex.Replace(pAttributeValue, UserName);
            }
            else
            {
                attributeValue = pAttributeValue;
            }

            return attributeValue;
        }

        /// <summary>
        /// 功能描述:解决数据绑定XML
        /// </summary>
        private XmlDocument DataBoundXmlResolve(XmlDocument pOriginalXmlDocument)
        {
            string dataSource = "";
            // Uses the same tree root as AdminMenuBuild and searches depth-first, so a main menu
            // is checked before its own sub menus.
            XmlNode xmlL0 = pOriginalXmlDocument.DocumentElement.ChildNodes[0];

            foreach (XmlNode xmlL1 in xmlL0.ChildNodes)
            {
                // Each node at all three levels must carry a datasource attribute, even if empty,
                // because it is read without a check.
                dataSource = ((XmlAttribute)xmlL1.Attributes["datasource"]).Value.ToString().Trim();
                if (dataSource.Trim().Length > 0)
                {
                    // The row clones go in before the original node, in row order, and the
                    // original is removed. Since that changes the collection being enumerated, the
                    // search restarts from the top through recursion, once for each data-bound
                    // node found.
                    ArrayList arrayList = DataBoundXmlNodeResolve(xmlL1);
                    foreach (XmlNode xmlNodeTemp in arrayList)
                    {
                        xmlL0.InsertBefore(xmlNodeTemp, xmlL1);
                    }
                    xmlL0.RemoveChild(xmlL1);
                    // Recursion ends because the original's datasource is blanked before cloning,
                    // so clones are never expanded again. Their children keep their own datasource
                    // and are expanded per clone in later passes.
                    return DataBoundXmlResolve(pOriginalXmlDocument);
                }

                if (xmlL1.HasChildNodes)
                {
                    foreach (XmlNode xmlL2 in xmlL1.ChildNodes)
                    {
                        dataSource = ((XmlAttribute)xmlL2.Attributes["datasource"]).Value.ToString().Trim();
                        if (dataSource.Trim().Length > 0)
                        {
                            ArrayList arrayList = DataBoundXmlNodeResolve(xmlL2);
                            foreach (XmlNode xmlNodeTemp in arrayList)
                            {
                                xmlL1.InsertBefore(xmlNodeTemp, xmlL2);
                            }
                            xmlL1.RemoveChild(xmlL2);
                            return DataBoundXmlResolve(pOriginalXmlDocument);
                        }

                        if (xmlL2.HasChildNodes)
                        {
                            foreach (XmlNode xmlL3 in xmlL2.ChildNodes)
                            {
                                dataSource = ((XmlAttribute)xmlL3.Attributes["datasource"]).Value.ToString().Trim();
                                if (dataSource.Trim().Length > 0)
                                {
                                    ArrayList arrayList = DataBoundXmlNodeResolve(xmlL3);
                                    foreach (XmlNode xmlNodeTemp in arrayList)
                                    {
                                        xmlL2.InsertBefore(xmlNodeTemp, xmlL3);
                                    }
                                    xmlL2.RemoveChild(xmlL3);
                                    return DataBoundXmlResolve(pOriginalXmlDocument);
                                }
                            }
                        }
                    }
                }
            }

            // The same document instance that was passed in is returned, changed in place.
            return pOriginalXmlDocument;
        }

        private ArrayList DataBoundXmlNodeResolve(XmlNode pInputXmlNode)
        {
            ArrayList arrayList = new ArrayList();

            // The four binding attributes are read and then blanked on the input node before it is
            // cloned, so every clone carries an empty datasource and is skipped by later passes of
            // DataBoundXmlResolve.
            string dataSource = ((XmlAttribute)pInputXmlNode.Attributes["datasource"]).Value.ToString().Trim();
            string parameter = ParameterBoundAttributeValueResolve(
                ((XmlAttribute)pInputXmlNode.Attributes["parameter"]).Value.ToString().Trim());
            string relation = ((XmlAttribute)pInputXmlNode.Attributes["relation"]).Value.ToString().Trim();
            string orderby = ((XmlAttribute)pInputXmlNode.Attributes["orderby"]).Value.ToString().Trim();

            ((XmlAttribute)pInputXmlNode.Attributes["datasource"]).Value = "";
            ((XmlAttribute)pInputXmlNode.Attributes["parameter"]).Value = "";
            ((XmlAttribute)pInputXmlNode.Attributes["relation"]).Value = "";
            ((XmlAttribute)pInputXmlNode.Attributes["orderby"]).Value = "";

            // The query runs on the built-in connection string with the node's datasource,
            // user-substituted parameter, relation and orderby values, and its result is used as a
            // DataTable.
            ExecuteTable executeTable = new ExecuteTable(CommonHelper.BuiltInConnectionString, dataSource, parameter, relation, orderby);
            DataTable dataTable = (DataTable)executeTable.Execute(ExecuteTableReturnObjectTypeEnum.DataTable);

            // First pass only decides whether any row belongs to the current thread culture. A
            // missing Culture column makes the read throw, which is swallowed, leaving the culture
            // empty.
            bool existsCulture = false;
            foreach (DataRow dataRow in dataTable.Rows)
            {
                string culture = "";
                try
                {
                    culture = CommonHelper.ReplaceNullString(dataRow["Culture"].ToString());
                }
                catch
                {
                }

                if (culture.Trim().ToLower() == System.Threading.Thread.CurrentThread.CurrentCulture.Name.Trim().ToLower())
                {
                    existsCulture = true;
                    break;
                }
            }

            // If some row matches the current culture, only those rows yield clones; otherwise
            // only rows with CultureDefault 1 do. Example: under "zh-CN" with rows zh-CN and en-US
            // (default), only the zh-CN row is kept; under "fr-FR" only the en-US row is.
            foreach (DataRow dataRow in dataTable.Rows)
            {
                string culture = "";
                int cultureDefault = 0;
                try
                {
                    culture = CommonHelper.ReplaceNullString(dataRow["Culture"].ToString());
                    // CultureDefault is read after Culture inside the same try, so when Culture is
                    // missing it is never read and stays 0.
                    cultureDefault = CommonHelper.ReplaceNullInt(dataRow["CultureDefault"].ToString());
                }
                catch
                {
                }

                if (existsCulture)
                {
                    if (culture.Trim().ToLower() == System.Threading.Thread.CurrentThread.CurrentCulture.Name.Trim().ToLower())
                    {
                        // Clone on an XmlNode copies the whole subtree, so each row gets its own
                        // copy of the node and its children to bind.
                        XmlNode xmlTemp = pInputXmlNode.Clone();
                        xmlTemp = AttributeValueBind(dataRow, xmlTemp);
                        arrayList.Add(xmlTemp);
                    }
                }
                else
                {
                    if (cultureDefault == 1)
                    {
                        XmlNode xmlTemp = pInputXmlNode.Clone();
                        xmlTemp = AttributeValueBind(dataRow, xmlTemp);
                        arrayList.Add(xmlTemp);
                    }
                }
            }

            return arrayList;
        }

        private XmlNode AttributeValueBind(DataRow pDataRow, XmlNode pXmlNode)
        {
            string dataTableName = pDataRow.Table.TableName;

            // Only placeholders named after this row's table, such as "{Category.Id}", are
            // matched; the table name is inserted into the pattern as written. Placeholders for
            // other tables stay for a later binding of a descendant node.
            Regex regex = new Regex(@"\{\s*" + dataTableName + @"\s*\.\s*[^\}]+\s*\}");
            // Takes the text after the first dot up to the closing brace as the column name; an
            // unknown column makes the DataRow indexer throw.
            Regex regex2 = new Regex(@"(?<=\{\s*[^\.]+\s*\.\s*)[^\}]+(?=\s*\})");

            foreach (XmlAttribute xmlAttribute in pXmlNode.Attributes)
            {
                string xmlAttributeValue = xmlAttribute.Value;

                MatchCollection matchCollection = regex.Matches(xmlAttributeValue);
                foreach (Match match in matchCollection)
                {
                    string placeholder = match.Value;
                    //在占位符中的变量名则为数据表中的一个字段名
                    string columnName = regex2.Match(placeholder).Value;
                    // Attribute values get the raw column text, since XmlAttribute escapes values
                    // itself when written. Example: name="Cat_{Category.Id}" with Id 7 becomes
                    // "Cat_7".
                    xmlAttribute.Value = xmlAttribute.Value.Replace
                        (placeholder, pDataRow[columnName].ToString());
                }
            }

            // Descendants are bound by string replacement on the serialized inner XML, so values
            // are escaped with XmlEscape before insertion. A nested data-bound child's parameter
            // such as "{Category.Id}" is filled here per clone before that child is expanded.
            string xmlInnerXml = pXmlNode.InnerXml;
            MatchCollection matchCollection2 = regex.Matches(xmlInnerXml);
            foreach (Match match in matchCollection2)
            {
                string placeholder = match.Value;
                //在占位符中的变量名则为数据表中的一个字段名
                string columnName = regex2.Match(placeholder).Value;
                xmlInnerXml = xmlInnerXml.Replace
                    (placeholder, CommonHelper.XmlEscape(pDataRow[columnName].ToString()));
            }
            // Assigning InnerXml reparses the text and replaces all child nodes of the clone.
            pXmlNode.InnerXml = xmlInnerXml;

            return pXmlNode;
        }

        /// <summary>
        /// 功能描述:判断在数据集中的名称为 pDataTableName 的数据表是否存在
        /// </summary>
        private bool DataTableExistsInDataSet(DataSet pDataSet, string pDataTableName)
        {
            // Table names are compared exactly, with case and whitespace significant.
            bool dataTableExists = false;
            foreach (DataTable dataTableTemp in pDataSet.Tables)
            {
                if (dataTableTemp.TableName == pDataTableName)
                {
                    dataTableExists = true;
                    break;
                }
            }
            return dataTableExists;
        }

        /// <summary>
        /// 功能描述:系统主菜单是否存在
        /// </summary>
        public bool SystemMenuExists()
        {
            // True when any main menu is flagged as system, the same condition the fallback in
            // AdminMenuBuild searches for.
            bool systemMenuExists = false;
            foreach (MainMenu aMainMenu in mMainMenus)
            {
                if (aMainMenu.IsSystemMenu)
                {
                    systemMenuExists = true;
                    break;
                }
            }
            return systemMenuExists;
        }

        /// <summary>
        /// 功能描述:是否为后台菜单
        /// </summary>
        public bool IsAdminMenu(string pMainMenuName)
        {
            // The name is matched trimmed and case-insensitively; when several main menus share
            // it, the result is true if any of them is an admin menu.
            bool isAdminMenu = false;
            foreach (MainMenu aMainMenu in mMainMenus)
            {
                if (aMainMenu.Name.Trim().ToLower() == pMainMenuName.Trim().ToLower() && aMainMenu.IsAdminMenu)
                {
                    isAdminMenu = true;
                    break;
                }
            }
            return isAdminMenu;
        }

        /// <summary>
        /// 功能描述:后台菜单名称
        /// </summary>
        public string AdminMenuName()
        {
            // Returns the name of the first admin main menu in build order, or an empty string
            // when none exists.
            string adminMenuName = "";
            foreach (MainMenu aMainMenu in mMainMenus)
            {
                if (aMainMenu.IsAdminMenu)
                {
                    adminMenuName = aMainMenu.Name;
                    break;
                }
            }
            return adminMenuName;
        }

        /// <summary>
        /// 功能描述:获取页面菜单
        /// </summary>
        public PageMenu GetPageMenu(string pName)
        {
            // Searches every main and sub menu, hidden entries included, and stops at the first
            // page whose name matches trimmed and case-insensitively. With no match, a new default
            // PageMenu is returned instead of null, so callers cannot use null to detect a miss.
            PageMenu result = new PageMenu();
            bool isExists = false;
            foreach (MainMenu aMainMenu in mMainMenus)
            {
                foreach (SubMenu aSubMenu in aMainMenu.SubMenus)
                {
                    foreach (PageMenu aPageMenu in aSubMenu.PageMenus)
                    {
                        if (aPageMenu.Name.Trim().ToLower() == pName.Trim().ToLower())
                        {
                            result = aPageMenu;
                            isExists = true;
                            break;
                        }
                    }
                    if (isExists)
                    {
                        break;
                    }
                }
                if (isExists)
                {
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// 功能描述:获取子菜单
        /// </summary>
        public SubMenu GetSubMenu(string pName)
        {
            // Same search one level up: the first sub menu matching by trimmed, case-insensitive
            // name, or a new default SubMenu when none matches.
            SubMenu result = new SubMenu();
            bool isExists = false;
            foreach (MainMenu aMainMenu in mMainMenus)
            {
                foreach (SubMenu aSubMenu in aMainMenu.SubMenus)
                {
                    if (aSubMenu.Name.Trim().ToLower() == pName.Trim().ToLower())
                    {
                        result = aSubMenu;
                        isExists = true;
                        break;
                    }
                }
                if (isExists)
                {
                    break;
                }
            }
            return result;
        }
    }
}
