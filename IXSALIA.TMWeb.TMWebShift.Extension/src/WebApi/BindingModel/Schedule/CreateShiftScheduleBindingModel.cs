/*
 * Request body for a new shift schedule. ToDto turns it into the create DTO with the same number,
 * name and description, and no id is involved.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule;

namespace IXSALIA.TMWeb.TMWebShift.Extension.WebApi.BindingModel.Schedule
{
    /// <summary>
    /// Number, name and description of a shift schedule to create.
    /// </summary>
    [DataContract]
    public class CreateShiftScheduleBindingModel
    {
        public CreateShiftScheduleDto ToDto()
        {
            return new CreateShiftScheduleDto
            {
                Number = Number,
                Name = Name,
                Description = Description
            };
        }

        [Required]
        [DataMember(Name = nameof(Number))]
        public long Number { get; set; }

        [Required]
        [DataMember(Name = nameof(Name))]
        public string Name { get; set; }

        /// <summary>
        /// Description has no Required attribute, so it may be left out and then stays null.
        /// </summary>
        [DataMember(Name = nameof(Description))]
        public string Description { get; set; }
    }
}
