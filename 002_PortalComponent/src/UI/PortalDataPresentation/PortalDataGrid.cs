/*
 * Renders a paged data table as HTML. Render joins the title and header row from RenderGridHeader,
 * one row per DataSource record from RenderGrid, and the closing tag from RenderGridFooter. The
 * header opens the main table and the footer closes it, so the three must stay in this order. Each
 * cell's text comes from its GridColumn's ResolveDataFormatString. A Paging control is appended
 * when the first record's PageCount column shows at least two pages.
 */
using System;
using System.Data;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;

namespace PortalComponent.UI.PortalDataPresentation
{
	public class PortalDataGrid : PortalComponentBase
	{
		/// <summary>
		/// When true, "#UiBookmark" is appended to the paging URL and to every sort link.
		/// </summary>
		public bool RenderUiBookmarkOnUrl = true;

		private string mClientImagesLogicalPath = "";
		public string ClientImagesLogicalPath
		{
			get
			{
				return mClientImagesLogicalPath;
			}
			set
			{
				mClientImagesLogicalPath = value;
			}
		}
		
		private DataTable mDataSource;
		/// <summary>
		/// When this column name is non-blank, records whose value in it equals
		/// RowHighlightCriteriaColumnValue (trimmed, case ignored) are drawn as a blank spacer row.
		/// The column must exist in DataSource.
		/// </summary>
		public string RowHighlightCriteriaColumnName = "";
		public string RowHighlightCriteriaColumnValue = "";
		
		public DataTable DataSource
		{
			get
			{
				return mDataSource;
			}
			set
			{
				mDataSource = value;
			}
		}

		private string mTitle = "";
		public string Title
		{
			get
			{
				return mTitle;
			}
			set
			{
				mTitle = value;
			}
		}

		private string mWidth = "100%";
		public string Width
		{
			get
			{
				return mWidth;
			}
			set
			{
				mWidth = value;
			}
		}

		/// <summary>
		/// Page number handed to Paging; it starts at 1.
		/// </summary>
		private int mCurrentPage = 1;
		public int CurrentPage
		{
			get
			{
				return mCurrentPage;
			}
			set
			{
				mCurrentPage = value;
			}
		}

		private string mPageNavigationUrl = "";
		public string PageNavigationUrl
		{
			get
			{
				return mPageNavigationUrl;
			}
			set
			{
				mPageNavigationUrl = value;
			}
		}

		/// <summary>
		/// Sort links append "&amp;OrderBy=..." to this URL, so it should already contain a query
		/// string.
		/// </summary>
		private string mOrderByUrl = "";
		public string OrderByUrl
		{
			get
			{
				return mOrderByUrl;
			}
			set
			{
				mOrderByUrl = value;
			}
		}

		/// <summary>
		/// Compared with each column's OrderBy, ignoring case and surrounding spaces, to decide
		/// which header shows an active icon.
		/// </summary>
		private string mActiveOrderBy = "";
		public string ActiveOrderBy
		{
			get
			{
				return mActiveOrderBy;
			}
			set
			{
				mActiveOrderBy = value;
			}
		}

		/// <summary>
		/// Only "asc" or "desc", in any case, marks an icon active; any other value leaves both
		/// icons inactive.
		/// </summary>
		private string mActiveOrderByOrder = "";
		public string ActiveOrderByOrder
		{
			get
			{
				return mActiveOrderByOrder;
			}
			set
			{
				mActiveOrderByOrder = value;
			}
		}

		private GridColumns mGridColumns = new GridColumns();
		public GridColumns GridColumns
		{
			get
			{
				return mGridColumns;
			}
			set
			{
				mGridColumns = value;
			}
		}

		public PortalDataGrid()
		{

		}

		public PortalDataGrid(DataTable pDataSource, string pTitle)
		{
			mDataSource	= pDataSource;
			mTitle		= pTitle;
		}
		
		public PortalDataGrid(string pBaseUrl,string pClientImagesLogicalPath, DataTable pDataSource, string pTitle) : this(pDataSource,pTitle)
		{
			BaseUrl					= pBaseUrl;
			mClientImagesLogicalPath= pClientImagesLogicalPath;
		}

		public PortalDataGrid(string pBaseUrl, string pClientImagesLogicalPath, DataTable pDataSource, string pTitle, int pCurrentPage, string pPageNavigationUrl, string pOrderByUrl) : this(pBaseUrl,pClientImagesLogicalPath,pDataSource,pTitle)
		{
			mCurrentPage		= pCurrentPage;
			mPageNavigationUrl	= pPageNavigationUrl;
			mOrderByUrl			= pOrderByUrl;
		}

