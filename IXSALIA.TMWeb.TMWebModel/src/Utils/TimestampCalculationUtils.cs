using Itenso.TimePeriod;
using System;

namespace IXSALIA.TMWeb.TMWebModel.Utils {

    /// <summary>
    /// Calculation Timestamp - "minimal calculation quantum".
    /// e.g. "2022-09-30T14:46:00.000+02.00"
    /// </summary>
    public static class TimestampCalculationUtils {

        /// <summary>
        /// Rounds to the current minute.
        /// </summary>
        /// <returns>current minute</returns>
        public static DateTimeOffset ToCalculationTimestamp(this DateTimeOffset timestamp) {
            // Cuts off seconds and sub-second parts and keeps the offset, e.g. 14:46:59.999+02:00
            // becomes 14:46:00+02:00.
            return new DateTimeOffset(timestamp.Year, timestamp.Month, timestamp.Day, timestamp.Hour, timestamp.Minute, 0, timestamp.Offset);
        }

        /// <summary>
        /// Rounds to the current minute and adds 1 min.
        /// </summary>
        /// <returns>the next minute</returns>
        public static DateTimeOffset GetFollowingCalculationTimestamp(this DateTimeOffset timestamp) {
            // Adds one minute, then truncates: 14:46:30 becomes 14:47:00, and 14:46:00 also
            // becomes 14:47:00.
            return (timestamp + TimeSpan.FromMinutes(1)).ToCalculationTimestamp();
        }

        public static DateTime ToCalculationTimestamp(this DateTime timestamp) {
            // Keeps Kind, so a Utc, Local or Unspecified value stays that Kind after truncation.
            return new DateTime(timestamp.Year, timestamp.Month, timestamp.Day, timestamp.Hour, timestamp.Minute, 0, timestamp.Kind);
        }
    }
}
