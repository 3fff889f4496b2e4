/*
 * Read model of a sequence definition, built from its entity. It carries the items, the owning
 * schedule id and whether any shift group uses the definition.
 */
using System.Collections.Generic;
using System.Linq;

using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebEntityModel.Schedules.Shift.SequenceDefinition;

namespace IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule.SequenceDefinition
{
    public class ShiftSequenceDefinitionDto : ShiftSequenceDefinitionBaseDto
    {
        public ShiftSequenceDefinitionDto() { }

        public ShiftSequenceDefinitionDto(ShiftSequenceDefinitionEntity entity)
        {
            ImportEntity(entity);
        }

        public long Id { get; set; }

        public IEnumerable<ShiftSequenceItemDto> ShiftSequence { get; set; }

        public long ShiftScheduleId { get; set; }

        public bool IsAssignedToAnyGroup { get; set; }

        /// <summary>
        /// Example: duration 3 with three items whose ids are 5, 7 and 9 counts as complete. Only
        /// two items, or an item with a null or 0 id, does not. ShiftSequence must not be null
        /// here.
        /// </summary>
        public bool IsCompletelyConfigured
        {
            get
            {
                return SequenceDuration == ShiftSequence.Count() &&
                       ShiftSequence.All(s => s.DailyShiftScheduleId > 0);
            }
        }

        private void ImportEntity(ShiftSequenceDefinitionEntity entity)
        {
            CheckUtils.EnsureNotNull(entity);
            
            Id = entity.Id;
            Name = entity.Name;
            Number = entity.Number;
            ShiftScheduleId = entity.ShiftScheduleId;
            SequenceDuration = entity.SequenceDuration;

            // A null item collection on the entity becomes an empty sequence, which keeps
            // IsCompletelyConfigured from throwing.
            ShiftSequence = entity.ShiftSequence?
                .Select(sequenceItem => new ShiftSequenceItemDto(sequenceItem))
                .ToList()
                ?? Enumerable.Empty<ShiftSequenceItemDto>();

            // A null ShiftGroups collection counts as not assigned.
            IsAssignedToAnyGroup = entity.ShiftGroups?.Any() ?? false;
        }
    }
}
