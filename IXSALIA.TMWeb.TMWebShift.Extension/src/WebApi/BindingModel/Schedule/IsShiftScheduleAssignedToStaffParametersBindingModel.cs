using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using IXSALIA.TMWeb.TMWebApi.Authorization;

namespace IXSALIA.TMWeb.TMWebShift.Extension.WebApi.BindingModel.Schedule
{
    /// <summary>
    /// The staff member to check for an assignment to a shift schedule.
    /// </summary>
    [DataContract]
    public class IsShiftScheduleAssignedToStaffParametersBindingModel
    {
        [Required]
        [AccessResource(ResourceType.Staff)]
        [DataMember(Name = nameof(StaffId))]
        public long StaffId { get; set; }
    }
}
