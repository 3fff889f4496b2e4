namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.WebApi.BindingModels.Export.Evaluation.TimeBalanceList;

using System.ComponentModel.DataAnnotations;

using IXSALIA.TMWeb.TMWebApi.BindingModels;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.Evaluation.TimeBalanceList;

/// <summary>
/// Shared parameters of all time balance list exports; the subclasses only add the staff scope.
/// </summary>
public abstract class BaseTimeBalanceListExportParametersBindingModel : BaseEvaluationExportParametersBindingModel
{
    [Required]
    public EvaluationMonthRangeBindingModel CalculationMonths { get; set; }

    public TimeBalanceListExportParametersDto ToDto(long initiator)
    {
        TimeBalanceListExportParametersDto dto = this.ToDto<TimeBalanceListExportParametersDto>(initiator);
        dto.CalculationMonths = this.CalculationMonths?.ToCalculationMonthRangeDto();
        return dto;
    }
}
