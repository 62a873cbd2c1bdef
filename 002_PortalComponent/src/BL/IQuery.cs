namespace PortalComponent.BL {
	/// <summary>
	/// 查询接口，用于PortalRender页面运行异常处理，以及生成控件内容
	/// </summary>
	public interface IQuery {
		/// <summary>
		/// 查询固化字符串，用于由查询操作转入数据呈现操作
		/// </summary>
		string QueryPersistString { get; }
		/// <summary>
		/// 数据内容呈现方法
		/// </summary>
		string Render();
	}
}


namespace PortalComponent.BL {
	/// <summary>
	/// 删除操作接口，用于PortalRender页面运行异常处理
	/// </summary>
	public interface IDelete {

		/// <summary>
		/// 查询固化字符串，用于由查询操作转入数据呈现操作
		/// </summary>
		string QueryPersistString { get; }

		/// <summary>
		/// 搜索控制执行方法
		/// </summary>
		void Execute();
	}
}
