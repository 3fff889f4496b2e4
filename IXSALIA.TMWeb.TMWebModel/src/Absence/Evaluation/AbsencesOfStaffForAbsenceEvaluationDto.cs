using System.Collections.Generic;

namespace IXSALIA.TMWeb.TMWebModel.Absence.Evaluation
{
    /// <summary>
    /// The absences of one staff member per working day, as input of the absence evaluation.
    /// </summary>
    public class AbsencesOfStaffForAbsenceEvaluationDto
    {
        public long StaffId { get; set; }

        public IEnumerable<AbsencesOfWorkingDayOfStaffForAbsenceEvaluationDto> AbsencesForWorkingDays { get; set; }
    }
}
