/*
 * Holds a month and a year as an error parameter; neither value is range-checked here.
 */
namespace IXSALIA.TMWeb.TMWebException.Parameter {
	public class MonthErrorParameter : BaseErrorParameter {
		public int Month { get; private set; }

		public int Year { get; private set; }

		public MonthErrorParameter( int month, int year ) : base( ErrorParameterType.Month ) {
			Month = month;
			Year = year;
		}
	}
}
