// Stands in for TimePeriodLibrary.NET (Itenso.TimePeriod), which is not served: orders time periods.
using System.Collections.Generic;

namespace Itenso.TimePeriod
{
	public interface ITimePeriodComparer : IComparer<ITimePeriod>
	{
	}
}
