/*
 * Renders an admin page that lists site themes from an XML file, lets each theme be edited,
 * exported, zipped, downloaded or deleted, offers a form for saving a new theme, and reads those
 * forms back from the posted request. Render and BuildStoredProcedureParameterValues both load the
 * theme list from the first child of the root element, whose "active" attribute names the current
 * theme. SaveAsRender emits the new-theme form. The posted values are not returned but stored in
 * the instance's fields, so the render side and the read-back side must agree on control names,
 * file-input order and the hidden redirect field.
 */
using PortalComponent.UI.PortalInput;
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Xml;

namespace PortalComponent.UI.Admin.Theme
{
    /// <summary>
    /// Used by ThemeUI for rendering.
    /// </summary>
    public class ThemeUI : PortalComponentBase
    {
        /// <summary>
        /// The system wide paging. Set to 1.
        /// </summary>
        public const int ThemePageSize = 1;

        ///<summary>
        ///The client images logical path.
        ///</summary>
        private string mClientImagesLogicalPath = "";

        ///<summary>
        ///The xml theme file.
        ///</summary>
        private string mXmlThemeFile = "";

        ///<summary>
        ///The active theme.
        ///</summary>
        private string mActiveTheme = "";

        ///<summary>
        ///The name old.
        ///</summary>
        private ArrayList mNameOld = null;

        ///<summary>
        ///The name.
        ///</summary>
        private ArrayList mName = null;

        ///<summary>
        ///The description.
        ///</summary>
        private ArrayList mDescription = null;

        ///<summary>
        ///The theme snap.
        ///</summary>
        private ArrayList mThemeSnap = null;

        ///<summary>
        ///The new theme name.
        ///</summary>
        private string mNewThemeName = "";

        ///<summary>
        ///The new theme description.
        ///</summary>
        private string mNewThemeDescription = "";

        ///<summary>
        ///The new theme snap.
        ///</summary>
        private HttpPostedFile mNewThemeSnap = null;

        /// <summary>
        /// The current page.
        /// </summary>
        private int mCurrentPage = 1;

        ///<summary>
        ///The redirect back.
        ///</summary>
        private string mRedirectBack = "";

        /// <summary>
        /// The print friendly flag.
        /// </summary>
        public bool PrintFriendly = false;

        /// <summary>
        /// Gets or sets the client images logical path.
        /// </summary>
        /// <value>The client images logical path.</value>
        public string ClientImagesLogicalPath
        {
            // Prefix joined directly with the icon file names from CommonHelper, so it needs its
            // own trailing separator.
            get { return mClientImagesLogicalPath; }
            set { mClientImagesLogicalPath = value; }
        }

        /// <summary>
        /// Gets or sets the xml theme file.
        /// </summary>
        /// <value>The xml theme file.</value>
        public string XmlThemeFile
        {
            // File-system path of the theme list; its directory is also where each theme's folder
            // is looked for in Render.
            get { return mXmlThemeFile; }
            set { mXmlThemeFile = value; }
        }

        /// <summary>
        /// Gets or sets the active theme.
        /// </summary>
        /// <value>The active theme.</value>
        public string ActiveTheme
        {
            // Set by BuildStoredProcedureParameterValues to the submitted name of the theme marked
            // active in the XML, or to an empty string if no theme matched.
            get { return mActiveTheme; }
            set { mActiveTheme = value; }
        }

        /// <summary>
        /// Gets or sets the name old.
        /// </summary>
        /// <value>The name old.</value>
        public ArrayList NameOld
        {
            // NameOld, Name, Description and ThemeSnap are parallel lists filled by
            // BuildStoredProcedureParameterValues: position i in each belongs to the i-th theme
            // node in the XML. They stay null when the XML file is missing.
            get { return mNameOld; }
            set { mNameOld = value; }
        }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public ArrayList Name
        {
            // Submitted names, which may differ from the names at the same positions in NameOld
            // when the user renamed a theme.
            get { return mName; }
            set { mName = value; }
        }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        public ArrayList Description
        {
            get { return mDescription; }
            set { mDescription = value; }
        }

        /// <summary>
        /// Gets or sets the theme snap.
        /// </summary>
        /// <value>The theme snap.</value>
        public ArrayList ThemeSnap
        {
            // Holds an HttpPostedFile, or null where that theme got no usable upload.
            get { return mThemeSnap; }
            set { mThemeSnap = value; }
        }

