using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebModel.MandatoryOvertime
{
    /// <summary>
    /// Input for creating a mandatory overtime; it has no Id because the store assigns one.
    /// </summary>
    public class CreateMandatoryOvertimeDto
    {
        public CreateMandatoryOvertimeDto()
        {
        }

        public long StaffId { get; set; }

        public IDateFrame WorkingDays { get; set; }

        public Time StartTime { get; set; }

        public Time EndTime { get; set; }

        public MandatoryOvertimeImpactType Impact { get; set; }

        public bool EvaluateWorkingTimesOnNonWorkingDay { get; set; }
    }
}
