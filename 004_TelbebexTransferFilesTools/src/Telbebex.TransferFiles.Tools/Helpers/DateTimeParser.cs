/*
 * Converts between DateTime and the two string formats used in service exchange, always with the
 * invariant culture, and also offers two dd.MM.yyyy formatters. The parse methods return null
 * instead of throwing when the text is null, empty or not an exact match.
 */
using System;
using System.Globalization;

namespace Telbebex.TransferFiles.Tools.Helpers
{
    public static class DateTimeParser
    {
        /// <summary>
        /// This uses a 12-hour clock with an AM/PM designator, so 14:05:09 formats as 02:05:09 PM,
        /// and parsing requires the designator.
        /// </summary>
        public static string DateTimeFormat { get; } = "MM/dd/yyyy hh:mm:ss tt";

        public static string DateFormat { get; } = "MM/dd/yyyy";

        public static DateTime? ParseServiceFormatStringToDateTime(string date)
        {
            if (!string.IsNullOrEmpty(date))
            {
                DateTime dt;
                if (DateTime.TryParseExact(date, DateTimeFormat,
                    CultureInfo.InvariantCulture, DateTimeStyles.None, out dt))
                    return dt;
            }

            return null;
        }

        public static string ParseDateTimeToFormatedString(DateTime date)
        {
            return date.ToString(DateTimeFormat, CultureInfo.InvariantCulture);
        }

        public static DateTime? ParseServiceFormatStringToDate(string date)
        {
            if (!string.IsNullOrEmpty(date))
            {
                DateTime dt;
                if (DateTime.TryParseExact(date, DateFormat,
                    CultureInfo.InvariantCulture, DateTimeStyles.None, out dt))
                    return dt;
            }

            return null;
        }

        public static string ParseDateToFormatedString(DateTime date)
        {
            return date.ToString(DateFormat, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// These two use the current culture, so the time separator and calendar follow the thread
        /// culture; the date-time variant uses a 24-hour clock.
        /// </summary>
        public static string ParseDateToOldFormatedString(DateTime date)
        {
            return date.ToString("dd.MM.yyyy");
        }
        public static string ParseDateTimeToOldFormatedString(DateTime date)
        {
            return date.ToString("dd.MM.yyyy HH:mm:ss");
        }
    }
}
