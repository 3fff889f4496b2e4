// Stands in for TimePeriodLibrary.NET (Itenso.TimePeriod), which is not served: a period whose start and end both belong to it.
using System;

namespace Itenso.TimePeriod
{
	public interface ITimeRange : ITimePeriod
	{
		new DateTime Start { get; set; }

		new DateTime End { get; set; }
	}
}
