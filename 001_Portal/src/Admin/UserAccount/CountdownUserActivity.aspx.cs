/*
 * Shows a paged list of user activity, filtered by an activity code and a date range taken from
 * the query string. The date parts become mDateFrom and mDateTo before any output is written. An
 * impossible date, such as month 2 with day 30, makes the DateTime constructor throw at that
 * point. After that the page frame is opened, one UserActivityCountdown query runs through the
 * base class Query method, and the frame is closed. Both page-mode branches build the same query,
 * so a first visit and a paging or sorting request give the same filtered listing.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using PortalComponent;
using PortalComponent.BL.Admin.UserAccount;
using PortalComponent.UI.Page;
using PortalComponent.UI.Admin.UserAccount;
using PortalComponent.UI;

namespace Portal.Admin.UserAccount
{
	public partial class CountdownUserActivity : Template
	{
		/// <summary>
		/// Activity code used as a filter; 0 when the query string has no value.
		/// </summary>
		private int mActivity = 0;
		private int mFromYear = 0;
		private int mFromMonth = 0;
		private int mFromDay = 0;
		private int mToYear = 0;
		private int mToMonth = 0;
		private int mToDay = 0;
		/// <summary>
		/// Placeholder only; Page_Load always overwrites both dates from the query string parts.
		/// </summary>
		private DateTime mDateFrom = DateTime.Today;
		private DateTime mDateTo = DateTime.Today;

		#region ***Page_Load***
		private void Page_Load(object sender, System.EventArgs e)
		{
			RemoveCache();
			// The filter comes back on the query string that the paging links carry; a missing date part is today's.
			mActivity = CommonHelper.ReplaceNullInt(GetQueryString("Activity"), 0);
			mFromYear = CommonHelper.ReplaceNullYear(GetQueryString("FromYear"));
			mFromMonth = CommonHelper.ReplaceNullMonth(GetQueryString("FromMonth"));
			mFromDay = CommonHelper.ReplaceNullDay(GetQueryString("FromDay"));
			mToYear = CommonHelper.ReplaceNullYear(GetQueryString("ToYear"));
			mToMonth = CommonHelper.ReplaceNullMonth(GetQueryString("ToMonth"));
			mToDay = CommonHelper.ReplaceNullDay(GetQueryString("ToDay"));
			// Day and month are not clamped, so the parts must form a real calendar date.
			mDateFrom = new DateTime(mFromYear, mFromMonth, mFromDay);
			mDateTo = new DateTime(mToYear, mToMonth, mToDay);

			PageFrameInitialization();
			PageFrameOpen();
			// Any mode other than BusinessLogicQuery falls to UserInterFace, which runs the same
			// query.
			switch (this.Current.PageMode)
			{
				case PageModeEnum.BusinessLogicQuery:
					BusinessLogicQuery();
					break;
				default:
					UserInterFace();
					break;
			}
			PageFrameClose();
		}
		private void BusinessLogicQuery()
		{
			// The page size comes from the CountdownPageSize option, with 100 passed to
			// ReplaceNullInt as the fallback.
			int mPageSize = CommonHelper.ReplaceNullInt(CommonHelper.GetOption("CountdownPageSize"), 100);
			UserActivityCountdown mQuery = new UserActivityCountdown(UserName,
				BaseUrl,
				ThisContextPage,
				ClientImagesLogicalPath,
				mPageSize,
				this.Current.CurrentPage,
				this.Current.OrderBy,
				this.Current.OrderByOrder,
				this.Current.PageMode,
				"",
				this.CurrentBase.PrintFriendly,
				mActivity,
				mDateFrom,
				mDateTo);
			Query(mQuery);
		}
		/// <summary>
		/// Builds the query exactly as BusinessLogicQuery does, so the listing shows on the first
		/// request without a separate search form.
		/// </summary>
		private void UserInterFace()
		{
			int mPageSize = CommonHelper.ReplaceNullInt(CommonHelper.GetOption("CountdownPageSize"), 100);
			UserActivityCountdown mQuery = new UserActivityCountdown(UserName,
				BaseUrl,
				ThisContextPage,
				ClientImagesLogicalPath,
				mPageSize,
				this.Current.CurrentPage,
				this.Current.OrderBy,
				this.Current.OrderByOrder,
				this.Current.PageMode,
				"",
				this.CurrentBase.PrintFriendly,
				mActivity,
				mDateFrom,
				mDateTo);
			Query(mQuery);
		}
		#endregion

		#region ***Page Frame***
		/// <summary>
		/// These scripts must be added before PageFrameOpen, because PageOpen.Render writes out
		/// whatever is in the list at that moment.
		/// </summary>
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
		/// InitializeComponent runs before base.OnInit so the Load handler and the login and admin
		/// flags are already set when the base class initialises.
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
