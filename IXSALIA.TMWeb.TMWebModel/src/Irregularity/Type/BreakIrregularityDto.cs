/*
 * Period-violation entry with its type fixed to BreakViolation. It also records the break type and
 * a sequence of evaluated absences; that sequence has no default and may be null.
 */
using System;
using System.Collections.Generic;
using IXSALIA.TMWeb.TMWebModel.Absence.Evaluation;
using IXSALIA.TMWeb.TMWebModel.Break;

namespace IXSALIA.TMWeb.TMWebModel.Irregularity.Type
{
    public class BreakIrregularityDto : PeriodViolationIrregularityDto
    {
        public BreakIrregularityDto() : base(IrregularityType.BreakViolation)
        {
        }

        public BreakType BreakType { get; set; }

        public IEnumerable<EvaluatedAbsenceDto> EvaluatedAbsences { get; set; }
    }
}
