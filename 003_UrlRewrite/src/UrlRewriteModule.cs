/*
 * Rewrites incoming request paths during BeginRequest using the configured rules. For each rule,
 * it builds a case-insensitive regex from the application base path plus the rule's pattern. It
 * tests the regex against the request's path and query, fills the rewrite template from the
 * captured groups, and calls RewritePath. Rules are tried in configuration order, and the first
 * match wins.
 */
namespace UrlRewrite
{
	using System;
	using System.Web;
	using System.Xml.Serialization;
	using System.Text.RegularExpressions;

	public class UrlRewriteModule : IHttpModule
	{
		public void Init(HttpApplication Appl)
		{
			Appl.BeginRequest += new EventHandler(this.Rewrite_BeginRequest);
		}

		public void Dispose()
		{
		}
		public void Rewrite_BeginRequest(Object sender,EventArgs args)
		{
			HttpApplication lApplication = (HttpApplication)sender;
			UrlRewriteRules lRules = UrlRewriteConfiguration.GetConfig().UrlRewriteRules;
			foreach(UrlRewriteRule lRule in lRules)
			{
				// This gives the base path one trailing slash; for example, "/app/" becomes
				// "/app/", and the root "/" becomes just "/".
				string lBasePath = PathTrim(ReplaceNullString(lApplication.Request.ApplicationPath),"/") + "/";
				// Only the base path's slashes are escaped, and the rule text is appended as raw
				// regex. Match is unanchored, so it can hit anywhere in the path and query.
				string lRequestUrl = lBasePath.Replace("/","\\/") + lRule.RequestUrl;
				string lRewriteUrl = lBasePath + lRule.RewriteUrl;
				Regex lRequestExpression = new Regex(lRequestUrl,RegexOptions.IgnoreCase);
				Match lUrlMatch = lRequestExpression.Match(lApplication.Request.Url.PathAndQuery.Trim());
				if((lUrlMatch!=null)&&lUrlMatch.Success)
				{
					int lGroupNumber = 0;
					foreach(Group lCapturedGroup in lUrlMatch.Groups)
					{
						// Group 0 is the whole match, so "{0}" takes the full matched text and
						// "{1}" the first group. Spaces inside the braces are allowed, as in "{ 1
						// }".
						lRewriteUrl = Regex.Replace(lRewriteUrl,@"\{\s*" + lGroupNumber.ToString() + @"\s*\}",lCapturedGroup.Value,RegexOptions.IgnoreCase);
						lGroupNumber++;
					}

					lApplication.Context.RewritePath(lRewriteUrl);
					break;
				}
			}
		}

		public string ReplaceNullString(string pOriginalString,string pReplacementString)
		{
			if(pOriginalString==null)
				return pReplacementString;
			else
				return pOriginalString;

		}
		public string ReplaceNullString(string pOriginalString)
		{
			return ReplaceNullString(pOriginalString,"");
		}

		/// <summary>
		/// This strips whitespace and trailing separators, one character per recursion, until none
		/// remain; for example, "/app// " becomes "/app".
		/// </summary>
		public string PathTrim(string pPath,string pDirectorySeparatorChar)
		{
			string lPathString = pPath.Trim();

			if(lPathString.EndsWith(pDirectorySeparatorChar))
				lPathString = lPathString.Substring(0,lPathString.Length-1);

			lPathString = lPathString.Trim();

			if(lPathString.EndsWith(pDirectorySeparatorChar))
				return PathTrim(lPathString,pDirectorySeparatorChar);
			else
				return lPathString;
		}
	}
}
