/*
 * Picks a total duration out of a set of time frames, either from the earliest frames forward or
 * from the latest frames backward. The frames are sorted and zero-length ones are skipped. Whole
 * frames are taken while they fit, and the frame that would overshoot is cut down to the remaining
 * duration. Overlapping frames are not merged, so shared time counts once for each frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Itenso.TimePeriod;

namespace IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval {
	public static class ITimeFrameCollectionUtils {
		/// <summary>
		/// Example: frames 08:00–10:00 and 12:00–15:00 with three hours give 08:00–10:00 and
		/// 12:00–13:00. A zero or negative duration yields nothing.
		/// </summary>
		public static IEnumerable<ITimeFrame> GetFirstTimePeriods(this IEnumerable<ITimeFrame> timeIntervals, TimeSpan duration) {
			if (duration == TimeSpan.Zero) {
				return Enumerable.Empty<ITimeFrame>();
			}
			IList<ITimeFrame> timeFrames = new List<ITimeFrame>();
			var durationLeft = duration;
			foreach (var timeFrame in timeIntervals.OrderBy(x => x.Start)) {
				if (durationLeft <= TimeSpan.Zero) {
					break;
				}
				if (timeFrame.Duration == TimeSpan.Zero) {
					continue;
				}
				ITimeFrame difference;
				if (timeFrame.Duration >= durationLeft) {
					difference = new TimeFrame(timeFrame.StartInterval, timeFrame.StartInterval + durationLeft, IntervalEdge.Open);
				} else {
					difference = new TimeFrame(timeFrame.StartInterval, timeFrame.EndInterval, IntervalEdge.Open);
				}
				timeFrames.Add(difference);
				durationLeft -= difference.Duration;
			}
			return timeFrames;
		}

		/// <summary>
		/// Results come out ordered by descending end. The frame that is cut keeps its end and
		/// starts durationLeft earlier.
		/// </summary>
		public static IEnumerable<ITimeFrame> GetLastTimePeriods(this IEnumerable<ITimeFrame> timeIntervals, TimeSpan duration) {
			if (duration == TimeSpan.Zero) {
				return Enumerable.Empty<ITimeFrame>();
			}
			IList<ITimeFrame> timeFrames = new List<ITimeFrame>();
			var durationLeft = duration;
			foreach (var timeFrame in timeIntervals.OrderByDescending(x => x.End)) {
				if (durationLeft <= TimeSpan.Zero) {
					break;
				}
				if (timeFrame.Duration == TimeSpan.Zero) {
					continue;
				}
				ITimeFrame difference;
				if (timeFrame.Duration >= durationLeft) {
					difference = new TimeFrame(timeFrame.EndInterval - durationLeft, timeFrame.EndInterval, IntervalEdge.Open);
				} else {
					difference = new TimeFrame(timeFrame);
				}
				timeFrames.Add(difference);
				durationLeft -= difference.Duration;
			}
			return timeFrames;
		}
	}
}
