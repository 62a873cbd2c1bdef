namespace PortalComponent.BL.DataAccess {
	#region Interface IExecuteSQL
	/// <summary>
	/// 执行SQL操作接口
	/// </summary>
	public interface IExecuteSQL {

		#region 配置接口

		/// <summary>
		/// 数据安全性控制字符串
		/// </summary>
		string ConnectionString { get; set; }

		/// <summary>
		/// SQL脚本语句
		/// </summary>
		string SqlScript { get; set; }

        #endregion  //配置接口


        #region 方法接口

        /// <summary>
        /// 执行方法[参数根据类型执行关联的重载方法]
        /// </summary>
        object Execute(ExecuteSQLReturnObjectTypeEnum pExecuteSQLReturnObjectTypeEnum);

        #endregion  //方法接口

    }
    #endregion
}
