using System;
using System.Collections;
using System.IO;
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;
using PortalComponent;
using PortalComponent.BL.Admin;
using PortalComponent.UI.Menu;
using System.Web;
using PortalComponent.UI.Admin.Element;
namespace PortalComponent.UI.Admin.Element
{
    /// <summary>
    /// Holds one editing request's state in plain fields. Render and
    /// BuildStoredProcedureParameterValues both default a blank Element to Logo, so one instance
    /// can render the form and later read the postback for the same element. Only the branch
    /// matching the current element fills its members; the members of every other element stay as
    /// they were, null by default.
    /// </summary>
    public class ElementUI : PortalComponentBase
    {
        #region 变量
        #region 属性变量
        /// <summary>
        /// Logical prefix joined to the names from the CommonHelper naming helpers to form image
        /// paths, which are then mapped with Server.MapPath for existence checks. It is also the
        /// base of the src and icon URLs emitted here. With the default empty string, every path
        /// becomes just the bare file name.
        /// </summary>
        private string mClientImagesLogicalPath = "";
        /// <summary>
        /// Selects the branch in Render, RenderElement and BuildStoredProcedureParameterValues, and
        /// is echoed into every banner layer URL. It is compared trimmed and lower-cased, so "
        /// banner" and "BANNER" both select Banner, and a blank value is overwritten with "Logo" in
        /// the field itself. A value matching no branch makes Render emit only the bookmark anchor
        /// and makes BuildStoredProcedureParameterValues fill nothing.
        /// </summary>
        private string mElement = "";
        /// <summary>
        /// An empty or blank name means the global banner: default banner file naming and the plain
        /// option keys such as BannerMap. A non-blank name switches to directory-specific file
        /// names and asks Menu whether the directory is an admin menu, which chooses between the
        /// Admin-prefixed options and the per-directory values from UIHelper.
        /// </summary>
        private string mMainDirectoryName = "";
        public Menu.Menu Menu = null;
        #endregion

        #region 窗体变量
        /// <summary>
        /// Per-culture banner layer selection. CommonHelper.BannerLayerResolve reads a layer number
        /// from it for a given culture, and RenderBannerLayer rewrites its "culture:number" parts
        /// with a regex to build navigation URLs. Render fills it from
        /// CommonHelper.BannerLayerInitialization when it is blank, so later resolution has a
        /// string to work on.
        /// </summary>
        public string BannerLayer = "";
        /// <summary>
        /// The layer selection that was on screen when the form was submitted. Every link in
        /// RenderBannerLayer sends the unmodified BannerLayer under this name.
        /// BuildStoredProcedureParameterValues resolves upload file names from it, so a new banner
        /// image is named for the layer being edited rather than the layer being navigated to.
        /// </summary>
        public string BannerLayer2Save = "";
        #endregion

        #region 委托变量
        /// <summary>
        /// Each of these ten lists is filled only by BuildStoredProcedureParameterValues, and only
        /// for the element in mElement. Each list has one entry per CommonHelper.Cultures entry, in
        /// that order, and an entry is the HttpPostedFile for that culture or null when no usable
        /// file was posted.
        /// </summary>
        private ArrayList mLogo = null;
        private ArrayList mPrintFriendlyLogo = null;
        private ArrayList mBanner = null;
        private ArrayList mCopyrightIcon = null;
        private ArrayList mFavicon = null;
        private ArrayList mCustomizedBulletIcon = null;
        private ArrayList mCustomizedInActiveSubMenuIcon = null;
        private ArrayList mCustomizedActiveSubMenuIcon = null;
        private ArrayList mCustomizedInActivePageMenuIcon = null;
        private ArrayList mCustomizedActivePageMenuIcon = null;
        /// <summary>
        /// Multi-culture string produced by CommonHelper.MultiCultureOptionValueBuild from the
        /// trimmed textLogoMap_&lt;culture&gt; form fields. It is set only when the element is
        /// Logo.
        /// </summary>
        private string mLogoMap = "";
        /// <summary>
        /// Built the same way from the textBannerMap_&lt;culture&gt; fields, one entry per culture,
        /// when the element is Banner.
        /// </summary>
        private string mBannerMap = "";
        /// <summary>
        /// Built from the textBannerContentLayer_&lt;culture&gt; fields when the element is Banner.
        /// It is the text placed above the banner image for each culture.
        /// </summary>
        private string mBannerContentLayer = "";
        private string mCopyrightIconMap = "";
        /// <summary>
        /// Each name list runs parallel to the file list of the same element: index i matches the
        /// same culture. An entry is "" where no file was posted. Otherwise it is the client image
        /// path followed by the helper-generated name, which carries the uploaded file's extension
        /// without its dot.
        /// </summary>
        private ArrayList mLogoName = null;
        private ArrayList mPrintFriendlyLogoName = null;
        private ArrayList mBannerName = null;
        private ArrayList mCopyrightIconName = null;
        private ArrayList mFaviconName = null;
        private ArrayList mCustomizedBulletIconName = null;
        private ArrayList mCustomizedInActiveSubMenuIconName = null;
        private ArrayList mCustomizedActiveSubMenuIconName = null;
        private ArrayList mCustomizedInActivePageMenuIconName = null;
        private ArrayList mCustomizedActivePageMenuIconName = null;
        #endregion
        #endregion

        #region 属性
        /// <summary>
        /// Used both as a disk-lookup prefix (through MapPath) and as a URL prefix in img src
        /// attributes, so it must work in both roles.
        /// </summary>
        public string ClientImagesLogicalPath
        {
            get { return mClientImagesLogicalPath; }
            set { mClientImagesLogicalPath = value; }
        }

        /// <summary>
        /// The same branch selector that the private field documents. Set it before Render and
        /// before BuildStoredProcedureParameterValues.
        /// </summary>
        public string Element
        {
            get { return mElement; }
            set { mElement = value; }
        }

        public string MainDirectoryName
        {
            get { return mMainDirectoryName; }
            set { mMainDirectoryName = value; }
        }

        /// <summary>
        /// Readable after BuildStoredProcedureParameterValues has run for Logo. Its count equals
        /// the number of cultures, with null wherever that culture's tab had no file selected.
        /// </summary>
        public ArrayList Logo 
        {
            get { return mLogo; }
            set { mLogo = value; }
        }

        public ArrayList PrintFriendlyLogo
        {
            get { return mPrintFriendlyLogo; }
            set { mPrintFriendlyLogo = value; }
        }

        /// <summary>
        /// After a Banner postback, index i holds the file for culture i. The name for that file is
        /// at the same index of BannerName.
        /// </summary>
        public ArrayList Banner
        {
            get { return mBanner; }
            set { mBanner = value; }
        }

        public ArrayList CopyrightIcon
        {
            get { return mCopyrightIcon; }
            set { mCopyrightIcon = value; }
        }

        public ArrayList Favicon
        {
            get { return mFavicon; }
            set { mFavicon = value; }
        }

        public ArrayList CustomizedBulletIcon
        {
            get { return mCustomizedBulletIcon; }
            set { mCustomizedBulletIcon = value; }
        }
        
        public ArrayList CustomizedInActiveSubMenuIcon
        {
            get { return mCustomizedInActiveSubMenuIcon; }
            set { mCustomizedInActiveSubMenuIcon = value; }
        }

        public ArrayList CustomizedActiveSubMenuIcon
        {
            get { return mCustomizedActiveSubMenuIcon; }
            set { mCustomizedActiveSubMenuIcon = value; }
        }

        public ArrayList CustomizedInActivePageMenuIcon
        {
            get { return mCustomizedInActivePageMenuIcon; }
            set { mCustomizedInActivePageMenuIcon = value; }
        }

        public ArrayList CustomizedActivePageMenuIcon
        {
            get { return mCustomizedActivePageMenuIcon; }
            set { mCustomizedActivePageMenuIcon = value; }
        }

        /// <summary>
        /// Holds the combined per-culture hot-spot text. MultiCultureElement reads it back one
        /// culture at a time through CommonHelper.GetOption with a culture argument.
        /// </summary>
        public string LogoMap
        {
            get { return mLogoMap; }
            set { mLogoMap = value; }
        }

        public string BannerMap
        {
            get { return mBannerMap; }
            set { mBannerMap = value; }
        }

        /// <summary>
        /// Only set by a Banner postback. For each culture it is the trimmed text of that culture's
        /// content-layer text area.
        /// </summary>
        public string BannerContentLayer
        {
            get { return mBannerContentLayer; }
            set { mBannerContentLayer = value; }
        }
        
        public string CopyrightIconMap
        {
            get { return mCopyrightIconMap; }
            set { mCopyrightIconMap = value; }
        }
        
        /// <summary>
        /// Entries line up with Logo by index. An empty string marks a culture whose file slot was
        /// empty or whose posted file had no content.
        /// </summary>
        public ArrayList LogoName
        {
            get { return mLogoName; }
            set { mLogoName = value; }
        }
        
        public ArrayList PrintFriendlyLogoName
        {
            get { return mPrintFriendlyLogoName; }
            set { mPrintFriendlyLogoName = value; }
        }

        /// <summary>
        /// Banner names embed the layer number resolved from BannerLayer2Save for each culture, and
        /// the directory name when one is set.
        /// </summary>
        public ArrayList BannerName
        {
            get { return mBannerName; }
            set { mBannerName = value; }
        }

        public ArrayList CopyrightIconName
        {
            get { return mCopyrightIconName; }
            set { mCopyrightIconName = value; }
        }

        public ArrayList FaviconName
        {
            get { return mFaviconName; }
            set { mFaviconName = value; }
        }

        public ArrayList CustomizedBulletIconName
        {
            get { return mCustomizedBulletIconName; }
            set { mCustomizedBulletIconName = value; }
        }

        public ArrayList CustomizedInActiveSubMenuIconName
        {
            get { return mCustomizedInActiveSubMenuIconName; }
            set { mCustomizedInActiveSubMenuIconName = value; }
        }

        public ArrayList CustomizedActiveSubMenuIconName
        {
            get { return mCustomizedActiveSubMenuIconName; }
            set { mCustomizedActiveSubMenuIconName = value; }
        }

        public ArrayList CustomizedInActivePageMenuIconName
        {
            get { return mCustomizedInActivePageMenuIconName; }
            set { mCustomizedInActivePageMenuIconName = value; }
        }

        public ArrayList CustomizedActivePageMenuIconName
        {
            get { return mCustomizedActivePageMenuIconName; }
            set { mCustomizedActivePageMenuIconName = value; }
        }
        #endregion
        #region 过程
        #region ElementUI 过程
        /// <summary>
        /// Leaves UserName, BaseUrl, ThisContextPage and the image path at their defaults. Callers
        /// then assign them through the properties before rendering.
        /// </summary>
        public ElementUI()
        {

        }

        /// <summary>
        /// Copies the request context into the base-class members and the image path. Element,
        /// MainDirectoryName, Menu and the banner layer strings still have to be set separately.
        /// </summary>
        public ElementUI(string pUserName, string pBaseUrl, string pThisContextPage, string pClientImagesLogicalPath)
        {
            UserName = pUserName;
            BaseUrl = pBaseUrl;
            ThisContextPage = pThisContextPage;
            mClientImagesLogicalPath = pClientImagesLogicalPath;
        }
        #endregion

        #region Render 过程
        /// <summary>
        /// Emits a bookmark anchor followed by one grid for the selected element. Each branch
        /// writes a resource-text header, a one-row table whose cell holds the multi-culture tab
        /// set, and a resource-text footer. Only one branch runs per call, so the shared
        /// PortalInput receives a single AddMisc. Any exception is rethrown to the caller.
        /// </summary>
        public string Render()
        {
            // Starts empty. An element name matching no branch leaves only the bookmark anchor in
            // the result.
            string renderResult = "";

            try
            {
                #region 变量
                // One PortalInput serves whichever branch runs. It collects the table cell through
                // AddMisc and its Render output becomes the row's content.
                PortalInput.PortalInput tPortalInput = new PortalInput.PortalInput();
                System.Text.StringBuilder tLogo = new System.Text.StringBuilder("");
                System.Text.StringBuilder tPrintFriendlyLogo = new System.Text.StringBuilder("");
                System.Text.StringBuilder tBanner = new System.Text.StringBuilder("");
                System.Text.StringBuilder tCopyrightIcon = new System.Text.StringBuilder("");
                System.Text.StringBuilder tFavicon = new System.Text.StringBuilder("");
                System.Text.StringBuilder tCustomizedBulletIcon = new System.Text.StringBuilder("");
                System.Text.StringBuilder tCustomizedInActiveSubMenuIcon = new System.Text.StringBuilder("");
                System.Text.StringBuilder tCustomizedActiveSubMenuIcon = new System.Text.StringBuilder("");
                System.Text.StringBuilder tCustomizedInActivePageMenuIcon = new System.Text.StringBuilder("");
                System.Text.StringBuilder tCustomizedActivePageMenuIcon = new System.Text.StringBuilder("");
                #endregion
                #region 书签
                // Every banner layer URL built in RenderBannerLayer ends with #UiBookmark. After
                // such a postback the browser scrolls back to this anchor at the top of the
                // element grid.
                renderResult += "<a name='UiBookmark' id='UiBookmark'></a>";
                #endregion

                #region 主体
                #region Logo
                // Writes the default back into the field, so a later
                // BuildStoredProcedureParameterValues call on this instance sees "Logo" as well.
                if (mElement.Trim() == "") mElement = "Logo";

                // Trim plus ToLower on both sides makes the match case-insensitive. The literal on
                // the right is written in mixed case only for readability.
                if (mElement.Trim().ToLower() == "Logo".ToLower())
                {
                    // CommonHelper.GetResourceString receives a key and a fallback text. The
                    // fallback is used when no localized resource text is returned.
                    PortalDataPresentation.PortalRoundCornerGrid tPortalRoundCornerGridHeader = new PortalDataPresentation.PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridHeader, CommonHelper.GetResourceString("Element_UI_Render_Logo", "Logo"));
                    tLogo.Append(tPortalRoundCornerGridHeader.Render());

                    tLogo.Append("<table id='ElementLogo' width='100%' border='0' cellspacing='0' cellpadding='8'>\n");
                    tLogo.Append("<tr>\n");
                    // The whole multi-culture tab set from MultiCultureElement("Logo") becomes the
                    // content of one table cell. The string passed to TableCellBorderWidthStyle
                    // picks that cell's border style.
                    tPortalInput.AddMisc("<td class='GridNormal' " + CommonHelper.TableCellBorderWidthStyle("BLR") + ">" + MultiCultureElement("Logo") + "</td>\n");
                    tLogo.Append(tPortalInput.Render());
                    tLogo.Append("</tr>\n");

                    // The footer grid carries the element's description text, looked up through
                    // its own resource key.
                    PortalDataPresentation.PortalRoundCornerGrid tPortalRoundCornerGridFooter = new PortalDataPresentation.PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridFooter, CommonHelper.GetResourceString("Element_UI_Render_LogoDescription", "Description"));
                    tLogo.Append(tPortalRoundCornerGridFooter.Render());

                    tLogo.Append("<br/>\n");

                    renderResult += tLogo.ToString();
                }
                #endregion
                #region 打印友好 Logo
                else if (mElement.Trim().ToLower() == "PrintFriendlyLogo".ToLower())
                {
                    // Same layout as the Logo branch. Only the resource keys, the table id and the
                    // element name handed to MultiCultureElement change.
                    PortalDataPresentation.PortalRoundCornerGrid tPortalRoundCornerGridHeader = new PortalDataPresentation.PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridHeader, CommonHelper.GetResourceString("Element_UI_Render_PrintFriendlyLogo", "Print Friendly Logo"));
                    tPrintFriendlyLogo.Append(tPortalRoundCornerGridHeader.Render());

