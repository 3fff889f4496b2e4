using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.TMWeb.TMWebModel.Staff;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebModel.MandatoryOvertime
{
    /// <summary>
    /// A mandatory overtime of a staff member: on each of the working days, the time from StartTime
    /// to EndTime.
    /// </summary>
    public class MandatoryOvertimeDto
    {
        public MandatoryOvertimeDto()
        {
        }

        public long Id { get; set; }

        public StaffDto Staff { get; set; }

        public IDateFrame WorkingDays { get; set; }

        public Time StartTime { get; set; }

        public Time EndTime { get; set; }

        public MandatoryOvertimeImpactType Impact { get; set; }

        public bool EvaluateWorkingTimesOnNonWorkingDay { get; set; }
    }
}
