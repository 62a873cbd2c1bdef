/*
 * Handles querying and deleting user groups. Page_Load dispatches on PageMode. Delete builds a
 * UserGroupDelete for the inherited DeleteFromQuery, and Top and DeleteConfirm go to
 * DeleteFromQueryConfirm. The query, pickup, paging and ordering modes build a UserGroupQuery for
 * the inherited Query. Any other mode, including Read when PageMode is absent, shows the search
 * form, which posts back in Query mode so that a submitted search returns through
 * BusinessLogicQuery.
 */
using System;
using PortalComponent;
using Portal;
using PortalComponent.UI;
using PortalComponent.BL.Admin.UserAccount;
using PortalComponent.UI.Admin.UserAccount;

namespace Portal.Admin.UserAccount
{
	public class QueryUserGroup : Template
	{
		private void Page_Load(object sender, System.EventArgs e)
		{
			RemoveCache();

			PageFrameInitialization();

			PageFrameOpen();

			switch(this.Current.PageMode)
			{
				case PageModeEnum.Delete:

					BusinessLogicDelete();
					break;

				case PageModeEnum.Top:
				case PageModeEnum.DeleteConfirm:

					BusinessLogicConfirm();
					break;

				case PageModeEnum.Query:
				case PageModeEnum.QueryPickup:
				case PageModeEnum.QueryPickupNoToggle:
				case PageModeEnum.Paging:
				case PageModeEnum.OrderBy:

					BusinessLogicQuery();
					break;

				default:

					UserInterFace();

					break;
			}

			PageFrameClose();
		}

		private void BusinessLogicDelete()
		{
			UserGroupDelete lUserGroupDelete = new UserGroupDelete(UserName, this.ThisContextPage);
			DeleteFromQuery(lUserGroupDelete);
		}

		private void BusinessLogicConfirm()
		{
			DeleteFromQueryConfirm();
		}

		private void BusinessLogicQuery()
		{
			// Unlike the task-list pages, this passes the request's own PageMode through, so
			// paging and ordering keep whichever query mode the request arrived in.
			UserGroupQuery lUserGroupQuery = new UserGroupQuery(UserName, BaseUrl, ThisContextPage, ClientImagesLogicalPath, Current.CurrentPage, Current.OrderBy, Current.OrderByOrder, Current.PageMode, "", true, CurrentBase.PrintFriendly);
			Query(lUserGroupQuery);
		}

		private void UserInterFace()
		{
			try
			{
				System.Text.StringBuilder lStringBuilderUserInterFace = new System.Text.StringBuilder("");
				UserGroupUI lUserGroupUI = new UserGroupUI(UserName, BaseUrl, ClientImagesLogicalPath);

				// Example: for the context page P, the action becomes P with PageMode=Query
				// attached and "#UiBookmark" appended, then the PrintFriendly flag is added, so
				// the posted search targets the UiBookmark anchor.
				string lUiBookmark = string.Format("{0}#UiBookmark", CommonHelper.AttachPageMode2Url(this.ThisContextPage, PageModeEnum.Query));
				lUiBookmark = CommonHelper.AttachPrintFriendly2Url(lUiBookmark, this.CurrentBase.PrintFriendly);

				lStringBuilderUserInterFace.Append(lUserGroupUI.Render(PageModeEnum.Query));

				// The one-by-two array describes a single button: its name and its caption.
				SubmitButton lSubmitButton = new SubmitButton(BaseUrl, new string[1, 2] {{"submitQueryUserGroup", CommonHelper.GetResourceString("QueryUserGroup_ASPX_UserInterFace_ButtonQueryCaption", "查询")}}, "width='100%' border='0' cellspacing='0' cellpadding='0'");
				lStringBuilderUserInterFace.Append(lSubmitButton.Render());

				// The action URL is HTML-escaped because it is placed inside a single-quoted
				// attribute.
				Response.Write("<form name='formQueryUserGroup' id='formQueryUserGroup' method='post' action='" + CommonHelper.HtmlEscape(lUiBookmark) + "'>\n");
				Response.Write(lStringBuilderUserInterFace.ToString());
				Response.Write("</form>\n\n");
			}
			catch (System.Threading.ThreadAbortException)
			{
			}
			catch (Exception lException)
			{
				// ThreadAbortException is caught separately above, so an ended or redirected
				// response is not reported here. This error text appends the stack trace to the
				// message.
				ErrorReport lErrorReport = new ErrorReport(BaseUrl, ClientImagesLogicalPath, CommonHelper.GetResourceString("QueryUserGroup_ASPX_UserInterFace_ErrorTitle", "用户组查询"), lException.Message + lException.StackTrace, CommonHelper.GetResourceString("QueryUserGroup_ASPX_UserInterFace_ErrorAction", "返回"));
				PageClose.LightboxMessage = lErrorReport.Render();
				PageClose.LightboxOn = true;
				PageClose.LightboxType = LightboxTypeEnum.Permanent;

			}
		}

		private void PageFrameInitialization()
		{
			PageOpen.JavaScripts.Add(new PortalComponent.UI.Page.JavaScript(BaseUrl, "InputValidate.js"));
			PageOpen.JavaScripts.Add(new PortalComponent.UI.Page.JavaScript(BaseUrl, "CheckBoxAutoCheck.js"));
			PageOpen.JavaScripts.Add(new PortalComponent.UI.Page.JavaScript(BaseUrl, "ToggleLessMore.js"));
			PageOpen.JavaScripts.Add(new PortalComponent.UI.Page.JavaScript(BaseUrl, "BufDeleteItems.js"));
			PageOpen.JavaScripts.Add(new PortalComponent.UI.Page.JavaScript(BaseUrl, "Lightbox.js"));
		}

		private void PageFrameOpen()
		{
			Response.Write(PageOpen.Render());
		}

		private void PageFrameClose()
		{
			Response.Write(PageClose.Render());
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			// InitializeComponent sets the flags before base.OnInit: login and admin are required,
			// admin editor is not.
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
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
