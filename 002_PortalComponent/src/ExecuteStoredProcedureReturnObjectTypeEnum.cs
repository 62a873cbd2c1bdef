namespace PortalComponent
{
	#region "ExecuteStoredProcedureReturnObjectTypeEnum"
	/// <summary>
	/// ExecuteStoredProcedureReturnObjectTypeEnum
	/// </summary>
	public enum ExecuteStoredProcedureReturnObjectTypeEnum
	{
		/// <summary>
		/// 傳回SqlDataReader型態
		/// </summary>
		DataReader,
		/// <summary>
		/// 傳回DataSet型態
		/// </summary>
		DataSet,
		/// <summary>
		/// 傳回DataTable型態
		/// </summary>
		DataTable,
		/// <summary>
		/// 如果有OUTPUT參數,請指定此項，傳回型態為HashTable，Key為`@Where指定之參數名稱`(從別名@Where@開始起算),Value為預期此參數之型態
		/// </summary>
		HashTable
	}
	#endregion
}
