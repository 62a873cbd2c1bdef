/*
 * Lists user accounts and deletes the selected ones. Delete builds a UserAccountDelete for the
 * inherited DeleteFromQuery, DeleteConfirm and Top go to DeleteFromQueryConfirm, and every other
 * mode lists the accounts. Unlike the query pages, no search form is shown.
 */
using System;
using PortalComponent;
using Portal;
using PortalComponent.BL.Admin.UserAccount;
using PortalComponent.UI.Admin.UserAccount;

namespace Portal.Admin.UserAccount
{
	public class UserAccountTaskList : Template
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

				case PageModeEnum.DeleteConfirm:
				case PageModeEnum.Top: // the list form's post (Query)

					BusinessLogicConfirm();
					break;

				case PageModeEnum.Query:
				case PageModeEnum.QueryNoToggle:
				case PageModeEnum.QueryPickup:
				// Because default shares this branch, a request with no PageMode, or with any mode
				// not listed above, goes straight to the list.
				default:

					BusinessLogicTaskList();
					break;
			}

			PageFrameClose();
		}

		private void BusinessLogicDelete()
		{
			UserAccountDelete lUserAccountDelete = new UserAccountDelete(UserName, this.ThisContextPage);
			DeleteFromQuery(lUserAccountDelete);
		}

		private void BusinessLogicConfirm()
		{
			DeleteFromQueryConfirm();
		}

		private void BusinessLogicTaskList()
		{
			// The query mode is fixed to QueryNoToggle whatever mode the request carried. The
			// current page, ordering and PrintFriendly come from the query string through Current
			// and CurrentBase.
			UserAccountQuery lUserAccountQuery = new UserAccountQuery(UserName, BaseUrl, ThisContextPage, ClientImagesLogicalPath, Current.CurrentPage, Current.OrderBy, Current.OrderByOrder, PageModeEnum.QueryNoToggle, "", CurrentBase.PrintFriendly);
			Query(lUserAccountQuery);
		}

		private void PageFrameInitialization()
		{
			PageOpen.JavaScripts.Add(new PortalComponent.UI.Page.JavaScript(BaseUrl, "InputValidate.js"));
			PageOpen.JavaScripts.Add(new PortalComponent.UI.Page.JavaScript(BaseUrl, "CheckBoxAutoCheck.js"));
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
			// InitializeComponent runs first, so its login and admin flags are set before
			// base.OnInit.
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
