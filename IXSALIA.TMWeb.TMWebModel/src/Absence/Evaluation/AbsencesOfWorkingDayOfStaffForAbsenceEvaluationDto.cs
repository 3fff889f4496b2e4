using Itenso.TimePeriod;
using System.Collections.Generic;

namespace IXSALIA.TMWeb.TMWebModel.Absence.Evaluation
{
    /// <summary>
    /// The absences (of staff and of staff groups) that apply to one working day of a staff member.
    /// </summary>
    public class AbsencesOfWorkingDayOfStaffForAbsenceEvaluationDto
    {
        public Date WorkingDay { get; set; }

        public IEnumerable<AbsenceDto> Absences { get; set; }
    }
}
