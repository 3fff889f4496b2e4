/*
 * Decides whether two time bookings count as the same for change history. It compares booking
 * type, the relevant, client and server timestamps, origin, staff id and terminal id, and the hash
 * combines those same seven values.
 */
using System.Collections.Generic;
using IXSALIA.TMWeb.TMWebModel.TimeBooking;

namespace IXSALIA.TMWeb.TMWebCore.ChangeHistory
{
    internal class TimeBookingComparerForChangeHistory : IEqualityComparer<TimeBookingDto>
    {
        #region Methods

        public bool Equals(TimeBookingDto x,
                           TimeBookingDto y)
        {
            if (x == y)
            {
                return true;
            }

            if (x == null || y == null)
            {
                return false;
            }

            // Staff?.Id turns a missing staff into a null id, so two bookings that both lack staff
            // match on that field.
            if (x.BookingType == y.BookingType &&
                x.RelevantTimestamp == y.RelevantTimestamp &&
                x.ClientTimestamp == y.ClientTimestamp &&
                x.ServerTimestamp == y.ServerTimestamp &&
                x.Origin == y.Origin &&
                x.Staff?.Id == y.Staff?.Id &&
                x.TerminalId == y.TerminalId)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Hashes the same fields that Equals compares, so equal bookings hash alike.
        /// </summary>
        public int GetHashCode(TimeBookingDto timeBooking)
        {
            unchecked
            {
                // Multiply-and-add makes the hash depend on field order, and unchecked lets it
                // wrap instead of throwing. With two fields hashing 1 and 2, the steps give (17 *
                // 31 + 1) * 31 + 2 = 16370.
                int hash = 17;
                hash = hash * 31 + HashOf(timeBooking.BookingType);
                hash = hash * 31 + HashOf(timeBooking.RelevantTimestamp);
                hash = hash * 31 + HashOf(timeBooking.ClientTimestamp);
                hash = hash * 31 + HashOf(timeBooking.ServerTimestamp);
                hash = hash * 31 + HashOf(timeBooking.Origin);
                hash = hash * 31 + HashOf(timeBooking.Staff?.Id);
                hash = hash * 31 + HashOf(timeBooking.TerminalId);
                return hash;
            }
        }

        /// <summary>
        /// Null values, including a missing staff, hash as 0; value types are boxed to reach
        /// GetHashCode.
        /// </summary>
        private static int HashOf(object value)
        {
            return value == null ? 0 : value.GetHashCode();
        }
        #endregion // Methods
    }
}
