/*
 * Renders one or more HTML select elements for picking parts of a date or time, and returns them
 * as markup text. DatePartEnum decides which parts appear. Each part becomes its own select, named
 * and identified as "select" plus Name plus a part suffix. The single Year, Month, Day and Quarter
 * modes are the exception and use no suffix. Option lists come from a PopulateDate helper built
 * over PostBackValue, and every select shares the same width style, client event text, extra
 * attributes, key validation handler and optional checkbox click handler. Properties or
 * constructors set the state first; Render then reads it and, if a PortalTableElement is set,
 * wraps the markup in it.
 */
using System;
using System.Text;

namespace PortalComponent.UI.PortalInput
{
	public class PortalSelectDate:PortalComponentBase
	{
		/// <summary>
		/// Defaults to the three-part year, month, day layout; Render also falls back to that
		/// layout for any enum value it has no branch for.
		/// </summary>
		private DatePartEnum mDatePartEnum = DatePartEnum.YearMonthDay;
		private string mName = "";
		private string mWidth = "";
		/// <summary>
		/// Inserted verbatim into each select tag as attribute text, so it has to be well-formed
		/// attribute markup such as an onchange handler.
		/// </summary>
		private string mClientSideEvent = "";
		/// <summary>
		/// Also inserted verbatim into each select tag, right after ClientSideEvent.
		/// </summary>
		private string mMiscProperty = "";
		/// <summary>
		/// When true, Render adds an extra option with value 0 and text * after the generated
		/// options of every select it writes.
		/// </summary>
		private bool mWildCard = false;
		/// <summary>
		/// Optional wrapper; when it is null, Render returns the bare select markup.
		/// </summary>
		private PortalTableElement mPortalTableElement = null;
		/// <summary>
		/// Initialised to the date the object is built; Render hands it to the PopulateDate
		/// instance that builds every option list.
		/// </summary>
		private DateTime mPostBackValue = DateTime.Today;

		/// <summary>
		/// A change made after construction takes effect on the next Render call, since Render
		/// reads the field each time.
		/// </summary>
		public DatePartEnum DatePartEnum
		{
			get{return mDatePartEnum;}
			set{mDatePartEnum = value;}
		}
		public string Name
		{
			get{return mName;}
			set{mName = value;}
		}
		public string Width
		{
			get{return mWidth;}
			set{mWidth = value;}
		}
		public string ClientSideEvent
		{
			get{return mClientSideEvent;}
			set{mClientSideEvent = value;}
		}
		public string MiscProperty
		{
			get{return mMiscProperty;}
			set{mMiscProperty = value;}
		}
		public bool WildCard
		{
			get{return mWildCard;}
			set{mWildCard = value;}
		}
		public PortalTableElement	PortalTableElement
		{
			get{return mPortalTableElement;}
			set{mPortalTableElement = value;}
		}
		public DateTime PostBackValue
		{
			get{return mPostBackValue;}
			set{mPostBackValue = value;}
		}
		/// <summary>
		/// Matches the rendered name and id only in the Year, Month, Day and Quarter modes; other
		/// modes append a suffix, so with Name Start and YearMonth the elements are selectStartYear
		/// and selectStartMonth, not selectStart. It reads mName as stored, so it reflects Render's
		/// trimming only after Render has run.
		/// </summary>
		public string ClientSideName
		{
			get{return string.Format("select{0}",mName);}
		}

		/// <summary>
		/// Leaves every field at its initializer; the string fields start empty rather than null,
		/// which Render relies on because it calls Trim on each of them.
		/// </summary>
		public PortalSelectDate(){}

