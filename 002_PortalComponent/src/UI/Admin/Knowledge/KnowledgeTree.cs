/*
 * Builds the admin knowledge tree panel as one HTML string. The panel holds an optional link for
 * adding a main directory, an optional framed header and footer, an empty div that jQuery File
 * Tree fills in the browser, and the scripts that drive it. Render passes straight to
 * RenderKnowledgeTree, which reads the active menu name from ThisContextPage, the CurrentTreeNode
 * cookie and the Menu hierarchy to rebuild the path of nodes leading to the last node. Menu must
 * be assigned before rendering when EditTool is true or when the cookie names a page directory or
 * knowledge node, because those branches read it.
 */
namespace PortalComponent.UI.Admin.Knowledge {
    using System;
    using System.Web;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using System.Web.UI.HtmlControls;


    using System.Text;
    using System.Text.RegularExpressions;

    using PortalComponent.UI.PortalDataPresentation;

    public class KnowledgeTree : PortalComponentBase {
        #region "Property"
        private string mClientImagesLogicalPath = "";
        public string ClientImagesLogicalPath {
            get { return this.mClientImagesLogicalPath; }
            set { this.mClientImagesLogicalPath = value; }
        }

        /// <summary>
        /// When true, the framed header and footer are replaced by a hidden return field, a TinyMCE
        /// popup callback and OK/Cancel buttons.
        /// </summary>
        private bool mDialogue = false;
        public bool Dialogue {
            get { return this.mDialogue; }
            set { this.mDialogue = value; }
        }

        /// <summary>
        /// Shows the new-main-directory link, which also requires the admin or chief editor flag.
        /// Its value is also passed to the tree data page as the EditTool query parameter.
        /// </summary>
        private bool mEditTool = true;
        public bool EditTool {
            get { return this.mEditTool; }
            set { this.mEditTool = value; }
        }

        /// <summary>
        /// Forwarded by its enum name as the KnowledgeTreeScenario query parameter of the tree data
        /// URL.
        /// </summary>
        private KnowledgeTreeScenarioEnum mKnowledgeTreeScenario = KnowledgeTreeScenarioEnum.Show;
        public KnowledgeTreeScenarioEnum KnowledgeTreeScenario {
            get { return this.mKnowledgeTreeScenario; }
            set { this.mKnowledgeTreeScenario = value; }
        }

        private string mHeight = "100%";
        public string Height {
            get { return this.mHeight; }
            set { this.mHeight = value; }
        }

        /// <summary>
        /// Supplies the UserAdmin and UserChiefEditor flags and the MainMenus, SubMenus and
        /// PageMenus nesting used to rebuild the open path. It starts as null.
        /// </summary>
        public PortalComponent.UI.Menu.Menu Menu = null;
        #endregion "Property"

        #region "Initialization"
        public KnowledgeTree() : base() { }

        /// <summary>
        /// Sets the base context through the parameterless constructor, then stores the images
        /// path.
        /// </summary>
        public KnowledgeTree(String pUserName, string pBaseUrl, string pThisContextPage, string pClientImagesLogicalPath)
            : this() {
            this.UserName = pUserName;
            this.BaseUrl = pBaseUrl;
            this.ThisContextPage = pThisContextPage;
            this.mClientImagesLogicalPath = pClientImagesLogicalPath;
        }

        /// <summary>
        /// Chains to the four-argument constructor, then overrides the display options that
        /// otherwise keep their field defaults.
        /// </summary>
        public KnowledgeTree(String pUserName, string pBaseUrl, string pThisContextPage, string pClientImagesLogicalPath, bool pDialogue, bool pEditTool, KnowledgeTreeScenarioEnum pKnowledgeTreeScenario, string pHeight)
            : this(pUserName, pBaseUrl, pThisContextPage, pClientImagesLogicalPath) {
            this.mDialogue = pDialogue;
            this.mEditTool = pEditTool;
            this.mKnowledgeTreeScenario = pKnowledgeTreeScenario;
            this.mHeight = pHeight;
        }
        #endregion "Initialization"

