/*
 * Reports that the credited time overview for several staff could not be produced. The
 * constructors chain: no arguments becomes an empty staff sequence, a staff sequence is turned
 * into error parameters by MinimalStaffDto, and the last constructor stores those parameters after
 * rejecting null.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using IXSALIA.TMWeb.TMWebException.Parameter;

namespace IXSALIA.TMWeb.TMWebException.CreditedTimeOverview {
	/** <summary>Summary description for CreditedTimeOverviewForSeveralStaffCouldNotBeGeneratedException.</summary>*/
	public class CreditedTimeOverviewForSeveralStaffCouldNotBeGeneratedException : TMWebBaseException {
		readonly IEnumerable<BaseErrorParameter> errorParameters;

		public CreditedTimeOverviewForSeveralStaffCouldNotBeGeneratedException() : this( Enumerable.Empty<MinimalStaffDto>() ) { }

		public CreditedTimeOverviewForSeveralStaffCouldNotBeGeneratedException( IEnumerable<MinimalStaffDto> staff ) : this( MinimalStaffDto.GenerateStaffErrorParametersFromMinimalStaffDtosForException( staff ) ) { }

		public CreditedTimeOverviewForSeveralStaffCouldNotBeGeneratedException( IEnumerable<BaseErrorParameter> errorParameters ) : base( ExceptionType.CreditedTimeOverviewForSeveralStaffCouldNotBeGeneratedException ) {
			this.errorParameters = errorParameters ?? throw new ArgumentNullException( nameof( errorParameters ) );
		}

		public override IEnumerable<BaseErrorParameter> Parameters {
			get {
				// ToList copies the stored sequence on every read, so a lazy sequence is
				// enumerated again each time.
				return errorParameters.ToList();
			}
		}
	}
}
