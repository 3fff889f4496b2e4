// Stands in for TimePeriodLibrary.NET (Itenso.TimePeriod), which is not served: the relation rules shared by all periods.
using System;

namespace Itenso.TimePeriod
{
	/// <summary>
	/// Holds the relation rules that TimeRange and TimeInterval hand their calls to; a period that
	/// is not an ITimeInterval, or one whose IsIntervalEnabled is false, counts as closed at both
	/// ends.
	/// </summary>
	internal static class TimePeriodCalc
	{
		public static bool IsStartClosed(ITimePeriod period)
		{
			return !(period is ITimeInterval interval) || !interval.IsIntervalEnabled || interval.StartEdge == IntervalEdge.Closed;
		}

		public static bool IsEndClosed(ITimePeriod period)
		{
			return !(period is ITimeInterval interval) || !interval.IsIntervalEnabled || interval.EndEdge == IntervalEdge.Closed;
		}

		public static bool HasInside(ITimePeriod period, DateTime test)
		{
			bool afterStart = IsStartClosed(period) ? test >= period.Start : test > period.Start;
			bool beforeEnd = IsEndClosed(period) ? test <= period.End : test < period.End;
			return afterStart && beforeEnd;
		}

		public static bool HasInside(ITimePeriod period, ITimePeriod test)
		{
			return test.Start >= period.Start && test.End <= period.End;
		}

		/// <summary>
		/// True when both share at least one moment; periods that only touch share it only where
		/// both touching edges are closed.
		/// </summary>
		public static bool IntersectsWith(ITimePeriod period, ITimePeriod test)
		{
			if (period.End < test.Start || test.End < period.Start)
			{
				return false;
			}
			if (period.End == test.Start && period.Start < test.End)
			{
				return IsEndClosed(period) && IsStartClosed(test);
			}
			if (test.End == period.Start && test.Start < period.End)
			{
				return IsEndClosed(test) && IsStartClosed(period);
			}
			return true;
		}

		public static bool OverlapsWith(ITimePeriod period, ITimePeriod test)
		{
			switch (GetRelation(period, test))
			{
				case PeriodRelation.After:
				case PeriodRelation.StartTouching:
				case PeriodRelation.EndTouching:
				case PeriodRelation.Before:
					return false;
				default:
					return true;
			}
		}

		/// <summary>
		/// How period lies to test, e.g. StartInside: the start of period lies inside test.
		/// </summary>
		public static PeriodRelation GetRelation(ITimePeriod period, ITimePeriod test)
		{
			if (test.End < period.Start)
			{
				return PeriodRelation.After;
			}
			if (test.Start > period.End)
			{
				return PeriodRelation.Before;
			}
			if (test.Start == period.Start && test.End == period.End)
			{
				return PeriodRelation.ExactMatch;
			}
			if (test.End == period.Start)
			{
				return PeriodRelation.StartTouching;
			}
			if (test.Start == period.End)
			{
				return PeriodRelation.EndTouching;
			}
			if (HasInside(period, test))
			{
				if (test.Start == period.Start)
				{
					return PeriodRelation.EnclosingStartTouching;
				}
				return test.End == period.End ? PeriodRelation.EnclosingEndTouching : PeriodRelation.Enclosing;
			}
			if (HasInside(test, period))
			{
				if (test.Start == period.Start)
				{
					return PeriodRelation.InsideStartTouching;
				}
				return test.End == period.End ? PeriodRelation.InsideEndTouching : PeriodRelation.Inside;
			}
			return period.Start > test.Start ? PeriodRelation.StartInside : PeriodRelation.EndInside;
		}
	}
}
