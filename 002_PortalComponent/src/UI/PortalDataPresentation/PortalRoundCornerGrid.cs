/*
 * Renders a box as a 3×3 HTML table in which the eight outer cells hold only a non-breaking space
 * and the middle cell holds Content. Cell class names are 'Rcg' plus the Class enum name plus
 * 'Td1' to 'Td9', and the outer cells also carry the shared class Rcg. Cell ids are 'Rcg' plus
 * Name plus the same suffix. When Hover is set, clicking the table calls a TabHover script with
 * the class, the name and PortalTabIdentity, followed by OnClickJavascript.
 */
using System;
using System.Text;

namespace PortalComponent.UI.PortalDataPresentation
{
    public class PortalRoundCornerGrid : PortalComponentBase
    {
        /// <summary>
        /// The enum name becomes part of every CSS class: GridHeader gives RcgGridHeader and
        /// RcgGridHeaderTd1 to RcgGridHeaderTd9.
        /// </summary>
        private PortalRoundCornerGridEnum mClass = PortalRoundCornerGridEnum.Grid;
        public PortalRoundCornerGridEnum Class
        {
            get { return mClass; }
            set { mClass = value; }
        }

        public string Name
        {
            get { return mName; }
            set { mName = value; }
        }

        /// <summary>
        /// Forms the cell ids, so grids on one page need different names for their ids to differ;
        /// the empty default gives ids RcgTd1 to RcgTd9.
        /// </summary>
        private string mName = "";

        public string Content
        {
            get { return mContent; }
            set { mContent = value; }
        }

        /// <summary>
        /// Written into the centre cell as given, so it may carry markup.
        /// </summary>
        private string mContent = "";

        public string PortalTabIdentity
        {
            get { return mPortalTabIdentity; }
            set { mPortalTabIdentity = value; }
        }

        /// <summary>
        /// Third argument of the TabHover call; used only when Hover is true.
        /// </summary>
        private string mPortalTabIdentity = "";

        public string ContentTips
        {
            get { return mContentTips; }
            set { mContentTips = value; }
        }

        /// <summary>
        /// Tooltip of the centre cell, escaped before it is written into the title attribute.
        /// </summary>
        private string mContentTips = "";

        public bool Hover
        {
            get { return mHover; }
            set { mHover = value; }
        }

        private bool mHover = false;

        public string OnClickJavascript
        {
            get { return mOnClickJavascript; }
            set { mOnClickJavascript = value; }
        }

        /// <summary>
        /// Script run after TabHover on click; it reaches the page only when Hover is true.
        /// </summary>
        private string mOnClickJavascript = "";

        public string MiscProperty
        {
            get { return mMiscProperty; }
            set { mMiscProperty = value; }
        }

        /// <summary>
        /// Raw text appended inside the opening table tag, such as extra attributes.
        /// </summary>
        private string mMiscProperty = "";

        public PortalRoundCornerGrid()
        {
        }

        /// <summary>
        /// PortalDataTree uses this form for its header grid (with the title) and its footer grid
        /// (with the description).
        /// </summary>
        public PortalRoundCornerGrid(PortalRoundCornerGridEnum pClass, string pContent)
        {
            mClass = pClass;
            mContent = pContent;
        }

        /// <summary>
        /// The constructors chain, each setting the fields the previous one left out.
        /// </summary>
        public PortalRoundCornerGrid(PortalRoundCornerGridEnum pClass, string pName, string pContent)
            : this(pClass, pContent)
        {
            mName = pName;
        }

        public PortalRoundCornerGrid(PortalRoundCornerGridEnum pClass, string pName, string pContent, string pPortalTabIdentity, string pContentTips, bool pHover)
            : this(pClass, pName, pContent)
        {
            mPortalTabIdentity = pPortalTabIdentity;
            mContentTips = pContentTips;
            mHover = pHover;
        }

        public PortalRoundCornerGrid(PortalRoundCornerGridEnum pClass, string pName, string pContent, string pPortalTabIdentity, string pContentTips, bool pHover, string pOnClickJavascript)
            : this(pClass, pName, pContent, pPortalTabIdentity, pContentTips, pHover)
        {
            mOnClickJavascript = pOnClickJavascript;
        }

