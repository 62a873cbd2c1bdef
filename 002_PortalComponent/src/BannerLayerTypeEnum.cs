namespace PortalComponent
{
	#region "BannerLayerTypeEnum"
	/// <summary>
	/// BannerLayerTypeEnum
	/// </summary>
	public enum BannerLayerTypeEnum
	{
		/// <summary>
		/// 入口
		/// </summary>
		MainDirectory,
		/// <summary>
		/// 管理入口
		/// </summary>
		MainDirectoryAdmin,
		/// <summary>
		/// 分站
		/// </summary>
		Community,
		/// <summary>
		/// 預設
		/// </summary>
		Default
	}
	#endregion
}
