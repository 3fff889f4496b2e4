/*
 * Carries a shift group edit request: the group id plus an optional sequence definition id and
 * start date.
 */
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule.Group
{
    public class EditShiftGroupDto : BaseCreateEditShiftGroupDto
    {
        public long Id { get; set; }

        public long? ShiftSequenceDefinitionId { get; set; }

        public Date? SequenceStartDate { get; set; }
    }
}
