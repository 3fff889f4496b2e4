using System.Collections.Generic;

namespace IXSALIA.TMWeb.TMWebModel.Schedules.Shift
{
    /// <summary>
    /// This dto represents a shift sequence.
    /// </summary>
    public class CalculationShiftSequenceDefinitionDto
    {
        /// <summary>
        ///     Gets the id of the shift sequence definition.
        /// </summary>
        public long Id { get; set; }

        /// <summary>
        ///     Gets the number of the shift sequence definition.
        /// </summary>
        public long Number { get; set; }

        /// <summary>
        ///     Gets the name of the shift sequence definition.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        ///     Gets the id of the shift schedule.
        /// </summary>
        public long ShiftScheduleId { get; set; }

        /// <summary>
        /// Gets the shift sequence (id's of daily shift schedules).
        /// </summary>
        public IEnumerable<long?> ShiftSequence { get; set; }
    }
}
