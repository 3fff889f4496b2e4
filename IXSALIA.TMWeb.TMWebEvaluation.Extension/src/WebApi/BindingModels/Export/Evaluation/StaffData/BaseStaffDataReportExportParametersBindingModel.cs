/*
 * Binds staff data report export parameters; ToDto adds no fields of its own and returns the base
 * class conversion for the given initiator unchanged.
 */
namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.WebApi.BindingModels.Export.Evaluation.StaffData;

using IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.Evaluation.StaffDataReport;

public abstract class BaseStaffDataReportExportParametersBindingModel : BaseEvaluationExportParametersBindingModel
{
    public StaffDataReportExportParametersDto ToDto(long initiator)
    {
        return this.ToDto<StaffDataReportExportParametersDto>(initiator);
    }
}
