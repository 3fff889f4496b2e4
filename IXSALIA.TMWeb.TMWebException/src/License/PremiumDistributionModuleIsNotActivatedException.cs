/*
 * Reports that the premium distribution module is not activated; only the exception type
 * identifies it.
 */
namespace IXSALIA.TMWeb.TMWebException.License {
	/** <summary> Summary description for PremiumDistributionModuleIsNotActivatedException. </summary> */
	public class PremiumDistributionModuleIsNotActivatedException : TMWebBaseException {
		public PremiumDistributionModuleIsNotActivatedException() : base( ExceptionType.PremiumDistributionModuleIsNotActivatedException ) { }
	}
}
