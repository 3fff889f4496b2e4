/*
 * Represents a break taken between two time bookings, First and Second, on a working day. The
 * break counts as complete only when both bookings are set, and only then do RawDuration and
 * ToTimeFrame give a real result. Duration is a separate value that is set from outside and not
 * derived here. TimeBookings merges an assignable list with the two bounding bookings.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;
using IXSALIA.TMWeb.TMWebModel.TimeBooking;
using Itenso.TimePeriod;
using System;
using System.Collections.Generic;
using System.Linq;

namespace IXSALIA.TMWeb.TMWebModel.Break
{
    public class BookedBreakDto : ITimeFrameProvider
    {
        /// <summary>
        /// May be null; the TimeBookings getter treats null as an empty list.
        /// </summary>
        private IEnumerable<CalculationTimeBookingDto> timeBookings;

        public BookedBreakDto()
        {
        }

        public BookedBreakDto(Date workingDay)
        {
            WorkingDay = workingDay;
        }

        public BookedBreakDto(Date workingDay, TimeBookingDto first, TimeBookingDto second)
            : this(workingDay)
        {
            First = first;
            Second = second;
        }

        public CalculationTimeBookingDto First { get; set; }
        public CalculationTimeBookingDto Second { get; set; }
        public TimeSpan Duration { get; set; }

        public TimeSpan RawDuration
        {
            get
            {
                // An incomplete break reports zero instead of throwing.
                if (!IsComplete)
                {
                    return TimeSpan.Zero;
                }

                // Example: First at 12:00 and Second at 12:30 give 30 minutes; a Second that is
                // earlier than First gives a negative span.
                return Second.CalculationTimestamp.Subtract(First.CalculationTimestamp);
            }
        }

        public bool IsComplete
        {
            get { return First != null && Second != null; }
        }

        public IList<CalculationTimeBookingDto> TimeBookings
        {
            get
            {
                // Copies the stored sequence, so adding First and Second never alters it, and each
                // read returns a new list.
                var result = (timeBookings ?? new List<CalculationTimeBookingDto>()).ToList();
                // The Contains checks stop First or Second from being listed twice when the
                // assigned list already includes them.
                if (!result.Contains(First) && First != null)
                {
                    result.Add(First);
                }

                if (!result.Contains(Second) && Second != null)
                {
                    result.Add(Second);
                }

                return result;
            }
            set
            {
                timeBookings = value;
            }
        }

        public Date WorkingDay { get; set; }

        public ITimeFrame ToTimeFrame()
        {
            if (!IsComplete)
            {
                throw new InvalidOperationException("booked break must be complete (first and second are existing) to convert it to a time frame");
            }

            // Equal timestamps produce a moment frame through the single-argument constructor
            // instead of a closed zero-length interval.
            if (First.CalculationTimestamp.DateTime == Second.CalculationTimestamp.DateTime)
            {
                return new TimeFrame(First.CalculationTimestamp.DateTime);
            }

            return new TimeFrame(First.CalculationTimestamp.DateTime, Second.CalculationTimestamp.DateTime, IntervalEdge.Closed);
        }
    }
}
