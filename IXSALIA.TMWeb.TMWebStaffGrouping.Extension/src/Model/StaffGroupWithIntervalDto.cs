/*
 * Pairs a staff group with a time frame that spans whole days from the start date to the end date.
 */
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Model
{
    public class StaffGroupWithIntervalDto
    {
        public StaffGroupWithIntervalDto(Date start, Date end)
        {
            // The end is moved to the next midnight so the last day is fully covered; for example,
            // 1 to 3 March gives 1 March 00:00 to 4 March 00:00.
            Interval = new TimeFrame(FixMaxDateForTimeFrame(start), FixMaxDateForTimeFrame(end).AddDays(1), IntervalEdge.Open);
        }

        public StaffGroupDto StaffGroup { get; set; }

        public ITimeFrame Interval { get; set; }

        #region Helper Methods
        private static System.DateTime FixMaxDateForTimeFrame(Date date)
        {
            var returnDate = date.DateTime.Date;
            // Adding a day to the date of DateTime.MaxValue would go past the largest value, so
            // that date is moved back one day first.
            if (System.DateTime.MaxValue.Date == date.DateTime.Date)
            {
                returnDate = System.DateTime.MaxValue.AddDays(-1).Date;
            }
            return returnDate;
        }
        #endregion

    }
}
