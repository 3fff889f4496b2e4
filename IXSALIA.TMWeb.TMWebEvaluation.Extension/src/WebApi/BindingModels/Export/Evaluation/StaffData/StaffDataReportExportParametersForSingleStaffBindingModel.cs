/*
 * Staff data report export parameters for one staff member; the required StaffId carries
 * AccessResource with the Staff resource type.
 */
namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.WebApi.BindingModels.Export.Evaluation.StaffData;

using System.ComponentModel.DataAnnotations;

using IXSALIA.TMWeb.TMWebApi.Authorization;

public class StaffDataReportExportParametersForSingleStaffBindingModel : BaseStaffDataReportExportParametersBindingModel
{
    [AccessResource(ResourceType.Staff)]
    [Required]
    public long StaffId { get; set; }
}
