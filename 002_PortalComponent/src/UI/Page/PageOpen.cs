/*
 * Builds the opening part of a portal page as one HTML string: the doctype and html tag, the whole
 * head, and the start of the body. Render first settles the SEO title, description and keywords
 * from option defaults, the active page menu and GivenTitle. It then writes meta tags, favicon,
 * stylesheets and scripts, plus the setup script of one of two rich-text editors when HtmlEdit
 * asks for it. A normal page gets its body start from a layout template chosen by the
 * LayoutTemplate option, fed with logo, banner and admin upload-panel markup from the private
 * helpers; print-friendly and clean pages get a fixed body start instead. Menu must be set, with
 * an active page menu, before Render runs, and RenderLogo relies on Render having settled the
 * title first.
 */
using System;
using System.Text;
using PortalComponent.UI.Menu;
using System.IO;
using System.Text.RegularExpressions;
using System.Drawing;
using System.Collections;
using System.Web;
using System.Web.Caching;
using System.Web.SessionState;
using System.Web.Security;

namespace PortalComponent.UI.Page
{
	/// <summary>
	/// PageOpen 的摘要说明。
	/// </summary>
	public class PageOpen : PortalComponentBase
	{
        /// <summary>
        /// Title that beats every other source when it is non-blank after trimming. Render applies
        /// it after the page menu's SEO title, so it overrides both that and the SeoTitle option.
        /// It is used as given, without trimming, and a null value makes Render throw at its Trim
        /// call.
        /// </summary>
        public string GivenTitle = "";
        /// <summary>
        /// Optional. When it is non-null and non-empty, each template's StyleSheetRegister output
        /// goes into the head between the admin stylesheet and mycss.css.
        /// </summary>
        public KnowledgeTemplates KnowledgeTemplates = null;
        /// <summary>
        /// Only the value 1 turns on the admin extras: the constructor registers
        /// FreeMenuJavaScript.js and Render links ClientStyleSheetAdmin.css. Any other value, 0
        /// included, leaves both out.
        /// </summary>
        public int UserAdminEditor = 0;

        /// <summary>
        /// Supplies the active main, sub and page menus, the banner layers and the UserAdmin flag
        /// that Render and its helpers read. It stays null after the parameterless constructor, and
        /// Render dereferences it without a check, so it must be assigned before rendering.
        /// </summary>
        private Menu.Menu mMenu = null;
        public Menu.Menu Menu
        {
            set { mMenu = value; }
            get { return mMenu; }
        }

        /// <summary>
        /// Handed on unchanged to the layout templates and to KnowledgeReference when banner
        /// content layers are resolved; nothing else in this class reads it.
        /// </summary>
        private string mWholeUrl = "";
        public string WholeUrl
        {
            set { mWholeUrl = value; }
            get { return mWholeUrl; }
        }

        /// <summary>
        /// Prefix joined to file names by plain concatenation, for example "/Images/" +
        /// "ClientStyleSheet.css", so it has to end with a path separator. The favicon and logo
        /// helpers also map it with Server.MapPath to test which image files exist on disk.
        /// </summary>
        private string mClientImagesLogicalPath = "";
        public string ClientImagesLogicalPath
        {
            set { mClientImagesLogicalPath = value; }
            get { return mClientImagesLogicalPath; }
        }

        /// <summary>
        /// When true and the page is not clean, Render skips the layout template and writes a
        /// minimal body start with a print logo and a breadcrumb. The value is also passed to the
        /// templates.
        /// </summary>
        private bool mPrintFriendly = false;
        public bool PrintFriendly
        {
            set { mPrintFriendly = value; }
            get { return mPrintFriendly; }
        }

        /// <summary>
        /// Starts as the SeoTitle option, read when the instance is created. Render may replace it
        /// from the active page menu and then from GivenTitle. RenderLogo uses the settled value as
        /// the logo's alt and title text.
        /// </summary>
        private string mTitle = CommonHelper.GetOption("SeoTitle");
        public string Title
        {
            set { mTitle = value; }
            get { return mTitle; }
        }

        /// <summary>
        /// Default read from the SeoDescription option for each new instance. During Render a
        /// non-blank SeoDescription on the active page menu replaces it, trimmed.
        /// </summary>
        private string mDescription = CommonHelper.GetOption("SeoDescription");
        public string Description
        {
            set { mDescription = value; }
            get { return mDescription; }
        }

        /// <summary>
        /// Default read from the SeoKeywords option for each new instance. During Render a
        /// non-blank SeoKeywords on the active page menu replaces it, trimmed.
        /// </summary>
        private string mKeywords = CommonHelper.GetOption("SeoKeywords");
        public string Keywords
        {
            set { mKeywords = value; }
            get { return mKeywords; }
        }

        /// <summary>
        /// Scripts written into the head after the stylesheets, in the order the list enumerates
        /// them. The parameterful constructor adds CommonJavaScript.js before anything else. The
        /// parameterless constructor leaves the list empty.
        /// </summary>
        private JavaScripts mJavaScripts = new JavaScripts();
        public JavaScripts JavaScripts
        {
            set { mJavaScripts = value; }
            get { return mJavaScripts; }
        }

        /// <summary>
        /// Number of seconds for a meta refresh tag. Zero or a negative value writes no tag.
        /// </summary>
        private int mRefresh = 0;
        public int Refresh
        {
            set { mRefresh = value; }
            get { return mRefresh; }
        }

        /// <summary>
        /// Editor mode: 1 writes a reduced rich-text editor setup and 2 a full one. Any other
        /// value, including the default 0, writes no editor scripts.
        /// </summary>
        private int mHtmlEdit = 0;
        public int HtmlEdit
        {
            set { mHtmlEdit = value; }
            get { return mHtmlEdit; }
        }

        /// <summary>
        /// Only a false value writes "convert_urls : false" into the TinyMCE configuration. True
        /// leaves the property out, so the editor's own default applies.
        /// </summary>
        private bool mConvert_urls = true;
        public bool Convert_urls
        {
            set { mConvert_urls = value; }
            get { return mConvert_urls; }
        }

        /// <summary>
        /// Not read in this class except to be handed to every layout template constructor.
        /// </summary>
        private bool mFastTag = false;
        public bool FastTag
        {
            set { mFastTag = value; }
            get { return mFastTag; }
        }


        /// <summary>
        /// 构造函数。
        /// </summary>
		public PageOpen()
		{
		}

        /// <summary>
        /// Copies the caller's context into the base and local fields, then registers
        /// CommonJavaScript.js before any other script. When pUserAdminEditor is 1, the admin menu
        /// script is registered right after it.
        /// </summary>
        public PageOpen(string pUserName, Menu.Menu pMenu, string pBaseUrl, string pWholeUrl, string pClientImagesLogicalPath, bool pPrintFriendly, int pUserAdminEditor)
		{
            UserName = pUserName;
            mMenu = pMenu;
            // UserName and BaseUrl belong to PortalComponentBase. BaseUrl is used throughout as a
            // prefix for script and admin page paths, so it must end with a separator.
            BaseUrl = pBaseUrl;
            mWholeUrl = pWholeUrl;
            mClientImagesLogicalPath = pClientImagesLogicalPath;
            mPrintFriendly = pPrintFriendly;
            UserAdminEditor = pUserAdminEditor;

            this.mJavaScripts.Add(new JavaScript(this.BaseUrl, "CommonJavaScript.js"));

            if (this.UserAdminEditor == 1)
            {
                this.mJavaScripts.Add(new JavaScript(this.BaseUrl, "FreeMenuJavaScript.js"));
            }
		}

