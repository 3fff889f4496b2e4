/*
 * Wraps the per-day groups of booked working times for several working days.
 */
using System.Collections.Generic;

namespace IXSALIA.Plus7.Model.Dto.StaffInfo.BookedWorkingTimes
{
    public class BookedWorkingTimesOnWorkingDaysSyncDto
    {
        public IEnumerable<BookedWorkingTimesOnWorkingDaySyncDto> WorkingDays { get; set; }
    }
}
