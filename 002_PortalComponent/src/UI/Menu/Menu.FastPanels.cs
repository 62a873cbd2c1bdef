/*
 * Builds the HTML for six sidebar panels: a quick-access menu, configured quick links, a login
 * box, a site status box, free HTML content and a search box. Most methods build a header table
 * and a body table separately. The header layout depends on the SideBarColumnStyle option ("2",
 * "3" or any other value), and, where used, the SideBarColumnLegendIconOption chooses a bold
 * caption ("2") or an image. When the body is non-blank, a method returns either the header
 * followed by the body, or, if that panel has a customized container template, the template with
 * its title and content markers filled in by ResolveSideBarCustomizedContainerReference. The
 * methods do not call one another; they read options through CommonHelper and read instance
 * members of the partial Menu class such as mMainMenus, mClientImagesLogicalPath, UserName and
 * BaseUrl.
 */
using PortalComponent.UI.Admin.Knowledge;
using System;
using System.Data.SqlClient;
using System.Web;
using System.Text;
using System.Text.RegularExpressions;
using System.Reflection;
using System.Security.Cryptography;

namespace PortalComponent.UI.Menu
{
	/// <summary>
	/// RALRERIA CMS 3.2 Net 之菜单管理类
	/// </summary>
    public partial class Menu : PortalComponentBase
	{	
        #region 公有成员方法
        /// <summary>
        /// 渲染快速访问菜单
        /// </summary>
        /// <returns></returns>
        public string RenderFastAccess()
        {
            // Holds the method's final result, which stays empty unless the body check further
            // down passes.
            StringBuilder sbWhole = new StringBuilder("");

            // Body markup; it is built separately from the header because a customized container
            // needs the body alone.
            StringBuilder sb = new StringBuilder("");
            
            // The body carries its table and list wrappers even when no menu item qualifies, so a
            // tree with zero quick-access items still produces a header and an empty list.
            sb.AppendFormat("<table {0}><tr><td class='FastAccessPanel'>\n", "width='100%' border='0' cellspacing='0' cellpadding='0'");
            sb.Append("<ul class='FastAccess'>\n");
                            
            // Walks the three-level menu tree in stored order. A node at any level is used if it
            // is not hidden, or if it is hidden but its EditorPermission equals 1. A skipped main
            // menu or sub menu drops all of its children, even visible ones.
            foreach (MainMenu mm in mMainMenus)
            {
                //主菜单(可见状态或者管理员状态)
                if (!mm.Hidden || (mm.Hidden && mm.EditorPermission == 1))
                {
                    // Sub menus get the same visible-or-EditorPermission-1 test as their parent
                    // main menu.
                    foreach (SubMenu sm in mm.SubMenus)
                    {
                        //子菜单(可见状态或者管理员状态)
                        if (!sm.Hidden || (sm.Hidden && sm.EditorPermission == 1))
                        {
                            // Page menus are the leaves; only they can produce links.
                            foreach (PageMenu pm in sm.PageMenus)
                            {
                                //功能菜单(可见状态或者管理员状态)，且为快速访问菜单项
                                if ((!pm.Hidden || (pm.Hidden && pm.EditorPermission == 1)))
                                {
                                    // Among the page menus that pass the visibility test, only
                                    // those flagged FastAccess are listed, so list order follows
                                    // tree order.
                                    if (pm.FastAccess)
                                    {
                                        String strPmName = pm.Name;
                                        String strPmTitle = pm.Title;
                                        String strPmUrl = pm.Url;
                                        String strPmDescription = pm.Description;
                                        // An empty target attribute lets the link open in the same
                                        // window; NewWindow switches it to a new one.
                                        String strTarget = "";
                                        if (pm.NewWindow)
                                            strTarget = "target='_blank'";
                                        else
                                            strTarget = "";

                                        // URL, description and title are HTML-escaped before they
                                        // go into the anchor. The target is a fixed literal and is
                                        // not escaped. The description becomes the hover tooltip
                                        // and the title becomes the visible link text.
                                        sb.AppendFormat("<li><a class='FastAccess' href='{0}' {1} title='{2}'>{3}</a></li>\n", CommonHelper.HtmlEscape(strPmUrl), strTarget, CommonHelper.HtmlEscape(strPmDescription), CommonHelper.HtmlEscape(strPmTitle));
                                    }//pm.FastAccess

                                }//pm
                             
                            }//foreach pm
                        }//sm
                                                
                    }//foreach sm

                }
               
            }//foreach mm

            // Closes the list and table opened before the loop; these must stay paired with the
            // opening tags.
            sb.Append("</ul>\n");
            sb.Append("</td></tr></table>\n");

            StringBuilder sbRenderFastAccessLegendIcon = new StringBuilder("");
            // The caption defaults to a resource string (with a built-in fallback text) and is
            // replaced by FastAccessCustomizedTitle when that option is non-blank after trimming.
            // The override keeps its untrimmed value, so " Tools " is used with its spaces.
            string strFastAccessLegendIconAlt = CommonHelper.GetResourceString("Menu_CS_RenderFastAccessLegendIcon_FastAccessLegendIconAlt", "快速访问菜单");            
            if (CommonHelper.GetOption("FastAccessCustomizedTitle").Trim().Length > 0)
                strFastAccessLegendIconAlt = CommonHelper.GetOption("FastAccessCustomizedTitle");

            // Style "2" yields a caption row plus an empty FastAccessBar row, style "3" yields the
            // caption row only, and any other value, blank included, yields a one-line caption
            // table. GetOption is called again for each comparison rather than being cached.
            if (CommonHelper.GetOption("SideBarColumnStyle").Trim() == "2")
            {
                // Icon option "2" shows the caption as bold text; any other value shows an image
                // whose alt and title carry the caption.
                if (CommonHelper.GetOption("SideBarColumnLegendIconOption").Trim() == "2")
                {
                    sbRenderFastAccessLegendIcon.AppendFormat("<table {0} style='margin-bottom:1px;'>", "width='100%' border='0' cellspacing='0' cellpadding='0'");
                    // In text mode the caption is inserted as stored, without HtmlEscape.
                    sbRenderFastAccessLegendIcon.AppendFormat("<tr><td class='FastAccessLegendIcon'><b>{0}</b></td></tr>", strFastAccessLegendIconAlt);
                    sbRenderFastAccessLegendIcon.Append("<tr><td class='FastAccessBar'></td></tr>");
                    sbRenderFastAccessLegendIcon.Append("</table>\n");
                }//messages option 
                else
                {
                    sbRenderFastAccessLegendIcon.AppendFormat("<table {0} style='margin-bottom:1px;'>", "width='100%' border='0' cellspacing='0' cellpadding='0'");
                    // The image src joins the images path and the icon file name directly, so any
                    // path separator must already be part of one of the two values. Styles "2" and
                    // "3" use the Lw-named icon.
                    sbRenderFastAccessLegendIcon.AppendFormat("<tr><td class='FastAccessLegendIcon'><img src='{0}{1}' alt='{2}' title='{2}' /></td></tr>", CommonHelper.HtmlEscape(mClientImagesLogicalPath), CommonHelper.HtmlEscape(CommonHelper.SystemElementFastAccessLegendIconLwNaming()), CommonHelper.HtmlEscape(strFastAccessLegendIconAlt));
                    sbRenderFastAccessLegendIcon.Append("<tr><td class='FastAccessBar'></td></tr>");
                    sbRenderFastAccessLegendIcon.Append("</table>\n");
                }//image option
            }//有标题栏的占位符
            else if (CommonHelper.GetOption("SideBarColumnStyle").Trim() == "3")
            {
                if (CommonHelper.GetOption("SideBarColumnLegendIconOption").Trim() == "2")
                {
                    sbRenderFastAccessLegendIcon.AppendFormat("<table {0} style='margin-bottom:1px;'>", "width='100%' border='0' cellspacing='0' cellpadding='0'");
                    sbRenderFastAccessLegendIcon.AppendFormat("<tr><td class='FastAccessLegendIcon'><b>{0}</b></td></tr>", strFastAccessLegendIconAlt);
                    sbRenderFastAccessLegendIcon.Append("</table>\n");
                }//messages option 
                else
                {
                    sbRenderFastAccessLegendIcon.AppendFormat("<table {0} style='margin-bottom:1px;'>", "width='100%' border='0' cellspacing='0' cellpadding='0'");
                    sbRenderFastAccessLegendIcon.AppendFormat("<tr><td class='FastAccessLegendIcon'><img src='{0}{1}' alt='{2}' title='{2}' /></td></tr>", CommonHelper.HtmlEscape(mClientImagesLogicalPath), CommonHelper.HtmlEscape(CommonHelper.SystemElementFastAccessLegendIconLwNaming()), CommonHelper.HtmlEscape(strFastAccessLegendIconAlt));
                    sbRenderFastAccessLegendIcon.Append("</table>\n");
                }//image option
            }//无标题栏的占位符
            else
            {
                // The fallback style puts the whole header in one AppendFormat and uses the icon
                // name without Lw, unlike styles "2" and "3".
                if (CommonHelper.GetOption("SideBarColumnLegendIconOption").Trim() == "2")
                {
                    sbRenderFastAccessLegendIcon.AppendFormat("<table {0} style='margin-bottom:1px;'><tr><td class='FastAccessLegendIcon'><b>{1}</b></td></tr></table>\n", "width='100%' border='0' cellspacing='0' cellpadding='0'", strFastAccessLegendIconAlt);
                }//messages option 
                else
                {
                    // Same image markup as the other styles, but built in a single format string
                    // with four placeholders.
                    sbRenderFastAccessLegendIcon.AppendFormat("<table {0} style='margin-bottom:1px;'><tr><td class='FastAccessLegendIcon'><img src='{1}{2}' alt='{3}' title='{3}' /></td></tr></table>\n", "width='100%' border='0' cellspacing='0' cellpadding='0'", CommonHelper.HtmlEscape(mClientImagesLogicalPath), CommonHelper.HtmlEscape(CommonHelper.SystemElementFastAccessLegendIconNaming()), CommonHelper.HtmlEscape(strFastAccessLegendIconAlt));
                }//image option
            }//无凸起按钮线的占位符

            // Both parts become strings here so they can be combined directly or handed to the
            // template resolver.
            string strRenderFastAccessLegendIcon = sbRenderFastAccessLegendIcon.ToString();
            string strReturn = sb.ToString();

            // The header is emitted only together with a body. Blank output here makes the method
            // return an empty string.
            if (strReturn.Trim().Length > 0)
            {
                // A blank FastAccessCustomizedContainer setting selects the default layout of
                // header plus body.
                if (CommonHelper.SideBarCustomizedContainerX("FastAccessCustomizedContainer").Trim().Length == 0)
                {
                    sbWhole.Append(strRenderFastAccessLegendIcon);
                    sbWhole.Append(strReturn);                    
                }
                else
                {
                    // With a template, the prebuilt header HTML is discarded; only the plain
                    // caption text goes in as the title and the body as the content. The container
                    // setting is fetched a second time here.
                    sbWhole.Append(ResolveSideBarCustomizedContainerReference(CommonHelper.SideBarCustomizedContainerX("FastAccessCustomizedContainer"), strFastAccessLegendIconAlt, strReturn));
                }
            }//strReturn

            // Returns either the composed panel or an empty string.
            return sbWhole.ToString();
        }//RenderFastAccess

