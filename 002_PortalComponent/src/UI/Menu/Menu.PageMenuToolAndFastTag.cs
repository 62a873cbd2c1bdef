/*
 * Builds HTML fragments for a portal menu: a set of edit, hide or show, reorder, delete, move and
 * home links for one page's knowledge entry, and a sidebar block that lists tags and
 * year-and-month archive entries with their content counts. RenderPageMenuTool builds the admin
 * URLs once. Depending on the FreeMenuStyle option it emits them either as a row of icon links or
 * as a popup panel opened on hover. It returns the markup together with the JavaScript call
 * strings, so a caller can wire the same popup elsewhere. RenderFastTag runs two stored procedures
 * filtered by user, active page menu and the thread culture, and stacks their results in one
 * panel. It then puts a legend chosen by sidebar options above that panel, or hands the panel to a
 * customized container. Both methods read instance state shared across the class, such as BaseUrl,
 * mActivePageMenuName, mClientImagesLogicalPath and the active main and sub menus.
 */
using System;
using System.Data;
using System.Text;
using System.Collections;
using System.Globalization;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Drawing;
using System.IO;
using System.Web.Caching;
using System.Threading;
using PortalComponent.BL;
using PortalComponent.BL.DataAccess;

namespace PortalComponent.UI.Menu
{
    public partial class Menu : PortalComponentBase
    {
        /// <summary>
        /// Returns a Hashtable with exactly four string entries: MenuTool (the markup),
        /// Show_Free_Menu, Hide_Free_Menu and Keep_Free_Menu (script calls). When the permission
        /// check fails, all four are empty strings. In the default style only MenuTool is filled
        /// and the three script entries stay empty.
        /// </summary>
        public Hashtable RenderPageMenuTool(PageMenu pPageMenu)
        {
            // Each key is added once below, so Hashtable.Add never meets a duplicate here.
            Hashtable returnHashtable = new Hashtable();
            StringBuilder pageMenu = new StringBuilder("");
            // These three hold JavaScript calls. They are filled only in the popup style and are
            // returned to the caller even when empty.
            string trParaFreeMenuIcon = "";
            string trParaFreeMenuShow = "";
            string trParaFreeMenuKeep = "";

            // Tools appear only when the editor permission equals the integer value of
            // PermissionEnum.True and the active main menu is neither the admin nor the community
            // menu; otherwise nothing is rendered.
            if (pPageMenu.EditorPermission == (int)PermissionEnum.True && !ActiveMainMenu.IsAdminMenu && !ActiveMainMenu.IsCommunityMenu)
            { 
                // Every tool URL follows the same two steps. First the helper attaches the page
                // name and a page mode to an admin page. Then the directory and item are appended
                // with "&", after whatever query the helper produced, and the #UiBookmark fragment
                // is added last so it stays at the very end of the URL.
                string refURLEditPageKnowledge = CommonHelper.AttachMenuContextPageMode2Url(BaseUrl + "Admin/Knowledge/ModifyKnowledge.aspx",
                    pPageMenu.Name, PageModeEnum.UI);
                refURLEditPageKnowledge = refURLEditPageKnowledge + string.Format("&KnowledgeDirectory={0}&KnowledgeItem={1}#UiBookmark", pPageMenu.Directory, pPageMenu.Item);

                string refURLHidePageKnowledge = CommonHelper.AttachMenuContextPageMode2Url(BaseUrl + "Admin/Knowledge/HideKnowledge.aspx",
                    pPageMenu.Name, PageModeEnum.UI);
                refURLHidePageKnowledge = refURLHidePageKnowledge + string.Format("&KnowledgeDirectory={0}&KnowledgeItem={1}#UiBookmark", pPageMenu.Directory, pPageMenu.Item);

                string refURLShowPageKnowledge = CommonHelper.AttachMenuContextPageMode2Url(BaseUrl + "Admin/Knowledge/ShowKnowledge.aspx",
                    pPageMenu.Name, PageModeEnum.UI);
                refURLShowPageKnowledge = refURLShowPageKnowledge + string.Format("&KnowledgeDirectory={0}&KnowledgeItem={1}#UiBookmark", pPageMenu.Directory, pPageMenu.Item);

                // Ordering up and down share OrderKnowledge.aspx. Only the Action value differs:
                // -1 for up here, 1 for down in the next URL.
                string refURLOrderUpPageKnowledge = CommonHelper.AttachMenuContextPageMode2Url(BaseUrl + "Admin/Knowledge/OrderKnowledge.aspx",
                    pPageMenu.Name, PageModeEnum.UI);
                refURLOrderUpPageKnowledge = refURLOrderUpPageKnowledge + string.Format("&KnowledgeDirectory={0}&KnowledgeItem={1}&Action=-1#UiBookmark", pPageMenu.Directory, pPageMenu.Item);

                string refURLOrderDownPageKnowledge = CommonHelper.AttachMenuContextPageMode2Url(BaseUrl + "Admin/Knowledge/OrderKnowledge.aspx",
                    pPageMenu.Name, PageModeEnum.UI);
                refURLOrderDownPageKnowledge = refURLOrderDownPageKnowledge + string.Format("&KnowledgeDirectory={0}&KnowledgeItem={1}&Action=1#UiBookmark", pPageMenu.Directory, pPageMenu.Item);
                
                // Unlike the other tools, the delete URL targets ShowKnowledgeTree.aspx with the
                // menu context taken from mActivePageMenuName rather than pPageMenu.Name, and uses
                // the Confirm page mode instead of UI.
                string refURLDeletePageKnowledge = CommonHelper.AttachMenuContextPageMode2Url(BaseUrl + "Admin/Knowledge/ShowKnowledgeTree.aspx",
                    mActivePageMenuName, PageModeEnum.Confirm);
                refURLDeletePageKnowledge = refURLDeletePageKnowledge + string.Format("&KnowledgeDirectory={0}&KnowledgeItem={1}#UiBookmark", pPageMenu.Directory, pPageMenu.Item);

                // Move also passes the active sub menu's Item as Parent, so this URL needs
                // ActiveSubMenu to be set.
                string refURLMovePageKnowledge = CommonHelper.AttachMenuContextPageMode2Url(BaseUrl + "Admin/Knowledge/MoveKnowledge.aspx",
                    pPageMenu.Name, PageModeEnum.UI);
                refURLMovePageKnowledge = refURLMovePageKnowledge + string.Format("&KnowledgeDirectory={0}&KnowledgeItem={1}&Parent={2}#UiBookmark", pPageMenu.Directory, pPageMenu.Item, ActiveSubMenu.Item);

                string refURLHomePageKnowledge = CommonHelper.AttachMenuContextPageMode2Url(BaseUrl + "Admin/Knowledge/HomeKnowledge.aspx",
                    pPageMenu.Name, PageModeEnum.UI);
                refURLHomePageKnowledge = refURLHomePageKnowledge + string.Format("&KnowledgeDirectory={0}&KnowledgeItem={1}#UiBookmark", pPageMenu.Directory, pPageMenu.Item);

                // The option is stored as text and compared with the enum's integer written as a
                // string, after trimming. Only an exact match picks the inline icon row; any other
                // value, including an empty option, picks the hover popup.
                if (CommonHelper.GetOption("FreeMenuStyle").Trim() == ((int)Free_Menu_Style_Enum.Default).ToString())
                {
                    // Each inline tool is an anchor wrapping an image. The anchor title comes from
                    // the Description resource, the image alt and title from the Title resource,
                    // and the image source is mClientImagesLogicalPath followed by "eti/" and the
                    // tool's icon name. All inserted values are HTML-escaped.
                    pageMenu.AppendFormat("<a class='PageMenuTool' href='{0}' title='{1}'><img class='PageMenuTool' alt='{2}' title='{2}' src='{3}eti/{4}' /></a>",
                        refURLEditPageKnowledge, CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderPageMenu_EditPageKnowledge_Description", "Menu_CS_RenderPageMenu_EditPageKnowledge_Description")),
                        CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderPageMenu_EditPageKnowledge_Title", "Menu_CS_RenderPageMenu_EditPageKnowledge_Title")), 
                        CommonHelper.HtmlEscape(mClientImagesLogicalPath), CommonHelper.HtmlEscape(CommonHelper.PageMenuEditToolIconModifyNaming));

                    // Hide and show are mutually exclusive. A visible page offers the hide link, a
                    // hidden page offers the show link.
                    if (!pPageMenu.Hidden)
                        pageMenu.AppendFormat("<a class='PageMenuTool' href='{0}' title='{1}'><img class='PageMenuTool' alt='{2}' title='{2}' src='{3}eti/{4}' /></a>",
                            refURLHidePageKnowledge, CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderPageMenu_HidePageKnowledge_Description", "Menu_CS_RenderPageMenu_HidePageKnowledge_Description")),
                            CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderPageMenu_HidePageKnowledge_Title", "Menu_CS_RenderPageMenu_HidePageKnowledge_Title")), 
                            CommonHelper.HtmlEscape(mClientImagesLogicalPath), CommonHelper.HtmlEscape(CommonHelper.PageMenuEditToolIconHideNaming));
                    else
                        pageMenu.AppendFormat("<a class='PageMenuTool' href='{0}' title='{1}'><img class='PageMenuTool' alt='{2}' title='{2}' src='{3}eti/{4}' /></a>",
                            refURLShowPageKnowledge, CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderPageMenu_ShowPageKnowledge_Description", "Menu_CS_RenderPageMenu_ShowPageKnowledge_Description")),
                            CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderPageMenu_ShowPageKnowledge_Title", "Menu_CS_RenderPageMenu_ShowPageKnowledge_Title")), 
                            CommonHelper.HtmlEscape(mClientImagesLogicalPath), CommonHelper.HtmlEscape(CommonHelper.PageMenuEditToolIconShowNaming));

                    // Order up, order down, delete and move are always emitted, in that order,
                    // whatever the page's flags.
                    pageMenu.AppendFormat("<a class='PageMenuTool' href='{0}' title='{1}'><img class='PageMenuTool' alt='{2}' title='{2}' src='{3}eti/{4}' /></a>",
                        refURLOrderUpPageKnowledge, CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderPageMenu_OrderUpPageKnowledge_Description", "Menu_CS_RenderPageMenu_OrderUpPageKnowledge_Description")),
                        CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderPageMenu_OrderUpPageKnowledge_Title", "Menu_CS_RenderPageMenu_OrderUpPageKnowledge_Title")), 
                        CommonHelper.HtmlEscape(mClientImagesLogicalPath), CommonHelper.HtmlEscape(CommonHelper.PageMenuEditToolIconOrderUpNaming));

                    pageMenu.AppendFormat("<a class='PageMenuTool' href='{0}' title='{1}'><img class='PageMenuTool' alt='{2}' title='{2}' src='{3}eti/{4}' /></a>",
                        refURLOrderDownPageKnowledge, CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderPageMenu_OrderDownPageKnowledge_Description", "Menu_CS_RenderPageMenu_OrderDownPageKnowledge_Description")),
                        CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderPageMenu_OrderDownPageKnowledge_Title", "Menu_CS_RenderPageMenu_OrderDownPageKnowledge_Title")), 
                        CommonHelper.HtmlEscape(mClientImagesLogicalPath), CommonHelper.HtmlEscape(CommonHelper.PageMenuEditToolIconOrderDownNaming));

                    pageMenu.AppendFormat("<a class='PageMenuTool' href='{0}' title='{1}'><img class='PageMenuTool' alt='{2}' title='{2}' src='{3}eti/{4}' /></a>", 
                        refURLDeletePageKnowledge, CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderPageMenu_DeletePageKnowledge_Description", "Menu_CS_RenderPageMenu_DeletePageKnowledge_Description")),
                        CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderPageMenu_DeletePageKnowledge_Title", "Menu_CS_RenderPageMenu_DeletePageKnowledge_Title")), 
                        CommonHelper.HtmlEscape(mClientImagesLogicalPath), CommonHelper.HtmlEscape(CommonHelper.PageMenuEditToolIconDeleteNaming));

                    pageMenu.AppendFormat("<a class='PageMenuTool' href='{0}' title='{1}'><img class='PageMenuTool' alt='{2}' title='{2}' src='{3}eti/{4}' /></a>", 
                        refURLMovePageKnowledge, CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderPageMenu_MovePageKnowledge_Description", "Menu_CS_RenderPageMenu_MovePageKnowledge_Description")),
                        CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderPageMenu_MovePageKnowledge_Title", "Menu_CS_RenderPageMenu_MovePageKnowledge_Title")), 
                        CommonHelper.HtmlEscape(mClientImagesLogicalPath), CommonHelper.HtmlEscape(CommonHelper.PageMenuEditToolIconMoveNaming));
                    
                    // Both branches link to the same HomeKnowledge URL with the same texts. Only
                    // the icon differs: the active-home icon marks a page that already has Home
                    // set.
                    if (!pPageMenu.Home)
                        pageMenu.AppendFormat("<a class='PageMenuTool' href='{0}' title='{1}'><img class='PageMenuTool' alt='{2}' title='{2}' src='{3}eti/{4}' /></a>",
                            refURLHomePageKnowledge, CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderPageMenu_HomePageKnowledge_Description", "Menu_CS_RenderPageMenu_HomePageKnowledge_Description")),
                            CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderPageMenu_HomePageKnowledge_Title", "Menu_CS_RenderPageMenu_HomePageKnowledge_Title")), 
                            CommonHelper.HtmlEscape(mClientImagesLogicalPath), CommonHelper.HtmlEscape(CommonHelper.PageMenuEditToolIconHomeNaming));
                    else
                        pageMenu.AppendFormat("<a class='PageMenuTool' href='{0}' title='{1}'><img class='PageMenuTool' alt='{2}' title='{2}' src='{3}eti/{4}' /></a>",
                            refURLHomePageKnowledge, CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderPageMenu_HomePageKnowledge_Description", "Menu_CS_RenderPageMenu_HomePageKnowledge_Description")),
                            CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderPageMenu_HomePageKnowledge_Title", "Menu_CS_RenderPageMenu_HomePageKnowledge_Title")), 
                            CommonHelper.HtmlEscape(mClientImagesLogicalPath), CommonHelper.HtmlEscape(CommonHelper.PageMenuEditToolIconHomeActiveNaming));
                }
                else
                {
                    // The icon, panel and panel cell ids all share the suffix "page_" plus the
                    // lowercased page name, so the script can find all three. For example, a page
                    // named "News" gives free_menu_icon_page_news, free_menu_panel_page_news and
                    // free_menu_panel_cell_page_news. The last argument is the lowercased name of
                    // Free_Menu_Type_Enum.Page.
                    trParaFreeMenuIcon = string.Format("show_free_menu(\"free_menu_icon_page_{0}\",\"free_menu_panel_page_{0}\",\"free_menu_panel_cell_page_{0}\",\"{1}\");", pPageMenu.Name.ToLower(), Free_Menu_Type_Enum.Page.ToString().ToLower());
                    // Despite the variable name, this holds the hide_free_menu call. It is used as
                    // the onmouseout handler of both the icon and the panel, and is returned under
                    // the Hide_Free_Menu key.
                    trParaFreeMenuShow = string.Format("hide_free_menu(\"free_menu_panel_page_{0}\");", pPageMenu.Name.ToLower());
                    // The keep call runs on mouseover of the panel itself, which lets the pointer
                    // move from the icon onto the panel without the hide handler closing it.
                    trParaFreeMenuKeep = string.Format("keep_free_menu(\"free_menu_panel_page_{0}\");", pPageMenu.Name.ToLower());

                    // Four icon variants cover each combination of Hidden and Home. Only the icon
                    // file name changes; the id, alt text and handlers are identical.
                    if (!pPageMenu.Hidden)
                    {
                        if (!pPageMenu.Home)
                            pageMenu.AppendFormat("<img class='free_menu_icon' id='free_menu_icon_page_{0}' alt='{3}' src='{4}eti/{5}' onmouseover='javascript:{1}'  onmouseout='javascript:{2}' />",
                                pPageMenu.Name.ToLower(), trParaFreeMenuIcon, trParaFreeMenuShow, CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_FreeMenuIcon_Title", "Menu_CS_FreeMenuIcon_Title")), 
                                CommonHelper.HtmlEscape(mClientImagesLogicalPath), CommonHelper.HtmlEscape(CommonHelper.PageMenuFreeMenuIconNaming));
                        else
                            pageMenu.AppendFormat("<img class='free_menu_icon' id='free_menu_icon_page_{0}' alt='{3}' src='{4}eti/{5}' onmouseover='javascript:{1}'  onmouseout='javascript:{2}' />",
                                pPageMenu.Name.ToLower(), trParaFreeMenuIcon, trParaFreeMenuShow, CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_FreeMenuIcon_Title", "Menu_CS_FreeMenuIcon_Title")), 
                                CommonHelper.HtmlEscape(mClientImagesLogicalPath), CommonHelper.HtmlEscape(CommonHelper.PageMenuFreeMenuIconHomeNaming));
                    }
                    else
                    {
                        if (!pPageMenu.Home)
                            pageMenu.AppendFormat("<img class='free_menu_icon' id='free_menu_icon_page_{0}' alt='{3}' src='{4}eti/{5}' onmouseover='javascript:{1}'  onmouseout='javascript:{2}' />",
                                pPageMenu.Name.ToLower(), trParaFreeMenuIcon, trParaFreeMenuShow, CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_FreeMenuIcon_Title", "Menu_CS_FreeMenuIcon_Title")), 
                                CommonHelper.HtmlEscape(mClientImagesLogicalPath), CommonHelper.HtmlEscape(CommonHelper.PageMenuFreeMenuIconHiddenNaming));
                        else
                            pageMenu.AppendFormat("<img class='free_menu_icon' id='free_menu_icon_page_{0}' alt='{3}' src='{4}eti/{5}' onmouseover='javascript:{1}'  onmouseout='javascript:{2}' />",
                                pPageMenu.Name.ToLower(), trParaFreeMenuIcon, trParaFreeMenuShow, CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_FreeMenuIcon_Title", "Menu_CS_FreeMenuIcon_Title")), 
                                CommonHelper.HtmlEscape(mClientImagesLogicalPath), CommonHelper.HtmlEscape(CommonHelper.PageMenuFreeMenuIconHomeHiddenNaming));
                    }

                    // The panel is a one-cell table whose ids match those passed to
                    // show_free_menu. Its mouseover keeps the panel open and its mouseout hides
                    // it, the same as the icon's mouseout.
                    pageMenu.AppendFormat("<table class='free_menu_panel_page_center' id='free_menu_panel_page_{0}' cellspacing='0' cellpadding='0' onmouseover='javascript:{1}' onmouseout='javascript:{2}'><tr><td class='free_menu_panel_page_center' id='free_menu_panel_cell_page_{0}'>",
                        pPageMenu.Name.ToLower(), trParaFreeMenuKeep, trParaFreeMenuShow);

                    // Popup entries use the Description resource as the visible link text, not
                    // escaped, and are separated by <br/>. The list mirrors the inline order:
                    // edit, hide or show, up, down, delete, move, home.
                    pageMenu.AppendFormat("<a class='free_menu' href='{0}'>{1}</a><br/>",
                        refURLEditPageKnowledge, CommonHelper.GetResourceString("Menu_CS_RenderPageMenu_EditPageKnowledge_Description", "Menu_CS_RenderPageMenu_EditPageKnowledge_Description"));

                    if (!pPageMenu.Hidden)
                        pageMenu.AppendFormat("<a class='free_menu' href='{0}'>{1}</a><br/>",
                            refURLHidePageKnowledge, CommonHelper.GetResourceString("Menu_CS_RenderPageMenu_HidePageKnowledge_Description", "Menu_CS_RenderPageMenu_HidePageKnowledge_Description"));
                    else
                        pageMenu.AppendFormat("<a class='free_menu' href='{0}'>{1}</a><br/>",
                            refURLShowPageKnowledge, CommonHelper.GetResourceString("Menu_CS_RenderPageMenu_ShowPageKnowledge_Description", "Menu_CS_RenderPageMenu_ShowPageKnowledge_Description"));

                    pageMenu.AppendFormat("<a class='free_menu' href='{0}'>{1}</a><br/>",
                        refURLOrderUpPageKnowledge, CommonHelper.GetResourceString("Menu_CS_RenderPageMenu_OrderUpPageKnowledge_Description", "Menu_CS_RenderPageMenu_OrderUpPageKnowledge_Description"));

                    pageMenu.AppendFormat("<a class='free_menu' href='{0}'>{1}</a><br/>",
                        refURLOrderDownPageKnowledge, CommonHelper.GetResourceString("Menu_CS_RenderPageMenu_OrderDownPageKnowledge_Description", "Menu_CS_RenderPageMenu_OrderDownPageKnowledge_Description"));

                    pageMenu.AppendFormat("<a class='free_menu' href='{0}'>{1}</a><br/>",
                        refURLDeletePageKnowledge, CommonHelper.GetResourceString("Menu_CS_RenderPageMenu_DeletePageKnowledge_Description", "Menu_CS_RenderPageMenu_DeletePageKnowledge_Description"));

                    pageMenu.AppendFormat("<a class='free_menu' href='{0}'>{1}</a><br/>",
                        refURLMovePageKnowledge, CommonHelper.GetResourceString("Menu_CS_RenderPageMenu_MovePageKnowledge_Description", "Menu_CS_RenderPageMenu_MovePageKnowledge_Description"));

                    // The home entry has no trailing <br/> because it is the last line of the
                    // panel. Unlike the inline style, it is shown whether or not the page is
                    // already home.
                    pageMenu.AppendFormat("<a class='free_menu' href='{0}'>{1}</a>",
                        refURLHomePageKnowledge, CommonHelper.GetResourceString("Menu_CS_RenderPageMenu_HomePageKnowledge_Description", "Menu_CS_RenderPageMenu_HomePageKnowledge_Description"));

                    // Closes the cell, row and table opened for the panel above.
                    pageMenu.AppendFormat("</td></tr></table>");
                }
            }
            
            // Added outside the permission block, so callers can always read all four keys.
            returnHashtable.Add("MenuTool", pageMenu.ToString());
            returnHashtable.Add("Show_Free_Menu", trParaFreeMenuIcon);
            returnHashtable.Add("Hide_Free_Menu", trParaFreeMenuShow);
            returnHashtable.Add("Keep_Free_Menu", trParaFreeMenuKeep);    

            return returnHashtable;
        }

