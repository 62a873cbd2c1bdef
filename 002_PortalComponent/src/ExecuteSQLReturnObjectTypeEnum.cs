using System;
namespace PortalComponent
{
	#region "ExecuteSQLReturnObjectTypeEnum"
	/// <summary>
	/// ExecuteSQLReturnObjectTypeEnum
	/// </summary>
	public enum ExecuteSQLReturnObjectTypeEnum
	{
		/// <summary>
		/// SqlDataReader
		/// </summary>
		DataReader,
		/// <summary>
		/// DataSet
		/// </summary>
		DataSet,
		/// <summary>
		/// DataTable
		/// </summary>
		DataTable,
		/// <summary>
		/// Boolean
		/// </summary>
		Boolean
	}
	#endregion
}
