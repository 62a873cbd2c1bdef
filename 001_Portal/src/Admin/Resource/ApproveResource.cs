/*
 * Shows an admin-only approval form for one named resource and saves the approval when that form
 * is posted back. Page_Load writes the page header, reads the resource name and an optional set of
 * list-context query values into fields, then dispatches on Current.PageMode: Save runs
 * MainSaveChange, and any other mode runs MainView. The footer is written last. MainView posts its
 * form to this same page in Save mode, carrying the name and context along. After saving,
 * MainSaveChange redirects to View mode with the same context, so the admin lands back on the
 * approval view.
 */
using System;
using System.Text;

namespace Portal.Admin.Resource
{
	public class ApproveResource : Template
	{
		/// <summary>
		/// Resource name from the Name query value; it is passed to the UI, to the save object and
		/// into every URL built here.
		/// </summary>
		private string mName = "";
		/// <summary>
		/// When set, the search context (keyword, search type, directory, subdirectory flag,
		/// ordering, token, paging) is copied to the UI and rebuilt into the URL suffix.
		/// </summary>
		private bool mFromResourceSearch = false;
		/// <summary>
		/// When set, the approve-query context is rebuilt instead; if both flags are true, this
		/// suffix wins because it is assigned second.
		/// </summary>
		private bool mFromResourceApproveQuery = false;
		private string mKeyword = "";
		private int mApproveQueryFlag = 0;
		/// <summary>
		/// Starts as the enum's zero value and keeps it if the ResourceSearchType text cannot be
		/// parsed.
		/// </summary>
		private PortalComponent.ResourceSearchTypeEnum mResourceSearchType = 0;
		private string mSearchDirectory = "";
		private bool mIncludeSubdirectory = true;
		private string mOrderBy = "";
		private string mOrderByOrder = "";
		private string mToken = "";
		/// <summary>
		/// Paging defaults: if a value fails to parse, the page size stays 0 and the current page
		/// stays 1.
		/// </summary>
		private int mPageSize = 0;
		private int mCurrentPage = 1;
		private void Page_Load(object sender, EventArgs e)
		{
			RemoveCache();
			// Scripts are registered on PageOpen before it is rendered by PageFrameOpen on the
			// next line.
			PageFrameInitialization();
			PageFrameOpen();
			mName = PortalComponent.CommonHelper.ReplaceNullString(GetQueryString("Name"));

			// Each optional value is parsed inside its own empty catch, so a malformed value only
			// leaves that field at its initializer and the remaining values are still read.
			try
			{
				mFromResourceSearch = PortalComponent.CommonHelper.ReplaceNullBool(GetQueryString("FromResourceSearch", "false"));
			}
			catch
			{
			}

			try
			{
				mFromResourceApproveQuery = PortalComponent.CommonHelper.ReplaceNullBool(GetQueryString("FromResourceApproveQuery", "false"));
			}
			catch
			{
			}

			mKeyword = GetQueryString("Keyword");

			try
			{
				mApproveQueryFlag = PortalComponent.CommonHelper.ReplaceNullInt(GetQueryString("ApproveQueryFlag", "0"));
			}
			catch
			{
			}

			try
			{
				// Enum.Parse accepts a member name or a numeric string; a missing value falls back
				// to FileName, and an unknown name throws, which is swallowed.
				mResourceSearchType = (PortalComponent.ResourceSearchTypeEnum)Enum.Parse(typeof(PortalComponent.ResourceSearchTypeEnum), GetQueryString("ResourceSearchType", "FileName"));
			}
			catch
			{
			}

			mSearchDirectory = GetQueryString("SearchDirectory");

			try
			{
				mIncludeSubdirectory = PortalComponent.CommonHelper.ReplaceNullBool(GetQueryString("IncludeSubdirectory", "true"));
			}
			catch
			{
			}

			mOrderBy = GetQueryString("OrderBy");
			mOrderByOrder = GetQueryString("OrderByOrder");
			mToken = GetQueryString("Token");

			try
			{
				mPageSize = PortalComponent.CommonHelper.ReplaceNullInt(GetQueryString("PageSize", "0"));
			}
			catch
			{
			}

			try
			{
				mCurrentPage = PortalComponent.CommonHelper.ReplaceNullInt(GetQueryString("CurrentPage", "1"));
			}
			catch
			{
			}

			// The form posts back in Save mode, so a first visit and the redirect target (View
			// mode) both reach MainView.
			switch (Current.PageMode)
			{
				case PortalComponent.PageModeEnum.Save:
					MainSaveChange();
					break; 
				default:
					MainView();
					break;
			}

			// Written after the branch, so any lightbox that the branch set on PageClose is part
			// of the footer output.
			PageFrameClose();
		}

