/*
 * A staff group assignment that carries a lower-ranked staff group id alongside the base
 * assignment's dates and ids.
 */
namespace IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Model
{
    using Itenso.TimePeriod;

    public class StaffGroupAssignmentWithLowerRankedDto : StaffGroupAssignmentDto
    {
        public StaffGroupAssignmentWithLowerRankedDto(Date start, Date end)
            : base(start, end)
        {
        }

        public long LowerRankedStaffGroupId { get; set; }
    }
}
