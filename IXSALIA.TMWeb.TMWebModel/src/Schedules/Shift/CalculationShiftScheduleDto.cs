namespace IXSALIA.TMWeb.TMWebModel.Schedules.Shift
{
    using SequenceDefinition;

    /// <summary>
    /// ShiftSchedule dto for calculation purpose.
    /// No equal method necessary as this class is used for calculation only.
    /// </summary>
    public class CalculationShiftScheduleDto
    {

        /// <summary>
        ///     Gets the id of the shiftSchedule.
        /// </summary>
        public long Id { get; set; }

        /// <summary>
        ///     Gets the number of the shiftSchedule.
        /// </summary>
        public long Number { get; set; }

        /// <summary>
        ///     Gets the name of the shiftSchedule.
        /// </summary>
        public string Name { get; set; }


    }
}