        #region "Method"
        public String Render() {
            StringBuilder lStringBuilder = new StringBuilder("");
            lStringBuilder.Append(this.RenderKnowledgeTree());
            return lStringBuilder.ToString();
        }

        /// <summary>
        /// Appends each section to one StringBuilder in page order. The path-restoring region only
        /// computes a value, which is emitted later inside the tree script.
        /// </summary>
        private String RenderKnowledgeTree() {
            string lStrHtml = "";
            try {
                StringBuilder lStringBuilder = new StringBuilder("");

                // Target of the '#UiBookmark' fragment on the add link, so the page scrolls back
                // here.
                lStringBuilder.Append("<a name='UiBookmark' id='UiBookmark'></a>");

                string lStrActivePageMenuName = CommonHelper.GetActivePageMenuNameFromThisContextPage(this.ThisContextPage);

                #region "主目录[Start]"
                if (this.mEditTool) {
                    if (this.Menu.UserAdmin == 1 || this.Menu.UserChiefEditor == 1) {
                        // For example, the result is the AddKnowledge.aspx URL carrying menu
                        // context and UI page mode, followed by
                        // '&KnowledgeDirectory=MainDirectory&Parent=0#UiBookmark'. Parent is 0,
                        // the same index the tree root uses.
                        string href = string.Format(@"{0}&KnowledgeDirectory={1}&Parent={2}#UiBookmark", CommonHelper.AttachMenuContextPageMode2Url("AddKnowledge.aspx", lStrActivePageMenuName, PageModeEnum.UI), HttpContext.Current.Server.UrlEncode(((KnowledgeDirectoryEnum)KnowledgeDirectoryEnum.MainDirectory).ToString()), 0);
                        // The href contains '&' and sits inside a single-quoted attribute, so it
                        // is HTML-escaped before insertion.
                        string lStrInnerHTML = string.Format("<a class='GridNormal' href='{0}'>{1}</a>", CommonHelper.HtmlEscape(href), CommonHelper.GetResourceString("KnowledgeTree_CS_RenderKnowledgeTree_Header", "新主目录"));

                        PortalRoundCornerGrid lPortalRoundCornerGrid = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.Grid, lStrInnerHTML);

                        lStringBuilder.Append(lPortalRoundCornerGrid.Render());

                        lStringBuilder.Append("<br/>\n");
                    }
                }
                #endregion "主目录[End]"

                lStringBuilder.Append("\n\n");

                #region "标题[Start]"
                // Opens a table that the matching non-dialogue branch below closes; the two blocks
                // must change together or the markup is left unbalanced.
                if (!this.mDialogue) {
                    PortalRoundCornerGrid lPortalRoundCornerGrid = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridHeader, CommonHelper.GetResourceString("KnowledgeTree_CS_RenderKnowledgeTree_Title", "内容树"));
                    lStringBuilder.Append(lPortalRoundCornerGrid.Render());


                    lStringBuilder.AppendFormat("<table {0}>\n", "width='100%' border='0' cellspacing='0' cellpadding='4'");

                    lStringBuilder.Append("<tr><td class='GridNormal' style='padding:5px;border-top:0px;'>\n");
                }
                #endregion "标题[End]"

                #region "具体内容[Start]"
                // This id must match the '#jQueryFileTree' selector used when the tree is created
                // at document ready.
                lStringBuilder.Append("<div class='jqueryFileTree'id='jQueryFileTree'></div>\n\n");
                #endregion "具体内容[End]"

