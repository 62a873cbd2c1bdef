namespace PortalComponent
{
	#region "DatePartEnum"
	/// <summary>
	/// DatePartEnum
	/// </summary>
	public enum DatePartEnum
	{
		/// <summary>
		/// 年
		/// </summary>
		Year,
		/// <summary>
		/// 月
		/// </summary>
		Month,
		/// <summary>
		/// 日
		/// </summary>
		Day,		
		/// <summary>
		/// 季
		/// </summary>
		Quarter,		
		/// <summary>
		/// 年月日
		/// </summary>
		YearMonthDay,		
		/// <summary>
		/// 年月
		/// </summary>
		YearMonth,		
		/// <summary>
		/// 月日
		/// </summary>
		MonthDay,
		/// <summary>
		/// 年季
		/// </summary>
		YearQuarter,
		/// <summary>
		/// 時
		/// </summary>
		Hour,
		/// <summary>
		/// 分
		/// </summary>
		Minute,
		/// <summary>
		/// 秒
		/// </summary>
		Second,
		/// <summary>
		/// 時分秒
		/// </summary>
		HourMinuteSecond,
		/// <summary>
		/// 年月日時分秒
		/// </summary>
		YearMonthDayHourMinuteSecond
	}
	#endregion
}
