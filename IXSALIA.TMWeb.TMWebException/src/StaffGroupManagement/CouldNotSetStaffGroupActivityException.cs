/*
 * Reports a failure to set staff group activity, optionally wrapping the TMWeb exception that
 * caused it.
 */
namespace IXSALIA.TMWeb.TMWebException.StaffGroupManagement
{
    using ExceptionType = TMWebException.ExceptionType;

    public class CouldNotSetStaffGroupActivityException : TMWebBaseException
    {
        public CouldNotSetStaffGroupActivityException(TMWebBaseException innerException) : base(ExceptionType.CouldNotSetStaffGroupActivityException, innerException) { }
        /// <summary>
        /// Passes null as the inner exception, so this form carries no cause.
        /// </summary>
        public CouldNotSetStaffGroupActivityException() : this(null) { }
    }
}
