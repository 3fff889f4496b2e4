/*
 * Additional validity details for a day, numbered 1 to 3, with the names used exactly as declared.
 */
namespace IXSALIA.TMWeb.TMWebModel.Calculation.TimeBalanceList
{
    public enum ValidityDetailType
    {
        ValidButNoContractIsAssigned = 1,
        HOLIDAY_BEHAVIOUR_ALLOCATED_TIME_EQUAL_ZERO = 2,
        ArchivationTimeBalance_EvaluationFailedOnDay = 3,
    }
}
