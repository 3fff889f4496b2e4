/*
 * Presents one stored group mandatory-overtime setting together with the short form of its staff
 * group. The constructor that takes arguments fills Id, the day range, the times, the impact and
 * the flag from the entity. The staff group is supplied separately by the caller.
 */
using Itenso.TimePeriod;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.TMWeb.TMWebEntityModel.MandatoryOvertime;
using IXSALIA.TMWeb.TMWebModel.MandatoryOvertime;
using IXSALIA.TMWeb.TMWebModel.Staff.StaffGroup;

namespace IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Model.GroupMandatoryOvertime
{
    public class GroupMandatoryOvertimeDto
    {
        public GroupMandatoryOvertimeDto()
        {
        }

        public GroupMandatoryOvertimeDto(GroupMandatoryOvertimeEntity entity, MinimumStaffGroupDto minimumStaffGroupDto)
        {
            ImportEntity(entity, minimumStaffGroupDto);
        }

        public long Id { get; set; }

        public MinimumStaffGroupDto StaffGroup { get; set; }

        public IDateFrame WorkingDays { get; set; }

        public Time StartTime { get; set; }

        public Time EndTime { get; set; }

        public MandatoryOvertimeImpactType Impact { get; set; }

        public bool EvaluateWorkingTimesOnNonWorkingDay { get; set; }

        private void ImportEntity(GroupMandatoryOvertimeEntity entity, MinimumStaffGroupDto minimumStaffGroupDto)
        {
            // Only the entity is checked here; the staff group argument is assigned as passed.
            CheckUtils.EnsureNotNull(entity);
            Id = entity.Id;
            // The entity's StaffGroupId is not copied; this property is the only link to the
            // group.
            StaffGroup = minimumStaffGroupDto;
            // The stored first and last working day are combined into one frame, as in the
            // calculation DTO.
            WorkingDays = new DateFrame(entity.FirstWorkingDay.ToItensoDate(), entity.LastWorkingDay.ToItensoDate());
            StartTime = entity.StartTime;
            EndTime = entity.EndTime;
            Impact = entity.Impact;
            EvaluateWorkingTimesOnNonWorkingDay = entity.EvaluateWorkingTimesOnNonWorkingDay;
        }
    }
}