        /// <summary>
        /// 渲染代码
        /// </summary>
        public string Render()
        {
            string ReturnResult = "";
            StringBuilder ReturnContainer = new StringBuilder("");

            try
            {
                // Non-blank script gets a terminating semicolon and blank script becomes empty;
                // the result is stored back in the field.
                if (mOnClickJavascript.Trim().Length > 0)
                    mOnClickJavascript = string.Format("{0};", mOnClickJavascript);
                else
                    mOnClickJavascript = "";

                string OnClickTabHover = "";
                // Without Hover no onclick attribute is emitted, so OnClickJavascript has no
                // effect.
                if (mHover)
                    OnClickTabHover = string.Format("onclick='javascript:TabHover(\"{0}\",\"{1}\",\"{2}\");{3}'", mClass, mName, PortalTabIdentity, mOnClickJavascript);

                string ClassRcg = string.Format("Rcg{0}", mClass);
                string ClassRcgTd1 = string.Format("Rcg{0}Td1", mClass);
                string ClassRcgTd2 = string.Format("Rcg{0}Td2", mClass);
                string ClassRcgTd3 = string.Format("Rcg{0}Td3", mClass);
                string ClassRcgTd4 = string.Format("Rcg{0}Td4", mClass);
                string ClassRcgTd5 = string.Format("Rcg{0}Td5", mClass);
                string ClassRcgTd6 = string.Format("Rcg{0}Td6", mClass);
                string ClassRcgTd7 = string.Format("Rcg{0}Td7", mClass);
                string ClassRcgTd8 = string.Format("Rcg{0}Td8", mClass);
                string ClassRcgTd9 = string.Format("Rcg{0}Td9", mClass);

                string IdRcgTd1 = string.Format("Rcg{0}Td1", mName);
                string IdRcgTd2 = string.Format("Rcg{0}Td2", mName);
                string IdRcgTd3 = string.Format("Rcg{0}Td3", mName);
                string IdRcgTd4 = string.Format("Rcg{0}Td4", mName);
                string IdRcgTd5 = string.Format("Rcg{0}Td5", mName);
                string IdRcgTd6 = string.Format("Rcg{0}Td6", mName);
                string IdRcgTd7 = string.Format("Rcg{0}Td7", mName);
                string IdRcgTd8 = string.Format("Rcg{0}Td8", mName);
                string IdRcgTd9 = string.Format("Rcg{0}Td9", mName);

                ReturnContainer.AppendFormat("<table class='{0}' cellspacing='0' cellpadding='0' {1}  {2}>\n", ClassRcg, OnClickTabHover, mMiscProperty);

                ReturnContainer.Append("<tr>\n");
                ReturnContainer.AppendFormat("<td class='{0} Rcg' id='{1}'>&nbsp;</td>\n", ClassRcgTd1, IdRcgTd1);
                ReturnContainer.AppendFormat("<td class='{0} Rcg' id='{1}'>&nbsp;</td>\n", ClassRcgTd2, IdRcgTd2);
                ReturnContainer.AppendFormat("<td class='{0} Rcg' id='{1}'>&nbsp;</td>\n", ClassRcgTd3, IdRcgTd3);
                ReturnContainer.Append("</tr>\n\n");

                ReturnContainer.Append("<tr>\n");
                ReturnContainer.AppendFormat("<td class='{0} Rcg' id='{1}'>&nbsp;</td>\n", ClassRcgTd4, IdRcgTd4);
                // Only the centre cell carries content and a tooltip, and it does not get the
                // shared Rcg class.
                ReturnContainer.AppendFormat("<td class='{0}' id='{1}' title='{2}'>{3}</td>\n", ClassRcgTd5, IdRcgTd5, CommonHelper.HtmlEscape(mContentTips), mContent);
                ReturnContainer.AppendFormat("<td class='{0} Rcg' id='{1}'>&nbsp;</td>\n", ClassRcgTd6, IdRcgTd6);
                ReturnContainer.Append("</tr>\n\n");

                ReturnContainer.Append("<tr>\n");
                ReturnContainer.AppendFormat("<td class='{0} Rcg' id='{1}'>&nbsp;</td>\n", ClassRcgTd7, IdRcgTd7);
                ReturnContainer.AppendFormat("<td class='{0} Rcg' id='{1}'>&nbsp;</td>\n", ClassRcgTd8, IdRcgTd8);
                ReturnContainer.AppendFormat("<td class='{0} Rcg' id='{1}'>&nbsp;</td>\n", ClassRcgTd9, IdRcgTd9);
                ReturnContainer.Append("</tr>\n\n");

                ReturnContainer.Append("</table>\n\n");

                ReturnResult = ReturnContainer.ToString();
            }
            catch
            {
                // Any exception yields an empty string rather than partial markup.
                ReturnResult = "";
            }

            return ReturnResult;
        }
    }
}
