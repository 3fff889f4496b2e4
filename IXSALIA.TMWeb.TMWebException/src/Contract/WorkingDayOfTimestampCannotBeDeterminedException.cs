/*
 * Reports that the working day for a timestamp could not be determined, keeping the timestamp and
 * reporting it as a single timestamp error parameter.
 */
using System;
using System.Collections.Generic;

using IXSALIA.TMWeb.TMWebException.Parameter;

namespace IXSALIA.TMWeb.TMWebException.Contract {
	/** <summary> Summary description for WorkingDayOfTimestampCannotBeDeterminedException. </summary> */
	public class WorkingDayOfTimestampCannotBeDeterminedException : TMWebBaseException {
		readonly DateTime timestamp;

		public WorkingDayOfTimestampCannotBeDeterminedException( DateTime timestamp ) : base( ExceptionType.ContractWorkingDayOfTimestampCannotBeDetermined ) {
			this.timestamp = timestamp;
		}

		public override IEnumerable<BaseErrorParameter> Parameters {
			get {
				// Each read creates a fresh one-element array.
				return new[] { new TimestampErrorParameter( timestamp ) };
			}
		}
	}
}
