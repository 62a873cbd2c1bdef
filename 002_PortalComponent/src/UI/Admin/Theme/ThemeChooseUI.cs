/*
 * Builds the HTML for a paged theme chooser from an XML theme list, showing one theme per page
 * with the active theme marked and a button to import it. Render loads the XML file and reads the
 * first child of the root element as the theme list; that node's "active" attribute names the
 * current theme. Render clamps mCurrentPage to the page range and stores the clamped value back.
 * For the theme on that page, it extracts the theme's zip beside the XML file when needed, then
 * emits a header, a description table, the import button and a snapshot from ThemeSnapRender. A
 * Paging control follows when there is more than one theme.
 */
using System;
using System.Xml;
using System.Text;
using System.IO;
using System.Web;

namespace PortalComponent.UI.Admin.Theme
{
    /// <summary>
    /// 门户网站主题管理
    /// </summary>
    public class ThemeChooseUI : PortalComponentBase
    {
        #region 属性声明
        /// <summary>
        /// Passed to the Paging control as its image path; empty by default.
        /// </summary>
        private string mClientImagesLogicalPath = "";
        /// <summary>
        /// The directory of this file also holds each theme's zip archive and extracted folder,
        /// both named after the theme.
        /// </summary>
        private string mXmlThemeFile = "";
        /// <summary>
        /// One-based page number; each page shows one theme, so it equals that theme's position in
        /// the XML.
        /// </summary>
        private int mCurrentPage = 1;
        #endregion