        /// <summary>
        /// 清空页面渲染
        /// </summary>
        /// <param name="pCleanPage"></param>
        /// <returns></returns>
        public string Render(bool pCleanPage)
		{
			// When pCleanPage is true, the layout template and the print view are skipped and only
			// a body tag with the CleanPage class follows the head. The returned string runs from
			// the doctype to the opened body; it does not close body or html.
			StringBuilder oTempStringBuilder = new StringBuilder("");
            
            // SEO values are settled before any markup is written because the title, description
            // and keyword tags below, and RenderLogo later, read these fields. Menu values are
            // trimmed and used only when non-blank, so a blank menu value keeps the option
            // default. The fields are changed in place, so a second Render call starts from the
            // values the first one left. ActivePageMenu must not be null.
            if (this.mMenu.ActivePageMenu.SeoTitle != null && this.mMenu.ActivePageMenu.SeoTitle.Trim().Length > 0)
            {
                this.mTitle = this.mMenu.ActivePageMenu.SeoTitle.Trim();
            }
            // Checked after the menu title so that a non-blank GivenTitle wins. Example: option
            // "Home", menu SeoTitle " News " and GivenTitle "Item 7" give "Item 7"; with
            // GivenTitle blank the result is "News".
            if (this.GivenTitle.Trim().Length > 0)
            {
                this.mTitle = this.GivenTitle;
            }
            if (this.mMenu.ActivePageMenu.SeoDescription != null && this.mMenu.ActivePageMenu.SeoDescription.Trim().Length > 0)
            {
                this.mDescription = this.mMenu.ActivePageMenu.SeoDescription.Trim();
            }
            if (this.mMenu.ActivePageMenu.SeoKeywords != null && this.mMenu.ActivePageMenu.SeoKeywords.Trim().Length > 0)
            {
                this.mKeywords = this.mMenu.ActivePageMenu.SeoKeywords.Trim();
            }

            CommonHelper.SeaParameterGet();

            // RenderDocType writes the doctype and an opening html tag that carries the culture as
            // lang. If processing the DOCTYPE option throws, it returns an empty string and the
            // output starts directly with the head tag.
            oTempStringBuilder.AppendFormat("{0}\n", this.RenderDocType());
			oTempStringBuilder.Append("<head>\n");
            // With RenderPoweredBy on, a resource string is appended to the title after " - ". The
            // title itself goes through HttpUtility.HtmlEncode, so characters such as < and &
            // reach the browser as entities.
            if (CommonHelper.RenderPoweredBy)
            {
                oTempStringBuilder.AppendFormat("<title>{0} - {1}</title>\n", HttpUtility.HtmlEncode(this.mTitle), CommonHelper.GetResourceString("PageOpen_CS_Render_Title", "Powered by RALRERIA CMS"));
            }
            else
            {
                oTempStringBuilder.AppendFormat("<title>{0}</title>\n", HttpUtility.HtmlEncode(this.mTitle));
            }
            // The same powered-by switch appends a resource string to the description. Both the
            // description and the suffix pass through HtmlEscape before they go into the
            // attribute.
            if (CommonHelper.RenderPoweredBy)
            {
                oTempStringBuilder.AppendFormat("<meta name=\"Description\" content=\"{0} - {1}\"/>\n", CommonHelper.HtmlEscape(this.mDescription), CommonHelper.HtmlEscape(CommonHelper.GetResourceString("PageOpen_CS_Render_Description", "Powered by RALRERIA CMS")));
            }
            else
            {
                oTempStringBuilder.AppendFormat("<meta name=\"Description\" content=\"{0}\"/>\n", CommonHelper.HtmlEscape(this.mDescription));
            }
            // Keywords are escaped the same way but never get a powered-by suffix.
            oTempStringBuilder.AppendFormat("<meta name=\"keywords\" content=\"{0}\"/>\n", CommonHelper.HtmlEscape(this.mKeywords));
            oTempStringBuilder.Append("<meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\"/>\n");
            oTempStringBuilder.Append("<meta http-equiv=\"Content-Style-Type\" content=\"text/css\"/>\n");
            // Both site-verification meta tags are written on every page, whatever their
            // configured values are.
            oTempStringBuilder.AppendFormat("<meta name=\"google-site-verification\" content=\"{0}\" />\n", CommonHelper.HtmlEscape(CommonHelper.GoogleVerification));
            oTempStringBuilder.AppendFormat("<meta name=\"y_key\" content=\"{0}\" />\n", CommonHelper.HtmlEscape(CommonHelper.YahooVerification));
            // Example: Refresh = 30 writes content="30", which makes the browser reload the page
            // after 30 seconds.
            if (this.mRefresh > 0)
            {
                oTempStringBuilder.AppendFormat("<meta http-equiv=\"refresh\" content=\"{0}\"/>\n", this.mRefresh);
            }
            // Empty when no favicon file is found, leaving just a blank line in the head.
            oTempStringBuilder.AppendFormat("{0}\n", this.RenderFavicon());
            // Stylesheets come in a fixed order: the base sheet, the admin sheet for admin
            // editors, knowledge template sheets, and mycss.css last. When selectors have equal
            // specificity the later sheet wins, so mycss.css can override the earlier ones.
            oTempStringBuilder.AppendFormat("<link rel=\"stylesheet\" type=\"text/css\" href=\"{0}ClientStyleSheet.css\"/>\n", CommonHelper.HtmlEscape(this.mClientImagesLogicalPath));
            if (this.UserAdminEditor == 1)
            {
                oTempStringBuilder.AppendFormat("<link rel=\"stylesheet\" type=\"text/css\" href=\"{0}ClientStyleSheetAdmin.css\"/>\n", CommonHelper.HtmlEscape(this.mClientImagesLogicalPath));
            }
            if (this.KnowledgeTemplates != null && this.KnowledgeTemplates.Count > 0)
            {
                foreach (KnowledgeTemplate tKnowledgeTemplate in this.KnowledgeTemplates)
                {
                    oTempStringBuilder.Append(tKnowledgeTemplate.StyleSheetRegister());
                }
            }
            oTempStringBuilder.AppendFormat("<link rel=\"stylesheet\" type=\"text/css\" href=\"{0}mycss.css\"/>\n", CommonHelper.HtmlEscape(this.mClientImagesLogicalPath));
            // Script tags follow all stylesheets. Scripts registered by the constructor come
            // before any the caller adds later.
            foreach (JavaScript tJavaScript in this.mJavaScripts)
            {
                oTempStringBuilder.Append(tJavaScript.Render());
            }
            oTempStringBuilder.Append("\n\n");
            // This inline block comes after the script files, so CultureSetCookie has to be
            // defined by a script loaded before it, and it runs while the head is being parsed.
            // The CDATA markers inside an HTML comment let the same block pass both HTML and XHTML
            // parsers.
            oTempStringBuilder.Append("<script type='text/javascript'> \n");
            oTempStringBuilder.Append("<!-- <![CDATA[ \n");
            // The server thread's culture name, such as "zh-CN", is written as a JavaScript
            // string. The invariant culture gives an empty string.
            oTempStringBuilder.AppendFormat("CultureSetCookie(\"{0}\"); \n", System.Threading.Thread.CurrentThread.CurrentCulture.Name);
            oTempStringBuilder.Append("// ]]> --> \n");
            oTempStringBuilder.Append("</script> \n\n");
            string oUrl = CommonHelper.AttachMenuContextPageMode2Url(String.Format("{0}Admin/Resource/ShowResourceTree.aspx", this.BaseUrl), this.mMenu.ActivePageMenuName, PageModeEnum.UI);
            // Editor scripts are written only for HtmlEdit 1 or 2. The HtmlEditSolution option
            // equal to "2" after trimming selects TinyMCE; any other value, blank included,
            // selects the scripts under ueditor/.
            if (this.mHtmlEdit == 1 || this.mHtmlEdit == 2)
            {
                if (CommonHelper.GetOption("HtmlEditSolution").Trim() == "2")
                {
                    // Mode 1 gives a single toolbar row with basic formatting, lists, indentation,
                    // links, images and special characters. It has no file browser and no
                    // templates.
                    if (this.mHtmlEdit == 1)
                    {
                        oTempStringBuilder.Append(" \n\n");
                        oTempStringBuilder.AppendFormat("<script language='javascript' type='text/javascript' src='{0}tiny_mce/tiny_mce.js'></script> \n", BaseUrl);
                        oTempStringBuilder.Append("<script language='javascript' type='text/javascript'> \n");
                        oTempStringBuilder.Append("<!-- <![CDATA[ \n");
                        oTempStringBuilder.Append("tinyMCE.init({ \n");
                        oTempStringBuilder.Append("theme : \"advanced\", \n");
                        oTempStringBuilder.Append("plugins : \"safari,style,inlinepopups,advlist,advlink\", \n");
                        oTempStringBuilder.Append("theme_advanced_buttons1 : \"bold,italic,underline,|,bullist,numlist,|,outdent,indent,|,link,unlink,|,image,charmap\", \n");
                        oTempStringBuilder.Append("theme_advanced_buttons2 : \"\", \n");
                        oTempStringBuilder.Append("theme_advanced_buttons3 : \"\", \n");
                        oTempStringBuilder.Append("theme_advanced_buttons4 : \"\", \n");
                        oTempStringBuilder.Append("theme_advanced_toolbar_location : \"top\", \n");
                        oTempStringBuilder.Append("theme_advanced_toolbar_align : \"left\", \n");
                        // The editor language comes from SystemCulture2TinyMceCultureMap, so every
                        // culture other than zh-CN and zh-TW ends up as "en".
                        oTempStringBuilder.AppendFormat("language : \"{0}\", \n", this.SystemCulture2TinyMceCultureMap(System.Threading.Thread.CurrentThread.CurrentCulture.Name));
                        oTempStringBuilder.Append("custom_undo_redo_levels : \"2\", \n");
                        oTempStringBuilder.Append("dialog_type : \"window\", \n");
                        oTempStringBuilder.Append("accessibility_warnings : false, \n");
                        oTempStringBuilder.Append("inline_styles : true, \n");
                        // Raw entity encoding keeps non-ASCII text as characters instead of named
                        // entities, and relative_urls false makes the editor write absolute link
                        // paths.
                        oTempStringBuilder.Append("entity_encoding : \"raw\", \n");
                        oTempStringBuilder.Append("relative_urls : false, \n");
                        if (!this.mConvert_urls)
                        {
                            oTempStringBuilder.Append("convert_urls : false, \n");
                        }
                        // Allowing style and script elements, allowing style inside body, and
                        // switching verify_html off keep such markup from being stripped when
                        // stored content is loaded into the editor. In mode 1, script keeps only
                        // its type and language attributes.
                        oTempStringBuilder.Append("extended_valid_elements : \"style[type],script[type|language]\", \n");
                        oTempStringBuilder.Append("valid_children : \"+body[style]\", \n");
                        oTempStringBuilder.Append("verify_html : false, \n");
                        // content_css loads the site's mycss.css into the editing area so edited
                        // content is styled as it will be on the page. As the last property it has
                        // no trailing comma.
                        oTempStringBuilder.AppendFormat("content_css : \"{0}mycss.css\"  \n", this.mClientImagesLogicalPath);
                        oTempStringBuilder.Append("});  \n");
                        oTempStringBuilder.Append("// ]]> --> \n");
                        oTempStringBuilder.Append("</script> \n\n");
                    }
                    else
                    {
                        // Mode 2 gives the full editor: tables, layers, media, search and replace,
                        // paste cleanup, fullscreen, templates, and plugins named tinycode and
                        // reference. It also has a file browser callback.
                        oTempStringBuilder.Append(" \n\n");
                        oTempStringBuilder.AppendFormat("<script language='javascript' type='text/javascript' src='{0}tiny_mce/tiny_mce.js'></script> \n", BaseUrl);
                        oTempStringBuilder.Append("<script language='javascript' type='text/javascript'> \n");
                        oTempStringBuilder.Append("<!-- <![CDATA[ \n\n");
                        oTempStringBuilder.Append("tinyMCE.init({ \n");
                        oTempStringBuilder.Append("theme : \"advanced\", \n");
                        oTempStringBuilder.Append("plugins : \"safari,style,inlinepopups,layer,table,advhr,advimage,bgimage,advlist,advlink,media,searchreplace,contextmenu,paste,fullscreen,xhtmlxtras,template,tinycode,reference\", \n");
                        oTempStringBuilder.Append("theme_advanced_buttons1 : \"styleselect,formatselect,fontsizeselect,|,bold,italic,|,underline,|,forecolor,|,justifyleft,justifycenter,justifyright,justifyfull,|,tinycode\", \n");
                        oTempStringBuilder.Append("theme_advanced_buttons2 : \"cut,copy,paste,pastetext,pasteword,|,undo,redo,|,search,|,link,unlink,anchor,|,image,bgimage,media,|,advhr,charmap,|,bullist,numlist,outdent,indent\", \n");
                        oTempStringBuilder.Append("theme_advanced_buttons3 : \"tablecontrols,|,sub,sup,|,styleprops,removeformat,attribs,|,template,reference,code,|,fullscreen\", \n");
                        oTempStringBuilder.Append("theme_advanced_buttons4 : \"\", \n");
                        oTempStringBuilder.Append("theme_advanced_toolbar_location : \"top\", \n");
                        oTempStringBuilder.Append("theme_advanced_toolbar_align : \"left\", \n\n");
                        oTempStringBuilder.AppendFormat("language : \"{0}\", \n", this.SystemCulture2TinyMceCultureMap(System.Threading.Thread.CurrentThread.CurrentCulture.Name));
                        oTempStringBuilder.Append("custom_undo_redo_levels : \"2\", \n");
                        oTempStringBuilder.Append("dialog_type : \"window\", \n");
                        oTempStringBuilder.Append("accessibility_warnings : false, \n");
                        oTempStringBuilder.Append("inline_styles : true, \n");
                        oTempStringBuilder.Append("entity_encoding : \"raw\", \n");
                        oTempStringBuilder.Append("relative_urls : false, \n");
                        if (!this.mConvert_urls)
                        {
                            oTempStringBuilder.Append("convert_urls : false, \n");
                        }
                        // Unlike mode 1, script elements may also keep a src attribute here.
                        oTempStringBuilder.Append("extended_valid_elements : \"style[type],script[type|language|src]\", \n");
                        oTempStringBuilder.Append("valid_children : \"+body[style]\", \n");
                        oTempStringBuilder.Append("verify_html : false, \n");
                        // The template list is read from a fixed path at the site root, not from a
                        // path under BaseUrl.
                        oTempStringBuilder.Append("template_external_list_url : \"/Writable/EditorTemplate/template_list.js\", \n");
                        // Doubled braces in the format string produce literal braces, giving
                        // template_replace_values : {TemplateInstance : "<guid>"}. SimpleGuid is
                        // called once per render, so every page view hands the templates a fresh
                        // value.
                        oTempStringBuilder.AppendFormat("template_replace_values : {{TemplateInstance : \"{0}\"}}, \n", CommonHelper.SimpleGuid());
                        oTempStringBuilder.AppendFormat("content_css : \"{0}mycss.css\", \n", this.mClientImagesLogicalPath);
                        // Names the fileBrowserCallBack function that the same script block
                        // defines right after init.
                        oTempStringBuilder.Append("file_browser_callback : \"fileBrowserCallBack\"  \n");
                        oTempStringBuilder.Append("});  \n\n");
                        // Chooses the picker page by the requested type. "file" opens the resource
                        // picker with the knowledge tree tab. "reference" opens the reference
                        // picker and passes the field's current url, URI-encoded, as
                        // ReferenceCode. Any other type, such as "image", opens the plain resource
                        // picker. Each URL already has a query string, so "&type=" plus the type
                        // is appended, and the picker opens as a 640 by 480 inline window tied to
                        // the calling window and input field.
                        oTempStringBuilder.Append("function fileBrowserCallBack (field_name, url, type, win) \n");
                        oTempStringBuilder.Append("{ \n");
                        oTempStringBuilder.Append(" var fileBrowserWindowUrl = \"\"; \n");
                        oTempStringBuilder.Append(" if (type==\"file\") \n");
                        oTempStringBuilder.Append(" { \n");
                        // The Culture value is fixed from the server thread when the page is
                        // rendered, not read in the browser when the callback runs.
                        oTempStringBuilder.AppendFormat(" fileBrowserWindowUrl = \"{0}Admin/Resource/PickupResource.aspx?Culture={1}&IncludeKnowledgeTreeInNavigationTab=true\"; \n", BaseUrl, System.Threading.Thread.CurrentThread.CurrentCulture.Name);
                        oTempStringBuilder.Append(" } \n");
                        oTempStringBuilder.Append(" else if (type==\"reference\")  \n");
                        oTempStringBuilder.Append(" { \n");
                        oTempStringBuilder.AppendFormat(" fileBrowserWindowUrl = \"{0}Admin/PickupReference.aspx?Culture={1}&ReferenceCode=\" + encodeURIComponent(url); \n", BaseUrl, System.Threading.Thread.CurrentThread.CurrentCulture.Name);
                        oTempStringBuilder.Append(" } \n");
                        oTempStringBuilder.Append(" else  \n");
                        oTempStringBuilder.Append(" { \n");
                        oTempStringBuilder.AppendFormat(" fileBrowserWindowUrl = \"{0}Admin/Resource/PickupResource.aspx?Culture={1}\"; \n", BaseUrl, System.Threading.Thread.CurrentThread.CurrentCulture.Name);
                        oTempStringBuilder.Append(" } \n");
                        oTempStringBuilder.Append(" tinyMCE.activeEditor.windowManager.open(");
                        oTempStringBuilder.Append(" {");
                        oTempStringBuilder.Append(" file : fileBrowserWindowUrl + \"&type=\" + type, ");
                        oTempStringBuilder.Append(" width : 640, ");
                        oTempStringBuilder.Append(" height : 480, ");
                        oTempStringBuilder.Append(" resizable : \"yes\", ");
                        oTempStringBuilder.Append(" inline : \"yes\", ");
                        oTempStringBuilder.Append(" close_previous : \"no\" ");
                        oTempStringBuilder.Append(" },");
                        oTempStringBuilder.Append(" {");
                        oTempStringBuilder.Append(" window : win,");
                        oTempStringBuilder.Append(" input : field_name ");
                        oTempStringBuilder.Append(" }");
                        oTempStringBuilder.Append(" ); \n");
                        oTempStringBuilder.Append(" return false; \n");
                        oTempStringBuilder.Append("} \n\n");
                        // Takes a tab container id and a comma-separated list of textarea ids. If
                        // the container's inline style is display none, every attached editor is
                        // removed. Otherwise an editor is added to each listed textarea that has
                        // none, so calling it twice while visible adds nothing extra. Only the
                        // inline style is tested, so a container hidden by a stylesheet rule
                        // counts as visible.
                        oTempStringBuilder.Append("function TinyMceToggle(DivTabContentName,TextAreaName) \n");
                        oTempStringBuilder.Append("{ \n");
                        oTempStringBuilder.Append("var oTextAreaNameArray=TextAreaName.split(\",\"); \n");
                        oTempStringBuilder.Append("if (document.getElementById(DivTabContentName).style.display==\"none\") \n");
                        oTempStringBuilder.Append("{ \n");
                        oTempStringBuilder.Append("for (var i=0; i<=oTextAreaNameArray.length-1; i++) \n");
                        oTempStringBuilder.Append("{ \n");
                        oTempStringBuilder.Append("if (tinyMCE.get(oTextAreaNameArray[i])!=null) \n");
                        oTempStringBuilder.Append("{ \n");
                        oTempStringBuilder.Append("tinyMCE.execCommand(\"mceRemoveControl\",false,oTextAreaNameArray[i]); \n");
                        oTempStringBuilder.Append("} \n");
                        oTempStringBuilder.Append("} \n");
                        oTempStringBuilder.Append("} \n");
                        oTempStringBuilder.Append("else \n");
                        oTempStringBuilder.Append("{ \n");
                        oTempStringBuilder.Append("for (var i=0; i<=oTextAreaNameArray.length-1; i++) \n");
                        oTempStringBuilder.Append("{ \n");
                        oTempStringBuilder.Append("if (tinyMCE.get(oTextAreaNameArray[i])==null) \n");
                        oTempStringBuilder.Append("{ \n");
                        oTempStringBuilder.Append("tinyMCE.execCommand(\"mceAddControl\",false,oTextAreaNameArray[i]); \n");
                        oTempStringBuilder.Append("} \n");
                        oTempStringBuilder.Append("} \n");
                        oTempStringBuilder.Append("} \n");
                        oTempStringBuilder.Append("} \n\n");
                        oTempStringBuilder.Append("// ]]> --> \n");
                        oTempStringBuilder.Append("</script> \n\n");
                    }
                }
                else
                {
                    // Mode 1 loads the simple configuration and mode 2 the full one, and both then
                    // load the same editor_all_min.js. The inline block below sets lang on
                    // window.UEDITOR_CONFIG without a check, so that object must exist once these
                    // scripts have run.
                    if (this.mHtmlEdit == 1)
                    {
                        oTempStringBuilder.Append(" \n\n");
                        oTempStringBuilder.AppendFormat("<script type='text/javascript' src='{0}ueditor/editor_config_simple.js'></script> \n", this.BaseUrl);
                        oTempStringBuilder.AppendFormat("<script type='text/javascript' src='{0}ueditor/editor_all_min.js'></script> \n", this.BaseUrl);
                    }
                    else
                    {
                        oTempStringBuilder.Append(" \n\n");
                        oTempStringBuilder.AppendFormat("<script type='text/javascript' src='{0}ueditor/editor_config.js'></script> \n", this.BaseUrl);
                        oTempStringBuilder.AppendFormat("<script type='text/javascript' src='{0}ueditor/editor_all_min.js'></script> \n", this.BaseUrl);
                    }
                    oTempStringBuilder.Append("<script language='javascript' type='text/javascript'> \n");
                    oTempStringBuilder.Append("<!-- <![CDATA[ \n\n");
                    // Language code from SystemCulture2UeditorCultureMap: "zh-cn" or "zh-tw" for
                    // the two Chinese cultures, "en" for all others.
                    oTempStringBuilder.AppendFormat("window.UEDITOR_CONFIG.lang=\"{0}\"; \n", this.SystemCulture2UeditorCultureMap(System.Threading.Thread.CurrentThread.CurrentCulture.Name));
                    // Keyed by textarea id, this cache holds each editor once it is created, so
                    // UEditorToggle builds at most one editor per textarea for the life of the
                    // page.
                    oTempStringBuilder.Append("var UEditorArray=new Array(); \n");
                    // Takes the same arguments as TinyMceToggle. For a hidden container the loop
                    // finds existing editors but its body is empty, so they stay in place. For a
                    // visible container it creates and renders an editor into each listed textarea
                    // that has none yet.
                    oTempStringBuilder.Append("function UEditorToggle(DivTabContentName,TextAreaName) \n");
                    oTempStringBuilder.Append("{ \n");
                    oTempStringBuilder.Append("var oTextAreaNameArray=TextAreaName.split(\",\"); \n");
                    oTempStringBuilder.Append("if (document.getElementById(DivTabContentName).style.display==\"none\") \n");
                    oTempStringBuilder.Append("{ \n");
                    oTempStringBuilder.Append("for (var i=0; i<=oTextAreaNameArray.length-1; i++) \n");
                    oTempStringBuilder.Append("{ \n");
                    oTempStringBuilder.Append("if (UEditorArray[oTextAreaNameArray[i]]!=null) \n");
                    oTempStringBuilder.Append("{ \n");
                    oTempStringBuilder.Append("} \n");
                    oTempStringBuilder.Append("} \n");
                    oTempStringBuilder.Append("} \n");
                    oTempStringBuilder.Append("else \n");
                    oTempStringBuilder.Append("{ \n");
                    oTempStringBuilder.Append("for (var i=0; i<=oTextAreaNameArray.length-1; i++) \n");
                    oTempStringBuilder.Append("{ \n");
                    oTempStringBuilder.Append("if (UEditorArray[oTextAreaNameArray[i]]==null) \n");
                    oTempStringBuilder.Append("{ \n");
                    oTempStringBuilder.Append("UEditorArray[oTextAreaNameArray[i]] = new baidu.editor.ui.Editor();	\n");
                    oTempStringBuilder.Append("UEditorArray[oTextAreaNameArray[i]].render(oTextAreaNameArray[i]);	\n");
                    oTempStringBuilder.Append("} \n");
                    oTempStringBuilder.Append("} \n");
                    oTempStringBuilder.Append("} \n");
                    oTempStringBuilder.Append("} \n\n");
                    oTempStringBuilder.Append("// ]]> --> \n");
                    oTempStringBuilder.Append("</script> \n\n");
                }
            }
			// The head is closed here for all three kinds of page. What follows depends on
			// pCleanPage and then on PrintFriendly.
			oTempStringBuilder.Append("</head>\n\n");

            if (!pCleanPage)
            {
                if (!this.mPrintFriendly)
                {
                    // The LayoutTemplate option is trimmed and lower-cased, then compared with "1"
                    // to "6". Any other value, blank included, falls back to LayoutTemplate1, the
                    // same as "1".
                    string oLayoutTemplateName = CommonHelper.GetOption("LayoutTemplate").Trim().ToLower();
                    if (oLayoutTemplateName == "1")
                    {
                        // Logo, banner and upload panels are rendered here, after the SEO title
                        // was settled above, because RenderLogo reads mTitle. Every template gets
                        // the same arguments except for the grid-layout flag passed to
                        // RenderTextureElementUploads.
                        LayoutTemplates.LayoutTemplate1 oLayoutTemplate1 = new LayoutTemplates.LayoutTemplate1(this.UserName, this.mMenu, this.BaseUrl, this.mWholeUrl, this.mClientImagesLogicalPath, this.mPrintFriendly, this.mFastTag, this.RenderLogo(), this.RenderBanner(), this.RenderTextureElementUploads(false));
                        // The template's RenderPageOpen output is appended straight after the
                        // closing head tag and forms the body start.
                        oTempStringBuilder.Append(oLayoutTemplate1.RenderPageOpen());
                    }
                    else if (oLayoutTemplateName == "2")
                    {
                        LayoutTemplates.LayoutTemplate2 oLayoutTemplate2 = new LayoutTemplates.LayoutTemplate2(this.UserName, this.mMenu, this.BaseUrl, this.mWholeUrl, this.mClientImagesLogicalPath, this.mPrintFriendly, this.mFastTag, this.RenderLogo(), this.RenderBanner(), this.RenderTextureElementUploads(false));
                        oTempStringBuilder.Append(oLayoutTemplate2.RenderPageOpen());
                    }
                    else if (oLayoutTemplateName == "3")
                    {
                        LayoutTemplates.LayoutTemplate3 oLayoutTemplate3 = new LayoutTemplates.LayoutTemplate3(this.UserName, this.mMenu, this.BaseUrl, this.mWholeUrl, this.mClientImagesLogicalPath, this.mPrintFriendly, this.mFastTag, this.RenderLogo(), this.RenderBanner(), this.RenderTextureElementUploads(false));
                        oTempStringBuilder.Append(oLayoutTemplate3.RenderPageOpen());
                    }
                    else if (oLayoutTemplateName == "4")
                    {
                        LayoutTemplates.LayoutTemplate4 oLayoutTemplate4 = new LayoutTemplates.LayoutTemplate4(this.UserName, this.mMenu, this.BaseUrl, this.mWholeUrl, this.mClientImagesLogicalPath, this.mPrintFriendly, this.mFastTag, this.RenderLogo(), this.RenderBanner(), this.RenderTextureElementUploads(false));
                        oTempStringBuilder.Append(oLayoutTemplate4.RenderPageOpen());
                    }
                    else if (oLayoutTemplateName == "5")
                    {
                        LayoutTemplates.LayoutTemplate5 oLayoutTemplate5 = new LayoutTemplates.LayoutTemplate5(this.UserName, this.mMenu, this.BaseUrl, this.mWholeUrl, this.mClientImagesLogicalPath, this.mPrintFriendly, this.mFastTag, this.RenderLogo(), this.RenderBanner(), this.RenderTextureElementUploads(false));
                        oTempStringBuilder.Append(oLayoutTemplate5.RenderPageOpen());
                    }
                    else if (oLayoutTemplateName == "6")
                    {
                        // Only template 6 passes true, so its admin texture buttons link to the
                        // grid layout pages and every region, the side extensions included, gets a
                        // real URL.
                        LayoutTemplates.LayoutTemplate6 oLayoutTemplate6 = new LayoutTemplates.LayoutTemplate6(this.UserName, this.mMenu, this.BaseUrl, this.mWholeUrl, this.mClientImagesLogicalPath, this.mPrintFriendly, this.mFastTag, this.RenderLogo(), this.RenderBanner(), this.RenderTextureElementUploads(true));
                        oTempStringBuilder.Append(oLayoutTemplate6.RenderPageOpen());
                    }
                    else
                    {
                        LayoutTemplates.LayoutTemplate1 oLayoutTemplate1 = new LayoutTemplates.LayoutTemplate1(this.UserName, this.mMenu, this.BaseUrl, this.mWholeUrl, this.mClientImagesLogicalPath, this.mPrintFriendly, this.mFastTag, this.RenderLogo(), this.RenderBanner(), this.RenderTextureElementUploads(false));
                        oTempStringBuilder.Append(oLayoutTemplate1.RenderPageOpen());
                    }
                }
                else
                {
                    // Print view: no template, banner or upload panels, only a container table
                    // with the print logo and a breadcrumb.
                    oTempStringBuilder.Append("<body class='PrintFriendlyPage'>\n\n");

                    oTempStringBuilder.Append("<table class='PrintFriendlyContainer'><tr><td class='PrintFriendlyContainer'>");

                    oTempStringBuilder.AppendFormat("<table {0}><tr>\n", "width='100%' border='0' cellspacing='0' cellpadding='0'");
                    oTempStringBuilder.AppendFormat("<td><a class='Icon' href='http://{0}'>{1}</a></td>\n", CommonHelper.HtmlEscape(CommonHelper.GetOption("SupportUrl")), this.RenderPrintFriendlyLogo());
                    oTempStringBuilder.Append("</tr></table>\n\n");
                    
                    oTempStringBuilder.Append("<hr class='PrintFriendlyBreadcrumbTop' size='0' />\n");
                    // The breadcrumb reads ActiveMainMenu and ActiveSubMenu as well as
                    // ActivePageMenu, so all three must be set for a print view. The arrows and
                    // non-breaking spaces are literal text in the format string.
                    oTempStringBuilder.AppendFormat("<table {0}><tr><td class='PrintFriendlyKnowledgeContent'><b>{1}&nbsp;→&nbsp;{2}&nbsp;→&nbsp;{3}</b></td></tr></table>\n", "width='100%' border='0' cellspacing='0' cellpadding='0'", this.mMenu.ActiveMainMenu.Title, this.mMenu.ActiveSubMenu.Title, this.mMenu.ActivePageMenu.Title);
                    oTempStringBuilder.Append("<hr class='PrintFriendlyBreadcrumbBottom' size='0' />\n");
                    oTempStringBuilder.Append("<br/>\n\n");
                }
            }
            else
            {
                // A clean page gets only a body start, with no logo, banner, template or admin
                // panels.
                oTempStringBuilder.Append("<body class='CleanPage'>\n\n");
            }

			return oTempStringBuilder.ToString();
		}

