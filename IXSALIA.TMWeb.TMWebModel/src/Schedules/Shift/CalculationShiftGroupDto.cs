using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebModel.Schedules.Shift
{
    /// <summary>
    ///     This dto represents a shift group.
    /// </summary>
    public class CalculationShiftGroupDto
    {
        /// <summary>
        ///     Gets the id of the shift group.
        /// </summary>
        public long Id { get; set; }

        /// <summary>
        ///     Gets the number of the shift group.
        /// </summary>
        public long Number { get; set; }

        /// <summary>
        ///     Gets the name of the shift group.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        ///     Gets the id of the shiftSchedule.
        /// </summary>
        public long ShiftScheduleId { get; set; }

        /// <summary>
        ///     Get or set if possible the defined start date of the group.
        /// </summary>
        public Date? SequenceStartDate { get; set; }

        /// <summary>
        ///     Get the id of the assigned shift sequence definitions.
        /// </summary>
        public long? ShiftSequenceDefinitionId { get; set; }
    }
}
