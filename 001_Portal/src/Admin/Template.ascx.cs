using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using PortalComponent;
using PortalComponent.UI;
using PortalComponent.UI.Menu;
using PortalComponent.UI.Page;
using PortalComponent.BL;

namespace Portal.Admin
{
	/// <summary>
	/// Admin的模版
	/// </summary>
	public class Template : Portal.TemplateBase
	{
        public Current Current = new Current();

		/// <summary>
		/// True when pUrl leads back to this site: empty, a relative path, or an http or https URL
		/// on this request's host. A tab, CR or LF, or a "//", "\" or "/\" prefix (which browsers
		/// read as another host) gives false.
		/// </summary>
		protected bool IsLocalUrl(string pUrl)
		{
			string mUrl = (pUrl == null) ? "" : pUrl.Trim();
			if (mUrl.IndexOfAny(new char[] { '\t', '\r', '\n' }) >= 0 || mUrl.StartsWith("//") || mUrl.StartsWith("\\") || mUrl.StartsWith("/\\"))
				return false;
			Uri mUri;
			// A value that begins with "/" is a path on this site (Mono reads it as an absolute file: URI).
			if (mUrl.StartsWith("/") || !Uri.TryCreate(mUrl, UriKind.Absolute, out mUri))
				return true;
			// Schemes other than http and https, such as javascript: or ftp:, give false. The port
			// is not compared, so only the host has to match.
			return (mUri.Scheme == Uri.UriSchemeHttp || mUri.Scheme == Uri.UriSchemeHttps)
				&& String.Equals(mUri.Host, Request.Url.Host, StringComparison.OrdinalIgnoreCase);
		}
	}
}
