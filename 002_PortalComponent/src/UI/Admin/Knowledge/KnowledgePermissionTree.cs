/*
 * Builds, as one HTML string, a permission tree panel: an anchor, a container div, and inline
 * script that starts the jQuery file tree plugin against RetrieveKnowledgePermissionTree.aspx.
 * Render hands off to KnowledgePermissionTreeRender, which wraps the container in a titled frame
 * with an icon legend footer unless Dialogue is true. It reads the "CurrentTreeNode" cookie to
 * find the level and numeric ID of the last selected node. It then emits window.TreeNodesOnTheWay,
 * the chain of node paths from the root down to that node. For the PageDirectory and Knowledge
 * levels the parent items come from this.Menu, so Menu must be assigned before Render in those
 * cases.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Data.SqlTypes;
using ICSharpCode.SharpZipLib.Zip;

using PortalComponent;
using PortalComponent.UI;
using PortalComponent.UI.PortalDataPresentation;
using PortalComponent.UI.Menu;

namespace PortalComponent.UI.Admin.Knowledge
{    
    public class KnowledgePermissionTree : PortalComponentBase
    { 
        private string mClientImagesLogicalPath = "";
        public string ClientImagesLogicalPath
        {
           get { return mClientImagesLogicalPath; }
           set { mClientImagesLogicalPath = value; }
        }

        /// <summary>
        /// When true, the title frame, wrapping table and legend footer are left out, leaving only
        /// the anchor, tree container and scripts.
        /// </summary>
        private bool mDialogue = false;
        public bool Dialogue
        {
            get { return mDialogue; }
            set { mDialogue = value; }
        }

        private string mHeight = "100%";
        public string Height
        {
            get { return mHeight; }
            set { mHeight = value; }
        }

        /// <summary>
        /// Menu hierarchy (MainMenus, then SubMenus, then PageMenus), searched to rebuild the
        /// parent chain of a saved node; it is null unless the caller assigns it.
        /// </summary>
        public Menu.Menu Menu = null;

        public KnowledgePermissionTree()
        {
            
        }


        /// <summary>
        /// UserName, BaseUrl and ThisContextPage are inherited members of PortalComponentBase;
        /// BaseUrl prefixes every script, style, image and data URL emitted later.
        /// </summary>
        public KnowledgePermissionTree(string pUserName, string pBaseUrl, string pThisContextPage, string pClientImagesLogicalPath)
        {
            this.UserName = pUserName;
            this.BaseUrl = pBaseUrl;
            this.ThisContextPage = pThisContextPage;

            this.mClientImagesLogicalPath = pClientImagesLogicalPath;
        }

        /// <summary>
        /// Chains to the four-argument constructor first, then sets the dialogue flag and height.
        /// </summary>
        public KnowledgePermissionTree(string pUserName, string pBaseUrl, string pThisContextPage, string pClientImagesLogicalPath, bool pDialogue, string pHeight)
            : this(pUserName, pBaseUrl, pThisContextPage, pClientImagesLogicalPath)
        {
            this.mDialogue = pDialogue;
            this.mHeight = pHeight;
        }

        
        public string Render()
        {
            StringBuilder bufferRender = new StringBuilder("");
            bufferRender.Append(KnowledgePermissionTreeRender());

            return bufferRender.ToString();
        }
        
        //// 渲染权限树
        private string KnowledgePermissionTreeRender()
        {
            string bufferRender = "";
            try
            {
                StringBuilder bufferTitle = new StringBuilder("");

                //// 锚点
                bufferTitle.Append("<a name='UiBookmark' id='UiBookmark'></a>");

                // The menu name derived from the context page is attached to the tree's data URL
                // below, so node requests carry the same menu context.
                string ActivePageMenuName = CommonHelper.GetActivePageMenuNameFromThisContextPage(this.ThisContextPage);
                
                //// 轮廓区
                bufferTitle.Append("\n\n");
                // The frame is opened here and closed in the second !mDialogue block, so both
                // conditions must stay in step to keep the table balanced.
                if (!mDialogue)
                {
                    PortalRoundCornerGrid frameTitle = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridHeader
                        , CommonHelper.GetResourceString("KnowledgeTree_CS_RenderKnowledgePermissionTree_Title", "权限地图")
                    );
                    bufferTitle.Append(frameTitle.Render());
                    bufferTitle.AppendFormat("<table {0}>\n", "width='100%' border='0' cellspacing='0' cellpadding='4'");
                    bufferTitle.Append("<tr><td class='GridNormal' style='padding:5px;border-top:0px;'>\n");
                }
                // The id 'jQueryFileTree' is the selector the emitted script uses to attach the
                // tree, so it must match the script exactly.
                bufferTitle.Append("<div class='jqueryFileTree'id='jQueryFileTree'></div>\n\n");
                if (!mDialogue)
                {
                    bufferTitle.Append("</td></tr>\n");
                    bufferTitle.Append("</table>\n\n");

                    // {0} is BaseUrl, used as the prefix of four legend icon paths; {1} to {4} are
                    // localized labels, and the second argument of each GetResourceString call is
                    // its fallback text.
                    string description = String.Format("<div style='background:url({0}JavaScript/jQueryFileTree/images/author.gif) left center no-repeat;padding-left:24px;' />{1}</div><div style='background:url({0}JavaScript/jQueryFileTree/images/editor.gif) left center no-repeat;padding-left:24px;' />{2}</div><div style='background:url({0}JavaScript/jQueryFileTree/images/dedicated_to.gif) left center no-repeat;padding-left:24px;' />{3}</div><div style='background:url({0}JavaScript/jQueryFileTree/images/comments_permission.gif) left center no-repeat;padding-left:24px;' />{4}</div>"
                        , BaseUrl
                        , CommonHelper.GetResourceString("KnowledgeTree_CS_RenderKnowledgePermissionTree_DescriptionAuthor", "发布者")
                        , CommonHelper.GetResourceString("KnowledgeTree_CS_RenderKnowledgePermissionTree_DescriptionEditor", "编辑权限")
                        , CommonHelper.GetResourceString("KnowledgeTree_CS_RenderKnowledgePermissionTree_DescriptionDedicatedTo", "访问权限")
                        , CommonHelper.GetResourceString("KnowledgeTree_CS_RenderKnowledgePermissionTree_DescriptionCommentsPermission", "评论权限")
                    );
                    PortalRoundCornerGrid frameFooter = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridFooter
                        , description
                    );
                    bufferTitle.Append(frameFooter.Render());
                }

                //// Action
                string tempScriptUrl = CommonHelper.AttachMenuContext2Url(String.Format("{0}Admin/Knowledge/RetrieveKnowledgePermissionTree.aspx", BaseUrl), ActivePageMenuName);
                string UrlOnTheWay = String.Format("{0}", tempScriptUrl);

                string tempCurrentTreeNode = "";
                try
                {
                    // When the cookie is absent, Cookies["CurrentTreeNode"] is null and .Value
                    // throws; the empty catch swallows this and leaves an empty string.
                    tempCurrentTreeNode 
                        = CommonHelper.Unescape(HttpContext.Current.Request.Cookies["CurrentTreeNode"].Value);
                }
                catch { }

                KnowledgeDirectoryEnum tempKnowledgeDirectory = KnowledgeDirectoryEnum.MainDirectory;
                int tempRelationtiveID = 0;
                try
                {
                    // Takes the leftmost of the four level names found in the cookie text and
                    // parses it case-insensitively. With no match the value is empty, Enum.Parse
                    // throws, and the catch falls back to MainDirectory.
                    tempKnowledgeDirectory = (KnowledgeDirectoryEnum)Enum.Parse(typeof(KnowledgeDirectoryEnum)
                            , Regex.Match(tempCurrentTreeNode, "MainDirectory|SubDirectory|PageDirectory|Knowledge", RegexOptions.IgnoreCase).Value
                            , true
                    );
                }
                catch 
                {
                    tempKnowledgeDirectory = KnowledgeDirectoryEnum.MainDirectory;
                }

                // The lookbehind requires a level name and a colon right before the digits, e.g.
                // "PageDirectory:37" gives 37. The trailing lookahead is quantified with *, so it
                // may occur zero times and does not restrict the match. ReplaceNullInt is given 0
                // as its fallback.
                tempRelationtiveID = CommonHelper.ReplaceNullInt(
                    Regex.Match(tempCurrentTreeNode, @"(?<=(?:MainDirectory|SubDirectory|PageDirectory|Knowledge)\:)\d+(?=\<\%p\d+\%\>)*", RegexOptions.IgnoreCase).Value
                    , 0
                );

                //// (A) 不保存状态(或者没有保存状态时)，或者保存的状态是 "MainDirectory:0/" == root == ROOT == 字符串 "MainDirectory:0/"
                string DefaultTheCurrentTreeNode = String.Format("['{0}:0/']", KnowledgeDirectoryEnum.MainDirectory.ToString());

                // The array is written verbatim as a JavaScript literal; the MainDirectory case
                // keeps the root-only chain, which is also the result for any level whose ID is
                // not found in Menu.
                if (tempKnowledgeDirectory == KnowledgeDirectoryEnum.MainDirectory)
                {
                    DefaultTheCurrentTreeNode = String.Format("['{0}:0/']", KnowledgeDirectoryEnum.MainDirectory.ToString());
                }
                else if (tempKnowledgeDirectory == KnowledgeDirectoryEnum.SubDirectory)
                {
                    //// (B) "SubDirectory:" + m.Item + "/"
                    DefaultTheCurrentTreeNode = String.Format("['{0}:0/','{1}:{2}/']"
                        , KnowledgeDirectoryEnum.MainDirectory.ToString()
                        , KnowledgeDirectoryEnum.SubDirectory.ToString(), tempRelationtiveID
                    );
                }
                else if (tempKnowledgeDirectory == KnowledgeDirectoryEnum.PageDirectory)
                {
                    // At this level the ID is a SubMenu item, so the owning MainMenu's Item fills
                    // the SubDirectory step. For example, sub menu 37 under main menu 4 gives
                    // ['MainDirectory:0/','SubDirectory:4/','PageDirectory:37/'].
                    bool IsFoundTheMatch = false;
                    foreach (MainMenu m in this.Menu.MainMenus)
                    {
                        foreach (SubMenu s in m.SubMenus)
                        {
                            if (s.Item == tempRelationtiveID)
                            {
                                //// "MainDirectory:" + "0" + "/" + "SubDirectory:" + m.Item + "/" + "PageDirectory:" + s.Item + "/"
                                DefaultTheCurrentTreeNode = String.Format("['{0}:0/','{1}:{2}/','{3}:{4}/']"
                                    , KnowledgeDirectoryEnum.MainDirectory.ToString()
                                    , KnowledgeDirectoryEnum.SubDirectory.ToString(), m.Item
                                    , KnowledgeDirectoryEnum.PageDirectory.ToString(), s.Item
                                );
                                // The flag lets the outer loop stop too, so the first sub menu
                                // with a matching Item wins if duplicates exist.
                                IsFoundTheMatch = true;
                                break;
                            }
                        }
                        if (IsFoundTheMatch)
                        {
                            break;
                        }
                    }
                }
                else
                {
                    // Covers the Knowledge level: the ID is matched against PageMenu items three
                    // levels deep, and the resulting array has four steps, one for each ancestor
                    // plus the page itself.
                    bool IsFoundTheMatch = false;
                    foreach (MainMenu m in this.Menu.MainMenus)
                    {
                        foreach (SubMenu s in m.SubMenus)
                        {
                            foreach (PageMenu p in s.PageMenus)
                            {
                                if (p.Item == tempRelationtiveID)
                                {
                                    //// "MainDirectory:" + "0" + "/" + "SubDirectory:" + m.Item + "/" + "PageDirectory:" + s.Item + "/" + "Knowledge:" + p.Item + "/"
                                    DefaultTheCurrentTreeNode = String.Format("['{0}:0/','{1}:{2}/','{3}:{4}/','{5}:{6}/']"
                                        , KnowledgeDirectoryEnum.MainDirectory.ToString()
                                        , KnowledgeDirectoryEnum.SubDirectory.ToString(), m.Item
                                        , KnowledgeDirectoryEnum.PageDirectory.ToString(), s.Item
                                        , KnowledgeDirectoryEnum.Knowledge.ToString(), p.Item
                                    );
                                    IsFoundTheMatch = true;
                                    break;
                                }
                            }
                            if (IsFoundTheMatch)
                            {
                                break;
                            }
                        }
                        // Each of the three loops checks the flag, so the search ends at the first
                        // matching page menu.
                        if (IsFoundTheMatch)
                        {
                            break;
                        }
                    }
                }

                //// 组织完成，最终结果
                bufferTitle.Append("\n\n");

                // jQuery is written before the plugin script because the plugin extends $ and must
                // find it already loaded.
                bufferTitle.AppendFormat("<script type='text/javascript' src='{0}JavaScript/jQuery.js'></script> \n", BaseUrl);
                bufferTitle.AppendFormat("<script type='text/javascript' src='{0}JavaScript/jQueryFileTree/jQueryFileTree.js'></script> \n", BaseUrl);
                bufferTitle.AppendFormat("<link rel='stylesheet' href='{0}JavaScript/jQueryFileTree/jQueryFileTree.css' media='screen' /> \n", BaseUrl);
                bufferTitle.Append("\n\n");

                bufferTitle.Append("<script type='text/javascript'> \n");
                bufferTitle.Append("<!-- <![CDATA[ \n");
                // The chain is assigned to a global before the tree is initialised, so it already
                // exists when the ready handler runs.
                bufferTitle.AppendFormat("window.TreeNodesOnTheWay={0}; \n", DefaultTheCurrentTreeNode);
                bufferTitle.Append("$(document).ready( function() { \n");
                bufferTitle.Append( "$('#jQueryFileTree').fileTree({ \n");
                // The root path equals the first element of every TreeNodesOnTheWay array built
                // above, so the chain starts at the tree's own root.
                bufferTitle.AppendFormat("root: '{0}:0/', \n", KnowledgeDirectoryEnum.MainDirectory.ToString());
                // The plugin requests child nodes from this URL, which carries the active menu
                // context added by AttachMenuContext2Url.
                bufferTitle.AppendFormat("script: '{0}', \n", UrlOnTheWay);
                bufferTitle.Append("expandSpeed: 10, \n");
                bufferTitle.Append("collapseSpeed: 10, \n");
                // With multiFolder false, opening a folder collapses its open siblings, so only
                // one branch is expanded at a time.
                bufferTitle.Append("multiFolder: false \n");
                bufferTitle.Append("}, function(file) { \n");
                // The escaped file value of the clicked leaf becomes the src of the element with
                // id iFrameLightbox, then LightboxOn(true) is called; both are looked up by name
                // on the hosting page.
                bufferTitle.AppendFormat("var PreviewKnowledgeUrl=escape(file); \n"
                ); 
                bufferTitle.Append("$('#iFrameLightbox').attr('src',PreviewKnowledgeUrl); \n");
                bufferTitle.Append("LightboxOn(true); \n");
                bufferTitle.Append("}); \n");
                bufferTitle.Append("}); \n");
                bufferTitle.Append("// ]]> --> \n");
                bufferTitle.Append("</script> \n\n");

                //// output
                bufferRender = bufferTitle.ToString();
            }
            catch (Exception e)
            {
                // Any failure, including a null Menu on the PageDirectory or Knowledge paths,
                // clears the result and is rethrown to the caller of Render.
                bufferRender = "";
                throw e;
            }
            return bufferRender;
        }

    }
}
