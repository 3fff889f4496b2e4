/*
 * Parameters for a staff data export over all staff; adds nothing to its base.
 */
namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.WebApi.BindingModels.Export.StaffData;

public class StaffDataExportParametersForAllStaffBindingModel : BaseStaffDataExportParametersBindingModel
{
}
