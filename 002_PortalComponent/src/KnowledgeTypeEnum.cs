namespace PortalComponent
{
	#region "KnowledgeTypeEnum"
	/// <summary>
	/// KnowledgeTypeEnum
	/// </summary>
	public enum KnowledgeTypeEnum
	{
		/// <summary>
		/// 一般網頁
		/// </summary>
		OrdinaryContent = 1,
		/// <summary>
		/// 多媒體檔案
		/// </summary>
		MultiMedia = 2,
		/// <summary>
		/// 地圖網頁
		/// </summary>
		Map = 3,
		/// <summary>
		/// 線上文件
		/// </summary>
		OnlineDoc = 4,
		/// <summary>
		/// 自由程式碼
		/// </summary>
		FreeCode = 5
	}
	#endregion
}
