/*
 * Runs a paged, sortable query stored procedure and turns the resulting DataTable into a
 * PortalDataGrid that Render writes out as HTML. Execute adds PageSize, CurrentPage, OrderBy and
 * OrderByOrder to the caller's parameter table; Execute(DataTable) skips the database. The grid
 * gets a paging URL and a sorting URL that carry QueryPersistString. Render stores that string,
 * fuscated, in a hidden field, and BuildStoredProcedureParameterValues reads it back from the next
 * post, together with the delete selections. It must therefore run before Execute if the links are
 * to keep the persisted query.
 */
using System;

namespace PortalComponent.BL
{
	public class QueryBase : PortalComponentBase, IQuery
	{
		private String mClientImagesLogicalPath = "";
		public String ClientImagesLogicalPath
		{
			get { return mClientImagesLogicalPath; }
			set { mClientImagesLogicalPath = value; }
		}
		/// <summary>
		/// Evaluated on each construction. It uses the "QueryPageSize" option, with 20 passed as
		/// ReplaceNullInt's default. Constructors that take a page size assign it afterwards, so an
		/// explicit value overrides the option.
		/// </summary>
		private int mPageSize = CommonHelper.ReplaceNullInt(CommonHelper.GetOption("QueryPageSize"), 20);
		public int PageSize
		{
			get { return mPageSize; }
			set { mPageSize = value; }
		}
		/// <summary>
		/// Starts at 1. It is sent to the procedure and the grid, and is placed in the sorting URL
		/// so that re-sorting keeps the current page.
		/// </summary>
		private int mCurrentPage = 1;
		public int CurrentPage
		{
			get { return mCurrentPage; }
			set { mCurrentPage = value; }
		}
		/// <summary>
		/// Sort column. It is sent to the procedure and URL-encoded into the paging link.
		/// </summary>
		private String mOrderBy = "";
		public String OrderBy
		{
			get { return mOrderBy; }
			set { mOrderBy = value; }
		}
		private String mOrderByOrder = "";
		public String OrderByOrder
		{
			get { return mOrderByOrder; }
			set { mOrderByOrder = value; }
		}
		private PageModeEnum mPageMode = PageModeEnum.Query;
		public PageModeEnum PageMode
		{
			get { return mPageMode; }
			set { mPageMode = value; }
		}
		/// <summary>
		/// Grid heading, taken from a resource string with a built-in fallback text.
		/// </summary>
		private String mTitle = CommonHelper.GetResourceString("QueryBase_CS_Render_Title", "查询结果");
		public String Title
		{
			get { return mTitle; }
			set { mTitle = value; }
		}
		/// <summary>
		/// When true, Render adds a delete button and ignores the custom-button-only branch.
		/// </summary>
		private Boolean mDeleteForm = false;
		public Boolean DeleteForm
		{
			get { return mDeleteForm; }
			set { mDeleteForm = value; }
		}
		/// <summary>
		/// When true, "&amp;PrintFriendly=true" is appended to both the paging and the sorting URL.
		/// </summary>
		private Boolean mPrintFriendly = false;
		public Boolean PrintFriendly
		{
			get { return mPrintFriendly; }
			set { mPrintFriendly = value; }
		}
		private String mStoredProcedureName = "";
		public String StoredProcedureName
		{
			get { return mStoredProcedureName; }
			set { mStoredProcedureName = value; }
		}
		/// <summary>
		/// Owned by the caller, and Execute adds four paging entries to it. When it is null, the
		/// procedure is run with a null parameter set and no paging values.
		/// </summary>
		private PortalHashTable mStoredProcedureParameterValues = null;
		public PortalHashTable StoredProcedureParameterValues
		{
			get { return mStoredProcedureParameterValues; }
			set { mStoredProcedureParameterValues = value; }
		}
		/// <summary>
		/// Appended verbatim, with no separator or encoding, between the page-mode URL and the
		/// paging parameters. Any leading "&amp;" must be part of the value.
		/// </summary>
		private String mQueryPersistString = "";
		public String QueryPersistString
		{
			get { return mQueryPersistString; }
			set { mQueryPersistString = value; }
		}
		/// <summary>
		/// Read-only. Filled from the "checkDelete" form field by
		/// BuildStoredProcedureParameterValues.
		/// </summary>
		private String mDeleteList = "";
		public String DeleteList
		{
			get { return mDeleteList; }
		}
		/// <summary>
		/// Read-only. Filled from the "hiddenDeleteItems" form field, which Render always emits
		/// empty.
		/// </summary>
		private String mDeleteItems = "";
		public String DeleteItems
		{
			get { return mDeleteItems; }
		}
		private PortalComponent.UI.PortalDataPresentation.PortalDataGrid mPortalDataGrid = null;
		public PortalComponent.UI.PortalDataPresentation.PortalDataGrid PortalDataGrid
		{
			get { return mPortalDataGrid; }
			set { mPortalDataGrid = value; }
		}
		/// <summary>
		/// Controls whether Render writes a "UiBookmark" anchor before the grid.
		/// </summary>
		public Boolean RenderUiBookmark = true;
		/// <summary>
		/// Copied to the grid in Render before the grid renders.
		/// </summary>
		public Boolean RenderUiBookmarkOnUrl = true;
		/// <summary>
		/// Passed to SubmitButton. It is used on its own only when DeleteForm is false and the list
		/// is non-empty.
		/// </summary>
		public System.Collections.ArrayList CustomizedButtons = null;
		public QueryBase() {}
		/// <summary>
		/// Base of the constructor chain. Each longer overload calls a shorter one and then sets
		/// its extra field. For example, the 12-argument form goes through the 11, 10, 9 and
		/// 5-argument forms, and then assigns DeleteForm.
		/// </summary>
		public QueryBase(String pUserName, String pBaseUrl, String pThisContextPage, String pClientImagesLogicalPath, Boolean pPrintFriendly) : this()
		{
			UserName = pUserName;
			BaseUrl = pBaseUrl;
			ThisContextPage = pThisContextPage;
			mClientImagesLogicalPath = pClientImagesLogicalPath;
			mPrintFriendly = pPrintFriendly;
		}
		public QueryBase(String pUserName, String pBaseUrl, String pThisContextPage, String pClientImagesLogicalPath, Boolean pDeleteForm, Boolean pPrintFriendly) : this(pUserName, pBaseUrl, pThisContextPage, pClientImagesLogicalPath, pPrintFriendly)
		{
			mDeleteForm = pDeleteForm;
		}
		public QueryBase(String pUserName, String pBaseUrl, String pThisContextPage, String pClientImagesLogicalPath, int pCurrentPage, String pOrderBy, String pOrderByOrder, PageModeEnum pPageMode, Boolean pPrintFriendly) : this(pUserName, pBaseUrl, pThisContextPage, pClientImagesLogicalPath, pPrintFriendly)
		{
			mCurrentPage = pCurrentPage;
			mOrderBy = pOrderBy;
			mOrderByOrder = pOrderByOrder;
			mPageMode = pPageMode;
		}
		public QueryBase(String pUserName, String pBaseUrl, String pThisContextPage, String pClientImagesLogicalPath, int pCurrentPage, String pOrderBy, String pOrderByOrder, PageModeEnum pPageMode, Boolean pDeleteForm, Boolean pPrintFriendly) : this(pUserName, pBaseUrl, pThisContextPage, pClientImagesLogicalPath, pCurrentPage, pOrderBy, pOrderByOrder, pPageMode, pPrintFriendly)
		{
			mDeleteForm = pDeleteForm;
		}
		public QueryBase(String pUserName, String pBaseUrl, String pThisContextPage, String pClientImagesLogicalPath, int pCurrentPage, String pOrderBy, String pOrderByOrder, PageModeEnum pPageMode, String pTitle, Boolean pPrintFriendly) : this(pUserName, pBaseUrl, pThisContextPage, pClientImagesLogicalPath, pCurrentPage, pOrderBy, pOrderByOrder, pPageMode, pPrintFriendly)
		{
			mTitle = pTitle;
		}
		public QueryBase(String pUserName, String pBaseUrl, String pThisContextPage, String pClientImagesLogicalPath, int pCurrentPage, String pOrderBy, String pOrderByOrder, PageModeEnum pPageMode, String pTitle, Boolean pDeleteForm, Boolean pPrintFriendly) : this(pUserName, pBaseUrl, pThisContextPage, pClientImagesLogicalPath, pCurrentPage, pOrderBy, pOrderByOrder, pPageMode, pTitle, pPrintFriendly)
		{
			mDeleteForm = pDeleteForm;
		}
		public QueryBase(String pUserName, String pBaseUrl, String pThisContextPage, String pClientImagesLogicalPath, int pPageSize, int pCurrentPage, String pOrderBy, String pOrderByOrder, PageModeEnum pPageMode, String pTitle, Boolean pPrintFriendly) : this(pUserName, pBaseUrl, pThisContextPage, pClientImagesLogicalPath, pCurrentPage, pOrderBy, pOrderByOrder, pPageMode, pTitle, pPrintFriendly)
		{
			mPageSize = pPageSize;
		}
		public QueryBase(String pUserName, String pBaseUrl, String pThisContextPage, String pClientImagesLogicalPath, int pPageSize, int pCurrentPage, String pOrderBy, String pOrderByOrder, PageModeEnum pPageMode, String pTitle, Boolean pDeleteForm, Boolean pPrintFriendly) : this(pUserName, pBaseUrl, pThisContextPage, pClientImagesLogicalPath, pPageSize, pCurrentPage, pOrderBy, pOrderByOrder, pPageMode, pTitle, pPrintFriendly)
		{
			mDeleteForm = pDeleteForm;
		}

