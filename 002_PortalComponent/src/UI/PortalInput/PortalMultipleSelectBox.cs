/*
 * Renders a two-list picker as an HTML table: a candidate list filled from DataBind, a middle
 * column of move buttons, and a nominee list filled from the PostBackValue table. Buttons and
 * double-clicks call the client functions MultipleSelectBoxSwap, to move options between the
 * lists, and MultipleSelectBoxSelectAll, to reselect the nominee list, because a multiple select
 * submits only its selected options. The caller passes the checkbox to auto-check into Render, and
 * an optional PortalTableElement wraps the finished table. Render trims the stored strings in
 * place.
 */
using System;
using System.Text;
using System.Data;

namespace PortalComponent.UI.PortalInput
{
    public class PortalMultipleSelectBox : PortalComponentBase
    {
        private string mName = "";
        public string Name
        {
            get { return this.mName; }
            set { this.mName = value; }
        }

        private string mWidth = "";
        public string Width
        {
            get { return this.mWidth; }
            set { this.mWidth = value; }
        }
        
        private string mClientSideEvent = "";
        public string ClientSideEvent
        {
            get { return this.mClientSideEvent; }
            set { this.mClientSideEvent = value; }
        }

        private string mMiscProperty = "";
        public string MiscProperty
        {
            get { return this.mMiscProperty; }
            set { this.mMiscProperty = value; }
        }

        /// <summary>
        /// Starts at 1. Render writes a size attribute only for values of 1 or more, so 0 or a
        /// negative value leaves the browser's default height.
        /// </summary>
        private int mSize = 1;
        public int Size
        {
            get { return this.mSize; }
            set { this.mSize = value; }
        }

        private PortalTableElement mPortalTableElement = null;
        public PortalTableElement PortalTableElement
        {
            get { return this.mPortalTableElement; }
            set { this.mPortalTableElement = value; }
        }

        private IPopulateSelectBoxBase mDataBind = null;
        public IPopulateSelectBoxBase DataBind
        {
            get { return this.mDataBind; }
            set { this.mDataBind = value; }
        }

        /// <summary>
        /// Rows are read by the column names Value and Text, and each row becomes a pre-selected
        /// option in the nominee list.
        /// </summary>
        private DataTable mPostBackValue = null;
        public DataTable PostBackValue
        {
            get { return this.mPostBackValue; }
            set { this.mPostBackValue= value; }
        }

        /// <summary>
        /// Gives select plus the stored Name with no suffix, while Render names the two lists with
        /// Candidate and Nominee suffixes. For Name Dept this is selectDept, against
        /// selectDeptCandidate and selectDeptNominee.
        /// </summary>
        public string ClientSideName
        {
            get { return string.Format("select{0}", mName); }
        }

        public PortalMultipleSelectBox()
        {
        }

        /// <summary>
        /// Every constructor except the parameterless one chains down to this one, so name, width
        /// and data source are set. Each outer overload adds size, table element, post-back table,
        /// event or misc property.
        /// </summary>
        public PortalMultipleSelectBox(string pName, string pWidth, IPopulateSelectBoxBase pDataBind)
        {
            mName = pName;
            mWidth = pWidth;
            mDataBind = pDataBind;
        }
        public PortalMultipleSelectBox(string pName, string pWidth, int pSize, IPopulateSelectBoxBase pDataBind)
            :this(pName, pWidth, pDataBind)
        {
            mSize = pSize;
        }
        public PortalMultipleSelectBox(string pName, string pWidth, PortalTableElement pPortalTableElement, IPopulateSelectBoxBase pDataBind)
            :this(pName, pWidth, pDataBind)
        {
            mPortalTableElement = pPortalTableElement;
        }

        public PortalMultipleSelectBox(string pName, string pWidth, IPopulateSelectBoxBase pDataBind, DataTable pPostBackValue)
            :this(pName, pWidth, pDataBind)
        {
            mPostBackValue = pPostBackValue;
        }
        public PortalMultipleSelectBox(string pName, string pWidth, string pClientSideEvent, IPopulateSelectBoxBase pDataBind)
            :this(pName, pWidth, pDataBind)
        {
            mClientSideEvent = pClientSideEvent;
        }

