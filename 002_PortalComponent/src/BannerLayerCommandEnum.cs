namespace PortalComponent
{
	#region "BannerLayerCommandEnum"
	/// <summary>
	/// BannerLayerCommandEnum
	/// </summary>
	public enum BannerLayerCommandEnum
	{
		/// <summary>
		/// 刪除
		/// </summary>
		Delete,
		/// <summary>
		/// 前置
		/// </summary>
		AddBefore,
		/// <summary>
		/// 追加
		/// </summary>
		AddAfter,
		/// <summary>
		/// 昇序
		/// </summary>
		OrderUp,
		/// <summary>
		/// 降序
		/// </summary>
		OrderDown
	}
	#endregion
}
