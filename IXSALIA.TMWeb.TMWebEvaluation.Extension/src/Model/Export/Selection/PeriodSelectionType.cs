/*
 * Ways to select an export period; numbering from 1 leaves zero unnamed.
 */
namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.Selection
{
    public enum PeriodSelectionType
    {
        Dates = 1,
        Months = 2,
        Month = 3,
        Year = 4
    }
}
