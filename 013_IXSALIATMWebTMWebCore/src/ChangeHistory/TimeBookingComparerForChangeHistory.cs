using System.Collections.Generic;
using IXSALIA.TMWeb.TMWebModel.TimeBooking;

namespace IXSALIA.TMWeb.TMWebCore.ChangeHistory
{
    /// <summary>
    /// Two bookings count as unchanged when type, all three timestamps, origin, staff id and
    /// terminal match. A staff of null on both sides compares as equal.
    /// </summary>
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
        /// Uses reference hashing, so equal bookings from different instances can hash differently.
        /// Only Equals is meant to decide here.
        /// </summary>
        public int GetHashCode(TimeBookingDto timeBooking)
        {
            return timeBooking.GetHashCode();
        }
        #endregion // Methods
    }
}
