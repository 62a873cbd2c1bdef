/*
 * Renders an admin form with a description and a textarea for a Google Analytics code snippet, and
 * reads the snippet back on postback. DataBind loads stored parameters through
 * CommonHelper.SeaParameterGet and copies CommonHelper.GoogleAnalyticsCode into the field, and
 * Render shows that field in the textarea. BuildStoredProcedureParameterValues takes the posted
 * text, keeps it in the field, and returns it in a table that the caller uses to save it.
 */
namespace PortalComponent.UI.Admin.Tools
{
    using System;
    using PortalComponent;
    using PortalComponent.UI;
    using System.Text;
    using System.Web;
    using PortalComponent.UI.PortalInput;
    using PortalComponent.UI.PortalDataPresentation;
    using System.Security.Principal;

    /// <summary>
    /// Google Analytics辅助工具界面类（GoogleAnalyticsAssistanceUI）的摘要说明
    /// </summary>
    public class GoogleAnalyticsAssistanceUI : PortalComponentBase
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
        private string mGoogleAnalyticsCode = "";

        // UI属性
        public string GoogleAnalyticsCode
        {
            set
            {
                mGoogleAnalyticsCode = value;
            }
            get
            {
                return mGoogleAnalyticsCode;
            }
        }

        // 构造函数
        public GoogleAnalyticsAssistanceUI()
        {
        }

        public GoogleAnalyticsAssistanceUI(
            string pUserName,
            string pBaseUrl,
            string pClientImagesLogicalPath
        )
        {
            base.UserName = pUserName;
            base.BaseUrl = pBaseUrl;
            mClientImagesLogicalPath = pClientImagesLogicalPath;
        }

        // this method returns a string containing the UI's HTML
        public string Render()
        {
            string sResult = "";
            StringBuilder mResult = new StringBuilder("");

            try
            {
                mResult.Append("<a name='UiBookmark' id='UiBookmark'></a>");
                // Each element is added to this one PortalInput, and its Render output is appended
                // inside its own table row.
                PortalInput lPortalInput = new PortalInput();

                // === 标题栏 ===
                PortalRoundCornerGrid lPr = new PortalRoundCornerGrid(
                    PortalRoundCornerGridEnum.GridHeader,
                    CommonHelper.GetResourceString("GoogleAnalyticsAssistance_UI_Render_Header", "Google Analytics")
                );
                mResult.Append(lPr.Render());
                mResult.AppendFormat("<table id='GoogleAnalytics' {0}>\n", "width='100%' border='0' cellspacing='0' cellpadding='6'");
                mResult.Append("<tr>\n");
                lPortalInput.AddMisc(String.Format("<td class='GridNormalText' {0}>{1}</td>\n", CommonHelper.TableCellBorderWidthStyle("LR"), CommonHelper.GetResourceString("GoogleAnalyticsAssistance_UI_Render_Description", "Google Analyics Description")));
                mResult.Append(lPortalInput.Render());
                mResult.Append("</tr>\n");
                mResult.Append("<tr>\n");
                // The value is read back in BuildStoredProcedureParameterValues under the form key
                // textGoogleAnalyticsCode, so a change to this element's name must stay consistent
                // with that key.
                lPortalInput.AddTextArea(
                    new PortalTextArea(
                        "GoogleAnalyticsCode", "GridNormalTextBox", "100%",
                        10, 100,
                        new PortalTableElement(
                            "GridNormalText", TalnodorCellOpenCloseEnum.CellOpenAndClose, ""
                        ),
                        mGoogleAnalyticsCode
                    )
                );
                mResult.Append(lPortalInput.Render());
                mResult.Append("</tr>\n");
                mResult.Append("</table>\n\n");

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
            PortalHashTable lFormData = new PortalHashTable();

            // Google Analytics 代码
            string lGoogleAnalyticsCode = CommonHelper.ReplaceNullString(lRequest.Form["textGoogleAnalyticsCode"]).Trim();
            // A missing form field becomes an empty string and is trimmed; the field is updated so
            // that a re-render shows the submitted text.
            mGoogleAnalyticsCode = lGoogleAnalyticsCode;

            // 返回当前界面（表单）的所有表单元素的值
            lFormData.Add("GoogleVerification", null);
            // Both verification keys are added with null values, so the table always has three
            // entries and only GoogleAnalyticsCode carries data.
            lFormData.Add("YahooVerification", null);
            lFormData.Add("GoogleAnalyticsCode", lGoogleAnalyticsCode);
            return lFormData;
        }

        // 该方法从数据库绑定界面数据
        public void DataBind()
        {
            try
            {
                // SeaParameterGet is called before CommonHelper.GoogleAnalyticsCode is read; any
                // exception from either call is rethrown to the caller.
                CommonHelper.SeaParameterGet();
                mGoogleAnalyticsCode = CommonHelper.GoogleAnalyticsCode;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

    }
}