        /// <summary>
        /// Gets or sets the new theme name.
        /// </summary>
        /// <value>The new theme name.</value>
        public string NewThemeName
        {
            get { return mNewThemeName; }
            set { mNewThemeName = value; }
        }

        /// <summary>
        /// Gets or sets the new theme description.
        /// </summary>
        /// <value>The new theme description.</value>
        public string NewThemeDescription
        {
            get { return mNewThemeDescription; }
            set { mNewThemeDescription = value; }
        }

        /// <summary>
        /// Gets or sets the new theme snap.
        /// </summary>
        /// <value>The new theme snap.</value>
        public HttpPostedFile NewThemeSnap
        {
            // Null when no file with content and a file name was posted for the new-theme form.
            get { return mNewThemeSnap; }
            set { mNewThemeSnap = value; }
        }

        ///<summary>
        ///Gets or sets the current page.
        ///</summary>
        ///<value>The current page.</value>
        public int CurrentPage
        {
            // Render clamps this in place to the range 1 to the number of pages, so it may differ
            // after a render.
            get { return mCurrentPage; }
            set { mCurrentPage = value; }
        }

        ///<summary>
        ///Gets or sets the redirect back.
        ///</summary>
        ///<value>The redirect back.</value>
        public string RedirectBack
        {
            // When blank, Render falls back to CommonHelper.RedirectBack();
            // BuildStoredProcedureParameterValues refills it from the posted hidden field.
            get { return mRedirectBack; }
            set { mRedirectBack = value; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ThemeUI"/> class.
        /// </summary>
        public ThemeUI() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="ThemeUI"/> class.
        /// </summary>
        /// <param name="pUserName">Username of the user</param>
        /// <param name="pXmlThemeFile">Theme Xml file</param>
        public ThemeUI(String pUserName, String pXmlThemeFile)
        {
            // UserName is inherited from PortalComponentBase; this form leaves BaseUrl,
            // ThisContextPage and the images path at their defaults, so it suits reading posted
            // values rather than rendering links.
            UserName = pUserName;
            mXmlThemeFile = pXmlThemeFile;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ThemeUI"/> class.
        /// </summary>
        /// <param name="pUserName">Username of the user</param>
        /// <param name="pBaseUrl">Base Url</param>
        /// <param name="pThisContextPage">This context page</param>
        /// <param name="pClientImagesLogicalPath">Client images logical path</param>
        /// <param name="pXmlThemeFile">Theme Xml file</param>
        public ThemeUI(String pUserName, String pBaseUrl, String pThisContextPage, String pClientImagesLogicalPath, String pXmlThemeFile)
        {
            // BaseUrl is used both to build image and zip URLs and, through Server.MapPath, to
            // test that those files exist, so it has to be an application-relative path that
            // MapPath accepts.
            UserName = pUserName;
            BaseUrl = pBaseUrl;
            ThisContextPage = pThisContextPage;
            mClientImagesLogicalPath = pClientImagesLogicalPath;
            mXmlThemeFile = pXmlThemeFile;
        }

        /// <summary>
        /// Renders this instance.
        /// </summary>
        /// <returns></returns>
        public String Render()
        {
            // Stays empty unless the whole build succeeds, so a failure never yields partial HTML.
            String rtnStr = "";
            StringBuilder outStr = new StringBuilder("");

            try
            {
                PortalComponent.UI.PortalInput.PortalInput PortalInput = new PortalComponent.UI.PortalInput.PortalInput();
                String redirectBack = "";

                if (File.Exists(mXmlThemeFile))
                {
                    XmlDocument XmlDocumentX = new XmlDocument();
                    // With no resolver, external DTDs and entities referenced by the theme file
                    // are not fetched while loading.
                    XmlDocumentX.XmlResolver = null;
                    XmlDocumentX.Load(mXmlThemeFile);

                    // The theme list is the first child of the root element; every child of it
                    // must carry "name" and "description" attributes, or the attribute access
                    // throws and the exception is passed on by the catch below.
                    XmlNode XmlNodeX = XmlDocumentX.DocumentElement.ChildNodes[0];
                    String activeTheme = XmlNodeX.Attributes["active"].Value.ToString().Trim();

                    int index = 0;
                    // With ThemePageSize of 1 this equals the number of themes, for example 5
                    // themes give 5 pages.
                    int numberOfPages_x = Convert.ToInt32(Math.Ceiling((double)XmlNodeX.ChildNodes.Count / (double)ThemePageSize));
                    int highlightPage = 0;
                    // Clamping order matters: with no themes the page count is 0, so the first
                    // check sets the page to 0 and the second lifts it back to 1.
                    if (mCurrentPage > numberOfPages_x) mCurrentPage = numberOfPages_x;
                    if (mCurrentPage < 1) mCurrentPage = 1;

                    // Anchor targeted by the "#UiBookmark" suffix of the pager links, so changing
                    // pages scrolls back to the list.
                    outStr.Append("<a name='UiBookmark' id='UiBookmark'></a>");
                    foreach (XmlNode XmlNodeXX in XmlNodeX.ChildNodes)
                    {
                        index++;
                        String nameVal = XmlNodeXX.Attributes["name"].Value.ToString().Trim();
                        String descriptionVal = XmlNodeXX.Attributes["description"].Value.ToString().Trim();
                        // Case-insensitive match; the page holding the active theme is passed to
                        // the pager as its highlight. Example: active theme third in the list
                        // gives ceil(3 / 1) = 3.
                        if (nameVal.Trim().ToLower() == activeTheme.Trim().ToLower()) highlightPage = Convert.ToInt32(Math.Ceiling((double)index / (double)ThemePageSize));
                        String displayStr = "style='display:none;'";
                        // Every theme is emitted, but only those on the current page are shown.
                        // Page 2 with size 1 covers indexes 2 to 2, so only the second theme is
                        // visible; hidden blocks are still inside the form and are posted.
                        if (index >= ((mCurrentPage - 1) * ThemePageSize + 1) && index <= mCurrentPage * ThemePageSize) displayStr = "";

                        // The theme's folder sits next to the XML file and is named after the
                        // theme; its existence decides the delete and re-zip icons below.
                        String themeFolder = String.Format("{0}\\{1}", CommonHelper.PathTrim(Path.GetDirectoryName(mXmlThemeFile), "\\"), nameVal.Trim());
                        String optionIns = String.Format("{0}\\Option.INS", themeFolder);

                        String gridTitle = "GridNormal";
                        String gridTitleTextBox = "GridNormalTextBox";
                        String gridTitleFile = "GridNormalFile";

                        String activeStar = "";
                        if (nameVal.Trim().ToLower() == activeTheme.Trim().ToLower()) activeStar = "<input type='radio' checked style='margin-right:3px;position:relative;top:2px;' />";

                        String absoluteExportLink = CommonHelper.AttachMenuContextPageMode2Url("MaintainTheme.aspx", CommonHelper.GetActivePageMenuNameFromThisContextPage(ThisContextPage), PageModeEnum.ThemeImportConfirm);
                        // Carries the theme, the current page and the URL-encoded path and query
                        // of this request as RedirectBack.
                        absoluteExportLink = String.Format("{0}&ThemeName={1}&CurrentPage={2}&RedirectBack={3}", absoluteExportLink, HttpContext.Current.Server.UrlEncode(nameVal), mCurrentPage.ToString(), HttpContext.Current.Server.UrlEncode(HttpContext.Current.Request.Url.PathAndQuery));
                        absoluteExportLink = CommonHelper.AttachPrintFriendly2Url(absoluteExportLink, PrintFriendly);

                        String absoluteExportLink_x = CommonHelper.AttachMenuContextPageMode2Url("MaintainTheme.aspx", CommonHelper.GetActivePageMenuNameFromThisContextPage(ThisContextPage), PageModeEnum.ThemeExportConfirm);
                        // Export link without RedirectBack.
                        absoluteExportLink_x = String.Format("{0}&ThemeName={1}&CurrentPage={2}", absoluteExportLink_x, HttpContext.Current.Server.UrlEncode(nameVal), mCurrentPage.ToString());
                        absoluteExportLink_x = CommonHelper.AttachPrintFriendly2Url(absoluteExportLink_x, PrintFriendly);

                        String absoluteExportLink_xx = CommonHelper.AttachMenuContextPageMode2Url("MaintainTheme.aspx", CommonHelper.GetActivePageMenuNameFromThisContextPage(ThisContextPage), PageModeEnum.ThemeExportConfirm);
                        // Same export mode as the previous link, with ThirdParty=true added.
                        absoluteExportLink_xx = String.Format("{0}&ThemeName={1}&ThirdParty=true&CurrentPage={2}", absoluteExportLink_xx, HttpContext.Current.Server.UrlEncode(nameVal), mCurrentPage.ToString());
                        absoluteExportLink_xx = CommonHelper.AttachPrintFriendly2Url(absoluteExportLink_xx, PrintFriendly);

                        // Application-relative URL of the theme's zip; Server.MapPath turns it
                        // into a file path for the existence checks below.
                        String forDownloadFileUrl = String.Format("{0}Writable/Theme/{1}.zip", BaseUrl, nameVal.Trim());

                        String absoluteDeleteLink = CommonHelper.AttachMenuContextPageMode2Url("MaintainTheme.aspx", CommonHelper.GetActivePageMenuNameFromThisContextPage(ThisContextPage), PageModeEnum.ThemeDeleteConfirm);
                        absoluteDeleteLink = String.Format("{0}&ThemeName={1}&CurrentPage={2}&RedirectBack={3}", absoluteDeleteLink, HttpContext.Current.Server.UrlEncode(nameVal), mCurrentPage.ToString(), HttpContext.Current.Server.UrlEncode(HttpContext.Current.Request.Url.PathAndQuery));
                        absoluteDeleteLink = CommonHelper.AttachPrintFriendly2Url(absoluteDeleteLink, PrintFriendly);

                        String absoluteDeleteZipLink = CommonHelper.AttachMenuContextPageMode2Url("MaintainTheme.aspx", CommonHelper.GetActivePageMenuNameFromThisContextPage(ThisContextPage), PageModeEnum.ThemeZipDeleteConfirm);
                        absoluteDeleteZipLink = String.Format("{0}&ThemeName={1}&CurrentPage={2}&RedirectBack={3}", absoluteDeleteZipLink, HttpContext.Current.Server.UrlEncode(nameVal), mCurrentPage.ToString(), HttpContext.Current.Server.UrlEncode(HttpContext.Current.Request.Url.PathAndQuery));
                        absoluteDeleteZipLink = CommonHelper.AttachPrintFriendly2Url(absoluteDeleteZipLink, PrintFriendly);

                        String absoluteTransformToZipLink = CommonHelper.AttachMenuContextPageMode2Url("MaintainTheme.aspx", CommonHelper.GetActivePageMenuNameFromThisContextPage(ThisContextPage), PageModeEnum.ThemeZip);
                        absoluteTransformToZipLink = String.Format("{0}&ThemeName={1}&CurrentPage={2}&RedirectBack={3}", absoluteTransformToZipLink, HttpContext.Current.Server.UrlEncode(nameVal), mCurrentPage.ToString(), HttpContext.Current.Server.UrlEncode(HttpContext.Current.Request.Url.PathAndQuery));
                        absoluteTransformToZipLink = CommonHelper.AttachPrintFriendly2Url(absoluteTransformToZipLink, PrintFriendly);

                        // Icons.
                        StringBuilder iconArea = new StringBuilder("");
                        // Both export icons are always shown; the later icons depend on what
                        // exists on disk.
                        iconArea.AppendFormat("&nbsp;|<a class='Icon' href='{0}'><img style='border:0px;margin-right:10px;margin-left:10px;position:relative;top:1px;' src='{1}{2}' alt='{3}' title='{4}' /></a>", absoluteExportLink_x, mClientImagesLogicalPath, CommonHelper.SystemElementThemeExportIconNaming(), CommonHelper.GetResourceString("ThemeUI_CS_Render_ThemeExportTitle", "主题刷出"), CommonHelper.GetResourceString("ThemeUI_CS_Render_ThemeExportDescription", "将站点当前外观配置刷出到本主题"));
                        iconArea.AppendFormat("&nbsp;|<a class='Icon' href='{0}'><img style='border:0px;margin-right:10px;margin-left:10px;position:relative;top:1px;' src='{1}{2}' alt='{3}' title='{4}' /></a>", absoluteExportLink_xx, mClientImagesLogicalPath, CommonHelper.SystemElementThemeExportThirdPartyIconNaming(), CommonHelper.GetResourceString("ThemeUI_CS_Render_ThemeExportThirdPartyTitle", "主题刷出至第三方用户"), CommonHelper.GetResourceString("ThemeUI_CS_Render_ThemeExportThirdPartyDescription", "将站点当前外观配置刷出到第三方主题"));
                        // The download icon appears only when the theme's zip already exists.
                        if (File.Exists(HttpContext.Current.Server.MapPath(forDownloadFileUrl))) iconArea.AppendFormat("|<a class='Icon' href='{0}'><img style='border:0px;margin-right:10px;margin-left:10px;position:relative;top:1px;' src='{1}{2}' alt='{3}' title='{4}' /></a>", forDownloadFileUrl, mClientImagesLogicalPath, CommonHelper.SystemElementThemeDownloadIconNaming(), CommonHelper.GetResourceString("ThemeUI_CS_Render_ThemeDownloadTitle", "下载"), CommonHelper.GetResourceString("ThemeUI_CS_Render_ThemeDownloadDescription", "下载当前主题压缩包"));
                        // Delete is offered only for an existing folder of a theme that is not the
                        // active one, compared case-insensitively.
                        if (Directory.Exists(themeFolder) && activeTheme.Trim().ToLower() != nameVal.Trim().ToLower()) iconArea.AppendFormat("|<a class='Icon' href='{0}'><img style='border:0px;margin-right:10px;margin-left:10px;position:relative;top:1px;' src='{1}{2}' alt='{3}' title='{4}' /></a>", absoluteDeleteLink, mClientImagesLogicalPath, CommonHelper.SystemElementThemeDeleteIconNaming(), CommonHelper.GetResourceString("ThemeUI_CS_Render_ThemeDeleteTitle", "删除"), CommonHelper.GetResourceString("ThemeUI_CS_Render_ThemeDeleteDescription", "删除当前主题"));
                        // Deleting the zip needs the same zip file as the download icon.
                        if (File.Exists(HttpContext.Current.Server.MapPath(forDownloadFileUrl))) iconArea.AppendFormat("|<a class='Icon' href='{0}'><img style='border:0px;margin-right:10px;margin-left:10px;position:relative;top:1px;' src='{1}{2}' alt='{3}' title='{4}' /></a>", absoluteDeleteZipLink, mClientImagesLogicalPath, CommonHelper.SystemElementThemeZipDeleteIconNaming(), CommonHelper.GetResourceString("ThemeUI_CS_Render_ThemeZipDeleteTitle", "删除 zip 包"), CommonHelper.GetResourceString("ThemeUI_CS_Render_ThemeZipDeleteDescription", "删除当前主题压缩包"));
                        // Re-zipping needs the theme folder, whether or not the theme is active.
                        if (Directory.Exists(themeFolder)) iconArea.AppendFormat("|<a class='Icon' href='{0}'><img style='border:0px;margin-right:10px;margin-left:10px;position:relative;top:1px;' src='{1}{2}' alt='{3}' title='{4}' /></a>", absoluteTransformToZipLink, mClientImagesLogicalPath, CommonHelper.SystemElementThemeZipIconNaming(), CommonHelper.GetResourceString("ThemeUI_CS_Render_ThemeZipTitle", "对本主题重新进行 Zip 压缩打包"), CommonHelper.GetResourceString("ThemeUI_CS_Render_ThemeZipDescription", "对本主题重新进行 Zip 压缩打包"));

                        outStr.AppendFormat("<div {0}>", displayStr);
                        // Header text joins the active marker, the localised heading, the theme
                        // name and the icon strip.
                        PortalComponent.UI.PortalDataPresentation.PortalRoundCornerGrid PortalRoundCornerGridX = new PortalComponent.UI.PortalDataPresentation.PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridHeader, String.Format("{0}<b>{1} - {2}</b>&nbsp;{3}", activeStar, CommonHelper.GetResourceString("ThemeUI_CS_Render_ThemeHeader", "界面主题"), nameVal, iconArea.ToString()));
                        outStr.Append(PortalRoundCornerGridX.Render());

                        // The table id contains the theme name, making it unique per theme.
                        outStr.AppendFormat("<table id='Theme{0}Property' {1}>\n", nameVal, "width='100%' border='0' cellspacing='0' cellpadding='8'");
                        outStr.Append("<tr>\n");
                        PortalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("ThemeUI_CS_Render_ThemeName", "名称"), new PortalTableElement(gridTitle, "1%", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
                        // Control name is built from the current theme name. The validator pattern
                        // allows 1 to 100 ASCII letters, digits or underscores, the same rule
                        // SaveAsRender uses for new names.
                        PortalInput.AddTextBox(new PortalTextBox(String.Format("Name{0}", nameVal), gridTitleTextBox, "100%", new PortalValidator("^[0-9a-zA-Z_]{1,100}$", String.Format("{0}", CommonHelper.GetResourceString("ThemeUI_CS_Render_ThemeNameValidatorMessage", "主题的命名应取 \"0-9\" 或 \"a-z\" 或 \"_\"，且长度不长于 100 字符"))), new PortalTableElement(gridTitle, TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), nameVal));
                        // Each Render call here is expected to emit only the controls added since
                        // the previous call, because the same PortalInput instance is reused for
                        // every row and every theme.
                        outStr.Append(PortalInput.Render());
                        outStr.Append("</tr>\n");

                        outStr.Append("<tr>\n");
                        PortalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("ThemeUI_CS_Render_ThemeDescription", "描述"), new PortalTableElement(gridTitle, TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
                        // Text area of 4 rows by 40 columns, prefilled with the description from
                        // the XML.
                        PortalInput.AddTextArea(new PortalTextArea(String.Format("Description{0}", nameVal), gridTitleTextBox, "100%", 4, 40, new PortalTableElement(gridTitle, TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), descriptionVal));
                        outStr.Append(PortalInput.Render());
                        outStr.Append("</tr>\n");

                        outStr.Append("<tr>\n");
                        PortalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("ThemeUI_CS_Render_ThemeSnap", "示意图"), new PortalTableElement(gridTitle, TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
                        // Only the caption is added for this row, so the data cell with the file
                        // input is written by hand next.
                        outStr.Append(PortalInput.Render());
                        // The file input sits in theme order; BuildStoredProcedureParameterValues
                        // pairs uploads with themes by their position in Request.Files, so the
                        // order of file inputs in the form must not change. Any existing snapshot
                        // image is appended below it.
                        outStr.AppendFormat("<td class='{0}' {1}><input class='{2}' type='file' name='file{3}Snap' id='file{3}Snap' />{4}</td>\n", gridTitle, CommonHelper.TableCellBorderWidthStyle("BR"), gridTitleFile, nameVal, ThemeSnapRender(nameVal));
                        outStr.Append("</tr>\n");

                        outStr.Append("</table>\n");
                        outStr.Append("</div>\n\n");
                    }

                    // A pager is shown only with more than one page, that is, more than one theme
                    // at the current page size.
                    if (numberOfPages_x > 1)
                    {
                        // The literal token "<%CurrentPage%>" stands in for the page number in the
                        // link template given to Paging.
                        String forDisplayLinkNaming = String.Format("{0}&CurrentPage={1}#UiBookmark", ThisContextPage, "<%CurrentPage%>");
                        forDisplayLinkNaming = CommonHelper.AttachPrintFriendly2Url(forDisplayLinkNaming, PrintFriendly);
                        Paging PagingX = new Paging(BaseUrl, mClientImagesLogicalPath, "100%", numberOfPages_x, forDisplayLinkNaming);
                        PagingX.CurrentPage = mCurrentPage;
                        PagingX.HighlightPage = highlightPage;
                        outStr.Append(PagingX.Render());
                    }
                }

                // The resolved redirect target is written escaped into a hidden field, which
                // BuildStoredProcedureParameterValues reads back into mRedirectBack after the
                // post.
                if (mRedirectBack.Trim().Length == 0) redirectBack = CommonHelper.RedirectBack(); else redirectBack = mRedirectBack;
                outStr.AppendFormat("<input type='hidden' name='hiddenRedirectBack' id='hiddenRedirectBack' value='{0}' />", CommonHelper.HtmlEscape(redirectBack));

                rtnStr = outStr.ToString();
            }
            catch (Exception e)
            {
                rtnStr = "";
                // The rendered string is dropped and the exception is passed to the caller.
                throw e;
            }
            return rtnStr;
        }

        /// <summary>
        /// Theme Snap Rendering Of Different Themes
        /// </summary>
        /// <param name="pThemeName"></param>
        /// <returns></returns>
        public String ThemeSnapRender(String pThemeName)
        {
            String rtnStr = "";

            try
            {
                // Snapshot path is the theme's folder under Writable/Theme plus the file name from
                // CommonHelper.ThemeSnapNaming().
                String strCheck = String.Format("{0}Writable/Theme/{1}/{2}", BaseUrl, pThemeName.Trim(), CommonHelper.ThemeSnapNaming());
                // An image tag is produced only when the snapshot file exists; the two line breaks
                // place it below the file input it follows.
                if (File.Exists(HttpContext.Current.Server.MapPath(strCheck))) rtnStr = String.Format("<br/><br/><img src='{0}' />", strCheck);
            }
            catch
            {
                // Any failure, such as a path Server.MapPath rejects, just leaves the theme
                // without an image.
                rtnStr = "";
            }

            return rtnStr;
        }

        /// <summary>
        /// Save As Rendering
        /// </summary>
        /// <returns></returns>
        public String SaveAsRender()
        {
            String rtnStr = "";
            StringBuilder outStr = new StringBuilder("");

            try
            {
                PortalComponent.UI.PortalInput.PortalInput PortalInput = new PortalComponent.UI.PortalInput.PortalInput();

                // Fixed form, independent of the theme XML; its file input must come after all
                // theme file inputs in the form for the read-back to pair it correctly.
                outStr.AppendFormat("<table id='NewTheme' {0}>\n", "width='100%' border='0' cellspacing='0' cellpadding='8'");
                outStr.AppendFormat("<tr><td class='GridTitle' colspan='2' style='text-align:left;' {0}><b>{1}</b></td></tr>\n", CommonHelper.TableCellBorderWidthStyle("TBLR"), CommonHelper.GetResourceString("ThemeUI_CS_SaveAsRender_ThemeHeader", "新界面主题"));

                outStr.Append("<tr>\n");
                PortalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("ThemeUI_CS_SaveAsRender_ThemeName", "名称"), new PortalTableElement("GridTitle", "1%", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
                // The name box is prefilled with "NewTheme" and uses the same 1 to 100 character
                // pattern as the theme name boxes in Render.
                PortalInput.AddTextBox(new PortalTextBox("NewThemeName", "GridTitleTextBox", "100%", new PortalValidator("^[0-9a-zA-Z_]{1,100}$", String.Format("{0}", CommonHelper.GetResourceString("ThemeUI_CS_Render_ThemeNameValidatorMessage", "主题的命名应取 \"0-9\" 或 \"a-z\" 或 \"_\"，且长度不长于 100 字符"))), new PortalTableElement("GridTitle", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), "NewTheme"));
                outStr.Append(PortalInput.Render());
                outStr.Append("</tr>\n");

                outStr.Append("<tr>\n");
                PortalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("ThemeUI_CS_SaveAsRender_ThemeDescription", "描述"), new PortalTableElement("GridTitle", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
                PortalInput.AddTextArea(new PortalTextArea("NewThemeDescription", "GridTitleTextBox", "100%", 4, 40, new PortalTableElement("GridTitle", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), ""));
                outStr.Append(PortalInput.Render());
                outStr.Append("</tr>\n");

                outStr.Append("<tr>\n");
                PortalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("ThemeUI_CS_Render_ThemeSnap", "示意图"), new PortalTableElement("GridTitle", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
                outStr.Append(PortalInput.Render());
                // The upload is found by BuildStoredProcedureParameterValues by position, right
                // after the theme uploads, not by this control's name.
                outStr.AppendFormat("<td class='GridTitle' {0}><input class='GridTitleFile' type='file' name='fileNewThemeSnap' id='fileNewThemeSnap' /></td>\n", CommonHelper.TableCellBorderWidthStyle("BR"));
                outStr.Append("</tr>\n");

                outStr.Append("</table>\n");

                rtnStr = outStr.ToString();
            }
            catch (Exception e)
            {
                rtnStr = "";
                // As in Render, no partial markup is returned; the exception reaches the caller.
                throw e;
            }

            return rtnStr;
        }

        /// <summary>
        /// Builds the storedProcedure parameter values.
        /// </summary>
        /// <returns></returns>
        public PortalHashTable BuildStoredProcedureParameterValues()
        {
            // Works on the current request and stores every value it reads in the instance's
            // fields instead of returning it.
            HttpRequest Request = HttpContext.Current.Request;
            PortalHashTable procParamValues = new PortalHashTable();

            int number = 0;
            String activeTheme = "";
            ArrayList nameOld = null;
            ArrayList name = null;
            ArrayList description = null;
            ArrayList themeSnap = null;
            // Uploaded files are matched to themes purely by index, so Request.Files must list the
            // per-theme inputs in XML order followed by the new-theme input.
            HttpFileCollection postedFiles = Request.Files;
            HttpPostedFile postedFile = null;

            // When the XML file is missing, the lists stay null and number stays 0, so the
            // new-theme upload is then taken from the first posted file.
            if (File.Exists(mXmlThemeFile))
            {
                XmlDocument XmlDocumentX = new XmlDocument();
                XmlDocumentX.XmlResolver = null;
                XmlDocumentX.Load(mXmlThemeFile);

                // Same layout as Render: the first child of the root holds the "active" attribute
                // and one child per theme.
                XmlNode XmlNodeX = XmlDocumentX.DocumentElement.ChildNodes[0];
                String XmlActiveTheme = XmlNodeX.Attributes["active"].Value.ToString().Trim();

                nameOld = new ArrayList();
                name = new ArrayList();
                description = new ArrayList();
                themeSnap = new ArrayList();

                foreach (XmlNode XmlNodeXX in XmlNodeX.ChildNodes)
                {
                    // One-based count of themes seen so far; number - 1 is the index of this
                    // theme's upload.
                    number++;

                    String nameOldVal = XmlNodeXX.Attributes["name"].Value.ToString().Trim();
                    nameOld.Add(nameOldVal);

                    // The form keys are read with a "text" prefix, while Render names the controls
                    // "Name{0}" and "Description{0}". Both sides must change together, and the key
                    // uses the old name from the XML, not the edited one. A theme whose fields
                    // were not posted keeps its name and description from the XML.
                    String nameVal = CommonHelper.ReplaceNullString(Request.Form[String.Format("textName{0}", nameOldVal)] ?? nameOldVal).Trim();
                    String descriptionVal = CommonHelper.ReplaceNullString(Request.Form[String.Format("textDescription{0}", nameOldVal)] ?? XmlNodeXX.Attributes["description"].Value).Trim();
                    // Each else binds to the nearest if, so postedFile ends up set only when the
                    // collection exists, holds at least number entries, and that entry has content
                    // and a file name; every other path sets it to null. Example: 3 themes and 4
                    // posted files use indexes 0, 1 and 2 for the themes.
                    if (postedFiles != null) if (postedFiles.Count >= number) if (postedFiles[number - 1].ContentLength > 0 && postedFiles[number - 1].FileName != "") postedFile = postedFiles[number - 1]; else postedFile = null; else postedFile = null; else postedFile = null;

                    name.Add(nameVal);
                    description.Add(descriptionVal);
                    // A null entry is added when no usable file was posted, keeping the four lists
                    // aligned by position.
                    themeSnap.Add(postedFile);

                    // The XML's active theme is matched on its old name, case-insensitively, but
                    // recorded under its submitted name, so a rename of the active theme carries
                    // over.
                    if (XmlActiveTheme.Trim().ToLower() == nameOldVal.Trim().ToLower()) activeTheme = nameVal;
                }
            }
            String newThemeName = "";
            String newThemeDescription = "";
            newThemeName = CommonHelper.ReplaceNullString(Request.Form["textNewThemeName"]).Trim();
            newThemeDescription = CommonHelper.ReplaceNullString(Request.Form["textNewThemeDescription"]).Trim();
            // The new-theme upload is the entry right after the theme uploads: with 3 themes it is
            // index 3, and it needs at least 4 posted files.
            if (postedFiles != null) if (postedFiles.Count >= number + 1) if (postedFiles[number].ContentLength > 0 && postedFiles[number].FileName != "") postedFile = postedFiles[number]; else postedFile = null; else postedFile = null; else postedFile = null;

            // Results are assigned only after all reading is done, replacing any earlier values of
            // these fields.
            mActiveTheme = activeTheme;
            mNameOld = nameOld;
            mName = name;
            mDescription = description;
            mThemeSnap = themeSnap;

            mNewThemeName = newThemeName;
            mNewThemeDescription = newThemeDescription;
            mNewThemeSnap = postedFile;

            // Reads back the hidden field Render writes, so the post can return to the page it
            // came from.
            mRedirectBack = CommonHelper.ReplaceNullString(Request.Form["hiddenRedirectBack"]).Trim();

            // The table is returned empty; callers get the parsed values from the properties set
            // above.
            return procParamValues;
        }

        /// <summary>
        /// DataBind
        /// </summary>
        public void DataBind()
        {
        }
    }
}