        /// <summary>
        /// 渲染页面
        /// </summary>
        /// <returns></returns>
        public string Render()
        {
            // Same as Render(false): a full page with either the template or the print view.
            return this.Render(false);
        }

        /// <summary>
        /// Reads the DOCTYPE option and makes sure it is followed by an html tag that carries the
        /// current culture as lang. Without an html tag, one is appended; with one, lang is
        /// inserted before that tag's closing bracket. Every tag is then pulled out with a tag
        /// regex and written on its own line, so any text between tags is dropped. Example:
        /// "&lt;!DOCTYPE html&gt;" with culture en-US gives "&lt;!DOCTYPE html&gt;" and &lt;html
        /// lang="en-US"&gt; on two lines.
        /// </summary>
        private string RenderDocType()
        {
            StringBuilder oTempStringBuilder = new StringBuilder("");

            // Any exception inside is swallowed. The method then returns what was appended before
            // the failure, which is nothing unless the failure came during the output loop.
            try
            {
                string oDocType = CommonHelper.GetOption("DOCTYPE").Trim();
                // The test is case-insensitive and allows spaces after the bracket, so "< HTML
                // xmlns=...>" counts as an html tag. A doctype such as "<!DOCTYPE html>" does not
                // count, because "!" follows the bracket.
                if (!Regex.IsMatch(oDocType, @"\<\s*[Hh][Tt][Mm][Ll]\s*[^\>]*\>", RegexOptions.IgnoreCase))
                {
                    oDocType = string.Format("{0}\n<html lang=\"{1}\">\n\n", oDocType, System.Threading.Thread.CurrentThread.CurrentCulture.Name);
                }
                else
                {
                    // The lookbehind matches only a ">" preceded by "<html" and characters other
                    // than ">", which means the first ">" of each html tag. For <html xmlns="x">
                    // and culture zh-CN the result is <html xmlns="x" lang="zh-CN">.
                    oDocType = Regex.Replace(oDocType, @"(?<=\<\s*[hH][tT][mM][lL]\s*[^\>]*)\>", string.Format(" lang=\"{0}\">", System.Threading.Thread.CurrentThread.CurrentCulture.Name), RegexOptions.IgnoreCase);
                }
                // Only complete <...> tags survive this step. With a blank option the first branch
                // leaves just the generated html tag.
                MatchCollection oMatches = Regex.Matches(oDocType, @"\<[^\>]+\>", RegexOptions.IgnoreCase);
                foreach (Match oMatch in oMatches)
                {
                    oTempStringBuilder.AppendFormat("{0}\n", oMatch.Value);
                }
            }
            catch
            {
            }

            return oTempStringBuilder.ToString();
        }

        /// <summary>
        /// Tries one candidate name per ClientImagesFormatEnum name, in the order Enum.GetNames
        /// returns them, and links the first file that exists on disk. FaviconNaming supplies the
        /// name for each format and culture. With no file found it returns an empty string; without
        /// a current HttpContext the MapPath call throws.
        /// </summary>
        private string RenderFavicon()
        {
            StringBuilder oTempStringBuilder = new StringBuilder("");

            string[] oClientImagesFormatEnumNames = Enum.GetNames(typeof(ClientImagesFormatEnum));
            string oFilePath = null;

            #region ico
            foreach (string tClientImagesFormatEnumName in oClientImagesFormatEnumNames)
            {
                oFilePath = string.Format("{0}{1}", this.mClientImagesLogicalPath, CommonHelper.FaviconNaming(tClientImagesFormatEnumName, System.Threading.Thread.CurrentThread.CurrentCulture.Name));
                if (File.Exists(HttpContext.Current.Server.MapPath(oFilePath)))
                {
                    oTempStringBuilder.AppendFormat("<link rel=\"shortcut icon\" href=\"{0}\" type=\"image/x-icon\"/>", oFilePath);
                    // Stopping at the first hit means earlier enum names take precedence when
                    // files exist in several formats.
                    break;
                }
            }
            #endregion

            return oTempStringBuilder.ToString();
        }

        /// <summary>
        /// Returns nothing when LogoWidth or LogoHeight is "0px" (trimmed, any case), which
        /// switches the logo off. Otherwise it renders the first existing logo file, in enum-name
        /// order, with id imgLogo, the settled page title as alt and title, and usemap pointing at
        /// LogoMap. No logo file gives an empty string.
        /// </summary>
        private string RenderLogo()
        {
            StringBuilder oTempStringBuilder = new StringBuilder("");

            if (CommonHelper.GetOption("LogoWidth").Trim().ToLower() != "0px" && CommonHelper.GetOption("LogoHeight").Trim().ToLower() != "0px")
            {
                string[] oClientImagesFormatEnumNames = Enum.GetNames(typeof(ClientImagesFormatEnum));
                
                #region logo
                string oFilePath = null;
                foreach (string tClientImagesFormatEnumName in oClientImagesFormatEnumNames)
                {
                    oFilePath = string.Format("{0}{1}", this.mClientImagesLogicalPath, CommonHelper.LogoNaming(tClientImagesFormatEnumName, System.Threading.Thread.CurrentThread.CurrentCulture.Name));
                    if (File.Exists(HttpContext.Current.Server.MapPath(oFilePath)))
                    {
                        oTempStringBuilder.Append(CommonHelper.RenderClientImages(oFilePath, false, false, string.Format("id='imgLogo' alt='{0}' title='{0}' usemap='#LogoMap'", CommonHelper.HtmlEscape(this.mTitle))));
                        // LogoMap is read for the current culture and written as raw markup inside
                        // a hidden map element named LogoMap, the name the image's usemap refers
                        // to. A blank value leaves the map element out.
                        string oLogoMap = CommonHelper.GetOption("LogoMap", System.Threading.Thread.CurrentThread.CurrentCulture.Name);
                        if (oLogoMap.Trim().Length > 0)
                        {
                            oTempStringBuilder.AppendFormat("<map style='display:none;' name='LogoMap' id='LogoMap'>{0}</map>", oLogoMap);
                        }
                        break;
                    }
                }
                #endregion
            }

            // Formatting with "{0}" returns the built string unchanged.
            return string.Format(@"{0}", oTempStringBuilder.ToString());
        }

