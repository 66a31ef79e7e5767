/*
 * Formats durations and times as text, and builds the current date with the month name looked up
 * in the LanguageManager string table.
 */
using System;
using BraviVia.Translation;

using LORRETOR.Logging;

namespace LORRETOR.UI.Forms
{
	public class DateTimeFormatter
	{
		public static string FormatTime(double seconds)
		{
			TimeSpan ts = TimeSpan.FromSeconds(seconds);
			// Days are dropped: 90061 seconds (1 day, 1:01:01) gives "01:01:01".
			return String.Format("{0:00}:{1:00}:{2:00}",
				ts.Hours, ts.Minutes, ts.Seconds);
		}

		public static string FormatTime(DateTime aDateTime)
		{
			return aDateTime.ToString("HH:mm");
		}

		public static string GetFormatedCurrentDate()
		{
			DateTime now = System.DateTime.Now;
			// The month number is not zero-padded, so January looks up the key
			// BROWSE_PHOTOS_DATE_MONTH_1.
			string monthId = now.Month.ToString();
			
			string month = GetTranslatedMonth(monthId);

			string formatedDateTime = String.Format("{0:00} {1} {2:00}:{3:00}",
				now.Day, month, now.Hour, now.Minute);
			
			return formatedDateTime;
		}

		private static string GetTranslatedMonth(string aMonthId)
		{
			string monthTextId = "BROWSE_PHOTOS_DATE_MONTH_"+aMonthId.ToString();

			return LanguageManager.GetInstance().GetString(monthTextId);
		}
	}
}
