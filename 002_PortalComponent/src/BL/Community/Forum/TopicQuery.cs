/*
 * Lists the topics of one forum as a paged grid and puts a row of moderator links above it. The
 * constructors store the forum ID and then call PropertyInit, which fills in the stored procedure
 * name and parameter set that the QueryBase ancestor runs. Render first calls Execute, then adds
 * the grid columns and an optional custom button taken from the active submenu, and finally places
 * the moderator table in front of the base rendering. ModeratorList makes its own stored procedure
 * call on every render.
 */
using System;
using System.Data;
using System.Text;
using System.Web;
using System.Collections;
using System.Security.Cryptography;
using System.Threading;
using PortalComponent.BL.DataAccess;
using PortalComponent.UI.Menu;
using PortalComponent.UI.Community.Forum;
using PortalComponent.UI.PortalDataPresentation;

namespace PortalComponent.BL.Community.Forum
{
	public class TopicQuery : QueryBase
	{
		#region Private Property Declaration

		private int mForumID = 0;
		/// <summary>
		/// Search keyword taken from TopicUI in PropertyInit; it is trimmed, URL-encoded and
		/// carried in each topic link.
		/// </summary>
		private string mKeyword = "";
		/// <summary>
		/// Read in Render for its ActiveSubMenu, so it has to be assigned before Render is called.
		/// </summary>
		public Menu Menu = null;

		#endregion


		#region Public Property Declaration

		public int ForumID
		{
			get
			{
				return mForumID;
			}

			set
			{
				mForumID = value;
			}
		}

		#endregion


		#region Constructore (for GUI in use)

		public TopicQuery()
		{

		}


		public TopicQuery(string pUserName, string pBaseUrl, string pThisContextPage, string pClientImagesLogicalPath, int pCurrentPage, string pOrderBy, string pOrderByOrder, PageModeEnum pPageMode, string pTitle, int pForumID, bool pPrintFriendly) : base(pUserName, pBaseUrl, pThisContextPage, pClientImagesLogicalPath, pCurrentPage, pOrderBy, pOrderByOrder, pPageMode, pTitle, pPrintFriendly)
		{
			// The forum ID must be stored before PropertyInit runs, because PropertyInit builds
			// its TopicUI from mForumID.
			mForumID = pForumID;
			
			PropertyInit();
		}
		
		
		/// <summary>
		/// Same as the constructor above, but also passes pDeleteForm, which makes Render add a
		/// checkbox column for each topic.
		/// </summary>
		public TopicQuery(string pUserName, string pBaseUrl, string pThisContextPage, string pClientImagesLogicalPath, int pCurrentPage, string pOrderBy, string pOrderByOrder, PageModeEnum pPageMode, string pTitle, int pForumID, bool pDeleteForm, bool pPrintFriendly) : base(pUserName, pBaseUrl, pThisContextPage, pClientImagesLogicalPath, pCurrentPage, pOrderBy, pOrderByOrder, pPageMode, pTitle, pDeleteForm, pPrintFriendly)
		{
			mForumID = pForumID;

			PropertyInit();
		}


		#endregion


		#region Private Mothod Declaration

		/// <summary>
		/// The parameter set starts with the values TopicUI produces for the current PageMode. It
		/// then gets the user name and the current thread's culture name, for example "en-US".
		/// QueryPersistString and the keyword are copied from the same TopicUI instance.
		/// </summary>
		private void PropertyInit()
		{
			StoredProcedureName = "TopicQuery";

			TopicUI lTopicUI = new TopicUI(mForumID);
			StoredProcedureParameterValues = new PortalHashTable();
			StoredProcedureParameterValues.Append(lTopicUI.BuildStoredProcedureParameterValues(PageMode));
			StoredProcedureParameterValues.Add("User", UserName);
			StoredProcedureParameterValues.Add("Culture", Thread.CurrentThread.CurrentCulture.Name);
			QueryPersistString = lTopicUI.QueryPersistString;
			mKeyword = CommonHelper.ReplaceNullString(lTopicUI.Keyword);
		}

