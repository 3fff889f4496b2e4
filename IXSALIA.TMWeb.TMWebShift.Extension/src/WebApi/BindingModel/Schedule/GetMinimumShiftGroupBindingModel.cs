/*
 * Turns a shift group DTO into its serializable form. It is the base of the shift group model and
 * the selectable shift group model, which add only their constructors. Nested values are converted
 * into their own binding models, each only when present.
 */
using System.Runtime.Serialization;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebApi.BindingModels;
using IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule.Group;

namespace IXSALIA.TMWeb.TMWebShift.Extension.WebApi.BindingModel.Schedule
{
    /// <summary>
    /// A shift group of a shift schedule with its sequence definition and sequence start date.
    /// </summary>
    [DataContract]
    public class GetMinimumShiftGroupBindingModel
    {
        public GetMinimumShiftGroupBindingModel() { }

        public GetMinimumShiftGroupBindingModel(GetMinimumShiftGroupDto dto)
        {
            CheckUtils.EnsureNotNull(dto);

            Id = dto.Id;
            ShiftScheduleId = dto.ShiftScheduleId;
            Number = dto.Number;
            Name = dto.Name;
            // A group without an assigned sequence definition yields null instead of an empty
            // definition model.
            ShiftSequenceDefinition = dto.ShiftSequenceDefinition != null
                ? new MinimumAssignedShiftSequenceDefinitionOfShiftGroupBindingModel(dto.ShiftSequenceDefinition)
                : null;
            // SequenceStartDate is nullable in the DTO. Only an actual value is wrapped in
            // GetDateBindingModel, so a group without a start date serializes with a null date.
            SequenceStartDate = dto.SequenceStartDate.HasValue ? new GetDateBindingModel(dto.SequenceStartDate.Value) : null;
            IsCompletelyConfigured = dto.IsCompletelyConfigured;
        }

        [DataMember(Name = nameof(Id))]
        public long Id { get; set; }

        [DataMember(Name = nameof(ShiftScheduleId))]
        public long ShiftScheduleId { get; set; }

        [DataMember(Name = nameof(Number))]
        public long Number { get; set; }

        [DataMember(Name = nameof(Name))]
        public string Name { get; set; }

        [DataMember(Name = nameof(ShiftSequenceDefinition))]
        public MinimumAssignedShiftSequenceDefinitionOfShiftGroupBindingModel ShiftSequenceDefinition { get; set; }

        [DataMember(Name = nameof(SequenceStartDate))]
        public GetDateBindingModel SequenceStartDate { get; set; }

        [DataMember(Name = nameof(IsCompletelyConfigured))]
        public bool IsCompletelyConfigured { get; set; }
    }
}
