/*
 * Reports a workplace that could not be found; it holds no data.
 */
namespace IXSALIA.TMWeb.TMWebException.Workplace {
	public class WorkplaceNotFoundException : TMWebBaseException {
		public WorkplaceNotFoundException() : base( ExceptionType.WorkplaceNotFoundException ) {}
	}
}
