/*
 * Builds a small HTML success notice as a string: the title in bold, a top separator, the message,
 * a bottom separator, and a link back. By default the link goes one step back in browser history,
 * with a caption taken from a resource string. Constructors chain from shortest to longest, each
 * adding one field, and Render reads the current values on every call.
 */
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Web.Caching;

namespace PortalComponent.UI
{
    public class SuccessReport : PortalComponentBase
    {
        private string mClientImagesLogicalPath = "";
        public string ClientImagesLogicalPath { get { return mClientImagesLogicalPath; } set { mClientImagesLogicalPath = value; } }

        private string mTitle = "";
        public string Title { get { return mTitle; } set { mTitle = value; } }

        private string mSuccessMessage = "";
        public string SuccessMessage { get { return mSuccessMessage; } set { mSuccessMessage = value; } }

        /// <summary>
        /// Filled once per instance from CommonHelper.GetResourceString with this key and a default
        /// text; a caption passed to the longer constructors or set later replaces it.
        /// </summary>
        private string mGoBackCaption = CommonHelper.GetResourceString("SuccessReport_CS_GoBackCaption", "返回上一步");
        public string GoBackCaption { get { return mGoBackCaption; } set { mGoBackCaption = value; } }

        /// <summary>
        /// The default is a javascript: URL, so clicking the link returns to the previous page in
        /// the browser rather than requesting a new one.
        /// </summary>
        private string mGoBackUrl = "javascript:history.go(-1)";
        public string GoBackUrl { get { return mGoBackUrl; } set { mGoBackUrl = value; } }

        public SuccessReport()
        {
        }

        public SuccessReport(string pBaseUrl, string pClientImagesLogicalPath, string pTitle)
        {
            BaseUrl = pBaseUrl;
            mClientImagesLogicalPath = pClientImagesLogicalPath;
            mTitle = pTitle;
        }

        public SuccessReport(string pBaseUrl, string pClientImagesLogicalPath, string pTitle, string pSuccessMessage)
            : this(pBaseUrl, pClientImagesLogicalPath, pTitle)
        {
            mSuccessMessage = pSuccessMessage;
        }

        public SuccessReport(string pBaseUrl, string pClientImagesLogicalPath, string pTitle, string pSuccessMessage, string pGoBackCaption)
            : this(pBaseUrl, pClientImagesLogicalPath, pTitle, pSuccessMessage)
        {
            mGoBackCaption = pGoBackCaption;
        }

        public SuccessReport(string pBaseUrl, string pClientImagesLogicalPath, string pTitle, string pSuccessMessage, string pGoBackCaption, string pGoBackUrl)
            : this(pBaseUrl, pClientImagesLogicalPath, pTitle, pSuccessMessage, pGoBackCaption)
        {
            mGoBackUrl = pGoBackUrl;
        }

        public string Render()
        {
            StringBuilder _strB = new StringBuilder();
            // Title, message and caption are inserted unchanged, so they may contain markup. Only
            // the link target, which sits inside a single-quoted href, goes through HtmlEscape.
            // The two divs have no content and take their look from the lightbox CSS classes.
            _strB.AppendFormat("<b>{0}</b><div class='lightboxHrTop'></div>", mTitle);
            _strB.AppendFormat("{0}<div class='lightboxHrBottom'></div>", mSuccessMessage);
            _strB.AppendFormat("<a href='{0}'>{1}</a>", CommonHelper.HtmlEscape(mGoBackUrl), mGoBackCaption);
            return _strB.ToString();
        }
    }
}
