using System;
namespace IXSALIA.TMWeb.TMWebUtils {
	public static class TimeZoneProvider {
		/// <summary>
		/// The moment of a clock time of this server's time zone (a UTC time keeps offset zero). The
		/// smallest and largest DateTime stand for the smallest and largest moment, as in a time frame
		/// without bounds.
		/// </summary>
		public static DateTimeOffset GetDateTimeOffset(DateTime dateTime) {
			if (dateTime == DateTime.MinValue) {
				return DateTimeOffset.MinValue;
			}
			if (dateTime == DateTime.MaxValue) {
				return DateTimeOffset.MaxValue;
			}
			return new DateTimeOffset(dateTime);
		}
	}
}
