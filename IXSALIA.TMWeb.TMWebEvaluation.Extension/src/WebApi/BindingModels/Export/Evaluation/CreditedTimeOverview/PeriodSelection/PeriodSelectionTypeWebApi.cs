/*
 * Web API period choices, matching Dates and Months of PeriodSelectionType by value.
 */
namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.WebApi.BindingModels.Export.Evaluation.CreditedTimeOverview.PeriodSelection
{
    public enum PeriodSelectionTypeWebApi
    {
        Dates = 1,
        Months = 2
    }
}
