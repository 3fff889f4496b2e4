using System;
using System.Collections.Generic;
using System.Linq;
namespace IXSALIA.Library.Utils.Common {
	public static class DateTimeUtils {
		public static DateTime Max(DateTime first, DateTime second) {
			return first >= second ? first : second;
		}
		public static DateTime Min(DateTime first, DateTime second) {
			return first <= second ? first : second;
		}
		/// <summary>
		/// The latest of the dates that lie strictly before the limit.
		/// </summary>
		/// <exception cref="InvalidOperationException">if no date lies before the limit</exception>
		public static DateTime GetLastBefore(IEnumerable<DateTime> dateTimes, DateTime limit) {
			CheckUtils.EnsureNotNull(dateTimes);
			List<DateTime> datesBefore = dateTimes.Where(dateTime => dateTime < limit).ToList();
			if (datesBefore.Count == 0) {
				throw new InvalidOperationException("no date before " + limit.ToString("o"));
			}
			return datesBefore.Max();
		}
	}
}
