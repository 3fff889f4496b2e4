/*
 * Credited time overview export parameters for the staff of one group; the required StaffGroupId
 * carries AccessResource with the StaffGroup resource type.
 */
namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.WebApi.BindingModels.Export.Evaluation.CreditedTimeOverview;

using System.ComponentModel.DataAnnotations;

using IXSALIA.TMWeb.TMWebApi.Authorization;

public class CreditedTimeOverviewExportParametersForStaffOfStaffGroupBindingModel : BaseCreditedTimeOverviewExportParametersBindingModel
{
    [AccessResource(ResourceType.StaffGroup)]
    [Required]
    public long StaffGroupId { get; set; }
}
