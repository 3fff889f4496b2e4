using System.Collections.Generic;

namespace IXSALIA.TMWeb.TMWebModel.Absence.Evaluation.Processing.Organizer
{
    /// <summary>
    /// The absences of one staff member in one year with the evaluation of each month.
    /// </summary>
    public class AbsenceEvaluationOfYearForStaff
    {
        public long StaffId { get; set; }

        public List<EvaluatedAbsenceForProcessingDto> Absences { get; set; } = new List<EvaluatedAbsenceForProcessingDto>();

        public List<AbsenceEvaluationOMonthOfYearForStaff> Months { get; set; } = new List<AbsenceEvaluationOMonthOfYearForStaff>();
    }
}