		/// <summary>
		/// Base overload that every other parameterised constructor eventually chains to; it stores
		/// mode, name and width as given, without trimming or checking them.
		/// </summary>
		public PortalSelectDate(DatePartEnum	pDatePartEnum,string	pName,string	pWidth)
		{
			mDatePartEnum = pDatePartEnum;
			mName = pName;
			mWidth = pWidth;
		}
		/// <summary>
		/// The remaining overloads each chain to a shorter one and set one more field, so an
		/// argument passed to any overload lands in the same field the matching property would set.
		/// </summary>
		public PortalSelectDate(DatePartEnum	pDatePartEnum,string	pName,string	pWidth,bool	pWildCard):this(pDatePartEnum,pName,pWidth)
		{
			mWildCard = pWildCard;
		}
		public PortalSelectDate(DatePartEnum	pDatePartEnum,string	pName,string	pWidth,PortalTableElement	pPortalTableElement):this(pDatePartEnum,pName,pWidth)
		{
			mPortalTableElement = pPortalTableElement;
		}
		public PortalSelectDate(DatePartEnum	pDatePartEnum,string	pName,string	pWidth,DateTime	pPostBackValue):this(pDatePartEnum,pName,pWidth)
		{
			mPostBackValue = pPostBackValue;
		}
		public PortalSelectDate(DatePartEnum	pDatePartEnum,string	pName,string	pWidth,string	pClientSideEvent,string	pMiscProperty):this(pDatePartEnum,pName,pWidth)
		{
			mClientSideEvent = pClientSideEvent;
			mMiscProperty = pMiscProperty;
		}
		public PortalSelectDate(DatePartEnum	pDatePartEnum,string	pName,string	pWidth,bool	pWildCard,PortalTableElement	pPortalTableElement):this(pDatePartEnum,pName,pWidth,pWildCard)
		{
			mPortalTableElement = pPortalTableElement;
		}
		public PortalSelectDate(DatePartEnum	pDatePartEnum,string	pName,string	pWidth,bool	pWildCard,DateTime	pPostBackValue):this(pDatePartEnum,pName,pWidth,pWildCard)
		{
			mPostBackValue = pPostBackValue;
		}
		public PortalSelectDate(DatePartEnum	pDatePartEnum,string	pName,string	pWidth,PortalTableElement	pPortalTableElement,DateTime	pPostBackValue):this(pDatePartEnum,pName,pWidth,pPortalTableElement)
		{
			mPostBackValue = pPostBackValue;
		}
		public PortalSelectDate(DatePartEnum	pDatePartEnum,string	pName,string	pWidth,string	pClientSideEvent,string	pMiscProperty,bool	pWildCard):this(pDatePartEnum,pName,pWidth,pClientSideEvent,pMiscProperty)
		{
			mWildCard = pWildCard;
		}
		public PortalSelectDate(DatePartEnum	pDatePartEnum,string	pName,string	pWidth,string	pClientSideEvent,string	pMiscProperty,PortalTableElement	pPortalTableElement):this(pDatePartEnum,pName,pWidth,pClientSideEvent,pMiscProperty)
		{
			mPortalTableElement = pPortalTableElement;
		}
		public PortalSelectDate(DatePartEnum	pDatePartEnum,string	pName,string	pWidth,string	pClientSideEvent,string	pMiscProperty,DateTime	pPostBackValue):this(pDatePartEnum,pName,pWidth,pClientSideEvent,pMiscProperty)
		{
			mPostBackValue = pPostBackValue;
		}
		public PortalSelectDate(DatePartEnum	pDatePartEnum,string	pName,string	pWidth,bool	pWildCard,PortalTableElement	pPortalTableElement,DateTime	pPostBackValue):this(pDatePartEnum,pName,pWidth,pWildCard,pPortalTableElement)
		{
			mPostBackValue = pPostBackValue;
		}
		public PortalSelectDate(DatePartEnum	pDatePartEnum,string	pName,string	pWidth,string	pClientSideEvent,string	pMiscProperty,bool	pWildCard,PortalTableElement	pPortalTableElement):this(pDatePartEnum,pName,pWidth,pClientSideEvent,pMiscProperty,pWildCard)
		{
			mPortalTableElement = pPortalTableElement;
		}
		public PortalSelectDate(DatePartEnum	pDatePartEnum,string	pName,string	pWidth,string	pClientSideEvent,string	pMiscProperty,bool	pWildCard,DateTime	pPostBackValue):this(pDatePartEnum,pName,pWidth,pClientSideEvent,pMiscProperty,pWildCard)
		{
			mPostBackValue = pPostBackValue;
		}
		public PortalSelectDate(DatePartEnum	pDatePartEnum,string	pName,string	pWidth,string	pClientSideEvent,string	pMiscProperty,PortalTableElement	pPortalTableElement,DateTime	pPostBackValue):this(pDatePartEnum,pName,pWidth,pClientSideEvent,pMiscProperty,pPortalTableElement)
		{
			mPostBackValue = pPostBackValue;
		}
		public PortalSelectDate(DatePartEnum	pDatePartEnum,string	pName,string	pWidth,string	pClientSideEvent,string	pMiscProperty,bool	pWildCard,PortalTableElement	pPortalTableElement,DateTime	pPostBackValue):this(pDatePartEnum,pName,pWidth,pClientSideEvent,pMiscProperty,pWildCard,pPortalTableElement)
		{
			mPostBackValue = pPostBackValue;
		}

