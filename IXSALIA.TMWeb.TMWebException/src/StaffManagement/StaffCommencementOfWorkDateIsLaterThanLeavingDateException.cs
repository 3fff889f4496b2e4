/*
 * Reports that a staff member's commencement of work date is later than the leaving date. Only the
 * exception type is passed.
 */
using IXSALIA.TMWeb.TMWebException;

namespace IXSALIA.TMWeb.TMWebException.StaffManagement
{
    using ExceptionType = TMWebException.ExceptionType;

    public class StaffCommencementOfWorkDateIsLaterThanLeavingDateException : TMWebBaseException
    {
        public StaffCommencementOfWorkDateIsLaterThanLeavingDateException() : base(ExceptionType.StaffCommencementOfWorkDateIsLaterThanLeavingDateException) { }
    }
}
