/*
 * Staff data report export parameters for all staff, adding nothing to the base.
 */
namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.WebApi.BindingModels.Export.Evaluation.StaffData;

public class StaffDataReportExportParametersForAllStaffBindingModel : BaseStaffDataReportExportParametersBindingModel
{
    /* intentionally left empty */
}