		/// <summary>
		/// Executes the approval and then redirects to View mode, passing the name and whichever
		/// return context applies; failures show an error lightbox instead.
		/// </summary>
		private void MainSaveChange()
		{
			PortalComponent.BL.Admin.Resource.ResourceApproveSave businessLogicResourceApproveSave = null;
			string redirectBack = "";
			string redirectUrl = "";
			PortalComponent.UI.ErrorReport errorReport = null;

			try
			{
				businessLogicResourceApproveSave = new PortalComponent.BL.Admin.Resource.ResourceApproveSave(UserName, ClientImagesLogicalPath, mName);
				businessLogicResourceApproveSave.Execute();
				redirectBack = "";

				if (mFromResourceSearch)
				{
					redirectBack = string.Format("&FromResourceSearch=True&Keyword={0}&ResourceSearchType={1}&SearchDirectory={2}&IncludeSubdirectory={3}&OrderBy={4}&OrderByOrder={5}&Token={6}&PageSize={7}&CurrentPage={8}", Server.UrlEncode(mKeyword), mResourceSearchType, Server.UrlEncode(mSearchDirectory), mIncludeSubdirectory, mOrderBy, mOrderByOrder, mToken, mPageSize, mCurrentPage);
				}

				if (mFromResourceApproveQuery)
				{
					redirectBack = string.Format("&FromResourceApproveQuery=True&ApproveQueryFlag={0}&OrderBy={1}&OrderByOrder={2}&PageSize={3}&CurrentPage={4}", mApproveQueryFlag, Server.UrlEncode(mOrderBy), Server.UrlEncode(mOrderByOrder), mPageSize, mCurrentPage);
				}

				// The suffix begins with '&', so it relies on the URL from AttachPageMode2Url
				// already having a query part; the name comes from the save object rather than
				// from mName.
				redirectUrl = string.Format("{0}&Name={1}{2}", PortalComponent.CommonHelper.AttachPageMode2Url(ThisContextPage, PortalComponent.PageModeEnum.View), Server.UrlEncode(businessLogicResourceApproveSave.Name), redirectBack);
				redirectUrl = PortalComponent.CommonHelper.AttachPrintFriendly2Url(redirectUrl, CurrentBase.PrintFriendly);
				// With true, Response.Redirect ends the request by throwing ThreadAbortException,
				// which the next catch absorbs so the redirect is not reported as an error.
				Response.Redirect(redirectUrl, true);
			}
			catch (System.Threading.ThreadAbortException)
			{
			}
			catch (Exception e)
			{
				// Resource lookups fall back to the given literal text; the back action goes two
				// history entries back.
				errorReport = new PortalComponent.UI.ErrorReport(BaseUrl, ClientImagesLogicalPath, PortalComponent.CommonHelper.GetResourceString("ApproveResource_ASPX_BusinessLogicSave_ErrorTitle", "资源审核"), e.Message, PortalComponent.CommonHelper.GetResourceString("ApproveResource_ASPX_BusinessLogicSave_ErrorAction", "返回"), "javascript:history.go(-2);");
				PageClose.LightboxMessage = errorReport.Render();
				PageClose.LightboxOn = true;
				PageClose.LightboxType = PortalComponent.LightboxTypeEnum.Message;
			}
		}

