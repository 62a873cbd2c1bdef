/*
 * Renders an admin page that lists the themes from an XML theme file, one theme per page with
 * paging, followed by a file-upload form, and on postback reads the uploaded file and the redirect
 * target back from the request. Render loads the XML and treats the root's first child as the
 * theme list, whose "active" attribute names the current theme. It shows only the theme at
 * CurrentPage, with a snapshot image from ThemeSnapRender. BuildStoredProcedureParameterValues
 * fills ThemeUpload and RedirectBack from the posted request and returns an empty table. DataBind
 * does nothing.
 */
namespace PortalComponent.UI.Admin.Theme
{
    using System;
    using System.IO;
    using System.Web;
    using PortalComponent;
    using PortalComponent.UI;
    using PortalComponent.UI.PortalDataPresentation;
    using System.Text;
    using System.Xml;
    using System.Security.Principal;
    using PortalComponent.UI.PortalInput;

    /// <summary>
    /// 主题上载界面类（ThemeUploadUI）的摘要说明
    /// </summary>
    public class ThemeUploadUI : PortalComponentBase
    {
        /// <summary>
        /// Passed to CommonHelper.AttachPrintFriendly2Url when Render builds the paging link.
        /// </summary>
        public bool PrintFriendly = false;

        // 成员变量
        private string mClientImagesLogicalPath = "";

        public string ClientImagesLogicalPath
        {
            set
            {
                mClientImagesLogicalPath = value;
            }
            get
            {
                return mClientImagesLogicalPath;
            }
        }

        private string mXmlThemeFile = "";

        public string XmlThemeFile
        {
            set
            {
                mXmlThemeFile = value;
            }
            get
            {
                return mXmlThemeFile;
            }
        }

        /// <summary>
        /// Stays null until BuildStoredProcedureParameterValues runs, and is set there only when
        /// the first posted file has content and a file name.
        /// </summary>
        private HttpPostedFile mThemeUpload = null;

        /// <summary>
        /// 服务器端上载的界面主题文件
        /// 注意：本属性仅在用户上载界面主题时有值。
        /// </summary>
        public HttpPostedFile ThemeUpload
        {
            set
            {
                mThemeUpload = value;
            }
            get
            {
                return mThemeUpload;
            }
        }

        /// <summary>
        /// One-based page number; each page holds exactly one theme, so it is also the position of
        /// the theme shown. Render clamps it into 1..theme count and keeps the clamped value.
        /// </summary>
        private int mCurrentPage = 1;

        public int CurrentPage
        {
            set
            {
                mCurrentPage = value;
            }
            get
            {
                return mCurrentPage;
            }
        }

        /// <summary>
        /// When blank, Render puts CommonHelper.RedirectBack() into the hidden field instead.
        /// </summary>
        private string mRedirectBack = "";

        public string RedirectBack
        {
            set
            {
                mRedirectBack = value;
            }
            get
            {
                return mRedirectBack;
            }
        }

        // 构造函数
        public ThemeUploadUI()
        {
        }

        /// <summary>
        /// This overload does not set BaseUrl, ThisContextPage or the images path, which Render
        /// uses for the paging link and ThemeSnapRender uses for snapshot URLs.
        /// </summary>
        public ThemeUploadUI(
            string pUserName,
            string pXmlThemeFile
        )
        {
            base.UserName = pUserName;
            mXmlThemeFile = pXmlThemeFile;
        }

        public ThemeUploadUI(
            string pUserName,
            string pBaseUrl,
            string pThisContextPage,
            string pClientImagesLogicalPath,
            string pXmlThemeFile
        )
        {
            base.UserName = pUserName;
            base.BaseUrl = pBaseUrl;
            base.ThisContextPage = pThisContextPage;
            mClientImagesLogicalPath = pClientImagesLogicalPath;
            mXmlThemeFile = pXmlThemeFile;
        }

        // 对象方法

