/*
 * Holds one booked interval; Start and End are nullable, so either end may be missing.
 */
using System;

namespace IXSALIA.Plus7.Model.Dto.StaffInfo.BookedWorkingTimes
{
    public class BookedWorkingTimesSyncDto
    {
        public DateTimeOffset? Start { get; set; }
        public DateTimeOffset? End { get; set; }
    }
}
