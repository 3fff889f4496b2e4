/*
 * Time account list export parameters for all staff, adding nothing to the base.
 */
namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.WebApi.BindingModels.Export.Evaluation.TimeAccountList;

public class TimeAccountListExportParametersForAllStaffBindingModel : BaseTimeAccountListExportParametersBindingModel
{
    /* intentionally left empty */
}
