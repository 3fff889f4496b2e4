/*
 * Signals that some contract of a staff member within a given time range is invalid, and reports
 * that range as its single error parameter.
 */
using System.Collections.Generic;

using Itenso.TimePeriod;

using IXSALIA.TMWeb.TMWebException.Parameter;

namespace IXSALIA.TMWeb.TMWebException.Contract {
	/** <summary>Summary description for AnyContractOfStaffInTimeRangeIsInvalidException.</summary> */
	public class AnyContractOfStaffInTimeRangeIsInvalidException : TMWebBaseException {
		readonly ITimeRange timeRange;

		public AnyContractOfStaffInTimeRangeIsInvalidException( ITimeRange timeRange ) : base( ExceptionType.AnyContractOfStaffInTimeRangeIsInvalidException ) {
			this.timeRange = timeRange;
		}

		public override IEnumerable<BaseErrorParameter> Parameters {
			get {
				// Each read builds a new one-element array around the stored range.
				return new[] { new TimeRangeErrorParameter( timeRange ) };
			}
		}
	}
}
