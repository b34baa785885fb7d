using System;
using System.Globalization;

namespace BrameVel.WinFormGui.Helpers
{
    /// <summary>
    /// Dates and durations as the grids and the crawl output show them, in the current culture; a
    /// date never set (a session still running has no end) shows empty.
    /// </summary>
    public static class FormatHelper
    {
        public static string GetShortDateString(DateTime date)
        {
            return date == DateTime.MinValue ? string.Empty : date.ToString("d", CultureInfo.CurrentCulture);
        }

        public static string GetShortDateTimeString(DateTime date)
        {
            return date == DateTime.MinValue ? string.Empty : date.ToString("g", CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Hours, minutes and seconds, e.g. "01:02:03", with the days in front when there are any.
        /// </summary>
        public static string FormatTimeSpan(TimeSpan span)
        {
            return span.ToString(span.Days > 0 ? @"d\.hh\:mm\:ss" : @"hh\:mm\:ss", CultureInfo.CurrentCulture);
        }
    }
}
