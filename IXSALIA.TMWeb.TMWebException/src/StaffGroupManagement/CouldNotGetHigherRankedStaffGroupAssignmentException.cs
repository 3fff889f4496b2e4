/*
 * Reports that a higher ranked staff group assignment could not be retrieved. Only the exception
 * type reaches the base class.
 */
namespace IXSALIA.TMWeb.TMWebException.StaffGroupManagement
{
    using ExceptionType = TMWebException.ExceptionType;

    public class CouldNotGetHigherRankedStaffGroupAssignmentException : TMWebBaseException
    {
        public CouldNotGetHigherRankedStaffGroupAssignmentException() : base(ExceptionType.CouldNotGetHigherRankedStaffGroupAssignmentException) { }
    }
}
