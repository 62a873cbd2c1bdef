namespace PortalComponent
{
	#region "DictionaryCategoryEnum"
	/// <summary>
	/// DictionaryCategoryEnum
	/// </summary>
	public enum DictionaryCategoryEnum
	{
		/// <summary>
		/// 公司基本檔種類
		/// </summary>
		Company	,
		/// <summary>
		/// 資源基本檔種類
		/// </summary>
		Resource,
		/// <summary>
		/// 代檔基本檔種類
		/// </summary>
		Lookup	,
		/// <summary>
		/// 單位基本檔種類
		/// </summary>
		Unit
	}
	#endregion
}
