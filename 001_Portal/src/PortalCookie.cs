/*
 * Wraps cookies as string indexers. The one-key setter writes a cookie on path '/' that expires
 * one day from now, through Response.SetCookie. The getters read the request cookie and fall back
 * to a replacement given by the caller, or to an empty string.
 */
using System;
using System.Web;
using System.Web.Security;

namespace Portal
{
    public class PortalCookie
    {
        public string this[string pKey]
        {
            get
            {
                return this[pKey, ""];
            }
            set
            {
                // Any exception while writing is swallowed, so a failed set is silent.
                try
                {
                    HttpCookie iHttpCookie = new HttpCookie(pKey, value);
                    DateTime iExpires = DateTime.Now.AddDays(1.0);
                    iHttpCookie.Expires = iExpires;
                    iHttpCookie.Path = "/";
                    HttpContext.Current.Response.SetCookie(iHttpCookie);
                }
                catch
                {
                }
            }
        }

        public string this[string pKey, string pValueReplacement]
        {
            get
            {
                string iValue;
                try
                {
                    // A missing cookie makes Value throw, and the catch turns that into the
                    // replacement.
                    iValue = PortalComponent.CommonHelper.ReplaceNullString(HttpContext.Current.Request.Cookies[pKey].Value, pValueReplacement);
                }
                catch
                {
                    iValue = pValueReplacement;
                }
                return iValue;
            }
        }
    }
}