		public PortalDataGrid(string pBaseUrl, string pClientImagesLogicalPath, DataTable pDataSource, string pTitle, int pCurrentPage, string pPageNavigationUrl, string pOrderByUrl, string pActiveOrderBy, string pActiveOrderByOrder) : this(pBaseUrl, pClientImagesLogicalPath, pDataSource, pTitle, pCurrentPage, pPageNavigationUrl, pOrderByUrl)
		{
			mActiveOrderBy = pActiveOrderBy;
			mActiveOrderByOrder = pActiveOrderByOrder;
		}


		public string Render()
		{
			StringBuilder myReturnValue = new StringBuilder("");
			myReturnValue.Append(RenderGridHeader());
			// RenderGrid reads DataSource.Rows, so a null DataSource throws here.
			myReturnValue.Append(RenderGrid());
			myReturnValue.Append(RenderGridFooter());

			int myPageCount = 0;
			try
			{
				// Any failure here, such as no rows, no PageCount column or a non-numeric value,
				// leaves the count at 0, so no page links are drawn.
				myPageCount = Int32.Parse(mDataSource.Rows[0]["PageCount"].ToString());
			}
			catch
			{
				myPageCount = 0;
			}
			
			// The suffix is written back to the field, and the end-of-string check stops a second
			// Render call from adding it twice; for example "list.aspx?p=2" becomes
			// "list.aspx?p=2#UiBookmark".
			if (RenderUiBookmarkOnUrl && !Regex.IsMatch(mPageNavigationUrl,"#UiBookmark$",RegexOptions.IgnoreCase)) mPageNavigationUrl = string.Format("{0}#UiBookmark",mPageNavigationUrl);

			if (myPageCount >= 2) // Do any pagination only if the number of pages is greater or equal than 2
			{
				Paging myPaging = new Paging(BaseUrl,mClientImagesLogicalPath,mWidth,myPageCount,mPageNavigationUrl);
				myPaging.CurrentPage = mCurrentPage;
				myReturnValue.Append(myPaging.Render());
			}
			else
			{
				// With 0 or 1 pages, an empty bordered paging strip holding only a non-breaking
				// space is rendered in place of the page links.
				PortalRoundCornerGrid myPaginationCornerBorder = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.Paging,"&nbsp;"); 
				myReturnValue.Append(myPaginationCornerBorder.Render());
			}
			
			return myReturnValue.ToString();
		}

		private string RenderGridHeader()
		{
			System.Text.StringBuilder myReturnValue = new StringBuilder("");
			string myOrderByLink="";
			string myOrderByLinkAsc="";
			string myOrderByLinkDesc="";
			string myOrderByIconAsc="";
			string myOrderByIconDesc="";

			int myColumnCount = mGridColumns.Count;

			GridColumn myGridColumn = null;

			// The title table is emitted only for a non-blank title.
			if (mTitle.Trim().Length > 0)
			{
				myReturnValue.AppendFormat("<table width='{0}' {1}>\n",mWidth,"width='100%' border='0' cellspacing='0' cellpadding='0'");
				myReturnValue.AppendFormat("<tr><td style='text-align:left;font-weight:bold;'>{0}</td></tr>\n",mTitle);
				myReturnValue.Append("</table>");
			}

			PortalRoundCornerGrid myGridHeaderTopCornerBorder = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridHeaderCap,""); 
			myReturnValue.Append(myGridHeaderTopCornerBorder.Render());

