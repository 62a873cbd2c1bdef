/*
 * Builds the HTML for the main menu as one string. A first pass counts the menus that pass a
 * visibility filter, and a second pass applies the same filter and renders each of those menus in
 * order. For each menu it may collect editing tools into MenuToolHtml and a hover icon into
 * MenuFunction (knowledge, community or admin variants, in inline style 1 or panel style 2), then
 * looks on disk for an inactive/active icon pair. It wraps the result in a table whose layout is
 * chosen by the MainMenuRenderOption setting. The count from the first pass keeps separators off
 * the last menu. The active main menu gets its own CSS class, a width bonus passed to client
 * script, and an inline script that reports its name to ActiveMainMenuNameSetCookie.
 */
namespace
  PortalComponent
  .
  UI
  .
  Menu
{
  using System;
  using System
    .
    Configuration
    ;
  using System
    .
    Text
    ;
  using System
    .
    Web
    ;
  using System
    .
    Web
    .
    Security
    ;
  using System
    .
    IO
    ;
  using System
    .
    Threading
    ;
  using System
    .
    Web
    .
    UI
    ;
  using System
    .
    Web
    .
    UI
    .
    WebControls
    ;
  using System
    .
    Text
    .
    RegularExpressions
    ;
  using System
    .
    Collections
    ;
  using System
    .
    Data
    ;
  using Microsoft
    .
    VisualBasic
    ;
  using System
    .
    Xml
    ;
  using System
    .
    Drawing
    ;
  using ICSharpCode
    .
    SharpZipLib
    .
    Zip
    ;
  using ICSharpCode
    .
    SharpZipLib
    .
    GZip
    ;
  public
    partial
    class
    Menu
    :
    PortalComponentBase {
    // 以传统方式显示主菜单
    public string RenderMainMenuTraditional(
      )
    {
      // Collects the whole result. Every later step only appends to it, and its text is returned
      // unchanged at the end.
      StringBuilder MenuHtml = new StringBuilder(String.Empty);
      // The output starts with the string returned by MenuIconCache(true), ahead of any menu
      // table.
      MenuHtml.Append(MenuIconCache(true));
      // First pass: counts the menus that will actually be rendered, so the second pass can tell
      // which one is last and leave out the separator after it.
      int MenuCount = 0;
      // This filter must stay identical to the one in the rendering loop. If the two differ,
      // MenuSeq and MenuCount fall out of step, and separators either appear after the last menu
      // or go missing before it.
      foreach (MainMenu m in mMainMenus) {
        // A hidden menu still counts when its own EditorPermission equals the ChiefEditor value.
        // Otherwise only non-hidden menus pass. The test reads the menu's permission, not the
        // user's.
        if (m.Hidden == false || (m.Hidden == true && m.EditorPermission == (int)EditorPermissionEnum.ChiefEditor)) {
          // System menus are never counted and never rendered by this method.
          if (m.IsSystemMenu == false) {
            // An admin menu passes only when UserName has at least one non-blank character and
            // UserAdminEditor is 1. Non-admin menus pass whoever the user is.
            if (m.IsAdminMenu == false || (m.IsAdminMenu == true && UserName.Trim().Length >= 1 && UserAdminEditor == 1)) {
              // Counts only menus that passed all three tests, so MenuCount is the number of
              // tables the second loop will emit.
              ++MenuCount;
            }
          }
        }
      }
      // Position of the menu being rendered. It becomes 1-based after the increment in the loop
      // and is compared with MenuCount to decide on a separator.
      int MenuSeq = 0;
      // The locals below are declared once and reassigned for each menu. Those not reset at the
      // top of the loop body are reset later, before they are read.
      string MenuName;
      string MenuTitle;
      string MenuUrl;
      string MenuDescription;
      // Holds the tool links for the current menu: bare icon links in style 1, or a whole hover
      // panel table in style 2.
      StringBuilder MenuToolHtml;
      // Holds the style 2 hover icon only; it stays empty in style 1 and for menus without tools.
      StringBuilder MenuFunction;
      string MenuModify;
      // Integer code passed as the fourth argument to the client-side
      // MainMenuMouseHoverTraditional call. It is built from the hidden, home and active flags in
      // the style 2 sections.
      int MenuWidth;
      // Holds the keep_free_menu(...) script string in style 2 and stays empty otherwise. It is
      // wired to the panel table's onmouseover.
      string MenuOrderUp;
      string MenuAdd;
      string MenuTarget;
      string MenuMouseOver;
      string MenuMouseOut;
      // ClientImage and ActiveFilename are logical paths of the inactive and active icons; the two
      // MapPath values are their physical counterparts, used only for existence checks.
      string ClientImage;
      string ClientMapPath;
      string ActiveFilename;
      string ActiveMapPath;
      StringBuilder ImgHtml;
      string ImgMap;
      string MainMenuClass;
      string MainMenuActive;
      // True only for the active main menu. It is passed to
      // RenderMainMenuClassUnderMainMenuRenderOption45 and selects the Active or InActive class
      // name.
      bool IsSpecified;
      string LocalMainMenuIconMap;
      // Becomes true only when RenderMainMenuClassUnderMainMenuRenderOption45 returns non-blank
      // markup. It then changes the separator rule and suppresses the on-load hover call.
      bool ImageHtmlSpecified;
      string MenuText;
      // MainMenuSpace and MainMenuText hold the trimmed tool HTML and hover icon HTML for the
      // texture layout.
      string MainMenuSpace;
      string MainMenuText;
      // Second pass: renders each menu, using exactly the same three-level filter as the counting
      // loop.
      foreach (MainMenu m in mMainMenus) {
        if (m.Hidden == false || (m.Hidden == true && m.EditorPermission == (int)EditorPermissionEnum.ChiefEditor)) {
          if (m.IsSystemMenu == false) {
            if (m.IsAdminMenu == false || (m.IsAdminMenu == true && UserName.Trim().Length >= 1 && UserAdminEditor == 1)) {
              // Incremented only for menus that pass the filter, so on the last rendered menu
              // MenuSeq equals MenuCount.
              ++MenuSeq;
              
              //# 变量初始化
              MenuName = m.Name;
              // MenuUrl and MenuDescription are HTML-escaped wherever they land in attributes
              // below. MenuTitle is inserted into the link text as it is.
              MenuTitle = m.Title;
              MenuUrl = m.Url;
              MenuDescription = m.Description;
              // These per-menu builders and script strings start empty for every menu. A menu
              // without tool rights therefore renders with no tool HTML, no hover icon and empty
              // mouse scripts.
              MenuToolHtml = new StringBuilder(String.Empty);
              MenuFunction = new StringBuilder(String.Empty);
              MenuMouseOver = String.Empty;
              MenuMouseOut = String.Empty;
              MenuOrderUp = String.Empty;
              // Width code for menus without a style 2 hover icon. It stays 1 in style 1 and for
              // menus that get no tools.
              MenuWidth = 1;
              // 显示引导当前主菜单的工具链接
              if ((m.EditorPermission == (int)EditorPermissionEnum.ChiefEditor && m.IsAdminMenu == false) || (m.IsCommunityMenu == true && UserAdmin == 1)) {
                // This point is reached when the menu's own EditorPermission is ChiefEditor and it
                // is not an admin menu, or when it is a community menu and UserAdmin is 1.
                // Non-community menus get knowledge-page tools. Community menus get community-page
                // tools only when UserAdmin is 1, so a community menu that passed only the
                // ChiefEditor test gets no tools here.
                if (m.IsCommunityMenu == false) {
                  //# 编辑页面URL
                  string ModifyPageUrl = CommonHelper.AttachMenuContextPageMode2Url(
                    string.Format ("{0}Admin/Knowledge/ModifyKnowledge.aspx", BaseUrl), 
                    m.FirstVisiblePageMenuName, 
                    PageModeEnum.UI
                    );
                  // Each tool URL is built in two steps. AttachMenuContextPageMode2Url adds the
                  // page menu context and mode to the admin page address, then the query pairs are
                  // appended with '&' and closed by the #UiBookmark fragment. Example: with
                  // Directory D and Item 7 the tail is
                  // &KnowledgeDirectory=D&KnowledgeItem=7#UiBookmark.
                  ModifyPageUrl = string.Format (
                    "{0}&KnowledgeDirectory={1}&KnowledgeItem={2}#UiBookmark", 
                    ModifyPageUrl, 
                    m.Directory,
                    m.Item
                    );

                  //# 隐藏页面URL
                  string HidePageUrl = CommonHelper.AttachMenuContextPageMode2Url(
                    string.Format ("{0}Admin/Knowledge/HideKnowledge.aspx", BaseUrl),
                    m.FirstVisiblePageMenuName, 
                    PageModeEnum.UI
                    );
                  // Both the hide and the show URL are built every time, but only one of them is
                  // emitted, chosen by m.Hidden.
                  HidePageUrl = string.Format (
                    "{0}&KnowledgeDirectory={1}&KnowledgeItem={2}#UiBookmark", 
                    HidePageUrl, 
                    m.Directory,
                    m.Item
                    );

                  //# 显示页面URL
                  string ShowPageUrl = CommonHelper.AttachMenuContextPageMode2Url(
                    string.Format ("{0}Admin/Knowledge/ShowKnowledge.aspx", BaseUrl),
                    m.FirstVisiblePageMenuName, 
                    PageModeEnum.UI
                    );
                  // The show URL has the same query shape as the modify and hide URLs; only the
                  // target page differs.
                  ShowPageUrl = string.Format (
                    "{0}&KnowledgeDirectory={1}&KnowledgeItem={2}#UiBookmark", 
                    ShowPageUrl, 
                    m.Directory,
                    m.Item
                    );

                  //# 前移页面URL
                  string OrderUpPageUrl = CommonHelper.AttachMenuContextPageMode2Url(
                    string.Format ("{0}Admin/Knowledge/OrderKnowledge.aspx", BaseUrl),
                    m.FirstVisiblePageMenuName, 
                    PageModeEnum.UI
                    );
                  // Order up and order down target the same OrderKnowledge page and differ only in
                  // the Action pair: -1 for up, 1 for down.
                  OrderUpPageUrl = string.Format (
                    "{0}&KnowledgeDirectory={1}&KnowledgeItem={2}&Action=-1#UiBookmark", 
                    OrderUpPageUrl, 
                    m.Directory,
                    m.Item
                    );

                  //# 后移页面URL
                  string OrderDownPageUrl = CommonHelper.AttachMenuContextPageMode2Url(
                    string.Format ("{0}Admin/Knowledge/OrderKnowledge.aspx", BaseUrl),
                    m.FirstVisiblePageMenuName, 
                    PageModeEnum.UI
                    );
                  // Action=1 is the only difference from the order-up URL built just before.
                  OrderDownPageUrl = string.Format (
                    "{0}&KnowledgeDirectory={1}&KnowledgeItem={2}&Action=1#UiBookmark", 
                    OrderDownPageUrl, 
                    m.Directory,
                    m.Item
                    );

                  //# 删除页面URL
                  string DeletePageUrl = CommonHelper.AttachMenuContextPageMode2Url(
                    string.Format ("{0}Admin/Knowledge/ShowKnowledgeTree.aspx", BaseUrl),
                    this.mActivePageMenuName, 
                    PageModeEnum.Confirm
                    );
                  // Unlike the other tools, delete is built against the currently active page menu
                  // name (mActivePageMenuName) and PageModeEnum.Confirm, not this menu's first
                  // visible page and UI mode.
                  DeletePageUrl = string.Format (
                    "{0}&KnowledgeDirectory={1}&KnowledgeItem={2}#UiBookmark", 
                    DeletePageUrl, 
                    m.Directory,
                    m.Item
                    );
 
                  //# 添加页面URL
                  string AddPageUrl = CommonHelper.AttachMenuContextPageMode2Url(
                    string.Format ("{0}Admin/Knowledge/AddKnowledge.aspx", BaseUrl),
                    m.FirstVisiblePageMenuName, 
                    PageModeEnum.UI
                    );
                  // The add URL names this menu's Item as Parent and passes
                  // KnowledgeDirectoryEnum.SubDirectory in place of the menu's own directory.
                  // string.Format writes the enum member's name.
                  AddPageUrl = string.Format (
                    "{0}&KnowledgeDirectory={1}&Parent={2}#UiBookmark",
                    AddPageUrl,
                    KnowledgeDirectoryEnum.SubDirectory,
                    m.Item
                    );

                  //# 菜单1风格
                  if (CommonHelper.GetOption ("FreeMenuStyle").Trim() == "1") {
                    // Style 1, chosen when the FreeMenuStyle option trimmed equals "1": every tool
                    // is an inline icon link. Title and alt texts come from resource keys and are
                    // HTML-escaped. Each image id is imgMainMenuTool followed by the action and
                    // then MenuName.
                    MenuToolHtml.AppendFormat (
                      "<a class='MainMenuTool' href='{0}' title='{1}'><img class='MainMenuTool' id='imgMainMenuToolModify{2}' alt='{3}' src='{4}eti/{5}' /></a>", 
                      ModifyPageUrl, 
                      CommonHelper.HtmlEscape (CommonHelper.GetResourceString ("Menu_CS_RenderNavigationMenu_EditMainKnowledge_Description", "直接编辑当前内容")), 
                      MenuName,
                      CommonHelper.HtmlEscape (CommonHelper.GetResourceString ("Menu_CS_RenderNavigationMenu_EditMainKnowledge_Title", "编辑")), 
                      CommonHelper.HtmlEscape (mClientImagesLogicalPath), 
                      CommonHelper.HtmlEscape ("eti_imm_m.png")
                      );
                    // Exactly one of hide or show is offered: hide for a visible menu, show for a
                    // hidden one.
                    if (!m.Hidden) {
                      // The hide icon's id uses the Hide prefix, so a hidden and a visible menu
                      // never both carry the same tool id.
                      MenuToolHtml.AppendFormat (
                        "<a class='MainMenuTool' href='{0}' title='{1}'><img class='MainMenuTool' id='imgMainMenuToolHide{2}' alt='{3}' src='{4}eti/{5}' /></a>", 
                        HidePageUrl, 
                        CommonHelper.HtmlEscape (CommonHelper.GetResourceString ("Menu_CS_RenderNavigationMenu_HideMainKnowledge_Description", "隐藏当前内容")), 
                        MenuName,
                        CommonHelper.HtmlEscape (CommonHelper.GetResourceString ("Menu_CS_RenderNavigationMenu_HideMainKnowledge_Title", "隐藏")), 
                        CommonHelper.HtmlEscape (mClientImagesLogicalPath), 
                        CommonHelper.HtmlEscape ("eti_imm_h.png")
                        );
                    } else {
                      // Shown only for hidden menus; it points to ShowPageUrl built above.
                      MenuToolHtml.AppendFormat (
                        "<a class='MainMenuTool' href='{0}' title='{1}'><img class='MainMenuTool' id='imgMainMenuToolShow{2}' alt='{3}' src='{4}eti/{5}' /></a>", 
                        ShowPageUrl,
                        CommonHelper.HtmlEscape (CommonHelper.GetResourceString ("Menu_CS_RenderNavigationMenu_ShowMainKnowledge_Description", "显示当前内容")), 
                        MenuName,
                        CommonHelper.HtmlEscape (CommonHelper.GetResourceString ("Menu_CS_RenderNavigationMenu_ShowMainKnowledge_Title", "显示")), 
                        CommonHelper.HtmlEscape (mClientImagesLogicalPath), 
                        CommonHelper.HtmlEscape ("eti_imm_s.png")
                        );
                    }
                    // The order, delete and add icons follow in a fixed sequence, and the order of
                    // these appends is the order they appear on the page.
                    MenuToolHtml.AppendFormat (
                      "<a class='MainMenuTool' href='{0}' title='{1}'><img class='MainMenuTool' id='imgMainMenuToolOrderUp{2}' alt='{3}' src='{4}eti/{5}' /></a>", 
                      OrderUpPageUrl, 
                      CommonHelper.HtmlEscape (CommonHelper.GetResourceString ("Menu_CS_RenderNavigationMenu_OrderUpMainKnowledge_Description", "将当前条目前移")), 
                      MenuName,
                      CommonHelper.HtmlEscape (CommonHelper.GetResourceString ("Menu_CS_RenderNavigationMenu_OrderUpMainKnowledge_Title", "前移")), 
                      CommonHelper.HtmlEscape (mClientImagesLogicalPath), 
                      CommonHelper.HtmlEscape ("eti_imm_ou.png")
                      );
                    // Order down follows order up, both with the same image id scheme.
                    MenuToolHtml.AppendFormat (
                      "<a class='MainMenuTool' href='{0}' title='{1}'><img class='MainMenuTool' id='imgMainMenuToolOrderDown{2}' alt='{3}' src='{4}eti/{5}' /></a>", 
                      OrderDownPageUrl, 
                      CommonHelper.HtmlEscape (CommonHelper.GetResourceString ("Menu_CS_RenderNavigationMenu_OrderDownMainKnowledge_Description", "将当前条目后移")), 
                      MenuName,
                      CommonHelper.HtmlEscape (CommonHelper.GetResourceString ("Menu_CS_RenderNavigationMenu_OrderDownMainKnowledge_Title", "后移")), 
                      CommonHelper.HtmlEscape (mClientImagesLogicalPath), 
                      CommonHelper.HtmlEscape ("eti_imm_od.png")
                      );
                    // Delete uses the Confirm-mode URL built above.
                    MenuToolHtml.AppendFormat (
                      "<a class='MainMenuTool' href='{0}' title='{1}'><img class='MainMenuTool' id='imgMainMenuToolDelete{2}' alt='{3}' src='{4}eti/{5}' /></a>", 
                      DeletePageUrl, 
                      CommonHelper.HtmlEscape (CommonHelper.GetResourceString ("Menu_CS_RenderNavigationMenu_DeleteMainKnowledge_Description", "删除当前内容")), 
                      MenuName,
                      CommonHelper.HtmlEscape (CommonHelper.GetResourceString ("Menu_CS_RenderNavigationMenu_DeleteMainKnowledge_Title", "删除")), 
                      CommonHelper.HtmlEscape (mClientImagesLogicalPath), 
                      CommonHelper.HtmlEscape ("eti_imm_d.png")
                      );
                    // Add is the last icon of style 1. No closing wrapper is needed because style
                    // 1 emits bare links.
                    MenuToolHtml.AppendFormat (
                      "<a class='MainMenuTool' href='{0}' title='{1}'><img class='MainMenuTool' id='imgMainMenuToolAdd{2}' alt='{3}' src='{4}eti/{5}' /></a>", 
                      AddPageUrl, 
                      CommonHelper.HtmlEscape (CommonHelper.GetResourceString ("Menu_CS_RenderNavigationMenu_AddSubKnowledge_Description", "添加子菜单条目")), 
                      MenuName,
                      CommonHelper.HtmlEscape (CommonHelper.GetResourceString ("Menu_CS_RenderNavigationMenu_AddSubKnowledge_Title", "添加")), 
                      CommonHelper.HtmlEscape (mClientImagesLogicalPath), 
                      CommonHelper.HtmlEscape ("eti_imm_a.png")
                      );
                    
                  //# 菜单2风格
                  }else{
                    //# 产生菜单监视器
                    MenuMouseOver = string.Format (
                      "show_free_menu(\"free_menu_icon_main_{0}\",\"free_menu_panel_main_{0}\",\"free_menu_panel_cell_main_{0}\",\"{1}\");", 
                      MenuName.ToLower(), 
                      Free_Menu_Type_Enum.Main.ToString().ToLower()
                      );
                    // Style 2, used for any FreeMenuStyle other than "1": a hover icon opens a
                    // panel of text links. The icon, panel and panel cell ids all use the
                    // lowercased MenuName, so the ids passed to show_free_menu match the elements
                    // emitted below. The show call built just above also passes the lowercased
                    // name of the Main member as its last argument.
                    MenuMouseOut = string.Format (
                      "hide_free_menu(\"free_menu_panel_main_{0}\");", 
                      MenuName.ToLower()
                      );
                    // Wired to the panel's own onmouseover, while hide_free_menu is wired to the
                    // onmouseout of both the icon and the panel.
                    MenuOrderUp = string.Format(
                      "keep_free_menu(\"free_menu_panel_main_{0}\");", 
                      MenuName.ToLower()
                      );
                    
                    //# 对于正常的菜单显示
                    if (!m.Hidden) {
                      // The width code and icon image depend on two flags: visible non-home gives
                      // 1, visible home 3, hidden non-home 2, hidden home 4.
                      if (!m.Home) {
                        MenuWidth = 1;
                        // The icon carries both the show and hide scripts as inline handlers; its
                        // alt text comes from the Menu_CS_FreeMenuIcon_Title key, escaped.
                        MenuFunction.AppendFormat (
                          "<img class='free_menu_icon' id='free_menu_icon_main_{0}' alt='{3}' src='{4}eti/{5}' onmouseover='javascript:{1}'  onmouseout='javascript:{2}' />", 
                          MenuName.ToLower(),
                          MenuMouseOver, MenuMouseOut,
                          CommonHelper.HtmlEscape (CommonHelper.GetResourceString ("Menu_CS_FreeMenuIcon_Title", "编辑菜单")), 
                          CommonHelper.HtmlEscape (mClientImagesLogicalPath), 
                          CommonHelper.HtmlEscape ("fmi_imm.png")
                          );
                      } else {
                        // Home menu that is visible: width code 3 and its own icon image.
                        MenuWidth = 3;
                        MenuFunction.AppendFormat (
                          "<img class='free_menu_icon' id='free_menu_icon_main_{0}' alt='{3}' src='{4}eti/{5}' onmouseover='javascript:{1}'  onmouseout='javascript:{2}' />", 
                          MenuName.ToLower(),
                          MenuMouseOver, MenuMouseOut,
                          CommonHelper.HtmlEscape (CommonHelper.GetResourceString ("Menu_CS_FreeMenuIcon_Title", "编辑菜单")), 
                          CommonHelper.HtmlEscape (mClientImagesLogicalPath), 
                          CommonHelper.HtmlEscape ("fmi_imm_o.png")
                          );
                      }
                    }
                    //# 对于隐藏的菜单显示
                    else {
                      // Hidden menus use their own icon images and width codes 2 and 4.
                      if (!m.Home) {
                        MenuWidth = 2;
                        MenuFunction.AppendFormat (
                          "<img class='free_menu_icon' id='free_menu_icon_main_{0}' alt='{3}' src='{4}eti/{5}' onmouseover='javascript:{1}'  onmouseout='javascript:{2}' />", 
                          MenuName.ToLower(),
                          MenuMouseOver, MenuMouseOut,
                          CommonHelper.HtmlEscape (CommonHelper.GetResourceString ("Menu_CS_FreeMenuIcon_Title", "编辑菜单")), 
                          CommonHelper.HtmlEscape (mClientImagesLogicalPath), 
                          CommonHelper.HtmlEscape ("fmi_imm_h.png")
                          );
                      } else {
                        // Hidden home menu: width code 4, the highest before the active bonus.
                        MenuWidth = 4;
                        MenuFunction.AppendFormat (
                          "<img class='free_menu_icon' id='free_menu_icon_main_{0}' alt='{3}' src='{4}eti/{5}' onmouseover='javascript:{1}'  onmouseout='javascript:{2}' />", 
                          MenuName.ToLower(),
                          MenuMouseOver, MenuMouseOut,
                          CommonHelper.HtmlEscape (CommonHelper.GetResourceString ("Menu_CS_FreeMenuIcon_Title", "编辑菜单")), 
                          CommonHelper.HtmlEscape (mClientImagesLogicalPath), 
                          CommonHelper.HtmlEscape ("fmi_imm_oh.png")
                          );
                      }
                    }
                    
                    // The active menu adds 4 to the width code. For example, a hidden home menu
                    // that is active ends with 4 + 4 = 8. The comparison ignores case and
                    // surrounding spaces.
                    if (ActiveMainMenu.Name.Trim().ToLower() ==  m.Name.Trim().ToLower()) {
                      MenuWidth = MenuWidth + 4;
                    }
                    
                    // Opens the hover panel table. Its id matches the second argument of
                    // show_free_menu, and its cell id matches the third.
                    MenuToolHtml.AppendFormat (
                      "<table class='free_menu_panel_main_center' id='free_menu_panel_main_{0}' cellspacing='0' cellpadding='0' onmouseover='javascript:{1}' onmouseout='javascript:{2}'><tr><td class='free_menu_panel_main_center' id='free_menu_panel_cell_main_{0}'>",
                      MenuName.ToLower(),
                      MenuOrderUp,MenuMouseOut
                      );
                      
                    // Panel link texts are inserted without HTML escaping, and each link except
                    // the last ends with <br/>.
                    MenuToolHtml.AppendFormat (
                      "<a class='free_menu' href='{0}'>{1}</a><br/>", 
                      ModifyPageUrl, 
                      CommonHelper.GetResourceString ("Menu_CS_RenderNavigationMenu_EditMainKnowledge_Description", "直接编辑当前内容")
                      );
                    // Same hide/show choice as in style 1, by m.Hidden.
                    if (!m.Hidden) {
                      MenuToolHtml.AppendFormat (
                        "<a class='free_menu' href='{0}'>{1}</a><br/>", 
                        HidePageUrl, 
                        CommonHelper.GetResourceString ("Menu_CS_RenderNavigationMenu_HideMainKnowledge_Description", "隐藏当前内容")
                        );
                    } else {
                      MenuToolHtml.AppendFormat (
                        "<a class='free_menu' href='{0}'>{1}</a><br/>", 
                        ShowPageUrl, 
                        CommonHelper.GetResourceString ("Menu_CS_RenderNavigationMenu_ShowMainKnowledge_Description", "显示当前内容")
                        );
                    }
                    // The order, delete and add links follow in the same sequence as the style 1
                    // icons.
                    MenuToolHtml.AppendFormat (
                      "<a class='free_menu' href='{0}'>{1}</a><br/>", 
                      OrderUpPageUrl, 
                      CommonHelper.GetResourceString ("Menu_CS_RenderNavigationMenu_OrderUpMainKnowledge_Description", "将当前条目前移")
                      );
                    MenuToolHtml.AppendFormat (
                      "<a class='free_menu' href='{0}'>{1}</a><br/>", 
                      OrderDownPageUrl, 
                      CommonHelper.GetResourceString ("Menu_CS_RenderNavigationMenu_OrderDownMainKnowledge_Description", "将当前条目后移")
                      );
                    MenuToolHtml.AppendFormat (
                      "<a class='free_menu' href='{0}'>{1}</a><br/>", 
                      DeletePageUrl, 
                      CommonHelper.GetResourceString ("Menu_CS_RenderNavigationMenu_DeleteMainKnowledge_Description", "删除当前内容")
                      );
                    // The add link comes last and has no trailing <br/>.
                    MenuToolHtml.AppendFormat (
                      "<a class='free_menu' href='{0}'>{1}</a>", 
                      AddPageUrl, 
                      CommonHelper.GetResourceString ("Menu_CS_RenderNavigationMenu_AddSubKnowledge_Description", "添加子菜单条目")
                      );
                      
                    // Closes the panel table opened above. The opening and closing appends must
                    // stay paired, because MenuToolHtml is later placed inside the menu's own
                    // table.
                    MenuToolHtml.AppendFormat(
                      "</td></tr></table>"
                      );
                  }
                }else if (UserAdmin == 1) {
                  //# 编辑页面URL
                  string ModifyPageUrl = CommonHelper.AttachMenuContextPageMode2Url(
                    string.Format ("{0}Admin/Community/ModifyCommunity.aspx", BaseUrl), 
                    m.FirstVisiblePageMenuName, 
                    PageModeEnum.UI
                    );
                  // Community branch: the same seven URLs as the knowledge branch, built against
                  // the Admin/Community pages with CommunityDirectory and CommunityItem in the
                  // query.
                  ModifyPageUrl = string.Format (
                    "{0}&CommunityDirectory={1}&CommunityItem={2}#UiBookmark", 
                    ModifyPageUrl, 
                    m.Directory,
                    m.Item
                    );

                  //# 隐藏页面URL
                  string HidePageUrl = CommonHelper.AttachMenuContextPageMode2Url(
                    string.Format ("{0}Admin/Community/HideCommunity.aspx", BaseUrl),
                    m.FirstVisiblePageMenuName, 
                    PageModeEnum.UI
                    );
                  // Hide and show are both built here as well; m.Hidden picks one when emitting.
                  HidePageUrl = string.Format (
                    "{0}&CommunityDirectory={1}&CommunityItem={2}#UiBookmark", 
                    HidePageUrl, 
                    m.Directory,
                    m.Item
                    );

                  //# 显示页面URL
                  string ShowPageUrl = CommonHelper.AttachMenuContextPageMode2Url(
                    string.Format ("{0}Admin/Community/ShowCommunity.aspx", BaseUrl),
                    m.FirstVisiblePageMenuName, 
                    PageModeEnum.UI
                    );
                  ShowPageUrl = string.Format (
                    "{0}&CommunityDirectory={1}&CommunityItem={2}#UiBookmark", 
                    ShowPageUrl, 
                    m.Directory,
                    m.Item
                    );

                  //# 前移页面URL
                  string OrderUpPageUrl = CommonHelper.AttachMenuContextPageMode2Url(
                    string.Format ("{0}Admin/Community/OrderCommunity.aspx", BaseUrl),
                    m.FirstVisiblePageMenuName, 
                    PageModeEnum.UI
                    );
                  // Order up and down share OrderCommunity and differ only by Action -1 or 1.
                  OrderUpPageUrl = string.Format (
                    "{0}&CommunityDirectory={1}&CommunityItem={2}&Action=-1#UiBookmark", 
                    OrderUpPageUrl, 
                    m.Directory,
                    m.Item
                    );

                  //# 后移页面URL
                  string OrderDownPageUrl = CommonHelper.AttachMenuContextPageMode2Url(
                    string.Format ("{0}Admin/Community/OrderCommunity.aspx", BaseUrl),
                    m.FirstVisiblePageMenuName, 
                    PageModeEnum.UI
                    );
                  OrderDownPageUrl = string.Format (
                    "{0}&CommunityDirectory={1}&CommunityItem={2}&Action=1#UiBookmark", 
                    OrderDownPageUrl, 
                    m.Directory,
                    m.Item
                    );

                  //# 删除页面URL
                  string DeletePageUrl = CommonHelper.AttachMenuContextPageMode2Url(
                    string.Format ("{0}Admin/Community/ShowCommunityTree.aspx", BaseUrl),
                    this.mActivePageMenuName, 
                    PageModeEnum.Confirm
                    );
                  // Delete again uses the active page menu name and Confirm mode, like the
                  // knowledge branch.
                  DeletePageUrl = string.Format (
                    "{0}&CommunityDirectory={1}&CommunityItem={2}#UiBookmark", 
                    DeletePageUrl, 
                    m.Directory,
                    m.Item
                    );
 
                  //# 添加页面URL
                  string AddPageUrl = CommonHelper.AttachMenuContextPageMode2Url(
                    string.Format ("{0}Admin/Community/AddCommunity.aspx", BaseUrl),
                    m.FirstVisiblePageMenuName, 
                    PageModeEnum.UI
                    );
                  // Add uses CommunityDirectoryEnum.Forum as the directory and this menu's Item as
                  // Parent.
                  AddPageUrl = string.Format (
                    "{0}&CommunityDirectory={1}&Parent={2}#UiBookmark",
                    AddPageUrl,
                    CommunityDirectoryEnum.Forum,
                    m.Item
                    );

                  //# 菜单1风格
                  if (CommonHelper.GetOption ("FreeMenuStyle").Trim() == "1") {
                    // Style 1 for community menus mirrors the knowledge icons, with community
                    // resource keys; the add entry uses the AddForum keys.
                    MenuToolHtml.AppendFormat (
                      "<a class='MainMenuTool' href='{0}' title='{1}'><img class='MainMenuTool' id='imgMainMenuToolModify{2}' alt='{3}' src='{4}eti/{5}' /></a>", 
                      ModifyPageUrl, 
                      CommonHelper.HtmlEscape (CommonHelper.GetResourceString ("Menu_CS_RenderNavigationMenu_EditCommunity_Description", "直接编辑当前内容")), 
                      MenuName,
                      CommonHelper.HtmlEscape (CommonHelper.GetResourceString ("Menu_CS_RenderNavigationMenu_EditCommunity_Title", "编辑")), 
                      CommonHelper.HtmlEscape (mClientImagesLogicalPath), 
                      CommonHelper.HtmlEscape ("eti_imm_m.png")
                      );
                    // Hide for a visible menu, show for a hidden one.
                    if (!m.Hidden) {
                      MenuToolHtml.AppendFormat (
                        "<a class='MainMenuTool' href='{0}' title='{1}'><img class='MainMenuTool' id='imgMainMenuToolHide{2}' alt='{3}' src='{4}eti/{5}' /></a>", 
                        HidePageUrl, 
                        CommonHelper.HtmlEscape (CommonHelper.GetResourceString ("Menu_CS_RenderNavigationMenu_HideCommunity_Description", "隐藏当前内容")), 
                        MenuName,
                        CommonHelper.HtmlEscape (CommonHelper.GetResourceString ("Menu_CS_RenderNavigationMenu_HideCommunity_Title", "隐藏")), 
                        CommonHelper.HtmlEscape (mClientImagesLogicalPath), 
                        CommonHelper.HtmlEscape ("eti_imm_h.png")
                        );
                    } else {
                      MenuToolHtml.AppendFormat (
                        "<a class='MainMenuTool' href='{0}' title='{1}'><img class='MainMenuTool' id='imgMainMenuToolShow{2}' alt='{3}' src='{4}eti/{5}' /></a>", 
                        ShowPageUrl,
                        CommonHelper.HtmlEscape (CommonHelper.GetResourceString ("Menu_CS_RenderNavigationMenu_ShowCommunity_Description", "显示当前内容")), 
                        MenuName,
                        CommonHelper.HtmlEscape (CommonHelper.GetResourceString ("Menu_CS_RenderNavigationMenu_ShowCommunity_Title", "显示")), 
                        CommonHelper.HtmlEscape (mClientImagesLogicalPath), 
                        CommonHelper.HtmlEscape ("eti_imm_s.png")
                        );
                    }
                    // Order up, order down, delete and add follow, with the same image ids as the
                    // knowledge branch.
                    MenuToolHtml.AppendFormat (
                      "<a class='MainMenuTool' href='{0}' title='{1}'><img class='MainMenuTool' id='imgMainMenuToolOrderUp{2}' alt='{3}' src='{4}eti/{5}' /></a>", 
                      OrderUpPageUrl, 
                      CommonHelper.HtmlEscape (CommonHelper.GetResourceString ("Menu_CS_RenderNavigationMenu_OrderUpCommunity_Description", "将当前社区前移")), 
                      MenuName,
                      CommonHelper.HtmlEscape (CommonHelper.GetResourceString ("Menu_CS_RenderNavigationMenu_OrderUpCommunity_Title", "前移")), 
                      CommonHelper.HtmlEscape (mClientImagesLogicalPath), 
                      CommonHelper.HtmlEscape ("eti_imm_ou.png")
                      );
                    MenuToolHtml.AppendFormat (
                      "<a class='MainMenuTool' href='{0}' title='{1}'><img class='MainMenuTool' id='imgMainMenuToolOrderDown{2}' alt='{3}' src='{4}eti/{5}' /></a>", 
                      OrderDownPageUrl, 
                      CommonHelper.HtmlEscape (CommonHelper.GetResourceString ("Menu_CS_RenderNavigationMenu_OrderDownCommunity_Description", "将当前社区后移")), 
                      MenuName,
                      CommonHelper.HtmlEscape (CommonHelper.GetResourceString ("Menu_CS_RenderNavigationMenu_OrderDownCommunity_Title", "后移")), 
                      CommonHelper.HtmlEscape (mClientImagesLogicalPath), 
                      CommonHelper.HtmlEscape ("eti_imm_od.png")
                      );
                    MenuToolHtml.AppendFormat (
                      "<a class='MainMenuTool' href='{0}' title='{1}'><img class='MainMenuTool' id='imgMainMenuToolDelete{2}' alt='{3}' src='{4}eti/{5}' /></a>", 
                      DeletePageUrl, 
                      CommonHelper.HtmlEscape (CommonHelper.GetResourceString ("Menu_CS_RenderNavigationMenu_DeleteCommunity_Description", "删除当前内容")), 
                      MenuName,
                      CommonHelper.HtmlEscape (CommonHelper.GetResourceString ("Menu_CS_RenderNavigationMenu_DeleteCommunity_Title", "删除")), 
                      CommonHelper.HtmlEscape (mClientImagesLogicalPath), 
                      CommonHelper.HtmlEscape ("eti_imm_d.png")
                      );
                    // The add icon comes last.
                    MenuToolHtml.AppendFormat (
                      "<a class='MainMenuTool' href='{0}' title='{1}'><img class='MainMenuTool' id='imgMainMenuToolAdd{2}' alt='{3}' src='{4}eti/{5}' /></a>", 
                      AddPageUrl, 
                      CommonHelper.HtmlEscape (CommonHelper.GetResourceString ("Menu_CS_RenderNavigationMenu_AddForum_Description", "添加论坛")), 
                      MenuName,
                      CommonHelper.HtmlEscape (CommonHelper.GetResourceString ("Menu_CS_RenderNavigationMenu_AddForum_Title", "添加")), 
                      CommonHelper.HtmlEscape (mClientImagesLogicalPath), 
                      CommonHelper.HtmlEscape ("eti_imm_a.png")
                      );
                    
                  //# 菜单2风格
                  }else{
                    //# 产生菜单监视器
                    MenuMouseOver = string.Format (
                      "show_free_menu(\"free_menu_icon_main_{0}\",\"free_menu_panel_main_{0}\",\"free_menu_panel_cell_main_{0}\",\"{1}\");", 
                      MenuName.ToLower(), 
                      Free_Menu_Type_Enum.Main.ToString().ToLower()
                      );
                    // Style 2 for community menus uses the same script strings, element ids and
                    // width codes as the knowledge branch, so both kinds share the same
                    // client-side calls.
                    MenuMouseOut = string.Format (
                      "hide_free_menu(\"free_menu_panel_main_{0}\");", 
                      MenuName.ToLower()
                      );
                    MenuOrderUp = string.Format(
                      "keep_free_menu(\"free_menu_panel_main_{0}\");", 
                      MenuName.ToLower()
                      );
                    
                    //# 对于正常的菜单显示
                    if (!m.Hidden) {
                      // Width codes: 1 for visible, 3 for visible home, 2 for hidden, 4 for hidden
                      // home.
                      if (!m.Home) {
                        MenuWidth = 1;
                        MenuFunction.AppendFormat (
                          "<img class='free_menu_icon' id='free_menu_icon_main_{0}' alt='{3}' src='{4}eti/{5}' onmouseover='javascript:{1}'  onmouseout='javascript:{2}' />", 
                          MenuName.ToLower(),
                          MenuMouseOver, MenuMouseOut,
                          CommonHelper.HtmlEscape (CommonHelper.GetResourceString ("Menu_CS_FreeMenuIcon_Title", "编辑菜单")), 
                          CommonHelper.HtmlEscape (mClientImagesLogicalPath), 
                          CommonHelper.HtmlEscape ("fmi_imm.png")
                          );
                      } else {
                        MenuWidth = 3;
                        MenuFunction.AppendFormat (
                          "<img class='free_menu_icon' id='free_menu_icon_main_{0}' alt='{3}' src='{4}eti/{5}' onmouseover='javascript:{1}'  onmouseout='javascript:{2}' />", 
                          MenuName.ToLower(),
                          MenuMouseOver, MenuMouseOut,
                          CommonHelper.HtmlEscape (CommonHelper.GetResourceString ("Menu_CS_FreeMenuIcon_Title", "编辑菜单")), 
                          CommonHelper.HtmlEscape (mClientImagesLogicalPath), 
                          CommonHelper.HtmlEscape ("fmi_imm_o.png")
                          );
                      }
                    }
                    //# 对于隐藏的菜单显示
                    else {
                      if (!m.Home) {
                        MenuWidth = 2;
                        MenuFunction.AppendFormat (
                          "<img class='free_menu_icon' id='free_menu_icon_main_{0}' alt='{3}' src='{4}eti/{5}' onmouseover='javascript:{1}'  onmouseout='javascript:{2}' />", 
                          MenuName.ToLower(),
                          MenuMouseOver, MenuMouseOut,
                          CommonHelper.HtmlEscape (CommonHelper.GetResourceString ("Menu_CS_FreeMenuIcon_Title", "编辑菜单")), 
                          CommonHelper.HtmlEscape (mClientImagesLogicalPath), 
                          CommonHelper.HtmlEscape ("fmi_imm_h.png")
                          );
                      } else {
                        MenuWidth = 4;
                        MenuFunction.AppendFormat (
                          "<img class='free_menu_icon' id='free_menu_icon_main_{0}' alt='{3}' src='{4}eti/{5}' onmouseover='javascript:{1}'  onmouseout='javascript:{2}' />", 
                          MenuName.ToLower(),
                          MenuMouseOver, MenuMouseOut,
                          CommonHelper.HtmlEscape (CommonHelper.GetResourceString ("Menu_CS_FreeMenuIcon_Title", "编辑菜单")), 
                          CommonHelper.HtmlEscape (mClientImagesLogicalPath), 
                          CommonHelper.HtmlEscape ("fmi_imm_oh.png")
                          );
                      }
                    }
                    
                    // The active menu adds 4 to the width code.
                    if (ActiveMainMenu.Name.Trim().ToLower() ==  m.Name.Trim().ToLower()) {
                      MenuWidth = MenuWidth + 4;
                    }
                    
                    // Panel table with the same id scheme as the knowledge branch.
                    MenuToolHtml.AppendFormat (
                      "<table class='free_menu_panel_main_center' id='free_menu_panel_main_{0}' cellspacing='0' cellpadding='0' onmouseover='javascript:{1}' onmouseout='javascript:{2}'><tr><td class='free_menu_panel_main_center' id='free_menu_panel_cell_main_{0}'>",
                      MenuName.ToLower(),
                      MenuOrderUp,MenuMouseOut
                      );
                      
                    // Community panel links, with texts from the community resource keys and no
                    // escaping.
                    MenuToolHtml.AppendFormat (
                      "<a class='free_menu' href='{0}'>{1}</a><br/>", 
                      ModifyPageUrl, 
                      CommonHelper.GetResourceString ("Menu_CS_RenderNavigationMenu_EditCommunity_Description", "直接编辑当前内容")
                      );
                    // Hide for a visible menu, show for a hidden one.
                    if (!m.Hidden) {
                      MenuToolHtml.AppendFormat (
                        "<a class='free_menu' href='{0}'>{1}</a><br/>", 
                        HidePageUrl, 
                        CommonHelper.GetResourceString ("Menu_CS_RenderNavigationMenu_HideCommunity_Description", "隐藏当前内容")
                        );
                    } else {
                      MenuToolHtml.AppendFormat (
                        "<a class='free_menu' href='{0}'>{1}</a><br/>", 
                        ShowPageUrl, 
                        CommonHelper.GetResourceString ("Menu_CS_RenderNavigationMenu_ShowCommunity_Description", "显示当前内容")
                        );
                    }
                    MenuToolHtml.AppendFormat (
                      "<a class='free_menu' href='{0}'>{1}</a><br/>", 
                      OrderUpPageUrl, 
                      CommonHelper.GetResourceString ("Menu_CS_RenderNavigationMenu_OrderUpCommunity_Description", "将当前社区前移")
                      );
                    MenuToolHtml.AppendFormat (
                      "<a class='free_menu' href='{0}'>{1}</a><br/>", 
                      OrderDownPageUrl, 
                      CommonHelper.GetResourceString ("Menu_CS_RenderNavigationMenu_OrderDownCommunity_Description", "将当前社区后移")
                      );
                    MenuToolHtml.AppendFormat (
                      "<a class='free_menu' href='{0}'>{1}</a><br/>", 
                      DeletePageUrl, 
                      CommonHelper.GetResourceString ("Menu_CS_RenderNavigationMenu_DeleteCommunity_Description", "删除当前内容")
                      );
                    // The last link, with no <br/>.
                    MenuToolHtml.AppendFormat (
                      "<a class='free_menu' href='{0}'>{1}</a>", 
                      AddPageUrl, 
                      CommonHelper.GetResourceString ("Menu_CS_RenderNavigationMenu_AddForum_Description", "添加论坛")
                      );
                      
                    // Closes the community panel table.
                    MenuToolHtml.AppendFormat(
                      "</td></tr></table>"
                      );
                  }
                }
              }
                
              //# 显示引导系统菜单的工具链接
              if (UserAdmin == 1 || UserChiefEditor == 1) {
                // Admin tools are shown for admin menus when UserAdmin or UserChiefEditor is 1.
                // They append to the same MenuToolHtml and MenuFunction as the sections above, so
                // for a menu that also qualified there, these entries follow the earlier ones.
                if (m.IsAdminMenu) {
                  //# 编辑当前系统管理菜单用的Link页面Url
                  MenuModify = CommonHelper.AttachMenuContextPageMode2Url(
                    string.Format (
                      "{0}Admin/Knowledge/ModifyKnowledge.aspx",
                      BaseUrl
                      ),
                    SystemPageMenuNameEnum.System_Modify_AdminMenu.ToString(),
                    PageModeEnum.UI
                    );
                  // Edits the admin main directory itself: item 0 in
                  // KnowledgeDirectoryEnum.MainDirectoryAdmin, under the fixed
                  // System_Modify_AdminMenu page menu name rather than this menu's pages.
                  MenuModify = string.Format (
                    "{0}&KnowledgeDirectory={1}&KnowledgeItem={2}#UiBookmark",
                    MenuModify,
                    KnowledgeDirectoryEnum.MainDirectoryAdmin,
                    0
                    );
                  
                  //# 添加新主菜单用的Link页面Url
                  MenuAdd =  CommonHelper.AttachMenuContextPageMode2Url (
                    string.Format (
                      "{0}Admin/Knowledge/AddKnowledge.aspx",
                      BaseUrl
                      ),
                    SystemPageMenuNameEnum.System_Add_MainMenu.ToString(),
                    PageModeEnum.UI
                    );
                  // Adds a new top-level main menu: Parent 0 in
                  // KnowledgeDirectoryEnum.MainDirectory, under the System_Add_MainMenu page menu
                  // name.
                  MenuAdd = string.Format (
                    "{0}&KnowledgeDirectory={1}&Parent={2}#UiBookmark",
                    MenuAdd,
                    KnowledgeDirectoryEnum.MainDirectory,
                    0
                    );
                  
                  //# 添加社区用的Link页面Url
                  string MenuAddCommunity = CommonHelper.AttachMenuContextPageMode2Url (
                    string.Format (
                      "{0}Admin/Community/AddCommunity.aspx",
                      BaseUrl
                      ),
                    SystemPageMenuNameEnum.System_Add_Community.ToString(),
                    PageModeEnum.UI
                    );
                  // Adds a new community: Parent 0 in CommunityDirectoryEnum.Community.
                  MenuAddCommunity = string.Format (
                    "{0}&CommunityDirectory={1}&Parent={2}#UiBookmark",
                    MenuAddCommunity,
                    CommunityDirectoryEnum.Community,
                    0
                    );
                  
                  // Opacity style at 60 percent, with vendor and legacy filter variants. It is
                  // applied to the add-community entry when UserAdmin is not 1.
                  string ForbidenStyle = "style='-moz-opacity:0.6;opacity:.60;filter:alpha(opacity=60);zoom:1;'";
                  
                  //# 菜单1风格
                  if (CommonHelper.GetOption ("FreeMenuStyle").Trim() == "1") {
                    // Style 1 admin icons: edit and add main menu always; add community as a link
                    // only when UserAdmin is 1.
                    MenuToolHtml.AppendFormat (
                      "<a class='MainMenuTool' href='{0}' title='{1}'><img class='MainMenuTool' id='imgMainMenuToolModify{2}' alt='{3}' src='{4}eti/{5}' /></a>", 
                      MenuModify, 
                      CommonHelper.HtmlEscape (CommonHelper.GetResourceString ("Menu_CS_RenderNavigationMenu_EditMainKnowledgeAdmin_Description", "编辑系统管理菜单")), 
                      MenuName,
                      CommonHelper.HtmlEscape (CommonHelper.GetResourceString ("Menu_CS_RenderNavigationMenu_EditMainKnowledgeAdmin_Title", "编辑")), 
                      CommonHelper.HtmlEscape (mClientImagesLogicalPath), 
                      CommonHelper.HtmlEscape ("eti_imm_m.png")
                      );
                    MenuToolHtml.AppendFormat (
                      "<a class='MainMenuTool' href='{0}' title='{1}'><img class='MainMenuTool' id='imgMainMenuToolAdd{2}' alt='{3}' src='{4}eti/{5}' /></a>", 
                      MenuAdd, 
                      CommonHelper.HtmlEscape (CommonHelper.GetResourceString ("Menu_CS_RenderNavigationMenu_AddMainKnowledge_Description", "添加新的内容主菜单，您可以调节各项内容的序列号属性改变它们的显示次序")), 
                      MenuName,
                      CommonHelper.HtmlEscape (CommonHelper.GetResourceString ("Menu_CS_RenderNavigationMenu_AddMainKnowledge_Title", "新主菜单")), 
                      CommonHelper.HtmlEscape (mClientImagesLogicalPath), 
                      CommonHelper.HtmlEscape ("eti_imm_a.png")
                      );
                    // Chief editors who are not admins see the add-community icon greyed by
                    // ForbidenStyle and without a link.
                    if (UserAdmin == 1) {
                      MenuToolHtml.AppendFormat (
                        "<a class='MainMenuTool' href='{0}' title='{1}'><img class='MainMenuTool' id='imgMainMenuToolAddMore{2}' alt='{3}' src='{4}eti/{5}' /></a>", 
                        MenuAddCommunity, 
                        CommonHelper.HtmlEscape (CommonHelper.GetResourceString ("Menu_CS_RenderNavigationMenu_AddCommunity_Description", "添加新的社区，您可以调节各项内容的序列号属性改变它们的显示次序")), 
                        MenuName,
                        CommonHelper.HtmlEscape (CommonHelper.GetResourceString ("Menu_CS_RenderNavigationMenu_AddCommunity_Title", "新社区")), 
                        CommonHelper.HtmlEscape (mClientImagesLogicalPath), 
                        CommonHelper.HtmlEscape ("eti_imm_a.png")
                        );
                    } else {
                      // A bare image with no anchor. It keeps the AddMore id, so the layout
                      // matches the admin case.
                      MenuToolHtml.AppendFormat (
                        "<img class='MainMenuTool' id='imgMainMenuToolAddMore{0}' alt='{1}' src='{2}eti/{3}' {4} />", 
                        MenuName,
                        CommonHelper.HtmlEscape (CommonHelper.GetResourceString ("Menu_CS_RenderNavigationMenu_AddCommunity_Title", "新社区")), 
                        CommonHelper.HtmlEscape (mClientImagesLogicalPath), 
                        CommonHelper.HtmlEscape ("eti_imm_a.png"),
                        ForbidenStyle
                        );
                    }
                    
                  //# 菜单2风格
                  } else {
                    //# 产生菜单监视器
                    MenuMouseOver = string.Format (
                      "show_free_menu(\"free_menu_icon_main_{0}\",\"free_menu_panel_main_{0}\",\"free_menu_panel_cell_main_{0}\",\"{1}\");", 
                      MenuName.ToLower(), 
                      Free_Menu_Type_Enum.Admin.ToString().ToLower()
                      );
                    // The style 2 admin panel passes the lowercased name of the Admin member to
                    // show_free_menu instead of Main. The ids and handlers otherwise match the
                    // other style 2 panels.
                    MenuMouseOut = string.Format (
                      "hide_free_menu(\"free_menu_panel_main_{0}\");", 
                      MenuName.ToLower()
                      );
                    MenuOrderUp = string.Format(
                      "keep_free_menu(\"free_menu_panel_main_{0}\");", 
                      MenuName.ToLower()
                      );
                    
                    //# 对于正常的菜单显示
                    MenuWidth = 1;
                    // Admin menus always use the plain icon and base width code 1; the hidden and
                    // home variants are not applied here.
                    MenuFunction.AppendFormat (
                      "<img class='free_menu_icon' id='free_menu_icon_main_{0}' alt='{3}' src='{4}eti/{5}' onmouseover='javascript:{1}'  onmouseout='javascript:{2}' />", 
                      MenuName.ToLower(),
                      MenuMouseOver, MenuMouseOut,
                      CommonHelper.HtmlEscape (CommonHelper.GetResourceString ("Menu_CS_FreeMenuIcon_Title", "编辑菜单")), 
                      CommonHelper.HtmlEscape (mClientImagesLogicalPath), 
                      CommonHelper.HtmlEscape ("fmi_imm.png")
                      );
                    
                    // An active admin menu gets 1 + 4 = 5.
                    if (ActiveMainMenu.Name.Trim().ToLower() ==  m.Name.Trim().ToLower()) {
                      MenuWidth = MenuWidth + 4;
                    }
                    
                    // Opens the admin panel table with the usual id scheme.
                    MenuToolHtml.AppendFormat (
                      "<table class='free_menu_panel_main_center' id='free_menu_panel_main_{0}' cellspacing='0' cellpadding='0' onmouseover='javascript:{1}' onmouseout='javascript:{2}'><tr><td class='free_menu_panel_main_center' id='free_menu_panel_cell_main_{0}'>",
                      MenuName.ToLower(),
                      MenuOrderUp,MenuMouseOut
                      );
                      
                    // Edit and add-main-menu links are always present in the admin panel.
                    MenuToolHtml.AppendFormat (
                      "<a class='free_menu' href='{0}'>{1}</a><br/>", 
                      MenuModify, 
                      CommonHelper.GetResourceString ("Menu_CS_RenderNavigationMenu_EditMainKnowledgeAdmin_Description", "编辑系统管理菜单")
                      );
                    MenuToolHtml.AppendFormat (
                      "<a class='free_menu' href='{0}'>{1}</a><br/>", 
                      MenuAdd, 
                      CommonHelper.GetResourceString ("Menu_CS_RenderNavigationMenu_AddMainKnowledge_Description", "添加新的内容主菜单，您可以调节各项内容的序列号属性改变它们的显示次序")
                      );
                    // Chief editors who are not admins get the add-community text in a span with
                    // ForbidenStyle instead of a link.
                    if (UserAdmin == 1) {                      
                      MenuToolHtml.AppendFormat (
                        "<a class='free_menu' href='{0}'>{1}</a><br/>", 
                        MenuAddCommunity,
                        CommonHelper.GetResourceString ("Menu_CS_RenderNavigationMenu_AddCommunity_Description", "添加新的社区，您可以调节各项内容的序列号属性改变它们的显示次序")
                        );
                    } else {
                      MenuToolHtml.AppendFormat(
                        "<span {1}>{0}</span><br/>",
                        CommonHelper.GetResourceString ("Menu_CS_RenderNavigationMenu_AddCommunity_Description", "添加新的社区，您可以调节各项内容的序列号属性改变它们的显示次序"),
                        ForbidenStyle
                        );
                    }
                      
                    // An entry found only in the admin panel: a link to the menu's own MenuUrl,
                    // inserted without escaping.
                    MenuToolHtml.AppendFormat (
                      "<a class='free_menu' href='{0}'>{1}</a><br/>", 
                      MenuUrl, 
                      CommonHelper.GetResourceString ("Menu_CS_RenderNavigationMenu_EnterAdmin_Description", "进入后台")
                      );
                    
                    // Closes the admin panel table.
                    MenuToolHtml.AppendFormat(
                      "</td></tr></table>"
                      );
                  }
                }
              }

              // Target attribute text, inserted raw into the anchors below. An empty value means
              // the link opens in the same window.
              MenuTarget = String.Empty;
              if (m.NewWindow) MenuTarget = "target='_blank'";            //# 以新窗口打开指向的Url
              else MenuTarget = String.Empty;
              
              // Reset before the icon search so that no path from the previous menu carries over.
              ClientImage = String.Empty;
              ClientMapPath = String.Empty;
              ActiveFilename = String.Empty;
              ActiveMapPath = String.Empty;
              // Stays empty when no icon pair is found; the icon cells below then render empty.
              ImgHtml = new StringBuilder (String.Empty);           //# 这是最终的图片(含Map)的最终输出
              ImgMap = String.Empty;                                //# 图片地图动作
              //----------------------
              
              //# 找出同目录下并符合格式要求的图片(含主菜单正常显示图标和主菜单激活图标)
              foreach (string format in Enum.GetNames (typeof (ClientImagesFormatEnum))) {
                // Tries each member name of ClientImagesFormatEnum in the order Enum.GetNames
                // returns them. For each format, the inactive and active icon names are derived
                // from the menu name, the format and the current thread's culture name.
                ClientImage = string.Format (
                  "{0}{1}", 
                  mClientImagesLogicalPath, CommonHelper.InActiveMainMenuIconNaming (m.Name, format, Thread.CurrentThread.CurrentCulture.Name)
                  );
                // Relies on HttpContext.Current, so this only works while a web request is being
                // handled.
                ClientMapPath = HttpContext.Current.Server.MapPath (ClientImage);
                ActiveFilename = string.Format (
                  "{0}{1}", 
                  mClientImagesLogicalPath, CommonHelper.ActiveMainMenuIconNaming (m.Name, format, Thread.CurrentThread.CurrentCulture.Name)
                  );
                ActiveMapPath = HttpContext.Current.Server.MapPath (ActiveFilename);
                //----------------------
                if (File.Exists (ClientMapPath) == true && File.Exists (ActiveMapPath) == true) {
                  // A format is accepted only when both the inactive and the active file exist; a
                  // lone inactive icon is ignored.
                  ImgMap = String.Empty;
                  // With a non-blank InActiveMainMenuIconMap, the image is tied through usemap to
                  // a hidden <map> element. Both the map's name and its id are
                  // InActiveMainMenuIconMap plus the menu name, and the map body is the stored
                  // markup inserted as it is.
                  if (m.InActiveMainMenuIconMap.Trim().Length > 0) {
                    ImgMap = CommonHelper.RenderClientImages (
                      ClientImage,
                      true,
                      false,
                      String.Format (
                        "id='imgMainMenu{0}' usemap='#InActiveMainMenuIconMap{0}'",
                        m.Name
                        )
                      );
                      
                    // The map follows the image inside the same anchor, so the usemap reference
                    // and the map element are always emitted together.
                    ImgMap = string.Format (
                      "{0} <map style='display:none;' name='InActiveMainMenuIconMap{1}' id='InActiveMainMenuIconMap{1}'>{2}</map>",
                      ImgMap,
                      m.Name,
                      m.InActiveMainMenuIconMap
                      );
                  } else {
                    // Without a map, only the id attribute is added to the image.
                    ImgMap = CommonHelper.RenderClientImages (
                      ClientImage,
                      true,
                      false,
                      String.Format (
                        "id='imgMainMenu{0}' ",
                        m.Name
                        )
                      );
                  }
                  
                  //# 将HTML文本输出放入到容器取待渲染使用
                  ImgHtml.AppendFormat (
                    "<a class='Icon' href='{0}' {1} title='{2}'>{3}</a>\n", 
                    CommonHelper.HtmlEscape (MenuUrl), 
                    MenuTarget, 
                    CommonHelper.HtmlEscape (MenuDescription),
                    ImgMap
                    );
                    
                  // Stops at the first matching format, so ClientImage and ActiveFilename keep
                  // that format's paths. When no format matches, they keep the last format's
                  // candidate paths, and those are still passed to
                  // RenderMainMenuClassUnderMainMenuRenderOption45 below.
                  break;
                } 
              }
              
              //# 主菜单的渲染
              MainMenuClass = "MainMenuTraditional";
              // Defaults for a non-active menu. MainMenuActive is spliced into the script
              // unquoted, as the literal true or false.
              MainMenuActive = "false";
              IsSpecified = false;
              // This active test is the same trimmed, case-insensitive name comparison used for
              // the width bonus.
              if (ActiveMainMenu.Name.Trim().ToLower() ==  m.Name.Trim().ToLower()) {
                MainMenuClass = "MainMenuActiveTraditional";
                MainMenuActive = "true";
                IsSpecified = true;
              }
              
              // Hidden menus render at reduced opacity. ImgStyle is applied to cells in every
              // layout; TxtStyle is used only for the text cell of option 3.
              string ImgStyle = String.Empty;
              string TxtStyle = "padding-left:0px;";
              if (m.Hidden) {
                ImgStyle = "style='-moz-opacity:0.6;opacity:.60;filter:alpha(opacity=60);zoom:1;'";
                TxtStyle = "style='-moz-opacity:0.6;opacity:.60;filter:alpha(opacity=60);padding-left:0px;zoom:1;'";
              }
              
              // Reset for each menu. Only the branch that calls
              // RenderMainMenuClassUnderMainMenuRenderOption45 may set it.
              ImageHtmlSpecified = false;
              // MainMenuRenderOption, trimmed, picks the layout: "1" gives an image cell only, "2"
              // a text link, "3" image and text cells, and any other value goes to
              // RenderMainMenuClassUnderMainMenuRenderOption45. In options 1 to 3 the whole table
              // navigates to MenuUrl on click. Its hover handlers call
              // MainMenuMouseHoverTraditional with the name, 1 or 0, the active flag and the width
              // code, followed by any style 2 show/hide script.
              if (CommonHelper.GetOption ("MainMenuRenderOption").Trim() == "1") {
                //# 导航菜单仅是图标
                MenuHtml.AppendFormat (
                  "<table class='{0}' id='tableMainMenu{1}' onmouseover='javascript:MainMenuMouseHoverTraditional(\"{1}\",1,{2},{3});{4}' onmouseout='javascript:MainMenuMouseHoverTraditional(\"{1}\",0,{2},{3});{5}' onclick='javascript:window.location=\"{6}\";'>\n", 
                  MainMenuClass, 
                  MenuName,             //# 这个地方的{1}不能做Html转码 
                  MainMenuActive,
                  (int)MenuWidth,
                  MenuMouseOver,
                  MenuMouseOut,
                  CommonHelper.HtmlJavaScriptEscape (MenuUrl)
                  );
                  
                MenuHtml.Append (
                  "<tr>\n"
                  );
                
                //# 这里绘制的是图标
                MenuHtml.AppendFormat (
                  "<td class='MainMenuTraditional' {0}>", 
                  ImgStyle
                  );   
                // ImgHtml already holds the linked icon, and any map, built in the search loop.
                MenuHtml.AppendFormat(
                  "{0}",
                  ImgHtml.ToString() 
                  );    
                MenuHtml.Append (
                  "</td>"
                  );

                // A second cell is emitted only when there are tools. MenuFunction is placed
                // before them and is never filled without MenuToolHtml, because every branch that
                // fills it also fills the tool HTML.
                if (MenuToolHtml.ToString().Trim().Length > 0) {
                  MenuHtml.AppendFormat (
                    "<td class='MainMenuTraditional' {0}>", 
                    ImgStyle
                    );
                  //# 绘制菜单功能图标
                  MenuHtml.AppendFormat (
                    "{0}{1}",
                    MenuFunction.ToString(),
                    MenuToolHtml.ToString()
                    );
                    
                  MenuHtml.Append (
                    "</td>\n"
                    );
                }
              
                MenuHtml.Append (
                  "</tr>\n"
                  );
                
                // Closes the option 1 table; each option emits one complete table per menu.
                MenuHtml.AppendFormat (
                  "</table>\n\n"
                  );
              } else if (CommonHelper.GetOption ("MainMenuRenderOption").Trim() == "2") {
                //# 导航菜单仅是文字
                MenuHtml.AppendFormat (
                  "<table class='{0}' id='tableMainMenu{1}' onmouseover='javascript:MainMenuMouseHoverTraditional(\"{1}\",1,{2},{3});{4}' onmouseout='javascript:MainMenuMouseHoverTraditional(\"{1}\",0,{2},{3});{5}' onclick='javascript:window.location=\"{6}\";'>\n", 
                  MainMenuClass, 
                  MenuName,             //# 这个地方的{1}不能做Html转码 
                  MainMenuActive,
                  (int)MenuWidth,
                  MenuMouseOver,
                  MenuMouseOut,
                  CommonHelper.HtmlJavaScriptEscape (MenuUrl)
                  );
                  
                // Option 2 uses the same outer table as option 1. Its cell holds the text link,
                // with MenuTitle as content, followed by the hover icon and the tool HTML.
                MenuHtml.Append (
                  "<tr>\n"
                  );
                  
                MenuHtml.AppendFormat (
                  "<td class='MainMenuTraditional' {0}>\n", 
                  ImgStyle
                  );   
                  
                //# 这里绘制的是文字
                MenuHtml.AppendFormat (
                  "<a class='MainMenu' id='aMainMenu{0}' href='{1}' {2} title='{3}'>{4}</a>{5}{6}\n", 
                  CommonHelper.HtmlEscape (MenuName), 
                  CommonHelper.HtmlEscape (MenuUrl), 
                  MenuTarget, 
                  CommonHelper.HtmlEscape (MenuDescription), 
                  MenuTitle, 
                  MenuFunction.ToString (),
                  MenuToolHtml.ToString ()
                  );
                  
                // Closes the text cell, row and table of option 2.
                MenuHtml.Append (
                  "</td>\n"
                  );
                
                MenuHtml.Append (
                  "</tr>\n"
                  );
                
                MenuHtml.AppendFormat (
                  "</table>\n\n"
                  );
              } else if (CommonHelper.GetOption ("MainMenuRenderOption").Trim() == "3") {
                //# 导航菜单是图标和文字
                MenuHtml.AppendFormat (
                  "<table class='{0}' id='tableMainMenu{1}' onmouseover='javascript:MainMenuMouseHoverTraditional(\"{1}\",1,{2},{3});{4}' onmouseout='javascript:MainMenuMouseHoverTraditional(\"{1}\",0,{2},{3});{5}' onclick='javascript:window.location=\"{6}\";'>\n", 
                  MainMenuClass, 
                  MenuName,             //# 这个地方的{1}不能做Html转码 
                  MainMenuActive,
                  (int)MenuWidth,
                  MenuMouseOver,
                  MenuMouseOut,
                  CommonHelper.HtmlJavaScriptEscape (MenuUrl)
                  );
                  
                // Option 3: the icon cell is closed inside the format string, and a second cell
                // with TxtStyle holds the text link, hover icon and tools.
                MenuHtml.Append (
                  "<tr>\n"
                  );
                
                MenuHtml.AppendFormat (
                  "<td class='MainMenuTraditional' {0}>\n", 
                  ImgStyle
                  );   
                  
                //# 这里绘制的是文字和图标
                MenuHtml.AppendFormat (
                  "{0}</td><td class='MainMenuTraditional' {1}><a class='MainMenu' id='aMainMenu{2}' href='{3}' {4} title='{5}'>{6}</a>{7}{8}\n",
                  ImgHtml.ToString(),  
                  TxtStyle,
                  CommonHelper.HtmlEscape (MenuName), 
                  CommonHelper.HtmlEscape (MenuUrl), 
                  MenuTarget, 
                  CommonHelper.HtmlEscape (MenuDescription), 
                  MenuTitle, 
                  MenuFunction.ToString (),
                  MenuToolHtml.ToString ()
                  );
                  
                // This closes the second (text) cell, not the icon cell.
                MenuHtml.Append (
                  "</td>\n"
                  );
                
                MenuHtml.Append (
                  "</tr>\n"
                  );
                
                MenuHtml.AppendFormat (
                  "</table>\n\n"
                  );
              } else {
                //# 由本算法函数采取最优方式显示导航菜单(PNG8)或者则按照用户定义的显示方式进行
                MenuText = RenderMainMenuClassUnderMainMenuRenderOption45 (
                  MenuName,
                  ClientImage,
                  ActiveFilename,
                  m.InActiveMainMenuIconMap,
                  m.ActiveMainMenuIconMap,
                  IsSpecified
                  ).Trim();
                // For any other option value, RenderMainMenuClassUnderMainMenuRenderOption45 is
                // given the name, both icon paths, both icon maps and the active flag. A non-blank
                // trimmed result selects the texture layout; an empty one selects the plain text
                // layout further down.
                if (MenuText.Trim().Length > 0) {//# 被菜单本算法函数采取最优方式输出PNG8的导航菜单,或者按照对应的样式输出
                  // Records that the helper produced this menu's markup. This later changes the
                  // separator rule and skips the on-load hover call.
                  ImageHtmlSpecified = true;
                  // MainMenuSpace holds the tool HTML and MainMenuText the hover icon, both
                  // trimmed.
                  MainMenuSpace = MenuToolHtml.ToString().Trim();
                  MainMenuText = MenuFunction.ToString().Trim();
                  // Style 1 tools come without a hover icon. Wrapping them in a no-wrap cell lets
                  // them sit in the same row as the link cell below.
                  if (MainMenuSpace.Trim().Length > 0 && MainMenuText.Trim().Length == 0) {
                    MainMenuSpace = string.Format (
                      "<td style='white-space:nowrap;padding-left:1px;padding-right:3px;'>{0}</td>",
                      MainMenuSpace
                      );
                  }
                  
                  // Class name for the link and span: MainMenu<Name>Active for the active menu,
                  // MainMenu<Name>InActive otherwise. For example, a menu named News that is not
                  // active gets MainMenuNewsInActive.
                  LocalMainMenuIconMap = String.Empty;
                  if (IsSpecified == false) {
                    LocalMainMenuIconMap = string.Format (
                      "MainMenu{0}InActive",
                      MenuName
                      );
                  } else {
                    LocalMainMenuIconMap = string.Format (
                      "MainMenu{0}Active",
                      MenuName
                      );
                  }
                  //# 这里绘制的是表格开始符和经过优化处理后的导航菜单的HTML文本(也包含文本和图标)
                  MenuHtml.Append (
                    MenuText
                    );
                  // The helper's output is appended first, ahead of the texture table. The table's
                  // fixed attributes are passed as a format argument.
                  MenuHtml.AppendFormat (
                    "<table class='MainMenuTraditionalTexture' id='tableMainMenu{0}' {1}>\n",
                    CommonHelper.HtmlEscape (MenuName) ,
                    "width='100%' border='0' cellspacing='0' cellpadding='0'"
                    );
                  MenuHtml.Append (
                    "<tr>\n"
                    );
                  // ImgStyle keeps hidden menus dimmed in this layout too.
                  MenuHtml.AppendFormat (
                    "<td class='MainMenuTraditionalTexture' {0}>\n",
                    ImgStyle
                    );
                  
                  // Option "5" drops the title text, so the span has no text and holds only the
                  // hover icon when there is one.
                  if (CommonHelper.GetOption ("MainMenuRenderOption").Trim() == "5") MenuTitle = String.Empty;
                  // Without a hover icon, the span holds only the title, and the tools follow in
                  // the same row (as the cell built above, or nothing). With a hover icon, the
                  // icon sits inside the span after the title, and the tool panel is placed after
                  // the inner table, unwrapped.
                  if (MainMenuText.Trim().Length == 0) {
                    // The mouse handlers here run only the style 2 show/hide scripts, not
                    // MainMenuMouseHoverTraditional. When the scripts are empty, the handlers
                    // reduce to 'javascript:;'.
                    MenuHtml.AppendFormat (
                      "<table cellspacing='0' cellpadding='0'><tr><td><a class='{0}' id='aMainMenu{1}' href='{2}' {3} onmouseover='javascript:{4};' onmouseout='javascript:{5};' title='{6}'><span class='{0}'>{7}</span></a></td>{8}</tr></table>\n",
                      CommonHelper.HtmlEscape (LocalMainMenuIconMap),
                      CommonHelper.HtmlEscape (MenuName), 
                      CommonHelper.HtmlEscape (MenuUrl), 
                      MenuTarget, 
                      MenuMouseOver,
                      MenuMouseOut,
                      CommonHelper.HtmlEscape (MenuDescription), 
                      MenuTitle,
                      MainMenuSpace
                      );
                  } else {
                    // Same link as above, but the hover icon is inside the span and the tools go
                    // outside the inner table.
                    MenuHtml.AppendFormat (
                      "<table cellspacing='0' cellpadding='0'><tr><td><a class='{0}' id='aMainMenu{1}' href='{2}' {3} onmouseover='javascript:{4};' onmouseout='javascript:{5};' title='{6}'><span class='{0}'>{7}{8}</span></a></td></tr></table>{9}\n",
                      CommonHelper.HtmlEscape (LocalMainMenuIconMap),
                      CommonHelper.HtmlEscape (MenuName), 
                      CommonHelper.HtmlEscape (MenuUrl), 
                      MenuTarget, 
                      MenuMouseOver,
                      MenuMouseOut,
                      CommonHelper.HtmlEscape (MenuDescription), 
                      MenuTitle,
                      MainMenuText,
                      MainMenuSpace
                      );
                  }
                  
                  // Closes the texture cell, row and table around the inner link table.
                  MenuHtml.Append (
                    "</td>\n"
                    );
                  
                  MenuHtml.Append (
                    "</tr>\n"
                    );
                  
                  MenuHtml.AppendFormat (
                    "</table>\n\n"
                    );
                } else {//# 不能使用优化显示方式时，只能手工按照标准的方式进行显示导航菜单
                  //# 这里绘制的是表格开始符号
                  MenuHtml.AppendFormat (
                    "<table class='{0}' id='tableMainMenu{1}' onmouseover='javascript:MainMenuMouseHoverTraditional(\"{1}\",1,{2},{3});{4}' onmouseout='javascript:MainMenuMouseHoverTraditional(\"{1}\",0,{2},{3});{5}'>\n", 
                    MainMenuClass, 
                    MenuName,             //# 这个地方的{1}不能做Html转码 
                    MainMenuActive,
                    (int)MenuWidth,
                    MenuMouseOver,
                    MenuMouseOut
                    );
                    
                  // Fallback when the helper returned nothing: the same markup as option 2, except
                  // that the outer table has no onclick navigation, so only the text link
                  // navigates.
                  MenuHtml.Append (
                    "<tr>\n"
                    );
                  
                  // ImgStyle is used on the text cell here, as in option 2.
                  MenuHtml.AppendFormat (
                    "<td class='MainMenuTraditional' {0}>\n", 
                    ImgStyle
                    );   
                    
                  //# 这里绘制的是文字
                  MenuHtml.AppendFormat (
                    "<a class='MainMenu' id='aMainMenu{0}' href='{1}' {2} title='{3}'>{4}</a>{5}{6}\n", 
                    CommonHelper.HtmlEscape (MenuName), 
                    CommonHelper.HtmlEscape (MenuUrl), 
                    MenuTarget, 
                    CommonHelper.HtmlEscape (MenuDescription), 
                    MenuTitle, 
                    MenuFunction.ToString (),
                    MenuToolHtml.ToString ()
                    );
                    
                  // Closes the fallback cell, row and table.
                  MenuHtml.Append (
                    "</td>\n"
                    );
                  
                  MenuHtml.Append (
                    "</tr>\n"
                    );
                  
                  MenuHtml.AppendFormat (
                    "</table>\n\n"
                    );
                }
              }
              
              //# 菜单分割符的渲染
              if (MenuSeq < MenuCount) {
                // Separators go only between rendered menus; with 4 menus they follow the 1st, 2nd
                // and 3rd. When the helper produced the markup, a separator is still drawn if the
                // MainMenuSpace option holds any digit 1 to 9 once every other character is
                // removed. For example, "0" becomes "" and gives no separator, while "10" becomes
                // "1" and gives one.
                if (ImageHtmlSpecified == false || Regex.Replace (CommonHelper.GetOption ("MainMenuSpace").Trim().ToLower(), "[^1-9]", string.Empty).Trim().Length > 0) {
                  // A MainMenuSeparator option of "1" draws a visible separator; any other value
                  // draws an empty cell with zero padding.
                  if (CommonHelper.GetOption ("MainMenuSeparator").Trim() == "1") {
                    // LocalMainMenuIconMap is reused here only as the separator text, with "|" as
                    // the default.
                    LocalMainMenuIconMap = "|";
                    // The custom separator is inserted untrimmed and without escaping, so any
                    // markup it holds reaches the page as it is.
                    if (CommonHelper.GetOption ("MainMenuSeparatorCustomized").Trim().Length > 0) LocalMainMenuIconMap = CommonHelper.GetOption ("MainMenuSeparatorCustomized");
                    MenuHtml.Append ("<table class='MainMenuSeparator' cellspacing='0' cellpadding='0'>");
                    MenuHtml.AppendFormat (
                      "<tr><td class='MainMenuSeparator'>{0}</td></tr>",
                      LocalMainMenuIconMap
                      );
                    MenuHtml.Append ("</table>");
                  } else {
                    // The empty separator keeps a table and cell with zero margin and padding.
                    MenuHtml.Append ("<table class='MainMenuSeparator' style='margin:0px;' cellspacing='0' cellpadding='0'>");
                    MenuHtml.Append ("<tr><td class='MainMenuSeparator' style='padding:0px;'></td></tr>");
                    MenuHtml.Append ("</table>");
                  }
                }
              }
              
              //# 记录最后的选中的主菜单名称(以解决含有bbs虚拟目录或bbs虚拟域的问题)
              if (ActiveMainMenu.Name.Trim().ToLower() ==  m.Name.Trim().ToLower()) {
                // Active menu only: emits an inline script that passes the JavaScript-escaped name
                // to ActiveMainMenuNameSetCookie.
                MenuHtml.Append("<script type='text/javascript'>\t\t\t\t\t\t\t\t\t\n");
                // The <!-- <![CDATA[ ... // ]]> --> wrapper keeps the script body valid whether
                // the page is parsed as HTML or as XHTML.
                MenuHtml.Append("<!-- <![CDATA[\t\t\t\t\t\t\t\t\t\t\t\t\t\n");
                MenuHtml.AppendFormat("ActiveMainMenuNameSetCookie(\"{0}\");\t\t\t\t\t\t\n", CommonHelper.HtmlJavaScriptEscape (MenuName));
                // For layouts 1 to 3 and the plain fallback, the hover routine is also called once
                // on load with state 1, active true and the width code, for example 5 for an
                // active admin menu in style 2. The call is skipped when the helper produced the
                // markup.
                if (ImageHtmlSpecified == false) MenuHtml.AppendFormat("MainMenuMouseHoverTraditional(\"{0}\",1,true,{1});\t\n", CommonHelper.HtmlJavaScriptEscape (MenuName), MenuWidth);
                MenuHtml.Append("// ]]> -->\t\t\t\t\t\t\t\t\t\t\t\t\t\t\n");
                // Closes the script block; nothing else is appended for this menu.
                MenuHtml.Append("</script>\t\t\t\t\t\t\t\t\t\t\t\t\t\t\n\n");
              }
            }
          }
        }
      }

      // Returns the concatenated markup. When no menu passes the filter, this is only the
      // MenuIconCache output.
      return MenuHtml.ToString();
    }
  }
}
