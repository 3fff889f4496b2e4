/*
 * Leave figures for one staff month: the residual leave before the month, the leave planned within
 * it, and the residual leave after it. All three start null, and none is computed from the others
 * here.
 */
namespace IXSALIA.TMWeb.TMWebModel.Absence.Evaluation.Processing.Organizer
{
    public class LeaveInformationOfAbsenceOrganizerMonthOfStaffDto
    {
        public LeaveInformationOfAbsenceOrganizerMonthOfStaffDto()
        {
        }

        public double? ResidualLeaveBeforeMonth { get; set; }

        public double? PlannedLeaveInMonth { get; set; }

        public double? ResidualLeaveAfterMonth { get; set; }
    }
}
