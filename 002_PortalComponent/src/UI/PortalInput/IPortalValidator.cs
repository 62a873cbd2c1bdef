namespace PortalComponent.UI.PortalInput {
	/// <summary>
	/// 有效性验证控件接口
	/// </summary>
	public interface IPortalValidator {

		/// <summary>
		/// 目标检测文本框名
		/// </summary>
		string TargetName {
			// This names the text box whose entered value is tested against the pattern below.
			get;
			set;
		}

		/// <summary>
		/// 指定的正则表达式
		/// </summary>
		string RegularExpression {
			get;
			set;
		}
		
		/// <summary>
		/// 给予用户的交互操作提示
		/// </summary>
		string Message {
			get;
			set;
		}

	}
}
