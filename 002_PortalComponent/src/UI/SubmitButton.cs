/*
 * Builds the HTML for a row of form buttons and returns it as a string. The table's first row is
 * an empty spacer across all columns. The second row holds one cell per submit button from
 * ButtonNameValuePairs, then one per entry in CustomizedButtons, then a wide cell with a hidden
 * wait image. An inline script defines Wait(), which each submit button calls on click to show
 * that image. Constructors and properties only store state, and Render reads it fresh on every
 * call.
 */
using System;
using System.Collections;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Web.Caching;

namespace PortalComponent.UI
{
    public class SubmitButton : PortalComponentBase
    {
        /// <summary>
        /// Written into the class attribute of every button, both submit and custom.
        /// </summary>
        public string CssClass = "Submit";
        public System.Collections.ArrayList CustomizedButtons = null; //按钮的名称和javascript脚本

        private string mPlaceHolderTableStyle = "";
        /// <summary>
        /// Each row i describes one submit button: [i,0] becomes both its id and name, and [i,1]
        /// its visible caption; only these two columns are read.
        /// </summary>
        private string[,] mButtonNameValuePairs;
        public string[,] ButtonNameValuePairs { get { return mButtonNameValuePairs; } set { mButtonNameValuePairs = value; } }
        public string PlaceHolderTableStyle { get { return mPlaceHolderTableStyle; } set { mPlaceHolderTableStyle = value; } }

        /// <summary>
        /// Placed into each button's inline style width, so it needs a CSS unit as in the default;
        /// the surrounding cells stay at a fixed 100px.
        /// </summary>
        private string mWidth = "100px";
        public string Width { get { return mWidth; } set { mWidth = value; } }

        /// <summary>
        /// When true, each submit button gets the disabled attribute; custom buttons render the
        /// same either way.
        /// </summary>
        private bool mDisabled=false;
        public bool Disabled { get { return mDisabled; } set { mDisabled = value; } }

        public SubmitButton()
        {
        }
        public SubmitButton(string pBaseUrl, string[,] pButtonNameValuePairs, string pPlaceHolderTableStyle)
        {
            BaseUrl = pBaseUrl;
            mButtonNameValuePairs = pButtonNameValuePairs;
            mPlaceHolderTableStyle = pPlaceHolderTableStyle;
        }

        /// <summary>
        /// Each longer overload chains to a shorter one and then sets only its one extra field.
        /// </summary>
        public SubmitButton(string pBaseUrl, string[,] pButtonNameValuePairs, string pPlaceHolderTableStyle, string pWidth)
            : this(pBaseUrl, pButtonNameValuePairs, pPlaceHolderTableStyle)
        {
            mWidth = pWidth;
        }

        public SubmitButton(string pBaseUrl, string[,] pButtonNameValuePairs, string pPlaceHolderTableStyle, bool pDisabled)
            : this(pBaseUrl, pButtonNameValuePairs, pPlaceHolderTableStyle)
        {
            mDisabled = pDisabled;
        }

        public SubmitButton(string pBaseUrl, string[,] pButtonNameValuePairs, string pPlaceHolderTableStyle, string pWidth, bool pDisabled)
            : this(pBaseUrl, pButtonNameValuePairs, pPlaceHolderTableStyle, pWidth)
        {
            mDisabled = pDisabled;
        }

        public string Render()
        {
            StringBuilder myStringBuild = new StringBuilder();
            int iButtonLength = 0;
            // A null array or one with no elements leaves the count at zero, so no submit cells
            // are written; GetLength(0) counts rows, whereas Length counts every element.
            if ((mButtonNameValuePairs != null) && (mButtonNameValuePairs.Length > 0))
            {
                iButtonLength = mButtonNameValuePairs.GetLength(0);
            }

            int iCusomizedButton = 0;
            if ((CustomizedButtons != null) && (CustomizedButtons.Count > 0))
            {
                iCusomizedButton = CustomizedButtons.Count;
            }
            myStringBuild.AppendFormat("<table {0}>\n", mPlaceHolderTableStyle);
            // The spacer spans every button cell plus the wait-image cell, e.g. two submit rows
            // and one custom button give colspan 4.
            myStringBuild.AppendFormat("<tr><td colspan='{0}' style='height:20px;'>&nbsp;</td></tr>\n", (iButtonLength + iCusomizedButton + 1).ToString());
            myStringBuild.Append("<tr>\n");

            if (iButtonLength > 0)
            {
                for (int i = 0; i < iButtonLength; i++)
                {
                    string disabled = "";
                    if (mDisabled)
                    {
                        disabled = "disabled";
                    }
                    else
                    {
                        disabled = "";
                    }
                    myStringBuild.AppendFormat("<td style='width:100px;text-align:left;padding-right:10px;'>\n");
                    // Because the name comes from column 0, a form post includes that name with
                    // the caption as its value, so the server can tell which button was pressed;
                    // onclick reveals the wait image through Wait(), defined in the script below.
                    myStringBuild.AppendFormat("<input class='{0}' type='submit' id='{1}' name='{1}'  value='{2}' {3}  style='width:{4};' onclick='javascript:Wait();' />\n",
                        CssClass, CommonHelper.HtmlEscape(mButtonNameValuePairs[i, 0]), CommonHelper.HtmlEscape(mButtonNameValuePairs[i, 1]), disabled, mWidth);
                    myStringBuild.Append("</td>\n");
                }
            }
            if ((CustomizedButtons != null) && (CustomizedButtons.Count > 0))
            {
                foreach (Object  onebutton in CustomizedButtons)
                {
                    System.Collections.DictionaryEntry onebuttondesc = (System.Collections.DictionaryEntry)onebutton;
                    myStringBuild.AppendFormat("<td style='width:100px;text-align:left;padding-right:10px;'>\n");
                    // Each entry must be a DictionaryEntry or the cast above throws. Its Key is
                    // the caption, and its Value is written as raw attribute text inside the tag,
                    // such as an onclick handler. A null Key or Value throws on ToString.
                    myStringBuild.AppendFormat("<input type='button' class='{0}' value='{1}' {2} style='width:{3};' />\n", CssClass, onebuttondesc.Key.ToString(), onebuttondesc.Value.ToString(), mWidth);
                    myStringBuild.Append("</td>\n");
                }
            }

            myStringBuild.Append("<td style='text-align:left;width:100%;'>\n");
            // The image stays hidden until Wait() runs. Its src is BaseUrl followed directly by
            // images/wait.gif, so BaseUrl needs a trailing slash: "/portal/" gives
            // "/portal/images/wait.gif".
            myStringBuild.AppendFormat("<img id='imgWait' style='margin-left:10px;display:none;' src='{0}images/wait.gif' />", BaseUrl);
            myStringBuild.Append("</td>\n");
            myStringBuild.Append("</tr>\n");
            myStringBuild.Append("</table>\n\n");

            myStringBuild.Append("<script type='text/javascript'>\t\n");
            // Wrapping the body in CDATA markers inside an HTML comment keeps the script valid
            // whether the page is parsed as HTML or XHTML.
            myStringBuild.Append("<!-- <![CDATA[\t\n");
            myStringBuild.Append("function Wait()\t\n");
            myStringBuild.Append("{\t\n");
            myStringBuild.Append("document.getElementById(\"imgWait\").style.display=\"inline\";\t\n");
            myStringBuild.Append("}\t\n");
            myStringBuild.Append("// ]]> -->\t\n");
            myStringBuild.Append("</script>\t\n\n");

            return myStringBuild.ToString();
        }
    }
}
