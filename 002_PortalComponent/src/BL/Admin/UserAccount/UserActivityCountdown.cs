/*
 * Counts site-log activity per user over a date range and renders the result as a paged grid. The
 * constructor stores the activity code and the dates. PropertyInit then sets the "SiteLogQuery"
 * procedure, its three parameters, and a query-string fragment that repeats the same filters.
 * Render runs the query, adds a user-name column and a count column whose heading depends on the
 * activity code, and hands over to the base renderer.
 */
using System;
using System.Web;
using PortalComponent.UI.Admin.UserAccount;
using PortalComponent.UI.PortalDataPresentation;

namespace PortalComponent.BL.Admin.UserAccount
{
	public class UserActivityCountdown : QueryBase
	{
		#region ===============Properties'Definiation===============
		private int mActivity = 0;
		public int Activity
		{
			get{return mActivity;}
			set{mActivity = value;}
		}

		/// <summary>
		/// Both dates default to the current day at construction, giving a one-day range when they
		/// are not set.
		/// </summary>
		private DateTime mDateFrom = System.DateTime.Today;
		public DateTime DateFrom
		{
			get{return mDateFrom;}
			set{mDateFrom = value;}
		}

		private DateTime mDateTo = System.DateTime.Today;
		public DateTime DateTo
		{
			get{return mDateTo;}
			set{mDateTo = value;}
		}
		#endregion

		#region ===============Constructors'Definition===============
		/// <summary>
		/// PropertyInit is not called here, so this class sets no procedure name, parameters or
		/// persist string.
		/// </summary>
		public UserActivityCountdown()
		{
		}
		#endregion

		#region ===============Constructors'Definition===============
		public UserActivityCountdown(string pUserName, string pBaseUrl, string pThisContextPage, string pClientImagesLogicalPath, 
			int pPageSize, int pCurrentPage, string pOrderBy, string pOrderByOrder, PageModeEnum pPageMode, string pTitle, bool pPrintFriendly,
			int pActivity, DateTime pDateFrom, DateTime pDateTo)
			:base(pUserName, pBaseUrl, pThisContextPage, pClientImagesLogicalPath, 
			pPageSize, pCurrentPage, pOrderBy, pOrderByOrder, pPageMode, pTitle, pPrintFriendly) 
		{
			mActivity = pActivity;
			mDateFrom = pDateFrom;
			mDateTo = pDateTo;

			PropertyInit();	
		}
		#endregion

		#region ===============PropertyInit===============
		private void PropertyInit() 
		{
			StoredProcedureName = "SiteLogQuery";
			StoredProcedureParameterValues = new PortalHashTable();
			StoredProcedureParameterValues.Add("Activity", mActivity);
			StoredProcedureParameterValues.Add("DateFrom", mDateFrom);
			StoredProcedureParameterValues.Add("DateTo", mDateTo);
			// The dates are split into separate year, month and day values without padding, so a
			// March date gives FromMonth=3.
			QueryPersistString = string.Format("&Activity={0}&FromYear={1}&FromMonth={2}&FromDay={3}&ToYear={4}&ToMonth={5}&ToDay={6}",
				mActivity.ToString(), mDateFrom.Year, mDateFrom.Month, mDateFrom.Day, mDateTo.Year, mDateTo.Month, mDateTo.Day);	 
		}

		#endregion

		#region ===============Render===============
		public override string Render()
		{
			Execute();

			if(this.PortalDataGrid != null) 
			{
				string ActivityTitle = "";
				// Picks the count column's heading from the activity code; a code matching none of
				// the listed activities falls back to the logon heading. Each heading comes from a
				// resource key with a built-in fallback text.
				if(mActivity == (int)SiteLog.LogActivity.LoggedOn) 
					ActivityTitle = CommonHelper.GetResourceString("UserActivityCountdown_CS_Render_LogonTitle", "登录");
				else if(mActivity == (int)SiteLog.LogActivity.ReadArticle) 
					ActivityTitle = CommonHelper.GetResourceString("UserActivityCountdown_CS_Render_ReadArticleTitle", "阅读文章");
				else if(mActivity == (int)SiteLog.LogActivity.ReadPost) 
					ActivityTitle = CommonHelper.GetResourceString("UserActivityCountdown_CS_Render_ReadPostTitle", "看贴");
				else if(mActivity == (int)SiteLog.LogActivity.WriteArticle) 
					ActivityTitle = CommonHelper.GetResourceString("UserActivityCountdown_CS_Render_WriteArticleTitle", "发文章");
				else if(mActivity == (int)SiteLog.LogActivity.WriteComments) 
					ActivityTitle = CommonHelper.GetResourceString("UserActivityCountdown_CS_Render_WriteCommentsTitle", "发评论");
				else if(mActivity == (int)SiteLog.LogActivity.WritePost) 
					ActivityTitle = CommonHelper.GetResourceString("UserActivityCountdown_CS_Render_WritePostTitle", "发帖子");
				else if(mActivity == (int)SiteLog.LogActivity.WriteFollowUp) 
					ActivityTitle = CommonHelper.GetResourceString("UserActivityCountdown_CS_Render_WriteFollowUpTitle", "跟帖");
				else //default:
					ActivityTitle = CommonHelper.GetResourceString("UserActivityCountdown_CS_Render_LogonTitle", "登录");

				// Columns are added after Execute and only when PortalDataGrid is set; the
				// placeholders name the User and ActivityCount fields.
				PortalDataGrid.GridColumns.Add(new GridColumn(CommonHelper.GetResourceString("UserActivityCountdown_CS_Render_UserTitle", "用户名"), @"[%User%]"));
				PortalDataGrid.GridColumns.Add(new GridColumn(ActivityTitle, @"[%ActivityCount%]"));
			}
			
			// The bookmark flags are set before base.Render is called.
			this.RenderUiBookmark = false;
			this.RenderUiBookmarkOnUrl=true;
			return base.Render(); 
		}
		#endregion
	} 
}