        /// <summary>
        /// 渲染快速链接
        /// </summary>
        /// <returns></returns>
        public string RenderFastLink()
        {
            // Final result; empty unless the body check below passes.
            StringBuilder sbWhole = new StringBuilder("");

            StringBuilder sb = new StringBuilder("");
            
            // Body wrapper for the link list, present whatever the FastLink option holds.
            sb.AppendFormat("<table {0}><tr><td class='FastLinkPanel'>\n", "width='100%' border='0' cellspacing='0' cellpadding='0'");
            sb.Append("<ul class='FastLink'>\n");

            // FastLink is a comma-separated list of "caption:url" entries. For example,
            // "Docs:host/docs, Blog:host/blog" splits into two entries, giving captions "Docs" and
            // "Blog" with URLs "host/docs" and "host/blog" after trimming.
            string strOption = CommonHelper.GetOption("FastLink");
            // Splitting keeps empty pieces, so a trailing comma or ",," yields empty entries,
            // which the length checks below skip.
            string[] strOptionParts = strOption.Split(new char[] { ',' });
            
            // String.Split returns at least one element, even for an empty option; that single
            // empty entry fails the two-part test below.
            if (strOptionParts != null)
            {
                if (strOptionParts.Length > 0)
                {
                    foreach (string strDescriptor in strOptionParts)
                    {
                        // The split happens on every colon and only the first two parts are read,
                        // so "Docs:host:8080/x" yields URL "host" and drops the rest.
                        string[] strDescriptors = strDescriptor.Split(new char[] { ':' });
                        if (strDescriptors != null)
                        {
                            // Entries without a colon have a single part and are skipped.
                            if (strDescriptors.Length >= 2)
                            {
                                // Caption and URL are trimmed so spaces around commas and colons
                                // in the option do not reach the HTML.
                                String strLinkCaption = strDescriptors[0].Trim();
                                String strLinkUrl = strDescriptors[1].Trim();

                                if (strLinkCaption.Trim().Length > 0 && strLinkUrl.Trim().Length > 0)
                                    sb.AppendFormat("<li><a class='FastLink' href='http://{0}' target='_blank'>{1}</a></li>\n", strLinkUrl, strLinkCaption);
                            }//2
                        }//strLinks
                    }//strDescriptor   
                }//Length
            }//strOptionParts

            // Closes the list and table, so an option with no valid entries still produces an
            // empty list.
            sb.Append("</ul>\n");
            sb.Append("</td></tr></table>\n");

            StringBuilder sbRenderFastLinkLegendIcon = new StringBuilder("");
            // The caption follows the same resource-default and FastLinkCustomizedTitle override
            // rule as the quick-access panel.
            string strFastLinkLegendIconAlt = CommonHelper.GetResourceString("Menu_CS_RenderFastLinkLegendIcon_FastLinkLegendIconAlt", "快速链接菜单");
            if (CommonHelper.GetOption("FastLinkCustomizedTitle").Trim().Length > 0)
                strFastLinkLegendIconAlt = CommonHelper.GetOption("FastLinkCustomizedTitle");

            // Header layouts mirror RenderFastAccess, using the FastLink CSS classes and icon
            // names.
            if (CommonHelper.GetOption("SideBarColumnStyle").Trim() == "2")
            {
                if (CommonHelper.GetOption("SideBarColumnLegendIconOption").Trim() == "2")
                {
                    sbRenderFastLinkLegendIcon.AppendFormat("<table {0} style='margin-bottom:1px;'>", "width='100%' border='0' cellspacing='0' cellpadding='0'");
                    sbRenderFastLinkLegendIcon.AppendFormat("<tr><td class='FastLinkLegendIcon'><b>{0}</b></td></tr>", strFastLinkLegendIconAlt);
                    sbRenderFastLinkLegendIcon.Append("<tr><td class='FastLinkBar'></td></tr>");
                    sbRenderFastLinkLegendIcon.Append("</table>\n");
                }//messages option 
                else
                {
                    sbRenderFastLinkLegendIcon.AppendFormat("<table {0} style='margin-bottom:1px;'>", "width='100%' border='0' cellspacing='0' cellpadding='0'");
                    sbRenderFastLinkLegendIcon.AppendFormat("<tr><td class='FastLinkLegendIcon'><img src='{0}{1}' alt='{2}' title='{2}' /></td></tr>", CommonHelper.HtmlEscape(mClientImagesLogicalPath), CommonHelper.HtmlEscape(CommonHelper.SystemElementFastLinkLegendIconLwNaming()), CommonHelper.HtmlEscape(strFastLinkLegendIconAlt));
                    sbRenderFastLinkLegendIcon.Append("<tr><td class='FastLinkBar'></td></tr>");
                    sbRenderFastLinkLegendIcon.Append("</table>\n");
                }//image option
            }//有标题栏的占位符
            else if (CommonHelper.GetOption("SideBarColumnStyle").Trim() == "3")
            {
                if (CommonHelper.GetOption("SideBarColumnLegendIconOption").Trim() == "2")
                {
                    sbRenderFastLinkLegendIcon.AppendFormat("<table {0} style='margin-bottom:1px;'>", "width='100%' border='0' cellspacing='0' cellpadding='0'");
                    sbRenderFastLinkLegendIcon.AppendFormat("<tr><td class='FastLinkLegendIcon'><b>{0}</b></td></tr>", strFastLinkLegendIconAlt);
                    sbRenderFastLinkLegendIcon.Append("</table>\n");
                }//messages option 
                else
                {
                    sbRenderFastLinkLegendIcon.AppendFormat("<table {0} style='margin-bottom:1px;'>", "width='100%' border='0' cellspacing='0' cellpadding='0'");
                    sbRenderFastLinkLegendIcon.AppendFormat("<tr><td class='FastLinkLegendIcon'><img src='{0}{1}' alt='{2}' title='{2}' /></td></tr>", CommonHelper.HtmlEscape(mClientImagesLogicalPath), CommonHelper.HtmlEscape(CommonHelper.SystemElementFastLinkLegendIconLwNaming()), CommonHelper.HtmlEscape(strFastLinkLegendIconAlt));
                    sbRenderFastLinkLegendIcon.Append("</table>\n");
                }//image option
            }//无标题栏的占位符
            else
            {
                // Fallback style: a single-line header table using the non-Lw icon name.
                if (CommonHelper.GetOption("SideBarColumnLegendIconOption").Trim() == "2")
                {
                    sbRenderFastLinkLegendIcon.AppendFormat("<table {0} style='margin-bottom:1px;'><tr><td class='FastLinkLegendIcon'><b>{1}</b></td></tr></table>\n", "width='100%' border='0' cellspacing='0' cellpadding='0'", strFastLinkLegendIconAlt);
                }//messages option 
                else
                {
                    sbRenderFastLinkLegendIcon.AppendFormat("<table {0} style='margin-bottom:1px;'><tr><td class='FastLinkLegendIcon'><img src='{1}{2}' alt='{3}' title='{3}' /></td></tr></table>\n", "width='100%' border='0' cellspacing='0' cellpadding='0'", CommonHelper.HtmlEscape(mClientImagesLogicalPath), CommonHelper.HtmlEscape(CommonHelper.SystemElementFastLinkLegendIconNaming()), CommonHelper.HtmlEscape(strFastLinkLegendIconAlt));
                }//image option
            }//无凸起按钮线的占位符

            string strRenderFastLinkLegendIcon = sbRenderFastLinkLegendIcon.ToString();
            string strReturn = sb.ToString();

            // A header is produced only together with a body.
            if (strReturn.Trim().Length > 0)
            {
                // A blank FastLinkCustomizedContainer keeps the default header-plus-body layout.
                if (CommonHelper.SideBarCustomizedContainerX("FastLinkCustomizedContainer").Trim().Length == 0)
                {                
                    sbWhole.Append(strRenderFastLinkLegendIcon);
                    sbWhole.Append(strReturn);                    
                }
                else
                {
                    // The template receives the plain caption and the link-list body; the header
                    // HTML is not used.
                    sbWhole.Append(ResolveSideBarCustomizedContainerReference(CommonHelper.SideBarCustomizedContainerX("FastLinkCustomizedContainer"), strFastLinkLegendIconAlt, strReturn));
                }
            }//strReturn

            // Returns the composed panel or an empty string.
            return sbWhole.ToString();
        }//RenderFastLink


