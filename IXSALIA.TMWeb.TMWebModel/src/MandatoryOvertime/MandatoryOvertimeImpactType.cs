/*
 * What mandatory overtime suspends: the booking time period (1), or the booking time and flexitime
 * periods together (2).
 */
namespace IXSALIA.TMWeb.TMWebModel.MandatoryOvertime
{
    public enum MandatoryOvertimeImpactType
    {
        SuspendBookingTimePeriod = 1,
        SuspendBookingTimeAndFlexitimePeriod = 2,
    }
}
