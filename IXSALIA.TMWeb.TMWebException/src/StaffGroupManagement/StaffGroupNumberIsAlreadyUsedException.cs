/*
 * Reports that a staff group number is already in use. It carries only its exception type.
 */
using IXSALIA.TMWeb.TMWebException;

namespace IXSALIA.TMWeb.TMWebException.StaffGroupManagement
{
    using ExceptionType = TMWebException.ExceptionType;

    public class StaffGroupNumberIsAlreadyUsedException : TMWebBaseException
    {
        public StaffGroupNumberIsAlreadyUsedException() : base(ExceptionType.StaffGroupNumberIsAlreadyUsedException) { }
    }
}