        /// <summary>
        /// 渲染快速登录
        /// </summary>
        /// <returns></returns>
        public string RenderFastLogin()
        {
            // Final result. Here the header is built before the body, but the two are independent.
            StringBuilder sbWhole = new StringBuilder("");                       

            StringBuilder sbRenderFastLoginLegendIcon = new StringBuilder("");
            // Default caption from a resource string, overridden by a non-blank
            // FastLoginCustomizedTitle.
            string strFastLoginLegendIconAlt = CommonHelper.GetResourceString("Menu_CS_RenderFastLoginLegendIcon_FastLoginLegendIconAlt", "快速登陆菜单");
            if (CommonHelper.GetOption("FastLoginCustomizedTitle").Trim().Length > 0)
                strFastLoginLegendIconAlt = CommonHelper.GetOption("FastLoginCustomizedTitle");

            // Header layouts follow the same style and icon-option rules as the other panels,
            // using FastLogin classes and icons.
            if (CommonHelper.GetOption("SideBarColumnStyle").Trim() == "2")
            {
                if (CommonHelper.GetOption("SideBarColumnLegendIconOption").Trim() == "2")
                {
                    sbRenderFastLoginLegendIcon.AppendFormat("<table {0} style='margin-bottom:1px;'>", "width='100%' border='0' cellspacing='0' cellpadding='0'");
                    sbRenderFastLoginLegendIcon.AppendFormat("<tr><td class='FastLoginLegendIcon'><b>{0}</b></td></tr>", strFastLoginLegendIconAlt);
                    sbRenderFastLoginLegendIcon.Append("<tr><td class='FastLoginBar'></td></tr>");
                    sbRenderFastLoginLegendIcon.Append("</table>\n");
                }//messages option 
                else
                {
                    sbRenderFastLoginLegendIcon.AppendFormat("<table {0} style='margin-bottom:1px;'>", "width='100%' border='0' cellspacing='0' cellpadding='0'");
                    sbRenderFastLoginLegendIcon.AppendFormat("<tr><td class='FastLoginLegendIcon'><img src='{0}{1}' alt='{2}' title='{2}' /></td></tr>", CommonHelper.HtmlEscape(mClientImagesLogicalPath), CommonHelper.HtmlEscape(CommonHelper.SystemElementFastLoginLegendIconLwNaming()), CommonHelper.HtmlEscape(strFastLoginLegendIconAlt));
                    sbRenderFastLoginLegendIcon.Append("<tr><td class='FastLoginBar'></td></tr>");
                    sbRenderFastLoginLegendIcon.Append("</table>\n");
                }//image option
            }//有标题栏的占位符
            else if (CommonHelper.GetOption("SideBarColumnStyle").Trim() == "3")
            {
                if (CommonHelper.GetOption("SideBarColumnLegendIconOption").Trim() == "2")
                {
                    sbRenderFastLoginLegendIcon.AppendFormat("<table {0} style='margin-bottom:1px;'>", "width='100%' border='0' cellspacing='0' cellpadding='0'");
                    sbRenderFastLoginLegendIcon.AppendFormat("<tr><td class='FastLoginLegendIcon'><b>{0}</b></td></tr>", strFastLoginLegendIconAlt);
                    sbRenderFastLoginLegendIcon.Append("</table>\n");
                }//messages option 
                else
                {
                    sbRenderFastLoginLegendIcon.AppendFormat("<table {0} style='margin-bottom:1px;'>", "width='100%' border='0' cellspacing='0' cellpadding='0'");
                    sbRenderFastLoginLegendIcon.AppendFormat("<tr><td class='FastLoginLegendIcon'><img src='{0}{1}' alt='{2}' title='{2}' /></td></tr>", CommonHelper.HtmlEscape(mClientImagesLogicalPath), CommonHelper.HtmlEscape(CommonHelper.SystemElementFastLoginLegendIconLwNaming()), CommonHelper.HtmlEscape(strFastLoginLegendIconAlt));
                    sbRenderFastLoginLegendIcon.Append("</table>\n");
                }//image option
            }//无标题栏的占位符
            else
            {
                // Fallback style: a one-line header table using the non-Lw icon name.
                if (CommonHelper.GetOption("SideBarColumnLegendIconOption").Trim() == "2")
                {
                    sbRenderFastLoginLegendIcon.AppendFormat("<table {0} style='margin-bottom:1px;'><tr><td class='FastLoginLegendIcon'><b>{1}</b></td></tr></table>\n", "width='100%' border='0' cellspacing='0' cellpadding='0'", strFastLoginLegendIconAlt);
                }//messages option 
                else
                {
                    sbRenderFastLoginLegendIcon.AppendFormat("<table {0} style='margin-bottom:1px;'><tr><td class='FastLoginLegendIcon'><img src='{1}{2}' alt='{3}' title='{3}' /></td></tr></table>\n", "width='100%' border='0' cellspacing='0' cellpadding='0'", CommonHelper.HtmlEscape(mClientImagesLogicalPath), CommonHelper.HtmlEscape(CommonHelper.SystemElementFastLoginLegendIconNaming()), CommonHelper.HtmlEscape(strFastLoginLegendIconAlt));
                }//image option
            }//无凸起按钮线的占位符

            // The body holds the login markup produced by a PortalUserUI instance.
            StringBuilder sb = new StringBuilder("");

            // Opens the FastLoginPanel cell that wraps the login form.
            sb.AppendFormat("<table {0}><tr><td class='FastLoginPanel'>\n", "width='100%' border='0' cellspacing='0' cellpadding='0'");

            //快速登录
            PortalUserUI pUI = new PortalUserUI(BaseUrl, mActivePageMenuName, ActivePageMenu.Url, mClientImagesLogicalPath, "");
            // The form comes from a PortalUserUI built on the line above with the base URL, the
            // active page menu's name and URL, and the images path. Whatever it returns is
            // appended without further processing.
            sb.Append(pUI.FastLoginRender());

            // Closes the wrapper so the body is well formed whatever FastLoginRender returns.
            sb.Append("</td></tr></table>\n");

            string strRenderFastLoginLegendIcon = sbRenderFastLoginLegendIcon.ToString();
            string strReturn = sb.ToString();

            // The body includes the wrapper tags, so this check does not depend on FastLoginRender
            // returning content.
            if (strReturn.Trim().Length > 0)
            {
                // A blank FastLoginCustomizedContainer selects header plus body; otherwise the
                // template receives the caption and the login body.
                if (CommonHelper.SideBarCustomizedContainerX("FastLoginCustomizedContainer").Trim().Length == 0)
                {
                    sbWhole.Append(strRenderFastLoginLegendIcon);
                    sbWhole.Append(strReturn);
                }
                else
                {
                    sbWhole.Append(ResolveSideBarCustomizedContainerReference(CommonHelper.SideBarCustomizedContainerX("FastLoginCustomizedContainer"), strFastLoginLegendIconAlt, strReturn));
                }
            }//strReturn

            // Returns the composed login panel or an empty string.
            return sbWhole.ToString() ;
        }//RenderFastLogin

