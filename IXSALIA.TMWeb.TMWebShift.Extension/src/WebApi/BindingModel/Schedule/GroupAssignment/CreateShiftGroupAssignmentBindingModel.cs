/*
 * Collects a posted shift group assignment and converts it into CreateShiftGroupAssignmentDto. The
 * staff, schedule and optional group ids are copied unchanged; only the start date needs
 * conversion, through ToItensoDate.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using IXSALIA.TMWeb.TMWebApi.Authorization;
using IXSALIA.TMWeb.TMWebApi.BindingModels;
using IXSALIA.TMWeb.TMWebException.General;
using IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule.Group.Assignment;

namespace IXSALIA.TMWeb.TMWebShift.Extension.WebApi.BindingModel.Schedule.GroupAssignment
{
    /// <summary>
    /// A shift group assignment to create; without shift group the staff member is unassigned from the
    /// start date on.
    /// </summary>
    [DataContract]
    public class CreateShiftGroupAssignmentBindingModel
    {
        public CreateShiftGroupAssignmentDto ToCreateShiftGroupAssignmentDto()
        {
            // Checked here as well as through [Required] because the conversion below dereferences
            // StartOfAssignment. A missing date is reported as ParametersAreInvalidException
            // before any conversion is attempted.
            if (StartOfAssignment == null)
            {
                throw new ParametersAreInvalidException("start of assignment must be set");
            }

            return new CreateShiftGroupAssignmentDto
            {
                StaffId = StaffId,
                ShiftScheduleId = ShiftScheduleId,
                ShiftGroupId = ShiftGroupId,
                StartOfAssignment = StartOfAssignment.ToItensoDate()
            };
        }

        [Required]
        [AccessResource(ResourceType.Staff)]
        [DataMember(Name = nameof(StaffId))]
        public long StaffId { get; set; }

        [Required]
        [DataMember(Name = nameof(ShiftScheduleId))]
        public long ShiftScheduleId { get; set; }

        [DataMember(Name = nameof(ShiftGroupId))]
        public long? ShiftGroupId { get; set; }

        [Required]
        [DataMember(Name = nameof(StartOfAssignment))]
        public PostDateBindingModel StartOfAssignment { get; set; }
    }
}