        #region 公共变量
        /// <summary>
        /// When true, the import link and paging URL both go through AttachPrintFriendly2Url.
        /// </summary>
        public bool PrintFriendly = false;
        #endregion

        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public ThemeChooseUI()
        {
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="pUserName">用户名</param>
        /// <param name="pXmlThemeFile">主题.xml配置文件</param>
        public ThemeChooseUI(string pUserName, string pXmlThemeFile)
        {
            UserName = pUserName;
            // BaseUrl and ThisContextPage are not set here, though Render and ThemeSnapRender use
            // them.
            mXmlThemeFile = pXmlThemeFile;
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="pUserName">用户名</param>
        /// <param name="pBaseUrl">基Url路径</param>
        /// <param name="pThisContextPage">当前Context</param>
        /// <param name="pClientImagesLogicalPath">客户端图片逻辑路径，替代pBaseUrl+路径的写法</param>
        /// <param name="pXmlThemeFile">主题.xml配置文件</param>
        public ThemeChooseUI(string pUserName, string pBaseUrl, string pThisContextPage, string pClientImagesLogicalPath, string pXmlThemeFile)
        {
            UserName = pUserName;
            BaseUrl = pBaseUrl;
            ThisContextPage = pThisContextPage;
            mClientImagesLogicalPath = pClientImagesLogicalPath;
            mXmlThemeFile = pXmlThemeFile;
        }
        #endregion

        #region 属性UI
        /// <summary>
        /// 客户端图片逻辑路径，替代pBaseUrl+路径的写法
        /// </summary>
        public string ClientImagesLogicalPath
        {
            set { mClientImagesLogicalPath = value; }
            get { return mClientImagesLogicalPath; }
        }
        /// <summary>
        /// 主题.xml配置文件
        /// </summary>
        public string XmlThemeFile
        {
            set { mXmlThemeFile = value; }
            get { return mXmlThemeFile; }
        }
        /// <summary>
        /// 当前页码
        /// </summary>
        public int CurrentPage
        {
            // No range check here; Render clamps the value to the number of themes.
            set { mCurrentPage = value; }
            get { return mCurrentPage; }
        }
        #endregion

        #region 主逻辑
        /// <summary>
        /// Render
        /// </summary>
        /// <returns></returns>
        public string Render()
        {
            string strRet = "";
            StringBuilder stbRet = new StringBuilder("");
            try
            {
                // A missing file makes Render return an empty string rather than throw.
                if (File.Exists(mXmlThemeFile))
                {
                    XmlDocument xdoXml = new XmlDocument();
                    xdoXml.Load(mXmlThemeFile);
                    XmlNode xndNodeTheme = xdoXml.DocumentElement.ChildNodes[0];
                    // The theme list node must carry an "active" attribute, and each theme node
                    // needs "name" and "description", or reading Value throws.
                    string activeValue = xndNodeTheme.Attributes["active"].Value.ToString().Trim();
                    int iTotalNodeCount = 0;
                    // Dividing by a page size of 1 makes the page count equal the theme count,
                    // e.g. 5 themes give 5 pages.
                    int iTotalPage = (int)Math.Ceiling((double)((double)xndNodeTheme.ChildNodes.Count / (double)1));
                    int activeThemePage = 0;
                    // The order of the two clamps matters: with no themes the page count is 0, the
                    // first clamp sets page 0, and the second raises it to 1, so no theme renders
                    // and no paging appears.
                    if (mCurrentPage > iTotalPage) mCurrentPage = iTotalPage;
                    if (mCurrentPage < 1) mCurrentPage = 1;
                    // The paging links end in #UiBookmark so the browser scrolls back to this
                    // anchor.
                    stbRet.Append("<a name='UiBookmark' id='UiBookmark'></a>");
                    foreach (XmlNode xndNode in xndNodeTheme.ChildNodes)
                    {
                        iTotalNodeCount++;
                        string name = xndNode.Attributes["name"].Value.ToString().Trim();
                        string description = xndNode.Attributes["description"].Value.ToString().Trim();
                        // Names are compared trimmed and case-insensitively; if the active theme
                        // is third, activeThemePage becomes 3, and it stays 0 when no name
                        // matches.
                        if (name.Trim().ToLower() == activeValue.Trim().ToLower()) activeThemePage = (int)Math.Ceiling((double)((double)iTotalNodeCount / (double)1));
                        // The bounds reduce to iTotalNodeCount == mCurrentPage, so on page 2 only
                        // the second theme is rendered.
                        if (iTotalNodeCount >= mCurrentPage - 1 + 1 && iTotalNodeCount <= mCurrentPage + 0)
                        {
                            string zipFileName = string.Format("{0}\\{1}.zip", CommonHelper.PathTrim(Path.GetDirectoryName(mXmlThemeFile), "\\"), name.Trim());
                            string unzipFilePath = string.Format("{0}\\{1}", CommonHelper.PathTrim(Path.GetDirectoryName(mXmlThemeFile), "\\"), name.Trim());
                            // Extraction happens only when the folder is missing, so an existing
                            // folder is not refreshed from the zip.
                            if (!System.IO.Directory.Exists(unzipFilePath)) CommonHelper.UnzipFile(zipFileName, unzipFilePath, true);
                            string TableCss = "GridNormal";
                            string RedLabel = "";
                            // A checked radio in the header visually marks the active theme.
                            if (name.Trim().ToLower() == activeValue.Trim().ToLower()) RedLabel = string.Format("<input type='radio' checked style='margin-right:3px;position:relative;top:2px;' />");
                            string importArguments = CommonHelper.AttachMenuContextPageMode2Url("MaintainTheme.aspx", CommonHelper.GetActivePageMenuNameFromThisContextPage(ThisContextPage), PageModeEnum.ThemeImportConfirm);
                            // The import link carries the theme name, the current page and the
                            // URL-encoded current path and query, so MaintainTheme.aspx in
                            // ThemeImportConfirm mode can return to this view.
                            importArguments = string.Format("{0}&ThemeName={1}&CurrentPage={2}&RedirectBack={3}", importArguments, HttpContext.Current.Server.UrlEncode(name), mCurrentPage.ToString(), HttpContext.Current.Server.UrlEncode(HttpContext.Current.Request.Url.PathAndQuery));
                            importArguments = CommonHelper.AttachPrintFriendly2Url(importArguments, PrintFriendly);
                            StringBuilder stbOperation = new StringBuilder("");
                            // The import button appears only if the extracted folder exists after
                            // the extraction attempt.
                            if (System.IO.Directory.Exists(unzipFilePath)) stbOperation.AppendFormat("<input type='button' onclick='javascript:window.location=\"{0}\";' value='{1}' title='{2}' />", importArguments, CommonHelper.GetResourceString("ThemeUI_CS_Render_ThemeImportTitle", "启用该主题"), CommonHelper.GetResourceString("ThemeUI_CS_Render_ThemeImportDescription", "将本主题刷入当前站点"));
                            PortalDataPresentation.PortalRoundCornerGrid TableCorner = new PortalComponent.UI.PortalDataPresentation.PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridHeader, string.Format("{0}<b>{1} - {2}</b>", RedLabel, CommonHelper.GetResourceString("ThemeUI_CS_Render_ThemeHeader", "界面主题"), name));
                            stbRet.Append(TableCorner.Render());
                            // The table id is built from the theme name, e.g. "ThemeBlueProperty"
                            // for a theme named Blue.
                            stbRet.AppendFormat("<table id='Theme{2}Property' {1}>\n", description, "width='100%' border='0' cellspacing='0' cellpadding='8'", name);
                            stbRet.Append("<tr>\n");
                            stbRet.AppendFormat("<td class='{0}' {1}>{2}</td>\n", TableCss, CommonHelper.TableCellBorderWidthStyle("BLR"), description);
                            stbRet.Append("</tr>\n");
                            stbRet.Append("<tr>\n");
                            stbRet.AppendFormat("<td class='{0}' {1}>{2}{3}</td>\n", TableCss, CommonHelper.TableCellBorderWidthStyle("BLR"), stbOperation.ToString(), ThemeSnapRender(name));
                            stbRet.Append("</tr>\n");
                            stbRet.Append("</table>\n");
                        }
                    }
                    if (iTotalPage > 1)
                    {
                        // Paging receives this URL with the literal token <%CurrentPage%> in place
                        // of the page number.
                        string thisPageAttribute = string.Format("{0}&CurrentPage={1}#UiBookmark", ThisContextPage, "<%CurrentPage%>");
                        thisPageAttribute = CommonHelper.AttachPrintFriendly2Url(thisPageAttribute, PrintFriendly);
                        Paging objPaging = new Paging(BaseUrl, mClientImagesLogicalPath, "100%", iTotalPage, thisPageAttribute);
                        objPaging.CurrentPage = mCurrentPage;
                        // The active theme's page is highlighted; 0 when no theme matched.
                        objPaging.HighlightPage = activeThemePage;
                        stbRet.Append(objPaging.Render());
                    }
                }
                strRet = stbRet.ToString();
            }
            catch (Exception e)
            {
                strRet = "";
                // Exceptions from the file, XML or helper calls reach the caller, and no partial
                // HTML is returned.
                throw e;
            }
            return strRet;
        }
        #endregion

        #region 私有方法
        /// <summary>
        /// ThemeSnapRender
        /// </summary>
        /// <param name="pThemeName"></param>
        /// <returns></returns>
        public string ThemeSnapRender(string pThemeName)
        {
            string strRet = "";
            try
            {
                // The snapshot is addressed as a URL under BaseUrl, in Writable/Theme/<theme
                // name>/, with the file name from ThemeSnapNaming. MapPath turns it into a disk
                // path for the existence check.
                string snapfilepath = BaseUrl + "Writable/Theme/" + pThemeName.Trim() + "/" + CommonHelper.ThemeSnapNaming();
                if (System.IO.File.Exists(HttpContext.Current.Server.MapPath(snapfilepath))) strRet = string.Format("<br/><br/><img src='{0}' />", snapfilepath);
            }
            catch
            {
                // Any exception while building or checking the path yields no image instead of
                // aborting Render.
                strRet = "";
            }
            return strRet;
        }
        #endregion

        #region ProcedureParameters
        /// <summary>
        /// BuildStoredProcedureParameterValues
        /// </summary>
        /// <returns></returns>
        public PortalHashTable BuildStoredProcedureParameterValues()
        {
            return null;
        }
        #endregion

        #region DataBind
        /// <summary>
        /// DataBind
        /// </summary>
        public void DataBind()
        {
        }
        #endregion
    }
}
