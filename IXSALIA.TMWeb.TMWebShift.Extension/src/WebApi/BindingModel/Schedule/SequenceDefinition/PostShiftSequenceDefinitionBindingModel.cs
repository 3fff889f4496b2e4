/*
 * Carries the number, name and duration of a new sequence definition from a request body and
 * copies them into a creation DTO. The edit model derives from this class and reuses these three
 * members.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule.SequenceDefinition;

namespace IXSALIA.TMWeb.TMWebShift.Extension.WebApi.BindingModel.Schedule.SequenceDefinition
{
    /// <summary>
    /// Number, name and duration of a shift sequence definition to create.
    /// </summary>
    [DataContract]
    public class PostShiftSequenceDefinitionBindingModel
    {
        public CreateShiftSequenceDefinitionDto ToDto()
        {
            return new CreateShiftSequenceDefinitionDto
            {
                Number = Number,
                Name = Name,
                SequenceDuration = SequenceDuration
            };
        }

        /// <summary>
        /// Number is a non-nullable long, so a request without it still binds as 0.
        /// </summary>
        [Required]
        [DataMember(Name = nameof(Number))]
        public long Number { get; set; }

        [Required]
        [DataMember(Name = nameof(Name))]
        public string Name { get; set; }

        /// <summary>
        /// Not marked required; without a value in the request it keeps the int default 0, and that
        /// 0 reaches the DTO.
        /// </summary>
        [DataMember(Name = nameof(SequenceDuration))]
        public int SequenceDuration { get; set; }
    }
}
