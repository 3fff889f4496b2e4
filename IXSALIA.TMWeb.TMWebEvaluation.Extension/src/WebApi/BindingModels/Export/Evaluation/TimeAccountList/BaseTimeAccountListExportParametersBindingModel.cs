/*
 * Binds time account list export parameters for one calculation month. ToDto lets the base class
 * create the object for the initiator, then converts the month and copies the decimal rendering
 * flag and the custom master data definition ids.
 */
namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.WebApi.BindingModels.Export.Evaluation.TimeAccountList;

using System.Collections.Generic;

using IXSALIA.TMWeb.TMWebApi.BindingModels;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.Evaluation.TimeAccountList;

using System.ComponentModel.DataAnnotations;

public abstract class BaseTimeAccountListExportParametersBindingModel : BaseEvaluationExportOnlyForXlsxParametersBindingModel
{
    [Required]
    public CalculationMonthBindingModel Month { get; set; }

    [Required]
    public bool IsTimeSpanRenderingDecimal { get; set; }

    [Required]
    public IEnumerable<long> IncludingCustomStaffMasterDataDefinitionIds { get; set; }

    public TimeAccountListExportParametersDto ToDto(long initiator)
    {
        TimeAccountListExportParametersDto dto = this.ToDto<TimeAccountListExportParametersDto>(initiator);
        // Month is dereferenced without a null check, so this relies on the Required validation
        // having rejected requests that lack it.
        dto.Month = this.Month.ToCalculationMonthDto();
        dto.IsTimeSpanRenderingDecimal = this.IsTimeSpanRenderingDecimal;
        dto.IncludingCustomStaffMasterDataDefinitionIds = this.IncludingCustomStaffMasterDataDefinitionIds;
        return dto;
    }
}