		#endregion

		
		#region Ancestors

		/// <summary>
		/// Execute runs before any column is added. PortalDataGrid is configured only when it is
		/// not null, so a missing grid still yields the moderator table and the base output.
		/// </summary>
		public override string Render()
		{
			Execute();

			string lUrl = CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Community/Forum/ShowTopic.aspx", this.BaseUrl), CommonHelper.GetActivePageMenuNameFromThisContextPage(this.ThisContextPage), PageModeEnum.UI);
            string lUserURL = CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Community/Forum/ShowUserProfile.aspx", this.BaseUrl), CommonHelper.GetActivePageMenuNameFromThisContextPage(this.ThisContextPage), PageModeEnum.UI);

			// Added to every topic and user link only in print-friendly mode, for example
			// "...&TopicID=5&Keyword=abc&PrintFriendly=true#UiBookmark".
			string lPrintFriendly = "";
			if (this.PrintFriendly) lPrintFriendly = "&PrintFriendly=true";

			if (PortalDataGrid != null)
			{
				PortalDataGrid.RowHighlightCriteriaColumnName = "ID";
				PortalDataGrid.RowHighlightCriteriaColumnValue = "0";

				// The checkbox column appears only on the delete form. Each box carries the row ID
				// as its value and passes the escaped title to BufDeleteItems when clicked.
				if (this.DeleteForm) PortalDataGrid.GridColumns.Add(new GridColumn(string.Format("<span class='GridTitleHighlight'>{0}</span>", CommonHelper.GetResourceString("TopicQuery_CS_Delete", "删除")), "<input type='checkbox' name='checkDelete' id='checkDelete' value='[%ID%]' onclick='javascript:BufDeleteItems(this,\"<%HtmlJavaScriptEscape([%Title%])%>\");' />"));
				PortalDataGrid.GridColumns.Add(new GridColumn(CommonHelper.GetResourceString("TopicQuery_CS_Status", "状态"), "TopicStatus", string.Format("<img style='border:solid 0px black;' src='{0}tsi/<%HtmlEscapeUrlEncode([%TopicStatusIconName%])%>_gn.png' alt='<%TopicStatusDescription([%TopicStatus%],[%TopicStatusDescription%])%>' title='<%TopicStatusDescription([%TopicStatus%],[%TopicStatusDescription%])%>' />", CommonHelper.HtmlEscape(ClientImagesLogicalPath))));
				// The link target is HTML-escaped once here, while the keyword is trimmed and then
				// URL-encoded. Tokens such as [%ID%] and [%Title%] refer to result columns by
				// name.
				PortalDataGrid.GridColumns.Add(new GridColumn(CommonHelper.GetResourceString("TopicQuery_CS_Title", "主题"), string.Format("<a class='GridTitle' href='{0}&TopicID=[%ID%]&Keyword={1}{2}#UiBookmark'>[%Title%]</a>&nbsp;<%Attachment([%AttachmentName%],{3})%>", CommonHelper.HtmlEscape(lUrl), HttpContext.Current.Server.UrlEncode(this.mKeyword.Trim()), lPrintFriendly, ClientImagesLogicalPath)));
				PortalDataGrid.GridColumns.Add(new GridColumn(CommonHelper.GetResourceString("TopicQuery_CS_User", "作者"), "TopicUser", string.Format("<a class='GridTitle' href='{0}&Name=[%TopicUser%]{1}#UiBookmark'>[%TopicUser%]</a><img style='border:solid 0px black;width:9px;height:9px;margin-left:2px;' alt='{2}' title='{2}' src='{3}<%GridNormalOnLine([%OnLine%])%>' />", CommonHelper.HtmlEscape(lUserURL), lPrintFriendly, CommonHelper.GetResourceString("TopicShow_CS_Render_UserOnline", "该用户在线"), CommonHelper.HtmlEscape(ClientImagesLogicalPath))));
				PortalDataGrid.GridColumns.Add(new GridColumn(CommonHelper.GetResourceString("TopicQuery_CS_Hit", "点击"), "Hit", "[%Hit%]"));
				PortalDataGrid.GridColumns.Add(new GridColumn(CommonHelper.GetResourceString("TopicQuery_CS_FollowUp", "跟帖"), "FollowUp", "[%FollowUp%]"));
				PortalDataGrid.GridColumns.Add(new GridColumn(CommonHelper.GetResourceString("TopicQuery_CS_UpdateTime", "更新时间"), "UpdateTime", "<%DateTime2ShortDateTime([%UpdateTime%])%>"));
			}

			SubMenu lSubMenu = this.Menu.ActiveSubMenu;
			ArrayList lRightButtonCustomizedAttributes = new ArrayList();
			// A custom button is added only when the active submenu has at least two page menus.
			// The second one (index 1) supplies the button text, the URL for the onclick redirect
			// and the tooltip.
			if (lSubMenu != null && lSubMenu.PageMenus != null && lSubMenu.PageMenus.Count >= 2 && lSubMenu.PageMenus[1] != null) lRightButtonCustomizedAttributes.Add(new DictionaryEntry(lSubMenu.PageMenus[1].Title, string.Format(" onclick='javascript:window.location=\"{0}\";' title='{1}' ", CommonHelper.HtmlJavaScriptEscape(lSubMenu.PageMenus[1].Url), CommonHelper.HtmlEscape(lSubMenu.PageMenus[1].Description))));

			// These settings are assigned before base.Render is called, so that call sees them.
			RenderUiBookmark = true;
			RenderUiBookmarkOnUrl = true;
			CustomizedButtons = lRightButtonCustomizedAttributes;

			return ModeratorList() + base.Render();
		}
			
