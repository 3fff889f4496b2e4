/*
 * Incoming request that sets a staff member's Lodas staff number; ToLodasDeviantStaffNumberDto
 * copies StaffId and the number unchanged into the model DTO.
 */
using System.Runtime.Serialization;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Staff;
using IXSALIA.TMWeb.TMWebApi.Authorization;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.Staff.Lodas
{
    /// <summary>
    /// Sets the Lodas staff number of a staff member; null removes it.
    /// </summary>
    [DataContract]
    public class SetDeviantStaffNumberForLodasBindingModel
    {
        [DataMember(Name = nameof(StaffId))]
        [AccessResource(ResourceType.Staff)]
        public long StaffId { get; set; }

        /// <summary>
        /// Null is copied through unchanged, and a value such as 1042 goes into the DTO as it is.
        /// </summary>
        [DataMember(Name = nameof(DeviantStaffNumber))]
        public int? DeviantStaffNumber { get; set; }

        public LodasDeviantStaffNumberDto ToLodasDeviantStaffNumberDto()
        {
            return new LodasDeviantStaffNumberDto
            {
                StaffId = StaffId,
                DeviantStaffNumber = DeviantStaffNumber
            };
        }
    }
}
