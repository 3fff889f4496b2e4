/*
 * Request body that starts an export for the staff of one staff group: the override copies the
 * required StaffGroupId into a selection of type StaffOfStaffGroup.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Export.StartParameters;
using IXSALIA.TMWeb.TMWebApi.Authorization;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.Export
{
    [DataContract]
    public class PerformExportForStaffOfStaffGroupBindingModel : PerformExportBaseBindingModel
    {
        [Required]
        [AccessResource(ResourceType.StaffGroup)]
        [DataMember(Name = nameof(StaffGroupId))]
        public long StaffGroupId { get; set; }

        protected override ExportStartParametersStaffSelectionDto ToStaffSelectionDto()
        {
            // Only StaffGroupId is set on the selection; StaffId is left unset here, unlike in the
            // single-staff variant.
            return new ExportStartParametersStaffSelectionDto { SelectionType = ExportStaffSelectionType.StaffOfStaffGroup, StaffGroupId = StaffGroupId };
        }
    }
}