                #region "描述[Start]"
                if (!this.mDialogue) {
                    lStringBuilder.Append("</td></tr>\n");

                    lStringBuilder.Append("</table>\n\n");

                    PortalRoundCornerGrid lPortalRoundCornerGrid = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridFooter, CommonHelper.GetResourceString("KnowledgeTree_CS_RenderKnowledgeTree_Description", "内容树描述"));
                    lStringBuilder.Append(lPortalRoundCornerGrid.Render());
                }
                else {
                    // The callback below copies this field's value into the opener's input field,
                    // which is named by TinyMCE's 'input' window argument.
                    lStringBuilder.Append("<input type='hidden' id='hiddenReturnValue' name='hiddenReturnValue' value='' />");

                    lStringBuilder.Append("<script type=\"text/javascript\"> \n");
                    lStringBuilder.Append("<!-- <![CDATA[ \n");

                    lStringBuilder.Append("var FileBrowserDialogue= \n");
                    lStringBuilder.Append("{ \n");
                    lStringBuilder.Append("init:function(){},");
                    lStringBuilder.Append("FileBrowserCallBackSubmit:function() \n");
                    lStringBuilder.Append("{ \n");
                    lStringBuilder.Append("var win = tinyMCEPopup.getWindowArg(\"window\"); \n");
                    lStringBuilder.Append("win.document.getElementById(tinyMCEPopup.getWindowArg(\"input\")).value = document.getElementById(\"hiddenReturnValue\").value; \n");
                    // If a checkLightboxMode checkbox exists and is checked, the copied value is
                    // wrapped in a javascript: URL. That URL loads the value into iFrameLightbox
                    // and calls LightboxOn.
                    lStringBuilder.Append("if (document.getElementById(\"checkLightboxMode\")!=null) \n");
                    lStringBuilder.Append("{ \n");
                    lStringBuilder.Append("if (document.getElementById(\"checkLightboxMode\").checked==true) \n");
                    lStringBuilder.Append("{ \n");
                    lStringBuilder.Append("win.document.getElementById(tinyMCEPopup.getWindowArg(\"input\")).value = \"javascript:document.getElementById('iFrameLightbox').src='\" + document.getElementById(\"hiddenReturnValue\").value + \"';LightboxOn(true);\"; \n");
                    lStringBuilder.Append("} \n");
                    lStringBuilder.Append("} \n");
                    lStringBuilder.Append("tinyMCEPopup.close(); \n");
                    lStringBuilder.Append("} \n");
                    lStringBuilder.Append("}; \n");
                    // Registers the empty init function with the popup's init event.
                    lStringBuilder.Append("tinyMCEPopup.onInit.add(FileBrowserDialogue.init, FileBrowserDialogue);");


                    lStringBuilder.Append("// ]]> --> \n");
                    lStringBuilder.Append("</script> \n");

                    lStringBuilder.Append("<br/> \n");

                    lStringBuilder.Append("<input type='button' value='OK' onclick='javascript:FileBrowserDialogue.FileBrowserCallBackSubmit();' style='width:80px;height:25px;float:left;' />");
                    lStringBuilder.Append("<input type='button' value='Cancel' onclick='javascript:tinyMCEPopup.close();' style='width:80px;height:25px;float:right;' />");
                }
                #endregion "描述[End]"


                // Data URL the file tree posts to: BaseUrl plus
                // Admin/Knowledge/RetrieveKnowledgeTree.aspx, with the active menu context
                // attached.
                String lStrJQueryFileTreeScript = CommonHelper.AttachMenuContext2Url(string.Format("{0}Admin/Knowledge/RetrieveKnowledgeTree.aspx", this.BaseUrl), lStrActivePageMenuName);

                #region "拼写lStrJQueryFileTreeScript[Start]"
                // bool.ToString yields 'True' or 'False'. The scenario is sent as its enum member
                // name, for example '&EditTool=True&KnowledgeTreeScenario=Show'.
                lStrJQueryFileTreeScript = string.Format("{0}&EditTool={1}&KnowledgeTreeScenario={2}", lStrJQueryFileTreeScript, this.mEditTool.ToString(), ((KnowledgeTreeScenarioEnum)this.mKnowledgeTreeScenario).ToString());
                #endregion "拼写lStrJQueryFileTreeScript[End]"

                #region "TreeNodesOnTheWay[Start]"
                string lStrTreeNodesOnTheWay = "";

                String lStrCurrentTreeNode = "";

                // A missing cookie makes the indexer return null, so reading Value throws. The
                // empty catch then leaves the node string empty and the default root path applies.
                try {
                    lStrCurrentTreeNode = CommonHelper.Unescape(HttpContext.Current.Request.Cookies["CurrentTreeNode"].Value);
                }
                catch { }


                KnowledgeDirectoryEnum lStrFromType = KnowledgeDirectoryEnum.MainDirectory;
                int lIntFromPointerIndex = 0;


