/*
 * Serves an admin page for uploading a site theme package, and only a logged-in administrator may
 * use it. Page_Load writes the page header, then either handles an upload post (PageUploadSubmit
 * mode) or renders the upload form, and ends by writing the footer. The form posts back to this
 * page in upload mode. A successful upload redirects to list mode, and any failure becomes an
 * error lightbox. Both paths read mXmlThemeFile, the physical path of the theme XML, which
 * Page_Load resolves before branching.
 */
using System;
using System.Text;
using System.Threading;
using PortalComponent;
using PortalComponent.BL.Admin.Theme;
using PortalComponent.UI;
using PortalComponent.UI.Admin.Theme;
using PortalComponent.UI.Page;

namespace Portal.Admin.Theme
{
    public class UploadTheme : Template
    {
        /// <summary>
        /// Physical path of Writable/Theme/Theme.xml under BaseUrl. Page_Load sets it before either
        /// branch runs, because both the upload handler and the form read it.
        /// </summary>
        private string mXmlThemeFile = "";
        /// <summary>
        /// True when the query string asks to open the form at the active theme's page instead of
        /// the requested CurrentPage. It defaults to false when absent.
        /// </summary>
        private bool mGoToActiveTheme = false;

        #region 页面框架生成函数(PageFrameInitialization, Page_Load, PageFrameOpen, PageFrameClose)
        private void Page_Load(object sender, System.EventArgs e)
        {
            RemoveCache();
            // Scripts must be registered before PageFrameOpen renders PageOpen. Lightbox settings
            // made in either branch must be in place before PageFrameClose renders PageClose, so
            // this order has to hold.
            PageFrameInitialization();
            PageFrameOpen();
            // For example, a BaseUrl of "/Portal/" maps "/Portal/Writable/Theme/Theme.xml" to its
            // path on disk.
            mXmlThemeFile = Server.MapPath(string.Format("{0}Writable/Theme/Theme.xml", BaseUrl));
            mGoToActiveTheme = CommonHelper.ReplaceNullBool(GetQueryString("GoToActiveTheme", "false"), false);
            switch (Current.PageMode)
            {
                case PageModeEnum.PageUploadSubmit:
                    //业务逻辑处理
                    BusinessLogicUpload();
                    break;
                default:
                    //用户界面显示处理
                    UserInterFace();
                    break;
            }
            PageFrameClose();
        }
        #endregion

