/*
 * Holds a calendar date as separate year, month and day integers, with no range checks.
 */
namespace IXSALIA.Plus7.Model.Dto.Date
{
    public class DateForSyncDto
    {
        public int Year { get; set; }
        public int Month { get; set; }
        public int Day { get; set; }
    }
}
