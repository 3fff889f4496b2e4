/*
 * Reports that a higher ranked staff group assignment could not be deleted. Only the exception
 * type reaches the base class.
 */
namespace IXSALIA.TMWeb.TMWebException.StaffGroupManagement
{
    using ExceptionType = TMWebException.ExceptionType;

    public class CouldNotDeleteHigherRankedStaffGroupAssignmentException : TMWebBaseException
    {
        public CouldNotDeleteHigherRankedStaffGroupAssignmentException() : base(ExceptionType.CouldNotDeleteHigherRankedStaffGroupAssignmentException) { }
    }
}
