/*
 * Describes a date range by its first and last DateForSyncDto.
 */
namespace IXSALIA.Plus7.Model.Dto.Date
{
    public class DateFrameForSyncDto
    {
        public DateForSyncDto FirstDate { get; set; }
        public DateForSyncDto LastDate { get; set; }
    }
}
