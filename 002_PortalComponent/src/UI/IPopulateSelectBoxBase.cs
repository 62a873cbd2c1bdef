namespace PortalComponent.UI {
	/// <summary>
	/// 选择框填充接口
	/// </summary>
	public interface IPopulateSelectBoxBase {

		/// <summary>
		/// 默认选择项
		/// </summary>
		string ToBeSelected {
			// This must be set before Render is called for the matching option to come out
			// selected.
			get;
			set;
		}

		/// <summary>
		/// 存储过程初始化方法（不设方法参数，配制前设好）
		/// </summary>
		void StoredProcedureInitialization();

		/// <summary>
		/// 填充下拉框
		/// </summary>
		string Render(DataBindMediaEnum pDataBindMediaEnum);

		/// <summary>
		/// 填充下拉框
		/// </summary>
		string Render();
	}
}
