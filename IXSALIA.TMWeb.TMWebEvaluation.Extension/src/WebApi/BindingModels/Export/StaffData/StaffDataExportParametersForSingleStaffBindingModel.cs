/*
 * Parameters for a staff data export of one staff member; the required id is checked as a staff
 * access resource.
 */
namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.WebApi.BindingModels.Export.StaffData;

using System.ComponentModel.DataAnnotations;

using IXSALIA.TMWeb.TMWebApi.Authorization;

public class StaffDataExportParametersForSingleStaffBindingModel : BaseStaffDataExportParametersBindingModel
{
    [AccessResource(ResourceType.Staff)]
    [Required]
    public long StaffId { get; set; }
}