        #region 页面逻辑(BusinessLogic, UserInterFace)
        private void BusinessLogicUpload()
        {
            try
            {
                ThemeUpload cThemeUpload = new ThemeUpload(this.UserName, this.BaseUrl, this.mXmlThemeFile);
                cThemeUpload.Execute();
                // Builds the list-mode URL carrying the current page number and the upload's
                // RedirectBack value. RedirectBack is URL-encoded so it stays one query value.
                // With CurrentPage 3 the URL reads
                // "...&CurrentPage=3&RedirectBack=...#UiBookmark".
                string Url = string.Format("{0}&CurrentPage={1}&RedirectBack={2}#UiBookmark", CommonHelper.AttachPageMode2Url(ThisContextPage, PageModeEnum.PageList), this.CurrentBase.CurrentPage, Server.UrlEncode(cThemeUpload.RedirectBack));
                Url = CommonHelper.AttachPrintFriendly2Url(Url, this.CurrentBase.PrintFriendly);
                // Passing true ends the response by throwing ThreadAbortException. The empty catch
                // below keeps that abort from being reported as an error, and the runtime rethrows
                // it, so PageFrameClose does not run after a successful upload.
                Response.Redirect(Url, true);
            }
            catch (ThreadAbortException) { }
            catch (Exception ex)
            {
                // Any other exception, including one from Execute, becomes an error lightbox that
                // PageFrameClose renders with the footer.
                ErrorReport cErrorReport = new ErrorReport(this.BaseUrl, this.ClientImagesLogicalPath, CommonHelper.GetResourceString("UploadTheme_ASPX_BusinessLogicUpload_ErrorTitle", "上载站点主题包"), ex.Message);
                this.PageClose.LightboxMessage = cErrorReport.Render();
                this.PageClose.LightboxOn = true;
                this.PageClose.LightboxType = LightboxTypeEnum.ErrorMessage;
            }
        }
        private void UserInterFace()
        {
            try
            {
                StringBuilder cStringBuilder = new StringBuilder("");
                ThemeUploadUI cThemeUploadUI = new ThemeUploadUI(this.UserName, this.BaseUrl, this.ThisContextPage, this.ClientImagesLogicalPath, this.mXmlThemeFile);
                cThemeUploadUI.CurrentPage = this.CurrentBase.CurrentPage;
                cThemeUploadUI.PrintFriendly = this.CurrentBase.PrintFriendly;
                // When GoToActiveTheme was set, this replaces the requested page with the active
                // theme's serial. The action URL built below then carries that page number too.
                if (mGoToActiveTheme)
                    cThemeUploadUI.CurrentPage = CommonHelper.ActiveThemeSerial(mXmlThemeFile);
                cThemeUploadUI.RedirectBack = GetQueryString("RedirectBack");
                SubmitButton cSubmitButton = new SubmitButton(this.BaseUrl, new string[,]{{"submitUpload", CommonHelper.GetResourceString(
                    "UploadTheme_ASPX_UserInterFace_ButtonUploadCaption", "上载")}}, "width='100%' border='0' cellspacing='0' cellpadding='0'");
                // The action switches to PageUploadSubmit mode so the post lands in
                // BusinessLogicUpload, and it keeps the page number chosen above.
                string Url = string.Format("{0}&CurrentPage={1}#UiBookmark", CommonHelper.AttachPageMode2Url(this.ThisContextPage, PageModeEnum.PageUploadSubmit), cThemeUploadUI.CurrentPage);
                Url = CommonHelper.AttachPrintFriendly2Url(Url, this.CurrentBase.PrintFriendly);
                string OnSubmit = "javascript:return LightboxOn(false);";
                // The waiting message and type are staged on PageClose, but LightboxOn is left
                // unset here. The form's onsubmit handler calls the script's LightboxOn when the
                // upload is sent.
                this.PageClose.LightboxMessage = CommonHelper.GetResourceString("UploadTheme_ASPX_WaitMessage", "上载主题包可能需要很长时间的运行，请耐心等待...");
                this.PageClose.LightboxType = LightboxTypeEnum.Waiting;
                // multipart/form-data is the encoding browsers need to post file inputs. The
                // action URL is HTML-escaped because it sits inside a single-quoted attribute.
                cStringBuilder.AppendFormat("<form enctype='multipart/form-data' name='formUploadTheme' id='formUploadTheme' method='post' action='{0}' onsubmit='{1}'>\n", CommonHelper.HtmlEscape(Url), OnSubmit);
                cStringBuilder.Append(cThemeUploadUI.Render());
                cStringBuilder.Append(cSubmitButton.Render());
                cStringBuilder.Append("</form>\n\n");
                Response.Write(cStringBuilder.ToString());
            }
            catch (Exception ex)
            {
                ErrorReport cErrorReport = new ErrorReport(this.BaseUrl, this.ClientImagesLogicalPath, CommonHelper.GetResourceString("UploadTheme_ASPX_UserInterFace_ErrorTitle", "站点主题上载"), ex.Message);
                this.PageClose.LightboxMessage = cErrorReport.Render();
                this.PageClose.LightboxOn = true;
                this.PageClose.LightboxType = LightboxTypeEnum.ErrorMessage;
            }
        }
        #endregion

        #region 页面框架(PageFrameInitialization, PageFrameOpen, PageFrameClose)
        private void PageFrameInitialization()
        {
            this.PageOpen.JavaScripts.Add(new JavaScript(this.BaseUrl, "InputValidate.js"));
            this.PageOpen.JavaScripts.Add(new JavaScript(this.BaseUrl, "ToggleLessMore.js"));
            this.PageOpen.JavaScripts.Add(new JavaScript(this.BaseUrl, "Lightbox.js"));
        }
        private void PageFrameOpen()
        {
            Response.Write(PageOpen.Render());
        }
        private void PageFrameClose()
        {
            Response.Write(PageClose.Render());
        }
        #endregion

        #region Web 窗体设计器生成的代码
        override protected void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// Hooks Page_Load to Load and marks the page as needing login and admin rights but not the
        /// admin-editor role. OnInit calls this before base.OnInit, so these are set first.
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
            NeedLogin = true;
            NeedAdmin = true;
            NeedAdminEditor = false;
        }
        #endregion
    }
}
