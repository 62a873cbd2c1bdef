namespace PortalComponent
{
	#region "DataBindMediaEnum"
	/// <summary>
	/// DataBindMediaEnum
	/// </summary>
	public enum DataBindMediaEnum
	{
		/// <summary>
		/// 基於DataReader資料來源
		/// </summary>
		DataReader,
		/// <summary>
		/// 基於DataTable資料來源
		/// </summary>
		DataTable
	}
	#endregion
}
