using System.Collections.Generic;
using System.Linq;

namespace IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval.Enumeration
{
	public static class TimeFrameEnumerationUtils
	{
		/// <summary>
		/// With mergeTimeFrames (the default) frames that overlap or touch become one.
		/// </summary>
		public static ITimeFrameEnumeration ToTimeFrameEnumeration(this IEnumerable<ITimeFrame> timeFrames, bool mergeTimeFrames = true)
		{
			return new TimeFrameEnumeration(timeFrames, mergeTimeFrames);
		}

		/// <summary>
		/// Null when the enumeration holds no frame, otherwise the enumeration itself.
		/// </summary>
		public static ITimeFrameEnumeration NullIfEmpty(this ITimeFrameEnumeration timeFrameEnumeration)
		{
			return timeFrameEnumeration.Any() ? timeFrameEnumeration : null;
		}
	}
}