    #region function Execute
		/// <summary>
		/// Needs StoredProcedureName set beforehand. The result replaces PortalDataGrid through
		/// BuildResultDataGrid.
		/// </summary>
		public void Execute()
		{
			try
			{
				System.Data.DataTable DataTable = null;
				PortalComponent.BL.DataAccess.ExecuteStoredProcedure ExecuteStoredProcedure = null;

				if (mStoredProcedureParameterValues != null)
				{
					// Adds the paging and sorting entries straight into the caller's table.
					mStoredProcedureParameterValues.Add("PageSize", mPageSize);
					mStoredProcedureParameterValues.Add("CurrentPage", mCurrentPage);
					mStoredProcedureParameterValues.Add("OrderBy", mOrderBy);
					mStoredProcedureParameterValues.Add("OrderByOrder", mOrderByOrder);
				}
				
				ExecuteStoredProcedure = new PortalComponent.BL.DataAccess.ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, mStoredProcedureName, mStoredProcedureParameterValues);
				DataTable = (System.Data.DataTable)ExecuteStoredProcedure.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.DataTable);
				
				BuildResultDataGrid(DataTable);
			}
			catch (System.Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// Builds the grid from a table the caller already has, using the same URL logic as the
		/// database path.
		/// </summary>
		public void Execute(System.Data.DataTable pDataTable)
		{
			try
			{
				BuildResultDataGrid(pDataTable);
			}
			catch (System.Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// A null table leaves PortalDataGrid as it was, null unless set earlier, and Render then
		/// returns an empty string.
		/// </summary>
		private void BuildResultDataGrid(System.Data.DataTable pDataTable)
		{
		    if (pDataTable != null)
			{
				String String_URL;

				String_URL = ThisContextPage;
				// Paging URL: the page-mode URL, then the persisted string, the encoded sort pair,
				// and the literal token "<%CurrentPage%>" in place of a page number. With persist
				// "&q=a", OrderBy "Name" and order "ASC", the tail reads
				// "&q=a&OrderBy=Name&OrderByOrder=ASC&CurrentPage=<%CurrentPage%>".
				String_URL = String.Format("{0}{1}&OrderBy={2}&OrderByOrder={3}&CurrentPage={4}", CommonHelper.AttachPageMode2Url(String_URL, PageModeEnum.Paging), mQueryPersistString, System.Web.HttpContext.Current.Server.UrlEncode(mOrderBy), System.Web.HttpContext.Current.Server.UrlEncode(mOrderByOrder), "<%CurrentPage%>");
			
	            String String_URL_Order;
	            String_URL_Order = ThisContextPage;
	            // Sorting URL: the page-mode URL, the persisted string and the current page, with
	            // no OrderBy pair of its own.
	            String_URL_Order = String.Format("{0}{1}&CurrentPage={2}", CommonHelper.AttachPageMode2Url(String_URL_Order, PageModeEnum.OrderBy), mQueryPersistString, mCurrentPage);

				if (mPrintFriendly)
				{
					String_URL = String.Format("{0}&PrintFriendly=true", String_URL);
					String_URL_Order = String.Format("{0}&PrintFriendly=true", String_URL_Order);
				}

				mPortalDataGrid = new PortalComponent.UI.PortalDataPresentation.PortalDataGrid(BaseUrl, mClientImagesLogicalPath, pDataTable, mTitle, mCurrentPage, String_URL, String_URL_Order, mOrderBy, mOrderByOrder);
			}
		}
		/// <summary>
		/// Virtual, so subclasses can replace the markup. It returns "" when no grid was built.
		/// </summary>
		public virtual String Render()
		{
			System.Text.StringBuilder StringBuilder = new System.Text.StringBuilder("");
			if (mPortalDataGrid != null)
			{
				try
				{
					if (RenderUiBookmark) StringBuilder.Append("<a name='UiBookmark' id='UiBookmark'></a>");
					mPortalDataGrid.RenderUiBookmarkOnUrl = RenderUiBookmarkOnUrl;
				    StringBuilder.Append(mPortalDataGrid.Render());
			        // The persisted query is fuscated into a hidden field so the next post can
			        // restore it, and an empty hiddenDeleteItems field is always emitted beside
			        // it.
			        StringBuilder.AppendFormat("<input type='hidden' name='hiddenQueryPersistString' id='hiddenQueryPersistString' value='{0}' />\n", PortalComponent.BL.PortalFuscator.PortalFuscator.Fuscate(mQueryPersistString));
			        StringBuilder.Append("<input type='hidden' id='hiddenDeleteItems' name='hiddenDeleteItems' value='' />");
			        // The delete form takes precedence and also carries any custom buttons.
			        // Otherwise, custom buttons render only when at least one exists.
			        if (mDeleteForm)
			        {
				        PortalComponent.UI.SubmitButton SubmitButton = new PortalComponent.UI.SubmitButton(BaseUrl, new String[1, 2] {{"submitDelete", CommonHelper.GetResourceString("QueryBase_CS_Render_Delete", "删除选定项目")}} , "width='100%' border='0' cellspacing='0' cellpadding='0'");
						SubmitButton.CustomizedButtons = CustomizedButtons;
						StringBuilder.Append(SubmitButton.Render());
			        }
			        else if (CustomizedButtons != null && CustomizedButtons.Count>0)
			        {
				        PortalComponent.UI.SubmitButton SubmitButton = new PortalComponent.UI.SubmitButton();
				        SubmitButton.BaseUrl = BaseUrl;
				        SubmitButton.PlaceHolderTableStyle = "width='100%' border='0' cellspacing='0' cellpadding='0'";
				        SubmitButton.CustomizedButtons = CustomizedButtons;
				        StringBuilder.Append(SubmitButton.Render());
			        }
				}
				catch (System.Exception ex)
				{
					throw ex;
				}
			}
		    return StringBuilder.ToString();
		}
		/// <summary>
		/// Reads the posted delete selections and the persisted query into DeleteList, DeleteItems
		/// and QueryPersistString as a side effect. It returns a new table holding only DeleteList,
		/// which callers can extend before assigning it to StoredProcedureParameterValues.
		/// </summary>
		public PortalHashTable BuildStoredProcedureParameterValues()
		{
			System.Web.HttpRequest HttpRequest = System.Web.HttpContext.Current.Request;

	        PortalHashTable PortalHashTable = new PortalHashTable();

			String String_DeleteList = CommonHelper.ReplaceNullString(HttpRequest.Form["checkDelete"]);
			String String_DeleteItems = CommonHelper.ReplaceNullString(HttpRequest.Form["hiddenDeleteItems"]);
			// Reads back the value Render wrote through Fuscate into "hiddenQueryPersistString".
			String String_QueryPersistString = PortalComponent.BL.PortalFuscator.PortalFuscator.UnFuscate(CommonHelper.ReplaceNullString(HttpRequest.Form["hiddenQueryPersistString"]));

			mDeleteList = String_DeleteList;
			mDeleteItems = String_DeleteItems;
			mQueryPersistString = String_QueryPersistString;

			PortalHashTable.Add("DeleteList", String_DeleteList);
			
			return PortalHashTable;
		}

    #endregion
	}
}