		/// <summary>
		/// Builds the markup in one pass. It trims the stored strings in place and precomputes the
		/// optional attribute fragments. It then appends one select per date part chosen by
		/// mDatePartEnum and finally wraps the result in mPortalTableElement when present.
		/// pCheckBox2AutoCheck may be null, in which case no onclick attribute is written.
		/// </summary>
		public string Render(PortalCheckBox	pCheckBox2AutoCheck)
		{
			StringBuilder ss = new StringBuilder("");
			StringBuilder selectTImeString = new StringBuilder("");
			// One PopulateDate instance supplies the option markup for every part rendered in this
			// call.
			PopulateDate datePartOptionPopulater = new PopulateDate(mPostBackValue);
			string widthHtml = "";
			// Added to every select regardless of mode; it calls a client-side function by name,
			// so that function has to be defined on the page for key presses to work.
			string inputValidHtml = "onkeydown='javascript:return CharactorNumberInputValidate(event,false)'";
			string checkBox2AutoCheckHtml = "";
			string wildCardOption = "";
			string endOfSelectTag = "</select>";

			// Trimming writes back into the fields, so values read afterwards through the
			// properties are the trimmed ones; a null set through a property or constructor would
			// throw here.
			mName = mName.Trim();
			mWidth =mWidth.Trim();
			mClientSideEvent = mClientSideEvent.Trim();
			mMiscProperty = mMiscProperty.Trim();

			// An empty width adds no style attribute; for example a width of 120px becomes
			// style='width:120px'.
			if(mWidth.Length != 0)
				widthHtml =  string.Format("style='width:{0}'",mWidth);

			// The checkbox's ClientSideName is inserted without quotes, so the script receives it
			// as a bare identifier, with the select itself passed as this.
			if(pCheckBox2AutoCheck != null)
				checkBox2AutoCheckHtml = string.Format("onclick='javascript:CheckBoxAutoCheck({0},this)'",pCheckBox2AutoCheck.ClientSideName);

			// Built once and reused, so in a multi-part mode each select gets its own * option.
			if(mWildCard)
				wildCardOption = "<option value='0'>*</option>";

			if(mDatePartEnum == DatePartEnum.Year)
			{
				// Every select tag uses the same six placeholders; an empty fragment only leaves
				// extra spaces inside the tag, which HTML ignores.
				selectTImeString.AppendFormat("<select name='select{0}' id='select{0}' {1} {2} {3} {4} {5}>\n",mName,widthHtml,mClientSideEvent,mMiscProperty,inputValidHtml,checkBox2AutoCheckHtml);
				// The generated options come first, then the wildcard option, a newline and the
				// closing tag.
				selectTImeString.AppendFormat("{0}{1}\n{2}",datePartOptionPopulater.PopulateYear(),wildCardOption,endOfSelectTag);
			}
			else if(mDatePartEnum == DatePartEnum.Month)
			{
				selectTImeString.AppendFormat("<select name='select{0}' id='select{0}' {1} {2} {3} {4} {5}>\n",mName,widthHtml,mClientSideEvent,mMiscProperty,inputValidHtml,checkBox2AutoCheckHtml);
				selectTImeString.AppendFormat("{0}{1}\n{2}",datePartOptionPopulater.PopulateMonth(),wildCardOption,endOfSelectTag);
			}
			else if(mDatePartEnum == DatePartEnum.Day)
			{
				selectTImeString.AppendFormat("<select name='select{0}' id='select{0}' {1} {2} {3} {4} {5}>\n",mName,widthHtml,mClientSideEvent,mMiscProperty,inputValidHtml,checkBox2AutoCheckHtml);
				selectTImeString.AppendFormat("{0}{1}\n{2}",datePartOptionPopulater.PopulateDay(),wildCardOption,endOfSelectTag);
			}
			else if(mDatePartEnum == DatePartEnum.Quarter)
			{
				selectTImeString.AppendFormat("<select name='select{0}' id='select{0}' {1} {2} {3} {4} {5}>\n",mName,widthHtml,mClientSideEvent,mMiscProperty,inputValidHtml,checkBox2AutoCheckHtml);
				selectTImeString.AppendFormat("{0}{1}\n{2}",datePartOptionPopulater.PopulateQuarter(),wildCardOption,endOfSelectTag);
			}
			else if(mDatePartEnum == DatePartEnum.YearMonth)
			{
				// Two-part modes emit sibling selects in a fixed order, year before month here,
				// each with a part suffix; with Name Start this gives selectStartYear followed by
				// selectStartMonth.
				selectTImeString.AppendFormat("<select name='select{0}Year' id='select{0}Year' {1} {2} {3} {4} {5}>\n",mName,widthHtml,mClientSideEvent,mMiscProperty,inputValidHtml,checkBox2AutoCheckHtml);
				selectTImeString.AppendFormat("{0}{1}\n{2}",datePartOptionPopulater.PopulateYear(),wildCardOption,endOfSelectTag);
				selectTImeString.AppendFormat("<select name='select{0}Month' id='select{0}Month' {1} {2} {3} {4} {5}>\n",mName,widthHtml,mClientSideEvent,mMiscProperty,inputValidHtml,checkBox2AutoCheckHtml);
				selectTImeString.AppendFormat("{0}{1}\n{2}",datePartOptionPopulater.PopulateMonth(),wildCardOption,endOfSelectTag);
			}
			else if(mDatePartEnum == DatePartEnum.MonthDay)
			{
				// Month comes before day, and the two names end in Month and Day.
				selectTImeString.AppendFormat("<select name='select{0}Month' id='select{0}Month' {1} {2} {3} {4} {5}>\n",mName,widthHtml,mClientSideEvent,mMiscProperty,inputValidHtml,checkBox2AutoCheckHtml);
				selectTImeString.AppendFormat("{0}{1}\n{2}",datePartOptionPopulater.PopulateMonth(),wildCardOption,endOfSelectTag);
				selectTImeString.AppendFormat("<select name='select{0}Day' id='select{0}Day' {1} {2} {3} {4} {5}>\n",mName,widthHtml,mClientSideEvent,mMiscProperty,inputValidHtml,checkBox2AutoCheckHtml);
				selectTImeString.AppendFormat("{0}{1}\n{2}",datePartOptionPopulater.PopulateDay(),wildCardOption,endOfSelectTag);
			}
			else if(mDatePartEnum == DatePartEnum.YearQuarter)
			{
				// Quarter options come from PopulateQuarter, and this second select is suffixed
				// Quarter.
				selectTImeString.AppendFormat("<select name='select{0}Year' id='select{0}Year' {1} {2} {3} {4} {5}>\n",mName,widthHtml,mClientSideEvent,mMiscProperty,inputValidHtml,checkBox2AutoCheckHtml);
				selectTImeString.AppendFormat("{0}{1}\n{2}",datePartOptionPopulater.PopulateYear(),wildCardOption,endOfSelectTag);
				selectTImeString.AppendFormat("<select name='select{0}Quarter' id='select{0}Quarter' {1} {2} {3} {4} {5}>\n",mName,widthHtml,mClientSideEvent,mMiscProperty,inputValidHtml,checkBox2AutoCheckHtml);
				selectTImeString.AppendFormat("{0}{1}\n{2}",datePartOptionPopulater.PopulateQuarter(),wildCardOption,endOfSelectTag);
			}
			else if(mDatePartEnum == DatePartEnum.YearMonthDay)
			{
				// Produces the same output as the final else branch.
				selectTImeString.AppendFormat("<select name='select{0}Year' id='select{0}Year' {1} {2} {3} {4} {5}>\n",mName,widthHtml,mClientSideEvent,mMiscProperty,inputValidHtml,checkBox2AutoCheckHtml);
				selectTImeString.AppendFormat("{0}{1}\n{2}",datePartOptionPopulater.PopulateYear(),wildCardOption,endOfSelectTag);
				selectTImeString.AppendFormat("<select name='select{0}Month' id='select{0}Month' {1} {2} {3} {4} {5}>\n",mName,widthHtml,mClientSideEvent,mMiscProperty,inputValidHtml,checkBox2AutoCheckHtml);
				selectTImeString.AppendFormat("{0}{1}\n{2}",datePartOptionPopulater.PopulateMonth(),wildCardOption,endOfSelectTag);
				selectTImeString.AppendFormat("<select name='select{0}Day' id='select{0}Day' {1} {2} {3} {4} {5}>\n",mName,widthHtml,mClientSideEvent,mMiscProperty,inputValidHtml,checkBox2AutoCheckHtml);
				selectTImeString.AppendFormat("{0}{1}\n{2}",datePartOptionPopulater.PopulateDay(),wildCardOption,endOfSelectTag);
			}
			else if(mDatePartEnum == DatePartEnum.Hour)
			{
				// Unlike the single date parts, a lone hour, minute or second select still carries
				// its part suffix, so with Name T the element is selectTHour.
				selectTImeString.AppendFormat("<select name='select{0}Hour' id='select{0}Hour' {1} {2} {3} {4} {5}>\n",mName,widthHtml,mClientSideEvent,mMiscProperty,inputValidHtml,checkBox2AutoCheckHtml);
				selectTImeString.AppendFormat("{0}{1}\n{2}",datePartOptionPopulater.PopulateHour(),wildCardOption,endOfSelectTag);
			}
			else if(mDatePartEnum == DatePartEnum.Minute)
			{
				selectTImeString.AppendFormat("<select name='select{0}Minute' id='select{0}Minute' {1} {2} {3} {4} {5}>\n",mName,widthHtml,mClientSideEvent,mMiscProperty,inputValidHtml,checkBox2AutoCheckHtml);
				selectTImeString.AppendFormat("{0}{1}\n{2}",datePartOptionPopulater.PopulateMinute(),wildCardOption,endOfSelectTag);
			}
			else if(mDatePartEnum == DatePartEnum.Second)
			{
				selectTImeString.AppendFormat("<select name='select{0}Second' id='select{0}Second' {1} {2} {3} {4} {5}>\n",mName,widthHtml,mClientSideEvent,mMiscProperty,inputValidHtml,checkBox2AutoCheckHtml);
				selectTImeString.AppendFormat("{0}{1}\n{2}",datePartOptionPopulater.PopulateSecond(),wildCardOption,endOfSelectTag);
			}
			else if(mDatePartEnum == DatePartEnum.HourMinuteSecond)
			{
				// Three selects in the order hour, minute, second, each suffixed with its part.
				selectTImeString.AppendFormat("<select name='select{0}Hour' id='select{0}Hour' {1} {2} {3} {4} {5}>\n",mName,widthHtml,mClientSideEvent,mMiscProperty,inputValidHtml,checkBox2AutoCheckHtml);
				selectTImeString.AppendFormat("{0}{1}\n{2}",datePartOptionPopulater.PopulateHour(),wildCardOption,endOfSelectTag);
				selectTImeString.AppendFormat("<select name='select{0}Minute' id='select{0}Minute' {1} {2} {3} {4} {5}>\n",mName,widthHtml,mClientSideEvent,mMiscProperty,inputValidHtml,checkBox2AutoCheckHtml);
				selectTImeString.AppendFormat("{0}{1}\n{2}",datePartOptionPopulater.PopulateMinute(),wildCardOption,endOfSelectTag);
				selectTImeString.AppendFormat("<select name='select{0}Second' id='select{0}Second' {1} {2} {3} {4} {5}>\n",mName,widthHtml,mClientSideEvent,mMiscProperty,inputValidHtml,checkBox2AutoCheckHtml);
				selectTImeString.AppendFormat("{0}{1}\n{2}",datePartOptionPopulater.PopulateSecond(),wildCardOption,endOfSelectTag);
			}
			else if(mDatePartEnum == DatePartEnum.YearMonthDayHourMinuteSecond)
			{
				// Widest layout: six selects from year down to second, all sharing the same
				// attributes and the same wildcard option.
				selectTImeString.AppendFormat("<select name='select{0}Year' id='select{0}Year' {1} {2} {3} {4} {5}>\n",mName,widthHtml,mClientSideEvent,mMiscProperty,inputValidHtml,checkBox2AutoCheckHtml);
				selectTImeString.AppendFormat("{0}{1}\n{2}",datePartOptionPopulater.PopulateYear(),wildCardOption,endOfSelectTag);
				selectTImeString.AppendFormat("<select name='select{0}Month' id='select{0}Month' {1} {2} {3} {4} {5}>\n",mName,widthHtml,mClientSideEvent,mMiscProperty,inputValidHtml,checkBox2AutoCheckHtml);
				selectTImeString.AppendFormat("{0}{1}\n{2}",datePartOptionPopulater.PopulateMonth(),wildCardOption,endOfSelectTag);
				selectTImeString.AppendFormat("<select name='select{0}Day' id='select{0}Day' {1} {2} {3} {4} {5}>\n",mName,widthHtml,mClientSideEvent,mMiscProperty,inputValidHtml,checkBox2AutoCheckHtml);
				selectTImeString.AppendFormat("{0}{1}\n{2}",datePartOptionPopulater.PopulateDay(),wildCardOption,endOfSelectTag);
				selectTImeString.AppendFormat("<select name='select{0}Hour' id='select{0}Hour' {1} {2} {3} {4} {5}>\n",mName,widthHtml,mClientSideEvent,mMiscProperty,inputValidHtml,checkBox2AutoCheckHtml);
				selectTImeString.AppendFormat("{0}{1}\n{2}",datePartOptionPopulater.PopulateHour(),wildCardOption,endOfSelectTag);
				selectTImeString.AppendFormat("<select name='select{0}Minute' id='select{0}Minute' {1} {2} {3} {4} {5}>\n",mName,widthHtml,mClientSideEvent,mMiscProperty,inputValidHtml,checkBox2AutoCheckHtml);
				selectTImeString.AppendFormat("{0}{1}\n{2}",datePartOptionPopulater.PopulateMinute(),wildCardOption,endOfSelectTag);
				selectTImeString.AppendFormat("<select name='select{0}Second' id='select{0}Second' {1} {2} {3} {4} {5}>\n",mName,widthHtml,mClientSideEvent,mMiscProperty,inputValidHtml,checkBox2AutoCheckHtml);
				selectTImeString.AppendFormat("{0}{1}\n{2}",datePartOptionPopulater.PopulateSecond(),wildCardOption,endOfSelectTag);
			}
			else
			{
				// Reached for any DatePartEnum value without its own branch, and renders the same
				// three selects as YearMonthDay.
				selectTImeString.AppendFormat("<select name='select{0}Year' id='select{0}Year' {1} {2} {3} {4} {5}>\n",mName,widthHtml,mClientSideEvent,mMiscProperty,inputValidHtml,checkBox2AutoCheckHtml);
				selectTImeString.AppendFormat("{0}{1}\n{2}",datePartOptionPopulater.PopulateYear(),wildCardOption,endOfSelectTag);
				selectTImeString.AppendFormat("<select name='select{0}Month' id='select{0}Month' {1} {2} {3} {4} {5}>\n",mName,widthHtml,mClientSideEvent,mMiscProperty,inputValidHtml,checkBox2AutoCheckHtml);
				selectTImeString.AppendFormat("{0}{1}\n{2}",datePartOptionPopulater.PopulateMonth(),wildCardOption,endOfSelectTag);
				selectTImeString.AppendFormat("<select name='select{0}Day' id='select{0}Day' {1} {2} {3} {4} {5}>\n",mName,widthHtml,mClientSideEvent,mMiscProperty,inputValidHtml,checkBox2AutoCheckHtml);
				selectTImeString.AppendFormat("{0}{1}\n{2}",datePartOptionPopulater.PopulateDay(),wildCardOption,endOfSelectTag);
			}

			// The wrapper's Render receives the complete select markup as one string.
			if(mPortalTableElement != null)
				ss.Append(mPortalTableElement.Render(selectTImeString.ToString()));
			else
				ss.Append(selectTImeString.ToString());

			// ss only ever holds that single appended string, so this returns either the wrapped
			// or the bare markup.
			return ss.ToString();
		}
	}
}
