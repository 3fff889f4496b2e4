/*
 * Period used for automatic booking correction: the booking time period (1) or the core time
 * period (2).
 */
namespace IXSALIA.TMWeb.TMWebModel.Contract.AutoBookingCorrection
{
    public enum WorkingTimePeriodForAutoBookingCorrectionType
    {
        BookingTimePeriod = 1,
        CoreTimePeriod = 2,
    }
}
