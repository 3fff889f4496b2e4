/*
 * Parameters for a time balance list export of one staff member; the required id is checked as a
 * staff access resource.
 */
namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.WebApi.BindingModels.Export.Evaluation.TimeBalanceList;

using System.ComponentModel.DataAnnotations;

using IXSALIA.TMWeb.TMWebApi.Authorization;

public class TimeBalanceListExportParametersForSingleStaffBindingModel : BaseTimeBalanceListExportParametersBindingModel
{
    [AccessResource(ResourceType.Staff)]
    [Required]
    public long StaffId { get; set; }
}
