/*
 * Reduces the sequence definition attached to a shift group to its id, number, name and sequence
 * duration for output. GetMinimumShiftGroupBindingModel creates it only when the group has a
 * definition.
 */
using System.Runtime.Serialization;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule.Group;

namespace IXSALIA.TMWeb.TMWebShift.Extension.WebApi.BindingModel.Schedule
{
    /// <summary>
    /// The sequence definition a shift group follows.
    /// </summary>
    [DataContract]
    public class MinimumAssignedShiftSequenceDefinitionOfShiftGroupBindingModel
    {
        public MinimumAssignedShiftSequenceDefinitionOfShiftGroupBindingModel() { }

        /// <summary>
        /// The same four fields also appear in GetShiftSequenceDefinitionOverviewBindingModel,
        /// which additionally carries the schedule id and the group-assignment flag.
        /// </summary>
        public MinimumAssignedShiftSequenceDefinitionOfShiftGroupBindingModel(MinimumAssignedShiftSequenceDefinitionOfShiftGroupDto dto)
        {
            CheckUtils.EnsureNotNull(dto);

            Id = dto.Id;
            Number = dto.Number;
            Name = dto.Name;
            SequenceDuration = dto.SequenceDuration;
        }

        [DataMember(Name = nameof(Id))]
        public long Id { get; set; }

        [DataMember(Name = nameof(Number))]
        public long Number { get; set; }

        [DataMember(Name = nameof(Name))]
        public string Name { get; set; }

        /// <summary>
        /// Copied from the DTO's SequenceDuration without any unit conversion.
        /// </summary>
        [DataMember(Name = nameof(SequenceDuration))]
        public int SequenceDuration { get; set; }
    }
}
