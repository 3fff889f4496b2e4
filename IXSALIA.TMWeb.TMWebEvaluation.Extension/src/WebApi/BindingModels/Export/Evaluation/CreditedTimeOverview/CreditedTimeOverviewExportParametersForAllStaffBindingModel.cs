/*
 * Credited time overview export parameters for all staff, adding nothing to the shared base.
 */
namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.WebApi.BindingModels.Export.Evaluation.CreditedTimeOverview;

public class CreditedTimeOverviewExportParametersForAllStaffBindingModel : BaseCreditedTimeOverviewExportParametersBindingModel
{
    /* intentionally left empty */
}