        /// <summary>
        /// Same lookup as the favicon and logo, using PrintFriendlyLogoNaming. It has no size
        /// switch and adds no extra attributes to the image. It returns an empty string when no
        /// file exists.
        /// </summary>
        private string RenderPrintFriendlyLogo()
        {
            StringBuilder oTempStringBuilder = new StringBuilder("");

            string[] oClientImagesFormatEnumNames = Enum.GetNames(typeof(ClientImagesFormatEnum));

            #region print friendly logo
            string oFilePath = null;
            foreach (string tClientImagesFormatEnumName in oClientImagesFormatEnumNames)
            {
                oFilePath = string.Format("{0}{1}", this.mClientImagesLogicalPath, CommonHelper.PrintFriendlyLogoNaming(tClientImagesFormatEnumName, System.Threading.Thread.CurrentThread.CurrentCulture.Name));
                if (File.Exists(HttpContext.Current.Server.MapPath(oFilePath)))
                {
                    oTempStringBuilder.Append(CommonHelper.RenderClientImages(oFilePath, false, false, ""));
                    break;
                }
            }
            #endregion

            return oTempStringBuilder.ToString();
        }

        /// <summary>
        /// Uses the active main menu's banner layers and falls back to the menu's default layers
        /// when that list is null or empty. One layer gives a static banner. Two or more give a
        /// rotator: the swf rotator when BannerRotatorStyle is "3", otherwise stacked, absolutely
        /// positioned layers switched by a BannerRotator script call.
        /// </summary>
        private string RenderBanner()
        {
            StringBuilder oTempStringBuilder = new StringBuilder("");

            BannerLayers tBannerLayers = this.mMenu.ActiveMainMenu.BannerLayers;
            if (tBannerLayers == null)
            {
                tBannerLayers = this.mMenu.DefaultBannerLayers;
            }
            else if (tBannerLayers.Count == 0)
            {
                tBannerLayers = this.mMenu.DefaultBannerLayers;
            }

            // The fallback list may itself be null or empty, and in that case the method returns
            // an empty string.
            if (tBannerLayers != null && tBannerLayers.Count > 0)
            {
                // For a single layer the branch is chosen in this order. A non-blank content layer
                // on a non-swf file gives a div with the image as background and the resolved
                // content inside. An swf file is rendered directly, and any content layer on it is
                // ignored. Otherwise the image is wrapped in a link or tied to an image map.
                if (tBannerLayers.Count == 1)
                {
                    string oBanner = tBannerLayers[0].BannerMap;
                    string oContentLayer = tBannerLayers[0].BannerContentLayer;
                    string oFileName = tBannerLayers[0].BannerFileName;
                    string oFileFormat = tBannerLayers[0].BannerFileFormat;
                    if (oContentLayer.Trim().Length > 0 && oFileFormat.Trim().ToLower() != ClientImagesFormatEnum.swf.ToString().Trim().ToLower())
                    {
                        int oImageHeight = CommonHelper.MeasureClientImages(oFileName, false).Height;
                        // The div height is the larger of the measured image height and the first
                        // run of digits in BannerHeight. For example, "120px" and a 90-pixel image
                        // give 120. A blank option yields an empty match, passed to ReplaceNullInt
                        // with 0 as fallback.
                        int oOptionHeight = CommonHelper.ReplaceNullInt(Regex.Match(CommonHelper.GetOption("BannerHeight"), @"\d+", RegexOptions.IgnoreCase).Value, 0);
                        int oHeight = oImageHeight;
                        if (oOptionHeight > oImageHeight)
                        {
                            oHeight = oOptionHeight;
                        }

                        // The content layer text goes through
                        // KnowledgeReference.ResolveKnowledgeReference with the page's user, URLs
                        // and menu before it is placed inside the div.
                        KnowledgeReference oContentCoding = new KnowledgeReference(this.UserName, this.BaseUrl, this.mWholeUrl, this.mClientImagesLogicalPath, this.mMenu, oContentLayer, "");
                        oContentLayer = oContentCoding.ResolveKnowledgeReference();

                        oTempStringBuilder.AppendFormat("<div style='width:100%;height:{0}px;background:url({1}) left top no-repeat;'>{2}</div>", oHeight, oFileName, oContentLayer);
                    }
                    else if(oFileFormat.Trim().ToLower() == ClientImagesFormatEnum.swf.ToString().Trim().ToLower())
                    {
                        oTempStringBuilder.Append(CommonHelper.RenderClientImages(oFileName, false, false, ""));
                    }
                    else
                    {
                        if (Regex.IsMatch(oBanner, @"^\s*http://[\s\S]+", RegexOptions.IgnoreCase))
                        {
                            oTempStringBuilder.AppendFormat("<a class='Icon' href='{0}' target='_blank'>", oBanner);
                            oTempStringBuilder.Append(CommonHelper.RenderClientImages(oFileName, false, false, "style='border:0px;'"));
                            oTempStringBuilder.Append("</a>");  
                        }
                        else
                        {
                            oTempStringBuilder.Append(CommonHelper.RenderClientImages(oFileName, false, false, "id='imgBanner' usemap='#BannerMap'"));
                            oTempStringBuilder.AppendFormat("<map style='display:none;' name='BannerMap' id='BannerMap'>{0}</map>", oBanner);
                        }
                    }
                }
                else
                {
                    #region banner rotator
                    // BannerRotatorStyle "3" hands all layers to RenderBannerRotatorFlash instead
                    // of building HTML layers.
                    if (CommonHelper.GetOption("BannerRotatorStyle").Trim().ToLower() == "3")
                    {
                        oTempStringBuilder.Append(this.RenderBannerRotatorFlash(tBannerLayers));
                    }
                    else
                    {
                        // Layers go into a separate builder first because the wrapper div and icon
                        // strip need the size measured from the first layer, yet must be written
                        // before the layers.
                        StringBuilder oIntermediateStringBuilder = new StringBuilder("");

                        int oHeight = 0;
                        int oWidth = 0;
                        // j starts at 1 so it can serve directly as the 1-based layer number in
                        // ids such as BannerLayer1, while the list itself is indexed with j - 1.
                        for (int j = 1; j <= tBannerLayers.Count; j++)
                        {
                            string oBanner = tBannerLayers[j - 1].BannerMap;
                            string oContentLayer = tBannerLayers[j - 1].BannerContentLayer;
                            string oFileName = tBannerLayers[j - 1].BannerFileName;
                            string oFileFormat = tBannerLayers[j - 1].BannerFileFormat;
                            // Only the first layer is measured. Its width, and its height raised
                            // to BannerHeight when that is larger, are used for every
                            // content-layer div and for the wrapper.
                            if (j == 1)
                            {
                                Size oMeasure = CommonHelper.MeasureClientImages(oFileName, false);

                                int oImageHeight = oMeasure.Height;
                                int oOptionHeight = CommonHelper.ReplaceNullInt(Regex.Match(CommonHelper.GetOption("BannerHeight"), @"\d+", RegexOptions.IgnoreCase).Value, 0);
                                oHeight = oImageHeight;
                                if (oOptionHeight > oImageHeight)
                                {
                                    oHeight = oOptionHeight;
                                }

                                oWidth = oMeasure.Width;
                            }
                            if (oContentLayer.Trim().Length > 0 && oFileFormat.Trim().ToLower() != ClientImagesFormatEnum.swf.ToString().Trim().ToLower())
                            {
                                KnowledgeReference oContentCoding = new KnowledgeReference(this.UserName, this.BaseUrl, this.mWholeUrl, this.mClientImagesLogicalPath, this.mMenu, oContentLayer, "");
                                oContentLayer = oContentCoding.ResolveKnowledgeReference();

                                // z-index is 4999 - j, so layer 1 lies on top at 4998, layer 2 at
                                // 4997, and so on, while the icon strip uses 4999 to stay above
                                // all layers. Content layers get an explicit size and background;
                                // swf and image layers get only position and z-index.
                                oIntermediateStringBuilder.AppendFormat("<div name='BannerLayer{0}' id='BannerLayer{0}' style='width:{1}px;height:{2}px;background:url({3}) left top no-repeat;position:absolute;z-index:{4};'>{5}</div>", j, oWidth, oHeight, oFileName, 4999 - j, oContentLayer);
                            }
                            else if (oFileFormat.Trim().ToLower() == ClientImagesFormatEnum.swf.ToString().Trim().ToLower())
                            {
                                oIntermediateStringBuilder.AppendFormat("<div name='BannerLayer{0}' id='BannerLayer{0}' style='position:absolute;z-index:{1};'>", j, 4999 - j);
                                oIntermediateStringBuilder.Append(CommonHelper.RenderClientImages(oFileName, false, false, ""));
                                oIntermediateStringBuilder.Append("</div>");
                            }
                            else
                            {
                                if (Regex.IsMatch(oBanner, @"^\s*http://[\s\S]+", RegexOptions.IgnoreCase))
                                {
                                    oIntermediateStringBuilder.AppendFormat("<div name='BannerLayer{0}' id='BannerLayer{0}' style='position:absolute;z-index:{1};'>", j, 4999 - j);
                                    oIntermediateStringBuilder.AppendFormat("<a class='Icon' href='{0}' target='_blank'>", oBanner);
                                    oIntermediateStringBuilder.Append(CommonHelper.RenderClientImages(oFileName, false, false, "style='border:0px;'"));
                                    oIntermediateStringBuilder.Append("</a>");
                                    oIntermediateStringBuilder.Append("</div>");
                                }
                                else
                                {
                                    oIntermediateStringBuilder.AppendFormat("<div name='BannerLayer{0}' id='BannerLayer{0}' style='position:absolute;z-index:{1};'>", j, 4999 - j);
                                    // Map-based layers number their ids, for example imgBanner2
                                    // with BannerMap2 for the second layer, so several image maps
                                    // can coexist on one page.
                                    oIntermediateStringBuilder.Append(CommonHelper.RenderClientImages(oFileName, false, false, string.Format("id='imgBanner{0}' usemap='#BannerMap{0}'", j)));
                                    oIntermediateStringBuilder.AppendFormat("<map style='display:none;' name='BannerMap{0}' id='BannerMap{0}'>{1}</map>", j, oBanner);
                                    oIntermediateStringBuilder.Append("</div>");
                                }
                            }
                        }

                        // The wrapper fixes the height because absolutely positioned layers take
                        // up no space in the flow.
                        oTempStringBuilder.AppendFormat("<div style='height:{0}px;'>", oHeight);
                        oTempStringBuilder.AppendFormat(this.RenderBannerRotatorIcon(oWidth, oHeight, tBannerLayers));
                        oTempStringBuilder.Append(oIntermediateStringBuilder.ToString());
                        oTempStringBuilder.Append("</div>");

                        // BannerRotatorPeriod is read with 3 passed as the fallback to
                        // ReplaceNullInt. The call passes the layer count, then 1 in the place
                        // where the icons pass their own number, then the period, then whether
                        // style "1" (with number icons) is active.
                        int oBannerRotatorPeriod = CommonHelper.ReplaceNullInt(CommonHelper.GetOption("BannerRotatorPeriod"), 3);
                        oTempStringBuilder.Append("<script type='text/javascript'>	\n");
                        oTempStringBuilder.Append("<!-- <![CDATA[	\n");
                        if (CommonHelper.GetOption("BannerRotatorStyle").Trim() == "1")
                        {
                            oTempStringBuilder.AppendFormat("BannerRotator({0},1,{1},true);	\n", tBannerLayers.Count, oBannerRotatorPeriod);
                        }
                        else
                        {
                            oTempStringBuilder.AppendFormat("BannerRotator({0},1,{1},false);	\n", tBannerLayers.Count, oBannerRotatorPeriod);
                        }
                        oTempStringBuilder.Append("// ]]> -->	\n");
                        oTempStringBuilder.Append("</script>	\n\n");
                    }
                    #endregion
                }
            }
            
            return string.Format(@"{0}", oTempStringBuilder.ToString());
        }

        /// <summary>
        /// 渲染 For Rotator 图标
        /// </summary>
        /// <returns></returns>
        private string RenderBannerRotatorIcon(int pBannerContainerWidth, int pBannerContainerHeight, BannerLayers pBannerLayers)
        {
            StringBuilder oTempStringBuilder = new StringBuilder("");

            if (CommonHelper.GetOption("BannerRotatorStyle").Trim() == "1")
            {
                oTempStringBuilder.AppendFormat("<table style='width:{0}px;height:24px;position:absolute;z-index:4999;margin-top:{1}px;' cellspacing='0' cellpadding='0'><tr><td style='text-align:right;vertical-align:bottom;padding:0px;'>\n", pBannerContainerWidth, pBannerContainerHeight - 27);
                int oBannerRotatorPeriod = CommonHelper.ReplaceNullInt(CommonHelper.GetOption("BannerRotatorPeriod"), 3);
                for (int j = 1; j <= pBannerLayers.Count; j++)
                {
                    oTempStringBuilder.AppendFormat("<span class='BannerRotator' id='BannerLayerIcon{0}' onclick='javascript:NewBannerRotator({1},{0},{2},true);'>{0}</span>", j, pBannerLayers.Count, oBannerRotatorPeriod);
                }
                oTempStringBuilder.Append("</td></tr></table>\n");
            }

            return oTempStringBuilder.ToString();
        }

        private string RenderBannerRotatorFlash(BannerLayers pBannerLayers)
        {
            StringBuilder oTempStringBuilder = new StringBuilder("");

            StringBuilder oFlashVars = new StringBuilder("");

            StringBuilder oPicsStringBuilder = new StringBuilder("");
            StringBuilder oLinksStringBuilder = new StringBuilder("");
            StringBuilder oTextsStringBuilder = new StringBuilder("");
            oPicsStringBuilder.Append("pics=");
            oLinksStringBuilder.Append("&links=");
            oTextsStringBuilder.Append("&texts=");
            for (int i = 0; i <= pBannerLayers.Count - 1; i++)
            {
                string oLink = "";
                if (Regex.IsMatch(pBannerLayers[i].BannerMap, @"^\s*http://[\s\S]+", RegexOptions.IgnoreCase))
                {
                    oLink = pBannerLayers[i].BannerMap;
                }
                // The last entry gets no trailing pipe, so n layers give n - 1 separators in each
                // list.
                if (i == pBannerLayers.Count - 1)
                {
                    oPicsStringBuilder.AppendFormat("{0}", pBannerLayers[i].BannerFileName);
                    oLinksStringBuilder.AppendFormat("{0}", oLink);
                    oTextsStringBuilder.AppendFormat("{0}", "");
                }
                else
                {
                    oPicsStringBuilder.AppendFormat("{0}|", pBannerLayers[i].BannerFileName);
                    oLinksStringBuilder.AppendFormat("{0}|", oLink);
                    oTextsStringBuilder.AppendFormat("{0}|", "");
                }
            }
            oFlashVars.AppendFormat("{0}{1}{2}", oPicsStringBuilder.ToString(), oLinksStringBuilder.ToString(), oTextsStringBuilder.ToString());

            int oWidth = 0;
            int oHeight = 0;
            int oBorderWidth = 0;
            int oBorderHeight = 0;
            int oTextHeight = 0;
            // The movie size and the border size both come from measuring the first layer, so the
            // list must hold at least one layer; the only caller passes two or more.
            Size oMeasure = CommonHelper.MeasureClientImages(pBannerLayers[0].BannerFileName, false);
            oWidth = oMeasure.Width;
            oHeight = oMeasure.Height;
            oBorderWidth = oWidth;
            oBorderHeight = oHeight;
            oTextHeight = 0;
            oFlashVars.AppendFormat("&border=0&borderwidth={0}&borderheight={1}&textheight={2}", oBorderWidth, oBorderHeight, oTextHeight);

            // FlashVars is the only parameter given to HtmlCodeFlash, and the movie itself is
            // Images/BannerRotator.swf under BaseUrl.
            Hashtable oParamTable = new Hashtable();
            oParamTable.Add("FlashVars", oFlashVars.ToString());
            string oFileUrl = string.Format("{0}Images/BannerRotator.swf", this.BaseUrl);
            oTempStringBuilder.Append(CommonHelper.HtmlCodeFlash(oWidth, oHeight, oFileUrl, oParamTable));

            return oTempStringBuilder.ToString();
        }

