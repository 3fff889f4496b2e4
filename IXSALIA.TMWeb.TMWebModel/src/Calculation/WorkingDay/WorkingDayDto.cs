/*
 * Pairs a staff id with a date to identify one working day; both are settable.
 */
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebModel.Calculation.WorkingDay
{
    public class WorkingDayDto
    {
        public long StaffId { get; set; }
        public Date Date { get; set; }

        public WorkingDayDto()
        {
        }
    }
}
