/*
 * Describes one tree column: header and data format string are kept by DataColumnBase, plus a
 * NodeExclude text that is empty by default and is set only through its property or the
 * three-argument constructor.
 */
namespace PortalComponent.UI.PortalDataPresentation
{
    public class TreeColumn : DataColumnBase
    {
        private string mNodeExclude = "";
        public string NodeExclude
        {
            get { return this.mNodeExclude; }
            set { this.mNodeExclude = value; }
        }

        public TreeColumn()
        {
        }

        public TreeColumn(string pHeader, string pDataFormatString)
            :base(pHeader, pDataFormatString)
        {
        }
        public TreeColumn(string pHeader, string pDataFormatString, string pNodeExclude)
            :base(pHeader, pDataFormatString)
        {
            mNodeExclude = pNodeExclude;
        }
    }
}
