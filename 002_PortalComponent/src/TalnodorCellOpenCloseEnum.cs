namespace PortalComponent
{
	#region "TalnodorCellOpenCloseEnum"
	/// <summary>
	/// TalnodorCellOpenCloseEnum
	/// </summary>
	public enum TalnodorCellOpenCloseEnum
	{
		/// <summary>
		/// TalnodorCell開啟
		/// </summary>
		CellOpen,
		/// <summary>
		/// TalnodorCell結束
		/// </summary>
		CellClose,
		/// <summary>
		/// TalnodorCell同時開啟與結束
		/// </summary>
		CellOpenAndClose
	}
	#endregion
}
