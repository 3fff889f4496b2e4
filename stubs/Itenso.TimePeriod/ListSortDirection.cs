// Stands in for TimePeriodLibrary.NET (Itenso.TimePeriod), which is not served: the direction of a sort.
namespace Itenso.TimePeriod
{
	public enum ListSortDirection
	{
		Ascending,
		Descending
	}
}
