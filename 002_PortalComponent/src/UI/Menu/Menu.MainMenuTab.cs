/*
 * Builds the HTML for the main menu tab strip and, under it, the sub-menu strip of the active main
 * menu, and returns it as one string. RenderMainMenuTab walks mMainMenus and filters each entry by
 * its hidden, system and admin flags and the user's permissions. For each entry that passes, it
 * assembles optional editing tools, looks up icon files on disk, and picks a layout from the
 * MainMenuRenderOption option before wrapping the tab in a PortalRoundCornerGrid. It then may add
 * a quick search box and lists the sub-menus of ActiveMainMenu, which is dereferenced without a
 * null check.
 */
using System;
using System.Text;
using System.IO;
using System.Data.SqlClient;
using System.Collections;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Resources;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Core;
using PortalComponent.UI;
using PortalComponent.UI.Admin;
using PortalComponent.UI.Admin.Community;
using PortalComponent.UI.Admin.Knowledge;
using PortalComponent.UI.PortalDataPresentation;

namespace PortalComponent.UI.Menu
{
    public partial class Menu : PortalComponentBase
    {

        // **********************
        //  内容主菜单的输出部分
        // **********************
        #region 渲染字符串

        //以Panel形式输出内容菜单主选项卡
        public string RenderMainMenuTab()
        {
            // All output of the method, from the icon cache markup to the closing table tag, is
            // accumulated in this builder and returned as a single string at the end.
            StringBuilder sbResult = new StringBuilder("");

            // The result of MenuIconCache(false) is placed ahead of the outer table, so it sits
            // outside the tab layout rather than inside any of its cells.
            sbResult.Append(MenuIconCache(false));

            // Opens the outer table, which is closed unconditionally at the end of the method. The
            // first row holds the main tabs; a strip row and a sub-menu row are added only when
            // some sub-menu markup was produced.
            sbResult.AppendFormat("<table {0}>\n", "width='100%' border='0' cellspacing='0' cellpadding='0'");
            // Every main tab, each cookie script for the active tab, and the quick search box when
            // FastSearchPosition is 3 are appended inside this one cell. The cell stays open until
            // after the main menu loop.
            sbResult.Append("<tr><td class='MainMenuPanelTab'>\n"); //主菜单选项卡的外围Td的样式属性

            // Tabs come out in the order of mMainMenus, and each entry must pass three nested
            // filters first. The first filter lets a hidden entry through only when its
            // EditorPermission equals PermissionEnum.System. For example, Hidden=false always
            // passes, while Hidden=true with a lower EditorPermission is skipped and contributes
            // no markup at all, not even a script block.
            foreach (MainMenu ch in mMainMenus)
            {
                //系统管理菜单不予输出

                if (!ch.Hidden || (ch.Hidden && ch.EditorPermission == (int)(PermissionEnum.System)))
                {
                    // Entries flagged IsSystemMenu never become tabs in this method, whatever the
                    // current user's permissions are.
                    if (!ch.IsSystemMenu)
                    {
                        // Ordinary menus always pass this filter. An admin menu passes only when
                        // UserName is non-blank after Trim and UserAdminEditor equals
                        // PermissionEnum.System, so an empty user name hides every admin menu even
                        // if the permission value matches. UserName has to be non-null here,
                        // because Trim is called on it directly.
                        if (!ch.IsAdminMenu
                            || (ch.IsAdminMenu && this.UserName.Trim().Length >= 1 && this.UserAdminEditor == (int)(PermissionEnum.System)))
                        {

                            //是否是系统管理，区分开来输出......
                            string strName = ch.Name;
                            // Name, Title, Url and Description are copied into locals once per
                            // menu. strName then doubles as the key for element ids, image map
                            // names and per-menu CSS class names. strTitle can be blanked later
                            // for render option 5 without touching the menu object.
                            string strTitle = ch.Title;
                            string strURL = ch.Url;
                            string strDescription = ch.Description;

                            // Two parallel tool sets are built for every menu. sbFreeMenuItem and
                            // sbFreeMenuItemExpand are used when this tab is not the active one;
                            // sbFirstFreeMenuItem and sbFirstFreeMenuItemExpand are used when it
                            // is. Both sets receive the same links and differ only in image file
                            // names (the imm family versus the amm family). Only one pair reaches
                            // the output, chosen by the active-name comparison further down.
                            StringBuilder sbFreeMenuItem = new StringBuilder("");
                            StringBuilder sbFreeMenuItemExpand = new StringBuilder("");
                            // The Expand builders hold only the trigger icon of the popup panel.
                            // They stay empty in the inline tool style and for menus without
                            // tools, and several layouts below branch on exactly that emptiness.
                            StringBuilder sbFirstFreeMenuItem = new StringBuilder("");
                            StringBuilder sbFirstFreeMenuItemExpand = new StringBuilder("");

                            // These three strings hold the show, hide and keep script calls for
                            // the popup panel. They remain empty unless the panel style is built,
                            // so in the inline style the tab wrapper's mouse handlers end up as
                            // the empty script 'javascript:;'.
                            string strSFreeMenu = "";
                            string strHFreeMenu = "";
                            string strKFreeMenu = "";

                            // Decides whether content or community editing tools are built. A
                            // non-community menu needs EditorPermission equal to System and must
                            // not be an admin menu. A community menu passes when the current
                            // UserAdmin equals System, whatever its EditorPermission. A community
                            // menu that passes only through its EditorPermission gets no tools,
                            // because the else-if below repeats the UserAdmin test.
                            if ((ch.EditorPermission == (int)(PermissionEnum.System) && !ch.IsAdminMenu)
                                || (ch.IsCommunityMenu && this.UserAdmin == (int)(PermissionEnum.System)))//系统管理员
                            {
                                // Non-community menus get knowledge editing links here. Community
                                // menus drop to the else-if branch that builds the matching
                                // community links against the Community admin pages.
                                if (!ch.IsCommunityMenu)//内容菜单......
                                {
                                    #region 系统管理/各自权限菜单编辑......

                                    // Every knowledge URL is built the same way. The page path
                                    // under BaseUrl goes through AttachMenuContextPageMode2Url
                                    // together with the menu's FirstVisiblePageMenuName and
                                    // PageModeEnum.UI. The directory and item of this menu are
                                    // then appended with '&', and the '#UiBookmark' fragment is
                                    // kept last so it stays after all query parameters.
                                    string strUrlADKB = CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Admin/Knowledge/ModifyKnowledge.aspx", this.BaseUrl), ch.FirstVisiblePageMenuName, PageModeEnum.UI);
                                    // Both identifiers are appended as their ToString result. For
                                    // a menu whose Item is 7 and whose Directory prints as D, the
                                    // tail reads
                                    // '&KnowledgeDirectory=D&KnowledgeItem=7#UiBookmark'.
                                    strUrlADKB = string.Format("{0}&KnowledgeDirectory={1}&KnowledgeItem={2}#UiBookmark", strUrlADKB, ch.Directory.ToString(), ch.Item.ToString());

                                    // Hide and show use separate pages. Both URLs are always
                                    // built, but only one of them is put into each tool set,
                                    // chosen by the menu's current Hidden flag.
                                    string strUrlADAH = CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Admin/Knowledge/HideKnowledge.aspx", this.BaseUrl), ch.FirstVisiblePageMenuName, PageModeEnum.UI);
                                    strUrlADAH = string.Format("{0}&KnowledgeDirectory={1}&KnowledgeItem={2}#UiBookmark", strUrlADAH, ch.Directory.ToString(), ch.Item.ToString());

                                    // Show mirrors hide with the same directory and item
                                    // parameters; it is the link offered once a menu is already
                                    // hidden.
                                    string strUrlADAS = CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Admin/Knowledge/ShowKnowledge.aspx", this.BaseUrl), (ch).FirstVisiblePageMenuName, PageModeEnum.UI);
                                    strUrlADAS = string.Format("{0}&KnowledgeDirectory={1}&KnowledgeItem={2}#UiBookmark", strUrlADAS, ch.Directory.ToString(), ch.Item.ToString());

                                    // Moving up and moving down share OrderKnowledge.aspx and
                                    // differ only in the Action parameter: -1 for the up link
                                    // built here, 1 for the down link built next.
                                    string strUrlADKOU = CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Admin/Knowledge/OrderKnowledge.aspx", this.BaseUrl), ch.FirstVisiblePageMenuName, PageModeEnum.UI);
                                    strUrlADKOU = string.Format("{0}&KnowledgeDirectory={1}&KnowledgeItem={2}&Action=-1#UiBookmark", strUrlADKOU, ch.Directory.ToString(), ch.Item.ToString());

                                    string strUrlADKOD = CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Admin/Knowledge/OrderKnowledge.aspx", this.BaseUrl), ch.FirstVisiblePageMenuName, PageModeEnum.UI);
                                    strUrlADKOD = string.Format("{0}&KnowledgeDirectory={1}&KnowledgeItem={2}&Action=1#UiBookmark", strUrlADKOD, ch.Directory.ToString(), ch.Item.ToString());

                                    // Unlike the other links, the delete link goes to
                                    // ShowKnowledgeTree.aspx with mActivePageMenuName instead of
                                    // the menu's FirstVisiblePageMenuName, and with
                                    // PageModeEnum.Confirm instead of UI.
                                    string strUrlADKK = CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Admin/Knowledge/ShowKnowledgeTree.aspx", this.BaseUrl), this.mActivePageMenuName, PageModeEnum.Confirm);
                                    strUrlADKK = string.Format("{0}&KnowledgeDirectory={1}&KnowledgeItem={2}#UiBookmark", strUrlADKK, ch.Directory.ToString(), ch.Item.ToString());

                                    string strUrlADSA = CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Admin/Knowledge/AddKnowledge.aspx", this.BaseUrl), ch.FirstVisiblePageMenuName, PageModeEnum.UI);
                                    // The add link sends KnowledgeDirectoryEnum.SubDirectory as
                                    // the directory and this menu's Item as Parent. No
                                    // KnowledgeItem is passed, so the request names a parent
                                    // rather than an existing entry.
                                    strUrlADSA = string.Format("{0}&KnowledgeDirectory={1}&Parent={2}#UiBookmark", strUrlADSA, KnowledgeDirectoryEnum.SubDirectory.ToString(), ch.Item.ToString());

                                    // FreeMenuStyle is compared after Trim. Only the exact value
                                    // '1' selects inline icon links; any other value, including an
                                    // unset or empty option, selects the hover popup panel built
                                    // in the else branch.
                                    if (CommonHelper.GetOption("FreeMenuStyle").Trim() == "1")//水平排布方式
                                    {
                                        #region 设置（FreeMenuStyle = 1，前台）FreeMenu形式的管理选项

                                        // In the inline style each tool is a link wrapping an
                                        // image from the eti folder under
                                        // mClientImagesLogicalPath, with the long description as
                                        // the link title and the short title as alt text. Texts
                                        // come from resource keys that carry a Chinese literal as
                                        // second argument. Every value except the URL passes
                                        // through HtmlEscape.
                                        sbFreeMenuItem.AppendFormat("<a class='MainMenuTool' href='{0}' title='{1}'><img class='MainMenuTool' alt='{2}' src='{3}eti/{4}' /></a>"
                                                                                , strUrlADKB
                                                                                , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_EditMainKnowledge_Description", "直接编辑当前内容"))
                                                                                , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_EditMainKnowledge_Title", "编辑"))
                                                                                , CommonHelper.HtmlEscape(this.mClientImagesLogicalPath)
                                                                                , CommonHelper.HtmlEscape("eti_imm_m.png")
                                                                                );
                                        // Exactly one of the hide and show tools is emitted, so a
                                        // visible menu offers hiding and a hidden one offers
                                        // showing it again.
                                        if (!ch.Hidden)
                                        {
                                            sbFreeMenuItem.AppendFormat("<a class='MainMenuTool' href='{0}' title='{1}'><img class='MainMenuTool' alt='{2}' src='{3}eti/{4}' /></a>"
                                                                                    , strUrlADAH
                                                                                    , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_HideMainKnowledge_Description", "隐藏当前内容"))
                                                                                    , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_HideMainKnowledge_Title", "隐藏"))
                                                                                    , CommonHelper.HtmlEscape(this.mClientImagesLogicalPath)
                                                                                    , CommonHelper.HtmlEscape("eti_imm_h.png")
                                                                                    );
                                        }
                                        else
                                        {
                                            sbFreeMenuItem.AppendFormat("<a class='MainMenuTool' href='{0}' title='{1}'><img class='MainMenuTool' alt='{2}' src='{3}eti/{4}' /></a>"
                                                                                    , strUrlADAS
                                                                                    , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_ShowMainKnowledge_Description", "显示当前内容"))
                                                                                    , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_ShowMainKnowledge_Title", "显示"))
                                                                                    , CommonHelper.HtmlEscape(this.mClientImagesLogicalPath)
                                                                                    , CommonHelper.HtmlEscape("eti_imm_s.png")
                                                                                    );
                                        }
                                        // The order of these appends fixes the order of the icons
                                        // on screen: edit, hide or show, up, down, delete, add.
                                        // The panel style below keeps the same order.
                                        sbFreeMenuItem.AppendFormat("<a class='MainMenuTool' href='{0}' title='{1}'><img class='MainMenuTool' alt='{2}' src='{3}eti/{4}' /></a>"
                                                                                , strUrlADKOU
                                                                                , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_OrderUpMainKnowledge_Description", "将当前项目前移"))
                                                                                , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_OrderUpMainKnowledge_Title", "前移"))
                                                                                , CommonHelper.HtmlEscape(this.mClientImagesLogicalPath)
                                                                                , CommonHelper.HtmlEscape("eti_imm_ou.png")
                                                                                );
                                        sbFreeMenuItem.AppendFormat("<a class='MainMenuTool' href='{0}' title='{1}'><img class='MainMenuTool' alt='{2}' src='{3}eti/{4}' /></a>"
                                                                                , strUrlADKOD
                                                                                , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_OrderDownMainKnowledge_Description", "将当前项目后移"))
                                                                                , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_OrderDownMainKnowledge_Title", "后移"))
                                                                                , CommonHelper.HtmlEscape(this.mClientImagesLogicalPath)
                                                                                , CommonHelper.HtmlEscape("eti_imm_od.png")
                                                                                );
                                        // The delete icon points at strUrlADKK, the confirm-mode
                                        // tree page, rather than performing a deletion directly
                                        // from this link.
                                        sbFreeMenuItem.AppendFormat("<a class='MainMenuTool' href='{0}' title='{1}'><img class='MainMenuTool' alt='{2}' src='{3}eti/{4}' /></a>"
                                                                                , strUrlADKK
                                                                                , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_DeleteMainKnowledge_Description", "删除当前内容"))
                                                                                , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_DeleteMainKnowledge_Title", "删除"))
                                                                                , CommonHelper.HtmlEscape(this.mClientImagesLogicalPath)
                                                                                , CommonHelper.HtmlEscape("eti_imm_d.png")
                                                                                );
                                        // The add icon closes the inactive-tab set; the identical
                                        // sequence is then repeated for the active-tab builder.
                                        sbFreeMenuItem.AppendFormat("<a class='MainMenuTool' href='{0}' title='{1}'><img class='MainMenuTool' alt='{2}' src='{3}eti/{4}' /></a>"
                                                                                , strUrlADSA
                                                                                , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_AddSubKnowledge_Description", "添加子菜单条目"))
                                                                                , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_AddSubKnowledge_Title", "添加"))
                                                                                , CommonHelper.HtmlEscape(this.mClientImagesLogicalPath)
                                                                                , CommonHelper.HtmlEscape("eti_imm_a.png") 
                                                                                );

                                        // The same six tools are repeated for the active-tab set,
                                        // with only the image names changed from eti_imm_* to
                                        // eti_amm_*. Any tool added to one set has to be added to
                                        // the other for active and inactive tabs to match.
                                        sbFirstFreeMenuItem.AppendFormat("<a class='MainMenuTool' href='{0}' title='{1}'><img class='MainMenuTool' alt='{2}' src='{3}eti/{4}' /></a>"
                                                                                , strUrlADKB
                                                                                , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_EditMainKnowledge_Description", "直接编辑当前内容"))
                                                                                , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_EditMainKnowledge_Title", "编辑"))
                                                                                , CommonHelper.HtmlEscape(this.mClientImagesLogicalPath)
                                                                                , CommonHelper.HtmlEscape("eti_amm_m.png")
                                                                                );
                                        if (!ch.Hidden)
                                        {
                                            sbFirstFreeMenuItem.AppendFormat("<a class='MainMenuTool' href='{0}' title='{1}'><img class='MainMenuTool' alt='{2}' src='{3}eti/{4}' /></a>"
                                                                                    , strUrlADAH
                                                                                    , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_HideMainKnowledge_Description", "隐藏当前内容"))
                                                                                    , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_HideMainKnowledge_Title", "隐藏"))
                                                                                    , CommonHelper.HtmlEscape(this.mClientImagesLogicalPath)
                                                                                    , CommonHelper.HtmlEscape("eti_amm_h.png")
                                                                                    );
                                        }
                                        else
                                        {
                                            sbFirstFreeMenuItem.AppendFormat("<a class='MainMenuTool' href='{0}' title='{1}'><img class='MainMenuTool' alt='{2}' src='{3}eti/{4}' /></a>"
                                                                                    , strUrlADAS
                                                                                    , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_ShowMainKnowledge_Description", "显示当前内容"))
                                                                                    , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_ShowMainKnowledge_Title", "显示"))
                                                                                    , CommonHelper.HtmlEscape(this.mClientImagesLogicalPath)
                                                                                    , CommonHelper.HtmlEscape("eti_amm_s.png")
                                                                                    );
                                        }
                                        // Up, down, delete and add follow in the same order as in
                                        // the inactive set, reusing the URLs built once above.
                                        sbFirstFreeMenuItem.AppendFormat("<a class='MainMenuTool' href='{0}' title='{1}'><img class='MainMenuTool' alt='{2}' src='{3}eti/{4}' /></a>"
                                                                                , strUrlADKOU
                                                                                , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_OrderUpMainKnowledge_Description", "将当前项目前移"))
                                                                                , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_OrderUpMainKnowledge_Title", "前移"))
                                                                                , CommonHelper.HtmlEscape(this.mClientImagesLogicalPath)
                                                                                , CommonHelper.HtmlEscape("eti_amm_ou.png")
                                                                                );
                                        sbFirstFreeMenuItem.AppendFormat("<a class='MainMenuTool' href='{0}' title='{1}'><img class='MainMenuTool' alt='{2}' src='{3}eti/{4}' /></a>"
                                                                                , strUrlADKOD
                                                                                , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_OrderDownMainKnowledge_Description", "将当前项目后移"))
                                                                                , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_OrderDownMainKnowledge_Title", "后移"))
                                                                                , CommonHelper.HtmlEscape(this.mClientImagesLogicalPath)
                                                                                , CommonHelper.HtmlEscape("eti_amm_od.png")
                                                                                );
                                        sbFirstFreeMenuItem.AppendFormat("<a class='MainMenuTool' href='{0}' title='{1}'><img class='MainMenuTool' alt='{2}' src='{3}eti/{4}' /></a>"
                                                                                , strUrlADKK
                                                                                , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_DeleteMainKnowledge_Description", "删除当前内容"))
                                                                                , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_DeleteMainKnowledge_Title", "删除"))
                                                                                , CommonHelper.HtmlEscape(this.mClientImagesLogicalPath)
                                                                                , CommonHelper.HtmlEscape("eti_amm_d.png")
                                                                                );
                                        sbFirstFreeMenuItem.AppendFormat("<a class='MainMenuTool' href='{0}' title='{1}'><img class='MainMenuTool' alt='{2}' src='{3}eti/{4}' /></a>"
                                                                                , strUrlADSA
                                                                                , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_AddSubKnowledge_Description", "添加子菜单条目"))
                                                                                , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_AddSubKnowledge_Title", "添加"))
                                                                                , CommonHelper.HtmlEscape(this.mClientImagesLogicalPath)
                                                                                , CommonHelper.HtmlEscape("eti_amm_a.png")
                                                                                );
                                        #endregion
                                    }
                                    else//垂直排列方式/默认方式
                                    {
                                        #region 设置（FreeMenuStyle = 2||...，前台）FreeMenu形式的管理选项

                                        // Panel style builds the three script calls from the
                                        // lowercased menu name. For a menu named News, the show
                                        // call reads
                                        // show_free_menu("free_menu_icon_main_news","free_menu_panel_main_news","free_menu_panel_cell_main_news","main"),
                                        // since Free_Menu_Type_Enum.Main.ToString() gives the
                                        // member name. These ids must match the icon and panel ids
                                        // emitted below, so two menus whose names differ only in
                                        // case share them.
                                        strSFreeMenu = string.Format("show_free_menu(\"free_menu_icon_main_{0}\",\"free_menu_panel_main_{0}\",\"free_menu_panel_cell_main_{0}\",\"{1}\");", strName.ToLower(), Free_Menu_Type_Enum.Main.ToString().ToLower());
                                        // hide_free_menu and keep_free_menu take only the panel
                                        // id. Keep is attached to the panel's own onmouseover, and
                                        // hide to the onmouseout of both the trigger icon and the
                                        // panel.
                                        strHFreeMenu = string.Format("hide_free_menu(\"free_menu_panel_main_{0}\");", strName.ToLower());
                                        strKFreeMenu = string.Format("keep_free_menu(\"free_menu_panel_main_{0}\");", strName.ToLower());

                                        // The trigger icon is one of four images chosen by two
                                        // flags. Neither Hidden nor Home gives fmi_imm.png; Home
                                        // only gives fmi_imm_o.png; Hidden only gives
                                        // fmi_imm_h.png; both give fmi_imm_oh.png.
                                        if (!ch.Hidden)
                                        {
                                            if (!ch.Home)
                                            {
                                                // The icon's id is free_menu_icon_main plus the
                                                // lowercased name, the first argument of the show
                                                // call. Its mouseover runs the show script and its
                                                // mouseout the hide script.
                                                sbFreeMenuItemExpand.AppendFormat("<img class='free_menu_icon' id='free_menu_icon_main_{0}' alt='{3}' src='{4}eti/{5}' onmouseover='javascript:{1}'  onmouseout='javascript:{2}' />"
                                                                                                , strName.ToLower()
                                                                                                , strSFreeMenu
                                                                                                , strHFreeMenu
                                                                                                , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_FreeMenuIcon_Title", "编辑菜单"))
                                                                                                , CommonHelper.HtmlEscape(this.mClientImagesLogicalPath)
                                                                                                , CommonHelper.HtmlEscape("fmi_imm.png")
                                                                                                );
                                            }
                                            else
                                            {
                                                sbFreeMenuItemExpand.AppendFormat("<img class='free_menu_icon' id='free_menu_icon_main_{0}' alt='{3}' src='{4}eti/{5}' onmouseover='javascript:{1}'  onmouseout='javascript:{2}' />"
                                                                                                , strName.ToLower()
                                                                                                , strSFreeMenu
                                                                                                , strHFreeMenu
                                                                                                , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_FreeMenuIcon_Title", "编辑菜单"))
                                                                                                , CommonHelper.HtmlEscape(this.mClientImagesLogicalPath)
                                                                                                , CommonHelper.HtmlEscape("fmi_imm_o.png")
                                                                                                );
                                            }
                                        }
                                        else
                                        {
                                            // A hidden menu reaching this point has
                                            // EditorPermission System, so the hidden icon variants
                                            // are shown only to editors who can also see the
                                            // hidden tab.
                                            if (!ch.Home)
                                            {
                                                sbFreeMenuItemExpand.AppendFormat("<img class='free_menu_icon' id='free_menu_icon_main_{0}' alt='{3}' src='{4}eti/{5}' onmouseover='javascript:{1}'  onmouseout='javascript:{2}' />"
                                                                                                , strName.ToLower()
                                                                                                , strSFreeMenu
                                                                                                , strHFreeMenu
                                                                                                , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_FreeMenuIcon_Title", "编辑菜单"))
                                                                                                , CommonHelper.HtmlEscape(this.mClientImagesLogicalPath)
                                                                                                , CommonHelper.HtmlEscape("fmi_imm_h.png")
                                                                                                );
                                            }
                                            else
                                            {
                                                sbFreeMenuItemExpand.AppendFormat("<img class='free_menu_icon' id='free_menu_icon_main_{0}' alt='{3}' src='{4}eti/{5}' onmouseover='javascript:{1}'  onmouseout='javascript:{2}' />"
                                                                                                , strName.ToLower()
                                                                                                , strSFreeMenu
                                                                                                , strHFreeMenu
                                                                                                , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_FreeMenuIcon_Title", "编辑菜单"))
                                                                                                , CommonHelper.HtmlEscape(this.mClientImagesLogicalPath)
                                                                                                , CommonHelper.HtmlEscape("fmi_imm_oh.png")
                                                                                                );
                                            }
                                        }

                                        // The popup panel is a table whose id and inner cell id
                                        // are the second and third arguments of the show call. The
                                        // panel's own mouse handlers call keep and hide, and the
                                        // markup follows the trigger icon wherever a layout places
                                        // both.
                                        sbFreeMenuItem.AppendFormat("<table class='free_menu_panel_main_center' id='free_menu_panel_main_{0}' cellspacing='0' cellpadding='0' onmouseover='javascript:{1}' onmouseout='javascript:{2}'><tr><td class='free_menu_panel_main_center' id='free_menu_panel_cell_main_{0}'>", strName.ToLower(), strKFreeMenu, strHFreeMenu);
                                        // Panel links show the resource text as link text and are
                                        // separated by <br/>. The add link at the end has no
                                        // trailing break, so the cell ends on it.
                                        sbFreeMenuItem.AppendFormat("<a class='free_menu' href='{0}'>{1}</a><br/>", strUrlADKB, CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_EditMainKnowledge_Description", "直接编辑当前内容"));
                                        if (!ch.Hidden)
                                        {
                                            // As in the inline style, only the hide or the show
                                            // link appears, depending on the menu's Hidden flag.
                                            sbFreeMenuItem.AppendFormat("<a class='free_menu' href='{0}'>{1}</a><br/>", strUrlADAH, CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_HideMainKnowledge_Description", "隐藏当前内容"));
                                        }
                                        else
                                        {
                                            sbFreeMenuItem.AppendFormat("<a class='free_menu' href='{0}'>{1}</a><br/>", strUrlADAS, CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_ShowMainKnowledge_Description", "显示当前内容"));
                                        }
                                        sbFreeMenuItem.AppendFormat("<a class='free_menu' href='{0}'>{1}</a><br/>", strUrlADKOU, CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_OrderUpMainKnowledge_Description", "将当前条目前移"));
                                        sbFreeMenuItem.AppendFormat("<a class='free_menu' href='{0}'>{1}</a><br/>", strUrlADKOD, CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_OrderDownMainKnowledge_Description", "将当前条目后移"));
                                        // The delete entry again targets the confirm-mode tree
                                        // page built with mActivePageMenuName.
                                        sbFreeMenuItem.AppendFormat("<a class='free_menu' href='{0}'>{1}</a><br/>", strUrlADKK, CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_DeleteMainKnowledge_Description", "删除当前内容"));
                                        sbFreeMenuItem.AppendFormat("<a class='free_menu' href='{0}'>{1}</a>", strUrlADSA, CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_AddSubKnowledge_Description", "添加子菜单条目"));
                                        // Closing the cell and table completes the panel; it is
                                        // appended only to the inactive-tab tool builder, and its
                                        // active twin follows.
                                        sbFreeMenuItem.AppendFormat("</td></tr></table>");

                                        // Same icon selection for the active-tab set, using the
                                        // fmi_amm family. Both sets use the id
                                        // free_menu_icon_main_{name}, which works because only one
                                        // set of the pair is output for a given tab.
                                        if (!ch.Hidden)
                                        {
                                            if (!ch.Home)
                                            {
                                                sbFirstFreeMenuItemExpand.AppendFormat("<img class='free_menu_icon' id='free_menu_icon_main_{0}' alt='{3}' src='{4}eti/{5}' onmouseover='javascript:{1}'  onmouseout='javascript:{2}' />"
                                                                                                        , strName.ToLower()
                                                                                                        , strSFreeMenu
                                                                                                        , strHFreeMenu
                                                                                                        , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_FreeMenuIcon_Title", "编辑菜单"))
                                                                                                        , CommonHelper.HtmlEscape(this.mClientImagesLogicalPath)
                                                                                                        , CommonHelper.HtmlEscape("fmi_amm.png")
                                                                                                        );
                                            }
                                            else
                                            {
                                                sbFirstFreeMenuItemExpand.AppendFormat("<img class='free_menu_icon' id='free_menu_icon_main_{0}' alt='{3}' src='{4}eti/{5}' onmouseover='javascript:{1}'  onmouseout='javascript:{2}' />"
                                                                                                        , strName.ToLower()
                                                                                                        , strSFreeMenu
                                                                                                        , strHFreeMenu
                                                                                                        , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_FreeMenuIcon_Title", "编辑菜单"))
                                                                                                        , CommonHelper.HtmlEscape(this.mClientImagesLogicalPath)
                                                                                                        , CommonHelper.HtmlEscape("fmi_amm_o.png")
                                                                                                        );
                                            }
                                        }
                                        else
                                        {
                                            if (!ch.Home)
                                            {
                                                sbFirstFreeMenuItemExpand.AppendFormat("<img class='free_menu_icon' id='free_menu_icon_main_{0}' alt='{3}' src='{4}eti/{5}' onmouseover='javascript:{1}'  onmouseout='javascript:{2}' />"
                                                                                                        , strName.ToLower()
                                                                                                        , strSFreeMenu
                                                                                                        , strHFreeMenu
                                                                                                        , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_FreeMenuIcon_Title", "编辑菜单"))
                                                                                                        , CommonHelper.HtmlEscape(this.mClientImagesLogicalPath)
                                                                                                        , CommonHelper.HtmlEscape("fmi_amm_h.png")
                                                                                                        );
                                            }
                                            else
                                            {
                                                sbFirstFreeMenuItemExpand.AppendFormat("<img class='free_menu_icon' id='free_menu_icon_main_{0}' alt='{3}' src='{4}eti/{5}' onmouseover='javascript:{1}'  onmouseout='javascript:{2}' />"
                                                                                                        , strName.ToLower()
                                                                                                        , strSFreeMenu
                                                                                                        , strHFreeMenu
                                                                                                        , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_FreeMenuIcon_Title", "编辑菜单"))
                                                                                                        , CommonHelper.HtmlEscape(this.mClientImagesLogicalPath)
                                                                                                        , CommonHelper.HtmlEscape("fmi_amm_oh.png")
                                                                                                        );
                                            }
                                        }
                                        // The active-tab panel repeats the inactive one link for
                                        // link and uses the same table and cell ids, so the two
                                        // panels have to be changed together.
                                        sbFirstFreeMenuItem.AppendFormat("<table class='free_menu_panel_main_center' id='free_menu_panel_main_{0}' cellspacing='0' cellpadding='0' onmouseover='javascript:{1}' onmouseout='javascript:{2}'><tr><td class='free_menu_panel_main_center' id='free_menu_panel_cell_main_{0}'>", strName.ToLower(), strKFreeMenu, strHFreeMenu);
                                        sbFirstFreeMenuItem.AppendFormat("<a class='free_menu' href='{0}'>{1}</a><br/>", strUrlADKB, CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_EditMainKnowledge_Description", "直接编辑当前内容"));
                                        if (!ch.Hidden)
                                        {
                                            sbFirstFreeMenuItem.AppendFormat("<a class='free_menu' href='{0}'>{1}</a><br/>", strUrlADAH, CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_HideMainKnowledge_Description", "隐藏当前内容"));
                                        }
                                        else
                                        {
                                            sbFirstFreeMenuItem.AppendFormat("<a class='free_menu' href='{0}'>{1}</a><br/>", strUrlADAS, CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_ShowMainKnowledge_Description", "显示当前内容"));
                                        }
                                        sbFirstFreeMenuItem.AppendFormat("<a class='free_menu' href='{0}'>{1}</a><br/>", strUrlADKOU, CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_OrderUpMainKnowledge_Description", "将当前条目前移"));
                                        sbFirstFreeMenuItem.AppendFormat("<a class='free_menu' href='{0}'>{1}</a><br/>", strUrlADKOD, CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_OrderDownMainKnowledge_Description", "将当前条目后移"));
                                        sbFirstFreeMenuItem.AppendFormat("<a class='free_menu' href='{0}'>{1}</a><br/>", strUrlADKK, CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_DeleteMainKnowledge_Description", "删除当前内容"));
                                        sbFirstFreeMenuItem.AppendFormat("<a class='free_menu' href='{0}'>{1}</a>", strUrlADSA, CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_AddSubKnowledge_Description", "添加子菜单条目"));
                                        sbFirstFreeMenuItem.AppendFormat("</td></tr></table>");
                                        #endregion
                                    }

                                    #endregion

                                }
                                else if (this.UserAdmin == (int)(PermissionEnum.System))
                                {
                                    #region 系统管理/各自权限社区编辑......

                                    // Community tools mirror the knowledge tools, using the
                                    // Community admin pages and CommunityDirectory/CommunityItem
                                    // parameters. This branch only runs when UserAdmin equals
                                    // System.
                                    string strUrlADCB = CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Admin/Community/ModifyCommunity.aspx", this.BaseUrl), ch.FirstVisiblePageMenuName, PageModeEnum.UI);
                                    strUrlADCB = string.Format("{0}&CommunityDirectory={1}&CommunityItem={2}#UiBookmark", strUrlADCB, ch.Directory.ToString(), ch.Item.ToString());

                                    // Hide and show again use separate pages, and only one is
                                    // emitted per tool set according to Hidden.
                                    string strUrlADCAH = CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Admin/Community/HideCommunity.aspx", this.BaseUrl), ch.FirstVisiblePageMenuName, PageModeEnum.UI);
                                    strUrlADCAH = string.Format("{0}&CommunityDirectory={1}&CommunityItem={2}#UiBookmark", strUrlADCAH, ch.Directory.ToString(), ch.Item.ToString());

                                    string strUrlADCAS = CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Admin/Community/ShowCommunity.aspx", this.BaseUrl), ch.FirstVisiblePageMenuName, PageModeEnum.UI);
                                    strUrlADCAS = string.Format("{0}&CommunityDirectory={1}&CommunityItem={2}#UiBookmark", strUrlADCAS, ch.Directory.ToString(), ch.Item.ToString());

                                    // Community ordering shares OrderCommunity.aspx: Action=-1 for
                                    // up, Action=1 for down.
                                    string strUrlADCOU = CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Admin/Community/OrderCommunity.aspx", this.BaseUrl), ch.FirstVisiblePageMenuName, PageModeEnum.UI);
                                    strUrlADCOU = string.Format("{0}&CommunityDirectory={1}&CommunityItem={2}&Action=-1#UiBookmark", strUrlADCOU, ch.Directory.ToString(), ch.Item.ToString());

                                    string strUrlADCOD = CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Admin/Community/OrderCommunity.aspx", this.BaseUrl), ch.FirstVisiblePageMenuName, PageModeEnum.UI);
                                    strUrlADCOD = string.Format("{0}&CommunityDirectory={1}&CommunityItem={2}&Action=1#UiBookmark", strUrlADCOD, ch.Directory.ToString(), ch.Item.ToString());

                                    // As with knowledge menus, deletion goes through
                                    // ShowCommunityTree.aspx with mActivePageMenuName and
                                    // PageModeEnum.Confirm.
                                    string strUrlADCK = CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Admin/Community/ShowCommunityTree.aspx", this.BaseUrl), this.mActivePageMenuName, PageModeEnum.Confirm);
                                    strUrlADCK = string.Format("{0}&CommunityDirectory={1}&CommunityItem={2}#UiBookmark", strUrlADCK, ch.Directory.ToString(), ch.Item.ToString());

                                    string strUrlADCA = CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Admin/Community/AddCommunity.aspx", this.BaseUrl), (ch).FirstVisiblePageMenuName, PageModeEnum.UI);
                                    // The add link asks for a CommunityDirectoryEnum.Forum entry
                                    // with this menu's Item as Parent. For community tabs the
                                    // sixth tool therefore uses the AddForum resource keys instead
                                    // of AddSubKnowledge.
                                    strUrlADCA = string.Format("{0}&CommunityDirectory={1}&Parent={2}#UiBookmark", strUrlADCA, CommunityDirectoryEnum.Forum.ToString(), ch.Item.ToString());

                                    // Same FreeMenuStyle switch as for knowledge menus. The image
                                    // files are shared with the knowledge tools, so only the URLs
                                    // and resource keys tell a community tab's tools apart.
                                    if (CommonHelper.GetOption("FreeMenuStyle").Trim() == "1")//水平排布方式
                                    {
                                        #region 设置（FreeMenuStyle = 1，前台）FreeMenu形式的管理选项

                                        // The inline community set keeps the knowledge order:
                                        // edit, hide or show, up, down, delete, add forum.
                                        sbFreeMenuItem.AppendFormat("<a class='MainMenuTool' href='{0}' title='{1}'><img class='MainMenuTool' alt='{2}' src='{3}eti/{4}' /></a>"
                                                                                , strUrlADCB
                                                                                , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_EditCommunity_Description", "直接编辑当前内容"))
                                                                                , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_EditCommunity_Title", "编辑"))
                                                                                , CommonHelper.HtmlEscape(this.mClientImagesLogicalPath)
                                                                                , CommonHelper.HtmlEscape("eti_imm_m.png")
                                                                                );
                                        if (!ch.Hidden)
                                        {
                                            sbFreeMenuItem.AppendFormat("<a class='MainMenuTool' href='{0}' title='{1}'><img class='MainMenuTool' alt='{2}' src='{3}eti/{4}' /></a>"
                                                                                    , strUrlADCAH
                                                                                    , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_HideCommunity_Description", "隐藏当前内容"))
                                                                                    , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_HideCommunity_Title", "隐藏"))
                                                                                    , CommonHelper.HtmlEscape(this.mClientImagesLogicalPath)
                                                                                    , CommonHelper.HtmlEscape("eti_imm_h.png")
                                                                                    );
                                        }
                                        else
                                        {
                                            sbFreeMenuItem.AppendFormat("<a class='MainMenuTool' href='{0}' title='{1}'><img class='MainMenuTool' alt='{2}' src='{3}eti/{4}' /></a>"
                                                                                    , strUrlADCAS
                                                                                    , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_ShowCommunity_Description", "显示当前内容"))
                                                                                    , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_ShowCommunity_Title", "显示"))
                                                                                    , CommonHelper.HtmlEscape(this.mClientImagesLogicalPath)
                                                                                    , CommonHelper.HtmlEscape("eti_imm_s.png")
                                                                                    );
                                        }
                                        sbFreeMenuItem.AppendFormat("<a class='MainMenuTool' href='{0}' title='{1}'><img class='MainMenuTool' alt='{2}' src='{3}eti/{4}' /></a>"
                                                                                , strUrlADCOU
                                                                                , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_OrderUpCommunity_Description", "将当前条目前移"))
                                                                                , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_OrderUpCommunity_Title", "前移"))
                                                                                , CommonHelper.HtmlEscape(this.mClientImagesLogicalPath)
                                                                                , CommonHelper.HtmlEscape("eti_imm_ou.png")
                                                                                );
                                        sbFreeMenuItem.AppendFormat("<a class='MainMenuTool' href='{0}' title='{1}'><img class='MainMenuTool' alt='{2}' src='{3}eti/{4}' /></a>"
                                                                                , strUrlADCOD
                                                                                , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_OrderDownCommunity_Description", "将当前条目后移"))
                                                                                , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_OrderDownCommunity_Title", "后移"))
                                                                                , CommonHelper.HtmlEscape(this.mClientImagesLogicalPath)
                                                                                , CommonHelper.HtmlEscape("eti_imm_od.png")
                                                                                );
                                        sbFreeMenuItem.AppendFormat("<a class='MainMenuTool' href='{0}' title='{1}'><img class='MainMenuTool' alt='{2}' src='{3}eti/{4}' /></a>"
                                                                                , strUrlADCK
                                                                                , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_DeleteCommunity_Description", "删除当前内容"))
                                                                                , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_DeleteCommunity_Title", "删除"))
                                                                                , CommonHelper.HtmlEscape(this.mClientImagesLogicalPath)
                                                                                , CommonHelper.HtmlEscape("eti_imm_d.png")
                                                                                );
                                        sbFreeMenuItem.AppendFormat("<a class='MainMenuTool' href='{0}' title='{1}'><img class='MainMenuTool' alt='{2}' src='{3}eti/{4}' /></a>"
                                                                                , strUrlADCA
                                                                                , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_AddForum_Description", "添加论坛"))
                                                                                , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_AddForum_Title", "添加"))
                                                                                , CommonHelper.HtmlEscape(this.mClientImagesLogicalPath)
                                                                                , CommonHelper.HtmlEscape("eti_imm_a.png") 
                                                                                );

                                        // The active-tab community set repeats the six tools with
                                        // the eti_amm_* images.
                                        sbFirstFreeMenuItem.AppendFormat("<a class='MainMenuTool' href='{0}' title='{1}'><img class='MainMenuTool' alt='{2}' src='{3}eti/{4}' /></a>"
                                                                                , strUrlADCB
                                                                                , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_EditCommunity_Description", "直接编辑当前内容"))
                                                                                , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_EditCommunity_Title", "编辑"))
                                                                                , CommonHelper.HtmlEscape(this.mClientImagesLogicalPath)
                                                                                , CommonHelper.HtmlEscape("eti_amm_m.png")
                                                                                );
                                        if (!ch.Hidden)
                                        {
                                            sbFirstFreeMenuItem.AppendFormat("<a class='MainMenuTool' href='{0}' title='{1}'><img class='MainMenuTool' alt='{2}' src='{3}eti/{4}' /></a>"
                                                                                    , strUrlADCAH
                                                                                    , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_HideCommunity_Description", "隐藏当前内容"))
                                                                                    , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_HideCommunity_Title", "隐藏"))
                                                                                    , CommonHelper.HtmlEscape(this.mClientImagesLogicalPath)
                                                                                    , CommonHelper.HtmlEscape("eti_amm_h.png")
                                                                                    );
                                        }
                                        else
                                        {
                                            sbFirstFreeMenuItem.AppendFormat("<a class='MainMenuTool' href='{0}' title='{1}'><img class='MainMenuTool' alt='{2}' src='{3}eti/{4}' /></a>"
                                                                                    , strUrlADCAS
                                                                                    , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_ShowCommunity_Description", "显示当前内容"))
                                                                                    , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_ShowCommunity_Title", "显示"))
                                                                                    , CommonHelper.HtmlEscape(this.mClientImagesLogicalPath)
                                                                                    , CommonHelper.HtmlEscape("eti_amm_s.png")
                                                                                    );
                                        }
                                        sbFirstFreeMenuItem.AppendFormat("<a class='MainMenuTool' href='{0}' title='{1}'><img class='MainMenuTool' alt='{2}' src='{3}eti/{4}' /></a>"
                                                                                , strUrlADCOU
                                                                                , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_OrderUpCommunity_Description", "将当前项目前移"))
                                                                                , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_OrderUpCommunity_Title", "前移"))
                                                                                , CommonHelper.HtmlEscape(this.mClientImagesLogicalPath)
                                                                                , CommonHelper.HtmlEscape("eti_amm_ou.png")
                                                                                );
                                        sbFirstFreeMenuItem.AppendFormat("<a class='MainMenuTool' href='{0}' title='{1}'><img class='MainMenuTool' alt='{2}' src='{3}eti/{4}' /></a>"
                                                                                , strUrlADCOD
                                                                                , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_OrderDownCommunity_Description", "将当前项目后移"))
                                                                                , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_OrderDownCommunity_Title", "后移"))
                                                                                , CommonHelper.HtmlEscape(this.mClientImagesLogicalPath)
                                                                                , CommonHelper.HtmlEscape("eti_amm_od.png")
                                                                                );
                                        sbFirstFreeMenuItem.AppendFormat("<a class='MainMenuTool' href='{0}' title='{1}'><img class='MainMenuTool' alt='{2}' src='{3}eti/{4}' /></a>"
                                                                                , strUrlADCK
                                                                                , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_DeleteCommunity_Description", "删除当前内容"))
                                                                                , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_DeleteCommunity_Title", "删除"))
                                                                                , CommonHelper.HtmlEscape(this.mClientImagesLogicalPath)
                                                                                , CommonHelper.HtmlEscape("eti_amm_d.png")
                                                                                );
                                        sbFirstFreeMenuItem.AppendFormat("<a class='MainMenuTool' href='{0}' title='{1}'><img class='MainMenuTool' alt='{2}' src='{3}eti/{4}' /></a>"
                                                                                , strUrlADCA
                                                                                , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_AddForum_Description", "添加论坛"))
                                                                                , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_AddForum_Title", "添加"))
                                                                                , CommonHelper.HtmlEscape(this.mClientImagesLogicalPath)
                                                                                , CommonHelper.HtmlEscape("eti_amm_a.png")
                                                                                );
                                        #endregion
                                    }
                                    else//垂直排列方式/默认方式
                                    {
                                        #region 设置（FreeMenuStyle = 2||...，前台）FreeMenu形式的管理选项

                                        // Community panels build the same show, hide and keep
                                        // calls as knowledge panels, including the 'main' type
                                        // argument and the ids derived from the lowercased name.
                                        strSFreeMenu = string.Format("show_free_menu(\"free_menu_icon_main_{0}\",\"free_menu_panel_main_{0}\",\"free_menu_panel_cell_main_{0}\",\"{1}\");", strName.ToLower(), Free_Menu_Type_Enum.Main.ToString().ToLower());
                                        strHFreeMenu = string.Format("hide_free_menu(\"free_menu_panel_main_{0}\");", strName.ToLower());
                                        strKFreeMenu = string.Format("keep_free_menu(\"free_menu_panel_main_{0}\");", strName.ToLower());

                                        // The trigger icon uses the same Hidden/Home matrix as
                                        // knowledge tabs: fmi_imm, fmi_imm_o, fmi_imm_h or
                                        // fmi_imm_oh.
                                        if (!ch.Hidden)
                                        {
                                            if (!ch.Home)
                                            {
                                                sbFreeMenuItemExpand.AppendFormat("<img class='free_menu_icon' id='free_menu_icon_main_{0}' alt='{3}' src='{4}eti/{5}' onmouseover='javascript:{1}'  onmouseout='javascript:{2}' />"
                                                                                                , strName.ToLower()
                                                                                                , strSFreeMenu
                                                                                                , strHFreeMenu
                                                                                                , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_FreeMenuIcon_Title", "编辑菜单"))
                                                                                                , CommonHelper.HtmlEscape(this.mClientImagesLogicalPath)
                                                                                                , CommonHelper.HtmlEscape("fmi_imm.png")
                                                                                                );
                                            }
                                            else
                                            {
                                                sbFreeMenuItemExpand.AppendFormat("<img class='free_menu_icon' id='free_menu_icon_main_{0}' alt='{3}' src='{4}eti/{5}' onmouseover='javascript:{1}'  onmouseout='javascript:{2}' />"
                                                                                                , strName.ToLower()
                                                                                                , strSFreeMenu
                                                                                                , strHFreeMenu
                                                                                                , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_FreeMenuIcon_Title", "编辑菜单"))
                                                                                                , CommonHelper.HtmlEscape(this.mClientImagesLogicalPath)
                                                                                                , CommonHelper.HtmlEscape("fmi_imm_o.png")
                                                                                                );
                                            }
                                        }
                                        else
                                        {
                                            if (!ch.Home)
                                            {
                                                sbFreeMenuItemExpand.AppendFormat("<img class='free_menu_icon' id='free_menu_icon_main_{0}' alt='{3}' src='{4}eti/{5}' onmouseover='javascript:{1}'  onmouseout='javascript:{2}' />"
                                                                                                , strName.ToLower()
                                                                                                , strSFreeMenu
                                                                                                , strHFreeMenu
                                                                                                , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_FreeMenuIcon_Title", "编辑菜单"))
                                                                                                , CommonHelper.HtmlEscape(this.mClientImagesLogicalPath)
                                                                                                , CommonHelper.HtmlEscape("fmi_imm_h.png")
                                                                                                );
                                            }
                                            else
                                            {
                                                sbFreeMenuItemExpand.AppendFormat("<img class='free_menu_icon' id='free_menu_icon_main_{0}' alt='{3}' src='{4}eti/{5}' onmouseover='javascript:{1}'  onmouseout='javascript:{2}' />"
                                                                                                , strName.ToLower()
                                                                                                , strSFreeMenu
                                                                                                , strHFreeMenu
                                                                                                , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_FreeMenuIcon_Title", "编辑菜单"))
                                                                                                , CommonHelper.HtmlEscape(this.mClientImagesLogicalPath)
                                                                                                , CommonHelper.HtmlEscape("fmi_imm_oh.png")
                                                                                                );
                                            }
                                        }
                                        // The community panel follows the knowledge layout: edit,
                                        // hide or show, up, down, delete, then add forum without a
                                        // trailing break.
                                        sbFreeMenuItem.AppendFormat("<table class='free_menu_panel_main_center' id='free_menu_panel_main_{0}' cellspacing='0' cellpadding='0' onmouseover='javascript:{1}' onmouseout='javascript:{2}'><tr><td class='free_menu_panel_main_center' id='free_menu_panel_cell_main_{0}'>", strName.ToLower(), strKFreeMenu, strHFreeMenu);
                                        sbFreeMenuItem.AppendFormat("<a class='free_menu' href='{0}'>{1}</a><br/>", strUrlADCB, CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_EditCommunity_Description", "直接编辑当前内容"));
                                        if (!ch.Hidden)
                                        {
                                            sbFreeMenuItem.AppendFormat("<a class='free_menu' href='{0}'>{1}</a><br/>", strUrlADCAH, CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_HideCommunity_Description", "隐藏当前内容"));
                                        }
                                        else
                                        {
                                            sbFreeMenuItem.AppendFormat("<a class='free_menu' href='{0}'>{1}</a><br/>", strUrlADCAS, CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_ShowCommunity_Description", "显示当前内容"));
                                        }
                                        sbFreeMenuItem.AppendFormat("<a class='free_menu' href='{0}'>{1}</a><br/>", strUrlADCOU, CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_OrderUpCommunity_Description", "将当前社区前移"));
                                        sbFreeMenuItem.AppendFormat("<a class='free_menu' href='{0}'>{1}</a><br/>", strUrlADCOD, CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_OrderDownCommunity_Description", "将当前社区后移"));
                                        sbFreeMenuItem.AppendFormat("<a class='free_menu' href='{0}'>{1}</a><br/>", strUrlADCK, CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_DeleteCommunity_Description", "删除当前内容"));
                                        sbFreeMenuItem.AppendFormat("<a class='free_menu' href='{0}'>{1}</a>", strUrlADCA, CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_AddForum_Description", "添加论坛"));
                                        sbFreeMenuItem.AppendFormat("</td></tr></table>");

                                        // The active-tab trigger icon for community menus uses the
                                        // fmi_amm family with the same Hidden/Home selection.
                                        if (!ch.Hidden)
                                        {
                                            if (!ch.Home)
                                            {
                                                sbFirstFreeMenuItemExpand.AppendFormat("<img class='free_menu_icon' id='free_menu_icon_main_{0}' alt='{3}' src='{4}eti/{5}' onmouseover='javascript:{1}'  onmouseout='javascript:{2}' />"
                                                                                                        , strName.ToLower()
                                                                                                        , strSFreeMenu
                                                                                                        , strHFreeMenu
                                                                                                        , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_FreeMenuIcon_Title", "编辑菜单"))
                                                                                                        , CommonHelper.HtmlEscape(this.mClientImagesLogicalPath)
                                                                                                        , CommonHelper.HtmlEscape("fmi_amm.png")
                                                                                                        );
                                            }
                                            else
                                            {
                                                sbFirstFreeMenuItemExpand.AppendFormat("<img class='free_menu_icon' id='free_menu_icon_main_{0}' alt='{3}' src='{4}eti/{5}' onmouseover='javascript:{1}'  onmouseout='javascript:{2}' />"
                                                                                                        , strName.ToLower()
                                                                                                        , strSFreeMenu
                                                                                                        , strHFreeMenu
                                                                                                        , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_FreeMenuIcon_Title", "编辑菜单"))
                                                                                                        , CommonHelper.HtmlEscape(this.mClientImagesLogicalPath)
                                                                                                        , CommonHelper.HtmlEscape("fmi_amm_o.png")
                                                                                                        );
                                            }
                                        }
                                        else
                                        {
                                            if (!ch.Home)
                                            {
                                                sbFirstFreeMenuItemExpand.AppendFormat("<img class='free_menu_icon' id='free_menu_icon_main_{0}' alt='{3}' src='{4}eti/{5}' onmouseover='javascript:{1}'  onmouseout='javascript:{2}' />"
                                                                                                        , strName.ToLower()
                                                                                                        , strSFreeMenu
                                                                                                        , strHFreeMenu
                                                                                                        , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_FreeMenuIcon_Title", "编辑菜单"))
                                                                                                        , CommonHelper.HtmlEscape(this.mClientImagesLogicalPath)
                                                                                                        , CommonHelper.HtmlEscape("fmi_amm_h.png")
                                                                                                        );
                                            }
                                            else
                                            {
                                                sbFirstFreeMenuItemExpand.AppendFormat("<img class='free_menu_icon' id='free_menu_icon_main_{0}' alt='{3}' src='{4}eti/{5}' onmouseover='javascript:{1}'  onmouseout='javascript:{2}' />"
                                                                                                        , strName.ToLower()
                                                                                                        , strSFreeMenu
                                                                                                        , strHFreeMenu
                                                                                                        , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_FreeMenuIcon_Title", "编辑菜单"))
                                                                                                        , CommonHelper.HtmlEscape(this.mClientImagesLogicalPath)
                                                                                                        , CommonHelper.HtmlEscape("fmi_amm_oh.png")
                                                                                                        );
                                            }
                                        }
                                        // The active community panel reuses the ids of the
                                        // inactive one; only one of them is output for a tab.
                                        sbFirstFreeMenuItem.AppendFormat("<table class='free_menu_panel_main_center' id='free_menu_panel_main_{0}' cellspacing='0' cellpadding='0' onmouseover='javascript:{1}' onmouseout='javascript:{2}'><tr><td class='free_menu_panel_main_center' id='free_menu_panel_cell_main_{0}'>", strName.ToLower(), strKFreeMenu, strHFreeMenu);
                                        sbFirstFreeMenuItem.AppendFormat("<a class='free_menu' href='{0}'>{1}</a><br/>", strUrlADCB, CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_EditCommunity_Description", "直接编辑当前内容"));
                                        if (!ch.Hidden)
                                        {
                                            sbFirstFreeMenuItem.AppendFormat("<a class='free_menu' href='{0}'>{1}</a><br/>", strUrlADCAH, CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_HideCommunity_Description", "隐藏当前内容"));
                                        }
                                        else
                                        {
                                            sbFirstFreeMenuItem.AppendFormat("<a class='free_menu' href='{0}'>{1}</a><br/>", strUrlADCAS, CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_ShowCommunity_Description", "显示当前内容"));
                                        }
                                        sbFirstFreeMenuItem.AppendFormat("<a class='free_menu' href='{0}'>{1}</a><br/>", strUrlADCOU, CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_OrderUpCommunity_Description", "将当前社区前移"));
                                        sbFirstFreeMenuItem.AppendFormat("<a class='free_menu' href='{0}'>{1}</a><br/>", strUrlADCOD, CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_OrderDownCommunity_Description", "将当前社区后移"));
                                        sbFirstFreeMenuItem.AppendFormat("<a class='free_menu' href='{0}'>{1}</a><br/>", strUrlADCK, CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_DeleteCommunity_Description", "删除当前内容"));
                                        sbFirstFreeMenuItem.AppendFormat("<a class='free_menu' href='{0}'>{1}</a>", strUrlADCA, CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_AddForum_Description", "添加论坛"));
                                        sbFirstFreeMenuItem.AppendFormat("</td></tr></table>");
                                        #endregion
                                    }

                                    #endregion

                                }
                            }

                            // Admin menu tools come from a separate test that does not depend on
                            // the branch above: UserAdmin must equal System and the menu must be
                            // an admin menu. Reaching this point also required UserAdminEditor
                            // equal to System. An admin menu that is also a community menu passes
                            // both tests, so both tool sets go into the same builders and the
                            // script strings built here replace the earlier ones.
                            if (this.UserAdmin == (int)(PermissionEnum.System) && ch.IsAdminMenu)
                            {
                                #region 系统管理员管理系统管理菜单

                                // Admin-level links do not use the menu's own context. Each uses a
                                // fixed SystemPageMenuNameEnum page name, and its item or parent
                                // is the literal 0 produced by (0).ToString().
                                string strUrlADSMEM = CommonHelper.AttachMenuContextPageMode2Url(
                                    string.Format("{0}Admin/Knowledge/ModifyKnowledge.aspx", this.BaseUrl)
                                    , SystemPageMenuNameEnum.System_Modify_AdminMenu.ToString()
                                    , PageModeEnum.UI
                                    );
                                // Editing sends KnowledgeDirectory=MainDirectoryAdmin with
                                // KnowledgeItem=0, whatever the Item of the admin menu being
                                // drawn.
                                strUrlADSMEM = string.Format("{0}&KnowledgeDirectory={1}&KnowledgeItem={2}#UiBookmark"
                                                                                , strUrlADSMEM
                                                                                , KnowledgeDirectoryEnum.MainDirectoryAdmin.ToString()
                                                                                , (0).ToString());

                                string strUrlADMA = CommonHelper.AttachMenuContextPageMode2Url(
                                    string.Format("{0}Admin/Knowledge/AddKnowledge.aspx", this.BaseUrl)
                                    , SystemPageMenuNameEnum.System_Add_MainMenu.ToString()
                                    , PageModeEnum.UI
                                    );
                                // Adding a main menu sends KnowledgeDirectory=MainDirectory with
                                // Parent=0 instead of this menu's Item.
                                strUrlADMA = string.Format("{0}&KnowledgeDirectory={1}&Parent={2}#UiBookmark"
                                                                                , strUrlADMA
                                                                                , KnowledgeDirectoryEnum.MainDirectory.ToString()
                                                                                , (0).ToString());

                                string strUrlADSMECA = CommonHelper.AttachMenuContextPageMode2Url(
                                    string.Format("{0}Admin/Community/AddCommunity.aspx", this.BaseUrl)
                                    , SystemPageMenuNameEnum.System_Add_Community.ToString()
                                    , PageModeEnum.UI
                                    );
                                // Adding a community sends CommunityDirectory=Community with
                                // Parent=0.
                                strUrlADSMECA = string.Format("{0}&CommunityDirectory={1}&Parent={2}#UiBookmark"
                                                                                , strUrlADSMECA
                                                                                , CommunityDirectoryEnum.Community.ToString()
                                                                                , (0).ToString());

                                // The inline style gives three admin icons. Only the panel style
                                // below adds a fourth link, to the menu's own Url.
                                if (CommonHelper.GetOption("FreeMenuStyle").Trim() == "1")//水平排布方式
                                {
                                    #region 设置（FreeMenuStyle = 1，前台）FreeMenu形式的管理选项

                                    // Each admin icon is built the same way as the content tools:
                                    // URL as href, escaped description as title, escaped short
                                    // title as alt.
                                    sbFreeMenuItem.AppendFormat("<a class='MainMenuTool' href='{0}' title='{1}'><img class='MainMenuTool' alt='{2}' src='{3}eti/{4}' /></a>"
                                                                        , strUrlADSMEM
                                                                        , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_EditMainKnowledgeAdmin_Description", "编辑系统管理菜单"))
                                                                        , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_EditMainKnowledgeAdmin_Title", "编辑"))
                                                                        , CommonHelper.HtmlEscape(this.mClientImagesLogicalPath)
                                                                        , CommonHelper.HtmlEscape("eti_imm_m.png"));
                                    sbFreeMenuItem.AppendFormat("<a class='MainMenuTool' href='{0}' title='{1}'><img class='MainMenuTool' alt='{2}' src='{3}eti/{4}' /></a>"
                                                                        , strUrlADMA
                                                                        , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_AddMainKnowledge_Description", "添加新的内容主菜单，您可以调节各项内容的序列号属性改变它们的显示次序"))
                                                                        , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_AddMainKnowledge_Title", "新主菜单"))
                                                                        , CommonHelper.HtmlEscape(this.mClientImagesLogicalPath)
                                                                        , CommonHelper.HtmlEscape("eti_imm_a.png"));
                                    sbFreeMenuItem.AppendFormat("<a class='MainMenuTool' href='{0}' title='{1}'><img class='MainMenuTool' alt='{2}' src='{3}eti/{4}' /></a>"
                                                                        , strUrlADSMECA
                                                                        , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_AddCommunity_Description", "添加新的社区，您可以调节各项内容的序列号属性改变它们的显示次序"))
                                                                        , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_AddCommunity_Title", "新社区"))
                                                                        , CommonHelper.HtmlEscape(this.mClientImagesLogicalPath)
                                                                        , CommonHelper.HtmlEscape("eti_imm_a.png")
                                                                        );

                                    // The active-tab admin icons repeat the three links with
                                    // eti_amm_* images.
                                    sbFirstFreeMenuItem.AppendFormat("<a class='MainMenuTool' href='{0}' title='{1}'><img class='MainMenuTool' alt='{2}' src='{3}eti/{4}' /></a>"
                                                                        , strUrlADSMEM
                                                                        , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_EditMainKnowledgeAdmin_Description", "编辑系统管理菜单"))
                                                                        , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_EditMainKnowledgeAdmin_Title", "编辑"))
                                                                        , CommonHelper.HtmlEscape(this.mClientImagesLogicalPath)
                                                                        , CommonHelper.HtmlEscape("eti_amm_m.png"));
                                    sbFirstFreeMenuItem.AppendFormat("<a class='MainMenuTool' href='{0}' title='{1}'><img class='MainMenuTool' alt='{2}' src='{3}eti/{4}' /></a>"
                                                                        , strUrlADMA
                                                                        , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_AddMainKnowledge_Description", "添加新的内容主菜单，您可以调节各项内容的序列号属性改变它们的显示次序"))
                                                                        , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_AddMainKnowledge_Title", "新主菜单"))
                                                                        , CommonHelper.HtmlEscape(this.mClientImagesLogicalPath)
                                                                        , CommonHelper.HtmlEscape("eti_amm_a.png"));
                                    sbFirstFreeMenuItem.AppendFormat("<a class='MainMenuTool' href='{0}' title='{1}'><img class='MainMenuTool' alt='{2}' src='{3}eti/{4}' /></a>"
                                                                        , strUrlADSMECA
                                                                        , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_AddCommunity_Description", "添加新的社区，您可以调节各项内容的序列号属性改变它们的显示次序"))
                                                                        , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_AddCommunity_Title", "新社区"))
                                                                        , CommonHelper.HtmlEscape(this.mClientImagesLogicalPath)
                                                                        , CommonHelper.HtmlEscape("eti_amm_a.png"));
                                    #endregion
                                }
                                else//垂直排列方式/默认方式
                                {
                                    #region 设置（FreeMenuStyle = 2||...，前台）FreeMenu形式的管理选项

                                    // The admin panel passes Free_Menu_Type_Enum.Admin, lowercased
                                    // to 'admin', as the last show_free_menu argument. That is the
                                    // only difference from the show call of content panels.
                                    strSFreeMenu = string.Format("show_free_menu(\"free_menu_icon_main_{0}\",\"free_menu_panel_main_{0}\",\"free_menu_panel_cell_main_{0}\",\"{1}\");", strName.ToLower(), Free_Menu_Type_Enum.Admin.ToString().ToLower());
                                    strHFreeMenu = string.Format("hide_free_menu(\"free_menu_panel_main_{0}\");", strName.ToLower());
                                    strKFreeMenu = string.Format("keep_free_menu(\"free_menu_panel_main_{0}\");", strName.ToLower());

                                    // The admin trigger icon is always fmi_imm.png, or fmi_amm.png
                                    // for the active set; Hidden and Home do not change it.
                                    sbFreeMenuItemExpand.AppendFormat("<img class='free_menu_icon' id='free_menu_icon_main_{0}' alt='{3}' src='{4}eti/{5}' onmouseover='javascript:{1}'  onmouseout='javascript:{2}' />"
                                                                                    , strName.ToLower()
                                                                                    , strSFreeMenu
                                                                                    , strHFreeMenu
                                                                                    , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_FreeMenuIcon_Title", "编辑菜单"))
                                                                                    , CommonHelper.HtmlEscape(this.mClientImagesLogicalPath)
                                                                                    , CommonHelper.HtmlEscape("fmi_imm.png"));
                                    // The panel table and cell ids follow the same naming as
                                    // content panels, so the show call above finds them.
                                    sbFreeMenuItem.AppendFormat("<table class='free_menu_panel_main_center' id='free_menu_panel_main_{0}' cellspacing='0' cellpadding='0' onmouseover='javascript:{1}' onmouseout='javascript:{2}'><tr><td class='free_menu_panel_main_center' id='free_menu_panel_cell_main_{0}'>", strName.ToLower(), strKFreeMenu, strHFreeMenu);
                                    sbFreeMenuItem.AppendFormat("<a class='free_menu' href='{0}'>{1}</a><br/>", strUrlADSMEM, CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_EditMainKnowledgeAdmin_Description", "编辑系统管理菜单"));
                                    sbFreeMenuItem.AppendFormat("<a class='free_menu' href='{0}'>{1}</a><br/>", strUrlADMA, CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_AddMainKnowledge_Description", "添加新的内容主菜单，您可以调节各项内容的序列号属性改变它们的显示次序"));
                                    sbFreeMenuItem.AppendFormat("<a class='free_menu' href='{0}'>{1}</a><br/>", strUrlADSMECA, CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_AddCommunity_Description", "添加新的社区，您可以调节各项内容的序列号属性改变它们的显示次序"));
                                    // The fourth panel link is the menu's own Url, the same target
                                    // as the tab link. It is the only panel link not built from
                                    // BaseUrl.
                                    sbFreeMenuItem.AppendFormat("<a class='free_menu' href='{0}'>{1}</a><br/>", strURL, CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_EnterAdmin_Description", "进入系统后台"));
                                    sbFreeMenuItem.AppendFormat("</td></tr></table>");

                                    // The active-tab admin set repeats the icon and the four-link
                                    // panel with the fmi_amm.png image and the same ids.
                                    sbFirstFreeMenuItemExpand.AppendFormat("<img class='free_menu_icon' id='free_menu_icon_main_{0}' alt='{3}' src='{4}eti/{5}' onmouseover='javascript:{1}'  onmouseout='javascript:{2}' />"
                                                                                            , strName.ToLower()
                                                                                            , strSFreeMenu
                                                                                            , strHFreeMenu
                                                                                            , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_FreeMenuIcon_Title", "编辑菜单"))
                                                                                            , CommonHelper.HtmlEscape(this.mClientImagesLogicalPath)
                                                                                            , CommonHelper.HtmlEscape("fmi_amm.png"));
                                    sbFirstFreeMenuItem.AppendFormat("<table class='free_menu_panel_main_center' id='free_menu_panel_main_{0}' cellspacing='0' cellpadding='0' onmouseover='javascript:{1}' onmouseout='javascript:{2}'><tr><td class='free_menu_panel_main_center' id='free_menu_panel_cell_main_{0}'>", strName.ToLower(), strKFreeMenu, strHFreeMenu);
                                    sbFirstFreeMenuItem.AppendFormat("<a class='free_menu' href='{0}'>{1}</a><br/>", strUrlADSMEM, CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_EditMainKnowledgeAdmin_Description", "编辑系统管理菜单"));
                                    sbFirstFreeMenuItem.AppendFormat("<a class='free_menu' href='{0}'>{1}</a><br/>", strUrlADMA, CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_AddMainKnowledge_Description", "添加新的内容主菜单，您可以调节各项内容的序列号属性改变它们的显示次序"));
                                    sbFirstFreeMenuItem.AppendFormat("<a class='free_menu' href='{0}'>{1}</a><br/>", strUrlADSMECA, CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_AddCommunity_Description", "添加新的社区，您可以调节各项内容的序列号属性改变它们的显示次序"));
                                    sbFirstFreeMenuItem.AppendFormat("<a class='free_menu' href='{0}'>{1}</a><br/>", strURL, CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_EnterAdmin_Description", "进入系统后台"));
                                    sbFirstFreeMenuItem.AppendFormat("</td></tr></table>");
                                    #endregion
                                }

                                #endregion

                            }

                            // NewWindow adds target='_blank' to every link of this tab. The string
                            // is inserted raw into the anchor markup and is empty otherwise.
                            string strTarget = "";
                            if (ch.NewWindow) strTarget = "target='_blank'";
                            else strTarget = "";

                            // The icon file names are declared outside the search loop because
                            // their values are read after it. They feed
                            // RenderMainMenuClassUnderMainMenuRenderOption45 even when no icon was
                            // found; in that case they hold the candidate names for the last
                            // format tried.
                            string strIconFileNameInActive = "";
                            string strIconFirstFileNameInActive = "";
                            string strIconFilePathInActive = "";
                            string strIconFirstFilePathInActive = "";

                            // sbNormalInActive receives the inactive-tab icon link and
                            // sbFirstInActive the active-tab one. Both stay empty when no format
                            // has both files, so layouts 1 and 3 then show no icon.
                            StringBuilder sbNormalInActive = new StringBuilder("");
                            StringBuilder sbFirstInActive = new StringBuilder("");

                            // Formats are tried in the order Enum.GetNames returns the members of
                            // ClientImagesFormatEnum. Each file name comes from a naming helper
                            // given the menu name, the format name and the current thread's
                            // CurrentCulture.Name, prefixed with mClientImagesLogicalPath.
                            foreach (string sI in System.Enum.GetNames(typeof(ClientImagesFormatEnum)))
                            {
                                strIconFileNameInActive = string.Format("{0}{1}", this.mClientImagesLogicalPath, CommonHelper.InActiveMainMenuIconNaming(ch.Name, sI, System.Threading.Thread.CurrentThread.CurrentCulture.Name));
                                // Server.MapPath turns each logical path into a physical one so
                                // File.Exists can test it. This goes through HttpContext.Current,
                                // so the method needs a current request.
                                strIconFilePathInActive = System.Web.HttpContext.Current.Server.MapPath(strIconFileNameInActive);
                                strIconFirstFileNameInActive = string.Format("{0}{1}", this.mClientImagesLogicalPath, CommonHelper.ActiveMainMenuIconNaming(ch.Name, sI, System.Threading.Thread.CurrentThread.CurrentCulture.Name));
                                strIconFirstFilePathInActive = System.Web.HttpContext.Current.Server.MapPath(strIconFirstFileNameInActive);
                                // A format is used only when both the inactive and the active file
                                // exist, and the loop stops at the first such format. For example,
                                // if format A has only the inactive file and format B has both, B
                                // supplies both images.
                                if (System.IO.File.Exists(strIconFilePathInActive)
                                    && System.IO.File.Exists(strIconFirstFilePathInActive))
                                {
                                    #region 获取内容主菜单数据

                                    string strHTMLInActive = "";
                                    // A non-blank InActiveMainMenuIconMap turns the image into an
                                    // image map. The image gets
                                    // usemap='#InActiveMainMenuIconMap{name}', and a hidden <map>
                                    // with that name and id, holding the map text unchanged, is
                                    // placed after it. A blank map leaves just the plain image.
                                    if (ch.InActiveMainMenuIconMap.Trim().Length > 0)
                                    {

                                        // RenderClientImages receives the logical file name, the
                                        // booleans true and false, and extra attributes. The id
                                        // imgMainMenu{name} is the same for the active and
                                        // inactive images; only one of them is emitted per tab.
                                        strHTMLInActive = CommonHelper.RenderClientImages(
                                                                                            strIconFileNameInActive
                                                                                            , true
                                                                                            , false
                                                                                            , string.Format("id='imgMainMenu{0}' style='margin-right:3px;' usemap='#InActiveMainMenuIconMap{0}'", strName)
                                                                                            );

                                        strHTMLInActive = string.Format("{0} <map style='display:none;' name='InActiveMainMenuIconMap{1}' id='InActiveMainMenuIconMap{1}'>{2}</map>"
                                                                                            , strHTMLInActive
                                                                                            , strName
                                                                                            , ch.InActiveMainMenuIconMap
                                                                                            );
                                    }
                                    else
                                    {
                                        strHTMLInActive = CommonHelper.RenderClientImages(
                                                                                            strIconFileNameInActive
                                                                                            , true
                                                                                            , false
                                                                                            , string.Format("id='imgMainMenu{0}' style='margin-right:3px;' ", strName)
                                                                                            );
                                    }

                                    // The icon link uses the same Url, target and description as
                                    // the text link. Url and description go through HtmlEscape,
                                    // and the image markup is inserted as produced.
                                    sbNormalInActive.AppendFormat("<a class='Icon' href='{0}' {1} title='{2}'>{3}</a>"
                                                                        , CommonHelper.HtmlEscape(strURL)
                                                                        , strTarget
                                                                        , CommonHelper.HtmlEscape(strDescription)
                                                                        , strHTMLInActive
                                                                        );

                                    string strHTMLFirstInActive = "";
                                    // The active image follows the same rule, using
                                    // ActiveMainMenuIconMap and the map name
                                    // ActiveMainMenuIconMap{name}.
                                    if (ch.ActiveMainMenuIconMap.Trim().Length > 0)
                                    {
                                        strHTMLFirstInActive = CommonHelper.RenderClientImages(
                                                                                                            strIconFirstFileNameInActive
                                                                                                            , true
                                                                                                            , false
                                                                                                            , string.Format("id='imgMainMenu{0}' style='margin-right:3px;' usemap='#ActiveMainMenuIconMap{0}'", strName)
                                                                                                            );
                                        strHTMLFirstInActive = string.Format("{0} <map style='display:none;' name='ActiveMainMenuIconMap{1}' id='ActiveMainMenuIconMap{1}'>{2}</map>"
                                                                                                , strHTMLFirstInActive
                                                                                                , strName
                                                                                                , ch.ActiveMainMenuIconMap
                                                                                                );
                                    }
                                    else
                                    {
                                        strHTMLFirstInActive = CommonHelper.RenderClientImages(
                                                                                                            strIconFirstFileNameInActive
                                                                                                            , true
                                                                                                            , false
                                                                                                            , string.Format("id='imgMainMenu{0}' style='margin-right:3px;' ", strName)
                                                                                                            );
                                    }
                                    sbFirstInActive.AppendFormat("<a class='Icon' href='{0}' {1} title='{2}'>{3}</a>"
                                                                        , CommonHelper.HtmlEscape(strURL)
                                                                        , strTarget
                                                                        , CommonHelper.HtmlEscape(strDescription)
                                                                        , strHTMLFirstInActive
                                                                        );
                                    #endregion


                                    // Leaving at the first match keeps that format's file names in
                                    // the four variables, which the option 4/5 renderer reads
                                    // later.
                                    break;
                                }
                            }

                            // Hidden tabs reach this point only when their EditorPermission is
                            // System. They are drawn at 60% opacity: the style string carries the
                            // -moz, standard and filter forms plus zoom:1 and ends up in the tab
                            // wrapper's attributes.
                            string strHiddenStyle = "";
                            if (ch.Hidden) strHiddenStyle = "style='-moz-opacity:0.6;opacity:.60;filter:alpha(opacity=60);zoom:1;'";//设为半透明

                            #region 选择当前或者非当前主菜单

                            // The active tab is found by comparing names after Trim and ToLower,
                            // so ' News' and 'news' count as the same tab. If several entries
                            // match, each is drawn as active and each emits the cookie script
                            // below.
                            if (ch.Name.Trim().ToLower() == this.ActiveMainMenu.Name.Trim().ToLower())
                            {
                                //输出激活的选项卡（不带图标方式）......
                                StringBuilder sbMenuItemActive = new StringBuilder("");

                                // MainMenuRenderOption chooses the layout: '1' icon with tools,
                                // '2' text link with tools, '3' icon then text, anything else the
                                // class-based layout. The option is trimmed and read again for
                                // each comparison and each menu.
                                if (CommonHelper.GetOption("MainMenuRenderOption").Trim() == "1")
                                {
                                    //Table并列布局（制表符(\t)在页面中无实际意义，只是纯粹为了布局便于查看，在网页中建议不要用制表符）......
                                    sbMenuItemActive.Append("<table border='0' cellspacing='0' cellpadding='0'><tr>");
                                    // Option 1 puts the icon link in one nowrap cell and the tools
                                    // in a second cell. The menu title is not printed in this
                                    // layout.
                                    sbMenuItemActive.Append("<td style='white-space:nowrap;'>");
                                    sbMenuItemActive.AppendFormat("{0}", sbFirstInActive.ToString());
                                    sbMenuItemActive.Append("</td>");
                                    // The tools cell is added only when tools were built for this
                                    // tab. In the panel style it holds the trigger icon followed
                                    // by the panel table.
                                    if (sbFirstFreeMenuItem.ToString().Trim().Length > 0)
                                    {
                                        sbMenuItemActive.Append("<td style='white-space:nowrap;'>");
                                        sbMenuItemActive.AppendFormat("{0}{1}", sbFirstFreeMenuItemExpand.ToString(), sbFirstFreeMenuItem.ToString());
                                        sbMenuItemActive.Append("</td>");
                                    }
                                    sbMenuItemActive.Append("</tr></table>");
                                }
                                else if (CommonHelper.GetOption("MainMenuRenderOption").Trim() == "2")
                                {
                                    sbMenuItemActive.Append("<table border='0' cellspacing='0' cellpadding='0'><tr>");
                                    sbMenuItemActive.Append("<td style='white-space:nowrap;'>");
                                    // Option 2 writes a single text link with class MainMenuHover,
                                    // followed directly by the trigger icon and then the tools or
                                    // panel markup.
                                    sbMenuItemActive.AppendFormat("<a class='MainMenuHover' href='{0}' {1} title='{2}'>{3}</a>{4}{5}"
                                                                        , CommonHelper.HtmlEscape(strURL)
                                                                        , strTarget
                                                                        , CommonHelper.HtmlEscape(strDescription)
                                                                        , strTitle
                                                                        , sbFirstFreeMenuItemExpand.ToString()
                                                                        , sbFirstFreeMenuItem.ToString()
                                                                        );
                                    sbMenuItemActive.Append("</td>");
                                    sbMenuItemActive.Append("</tr></table>");
                                }
                                else if (CommonHelper.GetOption("MainMenuRenderOption").Trim() == "3")
                                {
                                    sbMenuItemActive.Append("<table border='0' cellspacing='0' cellpadding='0'><tr>");
                                    sbMenuItemActive.Append("<td style='white-space:nowrap;'>");
                                    // Option 3 combines the first two: the icon link in the first
                                    // cell, and the text link with its tools in the second.
                                    sbMenuItemActive.Append(sbFirstInActive.ToString());
                                    sbMenuItemActive.Append("</td>");
                                    sbMenuItemActive.Append("<td style='white-space:nowrap;'>");
                                    sbMenuItemActive.AppendFormat("<a class='MainMenuHover' href='{0}' {1} title='{2}'>{3}</a>{4}{5}"
                                                                        , CommonHelper.HtmlEscape(strURL)
                                                                        , strTarget
                                                                        , CommonHelper.HtmlEscape(strDescription)
                                                                        , strTitle
                                                                        , sbFirstFreeMenuItemExpand.ToString()
                                                                        , sbFirstFreeMenuItem.ToString()
                                                                        );
                                    sbMenuItemActive.Append("</td>");
                                    sbMenuItemActive.Append("</tr></table>");
                                }
                                else
                                {
                                    // Any other option value, including '4', '5' or an unset
                                    // option, hands the image part to
                                    // RenderMainMenuClassUnderMainMenuRenderOption45. It passes
                                    // the icon names left by the search, both maps, and true for
                                    // the active tab. A non-blank trimmed result leads to the
                                    // class-based link below; a blank one falls back to the option
                                    // 2 markup.
                                    string strMenuHTMLActive = RenderMainMenuClassUnderMainMenuRenderOption45(
                                                                        strName
                                                                        , strIconFileNameInActive
                                                                        , strIconFirstFileNameInActive
                                                                        , ch.InActiveMainMenuIconMap
                                                                        , ch.ActiveMainMenuIconMap
                                                                        , true
                                                                        ).Trim();

                                    // The helper's markup is placed before the link. Link and span
                                    // both get the class MainMenu{name}Active, so a menu named
                                    // News is styled through MainMenuNewsActive.
                                    if (strMenuHTMLActive.Trim().Length > 0)
                                    {
                                        //引进最终形成的菜单css存在的事实......
                                        sbMenuItemActive.Append(strMenuHTMLActive);

                                        string strMenuTextActive = sbFirstFreeMenuItemExpand.ToString();
                                        // Option 5 shows no title text; any other value in this
                                        // branch keeps it. strTitle is local to the current
                                        // iteration, so blanking it does not affect other menus.
                                        if (CommonHelper.GetOption("MainMenuRenderOption").Trim() == "5") strTitle = "";
                                        // With no trigger icon (inline tool style, or no tools),
                                        // the tools go in a separate nowrap cell padded 3px from
                                        // the link. Otherwise the trigger icon goes inside the
                                        // link's span after the title, and the panel follows the
                                        // table.
                                        if (strMenuTextActive.Trim().Length == 0)
                                        {
                                            sbMenuItemActive.AppendFormat("<table cellspacing='0' cellpadding='0'><tr><td><a class='MainMenu{0}Active' href='{1}' {2} title='{3}'><span class='MainMenu{0}Active'>{4}</span></a></td><td style='white-space:nowrap;padding-left:3px;'>{5}</td></tr></table>", strName, CommonHelper.HtmlEscape(strURL), strTarget, CommonHelper.HtmlEscape(strDescription), strTitle, sbFirstFreeMenuItem.ToString());
                                        }
                                        else
                                        {
                                            sbMenuItemActive.AppendFormat("<table cellspacing='0' cellpadding='0'><tr><td><a class='MainMenu{0}Active' href='{1}' {2} title='{3}'><span class='MainMenu{0}Active'>{4}{5}</span></a></td></tr></table>{6}", strName, CommonHelper.HtmlEscape(strURL), strTarget, CommonHelper.HtmlEscape(strDescription), strTitle, strMenuTextActive, sbFirstFreeMenuItem.ToString());
                                        }
                                    }
                                    else
                                    {
                                        // Fallback when the class-based helper returns nothing:
                                        // the same MainMenuHover text link as option 2, without
                                        // the nowrap table around it.
                                        sbMenuItemActive.AppendFormat("<a class='MainMenuHover' href='{0}' {1} title='{2}'>{3}</a>{4}{5}"
                                                                            , CommonHelper.HtmlEscape(strURL)
                                                                            , strTarget
                                                                            , CommonHelper.HtmlEscape(strDescription)
                                                                            , strTitle
                                                                            , sbFirstFreeMenuItemExpand.ToString()
                                                                            , sbFirstFreeMenuItem.ToString()
                                                                            );
                                    }
                                }
                                // The active tab's content is wrapped in a PortalRoundCornerGrid
                                // of kind MainMenuTabHover, keyed by the menu name. The wrapper
                                // carries the show and hide calls too, so they fire from the whole
                                // tab as well as from the trigger icon.
                                PortalRoundCornerGrid TabPanelActive = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.MainMenuTabHover, ch.Name, sbMenuItemActive.ToString());
                                // For a menu named news in the panel style, this yields
                                // onmouseover='javascript:show_free_menu(...);;' and
                                // onmouseout='javascript:hide_free_menu("free_menu_panel_main_news");;'
                                // followed by the hidden style. The doubled semicolon is an empty
                                // JavaScript statement; in the inline style both handlers are just
                                // 'javascript:;'.
                                TabPanelActive.MiscProperty = string.Format("onmouseover='javascript:{0};' onmouseout='javascript:{1};' {2}  ", strSFreeMenu, strHFreeMenu, strHiddenStyle);
                                sbResult.AppendFormat("{0}", TabPanelActive.Render());
                            }
                            else
                            {
                                //输出非激活的选项卡（不带图标方式）......
                                StringBuilder sbMenuItemInActive = new StringBuilder("");

                                // The inactive branch mirrors the active one, using the normal
                                // builders, the inactive icon and the MainMenu link class instead
                                // of MainMenuHover.
                                if (CommonHelper.GetOption("MainMenuRenderOption").Trim() == "1")
                                {
                                    //Table并列布局......
                                    sbMenuItemInActive.Append("<table border='0' cellspacing='0' cellpadding='0'><tr>");
                                    sbMenuItemInActive.Append("<td style='white-space:nowrap;'>");
                                    sbMenuItemInActive.AppendFormat("{0}", sbNormalInActive.ToString());
                                    sbMenuItemInActive.Append("</td>");
                                    // As for the active tab, the tools cell appears only when the
                                    // inactive tool builder is non-blank.
                                    if (sbFreeMenuItem.ToString().Trim().Length > 0)
                                    {
                                        sbMenuItemInActive.Append("<td style='white-space:nowrap;'>");
                                        sbMenuItemInActive.AppendFormat("{0}{1}", sbFreeMenuItemExpand.ToString(), sbFreeMenuItem.ToString());
                                        sbMenuItemInActive.Append("</td>");
                                    }
                                    sbMenuItemInActive.Append("</tr></table>");
                                }
                                else if (CommonHelper.GetOption("MainMenuRenderOption").Trim() == "2")
                                {
                                    sbMenuItemInActive.Append("<table border='0' cellspacing='0' cellpadding='0'><tr>");
                                    sbMenuItemInActive.Append("<td style='white-space:nowrap;'>");
                                    sbMenuItemInActive.AppendFormat("<a class='MainMenu' href='{0}' {1} title='{2}'>{3}</a>{4}{5}"
                                                                        , CommonHelper.HtmlEscape(strURL)
                                                                        , strTarget
                                                                        , CommonHelper.HtmlEscape(strDescription)
                                                                        , strTitle
                                                                        , sbFreeMenuItemExpand.ToString()
                                                                        , sbFreeMenuItem.ToString()
                                                                        );
                                    sbMenuItemInActive.Append("</td>");
                                    sbMenuItemInActive.Append("</tr></table>");
                                }
                                else if (CommonHelper.GetOption("MainMenuRenderOption").Trim() == "3")
                                {
                                    sbMenuItemInActive.Append("<table border='0' cellspacing='0' cellpadding='0'><tr>");
                                    sbMenuItemInActive.Append("<td style='white-space:nowrap;'>");
                                    sbMenuItemInActive.Append(sbNormalInActive.ToString());
                                    sbMenuItemInActive.Append("</td>");
                                    sbMenuItemInActive.Append("<td style='white-space:nowrap;'>");
                                    sbMenuItemInActive.AppendFormat("<a class='MainMenu' href='{0}' {1} title='{2}'>{3}</a>{4}{5}"
                                                                        , CommonHelper.HtmlEscape(strURL)
                                                                        , strTarget
                                                                        , CommonHelper.HtmlEscape(strDescription)
                                                                        , strTitle
                                                                        , sbFreeMenuItemExpand.ToString()
                                                                        , sbFreeMenuItem.ToString()
                                                                        );
                                    sbMenuItemInActive.Append("</td>");
                                    sbMenuItemInActive.Append("</tr></table>");
                                }
                                else
                                {
                                    // For inactive tabs the helper is called with false, and the
                                    // resulting classes are MainMenu{name}InActive.
                                    string strMenuHTMLActive = RenderMainMenuClassUnderMainMenuRenderOption45(
                                                                        strName
                                                                        , strIconFileNameInActive
                                                                        , strIconFirstFileNameInActive
                                                                        , ch.InActiveMainMenuIconMap
                                                                        , ch.ActiveMainMenuIconMap
                                                                        , false
                                                                        ).Trim();

                                    if (strMenuHTMLActive.Trim().Length > 0)
                                    {
                                        sbMenuItemInActive.Append(strMenuHTMLActive);
                                        string strMenuTextActive = sbFreeMenuItemExpand.ToString();
                                        // Option 5 again suppresses the title, here for inactive
                                        // tabs.
                                        if (CommonHelper.GetOption("MainMenuRenderOption").Trim() == "5") strTitle = "";
                                        if (strMenuTextActive.Trim().Length == 0)
                                        {
                                            sbMenuItemInActive.AppendFormat("<table cellspacing='0' cellpadding='0'><tr><td><a class='MainMenu{0}InActive' href='{1}' {2} title='{3}'><span class='MainMenu{0}InActive'>{4}</span></a></td><td style='white-space:nowrap;padding-left:3px;'>{5}</td></tr></table>", strName, CommonHelper.HtmlEscape(strURL), strTarget, CommonHelper.HtmlEscape(strDescription), strTitle, sbFreeMenuItem.ToString());
                                        }
                                        else
                                        {
                                            sbMenuItemInActive.AppendFormat("<table cellspacing='0' cellpadding='0'><tr><td><a class='MainMenu{0}InActive' href='{1}' {2} title='{3}'><span class='MainMenu{0}InActive'>{4}{5}</span></a></td></tr></table>{6}", strName, CommonHelper.HtmlEscape(strURL), strTarget, CommonHelper.HtmlEscape(strDescription), strTitle, strMenuTextActive, sbFreeMenuItem.ToString());
                                        }
                                    }
                                    else
                                    {
                                        // Fallback for an empty helper result, matching option 2
                                        // with the MainMenu class.
                                        sbMenuItemInActive.AppendFormat("<a class='MainMenu' href='{0}' {1} title='{2}'>{3}</a>{4}{5}"
                                                                            , CommonHelper.HtmlEscape(strURL)
                                                                            , strTarget
                                                                            , CommonHelper.HtmlEscape(strDescription)
                                                                            , strTitle
                                                                            , sbFreeMenuItemExpand.ToString()
                                                                            , sbFreeMenuItem.ToString()
                                                                            );
                                    }
                                }

                                // Inactive tabs use the MainMenuTab kind of PortalRoundCornerGrid,
                                // with the same mouse handlers and hidden style as active tabs.
                                PortalRoundCornerGrid TabPanelInActive = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.MainMenuTab, ch.Name, sbMenuItemInActive.ToString());
                                TabPanelInActive.MiscProperty = string.Format("onmouseover='javascript:{0};' onmouseout='javascript:{1};' {2}  ", strSFreeMenu, strHFreeMenu, strHiddenStyle);
                                sbResult.AppendFormat("{0}", TabPanelInActive.Render());
                            }
                            #endregion

                            // For the active tab, a script block calls ActiveMainMenuNameSetCookie
                            // with the name escaped through HtmlJavaScriptEscape. The function is
                            // not emitted by this method, so page script has to provide it. The
                            // block is appended right after the tab, inside the tab cell.
                            if (this.ActiveMainMenu.Name.Trim().ToLower() == ch.Name.Trim().ToLower())
                            {
                                sbResult.Append("<script type='text/javascript'>\t\t\t\t\t\t\t\t\n");
                                // The <!-- <![CDATA[ and // ]]> --> wrapping keeps the script
                                // parseable as both HTML and XHTML. The trailing tabs only pad the
                                // generated source.
                                sbResult.Append("<!-- <![CDATA[\t\t\t\t\t\t\t\t\t\t\t\t\n");
                                sbResult.AppendFormat("ActiveMainMenuNameSetCookie(\"{0}\");\t\t\t\t\t\n", CommonHelper.HtmlJavaScriptEscape(ch.Name));
                                sbResult.Append("// ]]> -->\t\t\t\t\t\t\t\t\t\t\t\t\t\n");
                                sbResult.Append("</script>\t\t\t\t\t\t\t\t\t\t\t\t\t\n\n");

                            }

                        }
                    }
                }
            }

            #region 设置快速搜索中心的显示位置

            // The quick search box is added only when FastSearchPosition is exactly '3'; unlike
            // the other option checks, this one does not Trim. The box goes into the tab cell
            // after all tabs.
            if (CommonHelper.GetOption("FastSearchPosition") == "3")//默认布局探测一......
            {
                // A KnowledgeUI for the Knowledge directory is built from the current user, base
                // URL, context page and image path. It is rendered in PageModeEnum.Query mode as
                // the content of the search table.
                KnowledgeUI objKnowledgeUI
                    = new KnowledgeUI(this.UserName, this.BaseUrl, this.ThisContextPage, this.mClientImagesLogicalPath, KnowledgeDirectoryEnum.Knowledge);
                // MainMenuAlign '1' floats the search table right; any other value floats it left.
                // Width comes from FastSearchWidth, and the four margins come from
                // GetOptionInstance on FastSearchOffset with indexes 0 to 3, filling top, right,
                // bottom and left in that order.
                if (CommonHelper.GetOption("MainMenuAlign") == "1")
                    sbResult.AppendFormat("<table style='float:right;width:{0};margin-top:{1};margin-right:{2};margin-bottom:{3};margin-left:{4};' {5}><tr><td>{6}</td></tr></table>"
                                                                                            , CommonHelper.GetOption("FastSearchWidth")
                                                                                            , CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 0)
                                                                                            , CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 1)
                                                                                            , CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 2)
                                                                                            , CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 3)
                                                                                            , "border='0' cellspacing='0' cellpadding='0'"
                                                                                            , objKnowledgeUI.Render(PageModeEnum.Query)
                                                                                            );
                else
                    sbResult.AppendFormat("<table style='float:left;width:{0};margin-top:{1};margin-right:{2};margin-bottom:{3};margin-left:{4};' {5}><tr><td>{6}</td></tr></table>"
                                                                                            , CommonHelper.GetOption("FastSearchWidth")
                                                                                            , CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 0)
                                                                                            , CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 1)
                                                                                            , CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 2)
                                                                                            , CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 3)
                                                                                            , "border='0' cellspacing='0' cellpadding='0'"
                                                                                            , objKnowledgeUI.Render(PageModeEnum.Query)
                                                                                            );
            }
            #endregion

            // Closes the tab cell and the first row. The sub-menu rows follow, still inside the
            // outer table.
            sbResult.Append("</td></tr>\n");



            // **********************
            //  内容子菜单的输出部分
            // **********************
            //以选项卡形式输出子菜单
            StringBuilder sbSubMenuItemOutput = new StringBuilder("");
            // intCounter starts at -1 and is raised only for sub-menus that are actually drawn, so
            // the first drawn item gets 0. The counter drives the separator decision.
            int intCounter = -1;
            // Sub-menus always come from ActiveMainMenu, so only the active tab's children are
            // listed, in collection order. The hidden rule of the main menus applies here too: a
            // hidden sub-menu is drawn only if its own EditorPermission is System.
            foreach (SubMenu ch in this.ActiveMainMenu.SubMenus)
            {
                if (!ch.Hidden || (ch.Hidden && ch.EditorPermission == (int)(PermissionEnum.System)))
                {
                    // A sub-menu whose UserRole equals 'admin' after Trim and ToLower is skipped
                    // unless UserAdmin equals System. UserRole has to be non-null here because
                    // Trim is called on it.
                    if (ch.UserRole.Trim().ToLower() == "Admin".Trim().ToLower()
                        && this.UserAdmin != (int)(PermissionEnum.System))
                    {
                        continue;
                    }

                    // Entries flagged Overview are not drawn in this strip and do not advance the
                    // counter.
                    if (!(ch).Overview)
                    {
                        intCounter++;

                        //分隔符
                        string strSeparatorSign = "";
                        // The separator bound depends on the active main menu's EditorPermission:
                        // with System, items are counted against SubMenus.Count, otherwise against
                        // SubMenus.RealCount. With a bound of 3, counters 0 and 1 get a separator
                        // and counter 2 does not, giving A | B | C.
                        if (this.ActiveMainMenu.EditorPermission == (int)(PermissionEnum.System))
                        {
                            // The separator is a '|' span padded on both sides by the
                            // SubMenuSpaceUnderTabLayout option value, which is inserted into the
                            // style as given.
                            if (intCounter < this.ActiveMainMenu.SubMenus.Count - 1) strSeparatorSign
                                = string.Format("<span style='padding-left:{0};padding-right:{0};'>|</span>", CommonHelper.GetOption("SubMenuSpaceUnderTabLayout"));
                        }
                        else
                        {
                            if (intCounter < this.ActiveMainMenu.SubMenus.RealCount - 1) strSeparatorSign
                                = string.Format("<span style='padding-left:{0};padding-right:{0};'>|</span>", CommonHelper.GetOption("SubMenuSpaceUnderTabLayout"));
                        }

                        //取得该页面菜单项目的属性......
                        string strChName = ch.Name;
                        // As with main menus, the values are read once. URL and description pass
                        // through HtmlEscape, and the title becomes the link text.
                        string strChTitle = ch.Title;
                        string strChURL = ch.Url;
                        string strChDescription = ch.Description;

                        string strChTarget = "";
                        // NewWindow works as for main tabs, adding target='_blank' or nothing.
                        if (ch.NewWindow) strChTarget = "target='_blank'";
                        else strChTarget = "";

                        string strChHiddenStyle = "";
                        // Hidden sub-menus get the same 60% opacity style, placed directly on the
                        // link rather than on a wrapper.
                        if (ch.Hidden) strChHiddenStyle = "style='-moz-opacity:0.6;opacity:.60;filter:alpha(opacity=60);zoom:1;'";

                        // RenderSubMenuTool supplies the sub-menu's tools as a Hashtable, read
                        // below under Show_Free_Menu, Hide_Free_Menu and MenuTool. A missing key
                        // yields null, which the string cast accepts and AppendFormat prints as
                        // empty.
                        Hashtable htb = this.RenderSubMenuTool(ch, SubMenuLocationEnum.MainMenu);

                        //设置活动的子菜单选项卡......
                        if (ch.Name.Trim().ToLower() == this.ActiveSubMenu.Name.Trim().ToLower())
                        {
                            //输出激活的选项卡（不带图标/Tab方式）......
                            sbSubMenuItemOutput.AppendFormat("<img style='margin-right:3px;' src='{0}{1}' />"
                                                                                  , this.mClientImagesLogicalPath
                                                                                  , CommonHelper.SystemElementActiveSubMenuIconNaming(this.mClientImagesLogicalPath)
                                                                                  );
                            // Each sub-menu is an icon image followed by its link, its tools and
                            // then the separator. Active status comes from the same trimmed,
                            // lowercased name comparison against ActiveSubMenu, which changes only
                            // the icon helper and the ActiveSubMenu class.
                            sbSubMenuItemOutput.AppendFormat("<a class='ActiveSubMenu' href='{0}' {1} title='{2}' onmouseover='javascript:{3};' onmouseout='javascript:{4};' {5}>{6}</a>{7}{8}"
                                                                                  , CommonHelper.HtmlEscape(strChURL)
                                                                                  , strChTarget
                                                                                  , CommonHelper.HtmlEscape(strChDescription)
                                                                                  , (string)htb["Show_Free_Menu"]
                                                                                  , (string)htb["Hide_Free_Menu"]
                                                                                  , strChHiddenStyle
                                                                                  , strChTitle
                                                                                  , (string)htb["MenuTool"]
                                                                                  , strSeparatorSign
                                                                                  );
                        }
                        else
                        {
                            //输出非激活的选项卡（不带图标/Tab方式）......
                            sbSubMenuItemOutput.AppendFormat("<img style='margin-right:3px;' src='{0}{1}' />"
                                                                                  , this.mClientImagesLogicalPath
                                                                                  , CommonHelper.SystemElementInActiveSubMenuIconNaming(this.mClientImagesLogicalPath)
                                                                                  );
                            // Inactive sub-menus use SystemElementInActiveSubMenuIconNaming and
                            // the class InActiveSubMenu. The image path is
                            // mClientImagesLogicalPath followed by the helper's result.
                            sbSubMenuItemOutput.AppendFormat("<a class='InActiveSubMenu' href='{0}' {1} title='{2}' onmouseover='javascript:{3};' onmouseout='javascript:{4};' {5}>{6}</a>{7}{8}"
                                                                                  , CommonHelper.HtmlEscape(strChURL)
                                                                                  , strChTarget
                                                                                  , CommonHelper.HtmlEscape(strChDescription)
                                                                                  , (string)htb["Show_Free_Menu"]
                                                                                  , (string)htb["Hide_Free_Menu"]
                                                                                  , strChHiddenStyle
                                                                                  , strChTitle
                                                                                  , (string)htb["MenuTool"]
                                                                                  , strSeparatorSign
                                                                                  );
                        }
                    }
                }
            }

            string strSubMenuItemOutput = sbSubMenuItemOutput.ToString();
            // The sub-menu rows are added only when something non-blank was produced. With no
            // drawable sub-menus, the table ends after the tab row.
            if (strSubMenuItemOutput.Trim().Length > 0)
            {
                // A strip row holding a non-breaking space separates the tabs from the sub-menus,
                // which then fill a SubMenuPanelTab cell.
                sbResult.Append("<tr><td class='MainMenuPanelTabHoverStrip'>&nbsp;</td></tr>\n");
                sbResult.Append("<tr><td class='SubMenuPanelTab'>\n"); //子菜单选项卡的外围Td的样式属性
                sbResult.Append(strSubMenuItemOutput);
                sbResult.Append("</td></tr>\n");
            }


            // The outer table is closed in every case, so the returned fragment is the icon cache
            // markup followed by one complete table.
            sbResult.Append("</table>\n");




            return sbResult.ToString();
        }

        #endregion


    }
}
