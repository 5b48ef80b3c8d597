/*
 * Treats Saturday and Sunday in local time as the sale period and formats countdowns to its end
 * and to its next start. Both countdowns use Next to find the coming Monday or Saturday at
 * midnight, subtract the current time, and pad hours, minutes and seconds to two digits.
 */
using System;

public class SaleManager
{
	public static bool IsSaleDay()
	{
		return DateTime.Now.DayOfWeek == DayOfWeek.Saturday || DateTime.Now.DayOfWeek == DayOfWeek.Sunday;
	}

	/// <summary>
	/// On Saturday at 22:30 the end is Monday 00:00, so this returns "1 DAY 01:30:00". On Sunday
	/// the count shows 0 DAYS.
	/// </summary>
	public static string TimeUntilSaleEnd()
	{
		DateTime saleEnd = SaleManager.Next(DateTime.Now.Date, DayOfWeek.Monday);
		TimeSpan timeSpan = saleEnd - DateTime.Now;
		string hours = (timeSpan.Hours >= 10) ? timeSpan.Hours.ToString() : ("0" + timeSpan.Hours.ToString());
		string minutes = (timeSpan.Minutes >= 10) ? timeSpan.Minutes.ToString() : ("0" + timeSpan.Minutes.ToString());
		string seconds = (timeSpan.Seconds >= 10) ? timeSpan.Seconds.ToString() : ("0" + timeSpan.Seconds.ToString());
		if ((int)timeSpan.TotalDays == 1)
		{
			return string.Concat(new string[]
			{
				((int)timeSpan.TotalDays).ToString(),
				" DAY ",
				hours,
				":",
				minutes,
				":",
				seconds
			});
		}
		return string.Concat(new string[]
		{
			((int)timeSpan.TotalDays).ToString(),
			" DAYS ",
			hours,
			":",
			minutes,
			":",
			seconds
		});
	}

	public static string TimeUntilNextSale()
	{
		DateTime nextSale = SaleManager.Next(DateTime.Now.Date, DayOfWeek.Saturday);
		TimeSpan timeSpan = nextSale - DateTime.Now;
		string hours = (timeSpan.Hours >= 10) ? timeSpan.Hours.ToString() : ("0" + timeSpan.Hours.ToString());
		string minutes = (timeSpan.Minutes >= 10) ? timeSpan.Minutes.ToString() : ("0" + timeSpan.Minutes.ToString());
		string seconds = (timeSpan.Seconds >= 10) ? timeSpan.Seconds.ToString() : ("0" + timeSpan.Seconds.ToString());
		return string.Concat(new string[]
		{
			((int)timeSpan.TotalDays).ToString(),
			" DAYS ",
			hours,
			":",
			minutes,
			":",
			seconds
		});
	}

	/// <summary>
	/// Moves strictly forward to the next matching day. Thursday (4) to Saturday (6) adds 2 days,
	/// and Saturday to Saturday adds 7 rather than 0.
	/// </summary>
	public static DateTime Next(DateTime curr, DayOfWeek dayOfWeek)
	{
		int currentDay = (int)curr.DayOfWeek;
		int targetDay = (int)dayOfWeek;
		if (targetDay <= currentDay)
		{
			targetDay += 7;
		}
		return curr.AddDays(targetDay - currentDay);
	}
}