        /// <summary>
        /// Returns the sidebar markup for tags and monthly archives. The center panel is always
        /// built: a tag list, then archive entries grouped by year. A legend header is chosen from
        /// the sidebar options, and the result either joins legend and panel or passes the panel to
        /// a customized container.
        /// </summary>
        public string RenderFastTag()
        {
            StringBuilder fastTag = new StringBuilder("");
            StringBuilder tagCenter = new StringBuilder("");
            // The outer table and cell stay open while both query results are appended into the
            // same cell. They are closed only after the archive loop.
            tagCenter.AppendFormat("<table {0}>", "width='100%' border='0' cellspacing='0' cellpadding='0'");
            tagCenter.AppendFormat("<tr>" + "<td class='FastTagPanel'>" + "\n");

            ExecuteStoredProcedure cmd = null;
            PortalHashTable para = null;
            DataTable dt = null;

            //按标签索引
            para = new PortalHashTable();
            // Both stored procedures get the same three parameters: the current user, the active
            // page menu name and the current thread culture name. A fresh PortalHashTable is built
            // for each call.
            para.Add("User", UserName);
            para.Add("PageDirectoryName", mActivePageMenuName);
            para.Add("Culture", Thread.CurrentThread.CurrentCulture.Name);

            cmd = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "KnowledgeTagGet", para);
            dt = (DataTable)cmd.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.DataTable);
            // If the query returns null or no rows, the tag section is skipped entirely, including
            // its title and list element.
            if (dt != null && dt.Rows.Count >= 1)
            {
                // The tag section gets its own title row only when the legend option is Icon. With
                // any other option the list follows directly.
                if (CommonHelper.GetOption("SideBarColumnLegendIconOption").Trim() == ((int)SideBarColumnLegendIconOption_Enum.Icon).ToString())
                    tagCenter.AppendFormat("<table {0}><tr><td class='FastTagTitle'>{1}</td></tr></table>" + "\n", "width='100%' border='0' cellspacing='0' cellpadding='0'", CommonHelper.GetResourceString("Menu_CS_RenderFastTag_FastTagTitle", "标签"));

                tagCenter.Append("<ul class='FastTag'>" + "\n");
                foreach (DataRow dr in dt.Rows)
                {
                    // Each row supplies a tag text and a content count, which is rendered in
                    // parentheses after a non-breaking space.
                    string tagTitle = CommonHelper.ReplaceNullString(dr["Tag"].ToString());
                    int tagContentCount = CommonHelper.ReplaceNullInt(dr["ContentCount"].ToString());

                    //替换标签title为empty，防止db中null，导致标签URL非法。
                    string tempTagTitle4RewriteURL = tagTitle;
                    // The placeholder only affects the Tag query value. The text shown to the user
                    // is replaced separately below, after the URL has been built.
                    if (tagTitle.Trim().Length == 0)
                        tempTagTitle4RewriteURL = "[notag]";
                    // Culture, page menu name and tag are URL-encoded individually. The whole URL
                    // is then HTML-escaped again when written into the href.
                    string tagURL = string.Format("{0}GetKnowledge.aspx?Culture={1}&ActivePageMenuName={2}&Tag={3}",
                        BaseUrl, HttpContext.Current.Server.UrlEncode(Thread.CurrentThread.CurrentCulture.Name), HttpContext.Current.Server.UrlEncode(mActivePageMenuName), HttpContext.Current.Server.UrlEncode(tempTagTitle4RewriteURL));

                    // An empty or whitespace-only tag is displayed with the localized no-tag text,
                    // while its URL still carries the placeholder.
                    if (tagTitle.Trim().Length == 0)
                        tagTitle = CommonHelper.GetResourceString("Menu_CS_RenderFastTag_FastTagNoTitle", "无标签");

                    tagCenter.AppendFormat("<li><a class='FastTag' href='{0}'>{1}&nbsp;({2})</a></li>" + "\n", 
                        CommonHelper.HtmlEscape(tagURL), CommonHelper.HtmlEscape(tagTitle), tagContentCount);
                }
                tagCenter.Append("</ul>" + "\n");
            }

