namespace PortalComponent
{
	#region "ExecuteTableReturnObjectTypeEnum"
	/// <summary>
	/// ExecuteTableReturnObjectTypeEnum
	/// </summary>
	public enum ExecuteTableReturnObjectTypeEnum
	{
		/// <summary>
		/// DataReader
		/// </summary>
		DataReader,
		/// <summary>
		/// DataTable
		/// </summary>
		DataTable
	}
	#endregion
}
