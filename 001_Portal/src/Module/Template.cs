using System.Web;
using System.Data.SqlClient;

namespace Portal.Module
{
	#region 翻译

	/// <summary>
	/// 翻译 
	/// </summary>
	public class Template :TemplateBase 
	{
		/// <summary>
		/// 用户自己定义的翻译函数.
		/// </summary>		
		public Portal.Module.Current Current = new Portal.Module.Current();
	}
									
	#endregion
}
