/*
 * Copies the list fields of a shift sequence definition DTO for output. It is the base of
 * GetShiftSequenceDefinitionBindingModel, whose constructor runs this one first and relies on it
 * to check dto.
 */
using System.Runtime.Serialization;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule.SequenceDefinition;

namespace IXSALIA.TMWeb.TMWebShift.Extension.WebApi.BindingModel.Schedule.SequenceDefinition
{
    /// <summary>
    /// A shift sequence definition as a row of its list.
    /// </summary>
    [DataContract]
    public class GetShiftSequenceDefinitionOverviewBindingModel
    {
        public GetShiftSequenceDefinitionOverviewBindingModel() { }

        public GetShiftSequenceDefinitionOverviewBindingModel(ShiftSequenceDefinitionDto dto)
        {
            // Every following assignment reads dto, so it is checked first.
            CheckUtils.EnsureNotNull(dto);

            Id = dto.Id;
            ShiftScheduleId = dto.ShiftScheduleId;
            Number = dto.Number;
            Name = dto.Name;
            SequenceDuration = dto.SequenceDuration;
            // Copied as the DTO provides it; this type only reports whether any shift group uses
            // the definition and does not look that up itself.
            IsAssignedToAnyGroup = dto.IsAssignedToAnyGroup;
        }

        [DataMember(Name = nameof(Id))]
        public long Id { get; set; }

        [DataMember(Name = nameof(ShiftScheduleId))]
        public long ShiftScheduleId { get; set; }

        [DataMember(Name = nameof(Number))]
        public long Number { get; set; }

        [DataMember(Name = nameof(Name))]
        public string Name { get; set; }

        [DataMember(Name = nameof(SequenceDuration))]
        public int SequenceDuration { get; set; }

        [DataMember(Name = nameof(IsAssignedToAnyGroup))]
        public bool IsAssignedToAnyGroup { get; set; }
    }
}
