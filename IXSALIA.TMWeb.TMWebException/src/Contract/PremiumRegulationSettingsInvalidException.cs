/*
 * Reports invalid premium regulation settings on a contract, with a message supplied by the
 * caller.
 */
namespace IXSALIA.TMWeb.TMWebException.Contract {
	public class PremiumRegulationSettingsInvalidException : TMWebBaseException {
		public PremiumRegulationSettingsInvalidException( string message ) : base( ExceptionType.ContractPremiumRegulationSettingsInvalidException, message ) { }
	}
}
