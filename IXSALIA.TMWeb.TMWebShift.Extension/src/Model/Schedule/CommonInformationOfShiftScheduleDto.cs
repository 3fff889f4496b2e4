/*
 * Carries a shift schedule's number, name and description between layers, without any id. The
 * entity constructor copies exactly these three values, and the empty constructor lets derived
 * request types fill them by property.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebEntityModel.Shift.Schedule;

namespace IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule
{
    /// <summary>
    /// Number, name and description of a shift schedule.
    /// </summary>
    public class CommonInformationOfShiftScheduleDto
    {
        public CommonInformationOfShiftScheduleDto() { }

        public CommonInformationOfShiftScheduleDto(ShiftScheduleEntity entity)
        {
            // The null check runs before any value is read from the entity.
            CheckUtils.EnsureNotNull(entity);

            Number = entity.Number;
            Name = entity.Name;
            Description = entity.Description;
        }

        public long Number { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }
    }
}
