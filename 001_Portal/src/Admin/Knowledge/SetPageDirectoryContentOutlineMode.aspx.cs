/*
 * Sets the outline mode of one page directory and then sends the browser back to a return address
 * from the query string. Page_Load writes the page head, reads PageDirectoryID, RedirectBack and
 * OutlineMode, calls Execute and writes the page tail. A failure in Execute only fills the error
 * lightbox on PageClose, so Execute has to run before PageFrameClose for that error to be drawn.
 * LocalRedirectUrl keeps the return address on this site or falls back to BaseUrl.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using PortalComponent;
using PortalComponent.BL;
using PortalComponent.UI;
using PortalComponent.UI.Menu;
using PortalComponent.UI.Page;

namespace Portal.Admin.Knowledge
{
    /// <summary>
    /// 设置页面目录内容的大纲模式功能模块页。
    /// </summary>
    public class SetPageDirectoryContentOutlineMode : Template
    {
        //
        // 在模板页中改写的成员
        //

        private void Page_Load(object sender, System.EventArgs e)
        {
            RemoveCache();

            PageFrameInitialization();

            PageFrameOpen();

            // Missing values default to 0, an empty string and false, so a request without
            // OutlineMode passes false to the business object.
            mPageDirectoryID = CommonHelper.ReplaceNullInt(GetQueryString("PageDirectoryID", "0"));
            mRedirectBack = CommonHelper.ReplaceNullString(GetQueryString("RedirectBack"));
            mOutlineMode = CommonHelper.ReplaceNullBool(GetQueryString("OutlineMode", "false"));

            Execute();

            PageFrameClose();
        }

        //
        // 模块的变量
        //

        private int mPageDirectoryID = 0;
        private string mRedirectBack = "";
        private bool mOutlineMode = false;

        //
        // 执行类方法
        //

        private void Execute()
        {
            try
            {
                PortalComponent.BL.Admin.Knowledge.PageDirectoryContentSetOutlineMode mPageDirectoryContentSetOutlineMode = new PortalComponent.BL.Admin.Knowledge.PageDirectoryContentSetOutlineMode(UserName, mPageDirectoryID, mOutlineMode);
                mPageDirectoryContentSetOutlineMode.Execute();

                // A RedirectBack that is on another host, malformed or holds a control character
                // becomes BaseUrl, and the current print-friendly setting is then attached.
                string RedirectBackUrl = LocalRedirectUrl(mRedirectBack, BaseUrl);
                RedirectBackUrl = CommonHelper.AttachPrintFriendly2Url(RedirectBackUrl, CurrentBase.PrintFriendly);
                // Passing true ends the response by raising ThreadAbortException. The empty catch
                // keeps it out of the error report, and the runtime re-raises it afterwards, so
                // PageFrameClose does not run after a redirect.
                Response.Redirect(RedirectBackUrl, true);
            }
            catch (System.Threading.ThreadAbortException)
            {
            }
            catch (System.Exception e)
            {
                PortalComponent.UI.ErrorReport mErrorReport = new PortalComponent.UI.ErrorReport(BaseUrl, ClientImagesLogicalPath, CommonHelper.GetResourceString("SetPageDirectoryContentOutlineMode_ASPX_Execute_ErrorTitle", "设置页面大纲模式"), e.Message, CommonHelper.GetResourceString("SetPageDirectoryContentOutlineMode_ASPX_Execute_ErrorAction", "返回"), "javascript:history.go(-1);");
                PageClose.LightboxMessage = mErrorReport.Render();
                PageClose.LightboxOn = true;
                PageClose.LightboxType = LightboxTypeEnum.Error;
            }
        }

        /// <summary>
        /// Returns pUrl untouched when it is acceptable, else pDefaultUrl. A null or empty pUrl
        /// comes back as is, and a tab, CR or LF anywhere rejects the value. A relative value is
        /// refused only when it starts with "//", "\" or "/\", which browsers can resolve to
        /// another host. So "Admin/Page.aspx" passes, and "//other/x" yields pDefaultUrl.
        /// </summary>
        private string LocalRedirectUrl(string pUrl, string pDefaultUrl)
        {
            string mUrl = (pUrl == null) ? "" : pUrl.Trim();
            if (mUrl.IndexOfAny(new char[] { '\t', '\r', '\n' }) >= 0)
                return pDefaultUrl;
            Uri mUri;
            // An absolute URL is accepted only over http or https, and only for this request's
            // host or BaseUrl's host.
            // A value that begins with "/" is a path on this site (Mono reads it as an absolute file: URI),
            // so it is checked as a relative one below.
            if (!mUrl.StartsWith("/") && Uri.TryCreate(mUrl, UriKind.Absolute, out mUri))
            {
                Uri mBaseUri;
                bool mSameHost = String.Equals(mUri.Authority, Request.Url.Authority, StringComparison.OrdinalIgnoreCase)
                    || (Uri.TryCreate(BaseUrl, UriKind.Absolute, out mBaseUri) && String.Equals(mUri.Authority, mBaseUri.Authority, StringComparison.OrdinalIgnoreCase));
                if ((mUri.Scheme == Uri.UriSchemeHttp || mUri.Scheme == Uri.UriSchemeHttps) && mSameHost)
                    return pUrl;
                return pDefaultUrl;
            }
            if (mUrl.StartsWith("//") || mUrl.StartsWith("\\") || mUrl.StartsWith("/\\"))
                return pDefaultUrl;
            return pUrl;
        }

        /// <summary>
        /// 页面打开初始化。
        /// </summary>
        private void PageFrameInitialization()
        {
            PageOpen.JavaScripts.Add(new JavaScript(BaseUrl, "Lightbox.js"));
        }

        /// <summary>
        /// 页面开始部分。
        /// </summary>
        private void PageFrameOpen()
        {
            Response.Write(PageOpen.Render());
        }

        /// <summary>
        /// 页面结束部分。
        /// </summary>
        private void PageFrameClose()
        {
            Response.Write(PageClose.Render());
        }

        //
        // 原来在 Visual Studio .NET 生成的代码中的 Web Form Designer generated code
        //

        override protected void OnInit(System.EventArgs e)
        {
            InitializeComponent();
            
            base.OnInit(e);
        }

        private void InitializeComponent()
        { 
            this.Load += new System.EventHandler(this.Page_Load);

            NeedLogin = true;
            NeedAdmin = false;
            NeedAdminEditor = true;
        }
    }
}