                    tPrintFriendlyLogo.Append("<table id='ElementPrintFriendlyLogo' width='100%' border='0' cellspacing='0' cellpadding='8'>\n");
                    tPrintFriendlyLogo.Append("<tr>\n");
                    tPortalInput.AddMisc("<td class='GridNormal' " + CommonHelper.TableCellBorderWidthStyle("BLR") + ">" + MultiCultureElement("PrintFriendlyLogo") + "</td>\n");
                    tPrintFriendlyLogo.Append(tPortalInput.Render());
                    tPrintFriendlyLogo.Append("</tr>\n");

                    PortalDataPresentation.PortalRoundCornerGrid tPortalRoundCornerGridFooter = new PortalDataPresentation.PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridFooter, CommonHelper.GetResourceString("Element_UI_Render_PrintFriendlyLogoDescription", "Description"));
                    tPrintFriendlyLogo.Append(tPortalRoundCornerGridFooter.Render());

                    tPrintFriendlyLogo.Append("<br/>\n");
                    renderResult += tPrintFriendlyLogo.ToString();
                }
                #endregion
                #region Banner
                else if (mElement.Trim().ToLower() == "Banner".ToLower())
                {
                    // Initializing here gives BannerLayerResolve and the regex rewrites in
                    // RenderBannerLayer a populated string. It also makes MultiCultureElement emit
                    // the BannerLayer anchor, which needs a non-empty BannerLayer.
                    if (BannerLayer.Trim().Length == 0) BannerLayer = CommonHelper.BannerLayerInitialization();

                    string tPortalInfo = "";
                    // The header shows the banner's scope. A directory name is HTML-escaped and
                    // colored with the GridTitleHoverFontColor option between two resource texts,
                    // while a blank directory shows the global resource text in the same color.
                    if (mMainDirectoryName.Trim().Length > 0)
                        tPortalInfo = string.Format("{0} <span style='color:{3}'>{1}</span> {2}", 
                                CommonHelper.GetResourceString("Element_UI_Render_BannerUnder1", "位于栏目"), 
                                CommonHelper.HtmlEscape(mMainDirectoryName),
                                CommonHelper.GetResourceString("Element_UI_Render_BannerUnder2", "下"),
                                CommonHelper.GetOption("GridTitleHoverFontColor")
                            );
                    else
                        tPortalInfo = string.Format("<span style='color:{1}'>{0}</span>", CommonHelper.GetResourceString("Element_UI_Render_BannerGlobal", "全局"), CommonHelper.GetOption("GridTitleHoverFontColor"));
                    // Header text is the "Banner" resource followed by " - " and the scope text,
                    // so a directory banner and the global banner look different in the title.
                    PortalDataPresentation.PortalRoundCornerGrid tPortalRoundCornerGridHeader = new PortalDataPresentation.PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridHeader, string.Format("{0} - {1}",CommonHelper.GetResourceString("Element_UI_Render_Banner", "Banner"), tPortalInfo));
                    tBanner.Append(tPortalRoundCornerGridHeader.Render());

                    tBanner.Append("<table id='ElementBanner' width='100%' border='0' cellspacing='0' cellpadding='8'>\n");
                    tBanner.Append("<tr>\n");
                    tPortalInput.AddMisc("<td class='GridNormal' " + CommonHelper.TableCellBorderWidthStyle("BLR") + ">" + MultiCultureElement("Banner") + "</td>\n");
                    tBanner.Append(tPortalInput.Render());
                    tBanner.Append("</tr>\n");

                    PortalDataPresentation.PortalRoundCornerGrid tPortalRoundCornerGridFooter = new PortalDataPresentation.PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridFooter, CommonHelper.GetResourceString("Element_UI_Render_BannerDescription", "Description"));
                    tBanner.Append(tPortalRoundCornerGridFooter.Render());

                    tBanner.Append("<br/>\n");

                    // Emits the client function that RenderBannerLayer's links call. It hides the
                    // clicked layer's number and icon, shows its wait image, points formAddElement
                    // at the given URL and submits that form, so the page must contain a form with
                    // that id.
                    tBanner.Append("<script type='text/javascript'>\n");
                    tBanner.Append("<!-- <![CDATA[\n");
                    tBanner.Append("function BannerLayerPaging(MainDirectoryName,CurrentCulture,CurrentBannerLayer,AddElementUrl)\n");
                    tBanner.Append("{\n");
                    // The element ids are rebuilt from the same pieces RenderBannerLayer uses. For
                    // directory "News", culture "zh-CN" and layer 2, the name part is "Newszh_CN2"
                    // and the id part is "zh_cn_2", which match spanBannerLayerNewszh_CN2 and
                    // free_menu_icon_bannerlayer_zh_cn_2.
                    tBanner.Append("var BannerLayerName=MainDirectoryName+CurrentCulture.replace(\"-\",\"_\")+CurrentBannerLayer;\n");
                    tBanner.Append("var BannerLayerId=CurrentCulture.replace(\"-\",\"_\").toLowerCase()+\"_\"+CurrentBannerLayer;\n");
                    tBanner.Append("document.getElementById(\"spanBannerLayer\"+BannerLayerName).style.display=\"none\";\n");
                    tBanner.Append("document.getElementById(\"free_menu_icon_bannerlayer_\"+BannerLayerId).style.display=\"none\";\n");
                    tBanner.Append("document.getElementById(\"imgBannerLayerWait\"+BannerLayerName).style.display=\"inline\";\n");
                    tBanner.Append("document.getElementById(\"formAddElement\").action=AddElementUrl;\n");
                    tBanner.Append("document.getElementById(\"formAddElement\").submit();\n");
                    tBanner.Append("}\n");
                    tBanner.Append("// ]]> -->\n");
                    tBanner.Append("</script>\n\n");

                    renderResult += tBanner.ToString();
                }
                #endregion
                #region Copyright 图案
                else if (mElement.Trim().ToLower() == "CopyrightIcon".ToLower())
                {
                    PortalDataPresentation.PortalRoundCornerGrid tPortalRoundCornerGridHeader = new PortalDataPresentation.PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridHeader, CommonHelper.GetResourceString("Element_UI_Render_CopyrightIcon", "版权与联系区图案"));
                    tCopyrightIcon.Append(tPortalRoundCornerGridHeader.Render());

                    tCopyrightIcon.Append("<table id='ElementCopyrightIcon' width='100%' border='0' cellspacing='0' cellpadding='8'>\n");
                    tCopyrightIcon.Append("<tr>\n");
                    tPortalInput.AddMisc("<td class='GridNormal' " + CommonHelper.TableCellBorderWidthStyle("BLR") + ">" + MultiCultureElement("CopyrightIcon") + "</td>\n");
                    tCopyrightIcon.Append(tPortalInput.Render());
                    tCopyrightIcon.Append("</tr>\n");

                    PortalDataPresentation.PortalRoundCornerGrid tPortalRoundCornerGridFooter = new PortalDataPresentation.PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridFooter, CommonHelper.GetResourceString("Element_UI_Render_CopyrightIconDescription", "Description"));
                    tCopyrightIcon.Append(tPortalRoundCornerGridFooter.Render());

                    tCopyrightIcon.Append("<br/>\n");
                    renderResult += tCopyrightIcon.ToString();
                }
                #endregion
                #region Favicon
                else if (mElement.Trim().ToLower() == "Favicon".ToLower())
                {
                    // Same layout again for the favicon. Its tabs later skip the hot-spot section
                    // because Favicon is in MultiCultureElement's exclusion list.
                    PortalDataPresentation.PortalRoundCornerGrid tPortalRoundCornerGridHeader = new PortalDataPresentation.PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridHeader, CommonHelper.GetResourceString("Element_UI_Render_Favicon", "站点收藏夹图标"));
                    tFavicon.Append(tPortalRoundCornerGridHeader.Render());

                    tFavicon.Append("<table id='ElementFavicon' width='100%' border='0' cellspacing='0' cellpadding='8'>\n");
                    tFavicon.Append("<tr>\n");
                    tPortalInput.AddMisc("<td class='GridNormal' " + CommonHelper.TableCellBorderWidthStyle("BLR") + ">" + MultiCultureElement("Favicon") + "</td>\n");
                    tFavicon.Append(tPortalInput.Render());
                    tFavicon.Append("</tr>\n");

                    PortalDataPresentation.PortalRoundCornerGrid tPortalRoundCornerGridFooter = new PortalDataPresentation.PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridFooter, CommonHelper.GetResourceString("Element_UI_Render_FaviconDescription", "Description"));
                    tFavicon.Append(tPortalRoundCornerGridFooter.Render());

                    tFavicon.Append("<br/>\n");
                    renderResult += tFavicon.ToString();
                }
                #endregion
                #region 内容引用项目符号
                else if (mElement.Trim().ToLower() == "CustomizedBulletIcon".ToLower())
                {
                    // Same layout for the bullet icon. Like the menu icon branches that follow,
                    // its tabs show only the file input and the existing images.
                    PortalDataPresentation.PortalRoundCornerGrid tPortalRoundCornerGridHeader = new PortalDataPresentation.PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridHeader, CommonHelper.GetResourceString("Element_UI_Render_CustomizedBulletIcon", "内容引用项目图标"));
                    tCustomizedBulletIcon.Append(tPortalRoundCornerGridHeader.Render());

                    tCustomizedBulletIcon.Append("<table id='ElementCustomizedBulletIcon' width='100%' border='0' cellspacing='0' cellpadding='8'>\n");
                    tCustomizedBulletIcon.Append("<tr>\n");
                    tPortalInput.AddMisc("<td class='GridNormal' " + CommonHelper.TableCellBorderWidthStyle("BLR") + ">" + MultiCultureElement("CustomizedBulletIcon") + "</td>\n");
                    tCustomizedBulletIcon.Append(tPortalInput.Render());
                    tCustomizedBulletIcon.Append("</tr>\n");

                    PortalDataPresentation.PortalRoundCornerGrid tPortalRoundCornerGridFooter = new PortalDataPresentation.PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridFooter, CommonHelper.GetResourceString("Element_UI_Render_CustomizedBulletIconDescription", "内容引用项目图标描述"));
                    tCustomizedBulletIcon.Append(tPortalRoundCornerGridFooter.Render());

                    tCustomizedBulletIcon.Append("<br/>\n");
                    renderResult += tCustomizedBulletIcon.ToString();
                }
                #endregion
                #region 非活动子菜单图标
                else if (mElement.Trim().ToLower() == "CustomizedInActiveSubMenuIcon".ToLower())
                {
                    // Same layout for the inactive sub-menu icon. Only the keys, the table id and
                    // the element name differ.
                    PortalDataPresentation.PortalRoundCornerGrid tPortalRoundCornerGridHeader = new PortalDataPresentation.PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridHeader, CommonHelper.GetResourceString("Element_UI_Render_CustomizedInActiveSubMenuIcon", "非活动子菜单图标"));
                    tCustomizedInActiveSubMenuIcon.Append(tPortalRoundCornerGridHeader.Render());

                    tCustomizedInActiveSubMenuIcon.Append("<table id='ElementCustomizedInActiveSubMenuIcon' width='100%' border='0' cellspacing='0' cellpadding='8'>\n");
                    tCustomizedInActiveSubMenuIcon.Append("<tr>\n");
                    tPortalInput.AddMisc("<td class='GridNormal' " + CommonHelper.TableCellBorderWidthStyle("BLR") + ">" + MultiCultureElement("CustomizedInActiveSubMenuIcon") + "</td>\n");
                    tCustomizedInActiveSubMenuIcon.Append(tPortalInput.Render());
                    tCustomizedInActiveSubMenuIcon.Append("</tr>\n");

                    PortalDataPresentation.PortalRoundCornerGrid tPortalRoundCornerGridFooter = new PortalDataPresentation.PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridFooter, CommonHelper.GetResourceString("Element_UI_Render_CustomizedInActiveSubMenuIconDescription", "非活动子菜单图标描述"));
                    tCustomizedInActiveSubMenuIcon.Append(tPortalRoundCornerGridFooter.Render());

                    tCustomizedInActiveSubMenuIcon.Append("<br/>\n");
                    renderResult += tCustomizedInActiveSubMenuIcon.ToString();
                }
                #endregion
                #region 活动子菜单图标
                else if (mElement.Trim().ToLower() == "CustomizedActiveSubMenuIcon".ToLower())
                {
                    // Same layout for the active sub-menu icon.
                    PortalDataPresentation.PortalRoundCornerGrid tPortalRoundCornerGridHeader = new PortalDataPresentation.PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridHeader, CommonHelper.GetResourceString("Element_UI_Render_CustomizedActiveSubMenuIcon", "活动子菜单图标"));
                    tCustomizedActiveSubMenuIcon.Append(tPortalRoundCornerGridHeader.Render());

                    tCustomizedActiveSubMenuIcon.Append("<table id='ElementCustomizedActiveSubMenuIcon' width='100%' border='0' cellspacing='0' cellpadding='8'>\n");
                    tCustomizedActiveSubMenuIcon.Append("<tr>\n");
                    tPortalInput.AddMisc("<td class='GridNormal' " + CommonHelper.TableCellBorderWidthStyle("BLR") + ">" + MultiCultureElement("CustomizedActiveSubMenuIcon") + "</td>\n");
                    tCustomizedActiveSubMenuIcon.Append(tPortalInput.Render());
                    tCustomizedActiveSubMenuIcon.Append("</tr>\n");

                    PortalDataPresentation.PortalRoundCornerGrid tPortalRoundCornerGridFooter = new PortalDataPresentation.PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridFooter, CommonHelper.GetResourceString("Element_UI_Render_CustomizedActiveSubMenuIconDescription", "活动子菜单图标描述"));
                    tCustomizedActiveSubMenuIcon.Append(tPortalRoundCornerGridFooter.Render());

                    tCustomizedActiveSubMenuIcon.Append("<br/>\n");
                    renderResult += tCustomizedActiveSubMenuIcon.ToString();
                }
                #endregion
                #region 非活动页菜单图标
                else if (mElement.Trim().ToLower() == "CustomizedInActivePageMenuIcon".ToLower())
                {
                    // Same layout for the inactive page-menu icon.
                    PortalDataPresentation.PortalRoundCornerGrid tPortalRoundCornerGridHeader = new PortalDataPresentation.PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridHeader, CommonHelper.GetResourceString("Element_UI_Render_CustomizedInActivePageMenuIcon", "非活动页菜单图标"));
                    tCustomizedInActivePageMenuIcon.Append(tPortalRoundCornerGridHeader.Render());

                    tCustomizedInActivePageMenuIcon.Append("<table id='ElementCustomizedInActivePageMenuIcon' width='100%' border='0' cellspacing='0' cellpadding='8'>\n");
                    tCustomizedInActivePageMenuIcon.Append("<tr>\n");
                    tPortalInput.AddMisc("<td class='GridNormal' " + CommonHelper.TableCellBorderWidthStyle("BLR") + ">" + MultiCultureElement("CustomizedInActivePageMenuIcon") + "</td>\n");
                    tCustomizedInActivePageMenuIcon.Append(tPortalInput.Render());
                    tCustomizedInActivePageMenuIcon.Append("</tr>\n");

                    PortalDataPresentation.PortalRoundCornerGrid tPortalRoundCornerGridFooter = new PortalDataPresentation.PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridFooter, CommonHelper.GetResourceString("Element_UI_Render_CustomizedInActivePageMenuIconDescription", "非活动页菜单图标描述"));
                    tCustomizedInActivePageMenuIcon.Append(tPortalRoundCornerGridFooter.Render());

                    tCustomizedInActivePageMenuIcon.Append("<br/>\n");
                    renderResult += tCustomizedInActivePageMenuIcon.ToString();
                }
                #endregion
                #region 活动页菜单图标
                else if (mElement.Trim().ToLower() == "CustomizedActivePageMenuIcon".ToLower())
                {
                    // Same layout for the active page-menu icon. It is the last recognized element
                    // name.
                    PortalDataPresentation.PortalRoundCornerGrid tPortalRoundCornerGridHeader = new PortalDataPresentation.PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridHeader, CommonHelper.GetResourceString("Element_UI_Render_CustomizedActivePageMenuIcon", "活动页菜单图标"));
                    tCustomizedActivePageMenuIcon.Append(tPortalRoundCornerGridHeader.Render());

                    tCustomizedActivePageMenuIcon.Append("<table id='ElementCustomizedActivePageMenuIcon' width='100%' border='0' cellspacing='0' cellpadding='8'>\n");
                    tCustomizedActivePageMenuIcon.Append("<tr>\n");
                    tPortalInput.AddMisc("<td class='GridNormal' " + CommonHelper.TableCellBorderWidthStyle("BLR") + ">" + MultiCultureElement("CustomizedActivePageMenuIcon") + "</td>\n");
                    tCustomizedActivePageMenuIcon.Append(tPortalInput.Render());
                    tCustomizedActivePageMenuIcon.Append("</tr>\n");

                    PortalDataPresentation.PortalRoundCornerGrid tPortalRoundCornerGridFooter = new PortalDataPresentation.PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridFooter, CommonHelper.GetResourceString("Element_UI_Render_CustomizedActivePageMenuIconDescription", "活动页菜单图标描述"));
                    tCustomizedActivePageMenuIcon.Append(tPortalRoundCornerGridFooter.Render());

                    tCustomizedActivePageMenuIcon.Append("<br/>\n");
                    renderResult += tCustomizedActivePageMenuIcon.ToString();
                }
                #endregion
                #endregion
            }
            catch(Exception ex)
            {
                renderResult = "";
                throw ex;
            }

            return renderResult;
        }
        #endregion

        #region 输出窗体对象
        #region 循环输出窗体对象
        /// <summary>
        /// Lists the images already stored for one element and culture. It tries every name in
        /// ClientImagesFormatEnum as a file extension, so several formats of the same element can
        /// appear together. For each file found on disk it appends a tool bar with a delete link,
        /// the delete confirmation markup, and the image. It returns an empty string when no file
        /// exists, which MultiCultureElement replaces with a line break.
        /// </summary>
        private string RenderElement(string pElement, string pCulture)
        {
            System.Text.StringBuilder renderResult = new System.Text.StringBuilder("");
            try
            {
                string tClientImagesFileName = "";
                // The enum member names themselves are used as extensions. A file stored with an
                // extension outside that enum is never listed here.
                foreach (string sExtension in Enum.GetNames(typeof(ClientImagesFormatEnum)))
                {
                    tClientImagesFileName = "";
                    // A blank element name falls back to Logo, matching Render and
                    // BuildStoredProcedureParameterValues.
                    if (pElement.Trim() == "") pElement = "Logo";
                    if (pElement.Trim().ToLower() == "Logo".ToLower())
                    {
                        // The naming helper gets the extension and culture. The resulting name,
                        // prefixed with the logical path, is both the existence check target and
                        // the image source.
                        tClientImagesFileName = string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.LogoNaming(sExtension, pCulture));
                        // MapPath turns the logical path into a physical one, so this needs
                        // HttpContext.Current. A missing file skips the element for that extension
                        // without output.
                        if (System.IO.File.Exists(System.Web.HttpContext.Current.Server.MapPath(tClientImagesFileName)))
                        {
                            #region Logo 删除确认窗体
                            string tLogoName = CommonHelper.LogoNaming(sExtension, pCulture);

                            // The confirmation is built for the bare file name, not the prefixed
                            // path. Its rendered markup goes inside the tool div next to the link
                            // that reveals it.
                            MaterialDeleteConfirm tMaterialDeleteConfirm = new MaterialDeleteConfirm(UserName, BaseUrl, mClientImagesLogicalPath, ThisContextPage, tLogoName, false);
                            string tLogoKey = tMaterialDeleteConfirm.Render();
                            #endregion

                            renderResult.Append("<br/>");
                            // The ids combine the file name without extension, with hyphens
                            // changed to underscores, and the extension. For a name x-y.png tried
                            // as png, the ids become divx_y_pngTool and divx_y_png. The link fades
                            // in divMaterialDeleteConfirm_x_y_png, so the confirmation markup must
                            // use that id.
                            renderResult.AppendFormat("<div class='OverflowElementTool' id='div{0}_{1}Tool'><a class='GridNormal' href='javascript:ObjectFadein(\"divMaterialDeleteConfirm_{0}_{1}\",0,\"block\");' title='{2}'>{3}</a>{4}</div><div class='OverflowElement' id='div{0}_{1}'><div class='OverflowElementErrorMessage' id='div{0}_{1}ErrorMessage'>&nbsp;</div>{5}</div>", 
                                    Path.GetFileNameWithoutExtension(tLogoName).Replace("-","_"), 
                                    sExtension, 
                                    CommonHelper.HtmlEscape(CommonHelper.GetResourceString("KnowledgeUI_CommunityUI_CS_RenderMaterial_DeleteDescription", "删除本素材")), 
                                    CommonHelper.GetResourceString("KnowledgeUI_CommunityUI_CS_RenderMaterial_Delete", "删除"),
                                    tLogoKey,
                                    CommonHelper.RenderClientImages(tClientImagesFileName, false, false, string.Format("usemap='#{0}Map_{1}'", pElement, pCulture))
                                );
                            renderResult.Append("<br/>");
                        }
                    }
                    else if (pElement.Trim().ToLower() == "PrintFriendlyLogo".ToLower())
                    {
                        // The print-friendly logo follows the same lookup, but its image has no
                        // usemap attribute.
                        tClientImagesFileName = string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.PrintFriendlyLogoNaming(sExtension, pCulture));
                        if (System.IO.File.Exists(System.Web.HttpContext.Current.Server.MapPath(tClientImagesFileName)))
                        {
                            #region 打印友好 Logo 删除确认窗体
                            string tPrintFriendlyLogoName = CommonHelper.PrintFriendlyLogoNaming(sExtension, pCulture);

                            MaterialDeleteConfirm tMaterialDeleteConfirm = new MaterialDeleteConfirm(UserName, BaseUrl, mClientImagesLogicalPath, ThisContextPage, tPrintFriendlyLogoName, false);
                            string tPrintFriendlyLogoKey = tMaterialDeleteConfirm.Render();
                            #endregion

                            renderResult.Append("<br/>");
                            renderResult.AppendFormat("<div class='OverflowElementTool' id='div{0}_{1}Tool'><a class='GridNormal' href='javascript:ObjectFadein(\"divMaterialDeleteConfirm_{0}_{1}\",0,\"block\");' title='{2}'>{3}</a>{4}</div><div class='OverflowElement' id='div{0}_{1}'><div class='OverflowElementErrorMessage' id='div{0}_{1}ErrorMessage'>&nbsp;</div>{5}</div>",
                                    Path.GetFileNameWithoutExtension(tPrintFriendlyLogoName).Replace("-", "_"),
                                    sExtension,
                                    CommonHelper.HtmlEscape(CommonHelper.GetResourceString("KnowledgeUI_CommunityUI_CS_RenderMaterial_DeleteDescription", "删除本素材")),
                                    CommonHelper.GetResourceString("KnowledgeUI_CommunityUI_CS_RenderMaterial_Delete", "删除"),
                                    tPrintFriendlyLogoKey,
                                    CommonHelper.RenderClientImages(tClientImagesFileName, false, false, "")
                                );
                            renderResult.Append("<br/>");
                        }
                    }
                    else if (pElement.Trim().ToLower() == "Banner".ToLower())
                    {
                        // The layer number is resolved for this culture from BannerLayer, so only
                        // the image of the layer currently selected for that culture is looked up.
                        int tBannerLayer = CommonHelper.BannerLayerResolve(BannerLayer, pCulture);
                        // Directory banners include the directory name in their file name. Global
                        // banners use the default naming, so the two never share files.
                        if (mMainDirectoryName.Trim().Length > 0)
                            tClientImagesFileName = string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.BannerNaming(mMainDirectoryName, pCulture, tBannerLayer, sExtension));
                        else
                            tClientImagesFileName = string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.DefaultBannerNaming(pCulture, tBannerLayer, sExtension));

                        if (System.IO.File.Exists(System.Web.HttpContext.Current.Server.MapPath(tClientImagesFileName)))
                        {
                            #region Banner 删除确认窗体
                            // The banner name is recomputed in the same branch structure as the
                            // lookup above, so the confirmation and ids refer to the same file.
                            string tBannerNaming = "";
                            string tBannerKey = "";
                            if (mMainDirectoryName.Trim().Length > 0)
                            {
                                tBannerNaming = CommonHelper.BannerNaming(mMainDirectoryName, pCulture, tBannerLayer, sExtension);
                                MaterialDeleteConfirm tMaterialDeleteConfirm = new MaterialDeleteConfirm(UserName, BaseUrl, mClientImagesLogicalPath, ThisContextPage, tBannerNaming, false);
                                tBannerKey = tMaterialDeleteConfirm.Render();
                            }
                            else
                            {
                                tBannerNaming = CommonHelper.DefaultBannerNaming(pCulture, tBannerLayer, sExtension);
                                MaterialDeleteConfirm tMaterialDeleteConfirm = new MaterialDeleteConfirm(UserName, BaseUrl, mClientImagesLogicalPath, ThisContextPage, tBannerNaming, false);
                                tBannerKey = tMaterialDeleteConfirm.Render();
                            }
                            #endregion
                            // A missing BannerRotatorStyle key yields null, which AppendFormat
                            // writes as an empty href.
                            string tBannerRotatorStyle = (string) GlobalObject.SaveOptionUrl["BannerRotatorStyle"];

                            renderResult.Append("<br/>");
                            // Banner tools add an options link that opens in a new window and a
                            // tips div with id divBannerTips_<culture>. The image uses a
                            // BannerMap_<culture> usemap.
                            renderResult.AppendFormat("<div class='OverflowElementTool' id='div{0}_{1}Tool'><a class='GridNormal' href='javascript:ObjectFadein(\"divMaterialDeleteConfirm_{0}_{1}\",0,\"block\");' title='{2}'>{3}</a>{4}<br/><a class='GridNormal' href='{5}' title='{6}' target='_blank'>{7}</a></div><div class='OverflowElement' id='div{0}_{1}'><div class='OverflowElementErrorMessage' id='div{0}_{1}ErrorMessage'>&nbsp;</div><div id='divBannerTips_{8}' class='FadeoutTips PositionAbsolute'>{9}</div>{10}</div>",
                                    Path.GetFileNameWithoutExtension(tBannerNaming).Replace("-", "_"),
                                    sExtension,
                                    CommonHelper.HtmlEscape(CommonHelper.GetResourceString("KnowledgeUI_CommunityUI_CS_RenderMaterial_DeleteDescription", "删除本素材")),
                                    CommonHelper.GetResourceString("KnowledgeUI_CommunityUI_CS_RenderMaterial_Delete", "删除"),
                                    tBannerKey,
                                    tBannerRotatorStyle,
                                    CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Element_UI_Render_BannerRotatorOptionTips", "Banner 层播放选项")),
                                    CommonHelper.GetResourceString("Element_UI_Render_BannerRotatorOption", "选项"),
                                    pCulture,
                                    CommonHelper.GetResourceString("KnowledgeUI_CommunityUI_CS_RenderMaterial_BannerTips", "如果图片未刷新，请刷新页面"),
                                    CommonHelper.RenderClientImages(tClientImagesFileName, false, false, string.Format("usemap='#{0}Map_{1}'", pElement, pCulture))
                                );
                            renderResult.Append("<br/>");

                            renderResult.Append("<script type='text/javascript'>\n");
                            renderResult.Append("<!-- <![CDATA[\n");
                            // Emitted right after the tips div so the message shown over a newly
                            // uploaded banner fades out. The value 2000 is passed to
                            // ObjectFadeout.
                            renderResult.AppendFormat("ObjectFadeout(\"divBannerTips_{0}\",2000,\"block\");\n", pCulture);
                            renderResult.Append("// ]]> -->\n");
                            renderResult.Append("</script>\n\n");
                        }
                    }
                    else if (pElement.Trim().ToLower() == "CopyrightIcon".ToLower())
                    {
                        tClientImagesFileName = string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.CopyrightIconNaming(sExtension, pCulture));
                        if (System.IO.File.Exists(System.Web.HttpContext.Current.Server.MapPath(tClientImagesFileName)))
                        {
                            #region Copyright 图案 删除确认窗体
                            string tCopyrightIconName = CommonHelper.CopyrightIconNaming(sExtension, pCulture);

                            MaterialDeleteConfirm tMaterialDeleteConfirm = new MaterialDeleteConfirm(UserName, BaseUrl, mClientImagesLogicalPath, ThisContextPage, tCopyrightIconName, false);
                            string tCopyrightIconKey = tMaterialDeleteConfirm.Render();
                            #endregion

                            renderResult.Append("<br/>");
                            renderResult.AppendFormat("<div class='OverflowElementTool' id='div{0}_{1}Tool'><a class='GridNormal' href='javascript:ObjectFadein(\"divMaterialDeleteConfirm_{0}_{1}\",0,\"block\");' title='{2}'>{3}</a>{4}</div><div class='OverflowElement' id='div{0}_{1}'><div class='OverflowElementErrorMessage' id='div{0}_{1}ErrorMessage'>&nbsp;</div>{5}</div>",
                                    Path.GetFileNameWithoutExtension(tCopyrightIconName).Replace("-", "_"), 
                                    sExtension, 
                                    CommonHelper.HtmlEscape(CommonHelper.GetResourceString("KnowledgeUI_CommunityUI_CS_RenderMaterial_DeleteDescription", "删除本素材")), 
                                    CommonHelper.GetResourceString("KnowledgeUI_CommunityUI_CS_RenderMaterial_Delete", "删除"),
                                    tCopyrightIconKey,
                                    CommonHelper.RenderClientImages(tClientImagesFileName, false, false, "")
                                );
                            renderResult.Append("<br/>");
                        }
                    }
                    else if (pElement.Trim().ToLower() == "Favicon".ToLower())
                    {
                        // The favicon follows the same per-extension pattern.
                        tClientImagesFileName = string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.FaviconNaming(sExtension, pCulture));
                        if (System.IO.File.Exists(System.Web.HttpContext.Current.Server.MapPath(tClientImagesFileName)))
                        {
                            #region Favicon 删除确认窗体
                            string tFaviconName = CommonHelper.FaviconNaming(sExtension, pCulture);

                            MaterialDeleteConfirm tMaterialDeleteConfirm = new MaterialDeleteConfirm(UserName, BaseUrl, mClientImagesLogicalPath, ThisContextPage, tFaviconName, false);
                            string tFaviconKey = tMaterialDeleteConfirm.Render();
                            #endregion

                            renderResult.Append("<br/>");
                            renderResult.AppendFormat("<div class='OverflowElementTool' id='div{0}_{1}Tool'><a class='GridNormal' href='javascript:ObjectFadein(\"divMaterialDeleteConfirm_{0}_{1}\",0,\"block\");' title='{2}'>{3}</a>{4}</div><div class='OverflowElement' id='div{0}_{1}'><div class='OverflowElementErrorMessage' id='div{0}_{1}ErrorMessage'>&nbsp;</div>{5}</div>",
                                Path.GetFileNameWithoutExtension(tFaviconName).Replace("-", "_"),
                                sExtension,
                                CommonHelper.HtmlEscape(CommonHelper.GetResourceString("KnowledgeUI_CommunityUI_CS_RenderMaterial_DeleteDescription", "删除本素材")),
                                CommonHelper.GetResourceString("KnowledgeUI_CommunityUI_CS_RenderMaterial_Delete", "删除"),
                                tFaviconKey,
                                CommonHelper.RenderClientImages(tClientImagesFileName, false, false, "")
                            );
                            renderResult.Append("<br/>");
                        }
                    }
                    else if (pElement.Trim().ToLower() == "CustomizedBulletIcon".ToLower())
                    {
                        // The bullet icon follows the same per-extension pattern.
                        tClientImagesFileName = string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.CustomizedBulletIconNaming(sExtension, pCulture));
                        if (System.IO.File.Exists(System.Web.HttpContext.Current.Server.MapPath(tClientImagesFileName)))
                        {
                            #region 内容引用项目符号 删除确认窗体
                            string tCustomizedBulletIconName = CommonHelper.CustomizedBulletIconNaming(sExtension, pCulture);

                            MaterialDeleteConfirm tMaterialDeleteConfirm = new MaterialDeleteConfirm(UserName, BaseUrl, mClientImagesLogicalPath, ThisContextPage, tCustomizedBulletIconName, false);
                            string tCustomizedBulletIconKey = tMaterialDeleteConfirm.Render();
                            #endregion

                            renderResult.Append("<br/>");
                            renderResult.AppendFormat("<div class='OverflowElementTool' id='div{0}_{1}Tool'><a class='GridNormal' href='javascript:ObjectFadein(\"divMaterialDeleteConfirm_{0}_{1}\",0,\"block\");' title='{2}'>{3}</a>{4}</div><div class='OverflowElement' id='div{0}_{1}'><div class='OverflowElementErrorMessage' id='div{0}_{1}ErrorMessage'>&nbsp;</div>{5}</div>",
                                    Path.GetFileNameWithoutExtension(tCustomizedBulletIconName).Replace("-", "_"),
                                    sExtension,
                                    CommonHelper.HtmlEscape(CommonHelper.GetResourceString("KnowledgeUI_CommunityUI_CS_RenderMaterial_DeleteDescription", "删除本素材")),
                                    CommonHelper.GetResourceString("KnowledgeUI_CommunityUI_CS_RenderMaterial_Delete", "删除"),
                                    tCustomizedBulletIconKey,
                                    CommonHelper.RenderClientImages(tClientImagesFileName, false, false, "")
                                );
                            renderResult.Append("<br/>");
                        }
                    }
                    else if (pElement.Trim().ToLower() == "CustomizedInActiveSubMenuIcon".ToLower())
                    {
                        // The inactive sub-menu icon follows the same pattern with its own naming
                        // helper.
                        tClientImagesFileName = string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.CustomizedInActiveSubMenuIconNaming(sExtension, pCulture));
                        if (System.IO.File.Exists(System.Web.HttpContext.Current.Server.MapPath(tClientImagesFileName)))
                        {
                            #region 非活动子菜单图标 删除确认窗体
                            string tCustomizedInActiveSubMenuIconName = CommonHelper.CustomizedInActiveSubMenuIconNaming(sExtension, pCulture);

                            MaterialDeleteConfirm tMaterialDeleteConfirm = new MaterialDeleteConfirm(UserName, BaseUrl, mClientImagesLogicalPath, ThisContextPage, tCustomizedInActiveSubMenuIconName, false);
                            string tCustomizedInActiveSubMenuIconKey = tMaterialDeleteConfirm.Render();
                            #endregion

                            renderResult.Append("<br/>");
                            renderResult.AppendFormat("<div class='OverflowElementTool' id='div{0}_{1}Tool'><a class='GridNormal' href='javascript:ObjectFadein(\"divMaterialDeleteConfirm_{0}_{1}\",0,\"block\");' title='{2}'>{3}</a>{4}</div><div class='OverflowElement' id='div{0}_{1}'><div class='OverflowElementErrorMessage' id='div{0}_{1}ErrorMessage'>&nbsp;</div>{5}</div>",
                                    Path.GetFileNameWithoutExtension(tCustomizedInActiveSubMenuIconName).Replace("-", "_"),
                                    sExtension,
                                    CommonHelper.HtmlEscape(CommonHelper.GetResourceString("KnowledgeUI_CommunityUI_CS_RenderMaterial_DeleteDescription", "删除本素材")),
                                    CommonHelper.GetResourceString("KnowledgeUI_CommunityUI_CS_RenderMaterial_Delete", "删除"),
                                    tCustomizedInActiveSubMenuIconKey,
                                    CommonHelper.RenderClientImages(tClientImagesFileName, false, false, "")
                                );
                            renderResult.Append("<br/>");
                        }
                    }
                    else if (pElement.Trim().ToLower() == "CustomizedActiveSubMenuIcon".ToLower())
                    {
                        // The active sub-menu icon follows the same pattern.
                        tClientImagesFileName = string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.CustomizedActiveSubMenuIconNaming(sExtension, pCulture));
                        if (System.IO.File.Exists(System.Web.HttpContext.Current.Server.MapPath(tClientImagesFileName)))
                        {
                            #region 活动子菜单图标 删除确认窗体
                            string tCustomizedActiveSubMenuIconName = CommonHelper.CustomizedActiveSubMenuIconNaming(sExtension, pCulture);
                            
                            MaterialDeleteConfirm tMaterialDeleteConfirm = new MaterialDeleteConfirm(UserName, BaseUrl, mClientImagesLogicalPath, ThisContextPage, tCustomizedActiveSubMenuIconName, false);
                            string tCustomizedActiveSubMenuIconKey = tMaterialDeleteConfirm.Render();
                            #endregion

                            renderResult.Append("<br/>");
                            renderResult.AppendFormat("<div class='OverflowElementTool' id='div{0}_{1}Tool'><a class='GridNormal' href='javascript:ObjectFadein(\"divMaterialDeleteConfirm_{0}_{1}\",0,\"block\");' title='{2}'>{3}</a>{4}</div><div class='OverflowElement' id='div{0}_{1}'><div class='OverflowElementErrorMessage' id='div{0}_{1}ErrorMessage'>&nbsp;</div>{5}</div>",
                                    Path.GetFileNameWithoutExtension(tCustomizedActiveSubMenuIconName).Replace("-", "_"),
                                    sExtension,
                                    CommonHelper.HtmlEscape(CommonHelper.GetResourceString("KnowledgeUI_CommunityUI_CS_RenderMaterial_DeleteDescription", "删除本素材")),
                                    CommonHelper.GetResourceString("KnowledgeUI_CommunityUI_CS_RenderMaterial_Delete", "删除"),
                                    tCustomizedActiveSubMenuIconKey,
                                    CommonHelper.RenderClientImages(tClientImagesFileName, false, false, "")
                                );
                            renderResult.Append("<br/>");
                        }
                    }
                    else if (pElement.Trim().ToLower() == "CustomizedInActivePageMenuIcon".ToLower())
                    {
                        // The inactive page-menu icon follows the same pattern.
                        tClientImagesFileName = string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.CustomizedInActivePageMenuIconNaming(sExtension, pCulture));
                        if (System.IO.File.Exists(System.Web.HttpContext.Current.Server.MapPath(tClientImagesFileName)))
                        {
                            #region 非活动页菜单图标 删除确认窗体
                            string tCustomizedInActivePageMenuIconName = CommonHelper.CustomizedInActivePageMenuIconNaming(sExtension, pCulture);

                            MaterialDeleteConfirm tMaterialDeleteConfirm = new MaterialDeleteConfirm(UserName, BaseUrl, mClientImagesLogicalPath, ThisContextPage, tCustomizedInActivePageMenuIconName, false);
                            string tCustomizedInActivePageMenuIconKey = tMaterialDeleteConfirm.Render();
                            #endregion

                            renderResult.Append("<br/>");
                            renderResult.AppendFormat("<div class='OverflowElementTool' id='div{0}_{1}Tool'><a class='GridNormal' href='javascript:ObjectFadein(\"divMaterialDeleteConfirm_{0}_{1}\",0,\"block\");' title='{2}'>{3}</a>{4}</div><div class='OverflowElement' id='div{0}_{1}'><div class='OverflowElementErrorMessage' id='div{0}_{1}ErrorMessage'>&nbsp;</div>{5}</div>",
                                    Path.GetFileNameWithoutExtension(tCustomizedInActivePageMenuIconName).Replace("-", "_"),
                                    sExtension,
                                    CommonHelper.HtmlEscape(CommonHelper.GetResourceString("KnowledgeUI_CommunityUI_CS_RenderMaterial_DeleteDescription", "删除本素材")),
                                    CommonHelper.GetResourceString("KnowledgeUI_CommunityUI_CS_RenderMaterial_Delete", "删除"),
                                    tCustomizedInActivePageMenuIconKey,
                                    CommonHelper.RenderClientImages(tClientImagesFileName, false, false, "")
                                );
                            renderResult.Append("<br/>");
                        }
                    }
                    else if (pElement.Trim().ToLower() == "CustomizedActivePageMenuIcon".ToLower())
                    {
                        // The active page-menu icon follows the same pattern.
                        tClientImagesFileName = string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.CustomizedActivePageMenuIconNaming(sExtension, pCulture));
                        if (System.IO.File.Exists(System.Web.HttpContext.Current.Server.MapPath(tClientImagesFileName)))
                        {
                            #region 活动页菜单图标 删除确认窗体
                            string tCustomizedActivePageMenuIconName = CommonHelper.CustomizedActivePageMenuIconNaming(sExtension, pCulture);
                            
                            MaterialDeleteConfirm tMaterialDeleteConfirm = new MaterialDeleteConfirm(UserName, BaseUrl, mClientImagesLogicalPath, ThisContextPage, tCustomizedActivePageMenuIconName, false);
                            string tCustomizedActivePageMenuIconKey = tMaterialDeleteConfirm.Render();
                            #endregion

                            renderResult.Append("<br/>");
                            renderResult.AppendFormat("<div class='OverflowElementTool' id='div{0}_{1}Tool'><a class='GridNormal' href='javascript:ObjectFadein(\"divMaterialDeleteConfirm_{0}_{1}\",0,\"block\");' title='{2}'>{3}</a>{4}</div><div class='OverflowElement' id='div{0}_{1}'><div class='OverflowElementErrorMessage' id='div{0}_{1}ErrorMessage'>&nbsp;</div>{5}</div>",
                                    Path.GetFileNameWithoutExtension(tCustomizedActivePageMenuIconName).Replace("-", "_"),
                                    sExtension,
                                    CommonHelper.HtmlEscape(CommonHelper.GetResourceString("KnowledgeUI_CommunityUI_CS_RenderMaterial_DeleteDescription", "删除本素材")),
                                    CommonHelper.GetResourceString("KnowledgeUI_CommunityUI_CS_RenderMaterial_Delete", "删除"),
                                    tCustomizedActivePageMenuIconKey,
                                    CommonHelper.RenderClientImages(tClientImagesFileName, false, false, "")
                                );
                            renderResult.Append("<br/>");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return renderResult.ToString();
        }
        #endregion
        #region 输出多 Culture 控件
        /// <summary>
        /// Builds the PortalTab with one tab per culture. Each tab holds an optional banner layer
        /// strip, a file input, the existing images, an optional hot-spot section and, for Banner,
        /// a content-layer text area. Tab ids, keys, values and contents are kept in four lists
        /// that grow in step, so index i of each describes the same culture.
        /// </summary>
        private string MultiCultureElement(string pElement)
        {
            System.Text.StringBuilder renderResult = new System.Text.StringBuilder("");
            
            try
            {
                #region Banner 元素
                // The anchor is emitted only for Banner with a non-empty BannerLayer, which Render
                // ensures before calling.
                if (pElement.Trim().ToLower() == "Banner".Trim().ToLower() && BannerLayer.Trim().Length > 0)
                    renderResult.Append("<a name='BannerLayer' id='BannerLayer'></a>");
                #endregion

                #region MutiCulture Tab
                ArrayList tElementTabsList = new ArrayList();
                ArrayList tElementKeyCulturesList = new ArrayList();
                ArrayList tElementValueCulturesList = new ArrayList();
                ArrayList tElementTabContentsList = new ArrayList();

                #region Get option table
                // Each entry is used as a DictionaryEntry. The Value is the culture code used in
                // ids, field names and option lookups; the Key goes into both the key and value
                // lists for PortalTab.
                ArrayList tCultures = CommonHelper.Cultures;
                #endregion

                #region Each option
                // With no culture list the tab set is built from empty lists.
                if (tCultures != null)
                {
                    foreach (DictionaryEntry tEntry in tCultures)
                    {
                        string tCultureValue = (string)tEntry.Value;
                        string tCulture = (string)tEntry.Key;
                        // For element Banner and culture value "zh-CN" the tab id is
                        // "Bannerzh_cn". The selected tab passed to PortalTab is built the same
                        // way from the thread's current culture name, so it matches the tab whose
                        // Value equals that culture name.
                        tElementTabsList.Add(string.Format("{0}{1}", pElement, tCultureValue.Replace("-", "_").ToLower()));
                        tElementKeyCulturesList.Add(tCulture);
                        tElementValueCulturesList.Add(tCulture);
                        System.Text.StringBuilder tView = new System.Text.StringBuilder("");
                        int tBannerLayer = 0;

                        #region Banner 层 tab
                        if (pElement.Trim().ToLower() == "Banner".Trim().ToLower())
                        {
                            // The layer number chosen for this culture drives the layer strip
                            // highlight and the layer-specific text area values further down.
                            tBannerLayer = CommonHelper.BannerLayerResolve(BannerLayer, tCultureValue);
                            string tMap ="";
                            if (mMainDirectoryName.Trim().Length > 0)
                            {
                                // The map string used only to count layers comes from UIHelper for
                                // an ordinary directory, from the raw AdminBannerMap option for an
                                // admin directory, and from the raw BannerMap option for the
                                // global banner.
                                if (!Menu.IsAdminMenu(mMainDirectoryName))
                                    tMap = UIHelper.GetBannerMapByMainDirectoryName(UserName, mMainDirectoryName);
                                else
                                    tMap = CommonHelper.GetRawOption("AdminBannerMap");
                            }
                            else
                                tMap = CommonHelper.GetRawOption("BannerMap");

                            // BannerLayersResolve derives how many layers this culture has from
                            // the map string. RenderBannerLayer turns that count into the numbered
                            // strip shown in the title cell above the upload area.
                            string tBannerLayers = RenderBannerLayer(mMainDirectoryName, tCultureValue, tBannerLayer, CommonHelper.BannerLayersResolve(tMap, tCultureValue), BannerLayer);
                            tView.AppendFormat("<table {0}><tr><td class='GridTitle' {1}>{2}</td></tr></table>\n", "width='100%' border='0' cellspacing='0' cellpadding='8'", CommonHelper.TableCellBorderWidthStyle("TLR"), tBannerLayers);
                        }
                        #endregion

                        tView.AppendFormat("<table {0}><tr><td class='GridNormal' {1}>\n", "width='100%' border='0' cellspacing='0' cellpadding='8'", CommonHelper.TableCellBorderWidthStyle("TBLR"));

                        // One file input per tab, emitted in Cultures order.
                        // BuildStoredProcedureParameterValues reads the posted files by position,
                        // so this order and one input per culture are what let index i of the file
                        // collection mean culture i.
                        tView.AppendFormat("<input class='GridNormalFile' type='file' name='file{0}{1}' id='file{0}{1}' /><br/>\n", pElement, tCultureValue);

                        // Shows the stored images for this culture, or a single line break when
                        // none exists.
                        string tCurrentClientImages = RenderElement(pElement, tCultureValue);
                        if (tCurrentClientImages.Trim().Length > 0)
                            tView.Append(tCurrentClientImages);
                        else
                            tView.Append("<br/>");

                        //有些元素本身已经有 Map，该功能没有任何意义
                        if (pElement.Trim().ToLower() != "Favicon".Trim().ToLower()
                            && pElement.Trim().ToLower() != "PrintFriendlyLogo".Trim().ToLower()
                            && pElement.Trim().ToLower() != "CustomizedBulletIcon".Trim().ToLower()
                            && pElement.Trim().ToLower() != "CustomizedInActiveSubMenuIcon".Trim().ToLower()
                            && pElement.Trim().ToLower() != "CustomizedActiveSubMenuIcon".Trim().ToLower()
                            && pElement.Trim().ToLower() != "CustomizedInActivePageMenuIcon".Trim().ToLower()
                            && pElement.Trim().ToLower() != "CustomizedActivePageMenuIcon".Trim().ToLower())
                        {
                            // The note that the hot-spot map acts as a link is added only when the
                            // trimmed element is exactly "Banner". This test is case-sensitive,
                            // unlike the other element checks here.
                            string tUrlHotSpot = "";
                            if (pElement.Trim() == "Banner")
                                tUrlHotSpot = string.Format("<span class='Code'>{0}</span>", CommonHelper.GetResourceString("Element_UI_Render_MapAsUrl", "热点地图作为链接"));

                            tView.AppendFormat("<span>{0}</span>\n", CommonHelper.GetResourceString("Element_UI_Render_Map", "热点定义"));
                            // Two icons toggle the description. The Less icon starts hidden and
                            // the More icon visible, and ToggleLessMore receives them in swapped
                            // order depending on which one was clicked, together with the
                            // description div. The ids use the culture with hyphens changed to
                            // underscores.
                            tView.AppendFormat("<img id='img{0}{1}Less' alt='{2}' title='{2}' style='display:none;cursor:pointer;' src='{3}{4}' onclick='javascript:ToggleLessMore(document.getElementById(\"img{0}{1}Less\"),document.getElementById(\"img{0}{1}More\"),document.getElementById(\"div{0}{1}MapDescription\"),\"block\");' />", 
                                pElement.Trim(), 
                                tCultureValue.Replace("-","_"), 
                                CommonHelper.GetResourceString("Element_UI_MultiCultureElement_ShowMapDescription", "关闭"),
                                CommonHelper.HtmlEscape(mClientImagesLogicalPath), 
                                CommonHelper.HtmlEscape(CommonHelper.SystemElementLessIconNaming(GridTypeEnum.GridNormal))
                            );
                            tView.AppendFormat("<img id='img{0}{1}More' alt='{2}' title='{2}' style='display:inline;cursor:pointer;' src='{3}{4}' onclick='javascript:ToggleLessMore(document.getElementById(\"img{0}{1}More\"),document.getElementById(\"img{0}{1}Less\"),document.getElementById(\"div{0}{1}MapDescription\"),\"block\");' />",
                                pElement.Trim(), 
                                tCultureValue.Replace("-", "_"), 
                                CommonHelper.GetResourceString("Element_UI_MultiCultureElement_HideMapDescription", "显示热点地图说明与示例"),
                                CommonHelper.HtmlEscape(mClientImagesLogicalPath), 
                                CommonHelper.HtmlEscape(CommonHelper.SystemElementMoreIconNaming(GridTypeEnum.GridNormal))
                            );
                            // The description div starts hidden and holds the text from
                            // UIHelper.GetBannerMapDescription for every element that reaches this
                            // section.
                            tView.AppendFormat("<div id='div{0}{1}MapDescription' style='display:none;'><span class='Code'>{2}</span>{3}</div>\n", 
                                pElement.Trim(), 
                                tCultureValue.Replace("-","_"), 
                                UIHelper.GetBannerMapDescription(UserName), 
                                tUrlHotSpot
                            );
                            #region 热点定义文本框
                            // The text area is named <Element>Map_<culture>. Its initial value
                            // depends on scope: an ordinary directory takes the culture's part of
                            // the directory's banner map from UIHelper, an admin directory takes
                            // the Admin<Element>Map option, and the global scope takes
                            // <Element>Map.
                            PortalInput.PortalInput tPortalInputMap = new PortalInput.PortalInput();
                            //热点定义
                            if (mMainDirectoryName.Trim().Length > 0)//非默认栏目
                            {
                                if (!Menu.IsAdminMenu(mMainDirectoryName))
                                {
                                    // Banner values are narrowed twice, first to the culture and
                                    // then to the current layer number as a string, so each layer
                                    // keeps its own hot-spot text.
                                    if (pElement.Trim().ToLower() == "Banner".Trim().ToLower())
                                        tPortalInputMap.AddTextArea(new PortalInput.PortalTextArea(string.Format("{0}Map_{1}", pElement, tCultureValue), "GridNormalTextBox", "100%", 2, 40, CommonHelper.MultiBannerLayerOptionValueGet(CommonHelper.MultiCultureOptionValueGet(UIHelper.GetBannerMapByMainDirectoryName(UserName, mMainDirectoryName), tCultureValue),tBannerLayer.ToString())));
                                    else
                                        tPortalInputMap.AddTextArea(new PortalInput.PortalTextArea(string.Format("{0}Map_{1}", pElement, tCultureValue), "GridNormalTextBox", "100%", 2, 40, CommonHelper.MultiCultureOptionValueGet(UIHelper.GetBannerMapByMainDirectoryName(UserName, mMainDirectoryName), tCultureValue)));
                                }
                                else
                                {
                                    if (pElement.Trim().ToLower() == "Banner".Trim().ToLower())
                                        tPortalInputMap.AddTextArea(new PortalInput.PortalTextArea(string.Format("{0}Map_{1}", pElement, tCultureValue), "GridNormalTextBox", "100%", 2, 40, CommonHelper.MultiBannerLayerOptionValueGet(CommonHelper.GetOption(string.Format("Admin{0}Map", pElement), tCultureValue), tBannerLayer.ToString())));
                                    else
                                        tPortalInputMap.AddTextArea(new PortalInput.PortalTextArea(string.Format("{0}Map_{1}", pElement, tCultureValue), "GridNormalTextBox", "100%", 2, 40, CommonHelper.GetOption(string.Format("Admin{0}Map", pElement), tCultureValue)));
                                }
                            }
                            else//默认栏目
                            {
                                if (pElement.Trim().ToLower() == "Banner".Trim().ToLower())
                                    tPortalInputMap.AddTextArea(new PortalInput.PortalTextArea(string.Format("{0}Map_{1}", pElement, tCultureValue), "GridNormalTextBox", "100%", 2, 40, CommonHelper.MultiBannerLayerOptionValueGet(CommonHelper.GetOption(string.Format("{0}Map", pElement), tCultureValue),tBannerLayer.ToString())));
                                else
                                    tPortalInputMap.AddTextArea(new PortalInput.PortalTextArea(string.Format("{0}Map_{1}", pElement, tCultureValue), "GridNormalTextBox", "100%", 2, 40, CommonHelper.GetOption(string.Format("{0}Map", pElement), tCultureValue)));
                            }
                            tView.Append(tPortalInputMap.Render());
                            #endregion
                        }
                        #region Banner 上方内容层
                        // Only Banner gets the content-layer area. Its initial value is narrowed
                        // to culture and layer like the banner map, and it passes 8 where the map
                        // area passes 2.
                        if (pElement.Trim().ToLower() == "Banner".Trim().ToLower())
                        {
                            tView.AppendFormat("<br/><br/><div>{0}</div>\n", CommonHelper.GetResourceString("Element_UI_Render_BannerContentLayer", "Banner上方内容层"));

                            PortalInput.PortalInput tPortalInputContentLayer = new PortalInput.PortalInput();

                            //Banner 内容层
                            if (mMainDirectoryName.Trim().Length > 0)//非默认栏目
                            {
                                // An ordinary directory reads from
                                // UIHelper.GetBannerContentLayerByMainDirectoryName, and an admin
                                // directory reads the Admin<Element>ContentLayer option.
                                if (!Menu.IsAdminMenu(mMainDirectoryName))
                                    tPortalInputContentLayer.AddTextArea(new PortalInput.PortalTextArea(string.Format("{0}ContentLayer_{1}", pElement, tCultureValue), "GridNormalTextBox", "100%", 8, 40, CommonHelper.MultiBannerLayerOptionValueGet(CommonHelper.MultiCultureOptionValueGet(UIHelper.GetBannerContentLayerByMainDirectoryName(UserName, mMainDirectoryName), tCultureValue), tBannerLayer.ToString())));
                                else
                                    tPortalInputContentLayer.AddTextArea(new PortalInput.PortalTextArea(string.Format("{0}ContentLayer_{1}", pElement, tCultureValue), "GridNormalTextBox", "100%", 8, 40, CommonHelper.MultiBannerLayerOptionValueGet(CommonHelper.GetOption(string.Format("Admin{0}ContentLayer", pElement), tCultureValue), tBannerLayer.ToString())));
                            }
                            else//默认栏目
                            {
                                // The global scope reads the <Element>ContentLayer option for this
                                // culture.
                                tPortalInputContentLayer.AddTextArea(new PortalInput.PortalTextArea(string.Format("{0}ContentLayer_{1}", pElement, tCultureValue), "GridNormalTextBox", "100%", 8, 40, CommonHelper.MultiBannerLayerOptionValueGet(CommonHelper.GetOption(string.Format("{0}ContentLayer", pElement), tCultureValue), tBannerLayer.ToString())));
                            }
                            tView.Append(tPortalInputContentLayer.Render());
                        }
                        #endregion

                        tView.Append("</td></tr></table>\n");

                        // Added last, so the contents list stays the same length and order as the
                        // tab, key and value lists filled at the start of this iteration.
                        tElementTabContentsList.Add(tView.ToString());
                    }
                }
                #endregion

                #region combine tab
                // The tab set gets the id <Element>MultiCulture and receives the four parallel
                // lists. The last argument names the tab to open first.
                PortalInput.PortalTab tElementTab = new PortalInput.PortalTab(BaseUrl, mClientImagesLogicalPath, string.Format("{0}MultiCulture", pElement), tElementTabsList, tElementKeyCulturesList, tElementValueCulturesList, tElementTabContentsList, string.Format("{0}{1}", pElement, System.Threading.Thread.CurrentThread.CurrentCulture.Name.Replace("-", "_").ToLower()));
                renderResult.Append(tElementTab.Render());
                #endregion
                #endregion
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return renderResult.ToString();
        }
        #endregion
        #endregion

        #region BannerLayer 过程
        /// <summary>
        /// Renders the clickable layer numbers for one culture. Each layer gets a box with its
        /// number, an edit icon and a hover menu whose links call BannerLayerPaging with a
        /// Save-mode URL. A count of zero or less yields an empty string, and any exception is
        /// swallowed, returning whatever markup was built before it.
        /// </summary>
        private string RenderBannerLayer(string pMainDirectoryName, string pCurrentCulture, int pCurrentBannerLayer, int pCurrentBannerLayers, string pBannerLayer)
        {
            System.Text.StringBuilder tRenderResult = new System.Text.StringBuilder("");

            try
            {
                if (pCurrentBannerLayers > 0)
                {
                    // Layers are emitted from the highest number down to 1, so markup order is the
                    // reverse of layer order.
                    for (int i = pCurrentBannerLayers; i >= 1; i--)
                    {
                        #region 当前 Banner 层
                        System.Text.StringBuilder tFreeMenuTools = new System.Text.StringBuilder("");
                        System.Text.StringBuilder tFreeMenuPackage = new System.Text.StringBuilder("");
                        System.Text.StringBuilder tFreeMenuActiveIcon = new System.Text.StringBuilder("");

                        // The hover handlers use ids made from the lower-cased culture with
                        // hyphens changed to underscores and the layer number. For "en-US" layer 3
                        // the icon id is free_menu_icon_bannerlayer_en_us_3, and the panel and
                        // cell ids follow the same pattern.
                        string tMouseOnJs = string.Format("show_free_menu(\"free_menu_icon_bannerlayer_{0}_{1}\",\"free_menu_panel_bannerlayer_{0}_{1}\",\"free_menu_panel_cell_bannerlayer_{0}_{1}\",\"{2}\");", pCurrentCulture.ToLower().Replace('-', '_'), i, Free_Menu_Type_Enum.BannerLayer.ToString().ToLower());
                        string tMouseOutJs = string.Format("hide_free_menu(\"free_menu_panel_bannerlayer_{0}_{1}\");", pCurrentCulture.ToLower().Replace('-', '_'), i);
                        string tMouseOnPanelJs = string.Format("keep_free_menu(\"free_menu_panel_bannerlayer_{0}_{1}\");", pCurrentCulture.ToLower().Replace('-', '_'), i);

                        tFreeMenuTools.AppendFormat("<img class='free_menu_icon' id='free_menu_icon_bannerlayer_{0}_{1}' onmouseover='javascript:{2}'  onmouseout='javascript:{3}' alt='{4}' src='{5}eti/{6}' />", pCurrentCulture.ToLower().Replace('-', '_'), i, tMouseOnJs, tMouseOutJs, CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_FreeMenuIcon_Title", "编辑菜单")), CommonHelper.HtmlEscape(mClientImagesLogicalPath), CommonHelper.HtmlEscape("fmi_ibl.png"));
                        tFreeMenuActiveIcon.AppendFormat("<img class='free_menu_icon' id='free_menu_icon_bannerlayer_{0}_{1}' onmouseover='javascript:{2}'  onmouseout='javascript:{3}' alt='{4}' src='{5}eti/{6}' />", pCurrentCulture.ToLower().Replace('-', '_'), i, tMouseOnJs, tMouseOutJs, CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_FreeMenuIcon_Title", "编辑菜单")), CommonHelper.HtmlEscape(mClientImagesLogicalPath), CommonHelper.HtmlEscape("fmi_abl.png"));

                        // The original selection string is sent back as BannerLayer2Save, so the
                        // postback saves the data of the layer that was on screen.
                        string tNewBannerLayer = pBannerLayer;
                        // Replaces this culture's "culture:digits" part, matched
                        // case-insensitively with the culture escaped for the regex, by
                        // "culture:i". With "zh-CN:1" inside the string and i = 3 it becomes
                        // "zh-CN:3", and other cultures' parts are untouched. If the string has no
                        // part for this culture it comes back unchanged.
                        string tUpBannerLayer = System.Text.RegularExpressions.Regex.Replace(pBannerLayer, string.Format("{0}\\:\\d+", System.Text.RegularExpressions.Regex.Escape(pCurrentCulture)), string.Format("{0}:{1}", pCurrentCulture, i), System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                        // Commands take the form enum member name, culture and layer number joined
                        // by colons. Deleting layer 2 of zh-CN gives "Delete:zh-CN:2".
                        string tDeleteBannerLayer = string.Format("{0}:{1}:{2}", BannerLayerCommandEnum.Delete, pCurrentCulture, i);
                        string tAddBeforeBannerLayer = string.Format("{0}:{1}:{2}", BannerLayerCommandEnum.AddBefore, pCurrentCulture, i);
                        string tAddAfterBannerLayer = string.Format("{0}:{1}:{2}", BannerLayerCommandEnum.AddAfter, pCurrentCulture, i);
                        string tOrderUpBannerLayer = string.Format("{0}:{1}:{2}", BannerLayerCommandEnum.OrderUp, pCurrentCulture, i);
                        string tOrderDownBannerLayer = string.Format("{0}:{1}:{2}", BannerLayerCommandEnum.OrderDown, pCurrentCulture, i);

                        #region 修改命令
                        // The script call template receives the JavaScript-encoded directory name,
                        // the culture with underscores, the layer number as a bare number, and the
                        // target URL.
                        string tBannerLayerPaging = "javascript:BannerLayerPaging(\"{0}\",\"{1}\",{2},\"{3}\");";
                        string tMainDirectoryNameScript = HttpUtility.JavaScriptStringEncode(pMainDirectoryName);
                        // The edit link navigates to layer i: BannerLayer carries the rewritten
                        // selection while BannerLayer2Save keeps the current one. The query values
                        // are URL-encoded and appended with '&' to the Save-mode page URL.
                        string tEdit = string.Format(tBannerLayerPaging, tMainDirectoryNameScript, pCurrentCulture.Replace('-','_'), i, string.Format("{0}&{1}={2}&{3}={4}&{5}={6}&{7}={8}#{9}",
                                CommonHelper.AttachPageMode2Url(ThisContextPage, PageModeEnum.Save),
                                "Element", System.Web.HttpContext.Current.Server.UrlEncode(mElement),
                                "MainDirectoryName", System.Web.HttpContext.Current.Server.UrlEncode(pMainDirectoryName),
                                "BannerLayer", System.Web.HttpContext.Current.Server.UrlEncode(tUpBannerLayer),
                                "BannerLayer2Save", System.Web.HttpContext.Current.Server.UrlEncode(tNewBannerLayer),
                                "UiBookmark"
                            )
                        );
                        #endregion
                        #region 删除命令
                        // Structural commands keep BannerLayer unchanged and add a
                        // BannerLayerCommand parameter, so the layer being viewed stays selected
                        // while the command is carried out.
                        string tDelete = string.Format(tBannerLayerPaging, tMainDirectoryNameScript, pCurrentCulture.Replace('-', '_'), i, string.Format("{0}&{1}={2}&{3}={4}&{5}={6}&{7}={8}&{9}={10}#{11}",
                                CommonHelper.AttachPageMode2Url(ThisContextPage, PageModeEnum.Save),
                                "Element", System.Web.HttpContext.Current.Server.UrlEncode(mElement),
                                "MainDirectoryName", System.Web.HttpContext.Current.Server.UrlEncode(pMainDirectoryName),
                                "BannerLayer", System.Web.HttpContext.Current.Server.UrlEncode(tNewBannerLayer),
                                "BannerLayer2Save", System.Web.HttpContext.Current.Server.UrlEncode(tNewBannerLayer),
                                "BannerLayerCommand", System.Web.HttpContext.Current.Server.UrlEncode(tDeleteBannerLayer),
                                "UiBookmark"
                            )
                        );
                        #endregion
                        #region 前插
                        // Insert-before uses the same URL shape as delete, with the AddBefore
                        // command for layer i.
                        string tAddBefore = string.Format(tBannerLayerPaging, tMainDirectoryNameScript, pCurrentCulture.Replace('-', '_'), i, string.Format("{0}&{1}={2}&{3}={4}&{5}={6}&{7}={8}&{9}={10}#{11}",
                                CommonHelper.AttachPageMode2Url(ThisContextPage, PageModeEnum.Save),
                                "Element", System.Web.HttpContext.Current.Server.UrlEncode(mElement),
                                "MainDirectoryName", System.Web.HttpContext.Current.Server.UrlEncode(pMainDirectoryName),
                                "BannerLayer", System.Web.HttpContext.Current.Server.UrlEncode(tNewBannerLayer),
                                "BannerLayer2Save", System.Web.HttpContext.Current.Server.UrlEncode(tNewBannerLayer),
                                "BannerLayerCommand", System.Web.HttpContext.Current.Server.UrlEncode(tAddBeforeBannerLayer),
                                "UiBookmark"
                            )
                        );
                        #endregion
                        #region 后插
                        // Insert-after uses the AddAfter command for layer i.
                        string tAddAfter = string.Format(tBannerLayerPaging, tMainDirectoryNameScript, pCurrentCulture.Replace('-', '_'), i, string.Format("{0}&{1}={2}&{3}={4}&{5}={6}&{7}={8}&{9}={10}#{11}",
                                CommonHelper.AttachPageMode2Url(ThisContextPage, PageModeEnum.Save),
                                "Element", System.Web.HttpContext.Current.Server.UrlEncode(mElement),
                                "MainDirectoryName", System.Web.HttpContext.Current.Server.UrlEncode(pMainDirectoryName),
                                "BannerLayer", System.Web.HttpContext.Current.Server.UrlEncode(tNewBannerLayer),
                                "BannerLayer2Save", System.Web.HttpContext.Current.Server.UrlEncode(tNewBannerLayer),
                                "BannerLayerCommand", System.Web.HttpContext.Current.Server.UrlEncode(tAddAfterBannerLayer),
                                "UiBookmark"
                            )
                        );
                        #endregion
                        #region 上移
                        // Move-up uses the OrderUp command for layer i.
                        string tOrderUp = string.Format(tBannerLayerPaging, tMainDirectoryNameScript, pCurrentCulture.Replace('-', '_'), i, string.Format("{0}&{1}={2}&{3}={4}&{5}={6}&{7}={8}&{9}={10}#{11}",
                                CommonHelper.AttachPageMode2Url(ThisContextPage, PageModeEnum.Save),
                                "Element", System.Web.HttpContext.Current.Server.UrlEncode(mElement),
                                "MainDirectoryName", System.Web.HttpContext.Current.Server.UrlEncode(pMainDirectoryName),
                                "BannerLayer", System.Web.HttpContext.Current.Server.UrlEncode(tNewBannerLayer),
                                "BannerLayer2Save", System.Web.HttpContext.Current.Server.UrlEncode(tNewBannerLayer),
                                "BannerLayerCommand", System.Web.HttpContext.Current.Server.UrlEncode(tOrderUpBannerLayer),
                                "UiBookmark"
                            )
                        );
                        #endregion
                        #region 下移
                        // Move-down uses the OrderDown command for layer i.
                        string tOrderDown = string.Format(tBannerLayerPaging, tMainDirectoryNameScript, pCurrentCulture.Replace('-', '_'), i, string.Format("{0}&{1}={2}&{3}={4}&{5}={6}&{7}={8}&{9}={10}#{11}",
                                CommonHelper.AttachPageMode2Url(ThisContextPage, PageModeEnum.Save),
                                "Element", System.Web.HttpContext.Current.Server.UrlEncode(mElement),
                                "MainDirectoryName", System.Web.HttpContext.Current.Server.UrlEncode(pMainDirectoryName),
                                "BannerLayer", System.Web.HttpContext.Current.Server.UrlEncode(tNewBannerLayer),
                                "BannerLayer2Save", System.Web.HttpContext.Current.Server.UrlEncode(tNewBannerLayer),
                                "BannerLayerCommand", System.Web.HttpContext.Current.Server.UrlEncode(tOrderDownBannerLayer),
                                "UiBookmark"
                            )
                        );
                        #endregion

                        // Inline opacity settings for several browsers. They dim the delete entry
                        // when it is shown as plain text instead of a link.
                        string tNotRecommended = "style='-moz-opacity:0.6;opacity:.60;filter:alpha(opacity=60);zoom:1;'";

                        // The panel uses the same culture-and-number suffix as the icon, so
                        // show_free_menu and hide_free_menu find it. Hovering the panel keeps it
                        // open.
                        tFreeMenuPackage.AppendFormat("<table class='free_menu_panel_bannerlayer_center' id='free_menu_panel_bannerlayer_{0}_{1}' cellspacing='0' cellpadding='0' onmouseover='javascript:{2}' onmouseout='javascript:{3}'><tr><td class='free_menu_panel_bannerlayer_center' id='free_menu_panel_cell_bannerlayer_{0}_{1}'>", pCurrentCulture.ToLower().Replace('-', '_'), i, tMouseOnPanelJs, tMouseOutJs);

                        // The href is a javascript: URL, which browsers percent-decode before
                        // running. Turning each % into %25 first makes the URL-encoded query
                        // values reach BannerLayerPaging intact. HtmlEncode then makes the string
                        // a valid attribute value.
                        tFreeMenuPackage.AppendFormat("<a class='free_menu' href='{0}'>{1}</a><br/>", HttpUtility.HtmlEncode(tEdit.Replace("%", "%25")), CommonHelper.GetResourceString("Element_UI_Render_BannerLayerTool_EditDescription", "修改当前 Banner 层"));
                        // A single remaining layer cannot be deleted. The entry is shown as dimmed
                        // text instead of a link.
                        if (pCurrentBannerLayers > 1)
                            tFreeMenuPackage.AppendFormat("<a class='free_menu' href='{0}'>{1}</a><br/>", HttpUtility.HtmlEncode(tDelete.Replace("%", "%25")), CommonHelper.GetResourceString("Element_UI_Render_BannerLayerTool_DeleteDescription", "删除当前 Banner 层"));
                        else
                            tFreeMenuPackage.AppendFormat("<span {0}>{1}</span><br/>", tNotRecommended, CommonHelper.GetResourceString("Element_UI_Render_BannerLayerTool_DeleteDescription", "删除当前 Banner 层"));
                        tFreeMenuPackage.AppendFormat("<a class='free_menu' href='{0}'>{1}</a><br/>", HttpUtility.HtmlEncode(tAddBefore.Replace("%", "%25")), CommonHelper.GetResourceString("Element_UI_Render_BannerLayerTool_AddBeforeDescription", "在当前 Banner 层前新增层"));
                        tFreeMenuPackage.AppendFormat("<a class='free_menu' href='{0}'>{1}</a><br/>", HttpUtility.HtmlEncode(tAddAfter.Replace("%", "%25")), CommonHelper.GetResourceString("Element_UI_Render_BannerLayerTool_AddAfterDescription", "在当前 Banner 层后新增层"));
                        tFreeMenuPackage.AppendFormat("<a class='free_menu' href='{0}'>{1}</a><br/>", HttpUtility.HtmlEncode(tOrderUp.Replace("%", "%25")), CommonHelper.GetResourceString("Element_UI_Render_BannerLayerTool_OrderUpDescription", "将当前 Banner 层前移"));
                        tFreeMenuPackage.AppendFormat("<a class='free_menu' href='{0}'>{1}</a>", HttpUtility.HtmlEncode(tOrderDown.Replace("%", "%25")), CommonHelper.GetResourceString("Element_UI_Render_BannerLayerTool_OrderDownDescription", "将当前 Banner 层后移"));

                        tFreeMenuPackage.AppendFormat("</td></tr></table>");

                        string tBannerLayerClass = "BannerLayer";
                        // A resolved layer of 0 is treated as layer 1 for highlighting. Otherwise
                        // only the box whose number equals the resolved layer gets the active
                        // class.
                        if (i == pCurrentBannerLayer || (i == 1 && pCurrentBannerLayer == 0)) tBannerLayerClass = "BannerLayer BannerLayerActive";

                        string tUpBannerLayerKeepStyle = pBannerLayer;
                        // The same rewrite as tUpBannerLayer. It feeds the URL used when the layer
                        // box itself is clicked, not its menu.
                        string tUpBannerLayerKeep = System.Text.RegularExpressions.Regex.Replace(pBannerLayer, string.Format("{0}\\:\\d+", System.Text.RegularExpressions.Regex.Escape(pCurrentCulture)), string.Format("{0}:{1}", pCurrentCulture, i), System.Text.RegularExpressions.RegexOptions.IgnoreCase);

                        // The box-click URL has the same shape as the edit link: navigate to layer
                        // i and save the layer currently shown.
                        string tBannerLayerKeep = string.Format("{0}&{1}={2}&{3}={4}&{5}={6}&{7}={8}#{9}",
                                CommonHelper.AttachPageMode2Url(ThisContextPage, PageModeEnum.Save),
                                "Element", 
                                System.Web.HttpContext.Current.Server.UrlEncode(mElement),
                                "MainDirectoryName", 
                                System.Web.HttpContext.Current.Server.UrlEncode(pMainDirectoryName),
                                "BannerLayer", 
                                System.Web.HttpContext.Current.Server.UrlEncode(tUpBannerLayerKeep),
                                "BannerLayer2Save", 
                                System.Web.HttpContext.Current.Server.UrlEncode(tUpBannerLayerKeepStyle),
                                "UiBookmark"
                            );

                        #region 预览
                        // The box's onclick is an event handler, not a javascript: URL, so its URL
                        // only needs HtmlEncode without the %25 step. The span and wait-image ids
                        // here are the ones BannerLayerPaging toggles by name.
                        tRenderResult.AppendFormat("<div class='{0}' id='divBannerlayer{1}{2}{3}' onclick='javascript:BannerLayerPaging(\"{10}\",\"{2}\",{3},\"{4}\");' onmouseover='javascript:{8}'  onmouseout='javascript:{9}'><span id='spanBannerLayer{1}{2}{3}'>{3}</span><img id='imgBannerLayerWait{1}{2}{3}' src='{5}images/wait.gif' style='margin-top:1px;display:none;'/>{6}</div>{7}", tBannerLayerClass, HttpUtility.HtmlEncode(pMainDirectoryName), pCurrentCulture.Replace('-', '_'), i, HttpUtility.HtmlEncode(tBannerLayerKeep), BaseUrl, tFreeMenuTools.ToString(), tFreeMenuPackage.ToString(), tMouseOnJs, tMouseOutJs, tMainDirectoryNameScript);
                        #endregion
                        #endregion
                    }
                }
            }
            catch
            {
            }
            return tRenderResult.ToString();
        }
        #endregion

        #region 提交前处理 过程
        /// <summary>
        /// Reads the current request for the selected element. Posted files are picked by position
        /// and hot-spot and content-layer fields by culture name. The results go into the
        /// m-prefixed members exposed as properties, and the returned PortalHashTable is a new
        /// table with no entries added here.
        /// </summary>
        public PortalHashTable BuildStoredProcedureParameterValues()
        {
            HttpRequest tHttpRequest = HttpContext.Current.Request;

            PortalHashTable tPortalHashTable = new PortalHashTable();

            HttpFileCollection tHttpFileCollection = tHttpRequest.Files;

            // The culture list defines both the loop length and the expected file order, matching
            // the tabs MultiCultureElement emitted.
            ArrayList tCultures = CommonHelper.Cultures;

            // Defaults a blank element to Logo, as Render does, so a form rendered by default
            // posts back to the Logo branch.
            if (mElement.Trim() == "") mElement = "Logo";
            #region
            if (mElement.Trim().ToLower() == "Logo".ToLower())
            {
                ArrayList tLogo = new ArrayList();
                string tLogoMap = "";
                Hashtable tLogoMaps = new Hashtable();
                ArrayList tLogoName = new ArrayList();

                if (tCultures != null)
                {
                    for (int i = 0; i <= tCultures.Count - 1; i++)
                    {
                        HttpPostedFile tPostedFile = null;
                        // A file is taken only when the collection exists, holds at least as many
                        // files as there are cultures, and the file at index i has content and a
                        // name. For three cultures with a file chosen only in the second tab,
                        // browsers post three parts, two of them empty, giving [null, file, null].
                        // With fewer than three parts every entry is null.
                        if (tHttpFileCollection != null)
                            if (tHttpFileCollection.Count >= tCultures.Count)
                                if (tHttpFileCollection[i].ContentLength > 0 && tHttpFileCollection[i].FileName != "")
                                    tPostedFile = tHttpFileCollection[i];
                                else
                                    tPostedFile = null;
                            else
                                tPostedFile = null;
                        else
                            tPostedFile = null;

                        tLogo.Add(tPostedFile);

                        // Index i of Cultures is used as a DictionaryEntry, and its Value is the
                        // culture code used in field and file names.
                        string tCulture = (string)((DictionaryEntry)tCultures[i]).Value;
                        // The form field textLogoMap_<culture> is passed through ReplaceNullString
                        // before Trim, since Form returns null for an absent field. Hashtable.Add
                        // throws if two cultures share the same Value.
                        tLogoMaps.Add(tCulture, CommonHelper.ReplaceNullString(tHttpRequest.Form[string.Format("textLogoMap_{0}", tCulture)]).Trim());

                        // The extension is taken from the client's file name with its dot removed:
                        // "pic.PNG" passes "PNG" to the naming helper.
                        if (tPostedFile != null)
                            tLogoName.Add(string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.LogoNaming(Path.GetExtension(tPostedFile.FileName).Replace(".", ""), tCulture)));
                        else
                            tLogoName.Add("");
                    }
                }

                // Combines the per-culture texts into one multi-culture value with the helper that
                // the rest of the code reads back per culture.
                tLogoMap = CommonHelper.MultiCultureOptionValueBuild(tLogoMaps);
                mLogo = tLogo;
                mLogoMap = tLogoMap;
                mLogoName = tLogoName;
            }
            #endregion
            #region
            else if (mElement.Trim().ToLower() == "PrintFriendlyLogo".ToLower())
            {
                // The print-friendly logo has no hot-spot field, so only the file and name lists
                // are filled.
                ArrayList tPrintFriendlyLogo = new ArrayList();
                ArrayList tPrintFriendlyLogoName = new ArrayList();

                if (tCultures != null)
                {
                    for (int i = 0; i <= tCultures.Count - 1; i++)
                    {
                        HttpPostedFile tPostedFile = null;
                        if (tHttpFileCollection != null)
                            if (tHttpFileCollection.Count >= tCultures.Count)
                                if (tHttpFileCollection[i].ContentLength > 0 && tHttpFileCollection[i].FileName != "")
                                    tPostedFile = tHttpFileCollection[i];
                                else
                                    tPostedFile = null;
                            else
                                tPostedFile = null;
                        else
                            tPostedFile = null;

                        tPrintFriendlyLogo.Add(tPostedFile);

                        string tCulture = (string)((DictionaryEntry)tCultures[i]).Value;

                        if (tPostedFile != null)
                            tPrintFriendlyLogoName.Add(string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.PrintFriendlyLogoNaming(Path.GetExtension(tPostedFile.FileName).Replace(".", ""), tCulture)));
                        else
                            tPrintFriendlyLogoName.Add("");
                    }
                }

                mPrintFriendlyLogo = tPrintFriendlyLogo;
                mPrintFriendlyLogoName = tPrintFriendlyLogoName;
            }
            #endregion
            #region
            else if (mElement.Trim().ToLower() == "Banner".ToLower())
            {
                // Initializes BannerLayer2Save when it is blank, so BannerLayerResolve has a
                // string to work on, mirroring what Render does for BannerLayer.
                if (BannerLayer2Save.Trim().Length == 0) BannerLayer2Save = CommonHelper.BannerLayerInitialization();

                ArrayList tBanner = new ArrayList();
                string tBannerMap = "";
                string tBannerContentLayer = "";
                Hashtable tBannerMaps = new Hashtable();
                Hashtable tBannerContentLayers = new Hashtable();
                ArrayList tBannerName = new ArrayList();

                if (tCultures != null)
                {
                    for (int i = 0; i <= tCultures.Count - 1; i++)
                    {
                        HttpPostedFile tPostedFile = null;
                        if (tHttpFileCollection != null)
                            if (tHttpFileCollection.Count >= tCultures.Count)
                                if (tHttpFileCollection[i].ContentLength > 0 && tHttpFileCollection[i].FileName != "")
                                    tPostedFile = tHttpFileCollection[i];
                                else
                                    tPostedFile = null;
                            else
                                tPostedFile = null;
                        else
                            tPostedFile = null;

                        tBanner.Add(tPostedFile);

                        string tCulture = (string)((DictionaryEntry)tCultures[i]).Value;
                        // The banner keeps two texts per culture, the map and the content layer,
                        // read from textBannerMap_ and textBannerContentLayer_ fields.
                        tBannerMaps.Add(tCulture, CommonHelper.ReplaceNullString(tHttpRequest.Form[string.Format("textBannerMap_{0}", tCulture)]).Trim());
                        tBannerContentLayers.Add(tCulture, CommonHelper.ReplaceNullString(tHttpRequest.Form[string.Format("textBannerContentLayer_{0}", tCulture)]).Trim());

                        // The layer comes from BannerLayer2Save, the layer shown before the click,
                        // so an upload made while switching layers is named for the layer it was
                        // chosen on.
                        int tBannerLayer = CommonHelper.BannerLayerResolve(BannerLayer2Save, tCulture);
                        if (tPostedFile != null)
                            if (mMainDirectoryName.Trim().Length > 0)
                                tBannerName.Add(string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.BannerNaming(mMainDirectoryName, tCulture, tBannerLayer, Path.GetExtension(tPostedFile.FileName).Replace(".", ""))));
                            else
                                tBannerName.Add(string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.DefaultBannerNaming(tCulture, tBannerLayer, Path.GetExtension(tPostedFile.FileName).Replace(".", ""))));
                        else
                            tBannerName.Add("");
                    }
                }
                // Both banner texts are combined per culture here. Any per-layer split of these
                // values is outside this method.
                tBannerMap = CommonHelper.MultiCultureOptionValueBuild(tBannerMaps);
                tBannerContentLayer = CommonHelper.MultiCultureOptionValueBuild(tBannerContentLayers);
                mBanner = tBanner;
                mBannerMap = tBannerMap;
                mBannerContentLayer = tBannerContentLayer;
                mBannerName = tBannerName;
            }
            #endregion
            #region Copyright 图案
            else if (mElement.Trim().ToLower() == "CopyrightIcon".ToLower())
            {
                ArrayList tCopyrightIcon = new ArrayList();
                string tCopyrightIconMap = "";
                Hashtable tCopyrightIconMaps = new Hashtable();
                ArrayList tCopyrightIconName = new ArrayList();

                if (tCultures != null)
                {
                    for (int i = 0; i <= tCultures.Count - 1; i++)
                    {
                        HttpPostedFile tPostedFile = null;
                        if (tHttpFileCollection != null)
                            if (tHttpFileCollection.Count >= tCultures.Count)
                                if (tHttpFileCollection[i].ContentLength > 0 && tHttpFileCollection[i].FileName != "")
                                    tPostedFile = tHttpFileCollection[i];
                                else
                                    tPostedFile = null;
                            else
                                tPostedFile = null;
                        else
                            tPostedFile = null;

                        tCopyrightIcon.Add(tPostedFile);

                        string tCulture = (string)((DictionaryEntry)tCultures[i]).Value;
                        tCopyrightIconMaps.Add(tCulture, CommonHelper.ReplaceNullString(tHttpRequest.Form[string.Format("textCopyrightIconMap_{0}", tCulture)]).Trim());

                        if (tPostedFile != null)
                            tCopyrightIconName.Add(string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.CopyrightIconNaming(Path.GetExtension(tPostedFile.FileName).Replace(".", ""), tCulture)));
                        else
                            tCopyrightIconName.Add("");
                    }
                }

                tCopyrightIconMap = CommonHelper.MultiCultureOptionValueBuild(tCopyrightIconMaps);
                mCopyrightIcon = tCopyrightIcon;
                mCopyrightIconMap = tCopyrightIconMap;
                mCopyrightIconName = tCopyrightIconName;
            }
            #endregion
            #region
            else if (mElement.Trim().ToLower() == "Favicon".ToLower())
            {
                // The favicon, like the remaining icon branches, records only files and their
                // target names.
                ArrayList tFavicon = new ArrayList();
                ArrayList tFaviconName = new ArrayList();

                if (tCultures != null)
                {
                    for (int i = 0; i <= tCultures.Count - 1; i++)
                    {
                        HttpPostedFile tPostedFile = null;
                        if (tHttpFileCollection != null)
                            if (tHttpFileCollection.Count >= tCultures.Count)
                                if (tHttpFileCollection[i].ContentLength > 0 && tHttpFileCollection[i].FileName != "")
                                    tPostedFile = tHttpFileCollection[i];
                                else
                                    tPostedFile = null;
                            else
                                tPostedFile = null;
                        else
                            tPostedFile = null;

                        tFavicon.Add(tPostedFile);

                        string tCulture = (string)((DictionaryEntry)tCultures[i]).Value;

                        if (tPostedFile != null)
                            tFaviconName.Add(string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.FaviconNaming(Path.GetExtension(tPostedFile.FileName).Replace(".", ""), tCulture)));
                        else
                            tFaviconName.Add("");
                    }
                }
                mFavicon = tFavicon;
                mFaviconName = tFaviconName;
            }
            #endregion
            #region 内容引用项目符号 
            else if (mElement.Trim().ToLower() == "CustomizedBulletIcon".ToLower())
            {
                // The bullet icon follows the same file-only pattern with its own naming helper.
                ArrayList tCustomizedBulletIcon = new ArrayList();
                ArrayList tCustomizedBulletIconName = new ArrayList();

                if (tCultures != null)
                {
                    for (int i = 0; i <= tCultures.Count - 1; i++)
                    {
                        HttpPostedFile tPostedFile = null;
                        if (tHttpFileCollection != null)
                            if (tHttpFileCollection.Count >= tCultures.Count)
                                if (tHttpFileCollection[i].ContentLength > 0 && tHttpFileCollection[i].FileName != "")
                                    tPostedFile = tHttpFileCollection[i];
                                else
                                    tPostedFile = null;
                            else
                                tPostedFile = null;
                        else
                            tPostedFile = null;

                        tCustomizedBulletIcon.Add(tPostedFile);

                        string tCulture = (string)((DictionaryEntry)tCultures[i]).Value;

                        if (tPostedFile != null)
                            tCustomizedBulletIconName.Add(string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.CustomizedBulletIconNaming(Path.GetExtension(tPostedFile.FileName).Replace(".", ""), tCulture)));
                        else
                            tCustomizedBulletIconName.Add("");
                    }
                }
                mCustomizedBulletIcon = tCustomizedBulletIcon;
                mCustomizedBulletIconName = tCustomizedBulletIconName;
            }
            #endregion
            #region 非活动子菜单图标
            else if (mElement.Trim().ToLower() == "CustomizedInActiveSubMenuIcon".ToLower())
            {
                // The inactive sub-menu icon follows the same file-only pattern.
                ArrayList tCustomizedInActiveSubMenuIcon = new ArrayList();
                ArrayList tCustomizedInActiveSubMenuIconName = new ArrayList();

                if (tCultures != null)
                {
                    for (int i = 0; i <= tCultures.Count - 1; i++)
                    {
                        HttpPostedFile tPostedFile = null;
                        if (tHttpFileCollection != null)
                            if (tHttpFileCollection.Count >= tCultures.Count)
                                if (tHttpFileCollection[i].ContentLength > 0 && tHttpFileCollection[i].FileName != "")
                                    tPostedFile = tHttpFileCollection[i];
                                else
                                    tPostedFile = null;
                            else
                                tPostedFile = null;
                        else
                            tPostedFile = null;

                        tCustomizedInActiveSubMenuIcon.Add(tPostedFile);

                        string tCulture = (string)((DictionaryEntry)tCultures[i]).Value;

                        if (tPostedFile != null)
                            tCustomizedInActiveSubMenuIconName.Add(string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.CustomizedInActiveSubMenuIconNaming(Path.GetExtension(tPostedFile.FileName).Replace(".", ""), tCulture)));
                        else
                            tCustomizedInActiveSubMenuIconName.Add("");
                    }
                }
                mCustomizedInActiveSubMenuIcon = tCustomizedInActiveSubMenuIcon;
                mCustomizedInActiveSubMenuIconName = tCustomizedInActiveSubMenuIconName;
            }
            #endregion
            #region 活动子菜单图标
            else if (mElement.Trim().ToLower() == "CustomizedActiveSubMenuIcon".ToLower())
            {
                // The active sub-menu icon follows the same file-only pattern.
                ArrayList tCustomizedActiveSubMenuIcon = new ArrayList();
                ArrayList tCustomizedActiveSubMenuIconName = new ArrayList();

                if (tCultures != null)
                {
                    for (int i = 0; i <= tCultures.Count - 1; i++)
                    {
                        HttpPostedFile tPostedFile = null;
                        if (tHttpFileCollection != null)
                            if (tHttpFileCollection.Count >= tCultures.Count)
                                if (tHttpFileCollection[i].ContentLength > 0 && tHttpFileCollection[i].FileName != "")
                                    tPostedFile = tHttpFileCollection[i];
                                else
                                    tPostedFile = null;
                            else
                                tPostedFile = null;
                        else
                            tPostedFile = null;

                        tCustomizedActiveSubMenuIcon.Add(tPostedFile);

                        string tCulture = (string)((DictionaryEntry)tCultures[i]).Value;

                        if (tPostedFile != null)
                            tCustomizedActiveSubMenuIconName.Add(string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.CustomizedActiveSubMenuIconNaming(Path.GetExtension(tPostedFile.FileName).Replace(".", ""), tCulture)));
                        else
                            tCustomizedActiveSubMenuIconName.Add("");
                    }
                }
                mCustomizedActiveSubMenuIcon = tCustomizedActiveSubMenuIcon;
                mCustomizedActiveSubMenuIconName = tCustomizedActiveSubMenuIconName;
            }
            #endregion
            #region 非活动页菜单图标
            else if (mElement.Trim().ToLower() == "CustomizedInActivePageMenuIcon".ToLower())
            {
                // The inactive page-menu icon follows the same file-only pattern.
                ArrayList tCustomizedInActivePageMenuIcon = new ArrayList();
                ArrayList tCustomizedInActivePageMenuIconName = new ArrayList();

                if (tCultures != null)
                {
                    for (int i = 0; i <= tCultures.Count - 1; i++)
                    {
                        HttpPostedFile tPostedFile = null;
                        if (tHttpFileCollection != null)
                            if (tHttpFileCollection.Count >= tCultures.Count)
                                if (tHttpFileCollection[i].ContentLength > 0 && tHttpFileCollection[i].FileName != "")
                                    tPostedFile = tHttpFileCollection[i];
                                else
                                    tPostedFile = null;
                            else
                                tPostedFile = null;
                        else
                            tPostedFile = null;

                        tCustomizedInActivePageMenuIcon.Add(tPostedFile);

                        string tCulture = (string)((DictionaryEntry)tCultures[i]).Value;

                        if (tPostedFile != null)
                            tCustomizedInActivePageMenuIconName.Add(string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.CustomizedInActivePageMenuIconNaming(Path.GetExtension(tPostedFile.FileName).Replace(".", ""), tCulture)));
                        else
                            tCustomizedInActivePageMenuIconName.Add("");
                    }
                }
                mCustomizedInActivePageMenuIcon = tCustomizedInActivePageMenuIcon;
                mCustomizedInActivePageMenuIconName = tCustomizedInActivePageMenuIconName;
            }
            #endregion
            #region 活动页菜单图标
            else if (mElement.Trim().ToLower() == "CustomizedActivePageMenuIcon".ToLower())
            {
                // The active page-menu icon follows the same file-only pattern.
                ArrayList tCustomizedActivePageMenuIcon = new ArrayList();
                ArrayList tCustomizedActivePageMenuIconName = new ArrayList();

                if (tCultures != null)
                {
                    for (int i = 0; i <= tCultures.Count - 1; i++)
                    {
                        HttpPostedFile tPostedFile = null;
                        if (tHttpFileCollection != null)
                            if (tHttpFileCollection.Count >= tCultures.Count)
                                if (tHttpFileCollection[i].ContentLength > 0 && tHttpFileCollection[i].FileName != "")
                                    tPostedFile = tHttpFileCollection[i];
                                else
                                    tPostedFile = null;
                            else
                                tPostedFile = null;
                        else
                            tPostedFile = null;

                        tCustomizedActivePageMenuIcon.Add(tPostedFile);

                        string tCulture = (string)((DictionaryEntry)tCultures[i]).Value;

                        if (tPostedFile != null)
                            tCustomizedActivePageMenuIconName.Add(string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.CustomizedActivePageMenuIconNaming(Path.GetExtension(tPostedFile.FileName).Replace(".", ""), tCulture)));
                        else
                            tCustomizedActivePageMenuIconName.Add("");
                    }
                }
                mCustomizedActivePageMenuIcon = tCustomizedActivePageMenuIcon;
                mCustomizedActivePageMenuIconName = tCustomizedActivePageMenuIconName;
            }
            #endregion

            // The table is returned as created. Callers read the uploaded files, names and texts
            // from the element's properties instead.
            return tPortalHashTable;
        }
        #endregion
        #region DataBind
        public void DataBind()
        {
            try
            {
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion
        #endregion
    }
}
