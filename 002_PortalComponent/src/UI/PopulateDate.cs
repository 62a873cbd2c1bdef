/*
 * Produces the <option> elements for year, month, day, hour, minute, second and quarter
 * drop-downs, marking the one that matches SelectedDate as selected. Each method loops over a
 * fixed range and appends a localized unit suffix to the label. On any exception it returns a
 * single selected option with value 0 whose text is the exception message. The caller supplies the
 * surrounding <select> tags.
 */
namespace PortalComponent.UI
{
	using System;
	using System.Text;

	using PortalComponent.BL.Portal;

	public class PopulateDate : PortalComponentBase
	{		
		[WebControlFriendlyProperty(false, 2)]		
		public DateTime SelectedDate
		{
			get{return mSelectedDate;}
			set{mSelectedDate = value;}
		}

			
		/// <summary>
		/// The parameterless constructor sets this to today's date at midnight, so the hour, minute
		/// and second lists preselect 0.
		/// </summary>
		private	DateTime mSelectedDate;


		public PopulateDate()
		{
			mSelectedDate = System.DateTime.Today;
		}
			

		public PopulateDate(DateTime pSelectedDate)
		{
			mSelectedDate = pSelectedDate;
		}
	

 	//
		// User controls to perform functions
 	//


		public string PopulateYear()
		{
			StringBuilder tHtmlBuilder = new StringBuilder("");
			string tSelected = "";
			try
			{
				// The year bounds come from the YearScopeStart and YearScopeEnd options, with 1753
				// and 9999 given to ReplaceNullInt as fallbacks. With those fallbacks the list has
				// 8247 entries.
				int h1 = CommonHelper.ReplaceNullInt(CommonHelper.GetOption("YearScopeStart"), 1753);
				int h2 = CommonHelper.ReplaceNullInt(CommonHelper.GetOption("YearScopeEnd"), 9999);
				int tSelectedYear = mSelectedDate.Year;

				for (int iYear = h1; iYear <= h2; iYear++)
				{
					// If the selected year lies outside the configured range, no option gets the
					// selected attribute.
					if (iYear == tSelectedYear) tSelected = "selected"; else tSelected = "";
					// Value and label both carry the year number; only the label gets the unit
					// suffix from GetResourceString.
					tHtmlBuilder.AppendFormat("<option value='{0}' {1}>{2}{3}</option>\n", iYear, tSelected, iYear, CommonHelper.GetResourceString("PopulateDate_CS_Year", "年"));
				}
			}
			catch (Exception ex)
			{
				tHtmlBuilder.AppendFormat("<option value='0' selected>{0}</option>\n", ex.Message);
			}

			return tHtmlBuilder.ToString();
		}


