/*
 * Carries the data needed to create a shift group and turns it into a group entity attached to a
 * shift schedule.
 */
using IXSALIA.Library.Utils.Common;

using IXSALIA.TMWeb.TMWebEntityModel.Shift.Schedule.Group;

namespace IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule.Group
{
    public class CreateShiftGroupDto : BaseCreateEditShiftGroupDto
    {
        public long ShiftScheduleId { get; set; }

        /// <summary>
        /// Sequence definition and start date are set to null, so a newly created group has no
        /// shift sequence assigned yet.
        /// </summary>
        public ShiftGroupEntity ToShiftGroupEntity()
        {
            return new ShiftGroupEntity
            {
                Name = Name,
                Number = Number,
                ShiftScheduleId = ShiftScheduleId,
                SequenceStartDate = null,
                ShiftSequenceDefinitionId = null
            };
        }
    }
}
