/*
 * Links one staff member to a staff group and group type over a range of days. The shorter
 * constructor forwards to the full one with Id 0. ParseFromEntity builds the staff, group and type
 * DTOs from the stored assignment and gives the assignment an open-ended date frame.
 */
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.TMWeb.TMWebModel.Staff;
using IXSALIA.TMWeb.TMWebEntityModel.StaffGroupManagement;

namespace IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Model
{
    public class StaffGroupStaffAssignmentDto
    {
        public StaffGroupStaffAssignmentDto(StaffDto staff, StaffGroupDto staffGroup, StaffGroupTypeDto staffGroupType, IDateFrame dateFrame)
            :this(0, staff, staffGroup, staffGroupType, dateFrame)
        {
            
        }
        
        public StaffGroupStaffAssignmentDto(long id, StaffDto staff, StaffGroupDto staffGroup, StaffGroupTypeDto staffGroupType, IDateFrame dateFrame)
        {
            Id = id;
            Staff = staff;
            StaffGroup = staffGroup;
            StaffGroupType = staffGroupType;
            DateFrame = dateFrame;
        }

        public long Id { get; set; }
        public IDateFrame DateFrame { get; set; }
        public StaffDto Staff { get; set; }
        public StaffGroupDto StaffGroup { get; set; }
        public StaffGroupTypeDto StaffGroupType { get; set; }

        public static StaffGroupStaffAssignmentDto ParseFromEntity(StaffGroupStaffAssignment assignment)
        {
            var staff = assignment.Staff.ToDto();
            var staffGroup = StaffGroupDto.ParseFromEntity(assignment.StaffGroup);
            // The group parser returns null for a null group, but this parser reads the type's
            // members without a check, so the assignment's StaffGroupType must not be null.
            var staffGroupType = StaffGroupTypeDto.ParseFromEntity(assignment.StaffGroupType);
            var start = assignment.Start.ToItensoDate();
            // The entity's end is not read: every parsed frame runs from Start to the last date
            // DateTime can represent.
            var end = System.DateTime.MaxValue.ToItensoDate();
            var dateFrame = new DateFrame(start, end);

            return new StaffGroupStaffAssignmentDto(assignment.Id, staff, staffGroup, staffGroupType, dateFrame);
        }
    }
}