        public PortalMultipleSelectBox(string pName, string pWidth, int pSize, PortalTableElement pPortalTableElement, IPopulateSelectBoxBase pDataBind)
            :this(pName, pWidth, pPortalTableElement, pDataBind)
        {
            mSize = pSize;
        }
        public PortalMultipleSelectBox(string pName, string pWidth, int pSize, IPopulateSelectBoxBase pDataBind, DataTable pPostBackValue)
            :this(pName, pWidth, pDataBind, pPostBackValue)
        {
            mSize = pSize;
        }

        public PortalMultipleSelectBox(string pName, string pWidth, PortalTableElement pPortalTableElement, IPopulateSelectBoxBase pDataBind, DataTable pPostBackValue)
            :this(pName, pWidth, pPortalTableElement, pDataBind)
        {
            mPostBackValue = pPostBackValue;
        }

        public PortalMultipleSelectBox(string pName, string pWidth, string pClientSideEvent, string pMiscProperty, IPopulateSelectBoxBase pDataBind)
            :this(pName, pWidth, pDataBind)
        {
            mClientSideEvent = pClientSideEvent;
            mMiscProperty = pMiscProperty;
        }
        public PortalMultipleSelectBox(string pName, string pWidth, string pClientSideEvent, string pMiscProperty, int pSize, IPopulateSelectBoxBase pDataBind)
            :this(pName, pWidth, pSize, pDataBind)
        {
            mClientSideEvent = pClientSideEvent;
            mMiscProperty = pMiscProperty;
        }
        public PortalMultipleSelectBox(string pName, string pWidth, string pClientSideEvent, string pMiscProperty, PortalTableElement pPortalTableElement, IPopulateSelectBoxBase pDataBind)
            :this(pName, pWidth, pPortalTableElement, pDataBind)
        {
            mClientSideEvent = pClientSideEvent;
            mMiscProperty = pMiscProperty;
        }

        public PortalMultipleSelectBox(string pName, string pWidth, string pClientSideEvent, string pMiscProperty, IPopulateSelectBoxBase pDataBind, DataTable pPostBackValue)
            :this(pName, pWidth, pDataBind, pPostBackValue)
        {
            mClientSideEvent = pClientSideEvent;
            mMiscProperty = pMiscProperty;
        }
        public PortalMultipleSelectBox(string pName, string pWidth, int pSize, PortalTableElement pPortalTableElement, IPopulateSelectBoxBase pDataBind, DataTable pPostBackValue)
            :this(pName, pWidth, pPortalTableElement, pDataBind, pPostBackValue)
        {
            mSize = pSize;
        }

        public PortalMultipleSelectBox(string pName, string pWidth, string pClientSideEvent, string pMiscProperty, int pSize, PortalTableElement pPortalTableElement, IPopulateSelectBoxBase pDataBind)
            :this(pName, pWidth, pSize, pPortalTableElement, pDataBind)
        {
            mClientSideEvent = pClientSideEvent;
            mMiscProperty = pMiscProperty;
        }

        public PortalMultipleSelectBox(string pName, string pWidth, string pClientSideEvent, string pMiscProperty, PortalTableElement pPortalTableElement, IPopulateSelectBoxBase pDataBind, DataTable pPostBackValue)
            :this(pName, pWidth, pPortalTableElement, pDataBind, pPostBackValue)
        {
            mClientSideEvent = pClientSideEvent;
            mMiscProperty = pMiscProperty;
        }
        public PortalMultipleSelectBox(string pName, string pWidth, string pClientSideEvent, string pMiscProperty, int pSize, IPopulateSelectBoxBase pDataBind, DataTable pPostBackValue)
            :this(pName, pWidth, pSize, pDataBind, pPostBackValue)
        {
            mClientSideEvent = pClientSideEvent;
            mMiscProperty = pMiscProperty;
        }

        public PortalMultipleSelectBox(string pName, string pWidth, string pClientSideEvent, string pMiscProperty, int pSize, PortalTableElement pPortalTableElement, IPopulateSelectBoxBase pDataBind, DataTable pPostBackValue)
            :this(pName, pWidth, pSize, pPortalTableElement, pDataBind, pPostBackValue)
        {
            mClientSideEvent = pClientSideEvent;
            mMiscProperty = pMiscProperty;
        }

