/*
 * Builds an XML sitemap from the menu tree and saves it as sitemap.xml. For each culture in
 * CommonHelper.CulturesUnhidden, it switches the thread culture and rebuilds the shared mMainMenus
 * through MenuBuild. It then writes one url entry for each visible page menu under a visible sub
 * menu and a visible, non-admin main menu. Afterwards it restores the saved culture and rebuilds
 * the menus again. The file is written under BaseUrl, or under ClientImagesLogicalPath if that
 * write throws, and the method returns an HTML message with a link to the file or with the error
 * text.
 */
using System.Collections;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;


namespace PortalComponent.UI.Menu
{
    /// <summary>
    /// 菜单
    /// </summary>
    public partial class Menu : PortalComponentBase
    {
        /// <summary>
        /// 呈现内容
        /// </summary>
        /// <returns></returns>
        public string RenderSearchEngineSiteMap()
        {
            string mStrRet = "";
            try
            {
                StringBuilder mSbSiteMap = new StringBuilder("");
                // The declaration and the urlset root use the sitemaps.org 0.9 namespace, and each
                // emitted line ends with a space and Environment.NewLine.
                mSbSiteMap.AppendFormat(@"<?xml version=""1.0"" encoding=""utf-8""?> {0}", System.Environment.NewLine);
                mSbSiteMap.AppendFormat(@"<urlset xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"" xsi:schemaLocation=""http://www.sitemaps.org/schemas/sitemap/0.9 http://www.sitemaps.org/schemas/sitemap/0.9/sitemap.xsd"" xmlns=""http://www.sitemaps.org/schemas/sitemap/0.9""> {0}", System.Environment.NewLine);
                // Each entry is a DictionaryEntry whose Value is a culture name string; when the
                // list is null or empty, no url entries are added and the result is an empty
                // urlset.
                ArrayList mAlCulture = CommonHelper.CulturesUnhidden;
                // Kept so that the request's own culture can be put back after the loop has
                // switched it once per culture.
                System.Globalization.CultureInfo mCiTemp = System.Threading.Thread.CurrentThread.CurrentCulture;//临时缓存当前语言
                if (mAlCulture != null && mAlCulture.Count > 0)
                {
                    foreach (DictionaryEntry mDeCulture in mAlCulture)
                    {
                        string mStrCulture = (string)mDeCulture.Value;
                        // MenuBuild, called next, runs under this culture, so a page can produce
                        // one url entry per listed culture.
                        System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(mStrCulture);//转成一种指定语言
                        // mMainMenus is instance state filled by MenuBuild, and replacing it first
                        // makes each culture start from an empty collection instead of adding to
                        // the last one.
                        mMainMenus = new MainMenus();
                        MenuBuild();                        
                        foreach (MainMenu mMainMenu in mMainMenus)
                        {
                            // A hidden or admin main menu is skipped together with all of its sub
                            // menus and page menus.
                            if (!mMainMenu.Hidden && !mMainMenu.IsAdminMenu)
                            {
                                foreach (SubMenu mSubMenu in mMainMenu.SubMenus)
                                {
                                    if (!mSubMenu.Hidden)
                                    {
                                        foreach (PageMenu mPageMenu in mSubMenu.PageMenus)
                                        {
                                            if (!mPageMenu.Hidden)
                                            {
                                                // A null Url is treated as an empty string for the
                                                // scheme test.
                                                string mStrUrl = mPageMenu.Url ?? "";
                                                if (Regex.IsMatch(mStrUrl.Trim().ToLower(), "(?:http://)|(?:https://)|(?:ftp://)|(?:ftps://)|(?:news://)|(?:nntp://)|(?:irc://)|(?:gopher://)|(?:feed://)|(?:mailto://)|(?:telnet://)"))
                                                {
                                                    // An absolute URL is kept exactly as stored, without
                                                    // trimming or lower-casing.
                                                    mStrUrl = mPageMenu.Url;
                                                }
                                                else
                                                {
                                                    mStrUrl = string.Format("http://{0}{1}", CommonHelper.PathTrim(HttpContext.Current.Request.ServerVariables["SERVER_NAME"].ToString(), "/"), mPageMenu.Url);
                                                }
                                                mSbSiteMap.AppendFormat(@"<url> {0}", System.Environment.NewLine);
                                                // XmlEscape is applied to the location so that
                                                // characters such as & do not break the XML.
                                                mSbSiteMap.AppendFormat(@"<loc>{0}</loc> {1}", CommonHelper.XmlEscape(mStrUrl), System.Environment.NewLine);
                                                // Every entry gets the same daily change frequency,
                                                // and no lastmod or priority is written.
                                                mSbSiteMap.AppendFormat(@"<changefreq>daily</changefreq> {0}", System.Environment.NewLine);
                                                mSbSiteMap.AppendFormat(@"</url> {0}", System.Environment.NewLine);
                                                
                                            }
                                        }
                                    }
                                }
                            }
                        }                        
                    }
                }
                // Restoring the culture and rebuilding mMainMenus again leaves the menus in the
                // request's own culture for later use of this instance.
                System.Threading.Thread.CurrentThread.CurrentCulture = mCiTemp;//恢复临时缓存的语言
                mMainMenus = new MainMenus();
                MenuBuild();

                //拼站点地图结尾
                mSbSiteMap.Append(@"</urlset>");
                // The first attempt maps BaseUrl plus sitemap.xml to a physical path.
                try
                {
                    string mStrFileSiteMap = HttpContext.Current.Server.MapPath(string.Format("{0}sitemap.xml", BaseUrl));
                    // The false argument overwrites any existing file, and the content is written
                    // as UTF-8.
                    StreamWriter mWriter = new StreamWriter(mStrFileSiteMap, false, Encoding.UTF8);
                    mWriter.Write(mSbSiteMap.ToString());
                    mWriter.Close();
                    StringBuilder mSbSiteMapSuccessMsg = new StringBuilder("");
                    mSbSiteMapSuccessMsg.Append(CommonHelper.GetResourceString("SearchEngineAssistanceSiteMap_UI_Render_GetSiteMapDescriptionRoot", "搜索引擎站点地图已经生成到根路径"));
                    mSbSiteMapSuccessMsg.Append("<br/><br/>");
                    // The host and BaseUrl are each used twice, once for the href and once for the
                    // visible link text.
                    mSbSiteMapSuccessMsg.AppendFormat(@"<a class='GridNormal' href='http://{0}{1}sitemap.xml'>http://{0}{1}sitemap.xml</a>"
                        , CommonHelper.PathTrim(HttpContext.Current.Request.ServerVariables["SERVER_NAME"].ToString(), "/"), BaseUrl);
                    mStrRet = mSbSiteMapSuccessMsg.ToString();
                }
                catch
                {
                    // This is reached when anything in the first write block throws; the same
                    // content is then written under ClientImagesLogicalPath instead.
                    try
                    {
                        string mStrFileSiteMap = HttpContext.Current.Server.MapPath(string.Format("{0}sitemap.xml", ClientImagesLogicalPath));
                        StreamWriter mWriter = new StreamWriter(mStrFileSiteMap, false, Encoding.UTF8);
                        mWriter.Write(mSbSiteMap.ToString());
                        mWriter.Close();
                        StringBuilder mSbSiteMapSuccessMsg = new StringBuilder("");
                        mSbSiteMapSuccessMsg.Append(CommonHelper.GetResourceString("SearchEngineAssistanceSiteMap_UI_Render_GetSiteMapDescriptionWritable", "搜索引擎站点地图已经生成到可写路径"));
                        mSbSiteMapSuccessMsg.Append("<br/><br/>");
                        mSbSiteMapSuccessMsg.AppendFormat(@"<a class='GridNormal' href='http://{0}{1}sitemap.xml'>http://{0}{1}sitemap.xml</a>"
                            , CommonHelper.PathTrim(HttpContext.Current.Request.ServerVariables["SERVER_NAME"].ToString(), "/"), ClientImagesLogicalPath);
                        mStrRet = mSbSiteMapSuccessMsg.ToString();
                    }
                    catch(System.Exception ex)
                    {
                        // A failure here goes to the outer catch, which turns it into the returned
                        // error message.
                        throw ex;
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Any exception from building the sitemap or from both writes ends here, and it is
                // returned as text instead of propagating.
                StringBuilder mSbSiteMapErrorMsg = new StringBuilder("");
                mSbSiteMapErrorMsg.Append(CommonHelper.GetResourceString("SearchEngineAssistanceSiteMap_UI_Render_GetSiteMapError", "在生成搜索引擎站点地图的时候发生错误，以下为错误消息"));
                mSbSiteMapErrorMsg.Append("<br/><br/>");
                // The exception message is appended as it is into the HTML result.
                mSbSiteMapErrorMsg.Append(ex.Message);

                mStrRet = mSbSiteMapErrorMsg.ToString();
            }
            return mStrRet;
        }
    }
}