        /// <summary>
        /// 渲染快速信息
        /// </summary>
        /// <returns></returns>
        public string RenderFastInfo()
        {
            // Final result for the status panel.
            StringBuilder sbWhole = new StringBuilder("");

            StringBuilder sbRenderFastInfoLegendIcon = new StringBuilder("");
            // Default caption from a resource string, overridden by a non-blank
            // FastInfoCustomizedTitle.
            string strFastInfoLegendIconAlt = CommonHelper.GetResourceString("Menu_CS_RenderFastInfoLegendIcon_FastInfoLegendIconAlt", "快速信息菜单");
            if (CommonHelper.GetOption("FastInfoCustomizedTitle").Trim().Length > 0)
                strFastInfoLegendIconAlt = CommonHelper.GetOption("FastInfoCustomizedTitle");

            // Same header layout rules as the other legend-based panels, using FastInfo classes
            // and icons.
            if (CommonHelper.GetOption("SideBarColumnStyle").Trim() == "2")
            {
                if (CommonHelper.GetOption("SideBarColumnLegendIconOption").Trim() == "2")
                {
                    sbRenderFastInfoLegendIcon.AppendFormat("<table {0} style='margin-bottom:1px;'>", "width='100%' border='0' cellspacing='0' cellpadding='0'");
                    sbRenderFastInfoLegendIcon.AppendFormat("<tr><td class='FastInfoLegendIcon'><b>{0}</b></td></tr>", strFastInfoLegendIconAlt);
                    sbRenderFastInfoLegendIcon.Append("<tr><td class='FastInfoBar'></td></tr>");
                    sbRenderFastInfoLegendIcon.Append("</table>\n");
                }//messages option 
                else
                {
                    sbRenderFastInfoLegendIcon.AppendFormat("<table {0} style='margin-bottom:1px;'>", "width='100%' border='0' cellspacing='0' cellpadding='0'");
                    sbRenderFastInfoLegendIcon.AppendFormat("<tr><td class='FastInfoLegendIcon'><img src='{0}{1}' alt='{2}' title='{2}' /></td></tr>", CommonHelper.HtmlEscape(mClientImagesLogicalPath), CommonHelper.HtmlEscape(CommonHelper.SystemElementFastInfoLegendIconLwNaming()), CommonHelper.HtmlEscape(strFastInfoLegendIconAlt));
                    sbRenderFastInfoLegendIcon.Append("<tr><td class='FastInfoBar'></td></tr>");
                    sbRenderFastInfoLegendIcon.Append("</table>\n");
                }//image option
            }//有标题栏的占位符
            else if (CommonHelper.GetOption("SideBarColumnStyle").Trim() == "3")
            {
                if (CommonHelper.GetOption("SideBarColumnLegendIconOption").Trim() == "2")
                {
                    sbRenderFastInfoLegendIcon.AppendFormat("<table {0} style='margin-bottom:1px;'>", "width='100%' border='0' cellspacing='0' cellpadding='0'");
                    sbRenderFastInfoLegendIcon.AppendFormat("<tr><td class='FastInfoLegendIcon'><b>{0}</b></td></tr>", strFastInfoLegendIconAlt);
                    sbRenderFastInfoLegendIcon.Append("</table>\n");
                }//messages option 
                else
                {
                    sbRenderFastInfoLegendIcon.AppendFormat("<table {0} style='margin-bottom:1px;'>", "width='100%' border='0' cellspacing='0' cellpadding='0'");
                    sbRenderFastInfoLegendIcon.AppendFormat("<tr><td class='FastInfoLegendIcon'><img src='{0}{1}' alt='{2}' title='{2}' /></td></tr>", CommonHelper.HtmlEscape(mClientImagesLogicalPath), CommonHelper.HtmlEscape(CommonHelper.SystemElementFastInfoLegendIconLwNaming()), CommonHelper.HtmlEscape(strFastInfoLegendIconAlt));
                    sbRenderFastInfoLegendIcon.Append("</table>\n");
                }//image option
            }//无标题栏的占位符
            else
            {
                // Fallback style: a one-line header table using the non-Lw icon name.
                if (CommonHelper.GetOption("SideBarColumnLegendIconOption").Trim() == "2")
                {
                    sbRenderFastInfoLegendIcon.AppendFormat("<table {0} style='margin-bottom:1px;'><tr><td class='FastInfoLegendIcon'><b>{1}</b></td></tr></table>\n", "width='100%' border='0' cellspacing='0' cellpadding='0'", strFastInfoLegendIconAlt);
                }//messages option 
                else
                {
                    sbRenderFastInfoLegendIcon.AppendFormat("<table {0} style='margin-bottom:1px;'><tr><td class='FastInfoLegendIcon'><img src='{1}{2}' alt='{3}' title='{3}' /></td></tr></table>\n", "width='100%' border='0' cellspacing='0' cellpadding='0'", CommonHelper.HtmlEscape(mClientImagesLogicalPath), CommonHelper.HtmlEscape(CommonHelper.SystemElementFastInfoLegendIconNaming()), CommonHelper.HtmlEscape(strFastInfoLegendIconAlt));
                }//image option
            }//无凸起按钮线的占位符

            // The body lists the product version, current user, online count and licence state,
            // one per line.
            StringBuilder sb = new StringBuilder("");

            sb.AppendFormat("<table {0}><tr><td class='FastInfoPanel'>\n", "width='100%' border='0' cellspacing='0' cellpadding='0'");
                        
            // A non-blank user name is HTML-escaped for display. A blank one shows a localized
            // "not logged in" text instead.
            String strHtml = "";
            if (UserName.Trim().Length > 0)
                strHtml = CommonHelper.HtmlEscape(UserName);
            else
                strHtml = CommonHelper.GetResourceString("Menu_CS_RenderFastInfo_LoginUserNone", "尚未登录");

            // The format string passes through CommonHelper.OEM before formatting, and {0}
            // receives the executing assembly's version via Version.ToString.
            sb.AppendFormat(CommonHelper.OEM("<span>RALRERIA CMS {0}</span>\n"), System.Reflection.Assembly.GetExecutingAssembly().GetName().Version); //OEM
            sb.Append("<br/>\n");
            // Each status line pairs a localized caption with a value, separated by " - ".
            sb.AppendFormat("<span>{0} - {1}</span>\n", CommonHelper.GetResourceString("Menu_CS_RenderFastInfo_LoginUserCaption", "当前登录用户"), strHtml);
            sb.Append("<br/>\n");
            // The online count is read from GlobalObject at render time, so it reflects the moment
            // the panel is built.
            sb.AppendFormat("<span>{0} - {1}</span>\n", CommonHelper.GetResourceString("Menu_CS_RenderFastInfo_OnlineUserCountCaption", "总在线人数"), GlobalObject.OnlineUserCount);
            sb.Append("<br/>\n");
            // Licensed and LicenseType are formatted with their default string forms, and the type
            // is shown in parentheses after a non-breaking space.
            sb.AppendFormat("<span>{0} - {1}&nbsp;({2})</span>\n", CommonHelper.GetResourceString("Menu_CS_RenderFastInfo_LicenseCaption", "站点许可"), CommonHelper.Licensed, CommonHelper.LicenseType);
            
            sb.Append("</td></tr></table>\n");

            string strRenderFastInfoLegendIcon = sbRenderFastInfoLegendIcon.ToString();
            string strReturn = sb.ToString();

            // Combination rule as in the other panels, using the FastInfoCustomizedContainer
            // setting.
            if (strReturn.Trim().Length > 0)
            {
                if (CommonHelper.SideBarCustomizedContainerX("FastInfoCustomizedContainer").Trim().Length == 0)
                {                                        
                    sbWhole.Append(strRenderFastInfoLegendIcon);
                    sbWhole.Append(strReturn);
                }
                else
                {
                    // With a template, the caption and the status body fill the title and content
                    // markers.
                    sbWhole.Append(ResolveSideBarCustomizedContainerReference(CommonHelper.SideBarCustomizedContainerX("FastInfoCustomizedContainer"), strFastInfoLegendIconAlt, strReturn));
                }
            }//strReturn

            // Returns the composed status panel or an empty string.
            return sbWhole.ToString();
        }//RenderFastInfo

