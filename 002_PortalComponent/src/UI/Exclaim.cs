/*
 * Builds an HTML confirmation block with a bold title, a message between two rule divs, a cancel
 * link, and a confirm link followed by a hidden wait image. The five-argument constructor sets the
 * fields a confirmation needs. The eight-argument constructor chains to it and then replaces the
 * default captions and the cancel URL. Render reads the fields and BaseUrl and returns the markup
 * as one string.
 */
namespace PortalComponent.UI
{
	public class Exclaim : PortalComponentBase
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
		/// 确认文本
		/// </summary>
		public string ExclaimMessage
		{
			get { return mExclaimMessage; }
			set { mExclaimMessage = value; }
		}
		private string mExclaimMessage = "";

		/// <summary>
		/// 取消标题
		/// </summary>
		public string CancelCaption
		{
			get { return mCancelCaption; }
			set { mCancelCaption = value; }
		}
		/// <summary>
		/// The default captions are looked up under the resource keys Exclaim_CS_CancelCaption and
		/// Exclaim_CS_ConfirmCaption, with Chinese text given as the second argument.
		/// </summary>
		private string mCancelCaption = CommonHelper.GetResourceString("Exclaim_CS_CancelCaption", "取消");

		/// <summary>
		/// 取消URL
		/// </summary>
		public string CancelUrl
		{
			get { return mCancelUrl; }
			set { mCancelUrl = value; }
		}
		/// <summary>
		/// By default, cancel steps the browser back one page in its history.
		/// </summary>
		private string mCancelUrl = "javascript:history.go(-1)";

		/// <summary>
		/// 确认标题
		/// </summary>
		public string ConfirmCaption
		{
			get { return mConfirmCaption; }
			set { mConfirmCaption = value; }
		}
		private string mConfirmCaption = CommonHelper.GetResourceString("Exclaim_CS_ConfirmCaption", "确定");

		/// <summary>
		/// 确认URL
		/// </summary>
		public string ConfirmUrl
		{
			get { return mConfirmUrl; }
			set { mConfirmUrl = value; }
		}
		private string mConfirmUrl = "";

		public Exclaim()
		{}

		public Exclaim(string pBaseUrl, string pClientImagesLogicalPath, string pTitle, string pExclaimMessage,
			string pConfirmUrl)
		{
			this.BaseUrl = pBaseUrl;
			this.mClientImagesLogicalPath = pClientImagesLogicalPath;
			this.mTitle = pTitle;
			this.mExclaimMessage = pExclaimMessage;
			this.mConfirmUrl = pConfirmUrl;
		}

		/// <summary>
		/// The five-argument constructor runs first, so these three assignments override its
		/// defaults; the confirm URL is set only by that chained call.
		/// </summary>
		public Exclaim(string pBaseUrl, string pClientImagesLogicalPath, string pTitle, string pExclaimMessage,
			string pCancelCaption, string pCancelUrl, string pConfirmCaption, string pConfirmUrl)
			: this(pBaseUrl, pClientImagesLogicalPath, pTitle, pExclaimMessage, pConfirmUrl)
		{
			mCancelCaption = pCancelCaption;
			mCancelUrl = pCancelUrl;
			mConfirmCaption = pConfirmCaption;
		}

		public string Render()
		{
			System.Text.StringBuilder objSB = new System.Text.StringBuilder();
			objSB.AppendFormat("<b>{0}</b><div class='lightboxHrTop'></div>", CommonHelper.HtmlEscape(this.mTitle));
			objSB.AppendFormat("{0}<div class='lightboxHrBottom'></div>", this.mExclaimMessage);
			// The cancel link is written before the confirm link, so it appears first in the
			// rendered output.
			objSB.AppendFormat("<a href='{0}'>{1}</a>", CommonHelper.HtmlEscape(this.mCancelUrl),
				CommonHelper.HtmlEscape(this.mCancelCaption));
			// Clicking confirm runs inline script that shows the image with id imgConfirmWait,
			// which stays hidden until then, so wait.gif appears while the confirm URL loads. The
			// image path is BaseUrl joined directly to images/wait.gif, so BaseUrl needs a
			// trailing slash: "/portal/" gives "/portal/images/wait.gif".
			objSB.AppendFormat("<a style='margin-left:20px;margin-right:20px;' href='{0}' onclick='javascript:document.getElementById(\"imgConfirmWait\").style.display=\"inline\";'>{1}</a><img id='imgConfirmWait' style='display:none;position:relative;top:4px;' src='{2}images/wait.gif' />", CommonHelper.HtmlEscape(this.mConfirmUrl), CommonHelper.HtmlEscape(this.mConfirmCaption), this.BaseUrl);
			return objSB.ToString();
		}
	}
}
