/*
 * Binds staff leave info export parameters, a year and the custom staff master data definition ids
 * to include. ToDto lets the base class create the object for the initiator, then wraps the plain
 * year number in an Eq3Year and copies the ids.
 */
namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.WebApi.BindingModels.Export.Evaluation.StaffLeaveInfo;
using System.Collections.Generic;

using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.Year;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.Evaluation.StaffLeaveInfo;

using System.ComponentModel.DataAnnotations;

public abstract class BaseStaffLeaveInfoExportParametersBindingModel : BaseEvaluationExportParametersBindingModel
{
    [Required]
    [Range(1990, 2199)]
    public int Year { get; set; }

    [Required]
    public IEnumerable<long> IncludingCustomStaffMasterDataDefinitionIds { get; set; }

    public StaffLeaveInfoExportParametersDto ToDto(long initiator)
    {
        StaffLeaveInfoExportParametersDto dto = this.ToDto<StaffLeaveInfoExportParametersDto>(initiator);
        dto.Year = new Eq3Year(this.Year);
        dto.IncludingCustomStaffMasterDataDefinitionIds = this.IncludingCustomStaffMasterDataDefinitionIds;
        return dto;
    }
}
