/*
 * Builds HTML and CSS fragments for the portal menu: a hidden block of preloaded main-menu and
 * edit-tool images, a style block that sizes one main-menu anchor to its background image, and a
 * breadcrumb trail for the active page. The methods read instance state of the partial Menu class:
 * mMainMenus, mClientImagesLogicalPath, UserAdminEditor, BaseUrl, mActivePageMenuName and the
 * ActiveMainMenu, ActiveSubMenu and ActivePageMenu objects. That state must be filled before these
 * methods are called. The style builder calls CssBuild to turn an offset string into
 * relative-position CSS for the label span. The icon-cache and style methods catch every exception
 * and return an empty string; RenderBreadcrumb has no such guard.
 */
using System;
using System.Text;
using System.IO;
using System.Drawing;
using System.Threading;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
namespace PortalComponent.UI.Menu
{
    /////////////////////////////////////////////////////////Menu/////////////////////////////////////////////////////////
    public partial class Menu : PortalComponentBase
    {
        //////////////////////////////////////////////////////////Method//////////////////////////////////////////////////////////
        #region
        //MenuIconCache
        private string MenuIconCache(bool pIncludeEditToolIcon)
        {
            // Returns a hidden div of img tags with fixed ids such as ActiveMainMenuIconBuf plus
            // the menu name, so client code can look the images up by id. Any exception throws
            // away the partial markup and returns an empty string, so the caller gets either the
            // whole block or nothing.
            StringBuilder mStrRet = new StringBuilder("");

            try
            {
                // display:none keeps the cached images out of the visible layout.
                mStrRet.Append("<div style='display:none;'>\n");

                //加载主菜单图标缓存
                if (CommonHelper.GetOption("MainMenuRenderOption").Trim() != "2")
                {
                    // Main-menu icons are skipped only when the trimmed MainMenuRenderOption value
                    // is exactly "2"; any other value, including an empty one, takes this branch.
                    // These three variables are reused on every pass of the loops below.
                    string mMainMenuName, mActiveMainMenuIconNameLogical, mInActiveMainMenuIconNameLogical;
                    // System menus get no cached icon pair.
                    foreach (MainMenu mMainMenuItem in mMainMenus)
                        if (!mMainMenuItem.IsSystemMenu)
                        {
                            mMainMenuName = mMainMenuItem.Name;

                            //获得活动菜单图标名称和非活动菜单图标名称
                            foreach (string mClientImagesFormat in Enum.GetNames(typeof(ClientImagesFormatEnum)))
                            {
                                // Each format name from ClientImagesFormatEnum is tried in
                                // declaration order. The path is the image root plus a name built
                                // from the menu name, the format and the current thread's culture
                                // name.
                                mActiveMainMenuIconNameLogical = string.Format("{0}{1}", CommonHelper.HtmlEscape(mClientImagesLogicalPath)
                                    , CommonHelper.HtmlEscape(CommonHelper.ActiveMainMenuIconNaming(mMainMenuName, mClientImagesFormat, Thread.CurrentThread.CurrentCulture.Name)));

                                mInActiveMainMenuIconNameLogical = string.Format("{0}{1}", CommonHelper.HtmlEscape(mClientImagesLogicalPath)
                                     , CommonHelper.HtmlEscape(CommonHelper.InActiveMainMenuIconNaming(mMainMenuName, mClientImagesFormat, Thread.CurrentThread.CurrentCulture.Name)));

                                //如果活动菜单图标和非活动菜单图标包含在物理路径中
                                if (File.Exists(HttpContext.Current.Server.MapPath(mActiveMainMenuIconNameLogical)) && File.Exists(HttpContext.Current.Server.MapPath(mInActiveMainMenuIconNameLogical)))
                                {
                                    // An icon is cached only when both the active and inactive
                                    // files exist on disk in the same format. Both tags are
                                    // emitted, and the break after them means at most one pair per
                                    // menu. If no format has both files, the menu gets no tags.
                                    // The helper's output is used as a format string, so a brace
                                    // in it raises a FormatException, which the catch below turns
                                    // into an empty result.
                                    mStrRet.AppendFormat(CommonHelper.RenderClientImages(mActiveMainMenuIconNameLogical, false, false, string.Format("id='ActiveMainMenuIconBuf{0}'", CommonHelper.HtmlEscape(mMainMenuName))));
                                    mStrRet.AppendFormat(CommonHelper.RenderClientImages(mInActiveMainMenuIconNameLogical, false, false, string.Format("id='InActiveMainMenuIconBuf{0}'", CommonHelper.HtmlEscape(mMainMenuName))));

                                    // Stops at the first format whose active and inactive files
                                    // both exist, so later formats are never checked for this
                                    // menu.
                                    break;
                                }
                            }
                        }
                }

                //加载编辑工具图标缓存
                if (pIncludeEditToolIcon && UserAdminEditor == 1)
                {
                    // Edit-tool images are added only when the caller asks for them and
                    // UserAdminEditor equals 1. All come from the eti/ folder under the image root
                    // without any existence check. This first group of eleven uses InActive ids
                    // and the _imm file names.
                    mStrRet.AppendFormat("<img id='InActiveMainMenuToolModifyBuf' src='{0}eti/{1}' />", mClientImagesLogicalPath, "eti_imm_m.png");
                    mStrRet.AppendFormat("<img id='InActiveMainMenuToolHideBuf' src='{0}eti/{1}' />", mClientImagesLogicalPath, "eti_imm_h.png");
                    mStrRet.AppendFormat("<img id='InActiveMainMenuToolShowBuf' src='{0}eti/{1}' />", mClientImagesLogicalPath, "eti_imm_s.png");
                    mStrRet.AppendFormat("<img id='InActiveMainMenuToolOrderUpBuf' src='{0}eti/{1}' />", mClientImagesLogicalPath, "eti_imm_ou.png");
                    mStrRet.AppendFormat("<img id='InActiveMainMenuToolOrderDownBuf' src='{0}eti/{1}' />", mClientImagesLogicalPath, "eti_imm_od.png");
                    mStrRet.AppendFormat("<img id='InActiveMainMenuToolDeleteBuf' src='{0}eti/{1}' />", mClientImagesLogicalPath, "eti_imm_d.png");
                    mStrRet.AppendFormat("<img id='InActiveMainMenuToolAddBuf' src='{0}eti/{1}' />", mClientImagesLogicalPath, "eti_imm_a.png");
                    mStrRet.AppendFormat("<img id='InActiveMainMenuFreeMenuIconBuf' src='{0}eti/{1}' />", mClientImagesLogicalPath, "fmi_imm.png");
                    mStrRet.AppendFormat("<img id='InActiveMainMenuFreeMenuIconHiddenBuf' src='{0}eti/{1}' />", mClientImagesLogicalPath, "fmi_imm_h.png");
                    mStrRet.AppendFormat("<img id='InActiveMainMenuFreeMenuIconHomeBuf' src='{0}eti/{1}' />", mClientImagesLogicalPath, "fmi_imm_o.png");
                    mStrRet.AppendFormat("<img id='InActiveMainMenuFreeMenuIconHomeHiddenBuf' src='{0}eti/{1}' />", mClientImagesLogicalPath, "fmi_imm_oh.png");

                    // The second group of eleven repeats the same tools with Active ids and the
                    // _amm file names, so 22 tags are added in all.
                    mStrRet.AppendFormat("<img id='ActiveMainMenuToolModifyBuf' src='{0}eti/{1}' />", mClientImagesLogicalPath, "eti_amm_m.png");
                    mStrRet.AppendFormat("<img id='ActiveMainMenuToolHideBuf' src='{0}eti/{1}' />", mClientImagesLogicalPath, "eti_amm_h.png");
                    mStrRet.AppendFormat("<img id='ActiveMainMenuToolShowBuf' src='{0}eti/{1}' />", mClientImagesLogicalPath, "eti_amm_s.png");
                    mStrRet.AppendFormat("<img id='ActiveMainMenuToolOrderUpBuf' src='{0}eti/{1}' />", mClientImagesLogicalPath, "eti_amm_ou.png");
                    mStrRet.AppendFormat("<img id='ActiveMainMenuToolOrderDownBuf' src='{0}eti/{1}' />", mClientImagesLogicalPath, "eti_amm_od.png");
                    mStrRet.AppendFormat("<img id='ActiveMainMenuToolDeleteBuf' src='{0}eti/{1}' />", mClientImagesLogicalPath, "eti_amm_d.png");
                    mStrRet.AppendFormat("<img id='ActiveMainMenuToolAddBuf' src='{0}eti/{1}' />", mClientImagesLogicalPath, "eti_amm_a.png");
                    mStrRet.AppendFormat("<img id='ActiveMainMenuFreeMenuIconBuf' src='{0}eti/{1}' />", mClientImagesLogicalPath, "fmi_amm.png");
                    mStrRet.AppendFormat("<img id='ActiveMainMenuFreeMenuIconHiddenBuf' src='{0}eti/{1}' />", mClientImagesLogicalPath, "fmi_amm_h.png");
                    mStrRet.AppendFormat("<img id='ActiveMainMenuFreeMenuIconHomeBuf' src='{0}eti/{1}' />", mClientImagesLogicalPath, "fmi_amm_o.png");
                    mStrRet.AppendFormat("<img id='ActiveMainMenuFreeMenuIconHomeHiddenBuf' src='{0}eti/{1}' />", mClientImagesLogicalPath, "fmi_amm_oh.png");
                }

                // The closing tag is reached only if nothing above threw.
                mStrRet.Append("</div>\n");
            }
            catch { mStrRet = new StringBuilder(""); }

            return mStrRet.ToString();
        }

