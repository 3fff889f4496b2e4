/*
 * Irregularity kinds numbered 1 to 14 without gaps. No member is 0, so an unassigned value names
 * none, and a new kind would continue at 15.
 */
namespace IXSALIA.TMWeb.TMWebModel.Irregularity.Type
{
    public enum IrregularityType
    {
        MissingAllTimeBookings = 1,

        ForgottenSingleTimeBookings = 2,

        CoreTimePeriodViolation = 3,

        FlexitimePeriodViolation = 4,

        BookingTimePeriodViolation = 5,

        BreakViolation = 6,

        MaximumCreditedHoursViolation = 7,

        MinimumRestPeriodBetweenWorkingDaysViolation = 8,

        AbsenceWithTimeBookings = 9,

        LongBreakDuration = 10,

        FastSequenceOfTimeBookings = 11,

        LongNoBreakDuration = 12,

        ExistingTimeBookingsOnNoneAllocatedWorkingDay = 13,

        MissingExpectedShiftAllocationOfShiftSchedule = 14,
    }
}
