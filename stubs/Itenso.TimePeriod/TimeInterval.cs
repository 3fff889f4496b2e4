// Stands in for TimePeriodLibrary.NET (Itenso.TimePeriod), which is not served: a period whose edges are each open or closed.
using System;

namespace Itenso.TimePeriod
{
	/// <summary>
	/// Start and End are the interval bounds themselves; the edges decide whether a moment on a
	/// bound belongs to the interval.
	/// </summary>
	public class TimeInterval : ITimeInterval
	{
		/// <summary>
		/// The earlier of the two moments becomes the start. isReadOnly is accepted as the callers
		/// pass it; an interval's bounds and edges never change.
		/// </summary>
		public TimeInterval(DateTime startInterval, DateTime endInterval, IntervalEdge startEdge = IntervalEdge.Closed,
			IntervalEdge endEdge = IntervalEdge.Closed, bool isIntervalEnabled = true, bool isReadOnly = false)
		{
			StartInterval = startInterval <= endInterval ? startInterval : endInterval;
			EndInterval = startInterval <= endInterval ? endInterval : startInterval;
			StartEdge = startEdge;
			EndEdge = endEdge;
			IsIntervalEnabled = isIntervalEnabled;
		}

		public DateTime StartInterval { get; }

		public DateTime EndInterval { get; }

		public IntervalEdge StartEdge { get; }

		public IntervalEdge EndEdge { get; }

		public bool IsIntervalEnabled { get; set; }

		public DateTime Start => StartInterval;

		public DateTime End => EndInterval;

		public TimeSpan Duration => EndInterval - StartInterval;

		public bool IsMoment => StartInterval == EndInterval;

		public bool IsSamePeriod(ITimePeriod test) => test != null && Start == test.Start && End == test.End;

		public bool HasInside(DateTime test) => TimePeriodCalc.HasInside(this, test);

		public bool HasInside(ITimePeriod test) => TimePeriodCalc.HasInside(this, test);

		public bool IntersectsWith(ITimePeriod test) => TimePeriodCalc.IntersectsWith(this, test);

		public bool OverlapsWith(ITimePeriod test) => TimePeriodCalc.OverlapsWith(this, test);

		public PeriodRelation GetRelation(ITimePeriod test) => TimePeriodCalc.GetRelation(this, test);
	}
}
