/*
 * Holds two calculation switches: generating a missing go booking is off by default, and dependent
 * break evaluation is on by default.
 */
namespace IXSALIA.TMWeb.TMWebModel.Calculation.WorkingDay
{
    public class OverallWorkingDayCalculationCompositionSettingsDto
    {
        public bool IsGeneratingMissingGoBookingOnCurrentWorkingDay { get; set; }

        public bool IsEvaluatingBreaksDependently { get; set; } = true;

        public OverallWorkingDayCalculationCompositionSettingsDto() { }
    }
}
