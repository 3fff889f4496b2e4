/*
 * An assignment to a staff group over a date frame built from a first and last day. StaffGroupId
 * may be null.
 */
namespace IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Model
{
    using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
    using Itenso.TimePeriod;

    public class StaffGroupAssignmentDto
    {
        public StaffGroupAssignmentDto(Date firstDay, Date lastDay)
        {
            this.DateFrame = new DateFrame(firstDay, lastDay);
        }

        public long Id { get; set; }

        public long? StaffGroupId { get; set; }

        public IDateFrame DateFrame { get; set; }
    }
}