        /// <summary>
        /// Returns an empty table unless the menu's UserAdmin is 1. For an admin it adds two
        /// entries for each of 18 page regions: "&lt;Region&gt;Action", the onmouseover and
        /// onmouseout attribute text that shows and hides that region's upload panel, and
        /// "&lt;Region&gt;UI", the panel markup with its buttons, a max/min toggle and highlight
        /// masks. pGridLayout makes every texture button link to a grid layout page. Without it,
        /// the strip-under-logo regions and the Left and Right extensions get an empty URL, and the
        /// rest link to AddTexture.
        /// </summary>
        private PortalHashTable RenderTextureElementUploads(bool pGridLayout)
        {
            PortalHashTable oPortalHashTable = new PortalHashTable();

            if (this.mMenu.UserAdmin == 1)
            {
                string oAction = "";
                string oUrl = "";
                string oLinkUrl = "";
                StringBuilder oUI = new StringBuilder("");

                #region Logo
                // The last ShowUpload argument is 2 for the Left regions and both breadcrumb
                // entries and 1 for all other regions. Each handler string ends in spaces so it
                // can be joined with other attributes.
                oAction = "onmouseover='javascript:ShowUpload(\"UploadPanelLogo\",\"ToggleUploadPanelLogo\",\"LogoSystemMenuContainerCenter\",1);' onmouseout='javascript:HideUpload(\"UploadPanelLogo\",\"ToggleUploadPanelLogo\");'  ";
                if (pGridLayout)
                {
                    oUrl = string.Format("{0}Admin/GridLayout/AddGridLayout.aspx?Culture={1}&ActivePageMenuName=pAdminGridLayoutAddLogoTexture&Grid=LogoTexture#UiBookmark", this.BaseUrl, System.Threading.Thread.CurrentThread.CurrentCulture.Name);
                }
                else
                {
                    oUrl = string.Format("{0}Admin/Element/AddTexture.aspx?Culture={1}&ActivePageMenuName=pAdminTextureAddLogoTexture&Grid=LogoTexture#UiBookmark", this.BaseUrl, System.Threading.Thread.CurrentThread.CurrentCulture.Name);
                }
                // The logo's element button opens AddElement for the logo in UI page mode, while
                // its texture button uses oUrl.
                oLinkUrl = string.Format("{0}Admin/Element/AddElement.aspx?Culture={1}&ActivePageMenuName=pAdminElementAddLogo&PageMode=UI&Element=Logo#UiBookmark", this.BaseUrl, System.Threading.Thread.CurrentThread.CurrentCulture.Name);

                oUI = new StringBuilder("");
                // Hidden images for the normal and hover states of both button kinds are written
                // only in the logo entry, not repeated for the other regions.
                oUI.AppendFormat("<div style='display:none;'><img id='imgUploadElement' src='{0}images/upload-element.gif' /><img id='imgUploadElementHover' src='{0}images/upload-element-hover.gif' /><img id='imgUploadTexture' src='{0}images/upload-texture.gif' /><img id='imgUploadTextureHover' src='{0}images/upload-texture-hover.gif' /></div>", this.BaseUrl);
                // Logo and Banner panels hold two buttons, a texture one and an element one, so
                // they use the UploadMaxTwo class and ToggleMaxTwoMin. Single-button panels use
                // UploadMax and ToggleMaxMin.
                oUI.Append("<div class='Upload UploadMaxTwo' id='UploadPanelLogo'>");
                // Each button's URL, base path and tooltip pass through HtmlEscape before they go
                // into the attributes. Texture buttons pair with MaskTexture divs and element
                // buttons with MaskElement divs, named by the ids the hover handlers receive.
                oUI.AppendFormat("<img class='Upload' id='UploadButtonLogoSystemMenuContainerCenterTexture' onclick='javascript:window.location=\"{0}\";' src='{1}images/upload-texture.gif' onmouseover='javascript:ShowMaskTexture(this,\"MaskLogoSystemMenuContainerCenterTexture\",\"LogoSystemMenuContainerCenter\");' onmouseout='javascript:HideMaskTexture(this,\"MaskLogoSystemMenuContainerCenterTexture\");' alt='{2}' title='{2}' />", CommonHelper.HtmlEscape(oUrl), CommonHelper.HtmlEscape(this.BaseUrl), CommonHelper.HtmlEscape(CommonHelper.GetResourceString("PageOpen_CS_Render_UploadLogoSystemMenuContainerCenterTextureTitle", "上传 Logo 区域背景纹理图片")));
                oUI.AppendFormat("<img class='Upload' id='UploadButtonLogo' onclick='javascript:window.location=\"{0}\";' src='{1}images/upload-element.gif' onmouseover='javascript:ShowMaskElement(this,\"MaskLogo\",\"Logo\");' onmouseout='javascript:HideMaskElement(this,\"MaskLogo\");' alt='{2}' title='{2}' />", CommonHelper.HtmlEscape(oLinkUrl), CommonHelper.HtmlEscape(this.BaseUrl), CommonHelper.HtmlEscape(CommonHelper.GetResourceString("PageOpen_CS_Render_UploadLogoTitle", "上传 Logo")));
                oUI.Append("</div>");
                oUI.AppendFormat("<div class='ToggleMaxMin ToggleMaxMinMax' id='ToggleUploadPanelLogo' onclick='javascript:ToggleMaxTwoMin(this,\"UploadPanelLogo\");' title='{0}'></div>", CommonHelper.HtmlEscape(CommonHelper.GetResourceString("PageOpen_CS_Render_TextureElementUploadsMaxMin", "最大化/最小化")));
                oUI.AppendFormat(@"<div class='MaskTexture' id='MaskLogoSystemMenuContainerCenterTexture'></div>");
                oUI.AppendFormat(@"<div class='MaskElement' id='MaskLogo'></div>");

                oPortalHashTable.Add("LogoSystemMenuContainerCenterAction", oAction);
                oPortalHashTable.Add("LogoSystemMenuContainerCenterUI", oUI.ToString());
                #endregion

                #region LogoSystemMenuContainerLeft
                oAction = "onmouseover='javascript:ShowUpload(\"UploadPanelLogoSystemMenuContainerLeft\",\"ToggleUploadPanelLogoSystemMenuContainerLeft\",\"LogoSystemMenuContainerLeft\",2);' onmouseout='javascript:HideUpload(\"UploadPanelLogoSystemMenuContainerLeft\",\"ToggleUploadPanelLogoSystemMenuContainerLeft\");' ";
                if (pGridLayout)
                {
                    oUrl = string.Format("{0}Admin/GridLayout/AddGridLayout.aspx?Culture={1}&ActivePageMenuName=pAdminGridLayoutAddLogoLeftTexture&Grid=LogoLeftTexture#UiBookmark", this.BaseUrl, System.Threading.Thread.CurrentThread.CurrentCulture.Name);
                }
                else
                {
                    // The Left and Right extension regions follow the same pattern with a single
                    // texture button, and outside grid layout their URL is empty.
                    oUrl = "";
                }

                oUI = new StringBuilder("");
                oUI.Append("<div class='Upload UploadMax' id='UploadPanelLogoSystemMenuContainerLeft'>");
                oUI.AppendFormat("<img class='Upload' id='UploadButtonLogoSystemMenuContainerLeft' onclick='javascript:window.location=\"{0}\";' src='{1}images/upload-texture.gif' onmouseover='javascript:ShowMaskTexture(this,\"MaskLogoSystemMenuContainerLeft\",\"LogoSystemMenuContainerLeft\");' onmouseout='javascript:HideMaskTexture(this,\"MaskLogoSystemMenuContainerLeft\");' alt='{2}' title='{2}'  />", CommonHelper.HtmlEscape(oUrl), CommonHelper.HtmlEscape(this.BaseUrl), CommonHelper.HtmlEscape(CommonHelper.GetResourceString("PageOpen_CS_Render_UploadLogoSystemMenuContainerLeftTextureTitle", "上传 Logo 区域左边延伸区背景纹理图片")));
                oUI.Append("</div>");
                oUI.AppendFormat("<div class='ToggleMaxMin ToggleMaxMinMax' id='ToggleUploadPanelLogoSystemMenuContainerLeft' onclick='javascript:ToggleMaxMin(this,\"UploadPanelLogoSystemMenuContainerLeft\");' title='{0}'></div>", CommonHelper.HtmlEscape(CommonHelper.GetResourceString("PageOpen_CS_Render_TextureElementUploadsMaxMin", "最大化/最小化")));
                oUI.AppendFormat(@"<div class='MaskTexture' id='MaskLogoSystemMenuContainerLeft'></div>");

                oPortalHashTable.Add("LogoSystemMenuContainerLeftAction", oAction);
                oPortalHashTable.Add("LogoSystemMenuContainerLeftUI", oUI.ToString());
                #endregion

                #region LogoSystemMenuContainerRight
                oAction = "onmouseover='javascript:ShowUpload(\"UploadPanelLogoSystemMenuContainerRight\",\"ToggleUploadPanelLogoSystemMenuContainerRight\",\"LogoSystemMenuContainerRight\",1);' onmouseout='javascript:HideUpload(\"UploadPanelLogoSystemMenuContainerRight\",\"ToggleUploadPanelLogoSystemMenuContainerRight\");' ";
                if (pGridLayout)
                {
                    oUrl = string.Format("{0}Admin/GridLayout/AddGridLayout.aspx?Culture={1}&ActivePageMenuName=pAdminGridLayoutAddLogoRightTexture&Grid=LogoRightTexture#UiBookmark", this.BaseUrl, System.Threading.Thread.CurrentThread.CurrentCulture.Name);
                }
                else
                {
                    oUrl = "";
                }

                oUI = new StringBuilder("");
                oUI.Append("<div class='Upload UploadMax' id='UploadPanelLogoSystemMenuContainerRight'>");
                oUI.AppendFormat("<img class='Upload' id='UploadButtonLogoSystemMenuContainerRight' onclick='javascript:window.location=\"{0}\";' src='{1}images/upload-texture.gif' onmouseover='javascript:ShowMaskTexture(this,\"MaskLogoSystemMenuContainerRight\",\"LogoSystemMenuContainerRight\");' onmouseout='javascript:HideMaskTexture(this,\"MaskLogoSystemMenuContainerRight\");' alt='{2}' title='{2}'  />", CommonHelper.HtmlEscape(oUrl), CommonHelper.HtmlEscape(this.BaseUrl), CommonHelper.HtmlEscape(CommonHelper.GetResourceString("PageOpen_CS_Render_UploadLogoSystemMenuContainerRightTextureTitle", "上传 Logo 区域右边延伸区背景纹理图片")));
                oUI.Append("</div>");
                oUI.AppendFormat("<div class='ToggleMaxMin ToggleMaxMinMax' id='ToggleUploadPanelLogoSystemMenuContainerRight' onclick='javascript:ToggleMaxMin(this,\"UploadPanelLogoSystemMenuContainerRight\");' title='{0}'></div>", CommonHelper.HtmlEscape(CommonHelper.GetResourceString("PageOpen_CS_Render_TextureElementUploadsMaxMin", "最大化/最小化")));
                oUI.AppendFormat(@"<div class='MaskTexture' id='MaskLogoSystemMenuContainerRight'></div>");

                oPortalHashTable.Add("LogoSystemMenuContainerRightAction", oAction);
                oPortalHashTable.Add("LogoSystemMenuContainerRightUI", oUI.ToString());
                #endregion

                #region StripUnderLogoContainerCenter
                oAction = "onmouseover='javascript:ShowUpload(\"UploadPanelStripUnderLogoContainerCenter\",\"ToggleUploadPanelStripUnderLogoContainerCenter\",\"StripUnderLogoContainerCenter\",1);' onmouseout='javascript:HideUpload(\"UploadPanelStripUnderLogoContainerCenter\",\"ToggleUploadPanelStripUnderLogoContainerCenter\");' ";
                if (pGridLayout)
                {
                    oUrl = string.Format("{0}Admin/GridLayout/AddGridLayout.aspx?Culture={1}&ActivePageMenuName=pAdminGridLayoutAddStripUnderLogoTexture&Grid=StripUnderLogoTexture#UiBookmark", this.BaseUrl, System.Threading.Thread.CurrentThread.CurrentCulture.Name);
                }
                else
                {
                    // Unlike the other center regions, the strip under the logo has no texture
                    // page outside grid layout, so its URL is empty here as well.
                    oUrl = "";
                }

                oUI = new StringBuilder("");
                oUI.Append("<div class='Upload UploadMax' id='UploadPanelStripUnderLogoContainerCenter'>");
                oUI.AppendFormat("<img class='Upload' id='UploadButtonStripUnderLogoContainerCenter' onclick='javascript:window.location=\"{0}\";' src='{1}images/upload-texture.gif' onmouseover='javascript:ShowMaskTexture(this,\"MaskStripUnderLogoContainerCenter\",\"StripUnderLogoContainerCenter\");' onmouseout='javascript:HideMaskTexture(this,\"MaskStripUnderLogoContainerCenter\");' alt='{2}' title='{2}'  />", CommonHelper.HtmlEscape(oUrl), CommonHelper.HtmlEscape(this.BaseUrl), CommonHelper.HtmlEscape(CommonHelper.GetResourceString("PageOpen_CS_Render_UploadStripUnderLogoContainerCenterTextureTitle", "上传 Logo 区下方细线区域背景纹理图片")));
                oUI.Append("</div>");
                oUI.AppendFormat("<div class='ToggleMaxMin ToggleMaxMinMax' id='ToggleUploadPanelStripUnderLogoContainerCenter' onclick='javascript:ToggleMaxMin(this,\"UploadPanelStripUnderLogoContainerCenter\");' title='{0}'></div>", CommonHelper.HtmlEscape(CommonHelper.GetResourceString("PageOpen_CS_Render_TextureElementUploadsMaxMin", "最大化/最小化")));
                oUI.AppendFormat(@"<div class='MaskTexture' id='MaskStripUnderLogoContainerCenter'></div>");

                oPortalHashTable.Add("StripUnderLogoContainerCenterAction", oAction);
                oPortalHashTable.Add("StripUnderLogoContainerCenterUI", oUI.ToString());
                #endregion

                #region StripUnderLogoContainerLeft
                oAction = "onmouseover='javascript:ShowUpload(\"UploadPanelStripUnderLogoContainerLeft\",\"ToggleUploadPanelStripUnderLogoContainerLeft\",\"StripUnderLogoContainerLeft\",2);' onmouseout='javascript:HideUpload(\"UploadPanelStripUnderLogoContainerLeft\",\"ToggleUploadPanelStripUnderLogoContainerLeft\");' ";
                if (pGridLayout)
                {
                    oUrl = string.Format("{0}Admin/GridLayout/AddGridLayout.aspx?Culture={1}&ActivePageMenuName=pAdminGridLayoutAddStripUnderLogoLeftTexture&Grid=StripUnderLogoLeftTexture#UiBookmark", this.BaseUrl, System.Threading.Thread.CurrentThread.CurrentCulture.Name);
                }
                else
                {
                    oUrl = "";
                }

                oUI = new StringBuilder("");
                oUI.Append("<div class='Upload UploadMax' id='UploadPanelStripUnderLogoContainerLeft'>");
                oUI.AppendFormat("<img class='Upload' id='UploadButtonStripUnderLogoContainerLeft' onclick='javascript:window.location=\"{0}\";' src='{1}images/upload-texture.gif' onmouseover='javascript:ShowMaskTexture(this,\"MaskStripUnderLogoContainerLeft\",\"StripUnderLogoContainerLeft\");' onmouseout='javascript:HideMaskTexture(this,\"MaskStripUnderLogoContainerLeft\");' alt='{2}' title='{2}'  />", CommonHelper.HtmlEscape(oUrl), CommonHelper.HtmlEscape(this.BaseUrl), CommonHelper.HtmlEscape(CommonHelper.GetResourceString("PageOpen_CS_Render_UploadStripUnderLogoContainerLeftTextureTitle", "上传 Logo 区下方细线左边延伸区域背景纹理图片")));
                oUI.Append("</div>");
                oUI.AppendFormat("<div class='ToggleMaxMin ToggleMaxMinMax' id='ToggleUploadPanelStripUnderLogoContainerLeft' onclick='javascript:ToggleMaxMin(this,\"UploadPanelStripUnderLogoContainerLeft\");' title='{0}'></div>", CommonHelper.HtmlEscape(CommonHelper.GetResourceString("PageOpen_CS_Render_TextureElementUploadsMaxMin", "最大化/最小化")));
                oUI.AppendFormat(@"<div class='MaskTexture' id='MaskStripUnderLogoContainerLeft'></div>");

                oPortalHashTable.Add("StripUnderLogoContainerLeftAction", oAction);
                oPortalHashTable.Add("StripUnderLogoContainerLeftUI", oUI.ToString());
                #endregion

                #region StripUnderLogoContainerRight
                oAction = "onmouseover='javascript:ShowUpload(\"UploadPanelStripUnderLogoContainerRight\",\"ToggleUploadPanelStripUnderLogoContainerRight\",\"StripUnderLogoContainerRight\",1);' onmouseout='javascript:HideUpload(\"UploadPanelStripUnderLogoContainerRight\",\"ToggleUploadPanelStripUnderLogoContainerRight\");' ";
                if (pGridLayout)
                {
                    oUrl = string.Format("{0}Admin/GridLayout/AddGridLayout.aspx?Culture={1}&ActivePageMenuName=pAdminGridLayoutAddStripUnderLogoRightTexture&Grid=StripUnderLogoRightTexture#UiBookmark", this.BaseUrl, System.Threading.Thread.CurrentThread.CurrentCulture.Name);
                }
                else
                {
                    oUrl = "";
                }

                oUI = new StringBuilder("");
                oUI.Append("<div class='Upload UploadMax' id='UploadPanelStripUnderLogoContainerRight'>");
                oUI.AppendFormat("<img class='Upload' id='UploadButtonStripUnderLogoContainerRight' onclick='javascript:window.location=\"{0}\";' src='{1}images/upload-texture.gif' onmouseover='javascript:ShowMaskTexture(this,\"MaskStripUnderLogoContainerRight\",\"StripUnderLogoContainerRight\");' onmouseout='javascript:HideMaskTexture(this,\"MaskStripUnderLogoContainerRight\");' alt='{2}' title='{2}'  />", CommonHelper.HtmlEscape(oUrl), CommonHelper.HtmlEscape(this.BaseUrl), CommonHelper.HtmlEscape(CommonHelper.GetResourceString("PageOpen_CS_Render_UploadStripUnderLogoContainerRightTextureTitle", "上传 Logo 区下方细线右边延伸区域背景纹理图片")));
                oUI.Append("</div>");
                oUI.AppendFormat("<div class='ToggleMaxMin ToggleMaxMinMax' id='ToggleUploadPanelStripUnderLogoContainerRight' onclick='javascript:ToggleMaxMin(this,\"UploadPanelStripUnderLogoContainerRight\");' title='{0}'></div>", CommonHelper.HtmlEscape(CommonHelper.GetResourceString("PageOpen_CS_Render_TextureElementUploadsMaxMin", "最大化/最小化")));
                oUI.AppendFormat(@"<div class='MaskTexture' id='MaskStripUnderLogoContainerRight'></div>");

                oPortalHashTable.Add("StripUnderLogoContainerRightAction", oAction);
                oPortalHashTable.Add("StripUnderLogoContainerRightUI", oUI.ToString());
                #endregion
                
                #region MainMenuContainerCenter
                oAction = "onmouseover='javascript:ShowUpload(\"UploadPanelMainMenuContainerCenter\",\"ToggleUploadPanelMainMenuContainerCenter\",\"MainMenuContainerCenter\",1);' onmouseout='javascript:HideUpload(\"UploadPanelMainMenuContainerCenter\",\"ToggleUploadPanelMainMenuContainerCenter\");' ";
                if (pGridLayout)
                {
                    oUrl = string.Format("{0}Admin/GridLayout/AddGridLayout.aspx?Culture={1}&ActivePageMenuName=pAdminGridLayoutAddMainMenuAreaTexture&Grid=MainMenuAreaTexture#UiBookmark", this.BaseUrl, System.Threading.Thread.CurrentThread.CurrentCulture.Name);
                }
                else
                {
                    oUrl = string.Format("{0}Admin/Element/AddTexture.aspx?Culture={1}&ActivePageMenuName=pAdminTextureAddMainMenuAreaTexture&Grid=MainMenuAreaTexture#UiBookmark", this.BaseUrl, System.Threading.Thread.CurrentThread.CurrentCulture.Name);
                }

                oUI = new StringBuilder("");
                oUI.Append("<div class='Upload UploadMax' id='UploadPanelMainMenuContainerCenter'>");
                oUI.AppendFormat("<img class='Upload' id='UploadButtonMainMenuContainerCenter' onclick='javascript:window.location=\"{0}\";' src='{1}images/upload-texture.gif' onmouseover='javascript:ShowMaskTexture(this,\"MaskMainMenuContainerCenter\",\"MainMenuContainerCenter\");' onmouseout='javascript:HideMaskTexture(this,\"MaskMainMenuContainerCenter\");' alt='{2}' title='{2}'  />", CommonHelper.HtmlEscape(oUrl), CommonHelper.HtmlEscape(this.BaseUrl), CommonHelper.HtmlEscape(CommonHelper.GetResourceString("PageOpen_CS_Render_UploadMainMenuContainerCenterTextureTitle", "上传主菜单区域背景纹理图片")));
                oUI.Append("</div>");
                oUI.AppendFormat("<div class='ToggleMaxMin ToggleMaxMinMax' id='ToggleUploadPanelMainMenuContainerCenter' onclick='javascript:ToggleMaxMin(this,\"UploadPanelMainMenuContainerCenter\");' title='{0}'></div>", CommonHelper.HtmlEscape(CommonHelper.GetResourceString("PageOpen_CS_Render_TextureElementUploadsMaxMin", "最大化/最小化")));
                oUI.AppendFormat(@"<div class='MaskTexture' id='MaskMainMenuContainerCenter'></div>");

                oPortalHashTable.Add("MainMenuContainerCenterAction", oAction);
                oPortalHashTable.Add("MainMenuContainerCenterUI", oUI.ToString());
                #endregion

                #region MainMenuContainerLeft
                oAction = "onmouseover='javascript:ShowUpload(\"UploadPanelMainMenuContainerLeft\",\"ToggleUploadPanelMainMenuContainerLeft\",\"MainMenuContainerLeft\",2);' onmouseout='javascript:HideUpload(\"UploadPanelMainMenuContainerLeft\",\"ToggleUploadPanelMainMenuContainerLeft\");' ";
                if (pGridLayout)
                {
                    oUrl = string.Format("{0}Admin/GridLayout/AddGridLayout.aspx?Culture={1}&ActivePageMenuName=pAdminGridLayoutAddMainMenuAreaLeftTexture&Grid=MainMenuAreaLeftTexture#UiBookmark", this.BaseUrl, System.Threading.Thread.CurrentThread.CurrentCulture.Name);
                }
                else
                {
                    oUrl = "";
                }

                oUI = new StringBuilder("");
                oUI.Append("<div class='Upload UploadMax' id='UploadPanelMainMenuContainerLeft'>");
                oUI.AppendFormat("<img class='Upload' id='UploadButtonMainMenuContainerLeft' onclick='javascript:window.location=\"{0}\";' src='{1}images/upload-texture.gif' onmouseover='javascript:ShowMaskTexture(this,\"MaskMainMenuContainerLeft\",\"MainMenuContainerLeft\");' onmouseout='javascript:HideMaskTexture(this,\"MaskMainMenuContainerLeft\");' alt='{2}' title='{2}'  />", CommonHelper.HtmlEscape(oUrl), CommonHelper.HtmlEscape(this.BaseUrl), CommonHelper.HtmlEscape(CommonHelper.GetResourceString("PageOpen_CS_Render_UploadMainMenuContainerLeftTextureTitle", "上传主菜单左边延伸区域背景纹理图片")));
                oUI.Append("</div>");
                oUI.AppendFormat("<div class='ToggleMaxMin ToggleMaxMinMax' id='ToggleUploadPanelMainMenuContainerLeft' onclick='javascript:ToggleMaxMin(this,\"UploadPanelMainMenuContainerLeft\");' title='{0}'></div>", CommonHelper.HtmlEscape(CommonHelper.GetResourceString("PageOpen_CS_Render_TextureElementUploadsMaxMin", "最大化/最小化")));
                oUI.AppendFormat(@"<div class='MaskTexture' id='MaskMainMenuContainerLeft'></div>");

                oPortalHashTable.Add("MainMenuContainerLeftAction", oAction);
                oPortalHashTable.Add("MainMenuContainerLeftUI", oUI.ToString());
                #endregion

                #region MainMenuContainerRight
                oAction = "onmouseover='javascript:ShowUpload(\"UploadPanelMainMenuContainerRight\",\"ToggleUploadPanelMainMenuContainerRight\",\"MainMenuContainerRight\",1);' onmouseout='javascript:HideUpload(\"UploadPanelMainMenuContainerRight\",\"ToggleUploadPanelMainMenuContainerRight\");' ";
                if (pGridLayout)
                {
                    oUrl = string.Format("{0}Admin/GridLayout/AddGridLayout.aspx?Culture={1}&ActivePageMenuName=pAdminGridLayoutAddMainMenuAreaRightTexture&Grid=MainMenuAreaRightTexture#UiBookmark", this.BaseUrl, System.Threading.Thread.CurrentThread.CurrentCulture.Name);
                }
                else
                {
                    oUrl = "";
                }

                oUI = new StringBuilder("");
                oUI.Append("<div class='Upload UploadMax' id='UploadPanelMainMenuContainerRight'>");
                oUI.AppendFormat("<img class='Upload' id='UploadButtonMainMenuContainerRight' onclick='javascript:window.location=\"{0}\";' src='{1}images/upload-texture.gif' onmouseover='javascript:ShowMaskTexture(this,\"MaskMainMenuContainerRight\",\"MainMenuContainerRight\");' onmouseout='javascript:HideMaskTexture(this,\"MaskMainMenuContainerRight\");' alt='{2}' title='{2}'  />", CommonHelper.HtmlEscape(oUrl), CommonHelper.HtmlEscape(this.BaseUrl), CommonHelper.HtmlEscape(CommonHelper.GetResourceString("PageOpen_CS_Render_UploadMainMenuContainerRightTextureTitle", "上传主菜单右边延伸区域背景纹理图片")));
                oUI.Append("</div>");
                oUI.AppendFormat("<div class='ToggleMaxMin ToggleMaxMinMax' id='ToggleUploadPanelMainMenuContainerRight' onclick='javascript:ToggleMaxMin(this,\"UploadPanelMainMenuContainerRight\");' title='{0}'></div>", CommonHelper.HtmlEscape(CommonHelper.GetResourceString("PageOpen_CS_Render_TextureElementUploadsMaxMin", "最大化/最小化")));
                oUI.AppendFormat(@"<div class='MaskTexture' id='MaskMainMenuContainerRight'></div>");

                oPortalHashTable.Add("MainMenuContainerRightAction", oAction);
                oPortalHashTable.Add("MainMenuContainerRightUI", oUI.ToString());
                #endregion

                #region BannerContainerCenter
                oAction = "onmouseover='javascript:ShowUpload(\"UploadPanelBanner\",\"ToggleUploadPanelBanner\",\"BannerContainerCenter\",1);' onmouseout='javascript:HideUpload(\"UploadPanelBanner\",\"ToggleUploadPanelBanner\");' ";
                if (pGridLayout)
                {
                    oUrl = string.Format("{0}Admin/GridLayout/AddGridLayout.aspx?Culture={1}&ActivePageMenuName=pAdminGridLayoutAddBannerTexture&Grid=BannerTexture#UiBookmark", this.BaseUrl, System.Threading.Thread.CurrentThread.CurrentCulture.Name);
                }
                else
                {
                    oUrl = string.Format("{0}Admin/Element/AddTexture.aspx?Culture={1}&ActivePageMenuName=pAdminTextureAddBannerTexture&Grid=BannerTexture#UiBookmark", this.BaseUrl, System.Threading.Thread.CurrentThread.CurrentCulture.Name);
                }
                // The banner element link also carries the active main menu's Name as
                // MainDirectoryName, so ActiveMainMenu must be set whenever an admin views the
                // page.
                oLinkUrl = string.Format("{0}Admin/Element/AddElement.aspx?Culture={1}&ActivePageMenuName=pAdminElementAddBanner&PageMode=UI&Element=Banner&MainDirectoryName={2}#UiBookmark", this.BaseUrl, System.Threading.Thread.CurrentThread.CurrentCulture.Name, this.mMenu.ActiveMainMenu.Name);

                oUI = new StringBuilder("");
                oUI.Append("<div class='Upload UploadMaxTwo' id='UploadPanelBanner'>");
                oUI.AppendFormat("<img class='Upload' id='UploadButtonBannerContainerCenterTexture' onclick='javascript:window.location=\"{0}\";' src='{1}images/upload-texture.gif' onmouseover='javascript:ShowMaskTexture(this,\"MaskBannerContainerCenterTexture\",\"BannerContainerCenter\");' onmouseout='javascript:HideMaskTexture(this,\"MaskBannerContainerCenterTexture\");' alt='{2}' title='{2}'  />", CommonHelper.HtmlEscape(oUrl), CommonHelper.HtmlEscape(this.BaseUrl), CommonHelper.HtmlEscape(CommonHelper.GetResourceString("PageOpen_CS_Render_UploadBannerContainerCenterTextureTitle", "上传 Banner 区域背景纹理图片")));
                oUI.AppendFormat("<img class='Upload' id='UploadButtonBanner' onclick='javascript:window.location=\"{0}\";' src='{1}images/upload-element.gif' onmouseover='javascript:ShowMaskElement(this,\"MaskBanner\",\"BannerContainerCenter\");' onmouseout='javascript:HideMaskElement(this,\"MaskBanner\");' alt='{2}' title='{2}'  />", CommonHelper.HtmlEscape(oLinkUrl), CommonHelper.HtmlEscape(this.BaseUrl), CommonHelper.HtmlEscape(CommonHelper.GetResourceString("PageOpen_CS_Render_UploadBannerTitle", "上传 Banner")));
                oUI.Append("</div>");
                oUI.AppendFormat("<div class='ToggleMaxMin ToggleMaxMinMax' id='ToggleUploadPanelBanner' onclick='javascript:ToggleMaxTwoMin(this,\"UploadPanelBanner\");' title='{0}'></div>", CommonHelper.HtmlEscape(CommonHelper.GetResourceString("PageOpen_CS_Render_TextureElementUploadsMaxMin", "最大化/最小化")));
                oUI.AppendFormat(@"<div class='MaskTexture' id='MaskBannerContainerCenterTexture'></div>");
                oUI.AppendFormat(@"<div class='MaskElement' id='MaskBanner'></div>");

                oPortalHashTable.Add("BannerContainerCenterAction", oAction);
                oPortalHashTable.Add("BannerContainerCenterUI", oUI.ToString());
                #endregion

                #region BannerContainerLeft
                oAction = "onmouseover='javascript:ShowUpload(\"UploadPanelBannerContainerLeft\",\"ToggleUploadPanelBannerContainerLeft\",\"BannerContainerLeft\",2);' onmouseout='javascript:HideUpload(\"UploadPanelBannerContainerLeft\",\"ToggleUploadPanelBannerContainerLeft\");' ";
                if (pGridLayout)
                {
                    oUrl = string.Format("{0}Admin/GridLayout/AddGridLayout.aspx?Culture={1}&ActivePageMenuName=pAdminGridLayoutAddBannerLeftTexture&Grid=BannerLeftTexture#UiBookmark", this.BaseUrl, System.Threading.Thread.CurrentThread.CurrentCulture.Name);
                }
                else
                {
                    oUrl = "";
                }

                oUI = new StringBuilder("");
                oUI.Append("<div class='Upload UploadMax' id='UploadPanelBannerContainerLeft'>");
                oUI.AppendFormat("<img class='Upload' id='UploadButtonBannerContainerLeft' onclick='javascript:window.location=\"{0}\";' src='{1}images/upload-texture.gif' onmouseover='javascript:ShowMaskTexture(this,\"MaskBannerContainerLeft\",\"BannerContainerLeft\");' onmouseout='javascript:HideMaskTexture(this,\"MaskBannerContainerLeft\");' alt='{2}' title='{2}'  />", CommonHelper.HtmlEscape(oUrl), CommonHelper.HtmlEscape(this.BaseUrl), CommonHelper.HtmlEscape(CommonHelper.GetResourceString("PageOpen_CS_Render_UploadBannerContainerLeftTextureTitle", "上传 Banner 左边延伸区域背景纹理图片")));
                oUI.Append("</div>");
                oUI.AppendFormat("<div class='ToggleMaxMin ToggleMaxMinMax' id='ToggleUploadPanelBannerContainerLeft' onclick='javascript:ToggleMaxMin(this,\"UploadPanelBannerContainerLeft\");' title='{0}'></div>", CommonHelper.HtmlEscape(CommonHelper.GetResourceString("PageOpen_CS_Render_TextureElementUploadsMaxMin", "最大化/最小化")));
                oUI.AppendFormat(@"<div class='MaskTexture' id='MaskBannerContainerLeft'></div>");

                oPortalHashTable.Add("BannerContainerLeftAction", oAction);
                oPortalHashTable.Add("BannerContainerLeftUI", oUI.ToString());
                #endregion

                #region BannerContainerRight
                oAction = "onmouseover='javascript:ShowUpload(\"UploadPanelBannerContainerRight\",\"ToggleUploadPanelBannerContainerRight\",\"BannerContainerRight\",1);' onmouseout='javascript:HideUpload(\"UploadPanelBannerContainerRight\",\"ToggleUploadPanelBannerContainerRight\");' ";
                if (pGridLayout)
                {
                    oUrl = string.Format("{0}Admin/GridLayout/AddGridLayout.aspx?Culture={1}&ActivePageMenuName=pAdminGridLayoutAddBannerRightTexture&Grid=BannerRightTexture#UiBookmark", this.BaseUrl, System.Threading.Thread.CurrentThread.CurrentCulture.Name);
                }
                else
                {
                    oUrl = "";
                }

                oUI = new StringBuilder("");
                oUI.Append("<div class='Upload UploadMax' id='UploadPanelBannerContainerRight'>");
                oUI.AppendFormat("<img class='Upload' id='UploadButtonBannerContainerRight' onclick='javascript:window.location=\"{0}\";' src='{1}images/upload-texture.gif' onmouseover='javascript:ShowMaskTexture(this,\"MaskBannerContainerRight\",\"BannerContainerRight\");' onmouseout='javascript:HideMaskTexture(this,\"MaskBannerContainerRight\");' alt='{2}' title='{2}'  />", CommonHelper.HtmlEscape(oUrl), CommonHelper.HtmlEscape(this.BaseUrl), CommonHelper.HtmlEscape(CommonHelper.GetResourceString("PageOpen_CS_Render_UploadBannerContainerRightTextureTitle", "上传 Banner 右边延伸区域背景纹理图片")));
                oUI.Append("</div>");
                oUI.AppendFormat("<div class='ToggleMaxMin ToggleMaxMinMax' id='ToggleUploadPanelBannerContainerRight' onclick='javascript:ToggleMaxMin(this,\"UploadPanelBannerContainerRight\");' title='{0}'></div>", CommonHelper.HtmlEscape(CommonHelper.GetResourceString("PageOpen_CS_Render_TextureElementUploadsMaxMin", "最大化/最小化")));
                oUI.AppendFormat(@"<div class='MaskTexture' id='MaskBannerContainerRight'></div>");

                oPortalHashTable.Add("BannerContainerRightAction", oAction);
                oPortalHashTable.Add("BannerContainerRightUI", oUI.ToString());
                #endregion
                
                #region BreadcrumbContainer
                oAction = "onmouseover='javascript:ShowUpload(\"UploadPanelBreadcrumbContainer\",\"ToggleUploadPanelBreadcrumbContainer\",\"BreadcrumbContainer\",2);' onmouseout='javascript:HideUpload(\"UploadPanelBreadcrumbContainer\",\"ToggleUploadPanelBreadcrumbContainer\");' ";
                if (pGridLayout)
                {
                    oUrl = string.Format("{0}Admin/GridLayout/AddGridLayout.aspx?Culture={1}&ActivePageMenuName=pAdminGridLayoutAddBreadcrumbTexture&Grid=BreadcrumbTexture#UiBookmark", this.BaseUrl, System.Threading.Thread.CurrentThread.CurrentCulture.Name);
                }
                else
                {
                    oUrl = string.Format("{0}Admin/Element/AddTexture.aspx?Culture={1}&ActivePageMenuName=pAdminTextureAddBreadcrumbTexture&Grid=BreadcrumbTexture#UiBookmark", this.BaseUrl, System.Threading.Thread.CurrentThread.CurrentCulture.Name);
                }

                oUI = new StringBuilder("");
                oUI.Append("<div class='Upload UploadMax' id='UploadPanelBreadcrumbContainer'>");
                oUI.AppendFormat("<img class='Upload' id='UploadButtonBreadcrumbContainer' onclick='javascript:window.location=\"{0}\";' src='{1}images/upload-texture.gif' onmouseover='javascript:ShowMaskTexture(this,\"MaskBreadcrumbContainer\",\"BreadcrumbContainer\");' onmouseout='javascript:HideMaskTexture(this,\"MaskBreadcrumbContainer\");' alt='{2}' title='{2}'  />", CommonHelper.HtmlEscape(oUrl), CommonHelper.HtmlEscape(this.BaseUrl), CommonHelper.HtmlEscape(CommonHelper.GetResourceString("PageOpen_CS_Render_UploadBreadcrumbContainerTextureTitle", "上传面包屑导航区域背景纹理图片")));
                oUI.Append("</div>");
                oUI.AppendFormat("<div class='ToggleMaxMin ToggleMaxMinMax' id='ToggleUploadPanelBreadcrumbContainer' onclick='javascript:ToggleMaxMin(this,\"UploadPanelBreadcrumbContainer\");' title='{0}'></div>", CommonHelper.HtmlEscape(CommonHelper.GetResourceString("PageOpen_CS_Render_TextureElementUploadsMaxMin", "最大化/最小化")));
                oUI.AppendFormat(@"<div class='MaskTexture' id='MaskBreadcrumbContainer'></div>");

                oPortalHashTable.Add("BreadcrumbContainerAction", oAction);
                oPortalHashTable.Add("BreadcrumbContainerUI", oUI.ToString());
                #endregion

                #region BreadcrumbContainerWithoutSideBar
                // This entry reuses the breadcrumb panel's element ids and ShowUpload arguments;
                // only its keys, URL and tooltip differ. Placing both breadcrumb entries on one
                // page would repeat the same ids.
                oAction = "onmouseover='javascript:ShowUpload(\"UploadPanelBreadcrumbContainer\",\"ToggleUploadPanelBreadcrumbContainer\",\"BreadcrumbContainer\",2);' onmouseout='javascript:HideUpload(\"UploadPanelBreadcrumbContainer\",\"ToggleUploadPanelBreadcrumbContainer\");' ";
                if (pGridLayout)
                {
                    oUrl = string.Format("{0}Admin/GridLayout/AddGridLayout.aspx?Culture={1}&ActivePageMenuName=pAdminGridLayoutAddBreadcrumbWithoutSideBarTexture&Grid=BreadcrumbWithoutSideBarTexture#UiBookmark", this.BaseUrl, System.Threading.Thread.CurrentThread.CurrentCulture.Name);
                }
                else
                {
                    oUrl = string.Format("{0}Admin/Element/AddTexture.aspx?Culture={1}&ActivePageMenuName=pAdminTextureAddBreadcrumbWithoutSideBarTexture&Grid=BreadcrumbWithoutSideBarTexture#UiBookmark", this.BaseUrl, System.Threading.Thread.CurrentThread.CurrentCulture.Name);
                }

                oUI = new StringBuilder("");
                oUI.Append("<div class='Upload UploadMax' id='UploadPanelBreadcrumbContainer'>");
                oUI.AppendFormat("<img class='Upload' id='UploadButtonBreadcrumbContainer' onclick='javascript:window.location=\"{0}\";' src='{1}images/upload-texture.gif' onmouseover='javascript:ShowMaskTexture(this,\"MaskBreadcrumbContainer\",\"BreadcrumbContainer\");' onmouseout='javascript:HideMaskTexture(this,\"MaskBreadcrumbContainer\");' alt='{2}' title='{2}'  />", CommonHelper.HtmlEscape(oUrl), CommonHelper.HtmlEscape(this.BaseUrl), CommonHelper.HtmlEscape(CommonHelper.GetResourceString("PageOpen_CS_Render_UploadBreadcrumbContainerWithoutSideBarTextureTitle", "上传无侧边栏情形面包屑导航区域背景纹理图片")));
                oUI.Append("</div>");
                oUI.AppendFormat("<div class='ToggleMaxMin ToggleMaxMinMax' id='ToggleUploadPanelBreadcrumbContainer' onclick='javascript:ToggleMaxMin(this,\"UploadPanelBreadcrumbContainer\");' title='{0}'></div>", CommonHelper.HtmlEscape(CommonHelper.GetResourceString("PageOpen_CS_Render_TextureElementUploadsMaxMin", "最大化/最小化")));
                oUI.AppendFormat(@"<div class='MaskTexture' id='MaskBreadcrumbContainer'></div>");

                oPortalHashTable.Add("BreadcrumbContainerWithoutSideBarAction", oAction);
                oPortalHashTable.Add("BreadcrumbContainerWithoutSideBarUI", oUI.ToString());
                #endregion

                #region ContentContainerCenter
                oAction = "onmouseover='javascript:ShowUpload(\"UploadPanelContentContainerCenter\",\"ToggleUploadPanelContentContainerCenter\",\"ContentContainerCenter\",1);' onmouseout='javascript:HideUpload(\"UploadPanelContentContainerCenter\",\"ToggleUploadPanelContentContainerCenter\");' ";
                if (pGridLayout)
                {
                    oUrl = string.Format("{0}Admin/GridLayout/AddGridLayout.aspx?Culture={1}&ActivePageMenuName=pAdminGridLayoutAddContentAreaTexture&Grid=ContentAreaTexture#UiBookmark", this.BaseUrl, System.Threading.Thread.CurrentThread.CurrentCulture.Name);
                }
                else
                {
                    oUrl = string.Format("{0}Admin/Element/AddTexture.aspx?Culture={1}&ActivePageMenuName=pAdminTextureAddContentAreaTexture&Grid=ContentAreaTexture#UiBookmark", this.BaseUrl, System.Threading.Thread.CurrentThread.CurrentCulture.Name);
                }

                oUI = new StringBuilder("");
                oUI.Append("<div class='Upload UploadMax' id='UploadPanelContentContainerCenter'>");
                oUI.AppendFormat("<img class='Upload' id='UploadButtonContentContainerCenter' onclick='javascript:window.location=\"{0}\";' src='{1}images/upload-texture.gif' onmouseover='javascript:ShowMaskTexture(this,\"MaskContentContainerCenter\",\"ContentContainerCenter\");' onmouseout='javascript:HideMaskTexture(this,\"MaskContentContainerCenter\");' alt='{2}' title='{2}'  />", CommonHelper.HtmlEscape(oUrl), CommonHelper.HtmlEscape(this.BaseUrl), CommonHelper.HtmlEscape(CommonHelper.GetResourceString("PageOpen_CS_Render_UploadContentContainerCenterTextureTitle", "上传内容背景纹理图片")));
                oUI.Append("</div>");
                oUI.AppendFormat("<div class='ToggleMaxMin ToggleMaxMinMax' id='ToggleUploadPanelContentContainerCenter' onclick='javascript:ToggleMaxMin(this,\"UploadPanelContentContainerCenter\");' title='{0}'></div>", CommonHelper.HtmlEscape(CommonHelper.GetResourceString("PageOpen_CS_Render_TextureElementUploadsMaxMin", "最大化/最小化")));
                oUI.AppendFormat(@"<div class='MaskTexture' id='MaskContentContainerCenter'></div>");

                oPortalHashTable.Add("ContentContainerCenterAction", oAction);
                oPortalHashTable.Add("ContentContainerCenterUI", oUI.ToString());
                #endregion

                #region ContentContainerLeft
                oAction = "onmouseover='javascript:ShowUpload(\"UploadPanelContentContainerLeft\",\"ToggleUploadPanelContentContainerLeft\",\"ContentContainerLeft\",2);' onmouseout='javascript:HideUpload(\"UploadPanelContentContainerLeft\",\"ToggleUploadPanelContentContainerLeft\");' ";
                if (pGridLayout)
                {
                    oUrl = string.Format("{0}Admin/GridLayout/AddGridLayout.aspx?Culture={1}&ActivePageMenuName=pAdminGridLayoutAddContentAreaLeftTexture&Grid=ContentAreaLeftTexture#UiBookmark", this.BaseUrl, System.Threading.Thread.CurrentThread.CurrentCulture.Name);
                }
                else
                {
                    oUrl = "";
                }

                oUI = new StringBuilder("");
                oUI.Append("<div class='Upload UploadMax' id='UploadPanelContentContainerLeft'>");
                oUI.AppendFormat("<img class='Upload' id='UploadButtonContentContainerLeft' onclick='javascript:window.location=\"{0}\";' src='{1}images/upload-texture.gif' onmouseover='javascript:ShowMaskTexture(this,\"MaskContentContainerLeft\",\"ContentContainerLeft\");' onmouseout='javascript:HideMaskTexture(this,\"MaskContentContainerLeft\");' alt='{2}' title='{2}'  />", CommonHelper.HtmlEscape(oUrl), CommonHelper.HtmlEscape(this.BaseUrl), CommonHelper.HtmlEscape(CommonHelper.GetResourceString("PageOpen_CS_Render_UploadContentContainerLeftTextureTitle", "上传内容左边延伸区域背景纹理图片")));
                oUI.Append("</div>");
                oUI.AppendFormat("<div class='ToggleMaxMin ToggleMaxMinMax' id='ToggleUploadPanelContentContainerLeft' onclick='javascript:ToggleMaxMin(this,\"UploadPanelContentContainerLeft\");' title='{0}'></div>", CommonHelper.HtmlEscape(CommonHelper.GetResourceString("PageOpen_CS_Render_TextureElementUploadsMaxMin", "最大化/最小化")));
                oUI.AppendFormat(@"<div class='MaskTexture' id='MaskContentContainerLeft'></div>");

                oPortalHashTable.Add("ContentContainerLeftAction", oAction);
                oPortalHashTable.Add("ContentContainerLeftUI", oUI.ToString());
                #endregion

                #region ContentContainerCenterWithoutSideBar
                // Like the breadcrumb pair, this reuses the content-center ids and handlers and
                // differs only in keys, URL and tooltip, so using both entries on one page would
                // repeat those ids.
                oAction = "onmouseover='javascript:ShowUpload(\"UploadPanelContentContainerCenter\",\"ToggleUploadPanelContentContainerCenter\",\"ContentContainerCenter\",1);' onmouseout='javascript:HideUpload(\"UploadPanelContentContainerCenter\",\"ToggleUploadPanelContentContainerCenter\");' ";
                if (pGridLayout)
                {
                    oUrl = string.Format("{0}Admin/GridLayout/AddGridLayout.aspx?Culture={1}&ActivePageMenuName=pAdminGridLayoutAddContentAreaWithoutSideBarTexture&Grid=ContentAreaWithoutSideBarTexture#UiBookmark", this.BaseUrl, System.Threading.Thread.CurrentThread.CurrentCulture.Name);
                }
                else
                {
                    oUrl = string.Format("{0}Admin/Element/AddTexture.aspx?Culture={1}&ActivePageMenuName=pAdminTextureAddContentAreaWithoutSideBarTexture&Grid=ContentAreaWithoutSideBarTexture#UiBookmark", this.BaseUrl, System.Threading.Thread.CurrentThread.CurrentCulture.Name);
                }

                oUI = new StringBuilder("");
                oUI.Append("<div class='Upload UploadMax' id='UploadPanelContentContainerCenter'>");
                oUI.AppendFormat("<img class='Upload' id='UploadButtonContentContainerCenter' onclick='javascript:window.location=\"{0}\";' src='{1}images/upload-texture.gif' onmouseover='javascript:ShowMaskTexture(this,\"MaskContentContainerCenter\",\"ContentContainerCenter\");' onmouseout='javascript:HideMaskTexture(this,\"MaskContentContainerCenter\");' alt='{2}' title='{2}'  />", CommonHelper.HtmlEscape(oUrl), CommonHelper.HtmlEscape(this.BaseUrl), CommonHelper.HtmlEscape(CommonHelper.GetResourceString("PageOpen_CS_Render_UploadContentContainerCenterWithoutSideBarTextureTitle", "上传内容背景纹理图片（无侧边栏情形）")));
                oUI.Append("</div>");
                oUI.AppendFormat("<div class='ToggleMaxMin ToggleMaxMinMax' id='ToggleUploadPanelContentContainerCenter' onclick='javascript:ToggleMaxMin(this,\"UploadPanelContentContainerCenter\");' title='{0}'></div>", CommonHelper.HtmlEscape(CommonHelper.GetResourceString("PageOpen_CS_Render_TextureElementUploadsMaxMin", "最大化/最小化")));
                oUI.AppendFormat(@"<div class='MaskTexture' id='MaskContentContainerCenter'></div>");

                oPortalHashTable.Add("ContentContainerCenterWithoutSideBarAction", oAction);
                oPortalHashTable.Add("ContentContainerCenterWithoutSideBarUI", oUI.ToString());
                #endregion

                #region SideBar
                // The side bar has a texture page in both modes and a single texture button.
                oAction = "onmouseover='javascript:ShowUpload(\"UploadPanelSideBar\",\"ToggleUploadPanelSideBar\",\"SideBar\",1);' onmouseout='javascript:HideUpload(\"UploadPanelSideBar\",\"ToggleUploadPanelSideBar\");' ";
                if (pGridLayout)
                {
                    oUrl = string.Format("{0}Admin/GridLayout/AddGridLayout.aspx?Culture={1}&ActivePageMenuName=pAdminGridLayoutAddSideBarAreaTexture&Grid=SideBarAreaTexture#UiBookmark", this.BaseUrl, System.Threading.Thread.CurrentThread.CurrentCulture.Name);
                }
                else
                {
                    oUrl = string.Format("{0}Admin/Element/AddTexture.aspx?Culture={1}&ActivePageMenuName=pAdminTextureAddSideBarAreaTexture&Grid=SideBarAreaTexture#UiBookmark", this.BaseUrl, System.Threading.Thread.CurrentThread.CurrentCulture.Name);
                }

                oUI = new StringBuilder("");
                oUI.Append("<div class='Upload UploadMax' id='UploadPanelSideBar'>");
                oUI.AppendFormat("<img class='Upload' id='UploadButtonSideBarTexture' onclick='javascript:window.location=\"{0}\";' src='{1}images/upload-texture.gif' onmouseover='javascript:ShowMaskTexture(this,\"MaskSideBarTexture\",\"SideBar\");' onmouseout='javascript:HideMaskTexture(this,\"MaskSideBarTexture\");' alt='{2}' title='{2}'  />", CommonHelper.HtmlEscape(oUrl), CommonHelper.HtmlEscape(this.BaseUrl), CommonHelper.HtmlEscape(CommonHelper.GetResourceString("PageOpen_CS_Render_UploadSideBarTextureTitle", "上传侧边栏区域背景纹理图片")));
                oUI.Append("</div>");
                oUI.AppendFormat("<div class='ToggleMaxMin ToggleMaxMinMax' id='ToggleUploadPanelSideBar' onclick='javascript:ToggleMaxMin(this,\"UploadPanelSideBar\");' title='{0}'></div>", CommonHelper.HtmlEscape(CommonHelper.GetResourceString("PageOpen_CS_Render_TextureElementUploadsMaxMin", "最大化/最小化")));
                oUI.AppendFormat(@"<div class='MaskTexture' id='MaskSideBarTexture'></div>");

                oPortalHashTable.Add("SideBarAction", oAction);
                oPortalHashTable.Add("SideBarUI", oUI.ToString());
                #endregion
            }

            return oPortalHashTable;
        }

