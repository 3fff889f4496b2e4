/*
 * Per-staff part of the absence organizer: the staff member, the months shown for that member, and
 * the member's evaluated absences.
 */
using IXSALIA.TMWeb.TMWebModel.Staff;
using System.Collections.Generic;

namespace IXSALIA.TMWeb.TMWebModel.Absence.Evaluation.Processing.Organizer
{
    public class AbsenceOrganizerForStaffDto
    {
        public StaffDto Staff { get; set; }

        public IEnumerable<AbsenceOrganizerMonthDto> Months { get; set; }

        public IEnumerable<EvaluatedAbsenceForProcessingDto> EvaluatedAbsences { get; set; }
    }
}
