/*
 * Request body that starts an export for one staff member: the override copies the required
 * StaffId into a selection of type SingleStaff and sets no group id.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Export.StartParameters;
using IXSALIA.TMWeb.TMWebApi.Authorization;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.Export
{
    [DataContract]
    public class PerformExportForSingleStaffBindingModel : PerformExportBaseBindingModel
    {
        /// <summary>
        /// The wire name comes from nameof, so renaming StaffId also renames the JSON field that
        /// clients send.
        /// </summary>
        [Required]
        [AccessResource(ResourceType.Staff)]
        [DataMember(Name = nameof(StaffId))]
        public long StaffId { get; set; }

        protected override ExportStartParametersStaffSelectionDto ToStaffSelectionDto()
        {
            return new ExportStartParametersStaffSelectionDto { SelectionType = ExportStaffSelectionType.SingleStaff, StaffId = StaffId };
        }
    }
}
