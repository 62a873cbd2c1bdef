namespace PortalComponent
{
	#region "CommunityTreeRadioOptionEnum"
	/// <summary>
	/// CommunityTreeRadioOptionEnum
	/// </summary>
	public enum CommunityTreeRadioOptionEnum
	{
		/// <summary>
		/// 只有討論區的RadioButton
		/// </summary>
		Community,
		/// <summary>
		/// 只有討論版的RadioButton
		/// </summary>
		Forum,
		/// <summary>
		/// 討論區與討論版的RadioButton
		/// </summary>
		Both,
		/// <summary>
		/// 沒有討論區或是討論版的RadioButton
		/// </summary>
		None
	}
	#endregion
}
