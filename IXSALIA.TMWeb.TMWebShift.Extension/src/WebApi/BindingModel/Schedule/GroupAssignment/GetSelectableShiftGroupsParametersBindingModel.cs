using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace IXSALIA.TMWeb.TMWebShift.Extension.WebApi.BindingModel.Schedule.GroupAssignment
{
    /// <summary>
    /// The shift schedule whose shift groups can be selected.
    /// </summary>
    [DataContract]
    public class GetSelectableShiftGroupsParametersBindingModel
    {
        [Required]
        [DataMember(Name = nameof(ShiftScheduleId))]
        public long ShiftScheduleId { get; set; }
    }
}
