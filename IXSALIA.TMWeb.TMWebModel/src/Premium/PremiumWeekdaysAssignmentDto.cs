/*
 * Maps each DayOfWeek to one of seven independent flags, so a configuration can apply on any set
 * of weekdays, including none.
 */
using System;

namespace IXSALIA.TMWeb.TMWebModel.Premium
{
    /// <summary>
    /// The weekdays on which a premium configuration applies.
    /// </summary>
    public class PremiumWeekdaysAssignmentDto
    {
        public bool IsAssignedOnMonday { get; set; }

        public bool IsAssignedOnTuesday { get; set; }

        public bool IsAssignedOnWednesday { get; set; }

        public bool IsAssignedOnThursday { get; set; }

        public bool IsAssignedOnFriday { get; set; }

        public bool IsAssignedOnSaturday { get; set; }

        public bool IsAssignedOnSunday { get; set; }

        /// <summary>
        /// Returns the flag that matches the weekday, e.g. DayOfWeek.Saturday gives
        /// IsAssignedOnSaturday. With all seven flags false, every day yields false.
        /// </summary>
        public bool IsAssignedOnDayOfWeek(DayOfWeek dayOfWeek)
        {
            switch (dayOfWeek)
            {
                case DayOfWeek.Monday:
                    return IsAssignedOnMonday;
                case DayOfWeek.Tuesday:
                    return IsAssignedOnTuesday;
                case DayOfWeek.Wednesday:
                    return IsAssignedOnWednesday;
                case DayOfWeek.Thursday:
                    return IsAssignedOnThursday;
                case DayOfWeek.Friday:
                    return IsAssignedOnFriday;
                case DayOfWeek.Saturday:
                    return IsAssignedOnSaturday;
                case DayOfWeek.Sunday:
                    return IsAssignedOnSunday;
                default:
                    // Reached only for values outside the seven defined DayOfWeek members, such as
                    // a cast (DayOfWeek)7. These throw instead of counting as unassigned.
                    throw new ArgumentOutOfRangeException(nameof(dayOfWeek), dayOfWeek, null);
            }
        }
    }
}
