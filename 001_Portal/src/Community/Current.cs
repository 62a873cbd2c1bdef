/*
 * Exposes the forum identifier of the current request, read from its ForumID query-string value
 * through CommonHelper.ReplaceNullInt, alongside the shared request state.
 */
using System.Data.SqlClient;
using System.Security.Cryptography;
using System.Web;
using PortalComponent;

namespace Portal.Community
{
	#region 翻译

	/// <summary>
	/// 翻译 
	/// </summary>
	public class Current : Portal.CurrentBase
	{
		/// <summary>
		/// 论坛版面标识符(由用户自己定义).
		/// </summary>
		public int ForumID
		{
			get
			{
				return CommonHelper.ReplaceNullInt(HttpContext.Current.Request.QueryString["ForumID"]);
			}
		}
	}
									
	#endregion
}