                try {
                    // Takes the first of the four type names found anywhere in the cookie,
                    // ignoring case. An empty match makes Enum.Parse throw, which falls back to
                    // MainDirectory.
                    lStrFromType = (KnowledgeDirectoryEnum)Enum.Parse(typeof(KnowledgeDirectoryEnum), Regex.Match(lStrCurrentTreeNode, "MainDirectory|SubDirectory|PageDirectory|Knowledge", RegexOptions.IgnoreCase).Value, true);
                }
                catch {
                    lStrFromType = KnowledgeDirectoryEnum.MainDirectory;
                }


                // Uses the digits right after 'TypeName:'; for a cookie of 'SubDirectory:12/' this
                // gives 12. With no match, the empty string goes to ReplaceNullInt together with
                // the 0 default.
                lIntFromPointerIndex = CommonHelper.ReplaceNullInt(Regex.Match(lStrCurrentTreeNode, @"(?<=(?:MainDirectory|SubDirectory|PageDirectory|Knowledge)\:)\d+(?=\<\%p\d+\%\>)*", RegexOptions.IgnoreCase).Value, 0);

                // Root-only path. It stays in place whenever the search below finds no matching
                // menu item.
                lStrTreeNodesOnTheWay = string.Format(@"['{0}:0/']", ((KnowledgeDirectoryEnum)KnowledgeDirectoryEnum.MainDirectory).ToString());

                if ((int)lStrFromType == (int)KnowledgeDirectoryEnum.MainDirectory) {
                    lStrTreeNodesOnTheWay = string.Format(@"['{0}:0/']", ((KnowledgeDirectoryEnum)KnowledgeDirectoryEnum.MainDirectory).ToString());
                }

                else if (lStrFromType == KnowledgeDirectoryEnum.SubDirectory) {
                    // For an index of 12 this gives ['MainDirectory:0/','SubDirectory:12/'].
                    lStrTreeNodesOnTheWay = string.Format(@"['{0}:0/','{1}:{2}/']", ((KnowledgeDirectoryEnum)KnowledgeDirectoryEnum.MainDirectory).ToString(), ((KnowledgeDirectoryEnum)KnowledgeDirectoryEnum.SubDirectory).ToString(), lIntFromPointerIndex);
                }

                else if (lStrFromType == KnowledgeDirectoryEnum.PageDirectory || lStrFromType == KnowledgeDirectoryEnum.Knowledge) {
                    // Set on the first match so that every enclosing loop stops and the first
                    // matching item in menu order wins.
                    bool blFlag = false;

                    if (lStrFromType == KnowledgeDirectoryEnum.PageDirectory) {
                        // The index is a SubMenu Item; the path uses its owning MainMenu Item as
                        // the SubDirectory value. For example, SubMenu 12 under MainMenu 3 gives
                        // ['MainDirectory:0/','SubDirectory:3/','PageDirectory:12/'].
                        foreach (PortalComponent.UI.Menu.MainMenu lMainMenu in this.Menu.MainMenus) {
                            foreach (PortalComponent.UI.Menu.SubMenu lSubMenu in lMainMenu.SubMenus) {
                                if (lSubMenu.Item == lIntFromPointerIndex) {
                                    lStrTreeNodesOnTheWay = string.Format(@"['{0}:0/','{1}:{2}/','{3}:{4}/']", ((KnowledgeDirectoryEnum)KnowledgeDirectoryEnum.MainDirectory).ToString(), ((KnowledgeDirectoryEnum)KnowledgeDirectoryEnum.SubDirectory).ToString(), lMainMenu.Item, ((KnowledgeDirectoryEnum)KnowledgeDirectoryEnum.PageDirectory).ToString(), lSubMenu.Item);
                                    blFlag = true;
                                    break;
                                }
                            }
                            if (blFlag) {
                                break;
                            }
                        }
                    }
                    else {
                        // The index is a PageMenu Item. All three levels are searched, and the
                        // owning main and sub menu Items fill the SubDirectory and PageDirectory
                        // entries before the Knowledge entry.
                        foreach (PortalComponent.UI.Menu.MainMenu lMainMenu in this.Menu.MainMenus) {
                            foreach (PortalComponent.UI.Menu.SubMenu lSubMenu in lMainMenu.SubMenus) {
                                foreach (PortalComponent.UI.Menu.PageMenu lPageMenu in lSubMenu.PageMenus) {
                                    if (lPageMenu.Item == lIntFromPointerIndex) {
                                        lStrTreeNodesOnTheWay = string.Format(@"['{0}:0/','{1}:{2}/','{3}:{4}/','{5}:{6}/']", ((KnowledgeDirectoryEnum)KnowledgeDirectoryEnum.MainDirectory).ToString(), ((KnowledgeDirectoryEnum)KnowledgeDirectoryEnum.SubDirectory).ToString(), lMainMenu.Item, ((KnowledgeDirectoryEnum)KnowledgeDirectoryEnum.PageDirectory).ToString(), lSubMenu.Item, ((KnowledgeDirectoryEnum)KnowledgeDirectoryEnum.Knowledge).ToString(), lPageMenu.Item);
                                        blFlag = true;
                                        break;
                                    }
                                }
                                if (blFlag) {
                                    break;
                                }
                            }
                            if (blFlag) {
                                break;
                            }
                        }
                    }
                }
                #endregion "TreeNodesOnTheWay[End]"


