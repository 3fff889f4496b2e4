/*
 * Request body for a new shift group. ToCreateShiftGroupDto copies the name and number from the
 * body and adds the id of the shift schedule that will hold the group. The caller passes that id
 * in, because the body does not carry it.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule.Group;

namespace IXSALIA.TMWeb.TMWebShift.Extension.WebApi.BindingModel.Schedule
{
    /// <summary>
    /// Name and number of a shift group to create.
    /// </summary>
    [DataContract]
    public class CreateShiftGroupBindingModel
    {
        public CreateShiftGroupDto ToCreateShiftGroupDto(long shiftScheduleId)
        {
            return new CreateShiftGroupDto
            {
                ShiftScheduleId = shiftScheduleId,
                Name = Name,
                Number = Number
            };
        }

        [Required]
        [DataMember(Name = nameof(Name))]
        public string Name { get; set; }

        [Required]
        [DataMember(Name = nameof(Number))]
        public long Number { get; set; }
    }
}
