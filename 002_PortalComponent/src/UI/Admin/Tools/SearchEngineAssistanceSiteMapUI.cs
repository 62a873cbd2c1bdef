/*
 * Renders an admin page that shows a localized description and then the search engine sitemap
 * produced by the supplied Menu's RenderSearchEngineSiteMap. No form input is read:
 * BuildStoredProcedureParameterValues returns an empty table and DataBind loads nothing. The Menu
 * must therefore be set through the constructor or the property before Render is called.
 */
namespace PortalComponent.UI.Admin.Tools
{
    using System;
    using PortalComponent;
    using PortalComponent.UI;
    using PortalComponent.UI.Menu;
    using System.Text;
    using System.Web;
    using PortalComponent.UI.PortalInput;
    using PortalComponent.UI.PortalDataPresentation;
    using System.Security.Principal;

    /// <summary>
    /// 搜索引擎辅助工具站点地图界面类（SearchEngineAssistanceSiteMapUI）的摘要说明
    /// </summary>
    public class SearchEngineAssistanceSiteMapUI : PortalComponentBase
    {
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

        // 当前界面成员数据
        private Menu mMenu = null;

        /// <summary>
        /// Render calls RenderSearchEngineSiteMap on this value with no null check, so it must be
        /// assigned before rendering.
        /// </summary>
        public Menu Menu
        {
            set
            {
                mMenu = value;
            }
            get
            {
                return mMenu;
            }
        }

        // 构造函数
        public SearchEngineAssistanceSiteMapUI()
        {
        }

        /// <summary>
        /// This overload does not set UserName; only BaseUrl, the images path and the Menu are
        /// stored.
        /// </summary>
        public SearchEngineAssistanceSiteMapUI(
            string pBaseUrl,
            string pClientImagesLogicalPath,
            Menu pMenu
        )
        {
            base.BaseUrl = pBaseUrl;
            mClientImagesLogicalPath = pClientImagesLogicalPath;
            mMenu = pMenu;
        }

        // this method returns a string containing the UI's HTML
        public string Render()
        {
            string sResult = "";

            try
            {
                StringBuilder mResult = new StringBuilder("");
                mResult.Append("<a name='UiBookmark' id='UiBookmark'></a>");

                // === 站点地图说明 ===
                PortalRoundCornerGrid lPr = new PortalRoundCornerGrid(
                    PortalRoundCornerGridEnum.GridHeader,
                    CommonHelper.GetResourceString("SearchEngineAssistanceSiteMap_UI_Render_Title", "搜索引擎站点地图")
                );
                mResult.Append(lPr.Render());

                // The description table uses bottom, left and right cell borders and sits directly
                // under the rounded header above it.
                mResult.AppendFormat("<table id='SiteMapDescription' {0}>\n", "width='100%' border='0' cellspacing='0' cellpadding='6'");
                mResult.Append("<tr>\n");
                mResult.AppendFormat("<td class='GridNormalText' {0}>\n", CommonHelper.TableCellBorderWidthStyle("BLR"));
                mResult.AppendFormat("{0}\n", CommonHelper.GetResourceString("SearchEngineAssistanceSiteMap_UI_Render_Description", "搜索引擎站点地图描述"));
                mResult.Append("</td>\n");
                mResult.Append("</tr>\n");
                mResult.Append("</table>\n");

                // === 站点地图 ===
                // 站点地图已经生成
                mResult.Append("<br/><br/>");
                // This header's text does not depend on the Menu; the sitemap content itself comes
                // from the Menu below.
                PortalRoundCornerGrid lPrGetSiteMap = new PortalRoundCornerGrid(
                    PortalRoundCornerGridEnum.GridHeader,
                    CommonHelper.GetResourceString("SearchEngineAssistanceSiteMap_UI_Render_GetSiteMapTitle", "搜索引擎站点地图已经生成")
                );
                mResult.Append(lPrGetSiteMap.Render());

                mResult.AppendFormat("<table id='SiteMapGet' {0}>\n", "width='100%' border='0' cellspacing='0' cellpadding='6'");

                // 搜索引擎站点地图
                mResult.Append("<tr>\n");
                mResult.AppendFormat("<td class='GridNormalText' {0}>\n", CommonHelper.TableCellBorderWidthStyle("BLR"));
                // The Menu's sitemap HTML is appended unchanged inside the cell; a null Menu
                // throws here, and the catch rethrows, so no partial HTML is returned.
                mResult.Append(mMenu.RenderSearchEngineSiteMap());
                mResult.Append("</td>\n");
                mResult.Append("</tr>\n");

                mResult.Append("</table>\n");

                sResult = mResult.ToString();

            }
            catch (Exception ex)
            {
                sResult = "";
                throw ex;
            }

            return sResult;
        }

        // BuildStoredProcedureParameterValues 返回当前界面（表单）的所有表单元素的值，
        // 应用程序调用方按照返回的数据更新数据库或者作其他处理
        public PortalHashTable BuildStoredProcedureParameterValues()
        {
            HttpRequest lRequest = HttpContext.Current.Request;
            // Nothing is read from the form, so the returned table is always empty.
            PortalHashTable lFormData = new PortalHashTable();

            // 返回当前界面（表单）的所有表单元素的值
            return lFormData;
        }

        // 该方法从数据库绑定界面数据
        public void DataBind()
        {
            // Nothing is loaded here; the page content depends only on the Menu at render time.
            try
            {
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

    }
}
