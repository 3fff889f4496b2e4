/*
 * Reports an invalid staff group number. It carries only its exception type.
 */
using IXSALIA.TMWeb.TMWebException;

namespace IXSALIA.TMWeb.TMWebException.StaffGroupManagement
{
    using ExceptionType = TMWebException.ExceptionType;

    public class StaffGroupNumberIsInvalidException : TMWebBaseException
    {
        public StaffGroupNumberIsInvalidException() : base(ExceptionType.StaffGroupNumberIsInvalidException) { }
    }
}
