namespace PortalComponent
{
	#region "ConnectionStringSettingEnum"
	/// <summary>
	/// ConnectionStringSettingEnum
	/// </summary>
	public enum ConnectionStringSettingEnum
	{
		/// <summary>
		/// Server IP或名稱
		/// </summary>
		ServerName,
		/// <summary>
		/// 儲存於此SQL Server上的使用者帳號
		/// </summary>
		UserID,
		/// <summary>
		/// 儲存於此SQL Server上的使用者密碼
		/// </summary>
		Password,
		/// <summary>
		/// 資料庫名稱
		/// </summary>
		DatabaseName
	}
	#endregion
}
