/*
 * Holds the parsed rewrite rules and hands them out through GetConfig, which reads the
 * "UrlRewriteConfig" section once and keeps the result in the ASP.NET cache.
 */
namespace UrlRewrite
{
	using System;
	using System.Web;
	using System.Xml.Serialization;
	using System.Configuration;

	[Serializable()]
	[XmlRootAttribute("UrlRewriteConfig")]
	public class UrlRewriteConfiguration
	{
		private UrlRewriteRules mUrlRewriteRules;

		public UrlRewriteRules UrlRewriteRules
		{
			get
			{
				return mUrlRewriteRules;
			}
			set
			{
				mUrlRewriteRules = value;
			}
		}

		public static UrlRewriteConfiguration GetConfig()
		{

			// The first call, or the first call after the cache evicts the entry, rereads the
			// section; later calls return the cached object.
			if(HttpContext.Current.Cache["UrlRewriteConfig"]==null)
				HttpContext.Current.Cache.Insert("UrlRewriteConfig",ConfigurationSettings.GetConfig("UrlRewriteConfig"));
			
			return (UrlRewriteConfiguration)HttpContext.Current.Cache["UrlRewriteConfig"];
		}
	}

}
