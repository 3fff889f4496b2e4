/*
 * Flag set choosing which period-violation irregularity kinds are generated. All seven booleans
 * default to false, so a new instance switches every kind off until individual flags are set.
 */
namespace IXSALIA.TMWeb.TMWebModel.Irregularity
{
    public class PeriodViolationAnalysesDto
    {
        public PeriodViolationAnalysesDto()
        {
        }

        public bool IsGeneratingBookingTimeIrregularities { get; set; }

        public bool IsGeneratingFlexitimeIrregularities { get; set; }

        public bool IsGeneratingCoreTimeIrregularities { get; set; }

        public bool IsGeneratingMaximumCreditedHoursIrregularities { get; set; }

        public bool IsGeneratingMinimumRestPeriodBetweenWorkingDaysIrregularities { get; set; }

        public bool IsGeneratingBreakIrregularities { get; set; }

        public bool IsGeneratingIrregularitiesForWorkingTimeOnNonWorkingDay { get; set; }
    }
}