        // 该方法输出用户上载界面主题的用户界面
        // 两个个表格：一个表格显示所有界面主题的分页导航，另一个表格显示上载控制
        public string Render()
        {
            string sResult = "";
            StringBuilder mResult = new StringBuilder("");

            try
            {
                // === 分页导航 ===
                string lRedirectUrl = "";
                // If the XML file is missing, the theme list and paging are skipped, but the
                // upload form below is still rendered.
                if (System.IO.File.Exists(mXmlThemeFile))
                {
                    XmlDocument lXmlDocument = new XmlDocument();
                    lXmlDocument.Load(mXmlThemeFile);

                    // The root must have a first child carrying an "active" attribute; if the
                    // attribute is missing, Attributes returns null and the .Value call throws,
                    // which the catch rethrows.
                    XmlNode lXmlNodeFirst = lXmlDocument.DocumentElement.ChildNodes[0];
                    string lXmlNodeFirstActiveValue = lXmlNodeFirst.Attributes["active"].Value.ToString().Trim();
                    int lXmlNodeCounter = 0;
                    // Multiplying and dividing by 1 makes the page count equal to the node count,
                    // so 5 theme nodes give 5 pages.
                    int lXmlNodeCount = (int)Math.Ceiling(((double)1 * lXmlNodeFirst.ChildNodes.Count) / 1);
                    int lHighlightPage = 0;

                    // The checks run in this order so that an empty list first sets the page to 0
                    // and then raises it to 1; with 5 themes, a requested page 9 becomes 5.
                    if (mCurrentPage > lXmlNodeCount) mCurrentPage = lXmlNodeCount;
                    if (mCurrentPage < 1) mCurrentPage = 1;
                    mResult.Append("<a name='UiBookmark' id='UiBookmark'></a>");
                    // Every node is visited so the active theme's page can be found for
                    // HighlightPage, using a trimmed, case-insensitive name match; only the node
                    // whose 1-based position equals CurrentPage is emitted, so page 3 shows the
                    // third node.
                    foreach (XmlNode lXmlNode in lXmlNodeFirst.ChildNodes)
                    {
                        // 输出记录
                        lXmlNodeCounter++;
                        // Every theme node needs name and description attributes, including nodes
                        // not on the current page, because they are read before the page test.
                        string lThemeName = lXmlNode.Attributes["name"].Value.ToString().Trim();
                        string lThemeDescription = lXmlNode.Attributes["description"].Value.ToString().Trim();

                        // 确定高亮页面
                        if (lThemeName.Trim().ToLower() == lXmlNodeFirstActiveValue.Trim().ToLower())
                            lHighlightPage = (int)Math.Ceiling(((double)1 * lXmlNodeCounter) / 1);

                        // 确定当前页码
                        if (
                            (lXmlNodeCounter >= ((mCurrentPage-1) * 1 + 1)) &&
                            (lXmlNodeCounter <= (mCurrentPage * 1))
                        )
                        {
                            // 输出界面主题名称
                            string lThemePath = "";
                            lThemePath = CommonHelper.PathTrim(Path.GetDirectoryName(mXmlThemeFile), @"\") + @"\" + lThemeName.Trim();

                            // 输出界面主题属性
                            string RowCssClass = "GridNormal";
                            string RadioIsActive = "";

                            // A checked radio is placed in the header only for the active theme,
                            // using the same trimmed, case-insensitive comparison as the
                            // highlight.
                            if (lThemeName.Trim().ToLower() == lXmlNodeFirstActiveValue.Trim().ToLower())
                                RadioIsActive = "<input type='radio' checked style='margin-right:3px;position:relative;top:2px;' />";

                            // === 表头 ===
                            PortalRoundCornerGrid lPr = new PortalRoundCornerGrid(
                                PortalRoundCornerGridEnum.GridHeader,
                                String.Format(@"{0}<b>{1} - {2}</b>", RadioIsActive, CommonHelper.GetResourceString("ThemeUI_CS_Render_ThemeHeader", "界面主题"), lThemeName)
                            );
                            mResult.Append(lPr.Render());
                            mResult.AppendFormat("<table id='Theme{0}Property' {1}>\n", lThemeName, "width='100%' border='0' cellspacing='0' cellpadding='8'");
                            mResult.Append("<tr>\n");
                            // The description row comes first; the second row holds
                            // ThemeSnapRender output, which is empty when the theme has no
                            // snapshot file.
                            mResult.AppendFormat("<td class='{0}' {1}>{2}</td>\n", RowCssClass, CommonHelper.TableCellBorderWidthStyle("BLR"), lThemeDescription);
                            mResult.Append("</tr>\n");
                            mResult.Append("<tr>\n");
                            mResult.AppendFormat("<td class='{0}' {1}>{2}</td>\n", RowCssClass, CommonHelper.TableCellBorderWidthStyle("BLR"), ThemeSnapRender(lThemeName));
                            mResult.Append("</tr>\n");
                            mResult.Append("</table>\n");
                        }
                    }

                    // 输出分页
                    if (lXmlNodeCount > 1)
                    {
                        // The <%CurrentPage%> token is left literally in the URL handed to Paging,
                        // and the #UiBookmark fragment points at the anchor written before the
                        // list; paging appears only when there is more than one theme.
                        lRedirectUrl = ThisContextPage + "&CurrentPage=" + @"<%CurrentPage%>" + "#UiBookmark";
                        lRedirectUrl = CommonHelper.AttachPrintFriendly2Url(lRedirectUrl, PrintFriendly);
                        Paging lPaging = new Paging(BaseUrl, mClientImagesLogicalPath, "100%", lXmlNodeCount, lRedirectUrl);
                        lPaging.CurrentPage = mCurrentPage;
                        lPaging.HighlightPage = lHighlightPage;
                        mResult.Append(lPaging.Render());
                    }
                }

                // === 上载控制 ===
                mResult.Append("<br/><br/>\n");
                mResult.AppendFormat("<table id='ThemeUpload' {0}>\n", "width='100%' border='0' cellspacing='0' cellpadding='8'");
                mResult.AppendFormat("<tr><td class='GridTitle' colspan='2' style='text-align:left;' {0}><b>{1}</b></td></tr>\n",
                    CommonHelper.TableCellBorderWidthStyle("TBLR"),
                    CommonHelper.GetResourceString("ThemeUploadUI_CS_Render_ThemeUploadHeader", "上载界面主题")
                );
                mResult.Append("<tr>\n");
                mResult.AppendFormat("<td class='GridTitle' {0}><input class='GridTitleFile' type='file' name='fileThemeUpload' id='fileThemeUpload' /></td>\n",
                    CommonHelper.TableCellBorderWidthStyle("BR")
                );
                mResult.Append("</tr>\n");
                mResult.Append("</table>\n");

                string lhiddenRedirectBack = "";
                if (mRedirectBack.Trim().Length == 0)
                    lhiddenRedirectBack = CommonHelper.RedirectBack();
                else
                    lhiddenRedirectBack = mRedirectBack;
                // The redirect value is HTML-escaped because it is written inside a single-quoted
                // attribute.
                mResult.AppendFormat("<input type='hidden' name='hiddenRedirectBack' id='hiddenRedirectBack' value='{0}' />", CommonHelper.HtmlEscape(lhiddenRedirectBack));

                sResult = mResult.ToString();

            }
            catch (Exception ex)
            {
                sResult = "";
                throw ex;
            }

            return sResult;
        }

        // ThemeSnapRender 方法用来输出界面主题的快照文件
        public string ThemeSnapRender(string pThemeName)
        {
            string sResult = "";

            try
            {
                // The URL is BaseUrl + "Writable/Theme/" + trimmed name + "/" + the snapshot file
                // name; for example, BaseUrl "/" and theme "Blue" give "/Writable/Theme/Blue/"
                // followed by that name. It is mapped to disk to test existence, and any exception
                // yields an empty string.
                string lThemeBaseUrl = BaseUrl + "Writable/Theme/" + pThemeName.Trim() + "/" + CommonHelper.ThemeSnapNaming();
                if (File.Exists(HttpContext.Current.Server.MapPath(lThemeBaseUrl)))
                {
                    sResult = String.Format("<br/><br/><img src='{0}' />", lThemeBaseUrl);
                }
            }
            catch
            {
                sResult = "";
            }
            return sResult;
        }

        // BuildStoredProcedureParameterValues 返回当前界面（表单）的所有表单元素的值，
        // 应用程序调用方按照返回的数据更新数据库或者作其他处理
        public PortalHashTable BuildStoredProcedureParameterValues()
        {
            HttpRequest lRequest = HttpContext.Current.Request;
            PortalHashTable lFormData = new PortalHashTable();

            // 上载界面主题文件
            HttpFileCollection fileCollection = lRequest.Files;
            HttpPostedFile lHttpPostedFile = null;
            // Only the first file in the request is considered; an empty upload or one with no
            // file name gives null.
            if (fileCollection != null)
                if (fileCollection.Count >= 1)
                    if (fileCollection[0].ContentLength > 0 && fileCollection[0].FileName != "")
                        lHttpPostedFile = fileCollection[0];
                    else
                        lHttpPostedFile = null;
                else
                    lHttpPostedFile = null;
            else
                lHttpPostedFile = null;
            // Assigned on every call, so a file kept from an earlier call is cleared when the
            // current request has no usable file.
            mThemeUpload = lHttpPostedFile;

            // 处理其他 HTML 表单输入元素
            mRedirectBack = CommonHelper.ReplaceNullString(lRequest.Form["hiddenRedirectBack"]).Trim();

            // 返回当前界面（表单）的所有表单元素的值
            return lFormData;
        }

        // 该方法从数据库绑定界面数据
        public void DataBind()
        {
        }
    }
}