			// This table stays open: RenderGrid adds its rows and RenderGridFooter closes it.
			myReturnValue.AppendFormat("<table width='{0}' {1}>\n",mWidth,"width='100%' border='0' cellspacing='0' cellpadding='6'");
			myReturnValue.Append("<tr>\n");
			for (int i = 0; i <= myColumnCount-1; i++)
			{
				myGridColumn = mGridColumns[i];
				
				if (myGridColumn.OrderBy.Trim().Length >= 1)
				{
					// Example: OrderBy "Name", ActiveOrderBy " name " and ActiveOrderByOrder
					// "DESC" give the active descending icon and the inactive ascending one.
					if ((myGridColumn.OrderBy.Trim().ToLower() == mActiveOrderBy.Trim().ToLower()) && (myGridColumn.OrderBy.Trim().Length >= 1))
					{
						if (mActiveOrderByOrder.Trim().ToLower() == "asc")
						{
							myOrderByIconAsc = CommonHelper.SystemElementActiveOrderByAscIconNaming();
							myOrderByIconDesc = CommonHelper.SystemElementInActiveOrderByDescIconNaming();
						}
						else if (mActiveOrderByOrder.Trim().ToLower() == "desc")
						{
							myOrderByIconDesc = CommonHelper.SystemElementActiveOrderByDescIconNaming();
							myOrderByIconAsc = CommonHelper.SystemElementInActiveOrderByAscIconNaming();
						}
						else
						{
							myOrderByIconAsc = CommonHelper.SystemElementInActiveOrderByAscIconNaming();
							myOrderByIconDesc = CommonHelper.SystemElementInActiveOrderByDescIconNaming();
						}
					}
					else
					{
						myOrderByIconAsc = CommonHelper.SystemElementInActiveOrderByAscIconNaming();
						myOrderByIconDesc = CommonHelper.SystemElementInActiveOrderByDescIconNaming();
					}
					
					string myUiBookmark = "";
					if (RenderUiBookmarkOnUrl) myUiBookmark = "#UiBookmark";

					// With OrderByUrl "list.aspx?p=1" and OrderBy "Name", the ascending href is
					// "list.aspx?p=1&OrderBy=Name&OrderByOrder=ASC#UiBookmark" before escaping.
					// The sort key is URL-encoded through HttpContext.Current, so this needs a
					// live HTTP request.
					myOrderByLinkAsc = string.Format("<a class='Icon' href='{0}&OrderBy={1}&OrderByOrder=ASC{2}'><img style='border:solid 0px black;margin-left:5px;' src='{3}{4}' alt='ASC' title='ASC' /></a>", 
						CommonHelper.HtmlEscape(mOrderByUrl),
						CommonHelper.HtmlEscape(HttpContext.Current.Server.UrlEncode(myGridColumn.OrderBy.Trim())),
						myUiBookmark,
						CommonHelper.HtmlEscape(mClientImagesLogicalPath),
						CommonHelper.HtmlEscape(myOrderByIconAsc)
						);

					myOrderByLinkDesc = string.Format("<a class='Icon' href='{0}&OrderBy={1}&OrderByOrder=DESC{2}'><img style='border:solid 0px black;margin-left:1px;' src='{3}{4}' alt='DESC' title='DESC' /></a>", 
						CommonHelper.HtmlEscape(mOrderByUrl),
						CommonHelper.HtmlEscape(HttpContext.Current.Server.UrlEncode(myGridColumn.OrderBy.Trim())),
						myUiBookmark,
						CommonHelper.HtmlEscape(mClientImagesLogicalPath),
						CommonHelper.HtmlEscape(myOrderByIconDesc)
						);

					// The header text is followed directly by the ascending link and then the
					// descending link.
					myOrderByLink = string.Format("{0}{1}{2}", myGridColumn.Header, myOrderByLinkAsc, myOrderByLinkDesc);
				}
				else
				{
					myOrderByLink	= myGridColumn.Header;
				}
				
				string myCellStyle ="";
				// The first header cell gets the position code "BL", or "BLR" when it is the only
				// column; the last gets "BR" and the rest "B". Each cell also gets the column's
				// width and no wrapping.
				if (i == 0)
				{
					if (myColumnCount == 1)
						myCellStyle	= CommonHelper.TableCellBorderWidthStyle("BLR",string.Format("width:{0};white-space:nowrap;",myGridColumn.Width.Trim()));
					else
						myCellStyle	= CommonHelper.TableCellBorderWidthStyle("BL",string.Format("width:{0};white-space:nowrap;",myGridColumn.Width.Trim()));
				}
				else if (i == myColumnCount-1)
					myCellStyle		= CommonHelper.TableCellBorderWidthStyle("BR",string.Format("width:{0};white-space:nowrap;",myGridColumn.Width.Trim()));
				else
					myCellStyle		= CommonHelper.TableCellBorderWidthStyle("B",string.Format("width:{0};white-space:nowrap;",myGridColumn.Width.Trim()));

				myReturnValue.AppendFormat("<td class='GridTitle' {0}><span style='position:relative;top:-2px'>{1}</span></td>\n",myCellStyle,myOrderByLink);

			}
			myReturnValue.Append("</tr>\n");
			