		/// <summary>
		/// Builds the approval form: the UI object gets the name and return context, is data-bound,
		/// and is rendered between a form tag and a save button.
		/// </summary>
		private void MainView()
		{
			StringBuilder stringBuilder = new StringBuilder("");
			PortalComponent.UI.Admin.Resource.ResourceApproveUI userInterFaceResourceApproveUI = null;
			PortalComponent.UI.SubmitButton submitButton = null;
			string redirectBack = "";
			string redirectUrl = "";
			string javascriptEvent = "";
			PortalComponent.UI.ErrorReport errorReport = null;

			try
			{
				userInterFaceResourceApproveUI = new PortalComponent.UI.Admin.Resource.ResourceApproveUI(UserName, BaseUrl, ThisContextPage, ClientImagesLogicalPath, ResourceLogicalPath, mName);
				userInterFaceResourceApproveUI.Menu = Menu;
				if (mFromResourceSearch)
				{
					userInterFaceResourceApproveUI.FromResourceSearch = true;
					userInterFaceResourceApproveUI.Keyword = mKeyword;
					userInterFaceResourceApproveUI.ResourceSearchType = mResourceSearchType;
					userInterFaceResourceApproveUI.SearchDirectory = mSearchDirectory;
					userInterFaceResourceApproveUI.IncludeSubdirectory = mIncludeSubdirectory;
					userInterFaceResourceApproveUI.OrderBy = mOrderBy;
					userInterFaceResourceApproveUI.OrderByOrder = mOrderByOrder;
					userInterFaceResourceApproveUI.Token = mToken;
					userInterFaceResourceApproveUI.PageSize = mPageSize;
					userInterFaceResourceApproveUI.CurrentPage = mCurrentPage;
				}
				if (mFromResourceApproveQuery)
				{
					userInterFaceResourceApproveUI.FromResourceApproveQuery = true;
					userInterFaceResourceApproveUI.ApproveQueryFlag = mApproveQueryFlag;
					userInterFaceResourceApproveUI.OrderBy = mOrderBy;
					userInterFaceResourceApproveUI.OrderByOrder = mOrderByOrder;
					userInterFaceResourceApproveUI.PageSize = mPageSize;
					userInterFaceResourceApproveUI.CurrentPage = mCurrentPage;
				}
				// Runs after all context properties are assigned.
				userInterFaceResourceApproveUI.DataBind();
				submitButton = new PortalComponent.UI.SubmitButton(BaseUrl, new string[,]{{"submitSave", PortalComponent.CommonHelper.GetResourceString("ApproveResource_ASPX_UserInterFace_ButtonSaveCaption", "资源审核")}}, "width='100%' border='0' cellspacing='0' cellpadding='0'");
				redirectBack = "";
				if (mFromResourceSearch)
				{
					redirectBack = string.Format("&FromResourceSearch=True&Keyword={0}&ResourceSearchType={1}&SearchDirectory={2}&IncludeSubdirectory={3}&OrderBy={4}&OrderByOrder={5}&Token={6}&PageSize={7}&CurrentPage={8}", Server.UrlEncode(mKeyword), mResourceSearchType, Server.UrlEncode(mSearchDirectory), mIncludeSubdirectory, mOrderBy, mOrderByOrder, mToken, mPageSize, mCurrentPage);
				}
				if (mFromResourceApproveQuery)
				{
					redirectBack = string.Format("&FromResourceApproveQuery=True&ApproveQueryFlag={0}&OrderBy={1}&OrderByOrder={2}&PageSize={3}&CurrentPage={4}", mApproveQueryFlag, Server.UrlEncode(mOrderBy), Server.UrlEncode(mOrderByOrder), mPageSize, mCurrentPage);
				}
				// The form action is this page in Save mode, with the same name and return-context
				// suffix that MainSaveChange later rebuilds for its redirect.
				redirectUrl = string.Format("{0}&Name={1}{2}", PortalComponent.CommonHelper.AttachPageMode2Url(ThisContextPage, PortalComponent.PageModeEnum.Save), Server.UrlEncode(mName), redirectBack);
				redirectUrl = PortalComponent.CommonHelper.AttachPrintFriendly2Url(redirectUrl, CurrentBase.PrintFriendly);
				// Because the onsubmit handler returns this result, a false value cancels the
				// post.
				javascriptEvent = "javascript:return NotifyEmailInputValidate();";
				// The URL is HTML-escaped because it sits inside a quoted attribute and contains
				// '&' separators.
				stringBuilder.AppendFormat("<form name='formApproveResource' id='formApproveResource' method='post' action='{0}' onsubmit='{1}'>\n", PortalComponent.CommonHelper.HtmlEscape(redirectUrl), javascriptEvent);
				stringBuilder.Append(userInterFaceResourceApproveUI.Render());
				stringBuilder.Append(submitButton.Render());
				stringBuilder.Append("</form>\n\n");
				Response.Write(stringBuilder.ToString());
			}
			catch (Exception e)
			{
				// Unlike the save error, this report is given no back action.
				errorReport = new PortalComponent.UI.ErrorReport(BaseUrl, ClientImagesLogicalPath, PortalComponent.CommonHelper.GetResourceString("ResourceKnowledge_ASPX_UserInterFace_ErrorTitle", "资源审核"), e.Message);
				PageClose.LightboxMessage = errorReport.Render();
				PageClose.LightboxOn = true;
				PageClose.LightboxType = PortalComponent.LightboxTypeEnum.Message;
			}
		}

		private void PageFrameInitialization()
		{
			PageOpen.JavaScripts.Add(new PortalComponent.UI.Page.JavaScript(BaseUrl, "InputValidate.js"));
			PageOpen.JavaScripts.Add(new PortalComponent.UI.Page.JavaScript(BaseUrl, "Admin/Resource/ResourceInputValidate.js"));
			PageOpen.JavaScripts.Add(new PortalComponent.UI.Page.JavaScript(BaseUrl, "CheckBoxAutoCheck.js"));
			PageOpen.JavaScripts.Add(new PortalComponent.UI.Page.JavaScript(BaseUrl, "ToggleLessMore.js"));
			PageOpen.JavaScripts.Add(new PortalComponent.UI.Page.JavaScript(BaseUrl, "TreeNodeMouseEvent.js"));
			PageOpen.JavaScripts.Add(new PortalComponent.UI.Page.JavaScript(BaseUrl, "Lightbox.js"));
			PageOpen.JavaScripts.Add(new PortalComponent.UI.Page.JavaScript(BaseUrl, "Score.js"));
		}

		private void PageFrameOpen()
		{
			Response.Write(PageOpen.Render(true));
		}

		private void PageFrameClose()
		{
			Response.Write(PageClose.Render(true));
		}

		/// <summary>
		/// Registers the Load handler and the login, admin and editor flags before base.OnInit
		/// runs.
		/// </summary>
		protected override void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}
		
		private void InitializeComponent()
		{
			this.Load += new EventHandler(Page_Load);
			this.NeedLogin = true;
			this.NeedAdmin = true;
			this.NeedAdminEditor = false;
		}
	}
}
