/*
 * Holds one day as an error parameter; the Date overload converts to DateTime and goes through the
 * DateTime overload.
 */
using System;

using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebException.Parameter {
	public class DayErrorParameter : BaseErrorParameter {
		public DayErrorParameter( Date day ) : this( day.DateTime ) {
			Day = day.DateTime;
		}

		public DayErrorParameter( DateTime day ) : base( ErrorParameterType.Day ) {
			Day = day;
		}

		public DateTime Day {
			get;
			set;
		}
	}
}