			return myReturnValue.ToString();
		}

		private string RenderGridFooter()
		{
			System.Text.StringBuilder myReturnValue = new StringBuilder("");

			myReturnValue.Append("</table>\n\n");

			return myReturnValue.ToString();
		}

		private string RenderGrid()
		{
			System.Text.StringBuilder myReturnValue = new StringBuilder("");

			int myColumnCount = mGridColumns.Count;
			string myBorderClass = "";
			string myFinalCellClass = "";

			GridColumn myGridColumn = null;

			// An empty table yields a single "No Records Returned" row that spans every column.
			if (mDataSource.Rows.Count == 0)
			{
				myReturnValue.Append("<tr>\n");
				myReturnValue.AppendFormat("<td class='GridNormal' colspan='{0}' {1}>No Records Returned</td>",myColumnCount,CommonHelper.TableCellBorderWidthStyle("BLR"));
				myReturnValue.Append("</tr>\n\n");
			}
			else
			{
				int mRowCounter = -1;
				bool myFirstHeaderRow;	//Indicate that this is the header row which we need to draw a separation for the header and other rows using empty row.

				foreach (DataRow myRow in mDataSource.Rows)
				{
					mRowCounter++;

					myFirstHeaderRow = false;
					// Rows matching the highlight criteria set this flag; they then get GridTitle
					// border classes and blank 10-pixel cells instead of content.
					if (RowHighlightCriteriaColumnName.Trim().Length > 0 && CommonHelper.ReplaceNullString(myRow[RowHighlightCriteriaColumnName].ToString()).Trim().ToLower() == RowHighlightCriteriaColumnValue.Trim().ToLower()) myFirstHeaderRow = true;

					myReturnValue.Append("<tr>\n");

					for (int i = 0; i <= myColumnCount-1; i++)
					{
						// The class prefix is GridNormal, or GridTitle on highlight rows. The
						// suffix is LR for a single column, L for the first column, R for the last
						// and none in between; the last record follows the same choice.
						if (mRowCounter != mDataSource.Rows.Count-1)
						{
							if (i == 0)
							{
								if (myColumnCount == 1)
									if (!myFirstHeaderRow) myBorderClass = "GridNormalGridLR";
									else myBorderClass = "GridTitleGridLR";
								else
									if (!myFirstHeaderRow) myBorderClass = "GridNormalGridL";
									else myBorderClass = "GridTitleGridL";
							}
							else if (i == myColumnCount-1)
								if (!myFirstHeaderRow) myBorderClass = "GridNormalGridR";
								else myBorderClass = "GridTitleGridR";
							else
								if (!myFirstHeaderRow) myBorderClass = "GridNormalGrid";
								else myBorderClass = "GridTitleGrid";
						}
						else
						{
							if (i == 0)
							{
								if (myColumnCount == 1)
									if (!myFirstHeaderRow) myBorderClass = "GridNormalGridLR";
									else myBorderClass = "GridTitleGridLR";
								else
									if (!myFirstHeaderRow) myBorderClass = "GridNormalGridL";
									else myBorderClass = "GridTitleGridL";
							}
							else if (i == myColumnCount-1)
								if (!myFirstHeaderRow) myBorderClass = "GridNormalGridR";
								else myBorderClass = "GridTitleGridR";
							else
								if (!myFirstHeaderRow) myBorderClass = "GridNormalGrid";
								else myBorderClass = "GridTitleGrid";

						}
						
						myGridColumn	= mGridColumns[i];
						// A column's own non-blank Class replaces the border class for every cell
						// in that column.
						myFinalCellClass = myGridColumn.Class.Trim();
						if (myFinalCellClass.Length == 0) myFinalCellClass = myBorderClass;
						
						string myCellContent = myGridColumn.ResolveDataFormatString(myRow);
						// Blank results become &nbsp; so the cell is not left empty.
						if (myCellContent.Trim().Length == 0) myCellContent = "&nbsp;";

						if (!myFirstHeaderRow)
							myReturnValue.AppendFormat("<td class='{0}'>{1}</td>\n",myFinalCellClass,myCellContent);
						else
							myReturnValue.AppendFormat("<td class='{0}' style='height:10px;line-height:10px;font-size:1px;'>&nbsp;</td>\n",myFinalCellClass);
					}
					myReturnValue.Append("</tr>\n\n");
				}

			}
			return myReturnValue.ToString();
		}
	}
}
