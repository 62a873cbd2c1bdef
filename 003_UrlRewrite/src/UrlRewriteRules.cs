namespace UrlRewrite
{
	using System;
	using System.Collections;
	using System.Xml.Serialization;

	/// <summary>
	/// The rules of the UrlRewriteConfig section, in the order they stand there.
	/// </summary>
	[Serializable()]
	public class UrlRewriteRules : CollectionBase
	{
		public UrlRewriteRule this[int index]
		{
			get
			{
				return (UrlRewriteRule)List[index];
			}
			set
			{
				List[index] = value;
			}
		}

		public int Add(UrlRewriteRule pRule)
		{
			return List.Add(pRule);
		}
	}
}