        /// <summary>
        /// 渲染快速内容
        /// </summary>
        /// <returns></returns>
        public string RenderFastContent()
        {
            // Final result for the free-content panel.
            StringBuilder sbWhole = new StringBuilder("");

            // This header has no resource default and no icon option: the caption is the
            // FastContentTitle option, always shown as bold text.
            StringBuilder sbRenderFastContentTitle = new StringBuilder("");
            // Style "2" adds a FastContentBar row, style "3" omits it, and any other value uses a
            // one-line table.
            if (CommonHelper.GetOption("SideBarColumnStyle").Trim() == "2")
            {
                sbRenderFastContentTitle.AppendFormat("<table {0} style='margin-bottom:1px;'>", "width='100%' border='0' cellspacing='0' cellpadding='0'");
                // The title option is inserted as stored, without HtmlEscape.
                sbRenderFastContentTitle.AppendFormat("<tr><td class='FastContentTitle'><b>{0}</b></td></tr>", CommonHelper.GetOption("FastContentTitle"));
                sbRenderFastContentTitle.Append("<tr><td class='FastContentBar'></td></tr>");
                sbRenderFastContentTitle.Append("</table>\n");
            }//有标题栏的占位符
            else if (CommonHelper.GetOption("SideBarColumnStyle").Trim() == "3")
            {
                sbRenderFastContentTitle.AppendFormat("<table {0} style='margin-bottom:1px;'>", "width='100%' border='0' cellspacing='0' cellpadding='0'");
                sbRenderFastContentTitle.AppendFormat("<tr><td class='FastContentTitle'><b>{0}</b></td></tr>", CommonHelper.GetOption("FastContentTitle"));
                sbRenderFastContentTitle.Append("</table>\n");
            }//无标题栏的占位符
            else
            {                
                // Fallback style: title row only, in a single format call.
                sbRenderFastContentTitle.AppendFormat("<table {0} style='margin-bottom:1px;'><tr><td class='FastContentTitle'><b>{1}</b></td></tr></table>\n", "width='100%' border='0' cellspacing='0' cellpadding='0'", CommonHelper.GetOption("FastContentTitle"));
            }//无凸起按钮线的占位符

            StringBuilder sb = new StringBuilder("");

            sb.AppendFormat("<table {0}><tr><td class='FastContentPanel'>\n", "width='100%' border='0' cellspacing='0' cellpadding='0'");
            // The FastContent option is inserted verbatim, so whatever HTML it holds renders
            // inside the panel.
            sb.Append(CommonHelper.GetOption("FastContent"));
            sb.Append("</td></tr></table>\n");

            string strRenderFastContentTitle = sbRenderFastContentTitle.ToString();
            string strReturn = sb.ToString();

            // Combination rule as in the other panels, using the FastContentCustomizedContainer
            // setting.
            if (strReturn.Trim().Length > 0)
            {
                if (CommonHelper.SideBarCustomizedContainerX("FastContentCustomizedContainer").Trim().Length == 0)
                {
                    sbWhole.Append(strRenderFastContentTitle);
                    sbWhole.Append(strReturn);
                }
                else
                {
                    // The template title is the raw FastContentTitle option, because this panel
                    // has no separate caption variable.
                    sbWhole.Append(ResolveSideBarCustomizedContainerReference(CommonHelper.SideBarCustomizedContainerX("FastContentCustomizedContainer"), CommonHelper.GetOption("FastContentTitle"), strReturn));
                }

            }//strReturn

            // Returns the composed content panel or an empty string.
            return sbWhole.ToString();
        }//RenderFastContent

