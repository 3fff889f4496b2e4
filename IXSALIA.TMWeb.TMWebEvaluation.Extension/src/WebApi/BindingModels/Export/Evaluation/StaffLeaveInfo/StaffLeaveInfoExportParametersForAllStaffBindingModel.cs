/*
 * Staff leave info export parameters for all staff, adding nothing to the base.
 */
namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.WebApi.BindingModels.Export.Evaluation.StaffLeaveInfo;

public class StaffLeaveInfoExportParametersForAllStaffBindingModel : BaseStaffLeaveInfoExportParametersBindingModel
{
    /* intentionally left empty */
}
