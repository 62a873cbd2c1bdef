/*
 * Builds a three-level navigation tree of main menus, sub menus and page menus from
 * stored-procedure result sets, and records which nodes lie on the path to the requested page.
 * MenuBuild runs the category builders in an order set by the MainMenuAlign option. Each builder
 * appends its main menus to the shared MainMenus list, so the call order is also the display
 * order. While building, each builder compares every page name with ActivePageMenuName and
 * overwrites the Active fields on a match. The knowledge builder also sets the editor flags and
 * may pick a fallback active page. The user fields must be filled before MenuBuild runs.
 */
using System;
using System.Data;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Security;
using System.Threading;
using System.Security.Principal;
using PortalComponent.BL.DataAccess;

namespace PortalComponent.UI.Menu
    {
    public partial class Menu : PortalComponentBase
        {
        #region ●内部变量
        /// <summary>
        /// Filled by MenuBuild from MainMenu.DefaultBannerLayersBuild after the builders have run;
        /// it stays null until MenuBuild is called.
        /// </summary>
        public  BannerLayers DefaultBannerLayers = null;

        /// <summary>
        /// Sent as the User parameter to both stored procedures. When it is non-blank after
        /// trimming, the visitor counts as logged in for the per-row editor permission. The
        /// constructor does not assign it, so it must be set before MenuBuild.
        /// </summary>
        public  String       UserName  = "";
        public  String       Password  = "";
        public  String[]     UserRoles = null;
        /// <summary>
        /// Flag compared with 1. When it is 1, every knowledge and community node built here gets
        /// EditorPermission 1. It is the only user flag the community builder consults.
        /// </summary>
        public  int          UserAdmin = 0;

        /// <summary>
        /// MenuBuild calls AdminMenuBuild only when this equals 1, so it must be set before
        /// MenuBuild.
        /// </summary>
        public  int          UserAdminEditor = 0;
        /// <summary>
        /// Overwritten by KnowledgeMenuBuild from the first row of the
        /// UserChiefEditorUserColumnEditor table before any knowledge node is built. A value of 1
        /// grants EditorPermission on every knowledge node.
        /// </summary>
        public  int          UserChiefEditor = 0;
        /// <summary>
        /// Filled from the same row as UserChiefEditor; the permission checks in the builders here
        /// do not consult it.
        /// </summary>
        public  int          UserColumnEditor = 0;

        /// <summary>
        /// The Active fields start as empty objects, so callers get a non-null value when no page
        /// matches ActivePageMenuName. Each builder replaces them on a match, so a match in a later
        /// builder overwrites one from an earlier builder.
        /// </summary>
        public  PageMenu     ActivePageMenu = new PageMenu();
        public  SubMenu      ActiveSubMenu  = new SubMenu();
        public  MainMenu     ActiveMainMenu = new MainMenu();
        /// <summary>
        /// Set to the last knowledge main menu whose System column is true; it stays an empty
        /// MainMenu when no row is flagged.
        /// </summary>
        public  MainMenu     SystemEntryMainMenu = new MainMenu();

        public  String       SystemEntryMainMenuCommand = "";

        private String mXmlMenuFile = "";
        public  String XmlMenuFile
            {
            set { mXmlMenuFile = value; }
            get { return mXmlMenuFile; }
            }

        /// <summary>
        /// Name of the requested page. Every page menu name is compared with it, trimmed and
        /// case-insensitively. KnowledgeMenuBuild may replace a blank value with the first page of
        /// the system menu, and that new name then governs matching in any builder that runs after
        /// it.
        /// </summary>
        private String mActivePageMenuName = "";
        public  String ActivePageMenuName
            {
            set { mActivePageMenuName = value; }
            get { return mActivePageMenuName; }
            }
        /// <summary>
        /// Shared output list. Each builder appends its main menus in row order and nothing clears
        /// the list, so MenuBuild's call order decides which category comes first.
        /// </summary>
        private MainMenus        mMainMenus      = new MainMenus();
        public  MainMenus        MainMenus
            {
            set { mMainMenus = value; }
            get { return mMainMenus; }
            }
        /// <summary>
        /// Passed to every knowledge and community MainMenu constructor and to the default banner
        /// layer builder.
        /// </summary>
        private String mClientImagesLogicalPath = "";
        public  String ClientImagesLogicalPath
            {
            set { mClientImagesLogicalPath = value; }
            get { return mClientImagesLogicalPath; }
            }
        #endregion

        #region ●公共方法
        /// <summary>
        /// Only stores the arguments; no database call happens until MenuBuild.
        /// </summary>
        public Menu(String  pBaseUrl ,
                    String  pXmlMenuFile ,
                    String  pActivePageMenuName ,
                    String  pClientImagesLogicalPath)
            {
            BaseUrl = pBaseUrl;
            mXmlMenuFile = pXmlMenuFile;
            mActivePageMenuName = pActivePageMenuName;
            mClientImagesLogicalPath = pClientImagesLogicalPath;

            // A blank page name is replaced with the home page name for UserName. At this point
            // UserName still holds its initial empty string, because the constructor never assigns
            // it. If this lookup also returns blank, KnowledgeMenuBuild later falls back to the
            // system menu.
            if (mActivePageMenuName.Trim().Length == 0)
                mActivePageMenuName = UIHelper.GetHomePageMenuName(UserName);
            }
        /// <summary>
        /// Entry point that fills MainMenus, the Active fields and DefaultBannerLayers. Call it
        /// once per instance: the builders append to MainMenus without clearing it, so a second
        /// call would add every main menu again.
        /// </summary>
        public void MenuBuild()
            {
            // An option value of "1" (after trimming and lower-casing) puts knowledge menus first
            // and admin menus last; any other value reverses the order to admin, community,
            // knowledge. The order also matters for the active-page fallback in
            // KnowledgeMenuBuild. In this branch the fallback runs before community pages are
            // compared, so they are matched against the fallback name. In the other branch they
            // are matched against the original name.
            if (CommonHelper.GetOption("MainMenuAlign").Trim().ToLower() == "1")
                {
                // 得到知识类目录菜单
                this.KnowledgeMenuBuild();

                // 得到论坛菜单
                this.CommunityMenuBuild();

                // 得到系统管理菜单
                if (UserAdminEditor == 1)
                    this.AdminMenuBuild(); 

                // 得到缺省的BannerLayers
                DefaultBannerLayers = MainMenu.DefaultBannerLayersBuild(mClientImagesLogicalPath);
                }
            else
                {
                // Same builders as the first branch in reverse order; admin menus are still built
                // only when UserAdminEditor is 1.
                if (UserAdminEditor == 1)
                    this.AdminMenuBuild();

                // 得到论坛菜单
                this.CommunityMenuBuild();

                // 得到知识类目录菜单
                this.KnowledgeMenuBuild();

                // 得到缺省的BannerLayers
                DefaultBannerLayers = MainMenu.DefaultBannerLayersBuild(mClientImagesLogicalPath);
                }
            }
        /// <summary>
        /// Builds one main menu per MainDirectory row, one sub menu per related SubDirectory row
        /// and one page menu per related PageDirectory row. Along the way it resolves URLs, editor
        /// permissions, the Home and Overview flags and the active path. Children are reached
        /// through DataRelations on the ID columns, so nesting follows MainDirectoryID and
        /// SubDirectoryID rather than row position. Afterwards, if no active page name is known, it
        /// activates the first page of the first system main menu.
        /// </summary>
        private void KnowledgeMenuBuild()
            {
            MainMenu   mainMenu = null;
            SubMenu    subMenu = null;
            PageMenu   pageMenu = null;

            // The inner block only scopes the parameter table and the result-name list; the
            // procedure object is used after it.
            ExecuteStoredProcedure aPortalComponentStoredProcedure = null;
            {
            PortalHashTable paramHashTable = new PortalHashTable();
            // Culture is the current thread's culture name, the same value later used to pick
            // multi-culture option values and to build content URLs.
            paramHashTable.Add("User", UserName);
            paramHashTable.Add("Culture", Thread.CurrentThread.CurrentCulture.Name.Trim());

            // These names are the keys used below to pull each result table from the returned
            // DataSet, so they must stay in step with those lookups.
            string[] resultTableList = { "MainDirectory", "SubDirectory", "PageDirectory", "UserChiefEditorUserColumnEditor" };

            aPortalComponentStoredProcedure = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "MenuMainDirectorySubDirectoryPageDirectory", paramHashTable, resultTableList);
            }

            // 得到知识目录相关的菜单
            DataSet ds = (DataSet)aPortalComponentStoredProcedure.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.DataSet);
            // The DataTableCollection name indexer returns null for an unknown name. Only the
            // editor table is checked for null, so the procedure must return all three directory
            // tables for the relation setup below to run.
            DataTable dtMainDirectory   = ds.Tables["MainDirectory"];
            DataTable dtSubDirectory    = ds.Tables["SubDirectory"];
            DataTable dtPageDirectory   = ds.Tables["PageDirectory"];
            DataTable dtUserChiefEditorUserColumnEditor = ds.Tables["UserChiefEditorUserColumnEditor"];
            // 确定当前用户是否是文章主编 和 专题主编 以便在菜单中显示出相应的链接
            if (dtUserChiefEditorUserColumnEditor != null && dtUserChiefEditorUserColumnEditor.Rows.Count > 0)
                {
                // Read before the loop because the permission checks below depend on
                // UserChiefEditor. Only the first row counts; when there is no row, both flags
                // keep their earlier values.
                this.UserChiefEditor = CommonHelper.ReplaceNullInt(dtUserChiefEditorUserColumnEditor.Rows[0]["UserChiefEditor"].ToString());
                this.UserColumnEditor = CommonHelper.ReplaceNullInt(dtUserChiefEditorUserColumnEditor.Rows[0]["UserColumnEditor"].ToString());
                }

            // The relations link MainDirectory.ID to SubDirectory.MainDirectoryID, and
            // SubDirectory.ID to PageDirectory.SubDirectoryID.
            DataColumn dcMainDirectoryID = dtMainDirectory.Columns["ID"] ;
            DataColumn dcMainDirectoryIDInSubDrectory = dtSubDirectory.Columns["MainDirectoryID"] ;
            DataColumn dcSubDirectoryID = dtSubDirectory.Columns["ID"] ;
            DataColumn dcSubDirectoryIDInPageDirectory = dtPageDirectory.Columns["SubDirectoryID"] ;
            // These use the default constraint option, so adding them puts a unique constraint on
            // each parent ID column and a foreign-key constraint on the child column. While the
            // DataSet enforces constraints, a duplicate parent ID or a child row whose parent ID
            // is absent makes the Add throw.
            DataRelation drMainDirectorySubDirectory = new DataRelation("DataRelationMainDirectorySubDirectory",dcMainDirectoryID,dcMainDirectoryIDInSubDrectory);
            DataRelation drSubDirectoryPageDirectory = new DataRelation("DataRelationSubDirectoryPageDirectory",dcSubDirectoryID,dcSubDirectoryIDInPageDirectory);
            // Registered here so that GetChildRows can walk them inside the loops below.
            dtMainDirectory.ChildRelations.Add(drMainDirectorySubDirectory);
            dtSubDirectory.ChildRelations.Add(drSubDirectoryPageDirectory);

            // MenuBuilder 构件使用的变量
            bool isSystemMenu = false;
            // Category flags passed to the MainMenu constructor. Every main row sets them again,
            // knowledge rows always as knowledge-only.
            bool isAdminMenu = false;
            bool isCommunityMenu = false;
            bool isKnowledgeMenu = false;

            // 以下为具体的 MainMenu, SubMenu, PageMenu 的有关参数
            string commandName = "";
            // These variables are shared by all three levels and overwritten at each level, so a
            // value holds only until the next level reads its own columns. commandCategory is set
            // per main row and passes unchanged to that row's sub and page menus.
            string commandTitle = "";
            string commandDescription = "";
            bool commandHidden = false;
            bool commandHiddenInNavigationOnly = false;
            string commandUrl = "";
            string commandSeoTitle = "";
            string commandSeoDescription = "";
            string commandSeoKeywords = "";
            bool commandNewWindow = false ;
            bool commandOverview = false;
            bool commandFastAccess = false;
            bool commandHome = false;

            bool commandIsLink = false;
			
            // Page-layout options. Only page rows set them, and each page row reads all of them
            // before its PageMenu is built.
            int pageRightIndent = 0;
            bool pageJQuery = false;
            bool pageLogoHide = false;
            bool pageMainMenuHide = false;
            bool pageBannerHide = false;
            bool pageBreadcrumbHide = false;
            bool pagePageMenuHide = false;
            bool pagePageBarHide = false;
            bool pageCopyrightHide = false;

            string commandCategory = "";
            string mainMenuInActiveIconMap = "";
            string mainMenuActiveIconMap = "";
            string mainMenuBannerMap = "";
            string mainMenuBannerContentLayer = "";

            // Each active flag is reset at the start of its own level's loop. All three are set
            // together when a page name matches, and each is read after that level's children are
            // done.
            bool pageMenuActive = false;
            bool subMenuActive = false;
            bool mainMenuActive = false;
            string editor = "";
            int editorPermission = 0;

            // Wizard settings come only from SubDirectory rows and go only to the SubMenu
            // constructor.
            bool wizard = false;
            string wizardPreviousTitle = "";
            string wizardNextTitle = "";

            // An empty main table produces no knowledge menus, but the fallback block after the
            // loop still runs.
            if (dtMainDirectory != null && dtMainDirectory.Rows.Count > 0)
                {
                foreach (DataRow dr in dtMainDirectory.Rows)
                    {
                    // Reset for each main row so an activation under a previous main menu does not
                    // carry over.
                    mainMenuActive = false ;
                    // 针对 MainMenu 的属性初始化
                    commandName = CommonHelper.ReplaceNullString(dr["Name"].ToString());
                    // Each column is read through ToString, so a DBNull arrives as an empty string
                    // at the ReplaceNull helpers; the boolean reads pass false as the fallback.
                    commandTitle = CommonHelper.ReplaceNullString(dr["Title"].ToString());
                    commandDescription = CommonHelper.ReplaceNullString(dr["Description"].ToString());
                    commandHidden = CommonHelper.ReplaceNullBool(dr["Hidden"].ToString(),false);
                    commandHiddenInNavigationOnly = CommonHelper.ReplaceNullBool(dr["HiddenInNavigationOnly"].ToString(), false);
                    commandUrl = CommonHelper.ReplaceNullString(dr["Url"].ToString());
                    commandNewWindow = CommonHelper.ReplaceNullBool(dr["NewWindow"].ToString(),false); 

                    // A true System column makes this main menu the system entry and the candidate
                    // for the active-page fallback.
                    isSystemMenu = CommonHelper.ReplaceNullBool(dr["System"].ToString(),false);
                    isAdminMenu = false;
                    isCommunityMenu = false;
                    isKnowledgeMenu = true;
                    // Knowledge menus are also built with the category "Community", and the same
                    // value flows to every sub and page menu of this row.
                    commandCategory = "Community";
                    // The icon and banner columns are resolved for the current thread culture
                    // through MultiCultureOptionValueGet.
                    mainMenuInActiveIconMap = CommonHelper.MultiCultureOptionValueGet(CommonHelper.ReplaceNullString(dr["InActiveMainMenuIconMap"].ToString()), Thread.CurrentThread.CurrentCulture.Name);
                    mainMenuActiveIconMap = CommonHelper.MultiCultureOptionValueGet(CommonHelper.ReplaceNullString(dr["ActiveMainMenuIconMap"].ToString()), Thread.CurrentThread.CurrentCulture.Name);
                    mainMenuBannerMap = CommonHelper.MultiCultureOptionValueGet(CommonHelper.ReplaceNullString(dr["BannerMap"].ToString()), Thread.CurrentThread.CurrentCulture.Name);
                    mainMenuBannerContentLayer = CommonHelper.MultiCultureOptionValueGet(CommonHelper.ReplaceNullString(dr["BannerContentLayer"].ToString()), Thread.CurrentThread.CurrentCulture.Name);

                    // ThisIsLink decides whether the URL resolution after the sub menu loop leaves
                    // this main menu's Url as stored.
                    commandIsLink = CommonHelper.ReplaceNullBool(dr["ThisIsLink"].ToString().Trim(), false);
                    mainMenu = new MainMenu(mClientImagesLogicalPath,
                                            isSystemMenu,
                                            isAdminMenu,
                                            isCommunityMenu,
                                            isKnowledgeMenu,

                                            mainMenuInActiveIconMap,
                                            mainMenuActiveIconMap,
                                            mainMenuBannerMap,
                                            mainMenuBannerContentLayer,

                                            commandNewWindow,
                                            commandCategory,
                                            commandUrl, 
                                            commandIsLink,
                                            commandName,
                                            commandTitle,
                                            commandDescription,
                                            commandHidden,
                                            commandHiddenInNavigationOnly
                                            );
                    // If several rows are flagged System, the last one wins.
                    if (isSystemMenu) 
                        SystemEntryMainMenu = mainMenu;

                    editor = CommonHelper.ReplaceNullString(dr["Editor"].ToString());
                    editorPermission = CommonHelper.ReplaceNullInt(dr["EditorPermission"].ToString());
                    // Permission rule used at all three levels: the user is an administrator, a
                    // chief editor, or a logged-in user (non-blank UserName) whose row has
                    // EditorPermission 1. An anonymous visitor never gets permission from the row
                    // flag alone.
                    if (this.UserAdmin == 1 || this.UserChiefEditor == 1 || (this.UserName.Trim().Length > 0 && editorPermission == 1))
                        mainMenu.EditorPermission = 1;

                    // Directory, Item and Parent tie each node back to its row. Main menus have
                    // Parent 0, sub menus take MainDirectoryID and page menus take SubDirectoryID.
                    mainMenu.Directory = CommonHelper.ReplaceNullString(dr["KnowledgeDirectory"].ToString());
                    mainMenu.Item = CommonHelper.ReplaceNullInt(dr["ID"].ToString());
                    mainMenu.Parent = 0;

                    // Children come back in the SubDirectory table's row order.
                    DataRow[] childRows = dr.GetChildRows(drMainDirectorySubDirectory);
                    if (childRows != null && childRows.Length > 0)
                        {
                        // 按照 Title 或者 ID 排序只须调整 SELECT 语句 即可改变
                        foreach (DataRow childRow in childRows)
                            {
                            // Reset for each sub row; only a matching page below sets it.
                            subMenuActive = false;
                            commandName = CommonHelper.ReplaceNullString(childRow["Name"].ToString());
                            commandTitle = CommonHelper.ReplaceNullString(childRow["Title"].ToString());
                            commandDescription = CommonHelper.ReplaceNullString(childRow["Description"].ToString());
                            commandHidden = CommonHelper.ReplaceNullBool(childRow["Hidden"].ToString(),false);
                            commandHiddenInNavigationOnly = CommonHelper.ReplaceNullBool(childRow["HiddenInNavigationOnly"].ToString(), false);
                            commandUrl = CommonHelper.ReplaceNullString(childRow["Url"].ToString());
                            commandNewWindow = CommonHelper.ReplaceNullBool(childRow["NewWindow"].ToString(),false); 

                            commandIsLink = CommonHelper.ReplaceNullBool(childRow["ThisIsLink"].ToString(), false);
                            // Overview marks the sub menu that becomes the main menu's
                            // OverviewSubMenu; if several sub menus have it, the last wins.
                            commandOverview = CommonHelper.ReplaceNullBool(childRow["Overview"].ToString().Trim(),false);

                            wizard = CommonHelper.ReplaceNullBool(childRow["Wizard"].ToString().Trim(), false);
                            wizardPreviousTitle = CommonHelper.ReplaceNullString(childRow["WizardPreviousTitle"].ToString());
                            wizardNextTitle = CommonHelper.ReplaceNullString(childRow["WizardNextTitle"].ToString());

                            subMenu = new SubMenu(commandNewWindow,
                                                  commandCategory,
                                                  commandUrl, 
                                                  commandIsLink,

                                                  commandName,
                                                  commandTitle,
                                                  commandDescription,
                                                  commandHidden,
                                                  commandHiddenInNavigationOnly,
                                                  commandOverview,
                                                  wizard, 
                                                  wizardPreviousTitle,
                                                  wizardNextTitle
                                                  );

                            editor = CommonHelper.ReplaceNullString(childRow["Editor"].ToString());
                            editorPermission = CommonHelper.ReplaceNullInt(childRow["EditorPermission"].ToString());
                            // Same rule as for the main menu, plus inheritance: when the parent
                            // main menu has permission, every sub menu under it gets it. Example:
                            // a logged-in user, main row flag 1 and sub row flag 0 gives the sub
                            // menu 1, and its pages inherit it in turn.
                            if (this.UserAdmin == 1 || this.UserChiefEditor == 1 || (this.UserName.Trim().Length > 0 && editorPermission == 1) || mainMenu.EditorPermission == 1)
                                subMenu.EditorPermission = 1;

                            subMenu.Directory = CommonHelper.ReplaceNullString(childRow["KnowledgeDirectory"].ToString());
                            subMenu.Item = CommonHelper.ReplaceNullInt(childRow["ID"].ToString());
                            subMenu.Parent = CommonHelper.ReplaceNullInt(childRow["MainDirectoryID"].ToString());

                            // Page rows of this sub row, in PageDirectory row order.
                            DataRow[] grandChildRows = childRow.GetChildRows(drSubDirectoryPageDirectory);
                            if (grandChildRows != null && grandChildRows.Length > 0)
                                {
                                // 按照 Title 或者 ID 排序只须调整 SELECT 语句 即可改变
                                foreach (DataRow grandChildRow in grandChildRows)
                                    {
                                    // Reset for each page so that only the matching page becomes
                                    // ActivePageMenu.
                                    pageMenuActive = false ;
                                    commandName = CommonHelper.ReplaceNullString(grandChildRow["Name"].ToString());
                                    commandTitle = CommonHelper.ReplaceNullString(grandChildRow["Title"].ToString());
                                    commandDescription = CommonHelper.ReplaceNullString(grandChildRow["Description"].ToString());
                                    commandHidden = CommonHelper.ReplaceNullBool(grandChildRow["Hidden"].ToString(),false);
                                    commandHiddenInNavigationOnly = CommonHelper.ReplaceNullBool(grandChildRow["HiddenInNavigationOnly"].ToString(), false);
                                    commandUrl = CommonHelper.ReplaceNullString(grandChildRow["Url"].ToString());
                                    // SEO fields exist only at page level.
                                    commandSeoTitle = CommonHelper.ReplaceNullString(grandChildRow["SeoTitle"].ToString());
                                    commandSeoDescription = CommonHelper.ReplaceNullString(grandChildRow["SeoDescription"].ToString());
                                    commandSeoKeywords = CommonHelper.ReplaceNullString(grandChildRow["SeoKeywords"].ToString());
                                    commandNewWindow = CommonHelper.ReplaceNullBool(grandChildRow["NewWindow"].ToString(),false); 

                                    commandOverview = CommonHelper.ReplaceNullBool(grandChildRow["Overview"].ToString(),false);
                                    commandFastAccess = CommonHelper.ReplaceNullBool(grandChildRow["FastAccess"].ToString(),false);
                                    commandHome = CommonHelper.ReplaceNullBool(grandChildRow["Home"].ToString(), false);

                                    // RightIndent falls back to 0 and the layout flags fall back
                                    // to false.
                                    pageRightIndent = CommonHelper.ReplaceNullInt(grandChildRow["RightIndent"].ToString(),0);
                                    pageJQuery = CommonHelper.ReplaceNullBool(grandChildRow["jQuery"].ToString(),false);
                                    pageLogoHide = CommonHelper.ReplaceNullBool(grandChildRow["LogoHide"].ToString(), false);
                                    pageMainMenuHide = CommonHelper.ReplaceNullBool(grandChildRow["MainMenuHide"].ToString(),false);
                                    pageBannerHide = CommonHelper.ReplaceNullBool(grandChildRow["BannerHide"].ToString(),false);
                                    pageBreadcrumbHide = CommonHelper.ReplaceNullBool(grandChildRow["BreadcrumbHide"].ToString(), false);
                                    pagePageMenuHide = CommonHelper.ReplaceNullBool(grandChildRow["PageMenuHide"].ToString(),false);
                                    pagePageBarHide = CommonHelper.ReplaceNullBool(grandChildRow["PageBarHide"].ToString(),false);
                                    pageCopyrightHide = CommonHelper.ReplaceNullBool(grandChildRow["CopyrightHide"].ToString(), false);

                                    commandIsLink = CommonHelper.ReplaceNullBool(grandChildRow["ThisIsLink"].ToString(), false);
                                    // Pages that are not links go through three cases. A
                                    // GetKnowledge.aspx URL, in any letter case, becomes a content
                                    // URL built from BaseUrl, ContentUrlEntry, the lower-cased
                                    // culture and the URL-path-encoded page name. A URL containing
                                    // one of the listed schemes is kept. Anything else is prefixed
                                    // with BaseUrl and given the menu context for this page.
                                    // Example: culture zh-CN and page Intro give
                                    // {BaseUrl}{ContentUrlEntry}/zh-cn/Intro.aspx. Link pages keep
                                    // their stored URL.
                                    if (!commandIsLink)
                                        if (commandUrl.Trim().ToLower() == "GetKnowledge.aspx".Trim().ToLower())                   // 如果此次导航项目是知识内容服务的话确定连接要加这个东西
                                            commandUrl = string.Format("{0}{1}/{2}/{3}.aspx", BaseUrl, CommonHelper.ContentUrlEntry, Thread.CurrentThread.CurrentCulture.Name.ToLower(), HttpUtility.UrlPathEncode(commandName));
                                        else if (Regex.IsMatch(commandUrl.Trim().ToLower(), @"(?:http://)|(?:https://)|(?:ftp://)|(?:ftps://)|(?:news://)|(?:nntp://)|(?:irc://)|(?:gopher://)|(?:feed://)|(?:mailto://)|(?:telnet://)"))
                                            // 之所以判断为绝对路径是因为这个不会在程序目录下讹传子目录的情况
                                            // 因为菜单相对于网站的路径是以以"/"号开始的，所以也不会讹传子目录的情况
                                            commandUrl = commandUrl;
                                        else
                                            commandUrl = CommonHelper.AttachMenuContext2Url(string.Format("{0}{1}", BaseUrl, commandUrl), commandName);

                                    // Once set, the name is never overwritten, so only the first
                                    // non-hidden page in row order is recorded for the sub menu.
                                    if (subMenu.FirstVisiblePageMenuName.Length == 0 && !commandHidden)
                                        subMenu.FirstVisiblePageMenuName = commandName;
                                    // For the main menu, the page must also sit under a sub row
                                    // whose Hidden column is false. Example: sub 1 is hidden and
                                    // holds page A; sub 2 is visible and holds pages B (hidden)
                                    // and C. The sub menus record A and C, and the main menu
                                    // records C.
                                    if (mainMenu.FirstVisiblePageMenuName.Length == 0 && !commandHidden && !CommonHelper.ReplaceNullBool(childRow["Hidden"].ToString(),false))
                                        mainMenu.FirstVisiblePageMenuName = commandName;

                                    // The page URL was resolved above and is final when the
                                    // PageMenu is built.
                                    pageMenu = new PageMenu(
                                                            commandSeoTitle,
                                                            commandSeoDescription,
                                                            commandSeoKeywords,

                                                            commandOverview,
                                                            commandFastAccess,
                                                            commandHome,

                                                            pageRightIndent, 
                                                            pageJQuery,
                                                            pageLogoHide,
                                                            pageMainMenuHide,
                                                            pageBannerHide,
                                                            pageBreadcrumbHide,
                                                            pagePageMenuHide,
                                                            pagePageBarHide,
                                                            pageCopyrightHide,

                                                            commandNewWindow,
                                                            commandCategory,
                                                            commandUrl, 
                                                            commandIsLink,
                                            
                                                            commandName,
                                                            commandTitle,
                                                            commandDescription,
                                                            commandHidden,
                                                            commandHiddenInNavigationOnly);

                                    editor = CommonHelper.ReplaceNullString(grandChildRow["Editor"].ToString());
                                    editorPermission = CommonHelper.ReplaceNullInt(grandChildRow["EditorPermission"].ToString());
                                    // Page permission inherits from the sub menu, which already
                                    // inherits from the main menu, so one grant at the top reaches
                                    // every page below it.
                                    if (this.UserAdmin == 1 || this.UserChiefEditor == 1 || (this.UserName.Trim().Length > 0 && editorPermission == 1) || subMenu.EditorPermission == 1)
                                        // 判断依据 系统管理员 或者 存在 主编 或者积极作者之一写着操作
                                        pageMenu.EditorPermission = 1;

                                    pageMenu.Directory = CommonHelper.ReplaceNullString(grandChildRow["KnowledgeDirectory"].ToString());
                                    pageMenu.Item = CommonHelper.ReplaceNullInt(grandChildRow["ID"].ToString());
                                    pageMenu.Parent = CommonHelper.ReplaceNullInt(grandChildRow["SubDirectoryID"].ToString());

                                    // Added before the Home, Overview and active checks, which
                                    // read properties of the constructed page.
                                    subMenu.PageMenus.Add(pageMenu) ;

                                    // Home propagates upward: a Home page marks its sub menu, and
                                    // the sub menu later marks its main menu.
                                    if (pageMenu.Home)
                                        subMenu.Home = true;

                                    // If several pages have Overview set, the last one in row
                                    // order becomes OverviewPageMenu.
                                    if (pageMenu.Overview)
                                        subMenu.OverviewPageMenu = pageMenu;

                                    // The match is trimmed and case-insensitive and marks the
                                    // whole path. If two pages share the name, the later one
                                    // becomes ActivePageMenu, and its sub menu and main menu
                                    // replace the earlier ones too.
                                    if (pageMenu.Name.Trim().ToLower() == mActivePageMenuName.Trim().ToLower())
                                        {
                                        pageMenuActive = true;
                                        subMenuActive = true;
                                        mainMenuActive = true;
                                        }

                                    if (pageMenuActive)
                                        ActivePageMenu = pageMenu;
                                    }
                                }
                            // Sub menus with no pages keep their stored Url. Otherwise the context
                            // page is the first visible page, or the first page when all are
                            // hidden. Example: pages A (hidden), B and C give context B; if all
                            // three are hidden, the context is A.
                            if (subMenu.PageMenus.Count > 0)
                                {
                                string commandTemp = subMenu.FirstVisiblePageMenuName;
                                if (commandTemp.Trim().Length == 0)
                                    commandTemp = subMenu.PageMenus[0].Name;

                                // Same three-way resolution as for pages, but using the context
                                // page name instead of the sub menu's own name. The scheme test
                                // matches anywhere in the lower-cased URL. A plain mailto: without
                                // the two slashes is not in the list, so it is treated as
                                // relative.
                                if (!subMenu.ThisIsLink)
                                    if (subMenu.Url.Trim().ToLower() == "GetKnowledge.aspx".Trim().ToLower())                   // 如果此次导航项目是知识内容服务的话确定连接要加这个东西
                                        subMenu.Url = string.Format("{0}{1}/{2}/{3}.aspx", BaseUrl, CommonHelper.ContentUrlEntry, Thread.CurrentThread.CurrentCulture.Name.ToLower(), HttpUtility.UrlPathEncode(commandTemp));
                                    else if (Regex.IsMatch(subMenu.Url.Trim().ToLower(), @"(?:http://)|(?:https://)|(?:ftp://)|(?:ftps://)|(?:news://)|(?:nntp://)|(?:irc://)|(?:gopher://)|(?:feed://)|(?:mailto://)|(?:telnet://)"))
                                        // 之所以判断为绝对路径是因为这个不会在程序目录下讹传子目录的情况
                                        // 因为菜单相对于网站的路径是以以"/"号开始的，所以也不会讹传子目录的情况
                                        subMenu.Url = subMenu.Url;
                                    else
                                        subMenu.Url = CommonHelper.AttachMenuContext2Url(string.Format("{0}{1}", BaseUrl, subMenu.Url), commandTemp);
                                }
                            // Added after its pages, so the Home and Overview flags read next are
                            // complete.
                            mainMenu.SubMenus.Add(subMenu);

                            // Home and Overview move up one level here; if several sub menus have
                            // Overview, the last one wins.
                            if (subMenu.Home)
                                mainMenu.Home = true;

                            if (subMenu.Overview)
                                mainMenu.OverviewSubMenu = subMenu;

                            if (subMenuActive)
                                ActiveSubMenu = subMenu;
                            }
                        }
                    // Only the first sub menu's page count is checked. If that sub menu has no
                    // pages, the main menu keeps its stored Url even when later sub menus have
                    // pages. The context page is the main menu's first visible page, or else the
                    // first page of the first sub menu.
                    if (mainMenu.SubMenus.Count > 0 && mainMenu.SubMenus[0].PageMenus.Count > 0)
                        {
                        string commandTemp = mainMenu.FirstVisiblePageMenuName;
                        if (commandTemp.Trim().Length == 0)
                            commandTemp = mainMenu.SubMenus[0].PageMenus[0].Name;

                        // Same resolution rules as for pages and sub menus.
                        if (!mainMenu.ThisIsLink)
                            if (mainMenu.Url.Trim().ToLower() == "GetKnowledge.aspx".Trim().ToLower())                   // 如果此次导航项目是知识内容服务的话确定连接要加这个东西
                                mainMenu.Url = string.Format("{0}{1}/{2}/{3}.aspx", BaseUrl, CommonHelper.ContentUrlEntry, Thread.CurrentThread.CurrentCulture.Name.ToLower(), HttpUtility.UrlPathEncode(commandTemp));
                            else if (Regex.IsMatch(mainMenu.Url.Trim().ToLower(), @"(?:http://)|(?:https://)|(?:ftp://)|(?:ftps://)|(?:news://)|(?:nntp://)|(?:irc://)|(?:gopher://)|(?:feed://)|(?:mailto://)|(?:telnet://)"))
                                // 之所以判断为绝对路径是因为这个不会在程序目录下讹传子目录的情况
                                // 因为菜单相对于网站的路径是以以"/"号开始的，所以也不会讹传子目录的情况
                                mainMenu.Url = mainMenu.Url;
                            else
                                mainMenu.Url = CommonHelper.AttachMenuContext2Url(string.Format("{0}{1}", BaseUrl, mainMenu.Url), commandTemp);
                        }
                    // Appended in MainDirectory row order, after any menus added by builders that
                    // ran earlier.
                    this.mMainMenus.Add(mainMenu);

                    // Set at the end of the row so the main menu is complete before it can become
                    // ActiveMainMenu.
                    if (mainMenuActive)
                        ActiveMainMenu = mainMenu;
                    }
                }

            // Runs only when the constructor's home page lookup also gave a blank name. It
            // searches all of mMainMenus, including menus added by earlier builders, and takes the
            // first one with IsSystemMenu set.
            if (mActivePageMenuName.Trim().Length == 0)
                {
                // 得到版本导航所属的上述Active
                foreach (MainMenu mainMenu1 in this.mMainMenus)
                    {
                    if (mainMenu1.IsSystemMenu)
                        {
                        ActiveMainMenu = mainMenu1;
                        // Indexing at 0 requires the system main menu to have at least one sub
                        // menu, and that sub menu at least one page; otherwise an
                        // ArgumentOutOfRangeException is thrown.
                        ActiveSubMenu = ActiveMainMenu.SubMenus[0] ;
                        ActivePageMenu = ActiveSubMenu.PageMenus[0] ;
                        // Storing the name makes builders that run later match their pages against
                        // it, and stops this block from choosing again.
                        mActivePageMenuName = ActivePageMenu.Name;
                        break;
                        }
                    }
                }
            }
        /// <summary>
        /// Builds one main menu per Community row and one sub menu per related Forum row. Each
        /// forum gets three generated page menus: task list, new topic and query topic. Unlike the
        /// knowledge builder, pages have no rows of their own, most flags are fixed, only UserAdmin
        /// grants editor permission, and no Overview node is set.
        /// </summary>
        private void CommunityMenuBuild()
            {
            MainMenu   mainMenu = null;
            SubMenu    subMenu = null;
            PageMenu   pageMenu = null;

            ExecuteStoredProcedure aPortalComponentStoredProcedure = null;
            {
            // Same User and Culture parameters as the knowledge procedure.
            PortalHashTable paramHashTable = new PortalHashTable();
            paramHashTable.Add("User", UserName);
            paramHashTable.Add("Culture", Thread.CurrentThread.CurrentCulture.Name.Trim());

            // Keys for the two result tables; Forum rows are linked to Community rows through
            // CommunityID below.
            string[] resultTableList = { "Community", "Forum" };

            aPortalComponentStoredProcedure = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "MenuCommunityForum", paramHashTable, resultTableList);
            }

            DataSet ds = (DataSet)aPortalComponentStoredProcedure.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.DataSet);
            // Neither table is checked for null before the relation is built, so the procedure
            // must return both.
            DataTable dtCommunity   = ds.Tables["Community"];
            DataTable dtForum       = ds.Tables["Forum"];

            DataColumn dcCommunityID = dtCommunity.Columns["ID"] ;
            DataColumn dcCommunityIDInForum = dtForum.Columns["CommunityID"] ;
            // Default constraints apply as in the knowledge builder: community IDs must be unique,
            // and every forum's CommunityID must exist among them.
            DataRelation drCommunityForum = new DataRelation("DataRelationCommunityForum", dcCommunityID, dcCommunityIDInForum) ;
            dtCommunity.ChildRelations.Add(drCommunityForum);

            // MenuBuilder 构件使用的变量
            bool isSystemMenu = false;
            bool isAdminMenu = false;
            bool isCommunityMenu = false;
            bool isKnowledgeMenu = false;

            // 以下为具体的 MainMenu, SubMenu, PageMenu 的有关参数
            string commandName = "";
            string commandTitle = "";
            string commandDescription = "";
            bool commandHidden = false;
            bool commandHiddenInNavigationOnly = false;
            string commandUrl = "";
            string commandSeoTitle = "";
            string commandSeoDescription = "";
            string commandSeoKeywords = "";
            bool commandNewWindow = false;
            bool commandOverview  = false;
            bool commandFastAccess = false;
            bool commandHome = false;
            
            bool commandIsLink = false;

            int pageRightIndent = 0;
            bool pageJQuery = false;
            bool pageLogoHide = false;
            bool pageMainMenuHide = false;
            bool pageBannerHide = false;
            bool pageBreadcrumbHide = false;
            bool pagePageMenuHide = false;
            bool pagePageBarHide = false;
            bool pageCopyrightHide = false;

            string commandCategory = "";
            string mainMenuInActiveIconMap = "";
            string mainMenuActiveIconMap = "";
            string mainMenuBannerMap = "";
            string mainMenuBannerContentLayer = "";

            bool pageMenuActive = false;
            bool subMenuActive = false;
            bool mainMenuActive = false;

            // With no communities, no community menus are added and the Active fields are left as
            // they were.
            if (dtCommunity != null && dtCommunity.Rows.Count > 0)
                {
                foreach (DataRow dr in dtCommunity.Rows)
                    {
                    // Reset for each community so an activation does not leak between main menus.
                    mainMenuActive = false;
                    commandName = CommonHelper.ReplaceNullString(dr["Name"].ToString()) ;
                    commandTitle = CommonHelper.ReplaceNullString(dr["Title"].ToString()) ;
                    commandDescription = CommonHelper.ReplaceNullString(dr["Description"].ToString());
                    commandHidden = CommonHelper.ReplaceNullBool(dr["Hidden"].ToString(), false);
                    // Community menus never set HiddenInNavigationOnly, NewWindow or the link
                    // flag.
                    commandHiddenInNavigationOnly = false;
                    // 论坛入口定位到FirstForumID论坛
                    commandUrl = string.Format(@"Community/Forum/TaskList.aspx?ForumID={0}", CommonHelper.ReplaceNullInt(dr["FirstForumID"].ToString()));

                    commandNewWindow = false;

                    // These flags mark the menu as a community menu; its category string is
                    // "Community", the same as for knowledge menus.
                    isAdminMenu = false;
                    isSystemMenu = false;
                    isCommunityMenu = true;
                    isKnowledgeMenu = false;

                    commandCategory = "Community";
                    // Icons and banners come from the Community row, resolved for the culture the
                    // same way as for knowledge menus.
                    mainMenuInActiveIconMap = CommonHelper.MultiCultureOptionValueGet(CommonHelper.ReplaceNullString(dr["InActiveMainMenuIconMap"].ToString()), Thread.CurrentThread.CurrentCulture.Name);
                    mainMenuActiveIconMap = CommonHelper.MultiCultureOptionValueGet(CommonHelper.ReplaceNullString(dr["ActiveMainMenuIconMap"].ToString()), Thread.CurrentThread.CurrentCulture.Name);
                    mainMenuBannerMap = CommonHelper.MultiCultureOptionValueGet(CommonHelper.ReplaceNullString(dr["BannerMap"].ToString()), Thread.CurrentThread.CurrentCulture.Name);
                    mainMenuBannerContentLayer = CommonHelper.MultiCultureOptionValueGet(CommonHelper.ReplaceNullString(dr["BannerContentLayer"].ToString()), Thread.CurrentThread.CurrentCulture.Name);

                    commandIsLink = false;

                    mainMenu = new MainMenu(mClientImagesLogicalPath,
                                            isSystemMenu,
                                            isAdminMenu,
                                            isCommunityMenu,
                                            isKnowledgeMenu,

                                            mainMenuInActiveIconMap,
                                            mainMenuActiveIconMap,
                                            mainMenuBannerMap,
                                            mainMenuBannerContentLayer,

                                            commandNewWindow,
                                            commandCategory, 
                                            commandUrl, 
                                            commandIsLink,
                                            commandName,
                                            commandTitle,
                                            commandDescription,
                                            commandHidden,
                                            commandHiddenInNavigationOnly
                                            );

                    // Only administrators get editor permission on community nodes; chief editors
                    // and per-row flags play no part here.
                    if (this.UserAdmin == 1)
                        mainMenu.EditorPermission = 1;

                    // Directory comes from CommunityDirectory and Item from ID, with Parent 0.
                    mainMenu.Directory = CommonHelper.ReplaceNullString(dr["CommunityDirectory"].ToString());
                    mainMenu.Item = CommonHelper.ReplaceNullInt(dr["ID"].ToString());
                    mainMenu.Parent = 0;

                    // Forum rows of this community, in Forum table row order.
                    DataRow[] childRows = dr.GetChildRows(drCommunityForum);
                    if (childRows != null && childRows.Length > 0)
                        {
                        // 按照 Title 或者 ID 排序只须调整 SELECT 语句 即可改变
                        foreach (DataRow childRow in childRows)
                            {
                            // Reset once per forum and not between its three pages, so a match on
                            // any of them activates the forum.
                            subMenuActive = false;
                            commandName = CommonHelper.ReplaceNullString(childRow["Name"].ToString()) ;
                            commandTitle = CommonHelper.ReplaceNullString(childRow["Title"].ToString()) ;
                            commandDescription = CommonHelper.ReplaceNullString(childRow["Description"].ToString());
                            commandHidden = CommonHelper.ReplaceNullBool(childRow["Hidden"].ToString(), false);
                            commandHiddenInNavigationOnly = false;
                            // 论坛入口定位到FirstForumID论坛
                            commandUrl = string.Format(@"Community/Forum/TaskList.aspx?ForumID={0}", CommonHelper.ReplaceNullInt(childRow["ID"].ToString()));

                            commandNewWindow = false;

                            commandIsLink = false;

                            commandOverview = false;

                            // The trailing false and the two empty strings turn the wizard off for
                            // forum sub menus.
                            subMenu = new SubMenu(commandNewWindow, 
                                                  commandCategory,
                                                  commandUrl, 
                                                  commandIsLink,

                                                  commandName,
                                                  commandTitle,
                                                  commandDescription,
                                                  commandHidden,
                                                  commandHiddenInNavigationOnly,
                                                  commandOverview,
                                                  false,
                                                  "",
                                                  ""
                                                  );

                            if (this.UserAdmin == 1)
                                subMenu.EditorPermission = 1;

                            subMenu.Directory = CommonHelper.ReplaceNullString(childRow["CommunityDirectory"].ToString());
                            subMenu.Item = CommonHelper.ReplaceNullInt(childRow["ID"].ToString());
                            // A forum sub menu's Parent is its CommunityID.
                            subMenu.Parent = CommonHelper.ReplaceNullInt(childRow["CommunityID"].ToString());

                            // Start of the first generated page, the forum's task list. Its name
                            // is the forum Name plus "TaskList", and its titles come from
                            // per-forum columns.
                            pageMenuActive = false;

                            commandName = string.Format("{0}TaskList", CommonHelper.ReplaceNullString(childRow["Name"].ToString()));
                            commandTitle = CommonHelper.ReplaceNullString(childRow["CommandTitleTaskList"].ToString());
                            commandDescription= CommonHelper.ReplaceNullString(childRow["CommandTitleTaskListDescription"].ToString());
                            commandHidden = false;
                            commandHiddenInNavigationOnly = false;

                            // Generated pages always use the default layout options.
                            pageRightIndent = 0;
                            pageJQuery = false;
                            pageLogoHide = false;
                            pageMainMenuHide = false;
                            pageBannerHide = false;
                            pageBreadcrumbHide = false;
                            pagePageMenuHide = false;
                            pagePageBarHide = false;
                            pageCopyrightHide = false;

                            // Raw relative URL; it is replaced a few lines below by its resolved
                            // form.
                            commandUrl = string.Format(@"Community/Forum/TaskList.aspx?ForumID={0}", CommonHelper.ReplaceNullInt(childRow["ID"].ToString()));
                            
                            commandSeoTitle = "";
                            commandSeoDescription = "";
                            commandSeoKeywords = "";

                            commandOverview = false;
                            commandFastAccess = false;
                            commandHome = false;

                            commandIsLink = false;

                            // Generated pages always resolve as relative: BaseUrl plus the path,
                            // given the menu context for this page, then the #UiBookmark anchor.
                            // Example: a forum named General with ID 7 gives page name
                            // GeneralTaskList. Its URL is AttachMenuContext2Url applied to
                            // {BaseUrl}Community/Forum/TaskList.aspx?ForumID=7 with
                            // GeneralTaskList, followed by #UiBookmark.
                            commandUrl = string.Format("{0}#UiBookmark", CommonHelper.AttachMenuContext2Url(string.Format("{0}{1}", BaseUrl, commandUrl), commandName));

                            // The task-list page is never hidden, so it is the first-visible
                            // candidate for its sub menu. The main menu takes the task list of the
                            // first forum whose Hidden column is false.
                            if (subMenu.FirstVisiblePageMenuName.Length == 0 && !commandHidden)
                                subMenu.FirstVisiblePageMenuName = commandName;
                            if (mainMenu.FirstVisiblePageMenuName.Length == 0 && !commandHidden && !CommonHelper.ReplaceNullBool(childRow["Hidden"].ToString(), false))
                                mainMenu.FirstVisiblePageMenuName = commandName;

                            pageMenu = new PageMenu(
                                                    commandSeoTitle,
                                                    commandSeoDescription,
                                                    commandSeoKeywords,

                                                    commandOverview,
                                                    commandFastAccess,
                                                    commandHome,

                                                    pageRightIndent,
                                                    pageJQuery,
                                                    pageLogoHide,
                                                    pageMainMenuHide,
                                                    pageBannerHide,
                                                    pageBreadcrumbHide,
                                                    pagePageMenuHide,
                                                    pagePageBarHide,
                                                    pageCopyrightHide,

                                                    commandNewWindow,
                                                    commandCategory, 
                                                    commandUrl, 
                                                    commandIsLink,

                                                    commandName,
                                                    commandTitle,
                                                    commandDescription,
                                                    commandHidden,
                                                    commandHiddenInNavigationOnly
                                                    );

                            if (this.UserAdmin == 1)
                                pageMenu.EditorPermission = 1;

                            // Generated pages have no row of their own, so Directory is empty and
                            // Item and Parent are 0.
                            pageMenu.Directory = "";
                            pageMenu.Item = 0 ;
                            pageMenu.Parent = 0;

                            // The three generated pages are always added in the same order, so
                            // PageMenus[0] is the task list.
                            subMenu.PageMenus.Add(pageMenu) ;

                            if (pageMenu.Home)
                                subMenu.Home = true;

                            // Each generated page name is matched against ActivePageMenuName in
                            // the same way as knowledge pages.
                            if (pageMenu.Name.Trim().ToLower() == mActivePageMenuName.Trim().ToLower())
                                {
                                pageMenuActive = true;
                                subMenuActive = true;
                                mainMenuActive = true;
                                }

                            if (pageMenuActive)
                                ActivePageMenu = pageMenu;

                            // Reset before the next generated page so that only the page that
                            // matched becomes ActivePageMenu.
                            pageMenuActive = false;

                            pageRightIndent = 0;
                            pageJQuery = false;
                            pageLogoHide = false;
                            pageMainMenuHide = false;
                            pageBannerHide = false;
                            pageBreadcrumbHide = false;
                            pagePageMenuHide = false;
                            pagePageBarHide = false;
                            pageCopyrightHide = false;

                            // 添加文章 /NewTopic.aspx 子菜单
                            commandName = string.Format("{0}NewTopic", CommonHelper.ReplaceNullString(childRow["Name"].ToString()));
                            // Second generated page, new topic: its name is the forum Name plus
                            // "NewTopic", and its titles come from the CommandTitleAdd columns.
                            commandTitle = CommonHelper.ReplaceNullString(childRow["CommandTitleAdd"].ToString());
                            commandDescription= CommonHelper.ReplaceNullString(childRow["CommandTitleAddDescription"].ToString());
                            commandHidden = false;
                            commandHiddenInNavigationOnly = false;

                            // Same ForumID query parameter; the URL is then resolved with this
                            // page's own name and the bookmark.
                            commandUrl = string.Format(@"Community/Forum/NewTopic.aspx?ForumID={0}", CommonHelper.ReplaceNullInt(childRow["ID"].ToString()));
                            
                            commandSeoTitle = "";
                            commandSeoDescription = "";
                            commandSeoKeywords = "";

                            commandOverview = false;
                            commandFastAccess = false;
                            commandHome = false;

                            commandIsLink = false;

                            commandUrl = string.Format("{0}#UiBookmark", CommonHelper.AttachMenuContext2Url(string.Format("{0}{1}", BaseUrl, commandUrl), commandName));

                            pageMenu = new PageMenu(
                                                    commandSeoTitle,
                                                    commandSeoDescription,
                                                    commandSeoKeywords,

                                                    commandOverview,
                                                    commandFastAccess,
                                                    commandHome,

                                                    pageRightIndent,
                                                    pageJQuery,
                                                    pageLogoHide,
                                                    pageMainMenuHide,
                                                    pageBannerHide,
                                                    pageBreadcrumbHide,
                                                    pagePageMenuHide,
                                                    pagePageBarHide,
                                                    pageCopyrightHide,

                                                    commandNewWindow,
                                                    commandCategory, 
                                                    commandUrl, 
                                                    commandIsLink,
                                                    commandName,
                                                    commandTitle,
                                                    commandDescription,
                                                    commandHidden,
                                                    commandHiddenInNavigationOnly
                                                    );

                            if (this.UserAdmin == 1)
                                pageMenu.EditorPermission = 1;

                            pageMenu.Directory = "";
                            pageMenu.Item = 0 ;
                            pageMenu.Parent = 0;

                            subMenu.PageMenus.Add(pageMenu) ;

                            if (pageMenu.Home)
                                subMenu.Home = true;

                            if (pageMenu.Name.Trim().ToLower() == mActivePageMenuName.Trim().ToLower())
                                {
                                pageMenuActive = true;
                                subMenuActive = true;
                                mainMenuActive = true;
                                }

                            if (pageMenuActive)
                                ActivePageMenu = pageMenu;

                            pageMenuActive = false;

                            // 提问摘录 /QueryTopic.aspx 子菜单
                            commandName = string.Format("{0}QueryTopic", CommonHelper.ReplaceNullString(childRow["Name"].ToString()));
                            // Third generated page, query topic: its name is the forum Name plus
                            // "QueryTopic", and its titles come from the CommandTitleQuery
                            // columns.
                            commandTitle = CommonHelper.ReplaceNullString(childRow["CommandTitleQuery"].ToString());
                            commandDescription= CommonHelper.ReplaceNullString(childRow["CommandTitleQueryDescription"].ToString());
                            commandHidden = false;
                            commandHiddenInNavigationOnly = false;

                            commandUrl = string.Format(@"Community/Forum/QueryTopic.aspx?ForumID={0}", CommonHelper.ReplaceNullInt(childRow["ID"].ToString()));

                            commandSeoTitle = "";
                            commandSeoDescription = "";
                            commandSeoKeywords = "";

                            commandOverview = false;
                            commandFastAccess = false;
                            commandHome = false;

                            commandIsLink = false;

                            commandUrl = string.Format("{0}#UiBookmark", CommonHelper.AttachMenuContext2Url(string.Format("{0}{1}", BaseUrl, commandUrl), commandName));

                            pageMenu = new PageMenu(
                                                    commandSeoTitle,
                                                    commandSeoDescription,
                                                    commandSeoKeywords,

                                                    commandOverview,
                                                    commandFastAccess,
                                                    commandHome,

                                                    pageRightIndent,
                                                    pageJQuery,
                                                    pageLogoHide,
                                                    pageMainMenuHide,
                                                    pageBannerHide,
                                                    pageBreadcrumbHide,
                                                    pagePageMenuHide,
                                                    pagePageBarHide,
                                                    pageCopyrightHide,

                                                    commandNewWindow,
                                                    commandCategory, 
                                                    commandUrl, 
                                                    commandIsLink,
                                                    commandName,
                                                    commandTitle, 
                                                    commandDescription,
                                                    commandHidden,
                                                    commandHiddenInNavigationOnly
                                                    );

                            if (this.UserAdmin == 1)
                                pageMenu.EditorPermission = 1;

                            pageMenu.Directory = "";
                            pageMenu.Item = 0 ;
                            pageMenu.Parent = 0;

                            subMenu.PageMenus.Add(pageMenu) ;

                            if (pageMenu.Home)
                                subMenu.Home = true;

                            if (pageMenu.Name.Trim().ToLower() == mActivePageMenuName.Trim().ToLower())
                                {
                                pageMenuActive = true;
                                subMenuActive = true;
                                mainMenuActive = true;
                                }

                            if (pageMenuActive)
                                ActivePageMenu = pageMenu;

                            // PageMenus always holds three entries here. Unless the sub menu
                            // reports ThisIsLink, its stored task-list URL is rebuilt with the
                            // task-list page as context. Unlike the pages, it gets no #UiBookmark
                            // anchor.
                            if (subMenu.PageMenus.Count > 0)
                                if (!subMenu.ThisIsLink)
                                    subMenu.Url = CommonHelper.AttachMenuContext2Url(string.Format("{0}{1}", BaseUrl, subMenu.Url), subMenu.PageMenus[0].Name);

                            // Added after its three pages so the Home flag read next is complete;
                            // every generated page is built with Home false.
                            mainMenu.SubMenus.Add(subMenu);

                            if (subMenu.Home)
                                mainMenu.Home = true;

                            if (subMenuActive)
                                ActiveSubMenu = subMenu;
                            }
                        }
                    // A community with at least one forum has its FirstForumID task-list URL
                    // resolved, with the first forum's task-list page as context. The URL keeps
                    // FirstForumID, while the context name comes from the first forum in row
                    // order, which need not be the same forum. A community without forums keeps
                    // its unresolved relative URL.
                    if (mainMenu.SubMenus.Count > 0 && mainMenu.SubMenus[0].PageMenus.Count > 0)
                        if (!mainMenu.ThisIsLink)
                            mainMenu.Url = CommonHelper.AttachMenuContext2Url(string.Format("{0}{1}", BaseUrl, mainMenu.Url), mainMenu.SubMenus[0].PageMenus[0].Name);
                        
                    // Appended in Community row order, after whatever earlier builders added.
                    this.mMainMenus.Add(mainMenu);

                    if (mainMenuActive)
                        ActiveMainMenu = mainMenu;
                    }
                }
            }
        #endregion
		}
	}
