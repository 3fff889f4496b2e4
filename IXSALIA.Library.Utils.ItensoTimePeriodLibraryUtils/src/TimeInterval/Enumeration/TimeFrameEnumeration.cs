using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Itenso.TimePeriod;

namespace IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval.Enumeration
{
	/// <summary>
	/// A list of time frames. Unless told otherwise the given frames are combined, so frames that
	/// overlap or touch become one.
	/// </summary>
	public class TimeFrameEnumeration : ITimeFrameEnumeration
	{
		private List<ITimeFrame> timeFrames;

		public TimeFrameEnumeration()
		{
			timeFrames = new List<ITimeFrame>();
		}

		public TimeFrameEnumeration(IEnumerable<ITimeFrame> timeFrames, bool mergeTimeFrames = true)
		{
			this.timeFrames = mergeTimeFrames ? new TimeFrameCombiner().Combine(timeFrames).ToList() : timeFrames.ToList();
		}

		/// <summary>
		/// The earliest start, DateTime.MinValue when empty. Setting it moves all frames by the
		/// same amount.
		/// </summary>
		public DateTime Start
		{
			get { return StartInterval; }
			set { Move(value - StartInterval); }
		}

		/// <summary>
		/// The latest end, DateTime.MaxValue when empty. Setting it moves all frames by the same
		/// amount.
		/// </summary>
		public DateTime End
		{
			get { return EndInterval; }
			set { Move(value - EndInterval); }
		}

		public DateTime StartInterval => timeFrames.Count == 0 ? DateTime.MinValue : timeFrames.Min(x => x.StartInterval);

		public DateTime EndInterval => timeFrames.Count == 0 ? DateTime.MaxValue : timeFrames.Max(x => x.EndInterval);

		public bool HasStart => StartInterval != DateTime.MinValue;

		public bool HasEnd => EndInterval != DateTime.MaxValue;

		/// <summary>
		/// The sum of the frames' durations; overlapping parts count once per frame.
		/// </summary>
		public TimeSpan TotalDuration => timeFrames.Aggregate(TimeSpan.Zero, (sum, x) => sum + x.Duration);

		public TimeSpan GetTotalDurationViaProvider(IDurationProvider provider)
		{
			return timeFrames.Aggregate(TimeSpan.Zero, (sum, x) => sum + provider.GetDuration(x.StartInterval, x.EndInterval));
		}

		/// <summary>
		/// True when some moment between the earliest start and the latest end lies in no frame.
		/// </summary>
		public bool HasGaps()
		{
			return new TimeFrameCombiner().Combine(timeFrames).Count() > 1;
		}

		public bool HasInsidePeriods(ITimePeriod test) => timeFrames.Any(test.HasInside);

		public bool HasIntersectionPeriods(DateTime test) => timeFrames.Any(x => x.HasInside(test));

		public bool HasIntersectionPeriods(ITimePeriod test) => timeFrames.Any(x => x.IntersectsWith(test));

		public bool HasOverlapPeriods(ITimePeriod test) => timeFrames.Any(x => x.OverlapsWith(test));

		public bool HasOverlaps()
		{
			return timeFrames.Where((x, i) => timeFrames.Skip(i + 1).Any(x.OverlapsWith)).Any();
		}

		public void SortBy(ITimePeriodComparer comparer)
		{
			timeFrames = timeFrames.OrderBy(x => x, comparer).ToList();
		}

		public void SortReverseBy(ITimePeriodComparer comparer)
		{
			timeFrames = timeFrames.OrderByDescending(x => x, comparer).ToList();
		}

		public void SortByDuration(ListSortDirection sortDirection = ListSortDirection.Ascending) => Sort(x => x.Duration, sortDirection);

		public void SortByStart(ListSortDirection sortDirection = ListSortDirection.Ascending) => Sort(x => x.StartInterval, sortDirection);

		public void SortByEnd(ListSortDirection sortDirection = ListSortDirection.Ascending) => Sort(x => x.EndInterval, sortDirection);

		public ITimeFrameEnumeration GetInsidePeriods(ITimeFrame test) => Select(test.HasInside);

		public ITimeFrameEnumeration GetIntersectingPeriods(ITimeFrame test) => Select(x => x.IntersectsWith(test));

		public ITimeFrameEnumeration GetIntersectingPeriods(DateTime test) => Select(x => x.HasInside(test));

		public ITimeFrameEnumeration GetOverlappingPeriods(ITimeFrame test) => Select(x => x.OverlapsWith(test));

		public ITimeFrameEnumeration GetRelationPeriods(ITimeFrame test, PeriodRelation relation) => Select(x => x.GetRelation(test) == relation);

		/// <summary>
		/// The parts the frames share with the given frame; frames that only touch it give none.
		/// </summary>
		public ITimeFrameEnumeration GetIntersections(ITimeFrame timeFrame)
		{
			return new TimeFrameEnumeration(timeFrames.Select(x => x.GetIntersection(timeFrame)).Where(x => x != null), false);
		}

		public ITimeFrameEnumeration GetIntersections(IEnumerable<ITimeFrame> timeFrames)
		{
			var others = timeFrames.ToList();
			return new TimeFrameEnumeration(this.timeFrames.SelectMany(x => x.GetIntersections(others)), false);
		}

		public bool HasInside(DateTime moment) => timeFrames.Any(x => x.HasInside(moment));

		/// <summary>
		/// True when the frames together cover the given frame, also across touching frames.
		/// </summary>
		public bool HasInside(ITimeFrame timeFrame)
		{
			return new TimeFrameCombiner().Combine(timeFrames).Any(x => x.HasInside(timeFrame));
		}

		public bool HasInside(IEnumerable<ITimeFrame> timeFrames) => timeFrames.All(HasInside);

		/// <summary>
		/// The frame from the earliest start to the latest end; TimeFrame.Never when empty.
		/// </summary>
		public ITimeFrame ToTimeFrame()
		{
			if (timeFrames.Count == 0)
			{
				return TimeFrame.Never;
			}
			var first = timeFrames.OrderBy(x => x.StartInterval).First();
			var last = timeFrames.OrderBy(x => x.EndInterval).Last();
			return new TimeFrame(first.StartInterval, last.EndInterval, first.StartEdge, last.EndEdge);
		}

		public IEnumerator<ITimeFrame> GetEnumerator() => timeFrames.GetEnumerator();

		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

		private ITimeFrameEnumeration Select(Func<ITimeFrame, bool> predicate)
		{
			return new TimeFrameEnumeration(timeFrames.Where(predicate), false);
		}

		private void Sort<TKey>(Func<ITimeFrame, TKey> key, ListSortDirection sortDirection)
		{
			timeFrames = (sortDirection == ListSortDirection.Ascending ? timeFrames.OrderBy(key) : timeFrames.OrderByDescending(key)).ToList();
		}

		private void Move(TimeSpan offset)
		{
			timeFrames = timeFrames.Select(x => (ITimeFrame)new TimeFrame(x.StartInterval + offset, x.EndInterval + offset, x.StartEdge, x.EndEdge)).ToList();
		}
	}
}
