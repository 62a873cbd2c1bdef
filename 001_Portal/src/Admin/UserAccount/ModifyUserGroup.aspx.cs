/*
 * Edits one user group, identified by a numeric ID, and then returns to the page the administrator
 * came from. The UserInterface mode reads the ID, binds the group into UserGroupUI and renders the
 * form. The form's action carries the return address and the same ID into BusinessLogicModify
 * mode. That mode reads the ID again from the query string, saves the posted data through
 * UserGroupSave and redirects to the return address. A failure in either mode becomes an error
 * lightbox written by PageFrameClose.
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
	public class ModifyUserGroup : Template
	{
		private string mStringRedirectBack = "";
		/// <summary>
		/// Both modes read this from the ID query value; it is never carried between requests in
		/// any other way.
		/// </summary>
		private int mID = 0;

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
		private void BusinessLogicModify()
		{
			try
			{
				// The ID must arrive in the action URL built by UserInterFace, because the posted
				// form itself does not supply it here.
				mID = CommonHelper.ReplaceNullInt(GetQueryString("ID"));
				UserGroupSave mUserGroupSave = new UserGroupSave(UserName, ThisContextPage, mID);
				mUserGroupSave.Execute();

				mStringRedirectBack = GetQueryString("RedirectBack");
				mStringRedirectBack = CommonHelper.AttachPrintFriendly2Url(mStringRedirectBack, this.CurrentBase.PrintFriendly);
				// Passing true ends the response with ThreadAbortException, so nothing after this
				// line, including the closing frame, runs on success.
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
					CommonHelper.GetResourceString("ModifyUserGroup_ASPX_BusinessLogicModify_ErrorTitle", "修改用户组"),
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
				mID = CommonHelper.ReplaceNullInt(GetQueryString("ID"));
				// A non-empty RedirectBack value is URL-encoded; otherwise the current full URL
				// becomes the return target.
				if (CommonHelper.RedirectBack().Trim().Length > 0)
					mStringRedirectBack = Server.UrlEncode(CommonHelper.RedirectBack());
				else
					mStringRedirectBack = WholeUrl;

				UserGroupUI mUserGroupUI = new UserGroupUI(UserName, BaseUrl, ClientImagesLogicalPath, mID);
				// Loads the group's stored values before Render uses them.
				mUserGroupUI.DataBind();

				SubmitButton mButtonSubmit = new SubmitButton(BaseUrl,
					new string[,] {
						{ "submitModify", CommonHelper.GetResourceString("ModifyUserGroup_ASPX_UserInterFace_ButtonModifyCaption", "修改") }
					},
					"width='100%' border='0' cellspacing='0' cellpadding='0'");

				// For example, with ID 5 the action becomes the modify-mode URL followed by the
				// return address, then ID=5 and #UiBookmark, so the save knows which group to
				// update.
				string mActionUrl = string.Format("{0}&RedirectBack={1}&ID={2}#UiBookmark", CommonHelper.AttachPageMode2Url(ThisContextPage, PageModeEnum.BusinessLogicModify), mStringRedirectBack, mID);
				mActionUrl = CommonHelper.AttachPrintFriendly2Url(mActionUrl, this.CurrentBase.PrintFriendly);

				// The post goes ahead only if UserGroupInputValidate, from the script registered
				// below, returns true.
				string mOnSubmit = "javascript:return UserGroupInputValidate();";

				mStringBuilder.AppendFormat("<form name='formModifyUserGroup' id='formModifyUserGroup' method='post' action='{0}' onsubmit='{1}'>\n", 
					CommonHelper.HtmlEscape(mActionUrl),
					mOnSubmit);
				mStringBuilder.Append(mUserGroupUI.Render(PageModeEnum.BusinessLogicModify));
				mStringBuilder.Append(mButtonSubmit.Render());
				mStringBuilder.Append("</form>\n\n");

				Response.Write(mStringBuilder.ToString());
			}
			catch (Exception ex)
			{
				ErrorReport mErrorReport = new ErrorReport(BaseUrl,
					ClientImagesLogicalPath,
					CommonHelper.GetResourceString("ModifyUserGroup_ASPX_UserInterFace_ErrorTitle", "用户组界面"),
					ex.Message);
				PageClose.LightboxMessage = mErrorReport.Render();
				PageClose.LightboxOn = true;
				PageClose.LightboxType = LightboxTypeEnum.Error;
			}
		}
		#endregion

		#region ***Page Frame***
		/// <summary>
		/// Registers the group validation script that the form's onsubmit handler calls; it must be
		/// added before PageFrameOpen renders the list.
		/// </summary>
		private void PageFrameInitialization()
		{
			PageOpen.JavaScripts.Add(new JavaScript(BaseUrl, "InputValidate.js"));
			PageOpen.JavaScripts.Add(new JavaScript(BaseUrl, "Admin/UserAccount/UserGroupInputValidate.js"));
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
