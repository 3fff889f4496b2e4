/*
 * Reports a short name that is already in use; it carries no data.
 */
namespace IXSALIA.TMWeb.TMWebException.General {
	public class ShortNameIsAlreadyUsedException : TMWebBaseException {
		public ShortNameIsAlreadyUsedException() : base( ExceptionType.ShortNameIsAlreadyUsedException ) {}
	}
}
