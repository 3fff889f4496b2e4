using Itenso.TimePeriod;
using System;

namespace IXSALIA.TMWeb.TMWebExporter.TelerikDocumentProcessing.PDF.StaffInfo.TimeBalanceList
{
    /// <summary>
    ///     Formats for date and time as strings.
    ///     May return string.empty for optional fields that are not set.
    /// </summary>
    public static class FormatUtils
    {
        public static string FormatDateTimeOffsetToHourMinuteString(DateTimeOffset dateTimeOffset)
        {
            // The "HH" format gives 24-hour time, independent of the culture's AM/PM setting.
            return dateTimeOffset.ToString("HH:mm");
        }

        public static string FormatDateTimeOffsetToDateString(DateTimeOffset dateTimeOffset)
        {
            return dateTimeOffset.ToString("dd.MM.yyyy");
        }

        public static string FormatDateTimeOffsetToShortDateString(DateTimeOffset dateTimeOffset)
        {
            return dateTimeOffset.ToString("dd.MM.yy");
        }

        public static string FormatDateToShortDateString(Date date)
        {
            return date.ToDateTime(new Time()).ToString("dd.MM.yy");
        }

        /// <summary>
        /// Time format: (-)HH:mm
        /// </summary>
        public static string FormatTimeSpanToHourMinuteString(TimeSpan timeSpan, bool isFormattingTimeSpanZeroToEmptyString = true)
        {
            // By default zero renders as empty, so optional fields stay blank. Pass false to print
            // "00:00".
            if (isFormattingTimeSpanZeroToEmptyString && timeSpan == TimeSpan.Zero)
            {
                return string.Empty;
            }

            // Days and Hours share the TimeSpan's sign, so totalHours is negative for negative
            // spans. For example, -1 day -2 h -5 min gives -26, printed as "26". Values of 100
            // hours or more print with three digits.
            int totalHours = timeSpan.Days * 24 + timeSpan.Hours;              // A day has a maximum of 24 hours. We don't promise 24 but want to see the 'full' number of hours (formatted as HH) of the TimeSpan.

            // The sign comes from the whole span, not from totalHours. This way -30 minutes, where
            // totalHours is 0, still gives "-00:30".
            string prefix = timeSpan < TimeSpan.Zero ? "-" : string.Empty;

            // The TimeSpan "mm" specifier prints the minutes without a sign, so the prefix is the
            // only minus.
            return $"{prefix}{Math.Abs(totalHours):00}:{timeSpan:mm}";
        }

    }
}
