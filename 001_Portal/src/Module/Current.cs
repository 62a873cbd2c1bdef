using System.Web;
using System.Data.SqlClient;

namespace Portal.Module
{	
	#region 翻译
	
	/// <summary>
	/// 翻译 
	/// </summary>
	public class Current :Portal.CurrentBase
	{
	}
	
	#endregion
}
