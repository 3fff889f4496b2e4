// Stands in for TimePeriodLibrary.NET (Itenso.TimePeriod), which is not served: the edge kinds of a time interval.
namespace Itenso.TimePeriod
{
	public enum IntervalEdge
	{
		Closed,
		Open
	}
}
