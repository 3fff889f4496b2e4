/*
 * Reports an unsupported time booking timestamp and gives it back as a single timestamp error
 * parameter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IXSALIA.TMWeb.TMWebException.Parameter;

namespace IXSALIA.TMWeb.TMWebException.General {
	/** <summary> Summary description for TimeBookingTimestampIsNotSupportedException. </summary> */
	public class TimeBookingTimestampIsNotSupportedException : TMWebBaseException {
		readonly DateTime timestamp;

		public TimeBookingTimestampIsNotSupportedException( DateTime timestamp ) : base( ExceptionType.TimeBookingTimestampIsNotSupportedException ) {
			this.timestamp = timestamp;
		}

		/// <summary>
		/// The offset overload keeps only DateTimeOffset.DateTime, the clock time without its
		/// offset, so 10:00 at +02:00 is stored as 10:00.
		/// </summary>
		public TimeBookingTimestampIsNotSupportedException( DateTimeOffset timestamp ) : this( timestamp.DateTime ) { }

		public override IEnumerable<BaseErrorParameter> Parameters {
			get {
				return new BaseErrorParameter[] { new TimestampErrorParameter( timestamp ) }.ToList();
			}
		}
	}
}