        /////////////////////////RenderMainMenuClassUnderMainMenuRenderOption45/////////////////////////
        private string RenderMainMenuClassUnderMainMenuRenderOption45(string pMainMenuName, string pInActiveMainMenuIconNameLogical, string pActiveMainMenuIconNameLogical, string pInActiveMainMenuIconMap, string pActiveMainMenuIconMap, bool pMainMenuActive)
        {
            // Emits a style block for one main menu with either the InActive or the Active class
            // set, chosen by pMainMenuActive, never both. If either icon file is missing, an empty
            // string is returned. Any exception also yields an empty string.
            StringBuilder mStrRet = new StringBuilder("");

            try
            {
                //如果图标存在
                if (File.Exists(HttpContext.Current.Server.MapPath(pInActiveMainMenuIconNameLogical)) && File.Exists(HttpContext.Current.Server.MapPath(pActiveMainMenuIconNameLogical)))
                {
                    // The anchor's width and height are set from these measured image sizes, so
                    // its background image fills the box exactly once at its natural size.
                    Size mInActiveMainMenuIconSize = CommonHelper.MeasureClientImages(pInActiveMainMenuIconNameLogical, false);
                    Size mActiveMainMenuIconSize = CommonHelper.MeasureClientImages(pActiveMainMenuIconNameLogical, false);

                    int mInActiveMainMenuIconWidth = mInActiveMainMenuIconSize.Width;
                    int mInActiveMainMenuIconHeight = mInActiveMainMenuIconSize.Height;
                    int mActiveMainMenuIconWidth = mActiveMainMenuIconSize.Width;
                    int mActiveMainMenuIconHeight = mActiveMainMenuIconSize.Height;

                    //构造CSS
                    mStrRet.Append("\n");
                    mStrRet.Append("<style type=\"text/css\">\n");

                    //菜单字体加粗
                    string mMainMenuFontBold = "";
                    // Bold is turned on only when the option matches "true" in any letter case;
                    // any other value, including an empty one, leaves it off.
                    if (CommonHelper.GetOption("MainMenuFontBold").Trim().ToLower() == Boolean.TrueString.ToLower())
                        mMainMenuFontBold = "font-weight:bold;";

                    if (!pMainMenuActive)
                    {
                        // Braces are doubled because this is a format string. Worked example: with
                        // the name News and a 120x30 inactive image, the rule starts
                        // "a.MainMenuNewsInActive{background:url(...) top left
                        // no-repeat;border:0px;width:120px;height:30px;". The inactive anchor's
                        // width and height come from the inactive image even when the active image
                        // has a different size.
                        mStrRet.AppendFormat("a.MainMenu{0}InActive{{background:url({1}) top left no-repeat;border:0px;width:{2}px;height:{3}px;display:table;zoom:1;text-align:left;vertical-align:top;color:{4};font-size:{5};line-height:{6};{7} }}\n", pMainMenuName, pInActiveMainMenuIconNameLogical, mInActiveMainMenuIconWidth, mInActiveMainMenuIconHeight, CommonHelper.GetOption("MainMenuInActiveFontColor"), CommonHelper.GetOption("MainMenuFontSize"), CommonHelper.CalculateLineHeightByFontSize(CommonHelper.GetOption("MainMenuFontSize")), mMainMenuFontBold);
                        mStrRet.AppendFormat("a.MainMenu{0}InActive:link{{color:{1}; }}\n", pMainMenuName, CommonHelper.GetOption("MainMenuInActiveFontColor"));
                        mStrRet.AppendFormat("a.MainMenu{0}InActive:visited{{color:{1}; }}\n", pMainMenuName, CommonHelper.GetOption("MainMenuInActiveFontColor"));
                        // On hover, the inactive anchor swaps to the active image and the active
                        // font colour. This gives a rollover effect in CSS alone.
                        mStrRet.AppendFormat("a.MainMenu{0}InActive:hover{{background:url({1}) top left no-repeat;color:{2};border:0px; }}\n", pMainMenuName, pActiveMainMenuIconNameLogical, CommonHelper.GetOption("MainMenuActiveFontColor"));
                        // The label span gets the offset from CssBuild, then the inactive colour,
                        // the font size, the line height derived from that size, and the optional
                        // bold rule.
                        mStrRet.AppendFormat("span.MainMenu{0}InActive{{{1}color:{2};font-size:{3};line-height:{4};{5}}}\n", pMainMenuName, CssBuild(pInActiveMainMenuIconMap), CommonHelper.GetOption("MainMenuInActiveFontColor"), CommonHelper.GetOption("MainMenuFontSize"), CommonHelper.CalculateLineHeightByFontSize(CommonHelper.GetOption("MainMenuFontSize")), mMainMenuFontBold);
                    }
                    else
                    {
                        // The active branch uses the active image and active colour for the
                        // normal, link, visited and hover states alike, so hovering changes
                        // nothing visible.
                        mStrRet.AppendFormat("a.MainMenu{0}Active{{background:url({1}) top left no-repeat;border:0px;width:{2}px;height:{3}px;display:table;zoom:1;text-align:left;vertical-align:top;color:{4};font-size:{5};line-height:{6};{7} }}\n", pMainMenuName, pActiveMainMenuIconNameLogical, mActiveMainMenuIconWidth, mActiveMainMenuIconHeight, CommonHelper.GetOption("MainMenuActiveFontColor"), CommonHelper.GetOption("MainMenuFontSize"), CommonHelper.CalculateLineHeightByFontSize(CommonHelper.GetOption("MainMenuFontSize")), mMainMenuFontBold);
                        mStrRet.AppendFormat("a.MainMenu{0}Active:link{{color:{1}; }}\n", pMainMenuName, CommonHelper.GetOption("MainMenuActiveFontColor"));
                        mStrRet.AppendFormat("a.MainMenu{0}Active:visited{{color:{1}; }}\n", pMainMenuName, CommonHelper.GetOption("MainMenuActiveFontColor"));
                        mStrRet.AppendFormat("a.MainMenu{0}Active:hover{{background:url({1}) top left no-repeat;color:{2};border:0px; }}\n", pMainMenuName, pActiveMainMenuIconNameLogical, CommonHelper.GetOption("MainMenuActiveFontColor"));
                        mStrRet.AppendFormat("span.MainMenu{0}Active{{{1}color:{2};font-size:{3};line-height:{4};{5}}}\n", pMainMenuName, CssBuild(pActiveMainMenuIconMap), CommonHelper.GetOption("MainMenuActiveFontColor"), CommonHelper.GetOption("MainMenuFontSize"), CommonHelper.CalculateLineHeightByFontSize(CommonHelper.GetOption("MainMenuFontSize")), mMainMenuFontBold);
                    }

                    // The style element is closed only when both icons existed. Otherwise nothing
                    // at all is returned.
                    mStrRet.Append("</style>\n\n");
                }
            }
            catch { mStrRet = new StringBuilder(""); }

            return mStrRet.ToString();
        }
        private string CssBuild(string pMainMenuIconMap)
        {
            // Parses an offset written as "left,top" or as a single number used for both. For
            // example, "5" gives left:5px;top:5px, and "3,-2" gives left:3px;top:-2px. Any parts
            // after the second are ignored.
            string mStrRet = "";
            try
            {
                int mMainMenuIconMapLeft = 0;
                int mMainMenuIconMapTop = 0;

                // Split always returns at least one element, so the length check below always
                // passes. A null argument throws here, and the catch returns an empty string.
                String[] mMainMenuIconMaps = pMainMenuIconMap.Split(',');
                if (mMainMenuIconMaps.Length >= 1)
                {
                    if (mMainMenuIconMaps.Length == 1)
                    {
                        // With a single value, the same number is used for both the horizontal and
                        // vertical offset.
                        mMainMenuIconMapLeft = CommonHelper.ReplaceNullInt(mMainMenuIconMaps[0].Trim());

                        mMainMenuIconMapTop = mMainMenuIconMapLeft;
                    }
                    else
                    {
                        mMainMenuIconMapLeft = CommonHelper.ReplaceNullInt(mMainMenuIconMaps[0].Trim());

                        mMainMenuIconMapTop = CommonHelper.ReplaceNullInt(mMainMenuIconMaps[1].Trim());
                    }
                }

                // The result is inserted at the start of the span rule, which shifts the label
                // relative to its normal position inside the anchor.
                mStrRet = String.Format("position:relative;left:{0}px;top:{1}px;", mMainMenuIconMapLeft, mMainMenuIconMapTop);
            }
            catch { mStrRet = ""; }

            return mStrRet;
        }
        ////////////////////////////RenderBreadcrumb////////////////////////////
        public string RenderBreadcrumb()
        {
            // Builds the breadcrumb for the active page menu. Nothing catches exceptions here, so
            // a null ActiveMainMenu, ActiveSubMenu or ActivePageMenu raises an error to the
            // caller. An empty mActivePageMenuName matches none of the branches below and yields
            // an empty string.
            StringBuilder mStrRet = new StringBuilder("");

            // Titles are HTML-escaped once here. URLs and descriptions are escaped where they are
            // inserted.
            string mMainMenuTitle = CommonHelper.HtmlEscape(ActiveMainMenu.Title);
            string mSubMenuTitle = CommonHelper.HtmlEscape(ActiveSubMenu.Title);
            string mMainMenuUrl = ActiveMainMenu.Url;
            string mSubMenuUrl = ActiveSubMenu.Url;
            string mMainMenuDescription = ActiveMainMenu.Description;
            string mSubMenuDescription = ActiveSubMenu.Description;
            // Normal page menus, meaning any non-blank name other than the seven system page
            // names, get a full trail. Each of those seven system names gets only its localized
            // label. A main menu flagged as a community menu produces an empty trail.
            string mPageMenuTitle = CommonHelper.HtmlEscape(ActivePageMenu.Title);

            //页菜单
            if (mActivePageMenuName.Trim().Length > 0 && mActivePageMenuName != SystemPageMenuNameEnum.System_Add_Community.ToString() && mActivePageMenuName != SystemPageMenuNameEnum.System_Add_MainMenu.ToString() && mActivePageMenuName != SystemPageMenuNameEnum.System_Modify_AdminMenu.ToString() && mActivePageMenuName != SystemPageMenuNameEnum.System_System_Entry.ToString() && mActivePageMenuName != SystemPageMenuNameEnum.System_Register.ToString() && mActivePageMenuName != SystemPageMenuNameEnum.System_Search.ToString() && mActivePageMenuName != SystemPageMenuNameEnum.System_SiteMap.ToString())
            {
                //首页图标
                string mHomeIconSrc = string.Format("<img style='margin-left:5px;margin-right:5px;' src='{0}{1}' />", mClientImagesLogicalPath, CommonHelper.SystemElementBreadCrumbRightArrowNaming());

                //首页链接
                string mHomeLinkTempl = "&nbsp;<a class='Breadcrumb' href='http://{0}{1}' title='{2}'>{3}</a>";
                // The home link always uses the http scheme with the request's SERVER_NAME and
                // BaseUrl. When the active page menu is marked Home, this link alone is the trail,
                // whatever the overview flags say.
                string mHomeLink = string.Format(mHomeLinkTempl, CommonHelper.HtmlEscape(HttpContext.Current.Request.ServerVariables["SERVER_NAME"].ToString()), CommonHelper.HtmlEscape(BaseUrl), CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_RenderBreadcrumb_Home_Description", "返回首页")), CommonHelper.GetResourceString("Menu_CS_RenderBreadcrumb_Home_Title", "首页"));

                //主菜单、子菜单和页菜单均不为社区页
                if (ActiveMainMenu.IsCommunityMenu == false)
                {
                    //子菜单为概览
                    if (ActiveSubMenu.Overview == true)
                    {
                        //页菜单为概览
                        if (ActivePageMenu.Overview == true)
                        {
                            //页菜单为首页
                            if (ActivePageMenu.Home == true) mStrRet.AppendFormat(mHomeLink);
                            else
                            {
                                //页菜单不为首页
                                mStrRet.AppendFormat(mHomeLink);
                                // Overview sub menu and overview page menu: Home > main menu link.
                                // Only this branch puts a non-breaking space before the main-menu
                                // link.
                                mStrRet.Append(mHomeIconSrc);
                                mStrRet.AppendFormat("&nbsp;<a class='Breadcrumb' href='{0}' title='{1}'>{2}</a>", CommonHelper.HtmlEscape(mMainMenuUrl), CommonHelper.HtmlEscape(mMainMenuDescription), mMainMenuTitle);
                            }
                        }
                        else
                        {
                            //页菜单不为概览

                            //页菜单为首页
                            if (ActivePageMenu.Home == true) mStrRet.AppendFormat(mHomeLink);
                            else
                            {
                                //页菜单不为首页
                                mStrRet.AppendFormat(mHomeLink);
                                mStrRet.Append(mHomeIconSrc);
                                // Overview sub menu with a non-overview page menu: Home > main
                                // menu link > sub menu title as plain text. The page menu's own
                                // title is not shown in this case.
                                mStrRet.AppendFormat("<a class='Breadcrumb' href='{0}' title='{1}'>{2}</a>", CommonHelper.HtmlEscape(mMainMenuUrl), CommonHelper.HtmlEscape(mMainMenuDescription), mMainMenuTitle);

                                // The same arrow image is reused as the separator between every
                                // pair of crumbs.
                                mStrRet.Append(mHomeIconSrc);
                                mStrRet.Append(mSubMenuTitle);
                            }
                        }
                    }
                    else
                    {
                        //子菜单不为概览

                        //页菜单为概览
                        if (ActivePageMenu.Overview == true)
                        {
                            //页菜单为首页
                            if (ActivePageMenu.Home == true) mStrRet.AppendFormat(mHomeLink);
                            else
                            {
                                //页菜单不为首页
                                mStrRet.AppendFormat(mHomeLink);
                                mStrRet.Append(mHomeIconSrc);
                                // Non-overview sub menu with an overview page menu gives the same
                                // shape as the branch above: Home > main menu link > plain sub
                                // menu title.
                                mStrRet.AppendFormat("<a class='Breadcrumb' href='{0}' title='{1}'>{2}</a>", CommonHelper.HtmlEscape(mMainMenuUrl), CommonHelper.HtmlEscape(mMainMenuDescription), mMainMenuTitle);

                                mStrRet.Append(mHomeIconSrc);
                                mStrRet.Append(mSubMenuTitle);
                            }
                        }
                        else
                        {
                            //页菜单不为概览

                            //页菜单为首页
                            if (ActivePageMenu.Home == true) mStrRet.AppendFormat(mHomeLink);
                            else
                            {
                                //页菜单不为首页
                                mStrRet.AppendFormat(mHomeLink);
                                mStrRet.Append(mHomeIconSrc);
                                // Only when neither the sub menu nor the page menu is an overview
                                // does the trail have four levels. For example, main "Products",
                                // sub "Software" and page "Pricing" render as Home > Products
                                // (link) > Software (link) > Pricing (plain text).
                                mStrRet.AppendFormat("<a class='Breadcrumb' href='{0}' title='{1}'>{2}</a>", CommonHelper.HtmlEscape(mMainMenuUrl), CommonHelper.HtmlEscape(mMainMenuDescription), mMainMenuTitle);

                                mStrRet.Append(mHomeIconSrc);
                                mStrRet.AppendFormat("<a class='Breadcrumb' href='{0}' title='{1}'>{2}</a>", CommonHelper.HtmlEscape(mSubMenuUrl), CommonHelper.HtmlEscape(mSubMenuDescription), mSubMenuTitle);

                                mStrRet.Append(mHomeIconSrc);
                                mStrRet.Append(mPageMenuTitle);
                            }
                        }
                    }
                }

            }
            else if (mActivePageMenuName == SystemPageMenuNameEnum.System_Add_Community.ToString()) mStrRet.Append(CommonHelper.GetResourceString("Menu_CS_RenderBreadcrumb_System_Add_Community_Title", "添加社区"));
            else if (mActivePageMenuName == SystemPageMenuNameEnum.System_Add_MainMenu.ToString()) mStrRet.Append(CommonHelper.GetResourceString("Menu_CS_RenderBreadcrumb_System_Add_MainMenu_Title", "添加主菜单"));
            else if (mActivePageMenuName == SystemPageMenuNameEnum.System_Modify_AdminMenu.ToString()) mStrRet.Append(CommonHelper.GetResourceString("Menu_CS_RenderBreadcrumb_System_Modify_AdminMenu_Title", "修改管理菜单"));
            else if (mActivePageMenuName == SystemPageMenuNameEnum.System_System_Entry.ToString()) mStrRet.Append(CommonHelper.GetResourceString("Menu_CS_RenderBreadcrumb_System_System_Entry_Title", "系统区菜单"));
            else if (mActivePageMenuName == SystemPageMenuNameEnum.System_Register.ToString()) mStrRet.Append(CommonHelper.GetResourceString("Menu_CS_RenderBreadcrumb_System_Register_Title", "注册"));
            else if (mActivePageMenuName == SystemPageMenuNameEnum.System_Search.ToString()) mStrRet.Append(CommonHelper.GetResourceString("Menu_CS_RenderBreadcrumb_System_Search_Title", "搜索"));
            else if (mActivePageMenuName == SystemPageMenuNameEnum.System_SiteMap.ToString()) mStrRet.Append(CommonHelper.GetResourceString("Menu_CS_RenderBreadcrumb_System_SiteMap_Title", "站点地图"));

            // Only the last crumb in each trail is plain text; every earlier level is a link.
            return mStrRet.ToString();
        }
        #endregion
    }
}
