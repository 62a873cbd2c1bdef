/*
 * Describes one display column: header and data format string are kept by DataColumnBase, and this
 * class adds a column span. The constructors forward header, format and an optional width to the
 * base, and set Colspan where one is given.
 */
namespace PortalComponent.UI.PortalDataPresentation
{
    public class ShowColumn : DataColumnBase
    {
        /// <summary>
        /// Stays 0 unless it is set through Colspan or through a constructor that takes pColspan.
        /// </summary>
        private int mColspan = 0;
        public int Colspan
        {
            get { return this.mColspan; }
            set { this.mColspan = value; }
        }

        public ShowColumn()
        {
        }

        public ShowColumn(string pDataFormatString)
            :base("", pDataFormatString)
        {
        }
        public ShowColumn(string pHeader, string pDataFormatString)
            :base(pHeader, pDataFormatString)
        {
        }
        public ShowColumn(string pHeader, int pColspan, string pDataFormatString)
            :base(pHeader, pDataFormatString)
        {
            mColspan = pColspan;
        }
        public ShowColumn(string pHeader, int pColspan, string pDataFormatString, string pWidth)
            :base(pHeader, pDataFormatString, pWidth)
        {
            mColspan = pColspan;
        }
    }
}
