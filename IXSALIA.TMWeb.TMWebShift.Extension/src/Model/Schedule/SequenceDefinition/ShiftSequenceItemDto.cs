/*
 * Read model of one sequence item. It adds the related daily shift schedule details to the
 * position and id inherited from the edit item DTO.
 */
using IXSALIA.Library.Utils.Common;

using IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule.DailyShiftSchedule;
using IXSALIA.TMWeb.TMWebEntityModel.Schedules.Shift;

namespace IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule.SequenceDefinition
{
    public class ShiftSequenceItemDto : EditShiftSequenceItemDto
    {
        public ShiftSequenceItemDto() { }

        public ShiftSequenceItemDto(ShiftSequenceItemEntity entity)
        {
            ImportEntity(entity);
        }

        public DailyShiftScheduleDto DailyShiftSchedule { get; set; }

        private void ImportEntity(ShiftSequenceItemEntity entity)
        {
            CheckUtils.EnsureNotNull(entity);

            // DailyShiftSchedule stays null when the entity's navigation is null, while
            // DailyShiftScheduleId is still copied below.
            if (entity.DailyShiftSchedule != null)
            {
                DailyShiftSchedule = new DailyShiftScheduleDto(entity.DailyShiftSchedule);
            }

            DailyShiftScheduleId = entity.DailyShiftScheduleId;
            Position = entity.Position;
        }
    }
}
