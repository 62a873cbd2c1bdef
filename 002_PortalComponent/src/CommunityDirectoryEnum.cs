namespace PortalComponent
{
	#region "CommunityDirectoryEnum"
	/// <summary>
	/// CommunityDirectoryEnum
	/// </summary>
	public enum CommunityDirectoryEnum
	{
		/// <summary>
		/// 討論區
		/// </summary>
		Community,
		/// <summary>
		/// 討論版
		/// </summary>
		Forum
	}
	#endregion
}
