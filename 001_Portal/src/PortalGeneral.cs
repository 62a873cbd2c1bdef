/*
 * Holds per-request page state read from the query string. CurrentBase exposes the page mode,
 * print flag, page number and ordering, and page templates hold an instance as Current. Each
 * property reads HttpContext.Current on every access, so it works only during a request.
 */
using System;
using System.Web;
using System.Xml.Xsl;
using System.Web.UI;
using System.Web.Caching;

using PortalComponent;
using PortalComponent.UI.Page;

namespace Portal
{
	#region CurrentBase
	public class CurrentBase
	{
		public PageModeEnum mPageMode = PageModeEnum.Read;		//default is PageModeEnum.Read

		public CurrentBase()
		{
		}

		public PageModeEnum PageMode
		{
			get
			{
				// An empty PageMode means Read. Any other value is parsed by name, ignoring case,
				// so an unknown name makes Enum.Parse throw ArgumentException.
				string lPageMode = CommonHelper.ReplaceNullString(HttpContext.Current.Request.QueryString["PageMode"]).Trim();

				if (lPageMode.Length == 0)
					return PageModeEnum.Read;
				else
					return (PageModeEnum)Enum.Parse(typeof(PageModeEnum), lPageMode, true);
			}
		}

		public bool PrintFriendly
		{
			get
			{
				return CommonHelper.ReplaceNullBool(HttpContext.Current.Request.QueryString["PrintFriendly"], false);
			}
		}

		public int CurrentPage
		{
			get
			{
				// The fallback page number is 1.
				return CommonHelper.ReplaceNullInt(HttpContext.Current.Request.QueryString["CurrentPage"], 1);
			}
		}

		public string OrderBy
		{
			get
			{
				return CommonHelper.ReplaceNullString(HttpContext.Current.Request.QueryString["OrderBy"]);
			}
		}

		public string OrderByOrder
		{
			get
			{
				return CommonHelper.ReplaceNullString(HttpContext.Current.Request.QueryString["OrderByOrder"]);
			}
		}
	}
	#endregion

	#region Admin Current
	namespace Admin
	{
		public class Current : CurrentBase
		{
		}
	}
	#endregion

	#region Community Template Current
	namespace Community
	{
		/// <summary>
		/// Community pages use the community page-state type, which adds ForumID.
		/// </summary>
		public class Template : TemplateBase
		{
			/// <summary>
			/// Each page instance gets its own community page-state object.
			/// </summary>
			public Portal.Community.Current Current = new Portal.Community.Current();
		}
	}
	#endregion
}
