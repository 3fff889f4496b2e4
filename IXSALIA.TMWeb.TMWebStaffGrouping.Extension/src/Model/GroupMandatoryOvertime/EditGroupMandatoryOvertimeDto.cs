/*
 * Holds the values for changing an existing group mandatory-overtime setting: the same fields as
 * the create input plus the Id of the record being edited, with no conversion logic of its own.
 */
using Itenso.TimePeriod;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.TMWeb.TMWebModel.MandatoryOvertime;

namespace IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Model.GroupMandatoryOvertime
{
    public class EditGroupMandatoryOvertimeDto
    {
        public long Id { get; set; }
        public long StaffGroupId { get; set; }
        public IDateFrame WorkingDays { get; set; }
        public Time StartTime { get; set; }
        public Time EndTime { get; set; }
        public MandatoryOvertimeImpactType Impact { get; set; }
        public bool EvaluateWorkingTimesOnNonWorkingDay { get; set; }
    }
}
