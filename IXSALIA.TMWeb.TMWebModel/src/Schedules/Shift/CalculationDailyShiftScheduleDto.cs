using System.Drawing;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.Clock;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebModel.Schedules.Shift
{
    /// <summary>
    ///     This Dto represents a shift configuration for a specific day.
    ///     Time definitions are therefore day memory free and represent clock time definitions.
    ///     The time span started at is a relative info to the midnight the first day of the spanning interval.
    ///     A day will have 24 hours. Depending on the calculation logic the starting time should always be positive (in the case of a demo day or a own evaluation of a wok day)
    /// </summary>
    public class CalculationDailyShiftScheduleDto
    {
        /// <summary>
        ///     Gets the id of the daily shift schedule.
        /// </summary>
        public long Id { get; set; }

        /// <summary>
        ///     Gets the number of the daily shift schedule.
        /// </summary>
        public long Number { get; set; }

        /// <summary>
        ///     Gets the name of the daily shift schedule.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        ///     Gets or sets the short name of the shift schedule.
        /// </summary>
        public string ShortName { get; set; }

        /// <summary>
        ///     Gets or sets the color of the shift schedule.
        /// </summary>
        public Color Color { get; set; }

        /// <summary>
        ///     Gets the id of the shift schedule.
        /// </summary>
        public long ShiftScheduleId { get; set; }

        /// <summary>
        ///     Gets the id of the daily work schedule. May be null.
        /// </summary>
        public long? DailyWorkScheduleId { get; set; }

        /// <summary>
        ///     Gets or sets the booking time frame.
        /// </summary>
        public IClockTimeFrame BookingTimeFrame { get; set; }
    }
}
