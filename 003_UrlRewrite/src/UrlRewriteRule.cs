/*
 * This is one rewrite rule: a regex fragment matched after the base path, and a target whose {n}
 * tokens receive captured groups.
 */
namespace UrlRewrite
{
	using System;
	using System.Xml.Serialization;

	[Serializable()]
	public class UrlRewriteRule
	{
		private string mRequestUrl="";
		private string mRewriteUrl="";

		public string RequestUrl
		{
			get
			{
				return mRequestUrl;
			}
			set
			{
				mRequestUrl=value;
			}
		}

		public	string RewriteUrl
		{
			get
			{
				return mRewriteUrl;
			}
			set
			{
				mRewriteUrl=value;
			}
		}
	}
}
