/*
 * Reports that the staff grouping distribution module is not activated, identified only by its
 * exception type.
 */
namespace IXSALIA.TMWeb.TMWebException.License {
	/** <summary> Summary description for StaffGroupingDistributionModuleIsNotActivatedException. </summary> */
	public class StaffGroupingDistributionModuleIsNotActivatedException : TMWebBaseException {
		public StaffGroupingDistributionModuleIsNotActivatedException() : base( ExceptionType.StaffGroupingDistributionModuleIsNotActivatedException ) { }
	}
}