        /// <summary>
        /// 系统语言文化到 TinyMce 语言文化的映射
        /// </summary>
        /// <returns></returns>
        private string SystemCulture2TinyMceCultureMap(string pSystemCulture)
        {
            // Compares the trimmed, lower-cased culture name. "zh-CN" maps to "zh" and "zh-TW" to
            // "tw"; en-US, ja-JP, ko-KR and every other name, including the invariant culture's
            // empty name, map to "en". A null argument throws at Trim.
            string oTinyMceCulture = "en";
            string oSystemCulture = pSystemCulture.Trim().ToLower();
            if (oSystemCulture == "en-us")
            {
                oTinyMceCulture = "en";
            }
            else if (oSystemCulture == "zh-cn")
            {
                oTinyMceCulture = "zh";
            }
            else if (oSystemCulture == "zh-tw")
            {
                oTinyMceCulture = "tw";
            }
            else if (oSystemCulture == "ja-jp")
            {
                oTinyMceCulture = "en";
            }
            else if (oSystemCulture == "ko-kr")
            {
                oTinyMceCulture = "en";
            }
            else
            {
                oTinyMceCulture = "en";
            }

            return oTinyMceCulture;
        }

        /// <summary>
        /// 系统语言文化到 Ueditor 语言文化的映射
        /// </summary>
        /// <returns></returns>
        private string SystemCulture2UeditorCultureMap(string pSystemCulture)
        {
            // Uses the same scheme, but zh-CN and zh-TW keep their lower-cased forms "zh-cn" and
            // "zh-tw"; every other name gives "en". A null argument throws at Trim.
            string oUeditorCulture = "en";
            string oSystemCulture = pSystemCulture.Trim().ToLower();
            if (oSystemCulture == "en-us")
            {
                oUeditorCulture = "en";
            }
            else if (oSystemCulture == "zh-cn")
            {
                oUeditorCulture = "zh-cn";
            }
            else if (oSystemCulture == "zh-tw")
            {
                oUeditorCulture = "zh-tw";
            }
            else if (oSystemCulture == "ja-jp")
            {
                oUeditorCulture = "en";
            }
            else if (oSystemCulture == "ko-kr")
            {
                oUeditorCulture = "en";
            }
            else
            {
                oUeditorCulture = "en";
            }

            return oUeditorCulture;
        }

