/*
 * Period-violation entry typed CoreTimePeriodViolation that adds a sequence of absence
 * evaluations, which is null until set.
 */
using System.Collections.Generic;
using IXSALIA.TMWeb.TMWebModel.Absence.Evaluation;

namespace IXSALIA.TMWeb.TMWebModel.Irregularity.Type
{
    public class CoreTimeIrregularityDto : PeriodViolationIrregularityDto
    {
        public CoreTimeIrregularityDto() : base(IrregularityType.CoreTimePeriodViolation)
        {
        }

        public IEnumerable<EvaluatedAbsenceDto> AbsenceEvaluations { get; set; }
    }
}
