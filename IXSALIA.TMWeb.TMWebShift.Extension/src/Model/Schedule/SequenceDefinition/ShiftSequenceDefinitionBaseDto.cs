/*
 * Holds the name, number and duration shared by sequence definition DTOs and maps them to and from
 * a sequence definition entity. ToEntity(long) creates an entity for the given schedule and fills
 * it through the virtual ToEntity(entity). Because that call is virtual, subclass overrides also
 * run when an entity is created.
 */
using IXSALIA.Library.Utils.Common;

using IXSALIA.TMWeb.TMWebEntityModel.Schedules.Shift.SequenceDefinition;

namespace IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule.SequenceDefinition
{
    public abstract class ShiftSequenceDefinitionBaseDto
    {
        protected ShiftSequenceDefinitionBaseDto() { }

        /// <summary>
        /// ImportEntity is private to this class, so subclasses that import an entity themselves
        /// must copy these three fields again.
        /// </summary>
        protected ShiftSequenceDefinitionBaseDto(ShiftSequenceDefinitionEntity entity) {
            ImportEntity(entity);
        }

        public long Number { get; set; }

        public string Name { get; set; }

        public int SequenceDuration { get; set; }

        public virtual ShiftSequenceDefinitionEntity ToEntity(long shiftScheduleId) {
            var entity = new ShiftSequenceDefinitionEntity {
                ShiftScheduleId = shiftScheduleId,
            };
            ToEntity(entity);

            return entity;
        }

        /// <summary>
        /// Copies only name, number and duration; the entity's Id and ShiftScheduleId are left as
        /// they are.
        /// </summary>
        public virtual void ToEntity(ShiftSequenceDefinitionEntity entity) {
            entity.Name = Name;
            entity.Number = Number;
            entity.SequenceDuration = SequenceDuration;
        }

        void ImportEntity(ShiftSequenceDefinitionEntity entity)
        {
            CheckUtils.EnsureNotNull(entity);
            
            Name = entity.Name;
            Number = entity.Number;
            SequenceDuration = entity.SequenceDuration;
        }
    }
}
