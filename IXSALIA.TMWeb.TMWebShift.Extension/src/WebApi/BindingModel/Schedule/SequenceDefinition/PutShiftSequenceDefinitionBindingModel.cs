/*
 * Extends the creation model with the ordered items of the sequence and builds an edit DTO. The id
 * comes from the caller rather than from the body. The inherited parameterless ToDto stays
 * callable, but it builds a creation DTO that carries no sequence items.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule.SequenceDefinition;

namespace IXSALIA.TMWeb.TMWebShift.Extension.WebApi.BindingModel.Schedule.SequenceDefinition
{
    /// <summary>
    /// New number, name, duration and sequence of a shift sequence definition.
    /// </summary>
    [DataContract]
    public class PutShiftSequenceDefinitionBindingModel : PostShiftSequenceDefinitionBindingModel
    {
        /// <summary>
        /// The id parameter is the only source of Id in the result; the body has no id member.
        /// </summary>
        public EditShiftSequenceDefinitionDto ToDto(long id)
        {
            return new EditShiftSequenceDefinitionDto
            {
                Id = id,
                Number = Number,
                Name = Name,
                SequenceDuration = SequenceDuration,
                ShiftSequence = (ShiftSequence ?? Enumerable.Empty<EditShiftSequenceItemBindingModel>()).Select(x => x.ToDto()).ToList()
            };
        }

        [DataMember(Name = nameof(ShiftSequence))]
        public IEnumerable<EditShiftSequenceItemBindingModel> ShiftSequence { get; set; }
    }
}
