/*
 * Holds default values for an absence's evaluation settings; its fields correspond to the settings
 * on AbsenceDto.
 */
using System;

namespace IXSALIA.TMWeb.TMWebModel.Absence
{
    public class DefaultValuesForAbsenceDto
    {
        public DefaultValuesForAbsenceDto()
        {
            // The duration-calculation and day-evaluation defaults match AbsenceDto's constructor
            // defaults; in addition, working-day-only is enabled and no fixed duration is set.
            DefaultFixedDurationValue = null;
            DefaultForCalculationForAbsenceDurationType = CalculationForAbsenceDurationType.AutoFullOrHalfAllocatedTime;
            DefaultDayEvaluation = AbsenceDayEvaluationType.AutoFullOrHalf;
            IsDefaultOnlyValidAtWorkingDays = true;
        }

        public bool IsDefaultOnlyValidAtWorkingDays { get; set; }

        public AbsenceDayEvaluationType DefaultDayEvaluation { get; set; }

        public CalculationForAbsenceDurationType DefaultForCalculationForAbsenceDurationType { get; set; }

        public TimeSpan? DefaultFixedDurationValue { get; set; }
    }
}
