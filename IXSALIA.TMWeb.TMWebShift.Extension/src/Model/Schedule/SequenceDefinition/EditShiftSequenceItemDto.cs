/*
 * Pairs a sequence position with an optional daily shift schedule id, for edit requests.
 */
namespace IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule.SequenceDefinition
{
    public class EditShiftSequenceItemDto
    {
        public EditShiftSequenceItemDto() { }

        public int Position { get; set; }

        public long? DailyShiftScheduleId { get; set; }
    }
}
