/*
 * Answers the post-backs of an admin knowledge tree by writing HTML list items straight into the
 * response. It reads a posted "dir" value such as "SubDirectory:12<%p3%>/" and takes from it the
 * tree level to expand, the menu or page id, and an optional page number. Main menus are listed at
 * the root. Sub menus are listed with paged knowledge rows under a main menu, page menus with
 * paged rows under a sub menu, and rows alone under a page menu. The rows come from the
 * KnowledgeGet stored procedure. Query-string options add scenario radio buttons and, with the
 * edit tool on, hover panels of admin links; those panels are gathered in one buffer and written
 * after the list.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using System.Text;
using System.Text.RegularExpressions;
using PortalComponent;
using PortalComponent.UI;
using PortalComponent.UI.Menu;
using PortalDataPresentation = PortalComponent.UI.PortalDataPresentation;
namespace Portal.Admin.Knowledge
{
    /// <summary>
    /// The page produces no markup of its own; all output comes from Response.Write calls in
    /// Page_Load. Members it uses but does not declare, such as UserName, Menu, BaseUrl,
    /// GetQueryString and the Need* flags, come from the inherited Template.
    /// </summary>
    public class RetrieveKnowledgeTree : Template
    {
        #region Web Form Designer generated code
        /// <summary>
        /// InitializeComponent runs first, so the Load handler is attached and the access flags are
        /// set before the base class's OnInit runs. Those flags require a login, do not require an
        /// administrator, and do require an admin editor.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            // Keep this call after InitializeComponent. If it moved earlier, the base
            // initialisation would run before NeedLogin, NeedAdmin and NeedAdminEditor hold this
            // page's values.
            base.OnInit(e);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
            NeedLogin = true;
            NeedAdmin = false;
            NeedAdminEditor = true;

        }
        #endregion
        /// <summary>
        /// Builds the whole response in one pass. It reads the options from the query string, reads
        /// the node to expand from the posted dir value, and branches on that node's level. For
        /// each child it writes either a plain list item, or a hover-enabled item whose admin panel
        /// is appended to freeHTML. The hover form is used only when the edit tool is on and the
        /// child's editor permission equals 1.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
            // Read once and used as the menu context of every Delete link. Those links point back
            // to ShowKnowledgeTree.aspx in DeletePage mode, while all other admin links use the
            // item's own page menu name in LimitedPage mode.
            string ActiveMenuName = this.ActivePageMenuName;

            // A missing EditTool value falls back to "false". When it is true, items whose editor
            // permission is 1 get the hover admin menu instead of the plain entry.
            bool editTool = CommonHelper.ReplaceNullBool(GetQueryString("EditTool", "false"), false);

            // Parsed case-insensitively with Show as the default. Reference radios carry a
            // page-menu item id, Move radios carry "Level:id", and Show radios carry a URL. A
            // value that names no member of the enum makes Enum.Parse throw ArgumentException.
            KnowledgeTreeScenarioEnum currentKnowledgeTreeScenario = (KnowledgeTreeScenarioEnum)Enum.Parse(typeof(KnowledgeTreeScenarioEnum), this.GetQueryString("KnowledgeTreeScenario", "Show"), true);
            // Used only in the Reference scenario. The radio whose page-menu item id equals this
            // value is written with "checked"; the default 0 pre-checks nothing unless an item id
            // is 0.
            int selectedRadioID = CommonHelper.ReplaceNullInt(GetQueryString("SelectedRadioID", "0"));
            // The level of the item being moved in the Move scenario. It decides which levels
            // offer target radios. Main menus are targets for SubDirectory, PageDirectory and
            // Knowledge sources. Sub menus are targets for PageDirectory and Knowledge sources.
            // Page menus are targets for Knowledge sources only.
            KnowledgeDirectoryEnum currentSourceKnowledgeDirectory = (KnowledgeDirectoryEnum)Enum.Parse(typeof(KnowledgeDirectoryEnum), this.GetQueryString("SourceKnowledgeDirectory", "MainDirectory"), true);
            int sourceKnowledgeItem = CommonHelper.ReplaceNullInt(GetQueryString("SourceKnowledgeItem", "0"));
            // The current parent id of the item being moved. The candidate target with this id is
            // titled in red and its radio is pre-checked. For Knowledge sources the comparison is
            // made against the overview page menu of a main or sub menu, or against a page menu's
            // own item id.
            int sourceParent = CommonHelper.ReplaceNullInt(GetQueryString("SourceParent", "0"));

            // Collects the hover panel of every edit-tool item across all branches. It is flushed
            // once at the very end, so the panels follow the list items rather than sitting inside
            // them.
            StringBuilder freeHTML = new StringBuilder("");

            // These defaults stand when dir is empty: the main-menu level, id 0 and page 1. An
            // empty dir is therefore the request that lists the root of the tree.
            KnowledgeDirectoryEnum currentDir = KnowledgeDirectoryEnum.MainDirectory;
            int currentPageDir = 0;
            int currentPage = 1;
            // The node to expand in "Level:id/" form, optionally with a page marker. Examples are
            // "PageDirectory:34/" and "Knowledge:57<%p2%>/". The rel attributes written below use
            // this same form.
            string strSource = CommonHelper.Unescape(Request.Form["dir"]);
            // A null value is taken to mean no dir was posted, and the request is sent to the full
            // tree page in LimitedPage mode. With true as its second argument, Response.Redirect
            // ends the response, so nothing below runs for such a request.
            if (strSource == null)
            {
                // Assigned before the redirect so that strSource is a non-null string for every
                // Regex call that follows.
                strSource = "";
                Response.Redirect(CommonHelper.AttachMenuContextPageMode2Url("ShowKnowledgeTree.aspx", this.ActivePageMenuName, PageModeEnum.LimitedPage), true);
            }
            // A posted but empty dir skips both parses and keeps the defaults, so the main-menu
            // branch runs.
            if (strSource.Length > 0)
            {
                try
                {
                    // Takes the first of the four level names found, ignoring case. For example,
                    // "subdirectory:12/" gives SubDirectory. If none is present the match value is
                    // "", Enum.Parse throws, and the catch falls back to the main-menu level.
                    currentDir = (KnowledgeDirectoryEnum)Enum.Parse(typeof(KnowledgeDirectoryEnum), Regex.Match(strSource, "MainDirectory|SubDirectory|PageDirectory|Knowledge", RegexOptions.IgnoreCase).Value, true);
                }
                catch
                {
                    // An unrecognised dir lists the root rather than failing the request.
                    currentDir = KnowledgeDirectoryEnum.MainDirectory;
                }
                // The lookbehind picks out the digits that follow "Level:". The trailing lookahead
                // has a * quantifier, so it is optional and a page marker is not required.
                // "Knowledge:57<%p2%>/" gives 57, and "SubDirectory:/" gives "", which becomes the
                // default 0.
                currentPageDir = CommonHelper.ReplaceNullInt(Regex.Match(strSource, @"(?<=(?:MainDirectory|SubDirectory|PageDirectory|Knowledge)\:)\d+(?=\<\%p\d+\%\>)*", RegexOptions.IgnoreCase).Value, 0);
            }
            // Reads the digits between "<%p" and "%>". "Knowledge:57<%p2%>/" gives 2. Without a
            // marker the match is empty and the default 1 is used. This runs even when strSource
            // is empty.
            currentPage = CommonHelper.ReplaceNullInt(Regex.Match(strSource, @"(?<=\<\%p)\d+(?=\%\>)", RegexOptions.IgnoreCase).Value, 1);

            // Only a request without a page marker opens the hidden ul wrapper; a paging request
            // returns bare list items. The closing tag at the end uses the identical test, so the
            // two must change together.
            if (!Regex.IsMatch(strSource, @"\<\%p\d+\%\>", RegexOptions.IgnoreCase)) Response.Write("<ul class=\"jqueryFileTree\" style=\"display: none;\"> \n");

            string strSelectedAElement = "";

            // Root level: one directory item per main menu, each expanding to
            // "SubDirectory:<item>/".
            if (currentDir == KnowledgeDirectoryEnum.MainDirectory)
            {
                foreach (PortalComponent.UI.Menu.MainMenu mainMenu in Menu.MainMenus)
                {
                    // Admin and community main menus are left out of the knowledge tree entirely.
                    if (mainMenu.IsAdminMenu || mainMenu.IsCommunityMenu) continue;
                    string style = "";
                    // Hidden menus are still listed but dimmed to 60% opacity, written in three
                    // vendor-specific forms.
                    if (mainMenu.Hidden)
                        style = "style='-moz-opacity:0.6;opacity:.60;filter:alpha(opacity=60);zoom:1;'";

                    string selectedRadioInputElement = "";
                    // The title is HTML-escaped before any markup is added, so the red span that
                    // the Move scenario may wrap around it is the only tag in the title.
                    string title = PortalDataPresentation.ReflectionMethods.NoTitle(CommonHelper.HtmlEscape(mainMenu.Title));
                    if (currentKnowledgeTreeScenario == KnowledgeTreeScenarioEnum.Reference)
                    {
                        // A Reference radio needs an overview sub menu with an overview page menu.
                        // It also needs BLHelper.PageDirectoryHasKnowledge to return true for that
                        // page menu's name, the current user and the thread's culture name.
                        if (mainMenu.OverviewSubMenu != null && mainMenu.OverviewSubMenu.OverviewPageMenu != null && PortalComponent.BL.BLHelper.PageDirectoryHasKnowledge(UserName, mainMenu.OverviewSubMenu.OverviewPageMenu.Name, System.Threading.Thread.CurrentThread.CurrentCulture.Name))
                        {
                            string strCheckMark = "";
                            // A pre-check happens only when SelectedRadioID equals the overview
                            // page menu's item id.
                            if (selectedRadioID == mainMenu.OverviewSubMenu.OverviewPageMenu.Item) strCheckMark = "checked";

                            // Every radio shares the name radioKnowledgeItem, so the browser keeps
                            // one of them selected. The onclick copies the chosen value into the
                            // element with id hiddenReturnValue.
                            selectedRadioInputElement = string.Format("<input type='radio' id='radioKnowledgeItemPageMenu{0}' name='radioKnowledgeItem' value='{0}' onclick='javascript:document.getElementById(\"hiddenReturnValue\").value=this.value;' class='radio' {1} />", mainMenu.OverviewSubMenu.OverviewPageMenu.Item.ToString(), strCheckMark);
                        }
                    }
                    else if (currentKnowledgeTreeScenario == KnowledgeTreeScenarioEnum.Move)
                    {
                        //如果备选父结点是主菜单
                        if (currentSourceKnowledgeDirectory == KnowledgeDirectoryEnum.SubDirectory || currentSourceKnowledgeDirectory == KnowledgeDirectoryEnum.PageDirectory || currentSourceKnowledgeDirectory == KnowledgeDirectoryEnum.Knowledge)
                        {
                            // Stays 0 when the main menu has no overview page menu. A Knowledge
                            // source then matches this menu only if SourceParent is also 0.
                            int pageMenuItem = 0;
                            if (mainMenu.OverviewSubMenu != null && mainMenu.OverviewSubMenu.OverviewPageMenu != null)
                                pageMenuItem = mainMenu.OverviewSubMenu.OverviewPageMenu.Item;

                            string checkMark = "";
                            // && binds tighter than ||, so there are two separate cases. A
                            // SubDirectory source whose parent is this main menu matches, as does
                            // a Knowledge source whose parent is this menu's overview page. For
                            // example, with source SubDirectory and SourceParent 7, the main menu
                            // with Item 7 turns red and is checked. A PageDirectory source gets a
                            // radio here but is never pre-checked.
                            if (currentSourceKnowledgeDirectory == KnowledgeDirectoryEnum.SubDirectory && mainMenu.Item == sourceParent || currentSourceKnowledgeDirectory == KnowledgeDirectoryEnum.Knowledge && pageMenuItem == sourceParent)
                            {
                                title = string.Format("<span style='color:#ff0000;'>{0}</span>", title);
                                checkMark = "checked";
                            }
                            //主菜单的Overview内容不能作为移走的目标
                            if (currentSourceKnowledgeDirectory == KnowledgeDirectoryEnum.Knowledge && mainMenu.IsSystemMenu)
                                selectedRadioInputElement = "";
                            else
                                selectedRadioInputElement = string.Format("<input type='radio' id='radioKnowledgeItemMainMenu{0}' name='radioKnowledgeItem' value='{1}:{0}' onclick='javascript:document.getElementById(\"hiddenReturnValue\").value=this.value;' class='radio'  {2} />", mainMenu.Item.ToString(), KnowledgeDirectoryEnum.MainDirectory.ToString(), checkMark);
                        }
                    }
                    else if (currentKnowledgeTreeScenario == KnowledgeTreeScenarioEnum.Show && mainMenu.OverviewSubMenu != null && mainMenu.OverviewSubMenu.OverviewPageMenu != null)
                    {
                        // In Show, the radio's value is the HTML-escaped URL of the overview page
                        // menu, and its id uses that page menu's item. Main menus without an
                        // overview page get no radio.
                        selectedRadioInputElement = string.Format("<input type='radio' id='radioKnowledgeItemPageMenu{0}' name='radioKnowledgeItem' value='{1}' onclick='javascript:document.getElementById(\"hiddenReturnValue\").value=this.value;' class='radio'  />", mainMenu.OverviewSubMenu.OverviewPageMenu.Item.ToString(), CommonHelper.HtmlEscape(mainMenu.OverviewSubMenu.OverviewPageMenu.Url));
                        strSelectedAElement = "";
                    }

                    // The plain entry is used when the edit tool is off or the main menu's
                    // EditorPermission is not 1. Otherwise the hover entry below is used; it
                    // carries no scenario radio.
                    if (!editTool || mainMenu.EditorPermission != 1)
                    {
                        StringBuilder tmpHTML = new StringBuilder("");
                        tmpHTML.Append("<li class=\"directory collapsed\">");
                        // Placeholders: {5} is strSelectedAElement, {2} the style, {3} the title,
                        // and {4} the radio placed after the anchor. The rel
                        // "SubDirectory:<item>/" is what the parsing above reads when this node is
                        // expanded.
                        tmpHTML.AppendFormat("<a href=\"#\" rel=\"{0}:{1}/\" {5} {2}>{3}</a>{4}", KnowledgeDirectoryEnum.SubDirectory.ToString(), mainMenu.Item.ToString(), style, title, selectedRadioInputElement, strSelectedAElement);
                        tmpHTML.Append("</li>\n\n");
                        Response.Write(tmpHTML.ToString());
                    }
                    else
                    {
                        // Its lowercased enum name becomes the fourth argument of show_free_menu
                        // in the anchor below. Both branches leave it at value 0.
                        Free_Menu_Type_Enum free_Menu_Type_Enum = (Free_Menu_Type_Enum)(0);

                        // The system and non-system paths build the same seven links. They differ
                        // only in the KnowledgeDirectory value, a fixed MainDirectory here and
                        // mainMenu.Directory below, and in the resource keys used for the labels.
                        if (!mainMenu.IsSystemMenu)
                        {
                            // Each admin link gets the context of the menu's first visible page
                            // menu in LimitedPage mode. The Delete link is the exception, using
                            // ActiveMenuName and DeletePage mode.
                            string _ModifyPageURL = CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Admin/Knowledge/ModifyKnowledge.aspx", BaseUrl), mainMenu.FirstVisiblePageMenuName, PageModeEnum.LimitedPage);
                            string _ShowPageURL = CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Admin/Knowledge/ShowKnowledge.aspx", BaseUrl), mainMenu.FirstVisiblePageMenuName, PageModeEnum.LimitedPage);
                            string _HidePageURL = CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Admin/Knowledge/HideKnowledge.aspx", BaseUrl), mainMenu.FirstVisiblePageMenuName, PageModeEnum.LimitedPage);
                            string _OrderUpPageURL = CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Admin/Knowledge/OrderKnowledge.aspx", BaseUrl), mainMenu.FirstVisiblePageMenuName, PageModeEnum.LimitedPage);
                            // Order up and Order down target the same page and differ only by the
                            // Action value appended below: -1 for up and 1 for down.
                            string _OrderDownPageURL = CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Admin/Knowledge/OrderKnowledge.aspx", BaseUrl), mainMenu.FirstVisiblePageMenuName, PageModeEnum.LimitedPage);
                            string _DeletePageURL = CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Admin/Knowledge/ShowKnowledgeTree.aspx", BaseUrl), ActiveMenuName, PageModeEnum.DeletePage);
                            string _AddSubPageURL = CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Admin/Knowledge/AddKnowledge.aspx", BaseUrl), mainMenu.FirstVisiblePageMenuName, PageModeEnum.LimitedPage);

                            // The suffix is joined with "&" and not "?", and it ends with
                            // "#UiBookmark". The fragment must stay last, because anything after
                            // "#" is not sent to the server as part of the query.
                            _ModifyPageURL = string.Format("{0}&KnowledgeDirectory={1}&KnowledgeItem={2}&FromTree=true#UiBookmark", _ModifyPageURL, KnowledgeDirectoryEnum.MainDirectory, mainMenu.Item);
                            _ShowPageURL = string.Format("{0}&KnowledgeDirectory={1}&KnowledgeItem={2}&FromTree=true#UiBookmark", _ShowPageURL, KnowledgeDirectoryEnum.MainDirectory, mainMenu.Item);
                            _HidePageURL = string.Format("{0}&KnowledgeDirectory={1}&KnowledgeItem={2}&FromTree=true#UiBookmark", _HidePageURL, KnowledgeDirectoryEnum.MainDirectory, mainMenu.Item);
                            _OrderUpPageURL = string.Format("{0}&KnowledgeDirectory={1}&KnowledgeItem={2}&Action=-1&FromTree=true#UiBookmark", _OrderUpPageURL, KnowledgeDirectoryEnum.MainDirectory, mainMenu.Item);
                            _OrderDownPageURL = string.Format("{0}&KnowledgeDirectory={1}&KnowledgeItem={2}&Action=1&FromTree=true#UiBookmark", _OrderDownPageURL, KnowledgeDirectoryEnum.MainDirectory, mainMenu.Item);
                            _DeletePageURL = string.Format("{0}&KnowledgeDirectory={1}&KnowledgeItem={2}&FromTree=true#UiBookmark", _DeletePageURL, KnowledgeDirectoryEnum.MainDirectory, mainMenu.Item);
                            // Unlike the other links, Add passes Parent=<item> with
                            // KnowledgeDirectory=SubDirectory. That names the level of the child
                            // to be created, not this node's own level.
                            _AddSubPageURL = string.Format("{0}&KnowledgeDirectory={1}&Parent={2}&FromTree=true#UiBookmark", _AddSubPageURL, KnowledgeDirectoryEnum.SubDirectory, mainMenu.Item);

                            // The panel id "free_menu_panel_main_<item>" must match the table id
                            // below and the ids in the anchor's show_free_menu call. The "main"
                            // prefix keeps it distinct from sub, page and knowledge panels that
                            // have the same number.
                            string hide_free_menu = string.Format("hide_free_menu(\"free_menu_panel_main_{0}\");", mainMenu.Item);
                            string keep_free_menu = string.Format("keep_free_menu(\"free_menu_panel_main_{0}\");", mainMenu.Item);

                            // A zero-size div holds the panel table. Hovering the table calls
                            // keep_free_menu and leaving it calls hide_free_menu. The inner cell's
                            // id is the third argument of show_free_menu.
                            freeHTML.AppendFormat("<div style='width:0px;height:0px;'><table class='free_menu_panel_main_center' id='free_menu_panel_main_{0}' cellspacing='0' cellpadding='0' onmouseover='javascript:{1}' onmouseout='javascript:{2}'><tr><td class='free_menu_panel_main_center' id='free_menu_panel_cell_main_{0}'>", mainMenu.Item, keep_free_menu, hide_free_menu);
                            // Labels come from GetResourceString; its second argument supplies the
                            // text when the key has no resource.
                            freeHTML.AppendFormat("<a style='line-height:26px;' class='free_menu' href='{0}'>{1}</a><br/>", _ModifyPageURL, CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_EditMainKnowledge_Description", "直接编辑当前内容"));
                            // Only one link of the hide/show pair appears. A visible menu offers
                            // Hide and a hidden one offers Show.
                            if (!mainMenu.Hidden)
                                freeHTML.AppendFormat("<a style='line-height:26px;'  class='free_menu' href='{0}'>{1}</a><br/>", _HidePageURL, CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_HideMainKnowledge_Description", "隐藏当前内容"));
                            else
                                freeHTML.AppendFormat("<a style='line-height:26px;'  class='free_menu' href='{0}'>{1}</a><br/>", _ShowPageURL, CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_ShowMainKnowledge_Description", "显示当前内容"));
                            freeHTML.AppendFormat("<a style='line-height:26px;'  class='free_menu' href='{0}'>{1}</a><br/>", _OrderUpPageURL, CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_OrderUpMainKnowledge_Description", "将当前条目前移"));
                            freeHTML.AppendFormat("<a style='line-height:26px;'  class='free_menu' href='{0}'>{1}</a><br/>", _OrderDownPageURL, CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_OrderDownMainKnowledge_Description", "将当前条目后移"));
                            freeHTML.AppendFormat("<a style='line-height:26px;'  class='free_menu' href='{0}'>{1}</a><br/>", _DeletePageURL, CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_DeleteMainKnowledge_Description", "删除当前内容"));
                            // The last link has no trailing line break before the cell closes.
                            freeHTML.AppendFormat("<a style='line-height:26px;'  class='free_menu' href='{0}'>{1}</a>", _AddSubPageURL, CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_AddSubKnowledge_Description", "添加子菜单条目"));
                            freeHTML.AppendFormat("</td></tr></table></div>");

                            free_Menu_Type_Enum = (Free_Menu_Type_Enum)0;
                        }
                        else
                        {
                            // For system menus the seven links are built the same way; only the
                            // values appended to them below differ.
                            string _ModifyPageURL = CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Admin/Knowledge/ModifyKnowledge.aspx", BaseUrl), mainMenu.FirstVisiblePageMenuName, PageModeEnum.LimitedPage);
                            string _ShowPageURL = CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Admin/Knowledge/ShowKnowledge.aspx", BaseUrl), mainMenu.FirstVisiblePageMenuName, PageModeEnum.LimitedPage);
                            string _HidePageURL = CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Admin/Knowledge/HideKnowledge.aspx", BaseUrl), mainMenu.FirstVisiblePageMenuName, PageModeEnum.LimitedPage);
                            string _OrderUpPageURL = CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Admin/Knowledge/OrderKnowledge.aspx", BaseUrl), mainMenu.FirstVisiblePageMenuName, PageModeEnum.LimitedPage);
                            string _OrderDownPageURL = CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Admin/Knowledge/OrderKnowledge.aspx", BaseUrl), mainMenu.FirstVisiblePageMenuName, PageModeEnum.LimitedPage);
                            string _DeletePageURL = CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Admin/Knowledge/ShowKnowledgeTree.aspx", BaseUrl), ActiveMenuName, PageModeEnum.DeletePage);
                            string _AddSubPageURL = CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Admin/Knowledge/AddKnowledge.aspx", BaseUrl), mainMenu.FirstVisiblePageMenuName, PageModeEnum.LimitedPage);

                            // Here the directory value comes from the menu's own Directory
                            // property rather than the fixed MainDirectory used for non-system
                            // menus.
                            _ModifyPageURL = string.Format("{0}&KnowledgeDirectory={1}&KnowledgeItem={2}&FromTree=true#UiBookmark", _ModifyPageURL, mainMenu.Directory, mainMenu.Item);
                            _ShowPageURL = string.Format("{0}&KnowledgeDirectory={1}&KnowledgeItem={2}&FromTree=true#UiBookmark", _ShowPageURL, mainMenu.Directory, mainMenu.Item);
                            _HidePageURL = string.Format("{0}&KnowledgeDirectory={1}&KnowledgeItem={2}&FromTree=true#UiBookmark", _HidePageURL, mainMenu.Directory, mainMenu.Item);
                            _OrderUpPageURL = string.Format("{0}&KnowledgeDirectory={1}&KnowledgeItem={2}&Action=-1&FromTree=true#UiBookmark", _OrderUpPageURL, mainMenu.Directory, mainMenu.Item);
                            _OrderDownPageURL = string.Format("{0}&KnowledgeDirectory={1}&KnowledgeItem={2}&Action=1&FromTree=true#UiBookmark", _OrderDownPageURL, mainMenu.Directory, mainMenu.Item);
                            _DeletePageURL = string.Format("{0}&KnowledgeDirectory={1}&KnowledgeItem={2}&FromTree=true#UiBookmark", _DeletePageURL, mainMenu.Directory, mainMenu.Item);
                            _AddSubPageURL = string.Format("{0}&KnowledgeDirectory={1}&Parent={2}&FromTree=true#UiBookmark", _AddSubPageURL, KnowledgeDirectoryEnum.SubDirectory, mainMenu.Item);

                            string hide_free_menu = string.Format("hide_free_menu(\"free_menu_panel_main_{0}\");", mainMenu.Item);
                            string keep_free_menu = string.Format("keep_free_menu(\"free_menu_panel_main_{0}\");", mainMenu.Item);
                            // The panel ids are the same as on the non-system path, so the anchor
                            // markup written afterwards serves both paths.
                            freeHTML.AppendFormat("<div style='width:0px;height:0px;'><table class='free_menu_panel_main_center' id='free_menu_panel_main_{0}' cellspacing='0' cellpadding='0' onmouseover='javascript:{1}' onmouseout='javascript:{2}'><tr><td class='free_menu_panel_main_center' id='free_menu_panel_cell_main_{0}'>", mainMenu.Item, keep_free_menu, hide_free_menu);
                            freeHTML.AppendFormat("<a style='line-height:26px;'  class='free_menu' href='{0}'>{1}</a><br/>", _ModifyPageURL, CommonHelper.GetResourceString("Menu_CS_RenderSystemMenu_EditSystemMenu_Description", "编辑系统区菜单"));
                            if (!mainMenu.Hidden)
                                freeHTML.AppendFormat("<a style='line-height:26px;'  class='free_menu' href='{0}'>{1}</a><br/>", _HidePageURL, CommonHelper.GetResourceString("Menu_CS_RenderSystemMenu_HideSystemMenu_Description", "隐藏全部系统区菜单"));
                            else
                                freeHTML.AppendFormat("<a style='line-height:26px;'  class='free_menu' href='{0}'>{1}</a><br/>", _ShowPageURL, CommonHelper.GetResourceString("Menu_CS_RenderSystemMenu_ShowSystemMenu_Description", "显示全部系统区菜单"));
                            freeHTML.AppendFormat("<a style='line-height:26px;'  class='free_menu' href='{0}'>{1}</a><br/>", _OrderUpPageURL, CommonHelper.GetResourceString("Menu_CS_RenderSystemMenu_OrderUpSystemMenu_Description", "将当前条目前移"));
                            freeHTML.AppendFormat("<a style='line-height:26px;'  class='free_menu' href='{0}'>{1}</a><br/>", _OrderDownPageURL, CommonHelper.GetResourceString("Menu_CS_RenderSystemMenu_OrderDownSystemMenu_Description", "将当前条目后移"));
                            freeHTML.AppendFormat("<a style='line-height:26px;'  class='free_menu' href='{0}'>{1}</a><br/>", _DeletePageURL, CommonHelper.GetResourceString("Menu_CS_RenderSystemMenu_DeleteSystemMenu_Description", "删除全部系统区菜单"));
                            freeHTML.AppendFormat("<a style='line-height:26px;'  class='free_menu' href='{0}'>{1}</a>", _AddSubPageURL, CommonHelper.GetResourceString("Menu_CS_RenderSystemMenu_AddSubMenu_Description", "添加系统区菜单"));
                            freeHTML.AppendFormat("</td></tr></table></div>");

                            free_Menu_Type_Enum = (Free_Menu_Type_Enum)0;
                        }

                        // The hover entry shifts the background icon down 7px. This leaves room
                        // for the dropdown image that follows the anchor.
                        StringBuilder tmpHTML = new StringBuilder("");
                        tmpHTML.Append("<li class=\"directory collapsed\" style='background-position:left 7px;'>\n");
                        // Hovering the anchor shows the panel and leaving it hides the panel. The
                        // arguments are the icon, panel and cell ids, plus the lowercased
                        // menu-type name. The dropdown image's src is the HTML-escaped BaseUrl
                        // followed by the jQueryFileTree images path.
                        tmpHTML.AppendFormat("<a href=\"#\" rel=\"{0}:{1}/\" onmouseover='javascript:show_free_menu(\"free_menu_icon_main_{1}\",\"free_menu_panel_main_{1}\",\"free_menu_panel_cell_main_{1}\",\"{2}\");' onmouseout='javascript:hide_free_menu(\"free_menu_panel_main_{1}\");' {3}>{4}</a><img class='dropMenuIcon' id='free_menu_icon_main_{1}' src='{5}JavaScript/jQueryFileTree/images/dropdown.gif' />\n", KnowledgeDirectoryEnum.SubDirectory.ToString(), mainMenu.Item.ToString(), free_Menu_Type_Enum.ToString().ToLower(), style, title, CommonHelper.HtmlEscape(BaseUrl));
                        tmpHTML.Append("</li>\n");
                        Response.Write(tmpHTML.ToString());
                    }
                }
            }
            else if (currentDir == KnowledgeDirectoryEnum.SubDirectory)
            {
                // For the SubDirectory level, currentPageDir is a main menu's item id. The search
                // keeps the first main menu that matches.
                IList subMenus = null;
                MainMenu parentMenu = null;
                foreach (MainMenu parentTmp in Menu.MainMenus)
                {
                    // The search matches on Item only, so admin and community menus are not
                    // filtered out at this level.
                    if (parentTmp.Item == currentPageDir)
                    {
                        subMenus = parentTmp.SubMenus;
                        parentMenu = parentTmp;
                        break;
                    }
                }

                //OverviewPageMenu
                if (parentMenu.OverviewSubMenu != null && parentMenu.OverviewSubMenu.OverviewPageMenu != null)
                {
                    // The overview page's knowledge rows are written first, followed by the pager
                    // and then the non-overview sub menus.
                    PageMenu pageMenu = parentMenu.OverviewSubMenu.OverviewPageMenu;
                    // These two table names are passed to ExecuteStoredProcedure along with the
                    // parameters.
                    string[] cacheDependency = new string[2] { "Knowledge", "PageDirectory" };

                    // The parameters of KnowledgeGet are the user, the overview page's name, the
                    // thread culture name, and the page parsed from the marker.
                    PortalHashTable hashtable = new PortalHashTable();
                    hashtable.Add("User", UserName);
                    hashtable.Add("PageDirectoryName", pageMenu.Name);
                    hashtable.Add("Culture", System.Threading.Thread.CurrentThread.CurrentCulture.Name);
                    // CurrentPage is 1 unless the request carried a "<%pN%>" marker.
                    hashtable.Add("CurrentPage", currentPage);

                    PortalComponent.BL.DataAccess.ExecuteStoredProcedure executeStoredProcedure = new PortalComponent.BL.DataAccess.ExecuteStoredProcedure(PortalComponent.CommonHelper.BuiltInConnectionString, "KnowledgeGet", hashtable, cacheDependency);
                    // The result is cast to a DataSet and its tables are looked up by name.
                    // DataSet.Tables[name] returns null when no table has that name, which is why
                    // the null check follows.
                    DataSet dataSet = (DataSet)executeStoredProcedure.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.DataSet);
                    DataTable dataTable = dataSet.Tables["Knowledge"];
                    DataTable dataTablePageDirectory = dataSet.Tables["PageDirectory"];

                    // Every row overwrites this value with its PageCount column, so the last row
                    // decides paging. With no rows it stays 1 and no pager is written.
                    int pageCount = 1;

                    if (dataTable != null && dataTable.Rows.Count > 0)
                    {
                        foreach (DataRow r in dataTable.Rows)
                        {
                            int id = CommonHelper.ReplaceNullInt(r["ID"].ToString());
                            int pageDirectoryID = CommonHelper.ReplaceNullInt(r["PageDirectoryID"].ToString());
                            int serial = CommonHelper.ReplaceNullInt(r["Serial"].ToString());
                            bool hidden = CommonHelper.ReplaceNullBool(r["Hidden"].ToString(), false);
                            // The default for a missing Approved value follows the
                            // KnowledgeApprove option. It is 0 when the option reads "true" and 1
                            // otherwise, so rows only count as unapproved while approval is
                            // switched on.
                            int approved = 0; if (CommonHelper.GetOption("KnowledgeApprove").Trim().ToLower() == "true") approved = CommonHelper.ReplaceNullInt(r["Approved"].ToString(), 0); else approved = CommonHelper.ReplaceNullInt(r["Approved"].ToString(), 1);
                            DateTime updateTime = CommonHelper.ReplaceNullDateTime(r["UpdateTime"].ToString());
                            // A row without an EditorPermission value takes
                            // EditorPermissionEnum.Admin as its permission.
                            int editorPermission = CommonHelper.ReplaceNullInt(r["EditorPermission"].ToString(), (int)EditorPermissionEnum.Admin);
                            string title = CommonHelper.HtmlEscape(CommonHelper.ReplaceNullString(r["Title"].ToString()));
                            string tag = CommonHelper.ReplaceNullString(r["Tag"].ToString());
                            // Defaults to 1 when the column is empty.
                            pageCount = CommonHelper.ReplaceNullInt(r["PageCount"].ToString(), 1);

                            // The row's permission is raised to 1 in three cases. The user may be
                            // an admin or chief editor, a logged-in user's row may already carry
                            // 1, or the overview page menu may carry 1. Only a value of 1 turns on
                            // the row's hover tools.
                            if (Menu.UserAdmin == 1 || Menu.UserChiefEditor == 1 || (this.UserName.Trim().Length > 0 && editorPermission == 1) || pageMenu.EditorPermission == 1)
                                editorPermission = 1;

                            // The if/else chain below has no braces, and each else pairs with the
                            // nearest if. A hidden row is dimmed, and red as well when approval is
                            // on and Approved is not 1. A visible row is red only in that
                            // unapproved case. For example, option "true" with Hidden and Approved
                            // 0 gives red and dimmed.
                            string style = "";
                            if (hidden)
                                if (approved != 1 && CommonHelper.GetOption("KnowledgeApprove").Trim().ToLower() == "true")
                                    style = "style='color:#ff0000;-moz-opacity:0.6;opacity:.60;filter:alpha(opacity=60);zoom:1;'";
                                else
                                    style = "style='-moz-opacity:0.6;opacity:.60;filter:alpha(opacity=60);zoom:1;'";
                            else
                                if (approved != 1 && CommonHelper.GetOption("KnowledgeApprove").Trim().ToLower() == "true")
                                    style = "style='color:#ff0000;'";
                            // A missing KnowledgeType falls back to 1, which selects the general
                            // ModifyKnowledge page in the edit-tool branch.
                            int knowledgeType = CommonHelper.ReplaceNullInt(r["KnowledgeType"].ToString(), 1);
                            // The public URL is built from BaseUrl, the ContentUrlEntry segment,
                            // the culture, and "<page>_k<id>.aspx". A page "Intro" with row 57
                            // under culture "en-US" ends in "/en-US/Intro_k57.aspx".
                            string href = string.Format("{0}{1}/{2}/{3}_k{4}.aspx", BaseUrl, CommonHelper.ContentUrlEntry, System.Threading.Thread.CurrentThread.CurrentCulture.Name, pageMenu.Name, id.ToString());

                            string selectedRadioInputElement = "";
                            // Only the Show scenario gives knowledge rows a radio, valued with the
                            // escaped href. Reference and Move leave rows without one.
                            if (currentKnowledgeTreeScenario == KnowledgeTreeScenarioEnum.Show)
                            {
                                selectedRadioInputElement = string.Format("<input type='radio' id='radioKnowledgeItemKnowledge{0}' name='radioKnowledgeItem' value='{1}' onclick='javascript:document.getElementById(\"hiddenReturnValue\").value=this.value;' class='radio'  />", id.ToString(), CommonHelper.HtmlEscape(href));
                                strSelectedAElement = "";
                            }

                            // Rows are "file" items whose rel is the escaped href, not a
                            // "Level:id" value, so they are never parsed as dir.
                            if (!editTool || editorPermission != 1)
                            {
                                StringBuilder tmpHTML = new StringBuilder("");
                                tmpHTML.Append("<li class=\"file ext_aspx\">");
                                // The title is HTML-escaped when it is read from the row and
                                // passed through NoTitle here.
                                tmpHTML.AppendFormat("<a href=\"#\" rel=\"{0}\" {4} {1}>{2}</a>{3}", CommonHelper.HtmlEscape(href), style, PortalDataPresentation.ReflectionMethods.NoTitle(title), selectedRadioInputElement, strSelectedAElement);
                                tmpHTML.Append("</li>\n");
                                Response.Write(tmpHTML.ToString());
                            }
                            else
                            {
                                // Knowledge rows use type value 4 in every branch that lists them.
                                Free_Menu_Type_Enum free_Menu_Type_Enum = (Free_Menu_Type_Enum)(4);

                                string _ModifyURL = "";
                                // Type 1 and any unknown type open ModifyKnowledge.aspx with
                                // KnowledgeDirectory=Knowledge. Types 2 to 5 open
                                // ModifyMultiMedia, ModifyMap, ModifyOnlineDoc and ModifyFreeCode,
                                // passing only KnowledgeItem.
                                if (knowledgeType == 1)
                                {
                                    _ModifyURL = CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Admin/Knowledge/ModifyKnowledge.aspx", BaseUrl), pageMenu.Name, PageModeEnum.LimitedPage);
                                    _ModifyURL = string.Format("{0}&KnowledgeDirectory={1}&KnowledgeItem={2}&FromTree=true#UiBookmark", _ModifyURL, KnowledgeDirectoryEnum.Knowledge, id);
                                }
                                else if (knowledgeType == 2)
                                {
                                    // These type-specific editors receive only KnowledgeItem and
                                    // no directory value.
                                    _ModifyURL = CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Admin/Knowledge/ModifyMultiMedia.aspx", BaseUrl), pageMenu.Name, PageModeEnum.LimitedPage);
                                    _ModifyURL = string.Format("{0}&KnowledgeItem={1}&FromTree=true#UiBookmark", _ModifyURL, id);
                                }
                                else if (knowledgeType == 3)
                                {
                                    _ModifyURL = CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Admin/Knowledge/ModifyMap.aspx", BaseUrl), pageMenu.Name, PageModeEnum.LimitedPage);
                                    _ModifyURL = string.Format("{0}&KnowledgeItem={1}&FromTree=true#UiBookmark", _ModifyURL, id);
                                }
                                else if (knowledgeType == 4)
                                {
                                    _ModifyURL = CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Admin/Knowledge/ModifyOnlineDoc.aspx", BaseUrl), pageMenu.Name, PageModeEnum.LimitedPage);
                                    _ModifyURL = string.Format("{0}&KnowledgeItem={1}&FromTree=true#UiBookmark", _ModifyURL, id);
                                }
                                else if (knowledgeType == 5)
                                {
                                    _ModifyURL = CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Admin/Knowledge/ModifyFreeCode.aspx", BaseUrl), pageMenu.Name, PageModeEnum.LimitedPage);
                                    _ModifyURL = string.Format("{0}&KnowledgeItem={1}&FromTree=true#UiBookmark", _ModifyURL, id);
                                }
                                else
                                {
                                    _ModifyURL = CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Admin/Knowledge/ModifyKnowledge.aspx", BaseUrl), pageMenu.Name, PageModeEnum.LimitedPage);
                                    _ModifyURL = string.Format("{0}&KnowledgeDirectory={1}&KnowledgeItem={2}&FromTree=true#UiBookmark", _ModifyURL, KnowledgeDirectoryEnum.Knowledge, id);
                                }
                                // The Show, Hide, Order, Delete and Move links do not depend on
                                // the row's type.
                                string _ShowURL = CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Admin/Knowledge/ShowKnowledge.aspx", BaseUrl), pageMenu.Name, PageModeEnum.LimitedPage);
                                string _HideURL = CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Admin/Knowledge/HideKnowledge.aspx", BaseUrl), pageMenu.Name, PageModeEnum.LimitedPage);
                                string _OrderUpURL = CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Admin/Knowledge/OrderKnowledge.aspx", BaseUrl), pageMenu.Name, PageModeEnum.LimitedPage);
                                string _OrderDownURL = CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Admin/Knowledge/OrderKnowledge.aspx", BaseUrl), pageMenu.Name, PageModeEnum.LimitedPage);
                                // The Delete link returns to the tree page in DeletePage mode,
                                // under the active menu's context.
                                string _DeleteURL = CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Admin/Knowledge/ShowKnowledgeTree.aspx", BaseUrl), ActiveMenuName, PageModeEnum.DeletePage);
                                string _MoveURL = CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Admin/Knowledge/MoveKnowledge.aspx", BaseUrl), pageMenu.Name, PageModeEnum.LimitedPage);

                                _ShowURL = string.Format("{0}&KnowledgeDirectory={1}&KnowledgeItem={2}&FromTree=true#UiBookmark", _ShowURL, KnowledgeDirectoryEnum.Knowledge, id);
                                _HideURL = string.Format("{0}&KnowledgeDirectory={1}&KnowledgeItem={2}&FromTree=true#UiBookmark", _HideURL, KnowledgeDirectoryEnum.Knowledge, id);
                                _OrderUpURL = string.Format("{0}&KnowledgeDirectory={1}&KnowledgeItem={2}&Action=-1&FromTree=true#UiBookmark", _OrderUpURL, KnowledgeDirectoryEnum.Knowledge, id);
                                _OrderDownURL = string.Format("{0}&KnowledgeDirectory={1}&KnowledgeItem={2}&Action=1&FromTree=true#UiBookmark", _OrderDownURL, KnowledgeDirectoryEnum.Knowledge, id);
                                _DeleteURL = string.Format("{0}&KnowledgeDirectory={1}&KnowledgeItem={2}&FromTree=true#UiBookmark", _DeleteURL, KnowledgeDirectoryEnum.Knowledge, id);
                                // The Move link passes the row's PageDirectoryID as Parent.
                                _MoveURL = string.Format("{0}&KnowledgeDirectory={1}&KnowledgeItem={2}&Parent={3}&FromTree=true#UiBookmark", _MoveURL, KnowledgeDirectoryEnum.Knowledge, id, pageDirectoryID);

                                // The panel ids use the "knowledge" prefix with the row ID. The
                                // same ids are produced by the two other branches that list rows.
                                string hide_free_menu = string.Format("hide_free_menu(\"free_menu_panel_knowledge_{0}\");", id);
                                string keep_free_menu = string.Format("keep_free_menu(\"free_menu_panel_knowledge_{0}\");", id);
                                // This panel has a Move link where the menu-level panels have Add.
                                freeHTML.AppendFormat("<div style='width:0px;height:0px;'><table class='free_menu_panel_knowledge_center' id='free_menu_panel_knowledge_{0}' cellspacing='0' cellpadding='0' onmouseover='javascript:{1}' onmouseout='javascript:{2}'><tr><td class='free_menu_panel_knowledge_center' id='free_menu_panel_cell_knowledge_{0}'>", id, keep_free_menu, hide_free_menu);
                                freeHTML.AppendFormat("<a style='line-height:26px;'  class='free_menu' href='{0}'>{1}</a><br/>", _ModifyURL, CommonHelper.GetResourceString("KnowledgeGet_CS_Render_EditDescription", "直接编辑当前内容"));
                                if (!hidden)
                                    freeHTML.AppendFormat("<a style='line-height:26px;'  class='free_menu' href='{0}'>{1}</a><br/>", _HideURL, CommonHelper.GetResourceString("KnowledgeGet_CS_Render_HideDescription", "隐藏当前内容"));
                                else
                                    freeHTML.AppendFormat("<a style='line-height:26px;'  class='free_menu' href='{0}'>{1}</a><br/>", _ShowURL, CommonHelper.GetResourceString("KnowledgeGet_CS_Render_ShowDescription", "显示当前内容"));
                                freeHTML.AppendFormat("<a style='line-height:26px;'  class='free_menu' href='{0}'>{1}</a><br/>", _OrderUpURL, CommonHelper.GetResourceString("KnowledgeGet_CS_Render_OrderUpDescription", "将当前条目前移"));
                                freeHTML.AppendFormat("<a style='line-height:26px;'  class='free_menu' href='{0}'>{1}</a><br/>", _OrderDownURL, CommonHelper.GetResourceString("KnowledgeGet_CS_Render_OrderDownDescription", "将当前条目后移"));
                                freeHTML.AppendFormat("<a style='line-height:26px;'  class='free_menu' href='{0}'>{1}</a><br/>", _DeleteURL, CommonHelper.GetResourceString("KnowledgeGet_CS_Render_DeleteDescription", "删除当前内容"));
                                freeHTML.AppendFormat("<a style='line-height:26px;'  class='free_menu' href='{0}'>{1}</a>", _MoveURL, CommonHelper.GetResourceString("KnowledgeGet_CS_Render_MoveDescription", "将当前内容移动到别的目录"));
                                freeHTML.AppendFormat("</td></tr></table></div>");

                                StringBuilder tmpHTML = new StringBuilder("");
                                tmpHTML.Append("<li class=\"file ext_aspx\" style='background-position:left 7px;'>\n");
                                tmpHTML.AppendFormat("<a href=\"#\" rel=\"{0}\" onmouseover='javascript:show_free_menu(\"free_menu_icon_knowledge_{1}\",\"free_menu_panel_knowledge_{1}\",\"free_menu_panel_cell_knowledge_{1}\",\"{2}\");' onmouseout='javascript:hide_free_menu(\"free_menu_panel_knowledge_{1}\");' {3}>{4}</a><img class='dropMenuIcon' id='free_menu_icon_knowledge_{1}' src='{5}JavaScript/jQueryFileTree/images/dropdown.gif' />\n", CommonHelper.HtmlEscape(href), id, free_Menu_Type_Enum.ToString().ToLower(), style, PortalDataPresentation.ReflectionMethods.NoTitle(title), CommonHelper.HtmlEscape(BaseUrl));
                                tmpHTML.Append("</li>\n");
                                Response.Write(tmpHTML.ToString());
                            }
                        }
                    }
                    // The pager follows the rows. Each page anchor has the rel "SubDirectory:<main
                    // item><%pN%>/", so choosing page N re-enters this branch for the same main
                    // menu. Such a paged request runs the whole branch, so the sub menu items
                    // below are written again as well.
                    if (pageCount > 1)
                    {
                        StringBuilder tmpHTML = new StringBuilder("");
                        tmpHTML.Append("<li class=\"paging collapsed\">\n");
                        // Writes one anchor per page, from 1 to pageCount, and the current page
                        // gets class activePaging. For example, pageCount 3 with currentPage 2
                        // gives anchors 1, 2 and 3, with 2 marked active.
                        for (int i = 1; i <= pageCount; i++)
                            if (i == currentPage)
                                tmpHTML.AppendFormat("<a class=\"activePaging\" href=\"#\"  rel=\"{0}:{1}<%p{2}%>/\" style=\"border:solid 1px #c0c0c0;\">{2}</a> \n", KnowledgeDirectoryEnum.SubDirectory.ToString(), parentMenu.Item, i);
                            else
                                tmpHTML.AppendFormat("<a class=\"paging\" href=\"#\"  rel=\"{0}:{1}<%p{2}%>/\" style=\"border:solid 1px #c0c0c0;\">{2}</a> \n", KnowledgeDirectoryEnum.SubDirectory.ToString(), parentMenu.Item, i);
                        tmpHTML.Append("</li>\n");
                        Response.Write(tmpHTML.ToString());
                    }
                }

                // Sub menus are written after the overview rows.
                if (subMenus != null && subMenus.Count > 0)
                {
                    foreach (SubMenu subMenu in subMenus)
                    {
                        // The overview sub menu is skipped here because its page's rows are
                        // already listed above.
                        if (!subMenu.Overview)
                        {
                            string style = "";
                            if (subMenu.Hidden)
                                style = "style='-moz-opacity:0.6;opacity:.60;filter:alpha(opacity=60);zoom:1;'";

                            string selectedRadioInputElement = "";
                            string title = PortalDataPresentation.ReflectionMethods.NoTitle(CommonHelper.HtmlEscape(subMenu.Title));
                            // In Reference, a sub menu gets a radio only when its overview page
                            // exists and has knowledge for this user and culture.
                            if (currentKnowledgeTreeScenario == KnowledgeTreeScenarioEnum.Reference)
                            {
                                // The check is the same as at the main-menu level, but it uses the
                                // sub menu's own overview page.
                                if (subMenu.OverviewPageMenu != null && PortalComponent.BL.BLHelper.PageDirectoryHasKnowledge(UserName, subMenu.OverviewPageMenu.Name, System.Threading.Thread.CurrentThread.CurrentCulture.Name))
                                {
                                    string strCheckMark = "";
                                    if (selectedRadioID == subMenu.OverviewPageMenu.Item) strCheckMark = "checked";

                                    selectedRadioInputElement = string.Format("<input type='radio' id='radioKnowledgeItemPageMenu{0}' name='radioKnowledgeItem' value='{0}' onclick='javascript:document.getElementById(\"hiddenReturnValue\").value=this.value;' class='radio' {1} />", subMenu.OverviewPageMenu.Item.ToString(), strCheckMark);
                                }
                            }
                            else if (currentKnowledgeTreeScenario == KnowledgeTreeScenarioEnum.Move)
                            {
                                //如果备选父结点是副菜单
                                if (currentSourceKnowledgeDirectory == KnowledgeDirectoryEnum.PageDirectory || currentSourceKnowledgeDirectory == KnowledgeDirectoryEnum.Knowledge)
                                {
                                    // Stays 0 when the sub menu has no overview page.
                                    int pageMenuItem = 0;
                                    if (subMenu.OverviewPageMenu != null)
                                        pageMenuItem = subMenu.OverviewPageMenu.Item;

                                    string checkMark = "";
                                    // There are two cases. A PageDirectory source whose parent is
                                    // this sub menu matches, as does a Knowledge source whose
                                    // parent is this sub menu's overview page.
                                    if (currentSourceKnowledgeDirectory == KnowledgeDirectoryEnum.PageDirectory && subMenu.Item == sourceParent || currentSourceKnowledgeDirectory == KnowledgeDirectoryEnum.Knowledge && pageMenuItem == sourceParent)
                                    {
                                        title = string.Format("<span style='color:#ff0000;'>{0}</span>", title);
                                        checkMark = "checked";
                                    }
                                    // Radio values take the form "SubDirectory:<item>".
                                    selectedRadioInputElement = string.Format("<input type='radio' id='radioKnowledgeItemSubMenu{0}' name='radioKnowledgeItem' value='{1}:{0}' onclick='javascript:document.getElementById(\"hiddenReturnValue\").value=this.value;' class='radio' {2} />", subMenu.Item.ToString(), KnowledgeDirectoryEnum.SubDirectory.ToString(), checkMark);
                                }
                            }
                            else if (currentKnowledgeTreeScenario == KnowledgeTreeScenarioEnum.Show && subMenu.OverviewPageMenu != null)
                            {
                                // Show uses the sub menu's overview page URL as the radio value.
                                selectedRadioInputElement = string.Format("<input type='radio' id='radioKnowledgeItemPageMenu{0}' name='radioKnowledgeItem' value='{1}' onclick='javascript:document.getElementById(\"hiddenReturnValue\").value=this.value;' class='radio'  />", subMenu.OverviewPageMenu.Item.ToString(), CommonHelper.HtmlEscape(subMenu.OverviewPageMenu.Url));
                                strSelectedAElement = "";
                            }

                            // The permission is checked on the sub menu itself, not on its parent
                            // main menu.
                            if (!editTool || subMenu.EditorPermission != 1)
                            {
                                StringBuilder tmpHTML = new StringBuilder("");
                                tmpHTML.Append("<li class=\"directory collapsed\">");
                                // The rel "PageDirectory:<item>/" makes expanding this node list
                                // its page menus and overview rows.
                                tmpHTML.AppendFormat("<a href=\"#\" rel=\"{0}:{1}/\" {5} {2}>{3}</a>{4}", KnowledgeDirectoryEnum.PageDirectory.ToString(), subMenu.Item.ToString(), style, title, selectedRadioInputElement, strSelectedAElement);
                                tmpHTML.Append("</li>\n");
                                Response.Write(tmpHTML.ToString());
                            }
                            else
                            {
                                // Starts as type 1 and is set to 5 further down when the parent
                                // main menu is a system menu.
                                Free_Menu_Type_Enum free_Menu_Type_Enum = (Free_Menu_Type_Enum)(1);

                                string _ModifyPageURL = CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Admin/Knowledge/ModifyKnowledge.aspx", BaseUrl), subMenu.FirstVisiblePageMenuName, PageModeEnum.LimitedPage);
                                string _ShowPageURL = CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Admin/Knowledge/ShowKnowledge.aspx", BaseUrl), subMenu.FirstVisiblePageMenuName, PageModeEnum.LimitedPage);
                                string _HidePageURL = CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Admin/Knowledge/HideKnowledge.aspx", BaseUrl), subMenu.FirstVisiblePageMenuName, PageModeEnum.LimitedPage);
                                string _OrderUpPageURL = CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Admin/Knowledge/OrderKnowledge.aspx", BaseUrl), subMenu.FirstVisiblePageMenuName, PageModeEnum.LimitedPage);
                                string _OrderDownPageURL = CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Admin/Knowledge/OrderKnowledge.aspx", BaseUrl), subMenu.FirstVisiblePageMenuName, PageModeEnum.LimitedPage);
                                string _DeletePageURL = CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Admin/Knowledge/ShowKnowledgeTree.aspx", BaseUrl), ActiveMenuName, PageModeEnum.DeletePage);
                                // Sub menus get a Move link where main menus offer none.
                                string _MovePageURL = CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Admin/Knowledge/MoveKnowledge.aspx", BaseUrl), subMenu.FirstVisiblePageMenuName, PageModeEnum.LimitedPage);
                                string _AddSubPageURL = CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Admin/Knowledge/AddKnowledge.aspx", BaseUrl), subMenu.FirstVisiblePageMenuName, PageModeEnum.LimitedPage);

                                _ModifyPageURL = string.Format("{0}&KnowledgeDirectory={1}&KnowledgeItem={2}&FromTree=true#UiBookmark", _ModifyPageURL, KnowledgeDirectoryEnum.SubDirectory, subMenu.Item);
                                _ShowPageURL = string.Format("{0}&KnowledgeDirectory={1}&KnowledgeItem={2}&FromTree=true#UiBookmark", _ShowPageURL, KnowledgeDirectoryEnum.SubDirectory, subMenu.Item);
                                _HidePageURL = string.Format("{0}&KnowledgeDirectory={1}&KnowledgeItem={2}&FromTree=true#UiBookmark", _HidePageURL, KnowledgeDirectoryEnum.SubDirectory, subMenu.Item);
                                _OrderUpPageURL = string.Format("{0}&KnowledgeDirectory={1}&KnowledgeItem={2}&Action=-1&FromTree=true#UiBookmark", _OrderUpPageURL, KnowledgeDirectoryEnum.SubDirectory, subMenu.Item);
                                _OrderDownPageURL = string.Format("{0}&KnowledgeDirectory={1}&KnowledgeItem={2}&Action=1&FromTree=true#UiBookmark", _OrderDownPageURL, KnowledgeDirectoryEnum.SubDirectory, subMenu.Item);
                                _DeletePageURL = string.Format("{0}&KnowledgeDirectory={1}&KnowledgeItem={2}&FromTree=true#UiBookmark", _DeletePageURL, KnowledgeDirectoryEnum.SubDirectory, subMenu.Item);
                                // The Move link passes the sub menu's Parent as the Parent value.
                                _MovePageURL = string.Format("{0}&KnowledgeDirectory={1}&KnowledgeItem={2}&Parent={3}&FromTree=true#UiBookmark", _MovePageURL, KnowledgeDirectoryEnum.SubDirectory, subMenu.Item, subMenu.Parent);
                                // Add creates a page menu under this sub menu, so it passes the
                                // PageDirectory level with this sub menu's item as Parent.
                                _AddSubPageURL = string.Format("{0}&KnowledgeDirectory={1}&Parent={2}&FromTree=true#UiBookmark", _AddSubPageURL, KnowledgeDirectoryEnum.PageDirectory, subMenu.Item);

                                // Sub menu panels use the "sub" prefix to keep their ids distinct
                                // from the other levels.
                                string hide_free_menu = string.Format("hide_free_menu(\"free_menu_panel_sub_{0}\");", subMenu.Item);
                                string keep_free_menu = string.Format("keep_free_menu(\"free_menu_panel_sub_{0}\");", subMenu.Item);
                                freeHTML.AppendFormat("<div style='width:0px;height:0px;'><table class='free_menu_panel_sub_center' id='free_menu_panel_sub_{0}' cellspacing='0' cellpadding='0' onmouseover='javascript:{1}' onmouseout='javascript:{2}'><tr><td class='free_menu_panel_sub_center' id='free_menu_panel_cell_sub_{0}'>", subMenu.Item, keep_free_menu, hide_free_menu);
                                freeHTML.AppendFormat("<a style='line-height:26px;'  class='free_menu' href='{0}'>{1}</a><br/>", _ModifyPageURL, CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_EditSubKnowledge_Description", "直接编辑当前内容"));
                                if (!subMenu.Hidden)
                                    freeHTML.AppendFormat("<a style='line-height:26px;'  class='free_menu' href='{0}'>{1}</a><br/>", _HidePageURL, CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_HideSubKnowledge_Description", "隐藏当前内容"));
                                else
                                    freeHTML.AppendFormat("<a style='line-height:26px;'  class='free_menu' href='{0}'>{1}</a><br/>", _ShowPageURL, CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_ShowSubKnowledge_Description", "显示当前内容"));
                                freeHTML.AppendFormat("<a style='line-height:26px;'  class='free_menu' href='{0}'>{1}</a><br/>", _OrderUpPageURL, CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_OrderUpSubKnowledge_Description", "将当前条目前移"));
                                freeHTML.AppendFormat("<a style='line-height:26px;'  class='free_menu' href='{0}'>{1}</a><br/>", _OrderDownPageURL, CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_OrderDownSubKnowledge_Description", "将当前条目后移"));
                                freeHTML.AppendFormat("<a style='line-height:26px;'  class='free_menu' href='{0}'>{1}</a><br/>", _DeletePageURL, CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_DeleteSubKnowledge_Description", "删除当前内容"));
                                freeHTML.AppendFormat("<a style='line-height:26px;'  class='free_menu' href='{0}'>{1}</a><br/>", _MovePageURL, CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_MoveSubKnowledge_Description", "将当前内容移动到别的目录"));
                                freeHTML.AppendFormat("<a style='line-height:26px;'  class='free_menu' href='{0}'>{1}</a>", _AddSubPageURL, CommonHelper.GetResourceString("Menu_CS_RenderSystemMenu_AddPageMenu_Description", "在当前内容下增添新页面菜单条目"));
                                freeHTML.AppendFormat("</td></tr></table></div>");
                                // parentMenu is the main menu found by the search at the top of
                                // this branch.
                                if (!parentMenu.IsSystemMenu)
                                    free_Menu_Type_Enum = (Free_Menu_Type_Enum)(1);
                                else
                                    free_Menu_Type_Enum = (Free_Menu_Type_Enum)(5);

                                StringBuilder tmpHTML = new StringBuilder("");
                                tmpHTML.Append("<li class=\"directory collapsed\" style='background-position:left 7px;'>\n");
                                // The hover anchor's rel is the same "PageDirectory:<item>/" as in
                                // the plain entry, so expansion works the same way.
                                tmpHTML.AppendFormat("<a href=\"#\" rel=\"{0}:{1}/\" onmouseover='javascript:show_free_menu(\"free_menu_icon_sub_{1}\",\"free_menu_panel_sub_{1}\",\"free_menu_panel_cell_sub_{1}\",\"{2}\");' onmouseout='javascript:hide_free_menu(\"free_menu_panel_sub_{1}\");' {3}>{4}</a><img class='dropMenuIcon' id='free_menu_icon_sub_{1}' src='{5}JavaScript/jQueryFileTree/images/dropdown.gif' />\n", KnowledgeDirectoryEnum.PageDirectory.ToString(), subMenu.Item.ToString(), free_Menu_Type_Enum.ToString().ToLower(), style, title, CommonHelper.HtmlEscape(BaseUrl));
                                tmpHTML.Append("</li>\n");
                                Response.Write(tmpHTML.ToString());
                            }
                        }
                    }
                }
            }
            else if (currentDir == KnowledgeDirectoryEnum.PageDirectory)
            {
                // For the PageDirectory level, currentPageDir is a sub menu's item id, searched
                // for across the main menus.
                IList pageMenus = null;
                SubMenu parentMenu = null;
                MainMenu superMenu = null;
                // The page menu collection and its parent sub menu are taken from the sub menu
                // of a knowledge main menu whose item matches the requested id (community sub menus carry forum ids).
                foreach (MainMenu superTmp in Menu.MainMenus)
                    foreach (SubMenu tmp in superTmp.SubMenus)
                        if (tmp.Item == currentPageDir && !superTmp.IsAdminMenu && !superTmp.IsCommunityMenu)
                        {
                            // Holds the main menu that owns the matching sub menu.
                            superMenu = superTmp;
                            parentMenu = tmp;
                            pageMenus = tmp.PageMenus;
                            break;
                        }

                //OverviewPageMenu
                if (parentMenu.OverviewPageMenu != null)
                {
                    // Rows of the sub menu's overview page come first, before its page menus.
                    PageMenu pageMenu = parentMenu.OverviewPageMenu;
                    string[] cacheDependency = new string[2] { "Knowledge", "PageDirectory" };

                    PortalHashTable hashtable = new PortalHashTable();
                    hashtable.Add("User", UserName);
                    hashtable.Add("PageDirectoryName", pageMenu.Name);
                    hashtable.Add("Culture", System.Threading.Thread.CurrentThread.CurrentCulture.Name);
                    hashtable.Add("CurrentPage", currentPage);

                    // The query is the same as at the SubDirectory level, but for the sub menu's
                    // overview page.
                    PortalComponent.BL.DataAccess.ExecuteStoredProcedure executeStoredProcedure = new PortalComponent.BL.DataAccess.ExecuteStoredProcedure(PortalComponent.CommonHelper.BuiltInConnectionString, "KnowledgeGet", hashtable, cacheDependency);
                    DataSet dataSet = (DataSet)executeStoredProcedure.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.DataSet);
                    DataTable dataTable = dataSet.Tables["Knowledge"];
                    DataTable dataTablePageDirectory = dataSet.Tables["PageDirectory"];
       
                    // As at the SubDirectory level, the last row's PageCount decides paging.
                    int pageCount = 1;

                    // Rows are processed exactly as at the SubDirectory level.
                    if (dataTable != null && dataTable.Rows.Count > 0)
                    {
                        foreach (DataRow r in dataTable.Rows)
                        {
                            int id = CommonHelper.ReplaceNullInt(r["ID"].ToString());
                            int pageDirectoryID = CommonHelper.ReplaceNullInt(r["PageDirectoryID"].ToString());
                            int serial = CommonHelper.ReplaceNullInt(r["Serial"].ToString());
                            bool hidden = CommonHelper.ReplaceNullBool(r["Hidden"].ToString(), false);
                            // The default for a missing Approved value again depends on the
                            // KnowledgeApprove option.
                            int approved = 0; if (CommonHelper.GetOption("KnowledgeApprove").Trim().ToLower() == "true") approved = CommonHelper.ReplaceNullInt(r["Approved"].ToString(), 0); else approved = CommonHelper.ReplaceNullInt(r["Approved"].ToString(), 1);
                            DateTime updateTime = CommonHelper.ReplaceNullDateTime(r["UpdateTime"].ToString());
                            int editorPermission = CommonHelper.ReplaceNullInt(r["EditorPermission"].ToString(), (int)EditorPermissionEnum.Admin);

                            string title = CommonHelper.HtmlEscape(CommonHelper.ReplaceNullString(r["Title"].ToString()));
                            string tag = CommonHelper.ReplaceNullString(r["Tag"].ToString());
                            pageCount = CommonHelper.ReplaceNullInt(r["PageCount"].ToString(), 1);

                            // The overview page menu's permission can grant edit tools to all its
                            // rows.
                            if (Menu.UserAdmin == 1 || Menu.UserChiefEditor == 1 || (this.UserName.Trim().Length > 0 && editorPermission == 1) || pageMenu.EditorPermission == 1)
                                editorPermission = 1;

                            string style = "";
                            if (hidden)
                                if (approved != 1 && CommonHelper.GetOption("KnowledgeApprove").Trim().ToLower() == "true")
                                    style = "style='color:#ff0000;-moz-opacity:0.6;opacity:.60;filter:alpha(opacity=60);zoom:1;'";
                                else
                                    style = "style='-moz-opacity:0.6;opacity:.60;filter:alpha(opacity=60);zoom:1;'";
                            else
                                if (approved != 1 && CommonHelper.GetOption("KnowledgeApprove").Trim().ToLower() == "true")
                                    style = "style='color:#ff0000;'";
                            // Selects the edit page in the hover menu.
                            int knowledgeType = CommonHelper.ReplaceNullInt(r["KnowledgeType"].ToString(), 1);
                            // The URL is built from the overview page's name and the row ID.
                            string href = string.Format("{0}{1}/{2}/{3}_k{4}.aspx", BaseUrl, CommonHelper.ContentUrlEntry, System.Threading.Thread.CurrentThread.CurrentCulture.Name, pageMenu.Name, id.ToString());
                            string selectedRadioInputElement = "";
                            if (currentKnowledgeTreeScenario == KnowledgeTreeScenarioEnum.Show)
                            {
                                selectedRadioInputElement = string.Format("<input type='radio' id='radioKnowledgeItemKnowledge{0}' name='radioKnowledgeItem' value='{1}' onclick='javascript:document.getElementById(\"hiddenReturnValue\").value=this.value;' class='radio'  />", id.ToString(), CommonHelper.HtmlEscape(href));
                                strSelectedAElement = "";
                            }

                            // Whether the plain or hover entry is used is decided by the raised
                            // row permission.
                            if (!editTool || editorPermission != 1)
                            {
                                StringBuilder tmpHTML = new StringBuilder("");
                                tmpHTML.Append("<li class=\"file ext_aspx\">");
                                tmpHTML.AppendFormat("<a href=\"#\" rel=\"{0}\" {4} {1}>{2}</a>{3}", CommonHelper.HtmlEscape(href), style, PortalDataPresentation.ReflectionMethods.NoTitle(title), selectedRadioInputElement, strSelectedAElement);
                                tmpHTML.Append("</li>\n");
                                Response.Write(tmpHTML.ToString());
                            }
                            else
                            {
                                // Type value 4, as for rows at the other levels.
                                Free_Menu_Type_Enum free_Menu_Type_Enum = (Free_Menu_Type_Enum)(4);

                                string _ModifyURL = "";
                                // Editor pages are chosen by type, with the same mapping as at the
                                // SubDirectory level.
                                if (knowledgeType == 1)
                                {
                                    _ModifyURL = CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Admin/Knowledge/ModifyKnowledge.aspx", BaseUrl), pageMenu.Name, PageModeEnum.LimitedPage);
                                    _ModifyURL = string.Format("{0}&KnowledgeDirectory={1}&KnowledgeItem={2}&FromTree=true#UiBookmark", _ModifyURL, KnowledgeDirectoryEnum.Knowledge, id);
                                }
                                else if (knowledgeType == 2)
                                {
                                    _ModifyURL = CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Admin/Knowledge/ModifyMultiMedia.aspx", BaseUrl), pageMenu.Name, PageModeEnum.LimitedPage);
                                    _ModifyURL = string.Format("{0}&KnowledgeItem={1}&FromTree=true#UiBookmark", _ModifyURL, id);
                                }
                                else if (knowledgeType == 3)
                                {
                                    _ModifyURL = CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Admin/Knowledge/ModifyMap.aspx", BaseUrl), pageMenu.Name, PageModeEnum.LimitedPage);
                                    _ModifyURL = string.Format("{0}&KnowledgeItem={1}&FromTree=true#UiBookmark", _ModifyURL, id);
                                }
                                else if (knowledgeType == 4)
                                {
                                    _ModifyURL = CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Admin/Knowledge/ModifyOnlineDoc.aspx", BaseUrl), pageMenu.Name, PageModeEnum.LimitedPage);
                                    _ModifyURL = string.Format("{0}&KnowledgeItem={1}&FromTree=true#UiBookmark", _ModifyURL, id);
                                }
                                else if (knowledgeType == 5)
                                {
                                    _ModifyURL = CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Admin/Knowledge/ModifyFreeCode.aspx", BaseUrl), pageMenu.Name, PageModeEnum.LimitedPage);
                                    _ModifyURL = string.Format("{0}&KnowledgeItem={1}&FromTree=true#UiBookmark", _ModifyURL, id);
                                }
                                else
                                {
                                    _ModifyURL = CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Admin/Knowledge/ModifyKnowledge.aspx", BaseUrl), pageMenu.Name, PageModeEnum.LimitedPage);
                                    _ModifyURL = string.Format("{0}&KnowledgeDirectory={1}&KnowledgeItem={2}&FromTree=true#UiBookmark", _ModifyURL, KnowledgeDirectoryEnum.Knowledge, id);
                                }
                                string _ShowURL = CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Admin/Knowledge/ShowKnowledge.aspx", BaseUrl), pageMenu.Name, PageModeEnum.LimitedPage);
                                string _HideURL = CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Admin/Knowledge/HideKnowledge.aspx", BaseUrl), pageMenu.Name, PageModeEnum.LimitedPage);
                                string _OrderUpURL = CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Admin/Knowledge/OrderKnowledge.aspx", BaseUrl), pageMenu.Name, PageModeEnum.LimitedPage);
                                string _OrderDownURL = CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Admin/Knowledge/OrderKnowledge.aspx", BaseUrl), pageMenu.Name, PageModeEnum.LimitedPage);
                                string _DeleteURL = CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Admin/Knowledge/ShowKnowledgeTree.aspx", BaseUrl), ActiveMenuName, PageModeEnum.DeletePage);
                                string _MoveURL = CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Admin/Knowledge/MoveKnowledge.aspx", BaseUrl), pageMenu.Name, PageModeEnum.LimitedPage);

                                _ShowURL = string.Format("{0}&KnowledgeDirectory={1}&KnowledgeItem={2}&FromTree=true#UiBookmark", _ShowURL, KnowledgeDirectoryEnum.Knowledge, id);
                                _HideURL = string.Format("{0}&KnowledgeDirectory={1}&KnowledgeItem={2}&FromTree=true#UiBookmark", _HideURL, KnowledgeDirectoryEnum.Knowledge, id);
                                _OrderUpURL = string.Format("{0}&KnowledgeDirectory={1}&KnowledgeItem={2}&Action=-1&FromTree=true#UiBookmark", _OrderUpURL, KnowledgeDirectoryEnum.Knowledge, id);
                                _OrderDownURL = string.Format("{0}&KnowledgeDirectory={1}&KnowledgeItem={2}&Action=1&FromTree=true#UiBookmark", _OrderDownURL, KnowledgeDirectoryEnum.Knowledge, id);
                                _DeleteURL = string.Format("{0}&KnowledgeDirectory={1}&KnowledgeItem={2}&FromTree=true#UiBookmark", _DeleteURL, KnowledgeDirectoryEnum.Knowledge, id);
                                // The row's page directory is passed as Parent to the Move page.
                                _MoveURL = string.Format("{0}&KnowledgeDirectory={1}&KnowledgeItem={2}&Parent={3}&FromTree=true#UiBookmark", _MoveURL, KnowledgeDirectoryEnum.Knowledge, id, pageDirectoryID);

                                string hide_free_menu = string.Format("hide_free_menu(\"free_menu_panel_knowledge_{0}\");", id);
                                string keep_free_menu = string.Format("keep_free_menu(\"free_menu_panel_knowledge_{0}\");", id);
                                // This is the same panel markup as at the SubDirectory level.
                                freeHTML.AppendFormat("<div style='width:0px;height:0px;'><table class='free_menu_panel_knowledge_center' id='free_menu_panel_knowledge_{0}' cellspacing='0' cellpadding='0' onmouseover='javascript:{1}' onmouseout='javascript:{2}'><tr><td class='free_menu_panel_knowledge_center' id='free_menu_panel_cell_knowledge_{0}'>", id, keep_free_menu, hide_free_menu);
                                freeHTML.AppendFormat("<a style='line-height:26px;'  class='free_menu' href='{0}'>{1}</a><br/>", _ModifyURL, CommonHelper.GetResourceString("KnowledgeGet_CS_Render_EditDescription", "直接编辑当前内容"));
                                if (!hidden)
                                    freeHTML.AppendFormat("<a style='line-height:26px;'  class='free_menu' href='{0}'>{1}</a><br/>", _HideURL, CommonHelper.GetResourceString("KnowledgeGet_CS_Render_HideDescription", "隐藏当前内容"));
                                else
                                    freeHTML.AppendFormat("<a style='line-height:26px;'  class='free_menu' href='{0}'>{1}</a><br/>", _ShowURL, CommonHelper.GetResourceString("KnowledgeGet_CS_Render_ShowDescription", "显示当前内容"));
                                freeHTML.AppendFormat("<a style='line-height:26px;'  class='free_menu' href='{0}'>{1}</a><br/>", _OrderUpURL, CommonHelper.GetResourceString("KnowledgeGet_CS_Render_OrderUpDescription", "将当前条目前移"));
                                freeHTML.AppendFormat("<a style='line-height:26px;'  class='free_menu' href='{0}'>{1}</a><br/>", _OrderDownURL, CommonHelper.GetResourceString("KnowledgeGet_CS_Render_OrderDownDescription", "将当前条目后移"));
                                freeHTML.AppendFormat("<a style='line-height:26px;'  class='free_menu' href='{0}'>{1}</a><br/>", _DeleteURL, CommonHelper.GetResourceString("KnowledgeGet_CS_Render_DeleteDescription", "删除当前内容"));
                                freeHTML.AppendFormat("<a style='line-height:26px;'  class='free_menu' href='{0}'>{1}</a>", _MoveURL, CommonHelper.GetResourceString("KnowledgeGet_CS_Render_MoveDescription", "将当前内容移动到别的目录"));
                                freeHTML.AppendFormat("</td></tr></table></div>");

                                StringBuilder tmpHTML = new StringBuilder("");
                                tmpHTML.Append("<li class=\"file ext_aspx\" style='background-position:left 7px;'>\n");
                                tmpHTML.AppendFormat("<a href=\"#\" rel=\"{0}\" onmouseover='javascript:show_free_menu(\"free_menu_icon_knowledge_{1}\",\"free_menu_panel_knowledge_{1}\",\"free_menu_panel_cell_knowledge_{1}\",\"{2}\");' onmouseout='javascript:hide_free_menu(\"free_menu_panel_knowledge_{1}\");' {3}>{4}</a><img class='dropMenuIcon' id='free_menu_icon_knowledge_{1}' src='{5}JavaScript/jQueryFileTree/images/dropdown.gif' />\n", CommonHelper.HtmlEscape(href), id, free_Menu_Type_Enum.ToString().ToLower(), style, PortalDataPresentation.ReflectionMethods.NoTitle(title), CommonHelper.HtmlEscape(BaseUrl));
                                tmpHTML.Append("</li>\n");
                                Response.Write(tmpHTML.ToString());
                            }
                        }
                    }
                    // Pager for the overview page's rows.
                    if (pageCount > 1)
                    {
                        StringBuilder tmpHTML = new StringBuilder("");
                        tmpHTML.Append("<li class=\"paging collapsed\">\n");
                        // These rels point to "Knowledge:<overview page item><%pN%>/" rather than
                        // the PageDirectory level. A page change therefore goes to the Knowledge
                        // branch and returns only rows, not the page menus again.
                        for (int i = 1; i <= pageCount; i++)
                            if (i == currentPage)
                                tmpHTML.AppendFormat("<a class=\"activePaging\" href=\"#\"  rel=\"{0}:{1}<%p{2}%>/\" style=\"border:solid 1px #c0c0c0;\">{2}</a> \n", KnowledgeDirectoryEnum.Knowledge.ToString(), pageMenu.Item, i);
                            else
                                tmpHTML.AppendFormat("<a class=\"paging\" href=\"#\"  rel=\"{0}:{1}<%p{2}%>/\" style=\"border:solid 1px #c0c0c0;\">{2}</a> \n", KnowledgeDirectoryEnum.Knowledge.ToString(), pageMenu.Item, i);
                        tmpHTML.Append("</li>\n");
                        Response.Write(tmpHTML.ToString());
                    }
                }

                // Page menus are written after the pager.
                if (pageMenus != null && pageMenus.Count > 0)
                {

                    foreach (PageMenu pageMenu in pageMenus)
                    {
                        // The overview page menu is skipped because its rows are listed above.
                        if (!pageMenu.Overview)
                        {
                            string style = "";
                            if (pageMenu.Hidden)
                                style = "style='-moz-opacity:0.6;opacity:.60;filter:alpha(opacity=60);zoom:1;'";

                            string selectedRadioInputElement = "";
                            string title = PortalDataPresentation.ReflectionMethods.NoTitle(CommonHelper.HtmlEscape(pageMenu.Title));
                            // Unlike the main and sub levels, every page menu gets a Reference
                            // radio, with no check for knowledge.
                            if (currentKnowledgeTreeScenario == KnowledgeTreeScenarioEnum.Reference)
                            {
                                string strCheckMark = "";
                                // Pre-checked when the page menu's own item equals
                                // SelectedRadioID.
                                if (selectedRadioID == pageMenu.Item) strCheckMark = "checked";

                                selectedRadioInputElement = string.Format("<input type='radio' id='radioKnowledgeItemPageMenu{0}' name='radioKnowledgeItem' value='{0}' onclick='javascript:document.getElementById(\"hiddenReturnValue\").value=this.value;' class='radio' {1} />", pageMenu.Item.ToString(), strCheckMark);
                            }
                            else if (currentKnowledgeTreeScenario == KnowledgeTreeScenarioEnum.Move)
                            {
                                // Page menus are Move targets only for Knowledge sources.
                                if (currentSourceKnowledgeDirectory == KnowledgeDirectoryEnum.Knowledge)
                                {
                                    string checkMark = "";
                                    if (pageMenu.Item == sourceParent)
                                    {
                                        title = string.Format("<span style='color:#ff0000;'>{0}</span>", title);
                                        checkMark = "checked";
                                    }
                                    // Radio values take the form "PageDirectory:<item>".
                                    selectedRadioInputElement = string.Format("<input type='radio' id='radioKnowledgeItemPageMenu{0}' name='radioKnowledgeItem' value='{1}:{0}' onclick='javascript:document.getElementById(\"hiddenReturnValue\").value=this.value;' class='radio' {2} />", pageMenu.Item.ToString(), KnowledgeDirectoryEnum.PageDirectory.ToString(), checkMark);
                                }
                            }
                            else if (currentKnowledgeTreeScenario == KnowledgeTreeScenarioEnum.Show)
                            {
                                // Show uses the page menu's own URL.
                                selectedRadioInputElement = string.Format("<input type='radio' id='radioKnowledgeItemPageMenu{0}' name='radioKnowledgeItem' value='{1}' onclick='javascript:document.getElementById(\"hiddenReturnValue\").value=this.value;' class='radio' />", pageMenu.Item.ToString(), CommonHelper.HtmlEscape(pageMenu.Url));
                                strSelectedAElement = "";
                            }

                            // Plain entries are used unless the edit tool is on and the page
                            // menu's permission is 1.
                            if (!editTool || pageMenu.EditorPermission != 1)
                            {
                                StringBuilder tmpHTML = new StringBuilder("");
                                tmpHTML.Append("<li class=\"directory collapsed\">");
                                tmpHTML.AppendFormat("<a href=\"#\" rel=\"{0}:{1}/\" {5} {2}>{3}</a>{4}", KnowledgeDirectoryEnum.Knowledge.ToString(), pageMenu.Item.ToString(), style, title, selectedRadioInputElement, strSelectedAElement);
                                tmpHTML.Append("</li>\n");
                                Response.Write(tmpHTML.ToString());
                            }
                            else
                            {
                                // Page menus use type value 3.
                                Free_Menu_Type_Enum free_Menu_Type_Enum = (Free_Menu_Type_Enum)(3);

                                string _ModifyPageURL = CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Admin/Knowledge/ModifyKnowledge.aspx", BaseUrl), pageMenu.Name, PageModeEnum.LimitedPage);
                                string _ShowPageURL = CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Admin/Knowledge/ShowKnowledge.aspx", BaseUrl), pageMenu.Name, PageModeEnum.LimitedPage);
                                string _HidePageURL = CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Admin/Knowledge/HideKnowledge.aspx", BaseUrl), pageMenu.Name, PageModeEnum.LimitedPage);
                                string _OrderUpPageURL = CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Admin/Knowledge/OrderKnowledge.aspx", BaseUrl), pageMenu.Name, PageModeEnum.LimitedPage);
                                string _OrderDownPageURL = CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Admin/Knowledge/OrderKnowledge.aspx", BaseUrl), pageMenu.Name, PageModeEnum.LimitedPage);
                                string _DeletePageURL = CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Admin/Knowledge/ShowKnowledgeTree.aspx", BaseUrl), ActiveMenuName, PageModeEnum.DeletePage);
                                string _MovePageURL = CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Admin/Knowledge/MoveKnowledge.aspx", BaseUrl), pageMenu.Name, PageModeEnum.LimitedPage);
                                // Page menus get a Home link in place of Add.
                                string _HomePageURL = CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Admin/Knowledge/HomeKnowledge.aspx", BaseUrl), pageMenu.Name, PageModeEnum.LimitedPage);

                                // Links pass the PageDirectory level with the page menu's item.
                                _ModifyPageURL = string.Format("{0}&KnowledgeDirectory={1}&KnowledgeItem={2}&FromTree=true#UiBookmark", _ModifyPageURL, KnowledgeDirectoryEnum.PageDirectory, pageMenu.Item);
                                _ShowPageURL = string.Format("{0}&KnowledgeDirectory={1}&KnowledgeItem={2}&FromTree=true#UiBookmark", _ShowPageURL, KnowledgeDirectoryEnum.PageDirectory, pageMenu.Item);
                                _HidePageURL = string.Format("{0}&KnowledgeDirectory={1}&KnowledgeItem={2}&FromTree=true#UiBookmark", _HidePageURL, KnowledgeDirectoryEnum.PageDirectory, pageMenu.Item);
                                _OrderUpPageURL = string.Format("{0}&KnowledgeDirectory={1}&KnowledgeItem={2}&Action=-1&FromTree=true#UiBookmark", _OrderUpPageURL, KnowledgeDirectoryEnum.PageDirectory, pageMenu.Item);
                                _OrderDownPageURL = string.Format("{0}&KnowledgeDirectory={1}&KnowledgeItem={2}&Action=1&FromTree=true#UiBookmark", _OrderDownPageURL, KnowledgeDirectoryEnum.PageDirectory, pageMenu.Item);
                                _DeletePageURL = string.Format("{0}&KnowledgeDirectory={1}&KnowledgeItem={2}#UiBookmark", _DeletePageURL, KnowledgeDirectoryEnum.PageDirectory, pageMenu.Item);
                                // Move passes the page menu's Parent as Parent.
                                _MovePageURL = string.Format("{0}&KnowledgeDirectory={1}&KnowledgeItem={2}&Parent={3}&FromTree=true#UiBookmark", _MovePageURL, KnowledgeDirectoryEnum.PageDirectory, pageMenu.Item, pageMenu.Parent);
                                // Home targets HomeKnowledge.aspx.
                                _HomePageURL = string.Format("{0}&KnowledgeDirectory={1}&KnowledgeItem={2}&FromTree=true#UiBookmark", _HomePageURL, KnowledgeDirectoryEnum.PageDirectory, pageMenu.Item);

                                // Page menu panels use the "page" prefix to keep their ids
                                // distinct.
                                string hide_free_menu = string.Format("hide_free_menu(\"free_menu_panel_page_{0}\");", pageMenu.Item);
                                string keep_free_menu = string.Format("keep_free_menu(\"free_menu_panel_page_{0}\");", pageMenu.Item);
                                freeHTML.AppendFormat("<div style='width:0px;height:0px;'><table class='free_menu_panel_page_center' id='free_menu_panel_page_{0}' cellspacing='0' cellpadding='0' onmouseover='javascript:{1}' onmouseout='javascript:{2}'><tr><td class='free_menu_panel_page_center' id='free_menu_panel_cell_page_{0}'>", pageMenu.Item, keep_free_menu, hide_free_menu);
                                freeHTML.AppendFormat("<a style='line-height:26px;'  class='free_menu' href='{0}'>{1}</a><br/>", _ModifyPageURL, CommonHelper.GetResourceString("Menu_CS_RenderPageMenu_EditPageKnowledge_Description", "直接编辑当前内容"));
                                if (!pageMenu.Hidden)
                                    freeHTML.AppendFormat("<a style='line-height:26px;'  class='free_menu' href='{0}'>{1}</a><br/>", _HidePageURL, CommonHelper.GetResourceString("Menu_CS_RenderPageMenu_HidePageKnowledge_Description", "隐藏当前内容"));
                                else
                                    freeHTML.AppendFormat("<a style='line-height:26px;'  class='free_menu' href='{0}'>{1}</a><br/>", _ShowPageURL, CommonHelper.GetResourceString("Menu_CS_RenderPageMenu_ShowPageKnowledge_Description", "显示当前内容"));
                                freeHTML.AppendFormat("<a style='line-height:26px;'  class='free_menu' href='{0}'>{1}</a><br/>", _OrderUpPageURL, CommonHelper.GetResourceString("Menu_CS_RenderPageMenu_OrderUpPageKnowledge_Description", "将当前条目前移"));
                                freeHTML.AppendFormat("<a style='line-height:26px;'  class='free_menu' href='{0}'>{1}</a><br/>", _OrderDownPageURL, CommonHelper.GetResourceString("Menu_CS_RenderPageMenu_OrderDownPageKnowledge_Description", "将当前条目后移"));
                                freeHTML.AppendFormat("<a style='line-height:26px;'  class='free_menu' href='{0}'>{1}</a><br/>", _DeletePageURL, CommonHelper.GetResourceString("Menu_CS_RenderPageMenu_DeletePageKnowledge_Description", "删除当前内容"));
                                freeHTML.AppendFormat("<a style='line-height:26px;'  class='free_menu' href='{0}'>{1}</a><br/>", _MovePageURL, CommonHelper.GetResourceString("Menu_CS_RenderPageMenu_MovePageKnowledge_Description", "将当前内容移动到别的目录"));
                                // Home is the last link in the page menu panel.
                                freeHTML.AppendFormat("<a style='line-height:26px;'  class='free_menu' href='{0}'>{1}</a>", _HomePageURL, CommonHelper.GetResourceString("Menu_CS_RenderPageMenu_HomePageKnowledge_Description", "设为首页"));
                                freeHTML.AppendFormat("</td></tr></table></div>");

                                free_Menu_Type_Enum = (Free_Menu_Type_Enum)(3);

                                StringBuilder tmpHTML = new StringBuilder("");
                                tmpHTML.Append("<li class=\"directory collapsed\" style='background-position:left 7px;'>\n");
                                // The rel "Knowledge:<item>/" makes expanding a page menu list
                                // only its rows.
                                tmpHTML.AppendFormat("<a href=\"#\" rel=\"{0}:{1}/\" onmouseover='javascript:show_free_menu(\"free_menu_icon_page_{1}\",\"free_menu_panel_page_{1}\",\"free_menu_panel_cell_page_{1}\",\"{2}\");' onmouseout='javascript:hide_free_menu(\"free_menu_panel_page_{1}\");' {3}>{4}</a><img class='dropMenuIcon' id='free_menu_icon_page_{1}' src='{5}JavaScript/jQueryFileTree/images/dropdown.gif' />\n", KnowledgeDirectoryEnum.Knowledge.ToString(), pageMenu.Item.ToString(), free_Menu_Type_Enum.ToString().ToLower(), style, title, CommonHelper.HtmlEscape(BaseUrl));
                                tmpHTML.Append("</li>\n");
                                Response.Write(tmpHTML.ToString());
                            }
                        }
                    }
                }
            }
            else //KnowledgeDirectoryEnum.Knowledge
            {
                // At the Knowledge level, currentPageDir is a page menu id. UIHelper turns it into
                // the page directory name that KnowledgeGet and the URLs use.
                string strPageDirectoryName = UIHelper.GetPageDirectoryNameFromPageDirectoryID(this.UserName, currentPageDir);
                PageMenu parentPageMenu = null;
                // Stays 0 when no page menu matches, and then the page grants no edit tools.
                int editorPermission = 0;
                // Three nested loops search every main and sub menu, with no admin or community
                // filter. Each level breaks once a match is found.
                foreach (MainMenu mainMenuTmp in Menu.MainMenus)
                {
                    foreach (SubMenu subMenuTmp in mainMenuTmp.SubMenus)
                    {
                        // The first page menu whose Item equals the requested id wins.
                        foreach (PageMenu pageMenuTmp in subMenuTmp.PageMenus)
                            if (pageMenuTmp.Item == currentPageDir)
                            {
                                parentPageMenu = pageMenuTmp;
                                // The page menu's permission is copied so it can grant edit tools
                                // to all its rows.
                                editorPermission = pageMenuTmp.EditorPermission;
                                break;
                            }
                        if (parentPageMenu != null)
                            break;
                    }
                    if (parentPageMenu != null)
                        break;
                }

                // This is the same stored-procedure call as the other branches, but it takes the
                // name looked up above.
                string[] cacheDependency = new string[2] { "Knowledge", "PageDirectory" };

                PortalHashTable hashtable = new PortalHashTable();
                hashtable.Add("User", UserName);
                // The page directory name is the one resolved by UIHelper, not the name on the
                // found page menu.
                hashtable.Add("PageDirectoryName", strPageDirectoryName);
                hashtable.Add("Culture", System.Threading.Thread.CurrentThread.CurrentCulture.Name);
                hashtable.Add("CurrentPage", currentPage);

                PortalComponent.BL.DataAccess.ExecuteStoredProcedure executeStoredProcedure = new PortalComponent.BL.DataAccess.ExecuteStoredProcedure(PortalComponent.CommonHelper.BuiltInConnectionString, "KnowledgeGet", hashtable, cacheDependency);
                DataSet dataSet = (DataSet)executeStoredProcedure.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.DataSet);
                DataTable dataTable = dataSet.Tables["Knowledge"];
                DataTable dataTablePageDirectory = dataSet.Tables["PageDirectory"];

                int pageCount = 1;

                if (dataTable != null && dataTable.Rows.Count > 0)
                {
                    foreach (DataRow r in dataTable.Rows)
                    {
                        int id = CommonHelper.ReplaceNullInt(r["ID"].ToString());
                        int pageDirectoryID = CommonHelper.ReplaceNullInt(r["PageDirectoryID"].ToString());
                        int serial = CommonHelper.ReplaceNullInt(r["Serial"].ToString());
                        bool hidden = CommonHelper.ReplaceNullBool(r["Hidden"].ToString(), false);
                        int approved = 0; if (CommonHelper.GetOption("KnowledgeApprove").Trim().ToLower() == "true") approved = CommonHelper.ReplaceNullInt(r["Approved"].ToString(), 0); else approved = CommonHelper.ReplaceNullInt(r["Approved"].ToString(), 1);
                        DateTime updateTime = CommonHelper.ReplaceNullDateTime(r["UpdateTime"].ToString());
                        // Named editorPermission1 to keep it apart from the page-level permission
                        // read above.
                        int editorPermission1 = CommonHelper.ReplaceNullInt(r["EditorPermission"].ToString(), (int)EditorPermissionEnum.Admin);

                        string title = CommonHelper.HtmlEscape(CommonHelper.ReplaceNullString(r["Title"].ToString()));
                        string tag = CommonHelper.ReplaceNullString(r["Tag"].ToString());
                        pageCount = CommonHelper.ReplaceNullInt(r["PageCount"].ToString(), 1);

                        // A row gets edit tools if the user is an admin or chief editor, if a
                        // logged-in user's row already carries 1, or if the page carries 1.
                        if (Menu.UserAdmin == 1 || Menu.UserChiefEditor == 1 || (this.UserName.Trim().Length > 0 && editorPermission1 == 1) || editorPermission == 1)
                            editorPermission1 = 1;

                        string style = "";
                        if (hidden)
                            if (approved != 1 && CommonHelper.GetOption("KnowledgeApprove").Trim().ToLower() == "true")
                                style = "style='color:#ff0000;-moz-opacity:0.6;opacity:.60;filter:alpha(opacity=60);zoom:1;'";
                            else
                                style = "style='-moz-opacity:0.6;opacity:.60;filter:alpha(opacity=60);zoom:1;'";
                        else
                            if (approved != 1 && CommonHelper.GetOption("KnowledgeApprove").Trim().ToLower() == "true")
                                style = "style='color:#ff0000;'";

                        int knowledgeType = CommonHelper.ReplaceNullInt(r["KnowledgeType"].ToString(), 1);
                        // The URL uses the resolved page directory name.
                        string href = string.Format("{0}{1}/{2}/{3}_k{4}.aspx", BaseUrl, CommonHelper.ContentUrlEntry, System.Threading.Thread.CurrentThread.CurrentCulture.Name, strPageDirectoryName, id.ToString());
                        string selectedRadioInputElement = "";
                        if (currentKnowledgeTreeScenario == KnowledgeTreeScenarioEnum.Show)
                        {
                            selectedRadioInputElement = string.Format("<input type='radio' id='radioKnowledgeItemKnowledge{0}' name='radioKnowledgeItem' value='{1}' onclick='javascript:document.getElementById(\"hiddenReturnValue\").value=this.value;' class='radio'  />", id.ToString(), CommonHelper.HtmlEscape(href));
                            strSelectedAElement = "";
                        }

                        // Plain or hover, chosen by the raised row permission.
                        if (!editTool || editorPermission1 != 1)
                        {
                            StringBuilder tmpHTML = new StringBuilder("");
                            tmpHTML.Append("<li class=\"file ext_aspx\">");
                            tmpHTML.AppendFormat("<a href=\"#\" rel=\"{0}\" {4} {1}>{2}</a>{3}", CommonHelper.HtmlEscape(href), style, PortalDataPresentation.ReflectionMethods.NoTitle(title), selectedRadioInputElement, strSelectedAElement);
                            tmpHTML.Append("</li>\n");
                            Response.Write(tmpHTML.ToString());
                        }
                        else
                        {
                            // Type value 4, as at the other levels.
                            Free_Menu_Type_Enum free_Menu_Type_Enum = (Free_Menu_Type_Enum)(4);

                            string _ModifyURL = "";
                            // Editor pages are chosen by knowledge type, with the same mapping as
                            // at the other levels.
                            if (knowledgeType == 1)
                            {
                                _ModifyURL = CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Admin/Knowledge/ModifyKnowledge.aspx", BaseUrl), strPageDirectoryName, PageModeEnum.LimitedPage);
                                _ModifyURL = string.Format("{0}&KnowledgeDirectory={1}&KnowledgeItem={2}&FromTree=true#UiBookmark", _ModifyURL, KnowledgeDirectoryEnum.Knowledge, id);
                            }
                            else if (knowledgeType == 2)
                            {
                                _ModifyURL = CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Admin/Knowledge/ModifyMultiMedia.aspx", BaseUrl), strPageDirectoryName, PageModeEnum.LimitedPage);
                                _ModifyURL = string.Format("{0}&KnowledgeItem={1}&FromTree=true#UiBookmark", _ModifyURL, id);
                            }
                            else if (knowledgeType == 3)
                            {
                                _ModifyURL = CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Admin/Knowledge/ModifyMap.aspx", BaseUrl), strPageDirectoryName, PageModeEnum.LimitedPage);
                                _ModifyURL = string.Format("{0}&KnowledgeItem={1}&FromTree=true#UiBookmark", _ModifyURL, id);
                            }
                            else if (knowledgeType == 4)
                            {
                                _ModifyURL = CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Admin/Knowledge/ModifyOnlineDoc.aspx", BaseUrl), strPageDirectoryName, PageModeEnum.LimitedPage);
                                _ModifyURL = string.Format("{0}&KnowledgeItem={1}&FromTree=true#UiBookmark", _ModifyURL, id);
                            }
                            else if (knowledgeType == 5)
                            {
                                _ModifyURL = CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Admin/Knowledge/ModifyFreeCode.aspx", BaseUrl), strPageDirectoryName, PageModeEnum.LimitedPage);
                                _ModifyURL = string.Format("{0}&KnowledgeItem={1}&FromTree=true#UiBookmark", _ModifyURL, id);
                            }
                            else
                            {
                                _ModifyURL = CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Admin/Knowledge/ModifyKnowledge.aspx", BaseUrl), strPageDirectoryName, PageModeEnum.LimitedPage);
                                _ModifyURL = string.Format("{0}&KnowledgeDirectory={1}&KnowledgeItem={2}&FromTree=true#UiBookmark", _ModifyURL, KnowledgeDirectoryEnum.Knowledge, id);
                            }
                            string _ShowURL = CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Admin/Knowledge/ShowKnowledge.aspx", BaseUrl), strPageDirectoryName, PageModeEnum.LimitedPage);
                            string _HideURL = CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Admin/Knowledge/HideKnowledge.aspx", BaseUrl), strPageDirectoryName, PageModeEnum.LimitedPage);
                            string _OrderUpURL = CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Admin/Knowledge/OrderKnowledge.aspx", BaseUrl), strPageDirectoryName, PageModeEnum.LimitedPage);
                            string _OrderDownURL = CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Admin/Knowledge/OrderKnowledge.aspx", BaseUrl), strPageDirectoryName, PageModeEnum.LimitedPage);
                            string _DeleteURL = CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Admin/Knowledge/ShowKnowledgeTree.aspx", BaseUrl), ActiveMenuName, PageModeEnum.DeletePage);
                            string _MoveURL = CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Admin/Knowledge/MoveKnowledge.aspx", BaseUrl), strPageDirectoryName, PageModeEnum.LimitedPage);

                            _ShowURL = string.Format("{0}&KnowledgeDirectory={1}&KnowledgeItem={2}&FromTree=true#UiBookmark", _ShowURL, KnowledgeDirectoryEnum.Knowledge, id);
                            _HideURL = string.Format("{0}&KnowledgeDirectory={1}&KnowledgeItem={2}&FromTree=true#UiBookmark", _HideURL, KnowledgeDirectoryEnum.Knowledge, id);
                            _OrderUpURL = string.Format("{0}&KnowledgeDirectory={1}&KnowledgeItem={2}&Action=-1&FromTree=true#UiBookmark", _OrderUpURL, KnowledgeDirectoryEnum.Knowledge, id);
                            _OrderDownURL = string.Format("{0}&KnowledgeDirectory={1}&KnowledgeItem={2}&Action=1&FromTree=true#UiBookmark", _OrderDownURL, KnowledgeDirectoryEnum.Knowledge, id);
                            _DeleteURL = string.Format("{0}&KnowledgeDirectory={1}&KnowledgeItem={2}&FromTree=true#UiBookmark", _DeleteURL, KnowledgeDirectoryEnum.Knowledge, id);
                            // The Move link passes the row's PageDirectoryID as Parent.
                            _MoveURL = string.Format("{0}&KnowledgeDirectory={1}&KnowledgeItem={2}&Parent={3}&FromTree=true#UiBookmark", _MoveURL, KnowledgeDirectoryEnum.Knowledge, id, pageDirectoryID);

                            string hide_free_menu = string.Format("hide_free_menu(\"free_menu_panel_knowledge_{0}\");", id);
                            string keep_free_menu = string.Format("keep_free_menu(\"free_menu_panel_knowledge_{0}\");", id);
                            // This is the same panel structure as at the other levels.
                            freeHTML.AppendFormat("<div style='width:0px;height:0px;'><table class='free_menu_panel_knowledge_center' id='free_menu_panel_knowledge_{0}' cellspacing='0' cellpadding='0' onmouseover='javascript:{1}' onmouseout='javascript:{2}'><tr><td class='free_menu_panel_knowledge_center' id='free_menu_panel_cell_knowledge_{0}'>", id, keep_free_menu, hide_free_menu);
                            freeHTML.AppendFormat("<a style='line-height:26px;'  class='free_menu' href='{0}'>{1}</a><br/>", _ModifyURL, CommonHelper.GetResourceString("KnowledgeGet_CS_Render_EditDescription", "直接编辑当前内容"));
                            if (!hidden)
                                freeHTML.AppendFormat("<a style='line-height:26px;'  class='free_menu' href='{0}'>{1}</a><br/>", _HideURL, CommonHelper.GetResourceString("KnowledgeGet_CS_Render_HideDescription", "隐藏当前内容"));
                            else
                                freeHTML.AppendFormat("<a style='line-height:26px;'  class='free_menu' href='{0}'>{1}</a><br/>", _ShowURL, CommonHelper.GetResourceString("KnowledgeGet_CS_Render_ShowDescription", "显示当前内容"));
                            freeHTML.AppendFormat("<a style='line-height:26px;'  class='free_menu' href='{0}'>{1}</a><br/>", _OrderUpURL, CommonHelper.GetResourceString("KnowledgeGet_CS_Render_OrderUpDescription", "将当前条目前移"));
                            freeHTML.AppendFormat("<a style='line-height:26px;'  class='free_menu' href='{0}'>{1}</a><br/>", _OrderDownURL, CommonHelper.GetResourceString("KnowledgeGet_CS_Render_OrderDownDescription", "将当前条目后移"));
                            freeHTML.AppendFormat("<a style='line-height:26px;'  class='free_menu' href='{0}'>{1}</a><br/>", _DeleteURL, CommonHelper.GetResourceString("KnowledgeGet_CS_Render_DeleteDescription", "删除当前内容"));
                            freeHTML.AppendFormat("<a style='line-height:26px;'  class='free_menu' href='{0}'>{1}</a>", _MoveURL, CommonHelper.GetResourceString("KnowledgeGet_CS_Render_MoveDescription", "将当前内容移动到别的目录"));
                            freeHTML.AppendFormat("</td></tr></table></div>");

                            StringBuilder tmpHTML = new StringBuilder("");
                            tmpHTML.Append("<li class=\"file ext_aspx\" style='background-position:left 7px;'>\n");
                            tmpHTML.AppendFormat("<a href=\"#\" rel=\"{0}\" onmouseover='javascript:show_free_menu(\"free_menu_icon_knowledge_{1}\",\"free_menu_panel_knowledge_{1}\",\"free_menu_panel_cell_knowledge_{1}\",\"{2}\");' onmouseout='javascript:hide_free_menu(\"free_menu_panel_knowledge_{1}\");' {3}>{4}</a><img class='dropMenuIcon' id='free_menu_icon_knowledge_{1}' src='{5}JavaScript/jQueryFileTree/images/dropdown.gif' />\n", CommonHelper.HtmlEscape(href), id, free_Menu_Type_Enum.ToString().ToLower(), style, PortalDataPresentation.ReflectionMethods.NoTitle(title), CommonHelper.HtmlEscape(BaseUrl));
                            tmpHTML.Append("</li>\n");
                            Response.Write(tmpHTML.ToString());
                        }
                    }

                }
                // The pager keeps the Knowledge level, so paging stays within this branch.
                if (pageCount > 1)
                {
                    StringBuilder tmpHTML = new StringBuilder("");
                    tmpHTML.Append("<li class=\"paging collapsed\">\n");
                    // The anchors use parentPageMenu.Item, which equals the requested id when the
                    // search found it.
                    for (int i = 1; i <= pageCount; i++)
                        if (i == currentPage)
                            tmpHTML.AppendFormat("<a class=\"activePaging\" href=\"#\"  rel=\"{0}:{1}<%p{2}%>/\" style=\"border:solid 1px #c0c0c0;\">{2}</a> \n", KnowledgeDirectoryEnum.Knowledge.ToString(), parentPageMenu.Item, i);
                        else
                            tmpHTML.AppendFormat("<a class=\"paging\" href=\"#\"  rel=\"{0}:{1}<%p{2}%>/\" style=\"border:solid 1px #c0c0c0;\">{2}</a> \n", KnowledgeDirectoryEnum.Knowledge.ToString(), parentPageMenu.Item, i);
                    tmpHTML.Append("</li>\n");
                    Response.Write(tmpHTML.ToString());
                }
            }

            // Closes the ul under exactly the same test that opened it, so a paging response stays
            // without a wrapper.
            if (!Regex.IsMatch(strSource, @"\<\%p\d+\%\>", RegexOptions.IgnoreCase)) Response.Write("</ul>");

            // All panels gathered from the loops are written after the list.
            string strFreeContent = freeHTML.ToString();
            // Nothing is written when no item produced a panel.
            if (strFreeContent.Trim().Length > 0) Response.Write(strFreeContent);
        }
        #region Page Frame Control Render

        /// <summary>
        /// 页面框架 - 页面初始化部分
        /// </summary>
        private void PageFrameInitialization()
        {

        }

        /// <summary>
        /// 页面框架 - 页面顶部
        /// </summary>
        private void PageFrameOpen() { Response.Write(PageOpen.Render(true)); }

        /// <summary>
        /// 页面框架 - 页面底部
        /// </summary>
        private void PageFrameClose() { Response.Write(PageClose.Render(true)); }
        #endregion
    }
}