        /// <summary>
        /// Builds the whole table fresh on each call. pCheckBox2AutoCheck may be null, and then no
        /// auto-check handler is attached.
        /// </summary>
        public string Render(PortalCheckBox pCheckBox2AutoCheck)
        {
            StringBuilder sb = new StringBuilder("");
            StringBuilder sbControl = new StringBuilder("");

            string sbWidth = "";
            string sbOnKeyDown = "";
            string sbSelectCheckBox = "";
            string sbSize = "";
            

            // Trimming stores back into the fields, so Name, Width and the event and misc strings
            // read trimmed after the first Render, and ClientSideName changes with them.
            mName = mName.Trim();
            mWidth = mWidth.Trim();
            mClientSideEvent = mClientSideEvent.Trim();
            mMiscProperty = mMiscProperty.Trim();


            // An empty Width adds no style. A Width of 200px gives style='width:200px' on both
            // lists.
            if (mWidth.Length != 0)
                sbWidth = string.Format("style='width:{0}'", mWidth);

            
            // Both lists get the same onkeydown handler, which calls CharactorNumberInputValidate
            // with false; this output does not define that function.
            sbOnKeyDown = "onkeydown='javascript:return CharactorNumberInputValidate(event,false)'";

            // Only the nominee list gets this onclick. The checkbox's ClientSideName, for example
            // checkuser, is inserted without quotes as the first argument of CheckBoxAutoCheck.
            if (pCheckBox2AutoCheck != null)
                sbSelectCheckBox = string.Format("onclick='javascript:CheckBoxAutoCheck({0},this)'", pCheckBox2AutoCheck.ClientSideName);

            if (mSize >= 1)
                sbSize = string.Format("size='{0}'", mSize);

            // The table id and the ids of the four move buttons are fixed strings that do not
            // include Name, so every instance on a page emits the same ids. Only the select lists
            // and the All buttons carry Name.
            sbControl.AppendFormat("<table id='MultipleSelectBox' {0}>\n", "width='100%' border='0' cellspacing='0' cellpadding='8'");
            sbControl.Append("<tr>\n");
            sbControl.Append("<td class='GridTitle' style='width:40%;'>Candidate</td>\n");
            sbControl.Append("<td class='GridTitle' style='width:10%;text-align:center;'>Action</td>\n");
            sbControl.Append("<td class='GridTitle'>Selected Items</td>\n");
            sbControl.Append("</tr>\n");

            sbControl.Append("<tr><td class='GridNormal'>\n");
            // The candidate list gets size, width, misc property and the key handler, but not
            // ClientSideEvent or the checkbox onclick. A double-click calls MultipleSelectBoxSwap
            // from candidate to nominee with false, then selects all nominees.
            sbControl.AppendFormat("<select name='select{0}Candidate' id='select{0}Candidate' multiple {1} {2} {3} {4} ondblclick='javascript:MultipleSelectBoxSwap(\"select{0}Candidate\",\"select{0}Nominee\",false); MultipleSelectBoxSelectAll(\"select{0}Nominee\")'>\n", mName, sbSize, sbWidth, mMiscProperty, sbOnKeyDown);

            // ToBeSelected is set to 0 before StoredProcedureInitialization and Render. Candidates
            // come only from DataBind, so items that are already in PostBackValue are not removed
            // here. A null DataBind throws.
            mDataBind.ToBeSelected = "0";
            mDataBind.StoredProcedureInitialization();
            sbControl.Append(mDataBind.Render());

            sbControl.Append("\n</select>\n");
            sbControl.Append("<br/>\n");
            // The All button under the candidates calls only MultipleSelectBoxSelectAll on the
            // candidate list, with no swap.
            sbControl.AppendFormat("<input class='GridNormalButton' type='button' name='buttonSelectAll{0}Candidate' id='buttonSelectAll{0}Candidate' value='All' style='width:40px;' onclick='javascript:MultipleSelectBoxSelectAll(\"select{0}Candidate\")' />\n", mName);
            sbControl.Append("</td>\n");
            sbControl.Append("<td class='GridNormal' style='text-align:center;'>\n");
            // The third argument of MultipleSelectBoxSwap is false for the single-arrow buttons
            // and true for the double-arrow ones. Every button then calls
            // MultipleSelectBoxSelectAll on the nominee list.
            sbControl.AppendFormat("<input class='GridNormalButton' type='button' name='buttonCandidateToNominee' id='buttonCandidateToNominee' style='width:20px;' value='>' onclick='javascript:MultipleSelectBoxSwap(\"select{0}Candidate\",\"select{0}Nominee\",false); MultipleSelectBoxSelectAll(\"select{0}Nominee\")' />\n", mName);
            sbControl.Append("<br/><br/>\n");
            sbControl.AppendFormat("<input class='GridNormalButton' type='button' name='buttonCandidateToNomineeAll' id='buttonCandidateToNomineeAll' style='width:20px;' value='>>' onclick='javascript:javascript:MultipleSelectBoxSwap(\"select{0}Candidate\",\"select{0}Nominee\",true); MultipleSelectBoxSelectAll(\"select{0}Nominee\")' />\n", mName);
            sbControl.Append("<br/><br/>\n");
            sbControl.AppendFormat("<input class='GridNormalButton' type='button' name='buttonNomineeToCandidate' id='buttonNomineeToCandidate' style='width:20px;' value='<' onclick='javascript:javascript:MultipleSelectBoxSwap(\"select{0}Nominee\",\"select{0}Candidate\",false); MultipleSelectBoxSelectAll(\"select{0}Nominee\")' />\n", mName);
            sbControl.Append("<br/><br/>\n");
            sbControl.AppendFormat("<input class='GridNormalButton' type='button' name='buttonNomineeToCandidateAll' id='buttonNomineeToCandidateAll' style='width:20px;' value='<<' onclick='javascript:MultipleSelectBoxSwap(\"select{0}Nominee\",\"select{0}Candidate\",true); MultipleSelectBoxSelectAll(\"select{0}Nominee\")' />\n", mName);
            sbControl.Append("</td>\n");
            sbControl.Append("<td class='GridNormal'>\n");
            // The nominee list carries ClientSideEvent and the auto-check onclick. Its onblur
            // reselects all of its options, so leaving the list keeps everything in it selected
            // for submission.
            sbControl.AppendFormat("<select name='select{0}Nominee' id='select{0}Nominee' multiple {1} {2} {3} {4} {5} {6} ondblclick='javascript:MultipleSelectBoxSwap(\"select{0}Nominee\",\"select{0}Candidate\",false); MultipleSelectBoxSelectAll(\"select{0}Nominee\")' onblur='javascript:MultipleSelectBoxSelectAll(\"select{0}Nominee\")'>\n", mName, sbSize, sbWidth, mClientSideEvent, mMiscProperty, sbOnKeyDown, sbSelectCheckBox);

            // A null PostBackValue renders an empty nominee list. A row with Value 3 and Text
            // Sales renders one option with value 3, showing Sales, marked selected.
            if (mPostBackValue != null)
            {
                for (int i = 0; i <= mPostBackValue.Rows.Count - 1; i++)
                {
                    DataRow drSelected = mPostBackValue.Rows[i];

                    // Both value and text go through CommonHelper.HtmlEscape. A missing Value or
                    // Text column makes the row lookup throw, and a DBNull cell becomes an empty
                    // string.
                    sbControl.AppendFormat("<option value='{0}' selected>{1}</option>", CommonHelper.HtmlEscape(drSelected["Value"].ToString()), CommonHelper.HtmlEscape(drSelected["Text"].ToString()));
                }
            }

            sbControl.Append("\n</select>\n");
            sbControl.Append("<br/>\n");
            sbControl.AppendFormat("<input class='GridNormalButton' type='button' name='buttonSelectAll{0}Nominee' id='buttonSelectAll{0}Nominee' value='All' style='width:40px;' onclick='javascript:MultipleSelectBoxSelectAll(\"select{0}Nominee\")' />\n", mName);
            sbControl.Append("</td></tr>\n");
            sbControl.Append("</table>");

            // The finished table is wrapped as the other portal inputs are: through the table
            // element when one is set, otherwise returned directly.
            if (mPortalTableElement != null)
                sb.Append(mPortalTableElement.Render(sbControl.ToString()));
            else
                sb.Append(sbControl.ToString());

            return sb.ToString();

        }
    }
}
