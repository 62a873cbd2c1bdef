/*
 * Builds a small HTML error block made of a bold title, an error message between divs of class
 * lightboxHrTop and lightboxHrBottom, and a go-back link. Values come from one of the chained
 * constructors or the properties. Render then passes each value through CommonHelper.HtmlEscape
 * and returns the markup as a string.
 */
namespace PortalComponent.UI
{
	public class ErrorReport : PortalComponentBase
	{
		/// <summary>
		/// 客户端图片逻辑相对路径
		/// </summary>
		public string ClientImagesLogicalPath
		{
			get { return mClientImagesLogicalPath; }
			set { mClientImagesLogicalPath = value; }
		}
		private string mClientImagesLogicalPath = "";

		/// <summary>
		/// 标题
		/// </summary>
		public string Title
		{
			get { return mTitle; }
			set { mTitle = value; }
		}
		private string mTitle = "";

		/// <summary>
		/// 错误文本
		/// </summary>
		public string ErrorMessage
		{
			get { return mErrorMessage; }
			set { mErrorMessage = value; }
		}
		private string mErrorMessage = "";

		/// <summary>
		/// 返回标题
		/// </summary>
		public string GoBackCaption
		{
			get { return mGoBackCaption; }
			set { mGoBackCaption = value; }
		}
		/// <summary>
		/// The default caption is looked up once per instance under the resource key
		/// ErrorReport_CS_GoBackCaption, with "Return Back" given as the second argument to
		/// GetResourceString.
		/// </summary>
		private string mGoBackCaption = CommonHelper.GetResourceString("ErrorReport_CS_GoBackCaption","Return Back");

		/// <summary>
		/// 返回URL
		/// </summary>
		public string GoBackUrl
		{
			get { return mGoBackUrl; }
			set { mGoBackUrl = value; }
		}
		/// <summary>
		/// By default the link steps the browser back one page in its history, so a report built
		/// without a URL still offers a way out.
		/// </summary>
		private string mGoBackUrl = "javascript:history.go(-1)";

		public ErrorReport()
		{}

		public ErrorReport(string pBaseUrl, string pClientImagesLogicalPath, string pTitle)
		{
			this.BaseUrl = pBaseUrl;
			this.mClientImagesLogicalPath = pClientImagesLogicalPath;
			this.mTitle = pTitle;
		}

		/// <summary>
		/// Each longer constructor first calls the one with one fewer argument and then sets its
		/// own extra field, so any argument left out keeps its field initializer.
		/// </summary>
		public ErrorReport(string pBaseUrl, string pClientImagesLogicalPath, string pTitle,
			string pErrorMessage)
			: this(pBaseUrl, pClientImagesLogicalPath, pTitle)
		{
			this.mErrorMessage = pErrorMessage;
		}

		public ErrorReport(string pBaseUrl, string pClientImagesLogicalPath, string pTitle,
			string pErrorMessage, string pGoBackCaption)
			: this(pBaseUrl, pClientImagesLogicalPath, pTitle, pErrorMessage)
		{
			this.mGoBackCaption = pGoBackCaption;
		}

		public ErrorReport(string pBaseUrl, string pClientImagesLogicalPath, string pTitle,
			string pErrorMessage, string pGoBackCaption, string pGoBackUrl)
			: this(pBaseUrl, pClientImagesLogicalPath, pTitle, pErrorMessage, pGoBackCaption)
		{
			this.mGoBackUrl = pGoBackUrl;
		}

		/// <summary>
		/// The output order is always title, top rule, message, bottom rule, then the link, all
		/// appended to one builder.
		/// </summary>
		public string Render()
		{
			System.Text.StringBuilder objSB = new System.Text.StringBuilder();
			objSB.AppendFormat("<b>{0}</b><div class='lightboxHrTop'></div>", CommonHelper.HtmlEscape(this.mTitle));
			objSB.AppendFormat("{0}<div class='lightboxHrBottom'></div>", CommonHelper.HtmlEscape(this.mErrorMessage));
			// The URL is escaped as well because it sits inside a single-quoted href attribute.
			objSB.AppendFormat("<a href='{0}'>{1}</a>", CommonHelper.HtmlEscape(this.mGoBackUrl),
				CommonHelper.HtmlEscape(this.mGoBackCaption));

			return objSB.ToString();
		}
	}
}
