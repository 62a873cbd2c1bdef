/*
 * Emits a hidden div holding a select whose name and id are select plus the trimmed Name, filled
 * with options produced by the DataBind object. This puts a dictionary list in the page without
 * showing it.
 */
using System;
using System.Text;

namespace PortalComponent.UI.PortalInput
{
    public class PortalDictionaryDataIsland : PortalComponentBase
    {
        private string mName = "";
        public string Name
        {
            get { return this.mName; }
            set { this.mName = value; }
        }

        private IPopulateSelectBoxBase mDataBind = null;
        public IPopulateSelectBoxBase DataBind
        {
            get { return this.mDataBind; }
            set { this.mDataBind = value; }
        }

        /// <summary>
        /// Built from the stored Name, which Render trims; before Render runs, any spaces around it
        /// remain here.
        /// </summary>
        public string ClientSideName
        {
            get { return string.Format("select{0}", mName);}
        }

        public PortalDictionaryDataIsland()
        {
        }

        public PortalDictionaryDataIsland(string pName, IPopulateSelectBoxBase pDataBind)
        {
            mName = pName;
            mDataBind = pDataBind;
        }

        public string Render()
        {
            StringBuilder sb = new StringBuilder("");


            mName = mName.Trim();
            

            sb.Append("<div style='display:none'>\n");
            sb.AppendFormat("<select name='select{0}' id='select{0}'>\n", mName);

            // ToBeSelected is set to 0 before StoredProcedureInitialization and Render, in that
            // order. A null DataBind throws here.
            mDataBind.ToBeSelected = "0";
            mDataBind.StoredProcedureInitialization();
            sb.Append(mDataBind.Render());

            sb.Append("</select>\n");
            sb.Append("</div>\n");

            return sb.ToString();
        }
    }
}
