/*
 * Merges time frames into a list ordered by start, in which frames that overlap or touch become
 * one. It does this in a single sweep over the frames sorted by start.
 */
using System.Collections.Generic;
using System.Linq;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval.Enumeration;

namespace IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval
{
	public class TimeFrameCombiner : ITimeFrameCombiner
	{
		/// <summary>
		/// Joins frames that overlap or touch into one, so [8, 10) and [10, 12) give [8, 12); the
		/// result is ordered by start.
		/// </summary>
		public ITimeFrameEnumeration Combine(IEnumerable<ITimeFrame> timeFrames)
		{
			var combined = new List<ITimeFrame>();
			ITimeFrame current = null;
			foreach (var timeFrame in timeFrames.OrderBy(x => x.StartInterval))
			{
				// A frame that starts at or before the current end joins it. So [10, 12) after [8,
				// 10) is absorbed even though the two only touch.
				if (current != null && timeFrame.StartInterval <= current.EndInterval)
				{
					// The end moves only when it becomes later, or stays equal but turns into a
					// closed edge. A frame that ends inside current changes nothing.
					if (timeFrame.EndInterval > current.EndInterval
						|| (timeFrame.EndInterval == current.EndInterval && timeFrame.EndEdge == Itenso.TimePeriod.IntervalEdge.Closed))
					{
						current = new TimeFrame(current.StartInterval, timeFrame.EndInterval, current.StartEdge, timeFrame.EndEdge);
					}
					continue;
				}
				if (current != null)
				{
					combined.Add(current);
				}
				current = timeFrame;
			}
			if (current != null)
			{
				combined.Add(current);
			}
			// false keeps the constructor from combining the already combined list again.
			return new TimeFrameEnumeration(combined, false);
		}
	}
}