        /// <summary>
        /// 渲染快速搜索
        /// </summary>
        /// <returns></returns>
        public string RenderFastSearch()
        {
            // Final result for the search panel, which has no header of its own.
            StringBuilder sbWhole = new StringBuilder("");            

            StringBuilder sb = new StringBuilder("");

            // Opens the FastSearchPanel cell around the search form.
            sb.AppendFormat("<table {0}><tr><td class='FastSearchPanel'>\n", "width='100%' border='0' cellspacing='0' cellpadding='0'");            
            // The form comes from KnowledgeUI, given the user name, base URL, current page, images
            // path and the Knowledge directory.
            KnowledgeUI knowledgeUI = new KnowledgeUI(UserName, BaseUrl, ThisContextPage, mClientImagesLogicalPath, KnowledgeDirectoryEnum.Knowledge);
            // Query mode asks KnowledgeUI for its search form markup, which becomes the body.
            sb.Append(knowledgeUI.Render(PageModeEnum.Query));
            sb.Append("</td></tr></table>\n");

            // The search panel has no legend, so the default layout emits the body alone.
            String strRenderFastSearchLegendIcon = "";

            String strReturn = sb.ToString();

            if (strReturn.Trim().Length > 0)
            {
                // A blank FastSearchCustomizedContainer selects the default layout.
                if (CommonHelper.SideBarCustomizedContainerX("FastSearchCustomizedContainer").Trim().Length == 0)
                {                    
                    sbWhole.Append(strRenderFastSearchLegendIcon);
                    sbWhole.Append(strReturn);
                }
                else
                {
                    // With a template, the title marker is replaced by an empty string, because
                    // this panel has no caption.
                    sbWhole.Append(ResolveSideBarCustomizedContainerReference(CommonHelper.SideBarCustomizedContainerX("FastSearchCustomizedContainer"), "", strReturn));
                }

            }//strReturn

            // Returns the search panel or an empty string.
            return sbWhole.ToString();
        }//RenderFastSearch

