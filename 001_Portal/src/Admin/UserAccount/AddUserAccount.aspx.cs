/*
 * Serves an admin page for creating a user account, and only a logged-in administrator may use it.
 * Page_Load writes the header, then either saves a posted account (PageSaveSubmit mode) or renders
 * the account form, and writes the footer last. A successful save redirects to list mode with
 * UserAccountSaveSuccess=Yes. That request falls into the default branch, which reads the flag and
 * passes it to the form UI. The portrait path is given to both the save object and the UI.
 */
using System;
using System.Text;
using System.Threading;
using PortalComponent;
using PortalComponent.BL.Admin.UserAccount;
using PortalComponent.UI;
using PortalComponent.UI.Admin.UserAccount;
using PortalComponent.UI.Page;

namespace Portal.Admin.UserAccount
{
    public class AddUserAccount : Template
    {
        #region 页面框架生成函数(PageFrameInitialization, Page_Load, PageFrameOpen, PageFrameClose)
        private void Page_Load(object sender, System.EventArgs e)
        {
            RemoveCache();
            // Scripts, including the account validation script the form's onsubmit calls, must be
            // registered before PageFrameOpen renders them.
            PageFrameInitialization();
            PageFrameOpen();
            switch (Current.PageMode)
            {
                case PageModeEnum.PageSaveSubmit:
                    //业务逻辑处理
                    BusinessLogicSave();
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
        private void BusinessLogicSave()
        {
            try
            {
                UserAccountSave cUserAccountSave = new UserAccountSave(this.UserAccountPortraitLogicalPath, this.UserName);
                // An exception from Execute skips the redirect, so the success flag is never set
                // and the error lightbox is shown instead.
                cUserAccountSave.Execute();
                // The success marker rides on the redirect URL, for example
                // "...&UserAccountSaveSuccess=Yes#UiBookmark", because the next request is a fresh
                // page load.
                string Url = string.Format("{0}&UserAccountSaveSuccess=Yes#UiBookmark", CommonHelper.AttachPageMode2Url(ThisContextPage, PageModeEnum.PageList));
                Url = CommonHelper.AttachPrintFriendly2Url(Url, this.CurrentBase.PrintFriendly);
                // Ending the response throws ThreadAbortException. The empty catch keeps that from
                // being reported as a save failure, and it is rethrown afterward, so no footer is
                // written.
                Response.Redirect(Url, true);
            }
            catch (ThreadAbortException) { }
            catch (Exception ex)
            {
                ErrorReport cErrorReport = new ErrorReport(this.BaseUrl, this.ClientImagesLogicalPath, CommonHelper.GetResourceString("AddUserAccount_ASPX_BusinessLogicSave_ErrorTitle", "保存用户账号"), ex.Message);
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
                bool UserAccountSaveSuccess = false;
                // The check ignores case and surrounding spaces, so "Yes", "YES" and " yes " all
                // count. Any other value, or no value, leaves the flag false.
                if (GetQueryString("UserAccountSaveSuccess").Trim().ToLower() == "yes")
                    UserAccountSaveSuccess = true;
                UserAccountUI cUserAccountUI = new UserAccountUI(UserName, BaseUrl, ClientImagesLogicalPath);
                cUserAccountUI.UserAccountPortraitLogicalPath = this.UserAccountPortraitLogicalPath;
                cUserAccountUI.UserAccountSaveSuccess = UserAccountSaveSuccess;
                SubmitButton cSubmitButton = new SubmitButton(BaseUrl, 
                    new string[,] {{"submitSave", CommonHelper.GetResourceString(
                    "AddUserAccount_ASPX_UserInterFace_ButtonSaveCaption", "保存")}}, "width='100%' border='0' cellspacing='0' cellpadding='0'");
                // The action uses PageSaveSubmit mode so the post reaches BusinessLogicSave.
                string Url = string.Format("{0}#UiBookmark", CommonHelper.AttachPageMode2Url(ThisContextPage, PageModeEnum.PageSaveSubmit));
                Url = CommonHelper.AttachPrintFriendly2Url(Url, this.CurrentBase.PrintFriendly);
                // The form is submitted only when the validation function from the registered
                // script returns true, since returning false from onsubmit cancels the post.
                string OnSubmit = "javascript:return UserAccountInputValidate();";
                // multipart/form-data is the encoding browsers require to post file inputs. The
                // URL is HTML-escaped for the single-quoted attribute.
                cStringBuilder.AppendFormat("<form enctype='multipart/form-data' name='formAddUserAccount' id='formAddUserAccount' method='post' action='{0}' onsubmit='{1}'>\n", CommonHelper.HtmlEscape(Url), OnSubmit);
                cStringBuilder.Append(cUserAccountUI.Render());
                cStringBuilder.Append(cSubmitButton.Render());
                cStringBuilder.Append("</form>\n\n");
                Response.Write(cStringBuilder.ToString());
            }
            catch (Exception ex)
            {
                ErrorReport cErrorReport = new ErrorReport(this.BaseUrl, this.ClientImagesLogicalPath, CommonHelper.GetResourceString("AddUserAccount_ASPX_UserInterFace_ErrorTitle", "用户账号界面"), ex.Message);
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
            // Provides UserAccountInputValidate, which the form's onsubmit calls.
            this.PageOpen.JavaScripts.Add(new JavaScript(this.BaseUrl, "Admin/UserAccount/UserAccountInputValidate.js"));
            this.PageOpen.JavaScripts.Add(new JavaScript(this.BaseUrl, "CheckBoxAutoCheck.js"));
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
        /// Wires Page_Load to Load and requires login and admin rights but not the admin-editor
        /// role. OnInit calls this before base.OnInit.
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
