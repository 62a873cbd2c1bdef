/*
 * Renders each DataSource record as its own table of label/value pairs, with HorizontalRepeat
 * ShowColumns side by side per row. Each ShowColumn fills one slot of two HTML cells, a header and
 * its resolved value, and its Colspan widens it over further slots. A running slot count caps any
 * Colspan that would spill past the current row and pads the last column so the final row is full.
 */
using System;
using System.Data;
using System.Text;

namespace PortalComponent.UI.PortalDataPresentation
{
	public class PortalDataShow : PortalComponentBase
	{
		private DataTable mDataSource;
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

		private int mHorizontalRepeat = 1;
		public int HorizontalRepeat
		{
			get
			{
				return mHorizontalRepeat;
			}
			set
			{
				mHorizontalRepeat = value;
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

		private ShowColumns mShowColumns = new ShowColumns();
		public ShowColumns ShowColumns
		{
			get
			{
				return mShowColumns;
			}
			set
			{
				mShowColumns = value;
			}
		}


		public PortalDataShow()
		{

		}

		public PortalDataShow(DataTable pDataSource, int pHorizontalRepeat, string pTitle)
		{
			mDataSource			= pDataSource;
			mHorizontalRepeat	= pHorizontalRepeat;
			mTitle				= pTitle;
		}

		public PortalDataShow(string pBaseUrl, DataTable pDataSource, int pHorizontalRepeat, string pTitle) : this(pDataSource,pHorizontalRepeat,pTitle)
		{
			BaseUrl				= pBaseUrl;
		}
		
		public string Render()
		{
			StringBuilder myReturnValue = new StringBuilder("");

			myReturnValue.Append(RenderShow());

			return myReturnValue.ToString();
		}

		private string RenderShow()
		{
			StringBuilder myReturnValue = new StringBuilder("");

			// Values below 1 are raised to 1 and stored back in the field.
			if (mHorizontalRepeat < 1) mHorizontalRepeat = 1;

			ShowColumn myShowColumn = null;

			int myRowCounter = 0;
			string myBorderClass = "GridNormal";

			// No records produce an empty string.
			if (mDataSource.Rows.Count == 0)
			{
			}
			else
			{
				foreach (DataRow myRow in mDataSource.Rows)
				{
					// A new table, with the title repeated, is opened for every record.
					myReturnValue.AppendFormat("<table width='{0}' {1}>\n",mWidth,"width='100%' border='0' cellspacing='0' cellpadding='4'");
					//Show Title if there is any.
					if(mTitle.Trim().Length >= 1) myReturnValue.AppendFormat("<tr><th colspan='{0}' style='text-align:left;'>{1}</th></tr>\n",mHorizontalRepeat*2,mTitle);

					myRowCounter++;

					string myTrBegin = ""; 
					string myTrEnd = "";
					string myColSpanAttribute = "";
					string myColContent = "";
					int myBalance = 0;
					int myBalanceToDivideByHorizontalRepeat = 0;
					int myBalanceEnForcedAsMultipleOfHorizontalRepeat = 0;
					int myNotNeededColSpan = 0;
					// Index of the last slot the record will fill; it grows by each Colspan as
					// that Colspan is used.
					int myTotalData = mShowColumns.Count-1; //Length of Colspan in Lenght of mShowColumns going through from i=0 to myTotalData

					for (int i = 0; i <= mShowColumns.Count-1; i++)
					{
						myShowColumn = mShowColumns[i];
						int myOriginalColspan = myShowColumn.Colspan;

						myColContent = myShowColumn.ResolveDataFormatString(myRow);

						// Counts the extra slots left in the current row after this one. With
						// HorizontalRepeat 3 and slot 1 next: ceil(2/3)*3-1-1 = 1, so a Colspan of
						// 5 is cut to 1.
						myNotNeededColSpan = (int)Math.Ceiling((double)(myBalance + 1)/ (double)mHorizontalRepeat)* mHorizontalRepeat -1 - myBalance;

						// The capping and padding change the ShowColumn itself; its original
						// Colspan is put back once the item has been written.
						if (myShowColumn.Colspan > myNotNeededColSpan)
							myShowColumn.Colspan = myNotNeededColSpan;

						myBalanceEnForcedAsMultipleOfHorizontalRepeat			= (int)Math.Ceiling((double)(myTotalData + 1)/ (double)mHorizontalRepeat)* mHorizontalRepeat - 1;

						// Only the last column reaches balance == total, and it is widened to the
						// end of the row. With 4 columns, HorizontalRepeat 3 and no Colspans, the
						// fourth starts at slot 3, the target is ceil(4/3)*3-1 = 5, and its
						// Colspan grows by 2.
						if (myBalance < myBalanceEnForcedAsMultipleOfHorizontalRepeat && myBalance == myTotalData)
							myShowColumn.Colspan += myBalanceEnForcedAsMultipleOfHorizontalRepeat-myBalance; 
						
						if (myBalance % mHorizontalRepeat == 0) 
							myTrBegin = "<tr>\n"; 
						else 
							myTrBegin = "";

						// A row closes when this item's last slot ends a row; in the example
						// above, (3+2+1) % 3 = 0 closes it after the fourth column.
						if ((myBalance + myShowColumn.Colspan+1) % mHorizontalRepeat == 0) 
							myTrEnd	= "</tr>\n\n"; 
						else 
							myTrEnd	= "";

						// A Colspan c makes the value cell span 2c+1 cells: its own cell plus the
						// header and value cells of c more slots.
						if (myShowColumn.Colspan >= 1)	
							myColSpanAttribute = string.Format("colspan='{0}'",myShowColumn.Colspan*2+1);
						else
							myColSpanAttribute = "";

						myReturnValue.Append(myTrBegin);
						if (myShowColumn.Header.Trim().Length >= 1) 
							myReturnValue.AppendFormat("<td class='{0}'>{1}</td><td class='{0}' {2}>{3}</td>\n",myBorderClass,myShowColumn.Header,myColSpanAttribute,myColContent);
						else
							myReturnValue.AppendFormat("<td class='{0}' colspan='{1}'>{2}</td>\n",myBorderClass,(myShowColumn.Colspan+1)*2,myColContent);
						myReturnValue.AppendFormat(myTrEnd);

						// Moves the slot count past this item and every slot its Colspan covered,
						// giving the next item's starting slot.
						myBalance++;
						myBalance += myShowColumn.Colspan;
						myTotalData += myShowColumn.Colspan;
						myShowColumn.Colspan = myOriginalColspan;
					}
					myReturnValue.Append("</table>\n\n");
				}
			}
			return myReturnValue.ToString();
		}
	}
}
