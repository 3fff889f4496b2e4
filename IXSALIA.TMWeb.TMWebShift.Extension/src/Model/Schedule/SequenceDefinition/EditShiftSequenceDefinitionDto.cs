/*
 * Applies an edit request for a shift sequence definition onto an entity, including its list of
 * sequence items. ToEntity(long) builds a new entity through the base and sets its id.
 * ToEntity(entity) copies the base fields and then reconciles the items. Items are matched by
 * Position. Entity items whose position is absent from the request are removed. Matching items get
 * their daily shift schedule id overwritten, and unknown positions are appended as new items.
 */
using System.Collections.Generic;
using System.Linq;

using IXSALIA.Library.Utils.Common;

using IXSALIA.TMWeb.TMWebEntityModel.Schedules.Shift;
using IXSALIA.TMWeb.TMWebEntityModel.Schedules.Shift.SequenceDefinition;

namespace IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule.SequenceDefinition
{
    public class EditShiftSequenceDefinitionDto : CreateShiftSequenceDefinitionDto
    {
        public EditShiftSequenceDefinitionDto()
        {
            // Starts with an empty item list, so a request without items makes reconciliation
            // remove every item from the entity.
            ShiftSequence = new List<EditShiftSequenceItemDto>();
        }

        public long Id { get; set; }

        public IEnumerable<EditShiftSequenceItemDto> ShiftSequence { get; set; }

        public override ShiftSequenceDefinitionEntity ToEntity(long shiftScheduleId)
        {
            var entity = base.ToEntity(shiftScheduleId);
            entity.Id = Id;

            // base.ToEntity already dispatches to the override below, so items are reconciled once
            // there and again here. The second pass finds every position present and only
            // reassigns the same ids.
            ToEntity(entity);

            return entity;
        }

        public override void ToEntity(ShiftSequenceDefinitionEntity entity)
        {
            base.ToEntity(entity);
            
            ShiftSequenceItemsToEntity(entity);
        }

        private void ShiftSequenceItemsToEntity(ShiftSequenceDefinitionEntity entity)
        {
            // ToList materializes the matches before removal, so the entity collection is not
            // changed while it is enumerated. Example: entity positions 1, 2, 3 and request
            // positions 2, 4 remove 1 and 3, update 2 and add 4.
            var itemsToRemove = entity.ShiftSequence
                .Where(s => !ShiftSequence.Select(ss => ss.Position).Contains(s.Position))
                .ToList();

            foreach (var item in itemsToRemove)
            {
                entity.ShiftSequence.Remove(item);
            }

            var itemsToAdd = new List<ShiftSequenceItemEntity>();

            // Add new items or update existing items
            foreach (var item in ShiftSequence)
            {
                // The lookup sees only the entity's existing items, not itemsToAdd, so a position
                // repeated in the request yields one new item per occurrence.
                var existingItem = entity.ShiftSequence.FirstOrDefault(s => s.Position == item.Position);

                if (existingItem == null)
                {
                    existingItem = new ShiftSequenceItemEntity
                    {
                        Position = item.Position
                    };

                    itemsToAdd.Add(existingItem);
                }

                existingItem.DailyShiftScheduleId = item.DailyShiftScheduleId;
            }

            // New items are appended only after the loop, so the position lookups above see just
            // the items that were already on the entity.
            entity.ShiftSequence.AddRange(itemsToAdd);
        }
    }
}