		#endregion
		
		
		#region Private Methods
		
		
		/// <summary>
		/// Runs the ModeratorList stored procedure for mForumID and returns a one-row,
		/// right-aligned table of profile links. Any failure while querying or building the links
		/// is caught and leaves the list empty, but the table and its label are still returned.
		/// </summary>
		private string ModeratorList()
		{
			string lResult = "";
			StringBuilder lModeratorList = new StringBuilder("");

			try
			{
				ExecuteStoredProcedure lExecuteStoredProcedure = null;
				PortalHashTable lStoredProcedureParameterValues = new PortalHashTable("ForumID", mForumID);

				lExecuteStoredProcedure = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "ModeratorList", lStoredProcedureParameterValues);
				DataTable lDataTable = (DataTable)lExecuteStoredProcedure.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.DataTable);
				
				string lUrl= "";

                foreach (DataRow lDataRow in lDataTable.Rows)
				{
					// This profile URL is relative to the current page, unlike the ShowUserProfile
					// link in Render, which is prefixed with BaseUrl.
					lUrl= CommonHelper.AttachMenuContextPageMode2Url("ShowUserProfile.aspx", CommonHelper.GetActivePageMenuNameFromThisContextPage(ThisContextPage), PageModeEnum.UI);
					// The name is URL-encoded here for the query string, and the whole URL is then
					// HTML-escaped in the href below.
					lUrl = string.Format("{0}&Name={1}", lUrl, HttpContext.Current.Server.UrlEncode(CommonHelper.ReplaceNullString(lDataRow["Name"].ToString())));
					
					lModeratorList.AppendFormat("<a class='GridTitle' href='{0}'>{1}</a>&nbsp;&nbsp;", CommonHelper.HtmlEscape(lUrl), CommonHelper.Capital(CommonHelper.ReplaceNullString(lDataRow["Name"].ToString())));
				}

				lResult = lModeratorList.ToString();
			}
			catch
			{
				lResult = "";
			}

			lResult = string.Format("<table {0}><tr><td style='text-align:right;'>Moderator：&nbsp;{1}</td></tr></table>", "width='100%' border='0' cellspacing='0' cellpadding='0'", lResult);
			
			return lResult;
		}
		
		#endregion
	}
}
