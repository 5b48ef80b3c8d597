using System;

public class SaleManager
{
	public static bool IsSaleDay()
	{
		return DateTime.Now.DayOfWeek == DayOfWeek.Saturday || DateTime.Now.DayOfWeek == DayOfWeek.Sunday;
	}

	public static string TimeUntilSaleEnd()
	{
		DateTime d = SaleManager.Next(DateTime.Now.Date, DayOfWeek.Monday);
		TimeSpan timeSpan = d - DateTime.Now;
		string text = (timeSpan.Hours >= 10) ? timeSpan.Hours.ToString() : ("0" + timeSpan.Hours.ToString());
		string text2 = (timeSpan.Minutes >= 10) ? timeSpan.Minutes.ToString() : ("0" + timeSpan.Minutes.ToString());
		string text3 = (timeSpan.Seconds >= 10) ? timeSpan.Seconds.ToString() : ("0" + timeSpan.Seconds.ToString());
		if ((int)timeSpan.TotalDays == 1)
		{
			return string.Concat(new string[]
			{
				((int)timeSpan.TotalDays).ToString(),
				" DAY ",
				text,
				":",
				text2,
				":",
				text3
			});
		}
		return string.Concat(new string[]
		{
			((int)timeSpan.TotalDays).ToString(),
			" DAYS ",
			text,
			":",
			text2,
			":",
			text3
		});
	}

	public static string TimeUntilNextSale()
	{
		DateTime d = SaleManager.Next(DateTime.Now.Date, DayOfWeek.Saturday);
		TimeSpan timeSpan = d - DateTime.Now;
		string text = (timeSpan.Hours >= 10) ? timeSpan.Hours.ToString() : ("0" + timeSpan.Hours.ToString());
		string text2 = (timeSpan.Minutes >= 10) ? timeSpan.Minutes.ToString() : ("0" + timeSpan.Minutes.ToString());
		string text3 = (timeSpan.Seconds >= 10) ? timeSpan.Seconds.ToString() : ("0" + timeSpan.Seconds.ToString());
		return string.Concat(new string[]
		{
			((int)timeSpan.TotalDays).ToString(),
			" DAYS ",
			text,
			":",
			text2,
			":",
			text3
		});
	}

	public static DateTime Next(DateTime curr, DayOfWeek dayOfWeek)
	{
		int dayOfWeek2 = (int)curr.DayOfWeek;
		int num = (int)dayOfWeek;
		if (num <= dayOfWeek2)
		{
			num += 7;
		}
		return curr.AddDays((double)(num - dayOfWeek2));
	}
}
