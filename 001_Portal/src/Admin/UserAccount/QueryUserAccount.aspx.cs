/*
 * Serves the user-account search form, the result list and deletion from that list, with several
 * page modes routed to a few handlers. Delete modes run a UserAccountDelete through the base class
 * DeleteFromQuery. Top and confirm modes call DeleteFromQueryConfirm. Query, logout, reset, paging
 * and order-by modes rebuild the list with a UserAccountQuery through Query. Any other mode shows
 * the search form, which posts in BusinessLogicQuery mode to produce the list.
 */
using System;
using System.Data;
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
	public class QueryUserAccount : Template
	{
		#region ***Page_Load***
		private void Page_Load(object sender, System.EventArgs e)
		{
			RemoveCache();
 
			PageFrameInitialization();
			PageFrameOpen();

			// Several modes share one handler, so a new mode must be added to the right group or
			// it falls through to the search form.
			switch (this.Current.PageMode)
			{
				case PageModeEnum.Delete:
				case PageModeEnum.BusinessLogicDelete:
					BusinessLogicDelete();
					break;
				case PageModeEnum.Top:
				case PageModeEnum.BusinessLogicConfirm:
					BusinessLogicConfirm();
					break;
				case PageModeEnum.BusinessLogicQuery:
				case PageModeEnum.BusinessLogicLogout:
				case PageModeEnum.BusinessLogicReset:
				case PageModeEnum.Paging:
				case PageModeEnum.OrderBy:
					BusinessLogicQuery();
					break;
				case PageModeEnum.UserInterface:
				default:
					UserInterFace();
					break;
			}

			PageFrameClose();
		}

		/// <summary>
		/// UserAccountDelete is built for the current user and page, and the deletion itself runs
		/// through the base class DeleteFromQuery.
		/// </summary>
		private void BusinessLogicDelete()
		{
			UserAccountDelete mDelete = new UserAccountDelete(UserName, ThisContextPage);
			DeleteFromQuery(mDelete);
		}
		private void BusinessLogicConfirm()
		{
			DeleteFromQueryConfirm();
		}
		/// <summary>
		/// Sorting and paging come from this.Current, so the same method serves a fresh search, a
		/// page change and a re-sort.
		/// </summary>
		private void BusinessLogicQuery()
		{
			UserAccountQuery mQuery = new UserAccountQuery(UserName,
				BaseUrl,
				ThisContextPage,
				ClientImagesLogicalPath,
				this.Current.CurrentPage,
				this.Current.OrderBy,
				this.Current.OrderByOrder,
				this.Current.PageMode,
				"",
				true,
				this.CurrentBase.PrintFriendly);
			Query(mQuery);
		}
		private void UserInterFace()
		{
			try
			{
				StringBuilder mStringBuilder = new StringBuilder("");

				UserAccountUI mUserAccountUI = new UserAccountUI(UserName, BaseUrl, ClientImagesLogicalPath);

				// The search form posts in BusinessLogicQuery mode, which the switch above routes
				// to BusinessLogicQuery.
				string mActionUrl = string.Format("{0}#UiBookmark", CommonHelper.AttachPageMode2Url(ThisContextPage, PageModeEnum.BusinessLogicQuery));
				mActionUrl = CommonHelper.AttachPrintFriendly2Url(mActionUrl, this.CurrentBase.PrintFriendly);
				// Search fields are added to the builder first and the submit button after them,
				// so the button sits below the criteria.
				mStringBuilder.Append(mUserAccountUI.Render(PageModeEnum.Query));

				SubmitButton mButtonSubmit = new SubmitButton(BaseUrl,
					new string[,] {
						{ "submitQueryUserAccount", CommonHelper.GetResourceString("QueryUserAccount_ASPX_UserInterFace_ButtonQueryCaption", "查询") }
					},
					"width='100%' border='0' cellspacing='0' cellpadding='0'");

				mStringBuilder.Append(mButtonSubmit.Render());

				// The form's opening tag is written to Response before the builder contents and
				// the closing tag after them, so nothing is written if building the form fails.
				Response.Write(string.Format("<form name='formQueryUserAccount' id='formQueryUserAccount' method='post' action='{0}'>\n", 
					CommonHelper.HtmlEscape(mActionUrl)));
				Response.Write(mStringBuilder.ToString());
				Response.Write("</form>\n\n");
			}
			catch (System.Threading.ThreadAbortException te)
			{
				te.GetType();
			}
			catch (Exception ex)
			{
				// Unlike the other handlers, the message includes the stack trace, and an action
				// caption is passed to the report as well.
				ErrorReport mErrorReport = new ErrorReport(BaseUrl,
					ClientImagesLogicalPath,
					CommonHelper.GetResourceString("QueryUserAccount_ASPX_UserInterFace_ErrorTitle", "用户账号查询"),
					ex.Message + ex.StackTrace,
					CommonHelper.GetResourceString("QueryUserAccount_ASPX_UserInterFace_ErrorAction", "返回"));
				PageClose.LightboxMessage = mErrorReport.Render();
				PageClose.LightboxOn = true;
				PageClose.LightboxType = LightboxTypeEnum.Error;
			}
		}
		#endregion

		#region ***Page Frame***
		private void PageFrameInitialization()
		{
			PageOpen.JavaScripts.Add(new JavaScript(BaseUrl, "InputValidate.js"));
			PageOpen.JavaScripts.Add(new JavaScript(BaseUrl, "CheckBoxAutoCheck.js"));
			PageOpen.JavaScripts.Add(new JavaScript(BaseUrl, "ToggleLessMore.js"));
			PageOpen.JavaScripts.Add(new JavaScript(BaseUrl, "BufDeleteItems.js"));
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
		/// <summary>
		/// Registers Page_Load and sets the login and admin flags before the base class OnInit
		/// runs.
		/// </summary>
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
