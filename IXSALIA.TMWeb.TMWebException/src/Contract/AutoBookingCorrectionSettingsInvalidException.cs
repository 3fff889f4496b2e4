/*
 * Reports invalid auto booking correction settings of a contract, with a message supplied by the
 * caller.
 */
namespace IXSALIA.TMWeb.TMWebException.Contract {
	public class AutoBookingCorrectionSettingsInvalidException : TMWebBaseException {
		public AutoBookingCorrectionSettingsInvalidException( string message ) : base( ExceptionType.ContractAutoBookingCorrectionSettingsInvalidException, message ) { }
	}
}