        #endregion

        #region 私有成员方法

        /// <summary>
        /// 解析自定义侧边栏容器模板中的引用源符号
        /// </summary>
        /// <param name="pCustomizedContainerCode">自定义侧边栏容器HTML代码</param>
        /// <param name="pTitle">引用源“标题”</param>
        /// <param name="pContent">引用源“内容”</param>
        /// <returns></returns>
        private String ResolveSideBarCustomizedContainerReference(String pCustomizedContainerCode, String pTitle,String pContent)
        {
            // Starts from the template, so the unchanged template is returned if replacement
            // fails.
            String strReturn = pCustomizedContainerCode;
            try
            {
                // Replaces every "[%Title%]" marker, matched case-insensitively so "[%title%]"
                // also matches. Because Regex.Replace treats "$" sequences in the replacement as
                // substitutions, a title containing "$0" would insert the matched marker text.
                strReturn = Regex.Replace(strReturn, @"\[\%Title\%\]", pTitle, RegexOptions.IgnoreCase);
                // Content is substituted after the title, so a "[%Content%]" marker that appears
                // inside the title text is also replaced, whereas a "[%Title%]" inside the content
                // stays as written.
                strReturn = Regex.Replace(strReturn, @"\[\%Content\%\]", pContent, RegexOptions.IgnoreCase);
            }
            catch
            {
                // On any exception, such as a null title or content, the original template is
                // returned with its markers still in place.
                strReturn = pCustomizedContainerCode;
            }
            // Returns the filled template, or the untouched template if replacement failed.
            return strReturn;
        }//ResolveSideBarCustomizedContainerReference
        #endregion
          
   }//Menu
}//PortalComponent.UI.Menu
