namespace PortalComponent
{
	#region "KnowledgeDirectoryEnum"
	/// <summary>
	/// KnowledgeDirectoryEnum
	/// </summary>
	public enum KnowledgeDirectoryEnum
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
		/// 部門陳列櫃
		/// </summary>
		SubDirectory,
		/// <summary>
		/// 網頁陳列盤
		/// </summary>
		PageDirectory,
		/// <summary>
		/// 知識
		/// </summary>
		Knowledge
	}
	#endregion
}
