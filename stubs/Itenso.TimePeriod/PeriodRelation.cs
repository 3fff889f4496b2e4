// Stands in for TimePeriodLibrary.NET (Itenso.TimePeriod), which is not served: how a period lies to another one.
namespace Itenso.TimePeriod
{
	/// <summary>
	/// Tells how a period lies to a test period, read as "the period is ... the test",
	/// e.g. After: the period starts after the test has ended.
	/// </summary>
	public enum PeriodRelation
	{
		After,
		StartTouching,
		StartInside,
		InsideStartTouching,
		EnclosingStartTouching,
		Enclosing,
		EnclosingEndTouching,
		ExactMatch,
		Inside,
		InsideEndTouching,
		EndInside,
		EndTouching,
		Before
	}
}