                #region "JQueryFileTree"
                lStringBuilder.Append("\n\n");

                // jQuery is loaded before the plugin, which depends on it, followed by the plugin
                // stylesheet.
                lStringBuilder.AppendFormat("<script type='text/javascript' src='{0}JavaScript/jQuery.js'></script> \n", this.BaseUrl);
                lStringBuilder.AppendFormat("<script type='text/javascript' src='{0}JavaScript/jQueryFileTree/jQueryFileTree.js'></script> \n", this.BaseUrl);
                lStringBuilder.AppendFormat("<link rel='stylesheet' href='{0}JavaScript/jQueryFileTree/jQueryFileTree.css' media='screen' /> \n", this.BaseUrl);

                lStringBuilder.Append("\n\n");

                lStringBuilder.Append("<script type='text/javascript'> \n");
                lStringBuilder.Append("<!-- <![CDATA[ \n");

                // The path is published as a global array before the tree is built at document
                // ready. It is emitted unquoted because it is already a JavaScript array literal.
                lStringBuilder.AppendFormat("window.TreeNodesOnTheWay={0}; \n", lStrTreeNodesOnTheWay);

                lStringBuilder.Append("$(document).ready( function() { \n");
                lStringBuilder.Append("$('#jQueryFileTree').fileTree({ \n");
                // The root must equal the first element of TreeNodesOnTheWay ('MainDirectory:0/')
                // so that the path begins at the node the tree loads first.
                lStringBuilder.AppendFormat("root: '{0}:0/', \n", ((KnowledgeDirectoryEnum)KnowledgeDirectoryEnum.MainDirectory).ToString());
                lStringBuilder.AppendFormat("script: '{0}', \n", lStrJQueryFileTreeScript);
                lStringBuilder.Append("expandSpeed: 10, \n");
                lStringBuilder.Append("collapseSpeed: 10, \n");
                lStringBuilder.Append("multiFolder: false \n");
                lStringBuilder.Append("}, function(file) { \n");

                // The clicked file value is escaped, loaded into the host page's iFrameLightbox
                // and shown with LightboxOn, both of which the host page must provide.
                lStringBuilder.AppendFormat("var PreviewKnowledgeUrl= escape(file); \n");


                lStringBuilder.Append("$('#iFrameLightbox').attr('src',PreviewKnowledgeUrl); \n");
                lStringBuilder.Append("LightboxOn(true); \n");
                lStringBuilder.Append("}); \n");
                lStringBuilder.Append("}); \n");

                lStringBuilder.Append("// ]]> --> \n");
                lStringBuilder.Append("</script> \n\n");
                #endregion "JQueryFileTree"

                lStrHtml = lStringBuilder.ToString();
            }
            catch (Exception e) {
                lStrHtml = "";

                throw e;
            }

            return lStrHtml;
        }
        #endregion "Method"


    }
}
