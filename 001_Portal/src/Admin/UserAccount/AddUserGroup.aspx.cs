/*
 * Serves an admin page for creating a user group, and only logged-in administrators may use it.
 * Page_Load writes the header, then either saves a posted group (PageSaveSubmit mode) or renders
 * the group form, and closes with the footer. After a successful save the browser is redirected to
 * list mode with UserGroupSaveSuccess=Yes. That redirected request takes the default branch, reads
 * the flag and passes it to the form UI. Any exception in either path becomes an error lightbox
 * rendered by the footer.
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
    public class AddUserGroup : Template
    {
        #region 页面框架生成函数(PageFrameInitialization, Page_Load, PageFrameOpen, PageFrameClose)
        private void Page_Load(object sender, System.EventArgs e)
        {
            RemoveCache();
            // The group validation script has to be registered before PageFrameOpen writes
            // PageOpen, or the form's onsubmit would call a function the page never loaded.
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
                UserGroupSave cUserGroupSave = new UserGroupSave(this.UserName);
                // If Execute throws, the code jumps to the general catch and no success redirect
                // happens.
                cUserGroupSave.Execute();
                // Because the redirect starts a new request, the success state travels in the
                // query string, as in "...&UserGroupSaveSuccess=Yes#UiBookmark".
                string Url = string.Format("{0}&UserGroupSaveSuccess=Yes#UiBookmark", CommonHelper.AttachPageMode2Url(ThisContextPage, PageModeEnum.PageList));
                Url = CommonHelper.AttachPrintFriendly2Url(Url, this.CurrentBase.PrintFriendly);
                // Passing true ends the response with ThreadAbortException. The empty catch stops
                // it from being treated as an error, and the runtime rethrows it, so
                // PageFrameClose is skipped.
                Response.Redirect(Url, true);
            }
            catch (ThreadAbortException) { }
            catch (Exception ex)
            {
                ErrorReport cErrorReport = new ErrorReport(this.BaseUrl, this.ClientImagesLogicalPath, CommonHelper.GetResourceString("AddUserGroup_ASPX_BusinessLogicSave_ErrorTitle", "保存用户组"), ex.Message);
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
                bool UserGroupSaveSuccess = false;
                // The comparison trims and lower-cases the value, so " YES " matches. A missing or
                // different value leaves the flag false.
                if (GetQueryString("UserGroupSaveSuccess").Trim().ToLower() == "yes")
                    UserGroupSaveSuccess = true;
                UserGroupUI cUserGroupUI = new UserGroupUI(UserName, BaseUrl, ClientImagesLogicalPath);
                cUserGroupUI.UserGroupSaveSuccess = UserGroupSaveSuccess;
                SubmitButton cSubmitButton = new SubmitButton(BaseUrl,
                    new string[,] {{"submitSave", CommonHelper.GetResourceString(
                    "AddUserGroup_ASPX_UserInterFace_ButtonSaveCaption", "保存")}}, "width='100%' border='0' cellspacing='0' cellpadding='0'");
                // PageSaveSubmit in the action sends the post to BusinessLogicSave.
                string Url = string.Format("{0}#UiBookmark", CommonHelper.AttachPageMode2Url(ThisContextPage, PageModeEnum.PageSaveSubmit));
                Url = CommonHelper.AttachPrintFriendly2Url(Url, this.CurrentBase.PrintFriendly);
                // Returning false from UserGroupInputValidate cancels the submission in the
                // browser.
                string OnSubmit = "javascript:return UserGroupInputValidate();";
                // Unlike AddUserAccount, this form uses the default encoding and so carries no
                // file inputs. The action is HTML-escaped because it sits in a quoted attribute.
                cStringBuilder.AppendFormat("<form name='formAddUserGroup' id='formAddUserGroup' method='post' action='{0}' onsubmit='{1}'>\n", CommonHelper.HtmlEscape(Url), OnSubmit);
                cStringBuilder.Append(cUserGroupUI.Render());
                cStringBuilder.Append(cSubmitButton.Render());
                cStringBuilder.Append("</form>\n\n");
                Response.Write(cStringBuilder.ToString());
            }
            catch (Exception ex)
            {
                ErrorReport cErrorReport = new ErrorReport(this.BaseUrl, this.ClientImagesLogicalPath, CommonHelper.GetResourceString("AddUserGroup_ASPX_UserInterFace_ErrorTitle", "用户组"), ex.Message);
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
            // Supplies UserGroupInputValidate for the form's onsubmit.
            this.PageOpen.JavaScripts.Add(new JavaScript(this.BaseUrl, "Admin/UserAccount/UserGroupInputValidate.js"));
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
        /// Hooks Page_Load to Load and requires login and admin rights, but not the admin-editor
        /// role. These are set before base.OnInit runs.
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