            //按时间索引
            para = new PortalHashTable();
            para.Add("User", UserName);
            para.Add("PageDirectoryName", mActivePageMenuName);
            para.Add("Culture", Thread.CurrentThread.CurrentCulture.Name);
            cmd = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "KnowledgeTimeTagGet", para);
            dt = (DataTable)cmd.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.DataTable);
            
            // Rows are assumed to arrive grouped by year, because a year heading is written
            // whenever the year changes from the previous row.
            if (dt != null && dt.Rows.Count > 0)
            {
                int startYear = 0;
                int pastYears = 0;
                foreach (DataRow dr in dt.Rows)
                {
                    // The archive query reuses its column names: Title carries the year, Tag
                    // carries the month number and ContentCount the number of items.
                    int Year = CommonHelper.ReplaceNullInt(dr["Title"].ToString());
                    int Month = CommonHelper.ReplaceNullInt(dr["Tag"].ToString());
                    int MonthTimeTagContentCount = CommonHelper.ReplaceNullInt(dr["ContentCount"].ToString());
                    DateTimeFormatInfo dateTimeFormat = Thread.CurrentThread.CurrentCulture.DateTimeFormat;
                    // GetMonthName uses the current culture's month names. It accepts only month
                    // numbers 1 to 13 and throws for anything else.
                    string MonthTimeTagTile = dateTimeFormat.GetMonthName(Month);
                    string MonthTimeTagURL = string.Format("{0}GetKnowledge.aspx?Culture={1}&ActivePageMenuName={2}&TimeTagYear={3}&TimeTagMonth={4}",
                        BaseUrl, HttpContext.Current.Server.UrlEncode(Thread.CurrentThread.CurrentCulture.Name), HttpContext.Current.Server.UrlEncode(mActivePageMenuName), Year, Month);

                    // startYear holds the previous row's year. For years 7, 7, 6: the first row
                    // differs from the initial 0, so pastYears becomes 1 and a heading is written
                    // without a break. The second row matches and gets no heading. The third row
                    // makes pastYears 2, so a <br/> precedes its heading. A first row whose year
                    // is 0 matches the initial value and gets no heading.
                    if (Year != startYear)
                    {
                        pastYears++;

                        string breakRowPara = "";
                        if (pastYears > 1) breakRowPara = "<br/>";
                        tagCenter.AppendFormat("{0}<table {1} style='margin-bottom:5px;'><tr><td class='FastTagTitle'>{2}</td></tr></table>" + "\n", breakRowPara, "width='100%' border='0' cellspacing='0' cellpadding='0'", Year);
                    }

                    // Each month is written as its own single-item list under the current year
                    // heading, with the month name and count as the link text.
                    tagCenter.AppendFormat("<ul class='FastTagTime'><li><a class='FastTag' href='{0}'>{1}({2})</a></li></ul>" + "\n", 
                        CommonHelper.HtmlEscape(MonthTimeTagURL), MonthTimeTagTile, MonthTimeTagContentCount);
                    startYear = Year;
                }
            }
            // Closes the outer table opened at the start, whether or not either query returned
            // rows.
            tagCenter.Append("</td></tr></table>" + "\n");

            StringBuilder tagLegendIcon = new StringBuilder("");
            // A non-blank FastTagCustomizedTitle option replaces the resource text. The resulting
            // title is used by every legend variant and by the customized container.
            string fastTagTitle = CommonHelper.GetResourceString("Menu_CS_RenderFastTagLegendIcon_FastTagLegendIconAlt", "快速标签");

            if (CommonHelper.GetOption("FastTagCustomizedTitle").Trim().Length > 0)
                fastTagTitle = CommonHelper.GetOption("FastTagCustomizedTitle");

            // The legend depends on two options. The sidebar style chooses the layout: Document
            // adds a FastTagBar row under the legend, Column omits it, and any other style emits a
            // single-row table. The legend option chooses bold text when it is Literal and an
            // image otherwise.
            if (CommonHelper.GetOption("SideBarColumnStyle").Trim() == ((int)SideBarColumnStyleEnum.Document).ToString())
            {
                if (CommonHelper.GetOption("SideBarColumnLegendIconOption").Trim() == ((int)SideBarColumnLegendIconOption_Enum.Literal).ToString())
                {
                    tagLegendIcon.AppendFormat("<table {0} style='margin-bottom:1px;'>", "width='100%' border='0' cellspacing='0' cellpadding='0'");
                    tagLegendIcon.AppendFormat("<tr><td class='FastTagLegendIcon'><b>{0}</b></td></tr>", fastTagTitle);
                    tagLegendIcon.Append("<tr><td class='FastTagBar'></td></tr>");
                    tagLegendIcon.Append("</table>" + "\n");
                }
                else
                {
                    tagLegendIcon.AppendFormat("<table {0} style='margin-bottom:1px;'>", "width='100%' border='0' cellspacing='0' cellpadding='0'");
                    // Both the Document and Column layouts use the Lw variant of the legend icon
                    // name. Only the fallback layout uses the plain variant.
                    tagLegendIcon.AppendFormat("<tr><td class='FastTagLegendIcon'><img src='{0}{1}' alt='{2}' title='{2}' /></td></tr>",
                        CommonHelper.HtmlEscape(mClientImagesLogicalPath), CommonHelper.HtmlEscape(CommonHelper.SystemElementFastTagLegendIconLwNaming()), CommonHelper.HtmlEscape(fastTagTitle));
                    tagLegendIcon.Append("<tr><td class='FastTagBar'></td></tr>");
                    tagLegendIcon.Append("</table>" + "\n");
                }
            }
            else if (CommonHelper.GetOption("SideBarColumnStyle").Trim() == ((int)SideBarColumnStyleEnum.Column).ToString())
            {
                if (CommonHelper.GetOption("SideBarColumnLegendIconOption").Trim() == ((int)SideBarColumnLegendIconOption_Enum.Literal).ToString())
                {
                    tagLegendIcon.AppendFormat("<table {0} style='margin-bottom:1px;'>", "width='100%' border='0' cellspacing='0' cellpadding='0'");
                    tagLegendIcon.AppendFormat("<tr><td class='FastTagLegendIcon'><b>{0}</b></td></tr>", fastTagTitle);
                    tagLegendIcon.Append("</table>" + "\n");
                }
                else
                {
                    tagLegendIcon.AppendFormat("<table {0} style='margin-bottom:1px;'>", "width='100%' border='0' cellspacing='0' cellpadding='0'");
                    tagLegendIcon.AppendFormat("<tr><td class='FastTagLegendIcon'><img src='{0}{1}' alt='{2}' title='{2}' /></td></tr>",
                        CommonHelper.HtmlEscape(mClientImagesLogicalPath), CommonHelper.HtmlEscape(CommonHelper.SystemElementFastTagLegendIconLwNaming()), CommonHelper.HtmlEscape(fastTagTitle));
                    tagLegendIcon.Append("</table>" + "\n");
                }
            }
            else
            {
                // Fallback for any sidebar style other than Document or Column, including an empty
                // option.
                if (CommonHelper.GetOption("SideBarColumnLegendIconOption").Trim() == ((int)SideBarColumnLegendIconOption_Enum.Literal).ToString())
                    tagLegendIcon.AppendFormat("<table {0} style='margin-bottom:1px;'><tr><td class='FastTagLegendIcon'><b>{1}</b></td></tr></table>" + "\n", "width='100%' border='0' cellspacing='0' cellpadding='0'", fastTagTitle);
                else
                    tagLegendIcon.AppendFormat("<table {0} style='margin-bottom:1px;'><tr><td class='FastTagLegendIcon'><img src='{1}{2}' alt='{3}' title='{3}' /></td></tr></table>" + "\n", "width='100%' border='0' cellspacing='0' cellpadding='0'",
                        CommonHelper.HtmlEscape(mClientImagesLogicalPath), CommonHelper.HtmlEscape(CommonHelper.SystemElementFastTagLegendIconNaming()), CommonHelper.HtmlEscape(fastTagTitle));
            }

            string fastTagTagLegendIcon = tagLegendIcon.ToString();
            string fastTagTagCenter = tagCenter.ToString();
            // tagCenter always starts with the outer table markup, so this check holds even when
            // both queries return nothing. Note that the else below pairs with the inner if, not
            // with this one.
            if (fastTagTagCenter.Trim().Length > 0)
                if (CommonHelper.SideBarCustomizedContainerX("FastTagCustomizedContainer").Trim().Length == 0)
                {
                    fastTag.Append(fastTagTagLegendIcon);
                    fastTag.Append(fastTagTagCenter);
                }
                else
                    fastTag.Append(ResolveSideBarCustomizedContainerReference(CommonHelper.SideBarCustomizedContainerX("FastTagCustomizedContainer"), fastTagTitle, fastTagTagCenter));

            return fastTag.ToString();
        }
    }
}
