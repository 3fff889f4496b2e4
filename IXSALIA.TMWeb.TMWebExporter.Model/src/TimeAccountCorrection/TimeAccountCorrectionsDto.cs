/*
 * Groups the correction records passed to the staff info export, with one nullable list per kind:
 * variable and fixed, automatic variable, automatic fixed and automatic included overtime, holiday
 * and premium. All seven lists stay null unless a caller assigns them, so code that reads them has
 * to handle null.
 */
using System.Collections.Generic;

namespace IXSALIA.TMWeb.TMWebExporter.Model.TimeAccountCorrection
{
    public class TimeAccountCorrectionsDto
    {
        public TimeAccountCorrectionsDto()
        {
        }

        public IEnumerable<VariableTimeAccountCorrectionDto>? VariableTimeAccountCorrections { get; set; }

        public IEnumerable<FixedTimeAccountCorrectionDto>? FixedTimeAccountCorrections { get; set; }

        public IEnumerable<AutoVariableTimeAccountCorrectionDto>? AutoVariableTimeAccountCorrections { get; set; }

        public IEnumerable<AutoFixedTimeAccountCorrectionDto>? AutoFixedTimeAccountCorrections { get; set; }

        public IEnumerable<AutoIncludedOvertimeTimeAccountCorrectionDto>? AutoIncludedOvertimeTimeAccountCorrections { get; set; }

        public IEnumerable<HolidayTimeAccountCorrectionDto>? HolidayTimeAccountCorrections { get; set; }

        public IEnumerable<PremiumTimeAccountCorrectionDto>? PremiumTimeAccountCorrections { get; set; }
    }
}
