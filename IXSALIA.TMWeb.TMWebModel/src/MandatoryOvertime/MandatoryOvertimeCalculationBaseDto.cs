/*
 * Bundles the evaluated booking and flexitime periods of a working day with the working times
 * credited on a non-working day based on mandatory overtime. It only carries data and computes
 * nothing.
 */
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval.Enumeration;
using IXSALIA.TMWeb.TMWebModel.Calculation;

namespace IXSALIA.TMWeb.TMWebModel.MandatoryOvertime
{
    /// <summary>
    /// Input for calculating the mandatory overtime of a working day.
    /// </summary>
    public class MandatoryOvertimeCalculationBaseDto
    {
        public MandatoryOvertimeCalculationBaseDto()
        {
        }

        public EvaluatedWorkingTimePeriodDto BookingTimePeriodEvaluation { get; set; }

        public EvaluatedWorkingTimePeriodDto FlexitimePeriodEvaluation { get; set; }

        public ITimeFrameEnumeration CreditedWorkingTimesBasedOnMandatoryOvertimeOnNonWorkingDay { get; set; }
    }
}
