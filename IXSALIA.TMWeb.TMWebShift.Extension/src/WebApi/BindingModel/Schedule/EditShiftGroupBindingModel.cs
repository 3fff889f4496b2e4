/*
 * Request body for changing a shift group. ToEditShiftGroupDto joins the id passed by the caller
 * with the body's name, number, sequence definition id and sequence start date.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using IXSALIA.TMWeb.TMWebApi.BindingModels;
using IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule.Group;

namespace IXSALIA.TMWeb.TMWebShift.Extension.WebApi.BindingModel.Schedule
{
    /// <summary>
    /// New name, number, sequence definition and sequence start date of a shift group.
    /// </summary>
    [DataContract]
    public class EditShiftGroupBindingModel
    {
        /// <summary>
        /// A missing start date stays null through the null-conditional call. Otherwise
        /// ToItensoDate converts the posted date into the DTO's date type.
        /// </summary>
        public EditShiftGroupDto ToEditShiftGroupDto(long id)
        {
            return new EditShiftGroupDto
            {
                Id = id,
                Name = Name,
                Number = Number,
                ShiftSequenceDefinitionId = ShiftSequenceDefinitionId,
                SequenceStartDate = SequenceStartDate?.ToItensoDate()
            };
        }

        [Required]
        [DataMember(Name = nameof(Name))]
        public string Name { get; set; }

        [Required]
        [DataMember(Name = nameof(Number))]
        public long Number { get; set; }

        /// <summary>
        /// Null when no sequence definition is given.
        /// </summary>
        [DataMember(Name = nameof(ShiftSequenceDefinitionId))]
        public long? ShiftSequenceDefinitionId { get; set; }

        [DataMember(Name = nameof(SequenceStartDate))]
        public PostDateBindingModel SequenceStartDate { get; set; }
    }
}
