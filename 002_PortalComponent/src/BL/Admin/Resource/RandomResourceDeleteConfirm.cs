/*
 * Produces the HTML of a warning prompt shown before a random resource is deleted. Render builds a
 * link to DeleteRandomResource.aspx in delete mode that carries the directory, item name and
 * return address. It then writes a message naming the directory and item, and returns what Exclaim
 * renders from the title, message and link. The class deletes nothing itself; its state comes from
 * the eight-argument constructor or from the properties, set before Render.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using PortalComponent;
using PortalComponent.UI;

namespace PortalComponent.BL.Admin.Resource
{
    public class RandomResourceDeleteConfirm : PortalComponentBase
    {
        private string mClientImagesLogicalPath = "";
        public string ClientImagesLogicalPath
        {
            get { return mClientImagesLogicalPath; }
            set { mClientImagesLogicalPath = value; }
        }
        private string mRandomResourceLogicalPath = "";
        public string RandomResourceLogicalPath
        {
            get { return mRandomResourceLogicalPath; }
            set { mRandomResourceLogicalPath = value; }
        }
        private string mRandomResourceDirectory = "";
        public string RandomResourceDirectory
        {
            get { return mRandomResourceDirectory; }
            set { mRandomResourceDirectory = value; }
        }
        private string mRandomResourceName = "";
        public string RandomResourceName
        {
            get { return mRandomResourceName; }
            set { mRandomResourceName = value; }
        }
        /// <summary>
        /// Passed unchanged into the link as its RedirectBack parameter.
        /// </summary>
        private string mRedirectBack = "";
        public string RedirectBack
        {
            get { return mRedirectBack; }
            set { mRedirectBack = value; }
        }

        public RandomResourceDeleteConfirm()
        {
            // null constructor
        }
        /// <summary>
        /// UserName, BaseUrl and ThisContextPage go to inherited members; the remaining values are
        /// kept here for Render.
        /// </summary>
        public RandomResourceDeleteConfirm
        (
            string pUserName, string pBaseUrl, string pClientImagesLogicalPath, string pRandomResourceLogicalPath,
            string pThisContextPage, string pRandomResourceDirectory, string pRandomResourceName, string pRedirectBack
        )
        {
            UserName = pUserName;
            BaseUrl = pBaseUrl;
            mClientImagesLogicalPath = pClientImagesLogicalPath;
            mRandomResourceLogicalPath = pRandomResourceLogicalPath;
            ThisContextPage = pThisContextPage;
            mRandomResourceDirectory = pRandomResourceDirectory;
            mRandomResourceName = pRandomResourceName;
            mRedirectBack = pRedirectBack;
        }

        public string Render()
        {
            string ResultOutput = "";
            try
            {
                // Derived from ThisContextPage and passed, with the page name and Delete mode, to
                // build the base of the link.
                string ActivePageMenuName = CommonHelper.GetActivePageMenuNameFromThisContextPage(ThisContextPage);
                // Each value is URL-encoded on its own, so characters such as '&' in a name cannot
                // split the query: "a&b.jpg" is sent as "a%26b.jpg". The "#UiBookmark" fragment
                // comes after the query. The leading '&' relies on the base link already holding a
                // query string.
                string DestinationUrl = string.Format
                (
                    "{0}&RandomResourceDirectory={1}&RandomResourceName={2}&RedirectBack={3}#UiBookmark",
                    CommonHelper.AttachMenuContextPageMode2Url("DeleteRandomResource.aspx", ActivePageMenuName, PageModeEnum.Delete),
                    HttpContext.Current.Server.UrlEncode(mRandomResourceDirectory),
                    HttpContext.Current.Server.UrlEncode(mRandomResourceName),
                    HttpContext.Current.Server.UrlEncode(mRedirectBack)
                );
                // The message body reads: warning line, blank line, directory label and value,
                // line break, item label and value, blank line, question. The directory and name
                // are HTML-encoded before they go into the markup, so "a&b.jpg" appears as
                // "a&amp;b.jpg" in the source. The directory must not be null, since ToString is
                // called on it.
                Exclaim ExclaimUi = new Exclaim
                (BaseUrl, mClientImagesLogicalPath, CommonHelper.GetResourceString("RandomResourceDeleteConfirm_CS_Render_DeleteWarnTitle", "删除警告"),
                string.Format
                (
                    "{0}<br/><br/>{1}： {2}<br/>{3}： {4}<br/><br/>{5}",
                    CommonHelper.GetResourceString("RandomResourceDeleteConfirm_CS_Render_DeleteWarnMessageOne", "以下条目即将被删除"),
                    CommonHelper.GetResourceString("RandomResourceDeleteConfirm_CS_Render_DeleteWarnMessageTwo", "目录"),
                    HttpUtility.HtmlEncode(mRandomResourceDirectory.ToString()),
                    CommonHelper.GetResourceString("RandomResourceDeleteConfirm_CS_Render_DeleteWarnMessageThree", "条目"),
                    HttpUtility.HtmlEncode(mRandomResourceName),
                    CommonHelper.GetResourceString("RandomResourceDeleteConfirm_CS_Render_DeleteWarnMessageFour", "您确认这一操作吗？")
                ),
                DestinationUrl);
                ResultOutput = ExclaimUi.Render();
            }
            catch (Exception ex)
            {
                // Failures are rethrown, so the return below runs only after Exclaim has rendered.
                throw ex;
            }
            return ResultOutput;
        }
    }
}