		public string PopulateMonth()
		{
			StringBuilder tHtmlBuilder = new StringBuilder("");
			string tSelected = "";
			try
			{
				int h1 = 1;
				int h2 = 12;
				int tSelectedMonth = mSelectedDate.Month;

				for (int iMonth = h1; iMonth <= h2; iMonth++)
				{
					if (iMonth == tSelectedMonth) tSelected = "selected"; else tSelected = "";
					tHtmlBuilder.AppendFormat("<option value='{0}' {1}>{2}{3}</option>\n", iMonth, tSelected, iMonth, CommonHelper.GetResourceString("PopulateDate_CS_Month", "月"));
				}
			}
			catch (Exception ex)
			{
				tHtmlBuilder.AppendFormat("<option value='0' selected>{0}</option>\n", ex.Message);
			}

			return tHtmlBuilder.ToString();
		}

		
		public string PopulateDay()
		{
			StringBuilder tHtmlBuilder = new StringBuilder("");
			string tSelected = "";
			try
			{
				int h1 = 1;
				// The range is 1 to 31 for every month; the length of the selected month is not
				// consulted.
				int h2 = 31;
				int tSelectedDay = mSelectedDate.Day;

				for (int iDay = h1; iDay <= h2; iDay++)
				{
					if (iDay == tSelectedDay) tSelected = "selected"; else tSelected = "";
					tHtmlBuilder.AppendFormat("<option value='{0}' {1}>{2}{3}</option>\n", iDay, tSelected, iDay, CommonHelper.GetResourceString("PopulateDate_CS_Day", "日"));
				}
			}
			catch (Exception ex)
			{
				tHtmlBuilder.AppendFormat("<option value='0' selected>{0}</option>\n", ex.Message);
			}

			return tHtmlBuilder.ToString();
		}
		
		
		public string PopulateHour()
		{
			StringBuilder tHtmlBuilder = new StringBuilder("");
			string tSelected = "";
			try
			{
				// Hours use the 24-hour range 0 to 23, matching DateTime.Hour.
				int h1 = 0;
				int h2 = 23;
				int tSelectedHour = mSelectedDate.Hour;

				for (int iHour = h1; iHour <= h2; iHour++)
				{
					if (iHour == tSelectedHour) tSelected = "selected"; else tSelected = "";
					tHtmlBuilder.AppendFormat("<option value='{0}' {1}>{2}{3}</option>\n", iHour, tSelected, iHour, CommonHelper.GetResourceString("PopulateDate_CS_Hour", "时"));
				}
			}
			catch (Exception ex)
			{
				tHtmlBuilder.AppendFormat("<option value='0' selected>{0}</option>\n", ex.Message);
			}

			return tHtmlBuilder.ToString();
		}
		
		
		public string PopulateMinute()
		{
			StringBuilder tHtmlBuilder = new StringBuilder("");
			string tSelected = "";
			try
			{
				int h1 = 0;
				int h2 = 59;
				int tSelectedMinute = mSelectedDate.Minute;

				for (int iMinute = h1; iMinute <= h2; iMinute++)
				{
					if (iMinute == tSelectedMinute) tSelected = "selected"; else tSelected = "";
					tHtmlBuilder.AppendFormat("<option value='{0}' {1}>{2}{3}</option>\n", iMinute, tSelected, iMinute, CommonHelper.GetResourceString("PopulateDate_CS_Minute", "分"));
				}
			}
			catch (Exception ex)
			{
				tHtmlBuilder.AppendFormat("<option value='0' selected>{0}</option>\n", ex.Message);
			}

			return tHtmlBuilder.ToString();
		}

		
		public string PopulateSecond()
		{
			StringBuilder tHtmlBuilder = new StringBuilder("");
			string tSelected = "";
			try
			{
				int h1 = 0;
				int h2 = 59;
				int tSelectedSecond = mSelectedDate.Second;

				for (int iSecond = h1; iSecond <= h2; iSecond++)
				{
					if (iSecond == tSelectedSecond) tSelected = "selected"; else tSelected = "";
					tHtmlBuilder.AppendFormat("<option value='{0}' {1}>{2}{3}</option>\n", iSecond, tSelected, iSecond, CommonHelper.GetResourceString("PopulateDate_CS_Second", "秒"));
				}
			}
			catch (Exception ex)
			{
				tHtmlBuilder.AppendFormat("<option value='0' selected>{0}</option>\n", ex.Message);
			}

			return tHtmlBuilder.ToString();
		}
		
		
		public string PopulateQuarter()
		{
			StringBuilder tHtmlBuilder = new StringBuilder("");
			string tSelected = "";
			try
			{
				int h1 = 1;
				int h2 = 4;
				// The quarter is computed from the month rather than stored.
				int tSelectedQuarter = GetQuarter(mSelectedDate.Month);

				for (int iQuarter = h1; iQuarter <= h2; iQuarter++)
				{
					if (iQuarter == tSelectedQuarter) tSelected = "selected"; else tSelected = "";
					tHtmlBuilder.AppendFormat("<option value='{0}' {1}>{2}{3}</option>\n", iQuarter, tSelected, iQuarter, CommonHelper.GetResourceString("PopulateDate_CS_Quarter", "季度"));
				}
			}
			catch (Exception ex)
			{
				tHtmlBuilder.AppendFormat("<option value='0' selected>{0}</option>\n", ex.Message);
			}

			return tHtmlBuilder.ToString();
		}
		
		
		/// <summary>
		/// Maps a month to its quarter by dividing by 3.0 and rounding up. Month 5 gives 1.67,
		/// which becomes 2; month 3 gives exactly 1; month 12 gives 4.
		/// </summary>
		public int GetQuarter(int pMonth)
		{
			return (int)Math.Ceiling(pMonth/3.0);
		}

	}
}
