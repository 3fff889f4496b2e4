/*
 * Evaluation span from Day 1 to Year 4, with Unknown 0 as the default.
 */
namespace IXSALIA.TMWeb.TMWebModel
{
    public enum EvaluationDateType
    {
        Unknown = 0,
        Day = 1,
        Week = 2,
        Month = 3,
        Year = 4
    }
}
