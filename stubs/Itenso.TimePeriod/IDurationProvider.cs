// Stands in for TimePeriodLibrary.NET (Itenso.TimePeriod), which is not served: measures the duration between two moments.
using System;

namespace Itenso.TimePeriod
{
	public interface IDurationProvider
	{
		TimeSpan GetDuration(DateTime start, DateTime end);
	}
}
