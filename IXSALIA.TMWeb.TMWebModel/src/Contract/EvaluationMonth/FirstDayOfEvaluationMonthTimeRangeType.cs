/*
 * The evaluation month's time range begins on the first day (1) or on a specific day (2) of the
 * month.
 */
namespace IXSALIA.TMWeb.TMWebModel.Contract.EvaluationMonth
{
    public enum FirstDayOfEvaluationMonthTimeRangeType
    {
        FirstDayOfMonth = 1,
        SpecificDayOfMonth = 2,
    }
}
