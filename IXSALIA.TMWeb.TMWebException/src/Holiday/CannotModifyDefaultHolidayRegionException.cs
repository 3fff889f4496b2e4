/*
 * Reports an attempt to change the default holiday region, with a fixed message and no further
 * data.
 */
namespace IXSALIA.TMWeb.TMWebException.Holiday {
	/** <summary> Summary description for CannotModifyDefaultHolidayRegionException. </summary> */
	public class CannotModifyDefaultHolidayRegionException : TMWebBaseException {
		public CannotModifyDefaultHolidayRegionException() : base( ExceptionType.CannotModifyDefaultHolidayRegionException, "cannot modify default holiday region" ) { }
	}
}
