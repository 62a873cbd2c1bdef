/*
 * Builds the HTML for the edit toolbar shown next to one sub-menu entry and returns it in a
 * Hashtable with the JavaScript hover handlers it uses. The menu location picks a CSS class and a
 * set of icon file names. The permission checks then decide whether anything is rendered and
 * whether the links target the knowledge pages or the community pages. The "FreeMenuStyle" option
 * chooses between a row of icon links and a single icon that opens a hover panel of text links.
 * The method reads shared state from the partial class, such as ActiveMainMenu, UserAdmin,
 * BaseUrl, mActivePageMenuName and mClientImagesLogicalPath, and never changes it.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace PortalComponent.UI.Menu
{
    public partial class Menu : PortalComponentBase
    {
        /// <summary>
        /// 生成导航条编辑工具
        /// </summary>
        public Hashtable RenderSubMenuTool(SubMenu pSubMenu, SubMenuLocationEnum pSubMenuLocationEnum)
        {
            // Result container. Exactly four keys are added at the end, each once, so
            // Hashtable.Add never meets a duplicate key here. Callers read the markup and the
            // three script strings by these key names, so renaming a key breaks every reader.
            Hashtable returnHashtable = new Hashtable();
            // Collects every markup fragment in order. If no permission branch appends anything,
            // the "MenuTool" entry is an empty string rather than null.
            StringBuilder strBuider = new StringBuilder("");

            // The three script snippets stay empty unless the hover-panel style is rendered. With
            // the inline icon style, or with no permission, the returned "Show_Free_Menu",
            // "Hide_Free_Menu" and "Keep_Free_Menu" values are all "".
            string onShow = "";
            string onHide = "";
            string onHideAll = "";

            // The CSS class for the toolbar anchors and the twelve icon file names. All of them
            // are set by the location switch below, and only the file name is stored; the image
            // folder is added later through mClientImagesLogicalPath plus "eti/".
            string cssClass = "";
            string mEditMenuEti_M = "";
            string mEditMenuEti_H = "";
            string mEditMenuEti_S = "";
            string mEditMenuEti_OU = "";
            string mEditMenuEti_OD = "";
            string mEditMenuEti_D = "";
            string mEditMenuEti_V = "";
            string mEditMenuEti_A = "";
            string mEditMenuFmi = "";
            string mEditMenuFmi_O = "";
            string mEditMenuFmi_H = "";
            string mEditMenuFmi_OH = "";

            // The location picks one naming family for the icons. The infix in each file name,
            // "pm", "sm" or "ym", is the only difference between the sets, so any new icon must
            // exist in every family used here.
            if (pSubMenuLocationEnum == SubMenuLocationEnum.SideBar)
            {
                // Side-bar entries use the "PageMenuTool" class, the same class that is hard-coded
                // on every toolbar img tag below.
                cssClass = "PageMenuTool";

                mEditMenuEti_M = "eti_pm_m.png";
                mEditMenuEti_H = "eti_pm_h.png";
                mEditMenuEti_S = "eti_pm_s.png";
                mEditMenuEti_OU = "eti_pm_ou.png";
                mEditMenuEti_OD = "eti_pm_od.png";
                mEditMenuEti_D = "eti_pm_d.png";
                mEditMenuEti_V = "eti_pm_v.png";
                mEditMenuEti_A = "eti_pm_a.png";
                mEditMenuFmi = "fmi_pm.png";
                mEditMenuFmi_O = "fmi_pm_o.png";
                mEditMenuFmi_H = "fmi_pm_h.png";
                mEditMenuFmi_OH = "fmi_pm_oh.png";
            }
            else if (pSubMenuLocationEnum == SubMenuLocationEnum.MainMenu)
            {
                // Main-menu sub entries get their own anchor class and the "sm" image family.
                cssClass = "SubMenuTool";

                mEditMenuEti_M = "eti_sm_m.png";
                mEditMenuEti_H = "eti_sm_h.png";
                mEditMenuEti_S = "eti_sm_s.png";
                mEditMenuEti_OU = "eti_sm_ou.png";
                mEditMenuEti_OD = "eti_sm_od.png";
                mEditMenuEti_D = "eti_sm_d.png";
                mEditMenuEti_V = "eti_sm_v.png";
                mEditMenuEti_A = "eti_sm_a.png";
                mEditMenuFmi = "fmi_sm.png";
                mEditMenuFmi_O = "fmi_sm_o.png";
                mEditMenuFmi_H = "fmi_sm_h.png";
                mEditMenuFmi_OH = "fmi_sm_oh.png";
            }
            else if (pSubMenuLocationEnum == SubMenuLocationEnum.SystemMenu)
            {
                // System-menu entries get the "SystemMenuTool" class and the "ym" image family.
                cssClass = "SystemMenuTool";

                mEditMenuEti_M = "eti_ym_m.png";
                mEditMenuEti_H = "eti_ym_h.png";
                mEditMenuEti_S = "eti_ym_s.png";
                mEditMenuEti_OU = "eti_ym_ou.png";
                mEditMenuEti_OD = "eti_ym_od.png";
                mEditMenuEti_D = "eti_ym_d.png";
                mEditMenuEti_V = "eti_ym_v.png";
                mEditMenuEti_A = "eti_ym_a.png";
                mEditMenuFmi = "fmi_ym.png";
                mEditMenuFmi_O = "fmi_ym_o.png";
                mEditMenuFmi_H = "fmi_ym_h.png";
                mEditMenuFmi_OH = "fmi_ym_oh.png";
            }
            else 
            {
                // Any other enum value falls back to exactly the side-bar set, so a new location
                // renders with "PageMenuTool" styling until it is given its own branch.
                cssClass = "PageMenuTool";

                mEditMenuEti_M = "eti_pm_m.png";
                mEditMenuEti_H = "eti_pm_h.png";
                mEditMenuEti_S = "eti_pm_s.png";
                mEditMenuEti_OU = "eti_pm_ou.png";
                mEditMenuEti_OD = "eti_pm_od.png";
                mEditMenuEti_D = "eti_pm_d.png";
                mEditMenuEti_V = "eti_pm_v.png";
                mEditMenuEti_A = "eti_pm_a.png";
                mEditMenuFmi = "fmi_pm.png";
                mEditMenuFmi_O = "fmi_pm_o.png";
                mEditMenuFmi_H = "fmi_pm_h.png";
                mEditMenuFmi_OH = "fmi_pm_oh.png";
            }
     

            // The toolbar appears in two cases. The first is a sub-menu with Editor permission
            // whose active main menu is not the admin menu. The second is an admin user on a
            // community menu. A community menu that passes only through the first clause reaches
            // the inner community branch, fails its Admin check and renders nothing.
            if ((pSubMenu.EditorPermission == MenuPermissionEnum.Editor && !ActiveMainMenu.IsAdminMenu)
                || (ActiveMainMenu.IsCommunityMenu && UserAdmin == UserAdminEnum.Admin) )
            {
                // These locals are declared without values. Each one is assigned in the branch
                // that uses it, which satisfies C# definite assignment; reading one in the other
                // branch would not compile.
                string mEditKnowledgeLink;
                string mHideKnowledgeLink;
                string mShowKnowledgeLink;
                string mOrderDownKnowledgeLink;
                string mOrderUpKnowledgeLink;
                string mDeleteKnowledgeLink;
                string mMoveKnowledgeLink;
                string mAddKnowledgeLink;

                string mEditForumLink;
                string mHideForumLink;
                string mShowForumLink;
                string mOrderDownForumLink;
                string mOrderUpForumLink;
                string mDeleteForumLink;
                string mMoveForumLink;

                // Non-community menus get knowledge links, and community menus get community links
                // below. Which set is built depends only on ActiveMainMenu, not on the location
                // argument.
                if (! ActiveMainMenu.IsCommunityMenu)
                {
                    // Each link is built in three steps: the base URL plus the page path, then the
                    // menu context and page mode attached by CommonHelper, then the item
                    // parameters and the "#UiBookmark" fragment. For example, with Directory "D"
                    // and Item "7", the last step appends
                    // "&KnowledgeDirectory=D&KnowledgeItem=7#UiBookmark". The fragment must stay
                    // last, because anything after "#" is not sent as query.
                    mEditKnowledgeLink = string.Format("{0}Admin/Knowledge/ModifyKnowledge.aspx"
                        , BaseUrl);
                    // Most links carry the sub-menu's FirstVisiblePageMenuName in UI mode. The
                    // delete link differs and uses the currently active page name in Confirm mode.
                    mEditKnowledgeLink = CommonHelper.AttachMenuContextPageMode2Url(mEditKnowledgeLink, pSubMenu.FirstVisiblePageMenuName, PageModeEnum.UI);
                    mEditKnowledgeLink = string.Format("{0}&KnowledgeDirectory={1}&KnowledgeItem={2}#UiBookmark"
                        , mEditKnowledgeLink, pSubMenu.Directory, pSubMenu.Item);
                    // Hide and show go to separate pages. Only one of the two is rendered,
                    // depending on pSubMenu.Hidden, but both are always built.
                    mHideKnowledgeLink = string.Format("{0}Admin/Knowledge/HideKnowledge.aspx"
                        , BaseUrl);
                    mHideKnowledgeLink = CommonHelper.AttachMenuContextPageMode2Url(mHideKnowledgeLink, pSubMenu.FirstVisiblePageMenuName, PageModeEnum.UI);
                    mHideKnowledgeLink = string.Format("{0}&KnowledgeDirectory={1}&KnowledgeItem={2}#UiBookmark"
                        , mHideKnowledgeLink, pSubMenu.Directory, pSubMenu.Item);
                    mShowKnowledgeLink = string.Format("{0}Admin/Knowledge/ShowKnowledge.aspx"
                        , BaseUrl);
                    mShowKnowledgeLink = CommonHelper.AttachMenuContextPageMode2Url(mShowKnowledgeLink, pSubMenu.FirstVisiblePageMenuName, PageModeEnum.UI);
                    mShowKnowledgeLink = string.Format("{0}&KnowledgeDirectory={1}&KnowledgeItem={2}#UiBookmark"
                        , mShowKnowledgeLink, pSubMenu.Directory, pSubMenu.Item);
                    // Moving up and moving down share OrderKnowledge.aspx and differ only in the
                    // Action parameter: -1 for up and 1 for down. Swapping the values would
                    // reverse both buttons.
                    mOrderUpKnowledgeLink = string.Format("{0}Admin/Knowledge/OrderKnowledge.aspx"
                        , BaseUrl);
                    mOrderUpKnowledgeLink = CommonHelper.AttachMenuContextPageMode2Url(mOrderUpKnowledgeLink, pSubMenu.FirstVisiblePageMenuName, PageModeEnum.UI);
                    mOrderUpKnowledgeLink = string.Format("{0}&KnowledgeDirectory={1}&KnowledgeItem={2}&Action=-1#UiBookmark"
                        , mOrderUpKnowledgeLink, pSubMenu.Directory, pSubMenu.Item);
                    mOrderDownKnowledgeLink = string.Format("{0}Admin/Knowledge/OrderKnowledge.aspx"
                        , BaseUrl);
                    mOrderDownKnowledgeLink = CommonHelper.AttachMenuContextPageMode2Url(mOrderDownKnowledgeLink, pSubMenu.FirstVisiblePageMenuName, PageModeEnum.UI);
                    mOrderDownKnowledgeLink = string.Format("{0}&KnowledgeDirectory={1}&KnowledgeItem={2}&Action=1#UiBookmark"
                        , mOrderDownKnowledgeLink, pSubMenu.Directory, pSubMenu.Item);
                    // The delete action is routed to the tree page, not to a dedicated delete
                    // page. It uses mActivePageMenuName with PageModeEnum.Confirm, so the page is
                    // given the current page's context rather than the sub-menu's first visible
                    // page.
                    mDeleteKnowledgeLink = string.Format("{0}Admin/Knowledge/ShowKnowledgeTree.aspx"
                        , BaseUrl);
                    mDeleteKnowledgeLink = CommonHelper.AttachMenuContextPageMode2Url(mDeleteKnowledgeLink, mActivePageMenuName, PageModeEnum.Confirm);
                    mDeleteKnowledgeLink = string.Format("{0}&KnowledgeDirectory={1}&KnowledgeItem={2}#UiBookmark"
                        , mDeleteKnowledgeLink, pSubMenu.Directory, pSubMenu.Item);
                    // The move link also passes Parent, taken from the active main menu's Item,
                    // alongside the item being moved.
                    mMoveKnowledgeLink = string.Format("{0}Admin/Knowledge/MoveKnowledge.aspx"
                        , BaseUrl);
                    mMoveKnowledgeLink = CommonHelper.AttachMenuContextPageMode2Url(mMoveKnowledgeLink, pSubMenu.FirstVisiblePageMenuName, PageModeEnum.UI);
                    mMoveKnowledgeLink = string.Format("{0}&KnowledgeDirectory={1}&KnowledgeItem={2}&Parent={3}#UiBookmark"
                        , mMoveKnowledgeLink, pSubMenu.Directory, pSubMenu.Item, ActiveMainMenu.Item);
                    // The add link has no KnowledgeItem. It uses the fixed PageDirectory value as
                    // directory and this sub-menu's Item as Parent, so the new entry is created
                    // beneath this sub-menu, and it uses Confirm mode.
                    mAddKnowledgeLink = string.Format("{0}Admin/Knowledge/AddKnowledge.aspx"
                        , BaseUrl);
                    mAddKnowledgeLink = CommonHelper.AttachMenuContextPageMode2Url(mAddKnowledgeLink, pSubMenu.FirstVisiblePageMenuName, PageModeEnum.Confirm);
                    mAddKnowledgeLink = string.Format("{0}&KnowledgeDirectory={1}&Parent={2}#UiBookmark"
                        , mAddKnowledgeLink, KnowledgeDirectoryEnum.PageDirectory, pSubMenu.Item);
                    // The option is trimmed before the comparison, so " 1 " also selects the
                    // inline style. Any other value, including an empty one, selects the
                    // hover-panel style in the else branch.
                    if (CommonHelper.GetOption("FreeMenuStyle").Trim() == "1")
                    {
                        // Inline style: each action is an anchor with the location's cssClass
                        // around an icon. The description text becomes the anchor tooltip, and the
                        // short title becomes both the alt and title of the image. All inserted
                        // texts and the image path pass through HtmlEscape because they sit inside
                        // single-quoted attributes.
                        strBuider.AppendFormat("<a class='{0}' href='{1}' title='{2}'><img class='PageMenuTool' alt='{3}' title='{3}' src='{4}eti/{5}' /></a>"
                                                , cssClass
                                                , mEditKnowledgeLink
                                                , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_EditSubKnowledge_Description", "直接编辑当前内容"))
                                                , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_EditSubKnowledge_Title", "编辑"))
                                                , CommonHelper.HtmlEscape(mClientImagesLogicalPath)
                                                , CommonHelper.HtmlEscape(mEditMenuEti_M)
                                                );
                        // Exactly one of hide or show is offered. A visible entry gets the hide
                        // link with the _H icon, and a hidden one gets the show link with the _S
                        // icon.
                        if (!pSubMenu.Hidden)
                        {
                            strBuider.AppendFormat("<a class='{0}' href='{1}' title='{2}'><img class='PageMenuTool' alt='{3}' title='{3}' src='{4}eti/{5}' /></a>"
                                                    , cssClass
                                                    , mHideKnowledgeLink
                                                    , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_HideSubKnowledge_Description", "隐藏当前内容"))
                                                    , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_HideSubKnowledge_Title", "隐藏"))
                                                    , CommonHelper.HtmlEscape(mClientImagesLogicalPath)
                                                    , CommonHelper.HtmlEscape(mEditMenuEti_H)
                                                    );
                        }
                        else
                        {
                            strBuider.AppendFormat("<a class='{0}' href='{1}' title='{2}'><img class='PageMenuTool' alt='{3}' title='{3}' src='{4}eti/{5}' /></a>"
                                                    , cssClass
                                                    , mShowKnowledgeLink
                                                    , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_ShowSubKnowledge_Description", "显示当前内容"))
                                                    , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_ShowSubKnowledge_Title", "显示"))
                                                    , CommonHelper.HtmlEscape(mClientImagesLogicalPath)
                                                    , CommonHelper.HtmlEscape(mEditMenuEti_S)
                                                    );
                        }
                        // The order-up and order-down anchors always follow the hide/show anchor,
                        // so the inline knowledge toolbar has seven anchors: edit, hide or show,
                        // up, down, delete, move and add.
                        strBuider.AppendFormat("<a class='{0}' href='{1}' title='{2}'><img class='PageMenuTool' alt='{3}' title='{3}' src='{4}eti/{5}' /></a>"
                                                , cssClass
                                                , mOrderUpKnowledgeLink
                                                , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_OrderUpSubKnowledge_Description", "将当前条目前移"))
                                                , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_OrderUpSubKnowledge_Title", "前移"))
                                                , CommonHelper.HtmlEscape(mClientImagesLogicalPath)
                                                , CommonHelper.HtmlEscape(mEditMenuEti_OU)
                                                );
                        strBuider.AppendFormat("<a class='{0}' href='{1}' title='{2}'><img class='PageMenuTool' alt='{3}' title='{3}' src='{4}eti/{5}' /></a>"
                                                , cssClass
                                                , mOrderDownKnowledgeLink
                                                , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_OrderDownSubKnowledge_Description", "将当前条目后移"))
                                                , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_OrderDownSubKnowledge_Title", "后移"))
                                                , CommonHelper.HtmlEscape(mClientImagesLogicalPath)
                                                , CommonHelper.HtmlEscape(mEditMenuEti_OD)
                                                );
                        // The delete anchor points at the tree page built above with Confirm mode.
                        strBuider.AppendFormat("<a class='{0}' href='{1}' title='{2}'><img class='PageMenuTool' alt='{3}' title='{3}' src='{4}eti/{5}' /></a>"
                                                , cssClass
                                                , mDeleteKnowledgeLink
                                                , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_DeleteSubKnowledge_Description", "删除当前内容"))
                                                , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_DeleteSubKnowledge_Title", "删除"))
                                                , CommonHelper.HtmlEscape(mClientImagesLogicalPath)
                                                , CommonHelper.HtmlEscape(mEditMenuEti_D)
                                                );
                        // The move anchor uses the _V icon from the chosen family.
                        strBuider.AppendFormat("<a class='{0}' href='{1}' title='{2}'><img class='PageMenuTool' alt='{3}' title='{3}' src='{4}eti/{5}' /></a>"
                                                , cssClass
                                                , mMoveKnowledgeLink
                                                , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_MoveSubKnowledge_Description", "将当前内容移动到别的目录"))
                                                , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_MoveSubKnowledge_Title", "移动"))
                                                , CommonHelper.HtmlEscape(mClientImagesLogicalPath)
                                                , CommonHelper.HtmlEscape(mEditMenuEti_V)
                                                );
                        // The add anchor, with the _A icon, is the last inline knowledge button.
                        // The community branch has no counterpart to it.
                        strBuider.AppendFormat("<a class='{0}' href='{1}' title='{2}'><img class='PageMenuTool' alt='{3}' title='{3}' src='{4}eti/{5}' /></a>"
                                                , cssClass
                                                , mAddKnowledgeLink
                                                , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_AddPageKnowledge_Description", "添加页面菜单条目"))
                                                , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_AddPageKnowledge_Title", "添加"))
                                                , CommonHelper.HtmlEscape(mClientImagesLogicalPath)
                                                , CommonHelper.HtmlEscape(mEditMenuEti_A)
                                                );
                    }
                    else
                    {
                        // Hover-panel style. The lower-cased sub-menu name is the key shared by
                        // the icon, panel and cell ids. For a sub-menu named "News" this gives
                        // show_free_menu("free_menu_icon_sub_news","free_menu_panel_sub_news","free_menu_panel_cell_sub_news","sub").
                        // The last argument comes from the enum name "Sub" lower-cased.
                        onShow = string.Format("show_free_menu(\"free_menu_icon_sub_{0}\",\"free_menu_panel_sub_{0}\",\"free_menu_panel_cell_sub_{0}\",\"{1}\");"
                                                , pSubMenu.Name.ToLower()
                                                , Free_Menu_Type_Enum.Sub.ToString().ToLower()
                            );
                        // The hide call names only the panel id, which must match the table id
                        // emitted below.
                        onHide = string.Format("hide_free_menu(\"free_menu_panel_sub_{0}\");"
                                                , pSubMenu.Name.ToLower()
                            );
                        // The keep call is attached to the panel's own mouse-over. Moving from the
                        // icon onto the panel can then hold the panel open against the icon's
                        // mouse-out hide call.
                        onHideAll = string.Format("keep_free_menu(\"free_menu_panel_sub_{0}\");"
                                                , pSubMenu.Name.ToLower()
                            );
                        // The trigger icon is chosen from two flags: visible non-home uses Fmi,
                        // visible home uses Fmi_O, hidden non-home uses Fmi_H and hidden home uses
                        // Fmi_OH.
                        if (!pSubMenu.Hidden)
                        {
                            if (!pSubMenu.Home)
                            {
                                // The icon id must equal the first id inside onShow. Mouse-over
                                // runs the show call, and mouse-out runs the hide call.
                                strBuider.AppendFormat("<img class='free_menu_icon' id='free_menu_icon_sub_{0}' alt='{3}' src='{4}eti/{5}' onmouseover='javascript:{1}'  onmouseout='javascript:{2}' />"
                                                        , pSubMenu.Name.ToLower()
                                                        , onShow
                                                        , onHide
                                                        , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_FreeMenuIcon_Title", "编辑菜单"))
                                                        , CommonHelper.HtmlEscape(mClientImagesLogicalPath)
                                                        , CommonHelper.HtmlEscape(mEditMenuFmi)
                                                        );
                            }
                            else
                            {
                                // Same icon markup as above. Only the image, mEditMenuFmi_O, marks
                                // the home entry.
                                strBuider.AppendFormat("<img class='free_menu_icon' id='free_menu_icon_sub_{0}' alt='{3}' src='{4}eti/{5}' onmouseover='javascript:{1}'  onmouseout='javascript:{2}' />"
                                                        , pSubMenu.Name.ToLower()
                                                        , onShow
                                                        , onHide
                                                        , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_FreeMenuIcon_Title", "编辑菜单"))
                                                        , CommonHelper.HtmlEscape(mClientImagesLogicalPath)
                                                        , CommonHelper.HtmlEscape(mEditMenuFmi_O)
                                                        );
                            }
                        }
                        else
                        {
                            if (!pSubMenu.Home)
                            {
                                // Hidden non-home entry. The image is mEditMenuFmi_H, and the
                                // markup is the same as for the other icons.
                                strBuider.AppendFormat("<img class='free_menu_icon' id='free_menu_icon_sub_{0}' alt='{3}' src='{4}eti/{5}' onmouseover='javascript:{1}'  onmouseout='javascript:{2}' />"
                                                        , pSubMenu.Name.ToLower()
                                                        , onShow
                                                        , onHide
                                                        , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_FreeMenuIcon_Title", "编辑菜单"))
                                                        , CommonHelper.HtmlEscape(mClientImagesLogicalPath)
                                                        , CommonHelper.HtmlEscape(mEditMenuFmi_H)
                                                        );
                            }
                            else
                            {
                                // Hidden home entry, using the combined mEditMenuFmi_OH image.
                                strBuider.AppendFormat("<img class='free_menu_icon' id='free_menu_icon_sub_{0}' alt='{3}' src='{4}eti/{5}' onmouseover='javascript:{1}'  onmouseout='javascript:{2}' />"
                                                        , pSubMenu.Name.ToLower()
                                                        , onShow
                                                        , onHide
                                                        , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_FreeMenuIcon_Title", "编辑菜单"))
                                                        , CommonHelper.HtmlEscape(mClientImagesLogicalPath)
                                                        , CommonHelper.HtmlEscape(mEditMenuFmi_OH)
                                                        );
                            }
                        }

                        // The panel is a one-cell table whose table and cell ids match the second
                        // and third ids in onShow. Its mouse-over runs the keep call and its
                        // mouse-out runs the hide call. The table and cell are opened here and
                        // closed after the links.
                        strBuider.AppendFormat("<table class='free_menu_panel_sub_center' id='free_menu_panel_sub_{0}' cellspacing='0' cellpadding='0' onmouseover='javascript:{1}' onmouseout='javascript:{2}'><tr><td class='free_menu_panel_sub_center' id='free_menu_panel_cell_sub_{0}'>"
                                                , pSubMenu.Name.ToLower()
                                                , onHideAll
                                                , onHide);

                        // The panel repeats the inline actions as text links in the same order,
                        // each followed by a line break except the last.
                        strBuider.AppendFormat("<a class='free_menu' href='{0}'>{1}</a><br/>"
                                                , mEditKnowledgeLink
                                                , CommonHelper.GetResourceString("Menu_CS_RenderSystemMenu_EditSubMenu_Description", "直接编辑当前内容")
                                                );
                        // As in the inline style, only one of hide or show is listed, based on
                        // pSubMenu.Hidden.
                        if (!pSubMenu.Hidden)
                            strBuider.AppendFormat("<a class='free_menu' href='{0}'>{1}</a><br/>"
                                                    , mHideKnowledgeLink
                                                    , CommonHelper.GetResourceString("Menu_CS_RenderSystemMenu_HideSubMenu_Description", "隐藏当前内容")
                                                    );
                        else
                            strBuider.AppendFormat("<a class='free_menu' href='{0}'>{1}</a><br/>"
                                                    , mShowKnowledgeLink
                                                    , CommonHelper.GetResourceString("Menu_CS_RenderSystemMenu_ShowSubMenu_Description", "显示当前内容")
                                                    );
                        // Up and down use the two OrderKnowledge links that differ only in Action.
                        strBuider.AppendFormat("<a class='free_menu' href='{0}'>{1}</a><br/>"
                                                , mOrderUpKnowledgeLink
                                                , CommonHelper.GetResourceString("Menu_CS_RenderSystemMenu_OrderUpSubMenu_Description", "将当前条目前移")
                                                );
                        strBuider.AppendFormat("<a class='free_menu' href='{0}'>{1}</a><br/>"
                                                , mOrderDownKnowledgeLink
                                                , CommonHelper.GetResourceString("Menu_CS_RenderSystemMenu_OrderDownSubMenu_Description", "将当前条目后移")
                                                );
                        // The delete entry uses the Confirm-mode link built with the active page's
                        // name.
                        strBuider.AppendFormat("<a class='free_menu' href='{0}'>{1}</a><br/>"
                                                , mDeleteKnowledgeLink
                                                , CommonHelper.GetResourceString("Menu_CS_RenderSystemMenu_DeleteSubMenu_Description", "删除当前内容")
                                                );
                        // The move entry passes Parent taken from the active main menu.
                        strBuider.AppendFormat("<a class='free_menu' href='{0}'>{1}</a><br/>"
                                                , mMoveKnowledgeLink
                                                , CommonHelper.GetResourceString("Menu_CS_RenderSystemMenu_MoveSubMenu_Description", "将当前内容移动到别的目录")
                                                );
                        // The add entry is last and has no trailing "<br/>", so the cell does not
                        // end with an empty line.
                        strBuider.AppendFormat("<a class='free_menu' href='{0}'>{1}</a>"
                                                , mAddKnowledgeLink
                                                , CommonHelper.GetResourceString("Menu_CS_RenderSystemMenu_AddPageMenu_Description", "在当前内容下增添新页面菜单条目")
                                                );
                        // Closes the cell, row and table opened with the panel. Any link added to
                        // the panel must come before this line.
                        strBuider.AppendFormat("</td></tr></table>"
                        );
                    }
                }
                else
                {
                    // Community links are built only for admins. This matches the second clause of
                    // the permission check, and non-admins reach nothing in this branch.
                    if (UserAdmin == UserAdminEnum.Admin)
                    {

                        // The community links follow the same three-step pattern as the knowledge
                        // links, but use CommunityDirectory and CommunityItem parameters and the
                        // Admin/Community pages.
                        mEditForumLink = string.Format("{0}Admin/Community/ModifyCommunity.aspx"
                                                , BaseUrl);
                        mEditForumLink = CommonHelper.AttachMenuContextPageMode2Url(mEditForumLink, pSubMenu.FirstVisiblePageMenuName, PageModeEnum.UI);
                        mEditForumLink = string.Format("{0}&CommunityDirectory={1}&CommunityItem={2}#UiBookmark"
                                                , mEditForumLink, pSubMenu.Directory, pSubMenu.Item);
                        mHideForumLink = string.Format("{0}Admin/Community/HideCommunity.aspx"
                                                , BaseUrl);
                        mHideForumLink = CommonHelper.AttachMenuContextPageMode2Url(mHideForumLink, pSubMenu.FirstVisiblePageMenuName, PageModeEnum.UI);
                        mHideForumLink = string.Format("{0}&CommunityDirectory={1}&CommunityItem={2}#UiBookmark"
                                                , mHideForumLink, pSubMenu.Directory, pSubMenu.Item);
                        mShowForumLink = string.Format("{0}Admin/Community/ShowCommunity.aspx"
                                                , BaseUrl);
                        mShowForumLink = CommonHelper.AttachMenuContextPageMode2Url(mShowForumLink, pSubMenu.FirstVisiblePageMenuName, PageModeEnum.UI);
                        mShowForumLink = string.Format("{0}&CommunityDirectory={1}&CommunityItem={2}#UiBookmark"
                                                , mShowForumLink, pSubMenu.Directory, pSubMenu.Item);
                        // As for knowledge, up and down share OrderCommunity.aspx with Action -1
                        // and 1.
                        mOrderUpForumLink = string.Format("{0}Admin/Community/OrderCommunity.aspx"
                                                , BaseUrl);
                        mOrderUpForumLink = CommonHelper.AttachMenuContextPageMode2Url(mOrderUpForumLink, pSubMenu.FirstVisiblePageMenuName, PageModeEnum.UI);
                        mOrderUpForumLink = string.Format("{0}&CommunityDirectory={1}&CommunityItem={2}&Action=-1#UiBookmark"
                                                , mOrderUpForumLink, pSubMenu.Directory, pSubMenu.Item);
                        mOrderDownForumLink = string.Format("{0}Admin/Community/OrderCommunity.aspx"
                                                , BaseUrl);
                        mOrderDownForumLink = CommonHelper.AttachMenuContextPageMode2Url(mOrderDownForumLink, pSubMenu.FirstVisiblePageMenuName, PageModeEnum.UI);
                        mOrderDownForumLink = string.Format("{0}&CommunityDirectory={1}&CommunityItem={2}&Action=1#UiBookmark"
                                                , mOrderDownForumLink, pSubMenu.Directory, pSubMenu.Item);
                        // Community delete also goes to a tree page, with the active page name and
                        // Confirm mode.
                        mDeleteForumLink = string.Format("{0}Admin/Community/ShowCommunityTree.aspx"
                                                , BaseUrl);
                        mDeleteForumLink = CommonHelper.AttachMenuContextPageMode2Url(mDeleteForumLink, mActivePageMenuName, PageModeEnum.Confirm);
                        mDeleteForumLink = string.Format("{0}&CommunityDirectory={1}&CommunityItem={2}#UiBookmark"
                                                , mDeleteForumLink, pSubMenu.Directory, pSubMenu.Item);
                        // The community move link carries Parent from the active main menu's Item,
                        // like the knowledge move link.
                        mMoveForumLink = string.Format("{0}Admin/Community/MoveCommunity.aspx"
                                                , BaseUrl);
                        mMoveForumLink = CommonHelper.AttachMenuContextPageMode2Url(mMoveForumLink, pSubMenu.FirstVisiblePageMenuName, PageModeEnum.UI);
                        mMoveForumLink = string.Format("{0}&CommunityDirectory={1}&CommunityItem={2}&Parent={3}#UiBookmark"
                                                , mMoveForumLink, pSubMenu.Directory, pSubMenu.Item, ActiveMainMenu.Item);

                        // The same option check as in the knowledge branch is repeated here, with
                        // the same trim and "1" comparison.
                        if (CommonHelper.GetOption("FreeMenuStyle").Trim() == "1")
                        {
                            // The inline community toolbar has six anchors: edit, hide or show,
                            // up, down, delete and move. It reuses the location's icon files and
                            // cssClass.
                            strBuider.AppendFormat("<a class='{0}' href='{1}' title='{2}'><img class='PageMenuTool' alt='{3}' title='{3}' src='{4}eti/{5}' /></a>"
                                                    , cssClass
                                                    , mEditForumLink
                                                    , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_EditForum_Description", "直接编辑当前内容"))
                                                    , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_EditForum_Title", "编辑"))
                                                    , CommonHelper.HtmlEscape(mClientImagesLogicalPath)
                                                    , CommonHelper.HtmlEscape(mEditMenuEti_M)
                                                    );
                            // The hide or show choice follows pSubMenu.Hidden, as in the knowledge
                            // toolbar.
                            if (!pSubMenu.Hidden)
                            {
                                strBuider.AppendFormat("<a class='{0}' href='{1}' title='{2}'><img class='PageMenuTool' alt='{3}' title='{3}' src='{4}eti/{5}' /></a>"
                                                        , cssClass
                                                        , mHideForumLink
                                                        , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_HideForum_Description", "隐藏当前内容"))
                                                        , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_HideForum_Title", "隐藏"))
                                                        , CommonHelper.HtmlEscape(mClientImagesLogicalPath)
                                                        , CommonHelper.HtmlEscape(mEditMenuEti_H)
                                                        );
                            }
                            else
                            {
                                strBuider.AppendFormat("<a class='{0}' href='{1}' title='{2}'><img class='PageMenuTool' alt='{3}' title='{3}' src='{4}eti/{5}' /></a>"
                                                        , cssClass
                                                        , mShowForumLink
                                                        , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_ShowForum_Description", "显示当前内容"))
                                                        , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_ShowForum_Title", "显示"))
                                                        , CommonHelper.HtmlEscape(mClientImagesLogicalPath)
                                                        , CommonHelper.HtmlEscape(mEditMenuEti_S)
                                                        );
                            }
                            strBuider.AppendFormat("<a class='{0}' href='{1}' title='{2}'><img class='PageMenuTool' alt='{3}' title='{3}' src='{4}eti/{5}' /></a>"
                                                    , cssClass
                                                    , mOrderUpForumLink
                                                    , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_OrderUpForum_Description", "将当前条目前移"))
                                                    , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_OrderUpForum_Title", "前移"))
                                                    , CommonHelper.HtmlEscape(mClientImagesLogicalPath)
                                                    , CommonHelper.HtmlEscape(mEditMenuEti_OU)
                                                    );
                            strBuider.AppendFormat("<a class='{0}' href='{1}' title='{2}'><img class='PageMenuTool' alt='{3}' title='{3}' src='{4}eti/{5}' /></a>"
                                                    , cssClass
                                                    , mOrderDownForumLink
                                                    , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_OrderDownForum_Description", "将当前条目后移"))
                                                    , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_OrderDownForum_Title", "后移"))
                                                    , CommonHelper.HtmlEscape(mClientImagesLogicalPath)
                                                    , CommonHelper.HtmlEscape(mEditMenuEti_OD)
                                                    );
                            strBuider.AppendFormat("<a class='{0}' href='{1}' title='{2}'><img class='PageMenuTool' alt='{3}' title='{3}' src='{4}eti/{5}' /></a>"
                                                    , cssClass
                                                    , mDeleteForumLink
                                                    , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_DeleteForum_Description", "删除当前内容"))
                                                    , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_DeleteForum_Title", "删除"))
                                                    , CommonHelper.HtmlEscape(mClientImagesLogicalPath)
                                                    , CommonHelper.HtmlEscape(mEditMenuEti_D)
                                                    );
                            // The move anchor is the last inline community button, because no add
                            // link is built for communities.
                            strBuider.AppendFormat("<a class='{0}' href='{1}' title='{2}'><img class='PageMenuTool' alt='{3}' title='{3}' src='{4}eti/{5}' /></a>"
                                                    , cssClass
                                                    , mMoveForumLink
                                                    , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_MoveForum_Description", "将当前论坛移动到别的社区"))
                                                    , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_MoveForum_Title", "移动"))
                                                    , CommonHelper.HtmlEscape(mClientImagesLogicalPath)
                                                    , CommonHelper.HtmlEscape(mEditMenuEti_V)
                                                    );
                        }
                        else
                        {
                            // The forum ids use a "forum" infix instead of "sub", and the type
                            // argument is "forum", taken from the enum name lower-cased. For
                            // "News" the icon id is "free_menu_icon_forum_news". The "sub" and
                            // "forum" panels can therefore coexist on one page without id clashes.
                            onShow = string.Format("show_free_menu(\"free_menu_icon_forum_{0}\",\"free_menu_panel_forum_{0}\",\"free_menu_panel_cell_forum_{0}\",\"{1}\");"
                                                    , pSubMenu.Name.ToLower()
                                                    , Free_Menu_Type_Enum.Forum.ToString().ToLower()
                                );
                            // The hide and keep calls name the forum panel id, which must match
                            // the table emitted below.
                            onHide = string.Format("hide_free_menu(\"free_menu_panel_forum_{0}\");"
                                                    , pSubMenu.Name.ToLower()
                                );
                            onHideAll = string.Format("keep_free_menu(\"free_menu_panel_forum_{0}\");"
                                                    , pSubMenu.Name.ToLower()
                                );

                            // The four-way icon choice is the same as in the knowledge panel:
                            // visible or hidden, crossed with home or not.
                            if (!pSubMenu.Hidden)
                            {
                                if (!pSubMenu.Home)
                                {
                                    strBuider.AppendFormat("<img class='free_menu_icon' id='free_menu_icon_forum_{0}' alt='{3}' src='{4}eti/{5}' onmouseover='javascript:{1}'  onmouseout='javascript:{2}' />"
                                                            , pSubMenu.Name.ToLower()
                                                            , onShow
                                                            , onHide
                                                            , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_FreeMenuIcon_Title", "编辑菜单"))
                                                            , CommonHelper.HtmlEscape(mClientImagesLogicalPath)
                                                            , CommonHelper.HtmlEscape(mEditMenuFmi)
                                                            );
                                }
                                else
                                {
                                    // Visible home entry with the mEditMenuFmi_O image.
                                    strBuider.AppendFormat("<img class='free_menu_icon' id='free_menu_icon_forum_{0}' alt='{3}' src='{4}eti/{5}' onmouseover='javascript:{1}'  onmouseout='javascript:{2}' />"
                                                            , pSubMenu.Name.ToLower()
                                                            , onShow
                                                            , onHide
                                                            , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_FreeMenuIcon_Title", "编辑菜单"))
                                                            , CommonHelper.HtmlEscape(mClientImagesLogicalPath)
                                                            , CommonHelper.HtmlEscape(mEditMenuFmi_O)
                                                            );
                                }
                            }
                            else
                            {
                                if (!pSubMenu.Home)
                                {
                                    // Hidden non-home entry with the mEditMenuFmi_H image.
                                    strBuider.AppendFormat("<img class='free_menu_icon' id='free_menu_icon_forum_{0}' alt='{3}' src='{4}eti/{5}' onmouseover='javascript:{1}'  onmouseout='javascript:{2}' />"
                                                            , pSubMenu.Name.ToLower()
                                                            , onShow
                                                            , onHide
                                                            , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_FreeMenuIcon_Title", "编辑菜单"))
                                                            , CommonHelper.HtmlEscape(mClientImagesLogicalPath)
                                                            , CommonHelper.HtmlEscape(mEditMenuFmi_H)
                                                            );
                                }
                                else
                                {
                                    // Hidden home entry with the mEditMenuFmi_OH image.
                                    strBuider.AppendFormat("<img class='free_menu_icon' id='free_menu_icon_forum_{0}' alt='{3}' src='{4}eti/{5}' onmouseover='javascript:{1}'  onmouseout='javascript:{2}' />"
                                                            , pSubMenu.Name.ToLower()
                                                            , onShow
                                                            , onHide
                                                            , CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_FreeMenuIcon_Title", "编辑菜单"))
                                                            , CommonHelper.HtmlEscape(mClientImagesLogicalPath)
                                                            , CommonHelper.HtmlEscape(mEditMenuFmi_OH)
                                                            );
                                }
                            }

                            // The forum panel table uses its own class and ids, following the same
                            // keep-on-over and hide-on-out wiring as the sub panel.
                            strBuider.AppendFormat("<table class='free_menu_panel_forum_center' id='free_menu_panel_forum_{0}' cellspacing='0' cellpadding='0' onmouseover='javascript:{1}' onmouseout='javascript:{2}'><tr><td class='free_menu_panel_forum_center' id='free_menu_panel_cell_forum_{0}'>"
                                                    , pSubMenu.Name.ToLower()
                                                    , onHideAll
                                                    , onHide);

                            // The forum panel text reuses the navigation resource keys that the
                            // inline forum tooltips use, unlike the knowledge panel, which has its
                            // own keys.
                            strBuider.AppendFormat("<a class='free_menu' href='{0}'>{1}</a><br/>"
                                                    , mEditForumLink
                                                    , CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_EditForum_Description", "直接编辑当前内容")
                                                    );
                            // Only one of hide or show appears, following pSubMenu.Hidden.
                            if (!pSubMenu.Hidden)
                                strBuider.AppendFormat("<a class='free_menu' href='{0}'>{1}</a><br/>"
                                                        , mHideForumLink
                                                        , CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_HideForum_Description", "隐藏当前内容")
                                                        );
                            else
                                strBuider.AppendFormat("<a class='free_menu' href='{0}'>{1}</a><br/>"
                                                        , mShowForumLink
                                                        , CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_ShowForum_Description", "显示当前内容")
                                                        );
                            strBuider.AppendFormat("<a class='free_menu' href='{0}'>{1}</a><br/>"
                                                    , mOrderUpForumLink
                                                    , CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_OrderUpForum_Description", "将当前条目前移")
                                                    );
                            strBuider.AppendFormat("<a class='free_menu' href='{0}'>{1}</a><br/>"
                                                    , mOrderDownForumLink
                                                    , CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_OrderDownForum_Description", "将当前条目后移")
                                                    );
                            strBuider.AppendFormat("<a class='free_menu' href='{0}'>{1}</a><br/>"
                                                    , mDeleteForumLink
                                                    , CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_DeleteForum_Description", "删除当前内容")
                                                    );
                            // The move entry is the last forum link, but it still ends with
                            // "<br/>", unlike the knowledge panel's last link.
                            strBuider.AppendFormat("<a class='free_menu' href='{0}'>{1}</a><br/>"
                                                    , mMoveForumLink
                                                    , CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_MoveForum_Description", "将当前论坛移动到别的社区")
                                                    );
                            // Closes the forum panel's cell, row and table.
                            strBuider.AppendFormat("</td></tr></table>"
                            );
                        }
                    }
                }
            }

            // The markup is stored under "MenuTool". It can be empty when permission fails, or
            // when a non-admin reaches the community branch.
            returnHashtable.Add("MenuTool", strBuider.ToString()); 
            // The script strings are returned so that callers can reuse the exact show, hide and
            // keep calls. They are non-empty only after the hover-panel style was rendered.
            returnHashtable.Add("Show_Free_Menu", onShow); 
            returnHashtable.Add("Hide_Free_Menu", onHide); 
            returnHashtable.Add("Keep_Free_Menu", onHideAll); 
            // The caller receives the table with all four keys present in every case, so lookups
            // by these names never return null.
            return returnHashtable;
        }
    }
}
