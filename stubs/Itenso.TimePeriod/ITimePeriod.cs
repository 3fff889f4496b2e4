// Stands in for TimePeriodLibrary.NET (Itenso.TimePeriod), which is not served: a span of time between a start and an end.
using System;

namespace Itenso.TimePeriod
{
	public interface ITimePeriod
	{
		DateTime Start { get; }

		DateTime End { get; }

		TimeSpan Duration { get; }

		bool IsMoment { get; }

		bool IsSamePeriod(ITimePeriod test);

		bool HasInside(DateTime test);

		bool HasInside(ITimePeriod test);

		bool IntersectsWith(ITimePeriod test);

		bool OverlapsWith(ITimePeriod test);

		PeriodRelation GetRelation(ITimePeriod test);
	}
}
