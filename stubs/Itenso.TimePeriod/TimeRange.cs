// Stands in for TimePeriodLibrary.NET (Itenso.TimePeriod), which is not served: a closed period [Start, End].
using System;

namespace Itenso.TimePeriod
{
	public class TimeRange : ITimeRange
	{
		/// <summary>
		/// Any time: from DateTime.MinValue to DateTime.MaxValue.
		/// </summary>
		public TimeRange()
			: this(DateTime.MinValue, DateTime.MaxValue)
		{
		}

		/// <summary>
		/// A moment: start and end are the same.
		/// </summary>
		public TimeRange(DateTime moment, bool isReadOnly)
			: this(moment, moment, isReadOnly)
		{
		}

		/// <summary>
		/// The earlier of the two becomes the start. isReadOnly is accepted as the callers pass it;
		/// none of them changes a read-only range.
		/// </summary>
		public TimeRange(DateTime start, DateTime end, bool isReadOnly = false)
		{
			Start = start <= end ? start : end;
			End = start <= end ? end : start;
		}

		public DateTime Start { get; set; }

		public DateTime End { get; set; }

		public TimeSpan Duration => End - Start;

		public bool IsMoment => Start == End;

		public bool IsSamePeriod(ITimePeriod test) => test != null && Start == test.Start && End == test.End;

		public bool HasInside(DateTime test) => TimePeriodCalc.HasInside(this, test);

		public bool HasInside(ITimePeriod test) => TimePeriodCalc.HasInside(this, test);

		public bool IntersectsWith(ITimePeriod test) => TimePeriodCalc.IntersectsWith(this, test);

		public bool OverlapsWith(ITimePeriod test) => TimePeriodCalc.OverlapsWith(this, test);

		public PeriodRelation GetRelation(ITimePeriod test) => TimePeriodCalc.GetRelation(this, test);
	}
}
