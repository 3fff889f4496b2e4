/*
 * Top-level result of the absence organizer: its settings, one organizer per staff member, and an
 * attendance evaluation per working day. It holds data only and has no defaults.
 */
using System.Collections.Generic;

namespace IXSALIA.TMWeb.TMWebModel.Absence.Evaluation.Processing.Organizer
{
    public class AbsenceOrganizerDto
    {
        public AbsenceOrganizerSettingsDto Settings { get; set; }

        public IEnumerable<AbsenceOrganizerForStaffDto> OrganizersForStaff { get; set; }

        public IEnumerable<AbsenceOrganizerAttendanceEvaluationForWorkingDayDto> AttendanceEvaluationForWorkingDays
        { get; set; }
    }
}
