using System;
using System.Collections.Generic;
using System.Linq;

namespace IXSALIA.TMWeb.TMWebModel.Schedules.Week
{
    /// <summary>
    ///     Dto representing all gathered reasons of bad integrity for a working day of a
    ///     weekly work schedule.
    /// </summary>
    public class BadIntegrityReasonsOfDayOfWeeklyWorkScheduleDto : IEquatable<BadIntegrityReasonsOfDayOfWeeklyWorkScheduleDto>
    {

        public BadIntegrityReasonsOfDayOfWeeklyWorkScheduleDto()
        {
        }

        /// <summary>
        ///     Day of week at which the integrity is not given.
        /// </summary>
        public DayOfWeek DayOfWeek { get; set; }

        /// <summary>
        ///     List of all reasons as lookup value for error details.
        /// </summary>
        public IEnumerable<BadIntegrityReasonOfWeeklyWorkScheduleType> Reasons { get; set; }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            // The as-cast yields null for any other type, so the typed Equals returns false for
            // it.
            return Equals(obj as BadIntegrityReasonsOfDayOfWeeklyWorkScheduleDto);
        }

        /// <inheritdoc />
        public bool Equals(BadIntegrityReasonsOfDayOfWeeklyWorkScheduleDto other)
        {

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            if (other is null)
            {
                return false;
            }

            // Reasons are compared in order, so the same reasons in a different order are not
            // equal. Reasons must not be null on either side, because SequenceEqual does not
            // accept null.
            return DayOfWeek == other.DayOfWeek &&
                   Reasons.SequenceEqual(other.Reasons);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // Summing the reason hashes ignores their order. Objects that are equal still get
            // equal hashes. Reasons must not be null here either.
            int hash = 13;
            hash += DayOfWeek.GetHashCode() * 11;

            foreach (BadIntegrityReasonOfWeeklyWorkScheduleType reason in Reasons)
            {
                hash += reason.GetHashCode() * 11;
            }

            return hash;
        }

    }
}
