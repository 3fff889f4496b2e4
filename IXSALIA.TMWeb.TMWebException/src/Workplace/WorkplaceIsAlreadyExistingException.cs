/*
 * Reports a workplace that already exists; it keeps no data.
 */
namespace IXSALIA.TMWeb.TMWebException.Workplace {
	public class WorkplaceIsAlreadyExistingException : TMWebBaseException {
		public WorkplaceIsAlreadyExistingException() : base( ExceptionType.WorkplaceIsAlreadyExisting ) {}
	}
}
