namespace PortalComponent
{
	#region "Free_Menu_Type_Enum"
	/// <summary>
	/// Free_Menu_Type_Enum
	/// </summary>
	public enum Free_Menu_Type_Enum
	{
		/// <summary>
		/// 入口
		/// </summary>
		Main,
		/// <summary>
		/// 部門
		/// </summary>
		Sub,
		/// <summary>
		/// 討論區
		/// </summary>
		Forum,
		/// <summary>
		/// 網頁
		/// </summary>
		Page,
		/// <summary>
		/// 知識
		/// </summary>
		Knowledge,
		/// <summary>
		/// 系統
		/// </summary>
		System,
		/// <summary>
		/// 系統議題
		/// </summary>
		System_Entry,
		/// <summary>
		/// 管理部
		/// </summary>
		Admin,
		/// <summary>
		/// 檔案櫃
		/// </summary>
		Folder,
		/// <summary>
		/// 檔案
		/// </summary>
		File,
		/// <summary>
		/// 會場
		/// </summary>
		BannerLayer
	}
	#endregion
}
