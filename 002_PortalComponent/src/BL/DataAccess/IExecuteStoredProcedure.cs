/*
 * Declares a contract for running a stored procedure. Implementations expose the connection
 * string, the procedure name and a PortalHashTable of parameter values as settable properties.
 * Execute takes an enum that picks the kind of result and returns it as object, so callers must
 * cast it to the matching type.
 */
using System.Data.Common;
using System.Data.SqlClient;

namespace PortalComponent.BL.DataAccess {
	#region Interface IExecuteStoredProcedure
	/// <summary>
	/// 执行存储过程操作接口
	/// </summary>
	public interface IExecuteStoredProcedure {

		#region 配置接口

		/// <summary>
		/// 数据安全性控制字符串
		/// </summary>
		string ConnectionString {
			get;
			set;
		}

		/// <summary>
		/// 存储过程名称
		/// </summary>
		string StoredProcedureName {
			get;
			set;
		}

		/// <summary>
		/// 存储过程参数值哈希表集合
		/// </summary>
		PortalHashTable StoredProcedureParameterValues {
			get;
			set;
		}

        #endregion  //配置接口


        #region 方法接口

        /// <summary>
        /// 执行方法[参数根据类型执行关联的重载方法]
        /// </summary>
        object Execute(ExecuteStoredProcedureReturnObjectTypeEnum pExecuteStoredProcedureReturnObjectTypeEnum);

        #endregion  //方法接口

    }
    #endregion
}
