/*
 * Time account list export parameters for the staff of one group; the required StaffGroupId
 * carries AccessResource with the StaffGroup resource type.
 */
namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.WebApi.BindingModels.Export.Evaluation.TimeAccountList;

using System.ComponentModel.DataAnnotations;

using IXSALIA.TMWeb.TMWebApi.Authorization;

public class TimeAccountListExportParametersForStaffOfStaffGroupBindingModel : BaseTimeAccountListExportParametersBindingModel
{
    [AccessResource(ResourceType.StaffGroup)]
    [Required]
    public long StaffGroupId { get; set; }
}
