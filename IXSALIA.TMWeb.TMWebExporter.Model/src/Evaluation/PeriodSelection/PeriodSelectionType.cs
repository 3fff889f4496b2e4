/*
 * Names the four ways a period can be selected, each matching one PeriodSelectionDto field.
 */
namespace IXSALIA.TMWeb.TMWebExporter.Model.Evaluation.PeriodSelection
{
    public enum PeriodSelectionType
    {
        Dates = 1,
        Months = 2,
        Month = 3,
        Year = 4
    }
}