        /// <summary>
        /// My CSS 元素到 TinyMce CSS 元素的映射
        /// </summary>
        /// <returns></returns>
        private string MyCss2TinyMceCssMap(string pItems)
        {
            // Turns class selectors found in the MyCss option into TinyMCE style-list properties
            // for the requested items, given as a comma-separated list of "table", "image" and
            // "link". Items are compared exactly, so " image" with a leading space or "Table"
            // matches nothing, and unknown items add nothing. Each recognised item adds at most
            // one property line per selector kind.
            StringBuilder oTempStringBuilder = new StringBuilder("");

            string oMyCss = CommonHelper.GetOption("MyCss");
            Regex oRegex = null;
            MatchCollection oMatchCollection = null;
            string oTinyItems = "";
            foreach (string tItem in pItems.Split(','))
            {
                switch(tItem)
                {
                    case "table":
                        {
                            // The lookbehind takes the text right after "table." up to a "{" that
                            // opens a non-empty rule, so "table.grid{border:0}" yields "grid".
                            // Each match is added as "grid=grid;", which gives the same name as
                            // both the title and the class in the editor's list.
                            oRegex = new Regex(@"(?<=table\.)[^\{]+(?=\{[^\}]+\})", RegexOptions.IgnoreCase);
                            oMatchCollection = oRegex.Matches(oMyCss);
                            oTinyItems = "";
                            foreach (Match tMatch in oMatchCollection)
                            {
                                oTinyItems = string.Format("{0}{1}={1};", oTinyItems, tMatch.Value);
                            }
                            oTinyItems = oTinyItems.Trim();
                            oTinyItems = CommonHelper.TrimEndChar(oTinyItems, ';');
                            // Only a non-blank list produces a property line, so a MyCss without
                            // matching selectors adds nothing for this item.
                            if (oTinyItems.Trim().Length > 0)
                            {
                                oTempStringBuilder.AppendFormat("table_styles : \"{0}\", \n", oTinyItems);
                            }

                            // td selectors feed table_cell_styles in the same way, so both table
                            // properties come from the single "table" item.
                            oRegex = new Regex(@"(?<=td\.)[^\{]+(?=\{[^\}]+\})", RegexOptions.IgnoreCase);
                            oMatchCollection = oRegex.Matches(oMyCss);
                            oTinyItems = "";
                            foreach (Match tMatch in oMatchCollection)
                            {
                                oTinyItems = string.Format("{0}{1}={1};", oTinyItems, tMatch.Value);
                            }
                            oTinyItems = oTinyItems.Trim();
                            oTinyItems = CommonHelper.TrimEndChar(oTinyItems, ';');
                            if (oTinyItems.Trim().Length > 0)
                            {
                                oTempStringBuilder.AppendFormat("table_cell_styles : \"{0}\", \n", oTinyItems);
                            }

                            break;
                        }
                    case "image":
                        {
                            // img selectors become advimage_styles for the "image" item, built the
                            // same way as the table list.
                            oRegex = new Regex(@"(?<=img\.)[^\{]+(?=\{[^\}]+\})", RegexOptions.IgnoreCase);
                            oMatchCollection = oRegex.Matches(oMyCss);
                            oTinyItems = "";
                            foreach (Match tMatch in oMatchCollection)
                            {
                                oTinyItems = string.Format("{0}{1}={1};", oTinyItems, tMatch.Value);
                            }
                            oTinyItems = oTinyItems.Trim();
                            oTinyItems = CommonHelper.TrimEndChar(oTinyItems, ';');
                            if (oTinyItems.Trim().Length > 0)
                            {
                                oTempStringBuilder.AppendFormat("advimage_styles : \"{0}\", \n", oTinyItems);
                            }

                            break;
                        }
                    case "link":
                        {
                            // a selectors become advlink_styles for the "link" item, built the
                            // same way as the table list.
                            oRegex = new Regex(@"(?<=a\.)[^\{]+(?=\{[^\}]+\})", RegexOptions.IgnoreCase);
                            oMatchCollection = oRegex.Matches(oMyCss);
                            oTinyItems = "";
                            foreach (Match tMatch in oMatchCollection)
                            {
                                oTinyItems = string.Format("{0}{1}={1};", oTinyItems, tMatch.Value);
                            }
                            oTinyItems = oTinyItems.Trim();
                            oTinyItems = CommonHelper.TrimEndChar(oTinyItems, ';');
                            if (oTinyItems.Trim().Length > 0)
                            {
                                oTempStringBuilder.AppendFormat("advlink_styles : \"{0}\", \n", oTinyItems);
                            }

                            break;
                        }
                }

            }
            
            return oTempStringBuilder.ToString();
        }

	}
}
