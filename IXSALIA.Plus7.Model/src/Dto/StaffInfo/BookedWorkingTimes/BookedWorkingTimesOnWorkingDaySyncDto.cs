/*
 * Groups the booked start and end intervals of one working day under that day's date.
 */
using System.Collections.Generic;

namespace IXSALIA.Plus7.Model.Dto.StaffInfo.BookedWorkingTimes
{
    public class BookedWorkingTimesOnWorkingDaySyncDto
    {
        public Date.DateForSyncDto WorkingDay { get; set; }
        public IEnumerable<BookedWorkingTimesSyncDto> BookedWorkingTimes { get; set; }
    }
}
