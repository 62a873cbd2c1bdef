/*
 * Edits one user account and returns to the page the administrator came from. The UserInterface
 * mode loads the account named by the Name query value, renders it in Modify form, and carries the
 * return address in the form's action URL. The form posts as multipart data with a client-side
 * validation hook. BusinessLogicModify mode saves the posted data through UserAccountSave and then
 * redirects to that return address. Because the redirect ends the request, the closing frame is
 * written only when the save fails and an error lightbox has to be shown.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using PortalComponent;
using PortalComponent.BL.Admin.UserAccount;
using PortalComponent.UI.Page;
using PortalComponent.UI.Admin.UserAccount;
using PortalComponent.UI;

namespace Portal.Admin.UserAccount
{
	public class ModifyUserAccount : Template
	{
		private string mStringRedirectBack = "";
		private string mName = "";

		#region ***Page_Load***
		private void Page_Load(object sender, System.EventArgs e)
		{
			RemoveCache();
			
			PageFrameInitialization();
			PageFrameOpen();

			switch (this.Current.PageMode)
			{
				case PageModeEnum.BusinessLogicModify:
					BusinessLogicModify();
					break;
				case PageModeEnum.UserInterface:
				default:
					UserInterFace();
					break;
			}
			
			PageFrameClose();
		}
		/// <summary>
		/// Saves first and redirects only after Execute returns; any exception from the save skips
		/// the redirect and becomes an error lightbox.
		/// </summary>
		private void BusinessLogicModify()
		{
			try
			{
				UserAccountSave mUserAccountSave = new UserAccountSave(UserAccountPortraitLogicalPath, UserName, ThisContextPage, 1);
				mUserAccountSave.Execute();

				// Read back from the query string, where UserInterFace placed it URL-encoded so
				// that it survives as a single parameter.
				mStringRedirectBack = GetQueryString("RedirectBack");
				mStringRedirectBack = CommonHelper.AttachPrintFriendly2Url(mStringRedirectBack, this.CurrentBase.PrintFriendly);
				// Passing true ends the response by throwing ThreadAbortException, so the closing
				// frame is never written after a successful save.
				Response.Redirect(mStringRedirectBack, true);
			}
			catch (System.Threading.ThreadAbortException te)
			{
				te.GetType();
			}
			catch (Exception ex)
			{
				ErrorReport mErrorReport = new ErrorReport(BaseUrl,
					ClientImagesLogicalPath,
					CommonHelper.GetResourceString("ModifyUserAccount_ASPX_BusinessLogicModify_ErrorTitle", "修改用户账号"),
					ex.Message);
				PageClose.LightboxMessage = mErrorReport.Render();
				PageClose.LightboxOn = true;
				PageClose.LightboxType = LightboxTypeEnum.Error;
			}
		}
		private void UserInterFace()
		{
			try
			{
				StringBuilder mStringBuilder = new StringBuilder("");
				mName = GetQueryString("Name");
				// A non-empty RedirectBack value is URL-encoded before use; otherwise the current
				// page's full URL becomes the return target.
				if (CommonHelper.RedirectBack().Trim().Length > 0)
					mStringRedirectBack = Server.UrlEncode(CommonHelper.RedirectBack());
				else
					mStringRedirectBack = WholeUrl;

				UserAccountUI mUserAccountUI = new UserAccountUI(UserName, BaseUrl, ThisContextPage, ClientImagesLogicalPath, mName);
				mUserAccountUI.UserAccountPortraitLogicalPath = UserAccountPortraitLogicalPath;
				// The account data is bound before Render so the form shows the stored values.
				mUserAccountUI.DataBind();

				SubmitButton mButtonSubmit = new SubmitButton(BaseUrl,
					new string[,] {
						{ "submitModify", CommonHelper.GetResourceString("ModifyUserAccount_ASPX_UserInterFace_ButtonModifyCaption", "修改") }
					},
					"width='100%' border='0' cellspacing='0' cellpadding='0'");

				// The return address and the #UiBookmark fragment are added after the page-mode
				// parameter, and the result is then passed through AttachPrintFriendly2Url.
				string mActionUrl = string.Format("{0}&RedirectBack={1}#UiBookmark", CommonHelper.AttachPageMode2Url(ThisContextPage, PageModeEnum.BusinessLogicModify), mStringRedirectBack);
				mActionUrl = CommonHelper.AttachPrintFriendly2Url(mActionUrl, this.CurrentBase.PrintFriendly);

				// UserAccountInputValidate comes from the script registered in
				// PageFrameInitialization; the post goes ahead only if it returns true.
				string mOnSubmit = "javascript:return UserAccountInputValidate();";

				// Multipart encoding lets the form carry file fields along with the text inputs.
				mStringBuilder.AppendFormat("<form enctype='multipart/form-data' name='formModifyUserAccount' id='formModifyUserAccount' method='post' action='{0}' onsubmit='{1}'>\n", 
					CommonHelper.HtmlEscape(mActionUrl),
					mOnSubmit);
				mStringBuilder.Append(mUserAccountUI.Render(PageModeEnum.Modify));
				mStringBuilder.Append(mButtonSubmit.Render());
				mStringBuilder.Append("</form>\n\n");

				Response.Write(mStringBuilder.ToString());
			}
			catch (Exception ex)
			{
				ErrorReport mErrorReport = new ErrorReport(BaseUrl,
					ClientImagesLogicalPath,
					CommonHelper.GetResourceString("ModifyUserAccount_ASPX_UserInterFace_ErrorTitle", "用户账号界面"),
					ex.Message);
				PageClose.LightboxMessage = mErrorReport.Render();
				PageClose.LightboxOn = true;
				PageClose.LightboxType = LightboxTypeEnum.Error;
			}
		}
		#endregion

		#region ***Page Frame***
		/// <summary>
		/// The validation script must be in this list before PageFrameOpen renders it, or the
		/// onsubmit call has nothing to run.
		/// </summary>
		private void PageFrameInitialization()
		{
			PageOpen.JavaScripts.Add(new JavaScript(BaseUrl, "InputValidate.js"));
			PageOpen.JavaScripts.Add(new JavaScript(BaseUrl, "Admin/UserAccount/UserAccountInputValidate.js"));
			PageOpen.JavaScripts.Add(new JavaScript(BaseUrl, "CheckBoxAutoCheck.js"));
			PageOpen.JavaScripts.Add(new JavaScript(BaseUrl, "ToggleLessMore.js"));
			PageOpen.JavaScripts.Add(new JavaScript(BaseUrl, "Lightbox.js"));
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

		#region ***Web Form Designer generated code***
		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}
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
