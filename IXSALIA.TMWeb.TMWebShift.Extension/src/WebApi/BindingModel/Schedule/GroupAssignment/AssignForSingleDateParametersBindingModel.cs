/*
 * Holds the posted values for assigning one staff member to a shift group on one date. It has no
 * conversion method of its own.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using IXSALIA.TMWeb.TMWebApi.Authorization;
using IXSALIA.TMWeb.TMWebApi.BindingModels;

namespace IXSALIA.TMWeb.TMWebShift.Extension.WebApi.BindingModel.Schedule.GroupAssignment
{
    /// <summary>
    /// Assigns a staff member to a shift group (or to none) on a single date.
    /// </summary>
    [DataContract]
    public class AssignForSingleDateParametersBindingModel
    {
        [Required]
        [AccessResource(ResourceType.Staff)]
        [DataMember(Name = nameof(StaffId))]
        public long StaffId { get; set; }

        [Required]
        [DataMember(Name = nameof(ShiftScheduleId))]
        public long ShiftScheduleId { get; set; }

        /// <summary>
        /// Unlike StaffId and ShiftScheduleId, this id is nullable, so omitting it binds as null,
        /// which is the no-group case.
        /// </summary>
        [DataMember(Name = nameof(ShiftGroupId))]
        public long? ShiftGroupId { get; set; }

        [Required]
        [DataMember(Name = nameof(Date))]
        public PostDateBindingModel Date { get; set; }

        [DataMember(Name = nameof(IsOverwriting))]
        public bool IsOverwriting { get; set; }
    }
}
