/*
 * Parameters for a time balance list export over all staff; adds nothing to its base.
 */
namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.WebApi.BindingModels.Export.Evaluation.TimeBalanceList;

public class TimeBalanceListExportParametersForAllStaffBindingModel : BaseTimeBalanceListExportParametersBindingModel
{
}
