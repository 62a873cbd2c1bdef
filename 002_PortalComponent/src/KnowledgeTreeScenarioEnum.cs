namespace PortalComponent
{
	#region "KnowledgeTreeScenarioEnum"
	/// <summary>
	/// KnowledgeTreeScenarioEnum
	/// </summary>
	public enum KnowledgeTreeScenarioEnum
	{
		/// <summary>
		/// 一組RadioButton，供瀏覽資料時使用
		/// </summary>
		Show,
		/// <summary>
		/// 一組RadioButton，供移動知識(Move)時使用
		/// </summary>
		Move,
		/// <summary>
		/// 兩組RadioButton，供分享知識(Reference)時使用
		/// </summary>
		Reference,
		/// <summary>
		/// 兩組RadioButton，供複製知識(大量Reference)時使用
		/// </summary>
		Pickup
	}
	#endregion
}
