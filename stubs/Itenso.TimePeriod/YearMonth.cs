// Stands in for TimePeriodLibrary.NET (Itenso.TimePeriod), which is not served: the months of a year, numbered 1 to 12.
namespace Itenso.TimePeriod
{
	public enum YearMonth
	{
		January = 1,
		February = 2,
		March = 3,
		April = 4,
		May = 5,
		June = 6,
		July = 7,
		August = 8,
		September = 9,
		October = 10,
		November = 11,
		December = 12
	}
}
