/*
 * Collects the input for a new group mandatory-overtime setting and converts it into a
 * GroupMandatoryOvertimeEntity, splitting WorkingDays into the entity's first and last working
 * day.
 */
using Itenso.TimePeriod;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.TMWeb.TMWebEntityModel.MandatoryOvertime;
using IXSALIA.TMWeb.TMWebModel.MandatoryOvertime;

namespace IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Model.GroupMandatoryOvertime
{
    public class CreateGroupMandatoryOvertimeDto
    {
        public long StaffGroupId { get; set; }
        public IDateFrame WorkingDays { get; set; }

        public Time StartTime { get; set; }

        public Time EndTime { get; set; }

        public MandatoryOvertimeImpactType Impact { get; set; }

        public bool EvaluateWorkingTimesOnNonWorkingDay { get; set; }

        public GroupMandatoryOvertimeEntity ToEntity()
        {
            // WorkingDays must be set before conversion because its FirstDate and LastDate are
            // read below; the other values are copied unchanged.
            CheckUtils.EnsureNotNull(WorkingDays);

            return new GroupMandatoryOvertimeEntity()
            {
                StaffGroupId = StaffGroupId,
                FirstWorkingDay = WorkingDays.FirstDate.DateTime, 
                LastWorkingDay = WorkingDays.LastDate.DateTime, 
                StartTime = StartTime, 
                EndTime = EndTime, 
                Impact = Impact, 
                EvaluateWorkingTimesOnNonWorkingDay = EvaluateWorkingTimesOnNonWorkingDay
            };
        }
    }
}
