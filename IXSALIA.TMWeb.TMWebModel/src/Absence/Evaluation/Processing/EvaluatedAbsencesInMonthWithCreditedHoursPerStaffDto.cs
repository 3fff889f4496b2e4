/*
 * Plain data for one month: credited absence hours grouped by absence cause, credited hours per
 * staff member, and allocated time statistics. There is no logic and there are no defaults, so the
 * collections stay null until they are assigned.
 */
using IXSALIA.TMWeb.TMWebModel.Absence.Evaluation.Processing.Organizer;
using Itenso.TimePeriod;
using System.Collections.Generic;

namespace IXSALIA.TMWeb.TMWebModel.Absence.Evaluation.Processing
{
    public class EvaluatedAbsencesInMonthWithCreditedHoursPerStaffDto
    {
        public Month Month { get; set; }

        public IEnumerable<CreditedHoursForAbsencesOfAbsenceCauseDto>
            CreditedHoursForAbsencesOfAbsenceCauses { get; set; }

        public IEnumerable<CreditedHoursOfAbsenceCausePerStaffDto> CreditedHoursPerStaff { get; set; }

        public AllocatedTimeStatisticsOfAbsenceEvaluation AllocatedTimeStatistics { get; set; }
    }
}
