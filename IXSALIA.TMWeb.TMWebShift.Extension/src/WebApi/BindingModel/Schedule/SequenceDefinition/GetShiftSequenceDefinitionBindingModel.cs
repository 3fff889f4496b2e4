/*
 * Extends the overview model of a shift sequence definition with its sequence items, each
 * converted to a ShiftSequenceItemBindingModel.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule.SequenceDefinition;

namespace IXSALIA.TMWeb.TMWebShift.Extension.WebApi.BindingModel.Schedule.SequenceDefinition
{
    /// <summary>
    /// A shift sequence definition with its sequence.
    /// </summary>
    [DataContract]
    public class GetShiftSequenceDefinitionBindingModel : GetShiftSequenceDefinitionOverviewBindingModel
    {
        public GetShiftSequenceDefinitionBindingModel() { }

        public GetShiftSequenceDefinitionBindingModel(ShiftSequenceDefinitionDto dto) : base(dto)
        {
            // The base constructor has already checked dto. A null sequence becomes an empty list,
            // and ToList runs the projection once here. For example, three DTO items give a list
            // of three models in the same order.
            ShiftSequence = (dto.ShiftSequence ?? Enumerable.Empty<ShiftSequenceItemDto>()).Select(x => new ShiftSequenceItemBindingModel(x)).ToList();
        }

        [DataMember(Name = nameof(ShiftSequence))]
        public IEnumerable<ShiftSequenceItemBindingModel> ShiftSequence { get; set; }
    }
}
