/*
 * Grid column that adds a sort key to the shared column settings. A blank OrderBy means the grid
 * header shows no sort links for this column.
 */
namespace PortalComponent.UI.PortalDataPresentation
{
	/// <summary>
	/// This class represents a datacolumn that can be applied to PortalDataGrid class;
	/// </summary>
	public class GridColumn : DataColumnBase
	{
		private string mOrderBy = "";
		public string OrderBy
		{
			get
			{
				return mOrderBy;
			}
			set
			{
				mOrderBy = value;
			}
		}

		public GridColumn() : base()
		{

		}

		public GridColumn(string pHeader, string pDataFormatString) : base(pHeader,pDataFormatString)
		{
		}
		/// <summary>
		/// Here the sort key comes before the format string, unlike the two-argument form.
		/// </summary>
		public GridColumn(string pHeader, string pOrderBy, string pDataFormatString) : base(pHeader,pDataFormatString)
		{
			mOrderBy = pOrderBy;
		}
		public GridColumn(string pHeader, string pOrderBy, string pDataFormatString, string pWidth, string pClass) : base(pHeader,pDataFormatString,pWidth,pClass)
		{
			mOrderBy = pOrderBy;
		}
	}
}
