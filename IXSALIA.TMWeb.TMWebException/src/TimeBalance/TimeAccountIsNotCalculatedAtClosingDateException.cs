/*
 * Error of the program that always reports exactly one parameter, a day built from the closing
 * date given to its only constructor.
 */
using System.Collections.Generic;

using Itenso.TimePeriod;

using IXSALIA.TMWeb.TMWebException.Parameter;

namespace IXSALIA.TMWeb.TMWebException.TimeBalance {
	/// <summary>
	/// Reports the closing date as a day parameter.
	/// </summary>
	public class TimeAccountIsNotCalculatedAtClosingDateException : TMWebBaseException {
		readonly Date closingDate;

		public TimeAccountIsNotCalculatedAtClosingDateException( Date closingDate ) : base( ExceptionType.TimeAccountIsNotCalculatedAtClosingDateException ) {
			this.closingDate = closingDate;
		}

		/// <summary>
		/// A new array holding a new day parameter is returned on each read.
		/// </summary>
		public override IEnumerable<BaseErrorParameter> Parameters => new BaseErrorParameter[] { new DayErrorParameter( closingDate ) };
	}
}
