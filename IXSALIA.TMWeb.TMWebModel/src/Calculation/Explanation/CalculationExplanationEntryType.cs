/*
 * Kinds of entries that explain a calculation result, numbered 1 to 7. Six of the seven names end
 * in Correction.
 */
namespace IXSALIA.TMWeb.TMWebModel.Calculation.Explanation
{
    public enum CalculationExplanationEntryType
    {
        BreakCorrection = 1,

        FlexitimePeriodCorrection = 2,

        BookingTimePeriodCorrection = 3,

        NonWorkingDayCorrection = 4,

        CoreTimePeriodCorrection = 5,

        BookedWorkingTimesWithoutNonMandatoryOvertimeReduction = 6,

        MaximumCreditedHoursCorrection = 7,
    }
}
