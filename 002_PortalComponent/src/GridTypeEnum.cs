namespace PortalComponent
{
	#region "GridTypeEnum"
	/// <summary>
	/// GridTypeEnum
	/// </summary>
	public enum GridTypeEnum
	{
		/// <summary>
		/// 一般的橫格
		/// </summary>
		GridNormal,
		/// <summary>
		/// 標題橫格
		/// </summary>
		GridTitle,
		/// <summary>
		/// 強調橫格
		/// </summary>
		GridHighlight
	}
	#endregion
}
