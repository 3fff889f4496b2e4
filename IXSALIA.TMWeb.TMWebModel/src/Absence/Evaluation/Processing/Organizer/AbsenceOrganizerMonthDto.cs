/*
 * One calendar month of a staff member's organizer: its working days, its leave figures and a
 * validity flag, which stays false until it is set.
 */
using IXSALIA.TMWeb.TMWebModel.Calculation.Month;
using System.Collections.Generic;

namespace IXSALIA.TMWeb.TMWebModel.Absence.Evaluation.Processing.Organizer
{
    public class AbsenceOrganizerMonthDto
    {
        public CalendarMonthDto Month { get; set; }

        public IEnumerable<AbsenceOrganizerWorkingDayDto> WorkingDays { get; set; }

        public LeaveInformationOfAbsenceOrganizerMonthOfStaffDto LeaveInformation { get; set; }

        public bool IsValid { get; set; }
    }
}
