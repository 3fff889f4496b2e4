using Itenso.TimePeriod;
using System.Collections.Generic;

namespace IXSALIA.TMWeb.TMWebModel.Absence.Evaluation.Processing.Organizer
{
    /// <summary>
    /// One month's evaluated absences with the credited hours per absence cause.
    /// </summary>
    public class EvaluatedAbsencesInMonthWithCreditedHoursDto
    {
        public Month Month { get; set; }

        public IEnumerable<EvaluatedAbsenceForProcessingDto> EvaluatedAbsences { get; set; }

        public IEnumerable<CreditedHoursForAbsencesOfAbsenceCauseDto> CreditedHoursForAbsencesOfAbsenceCauses { get; set; }

        public AllocatedTimeStatisticsOfAbsenceEvaluation AllocatedTimeStatistics { get; set; }
    }
}
