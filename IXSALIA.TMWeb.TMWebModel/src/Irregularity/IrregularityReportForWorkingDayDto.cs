/*
 * Groups, for one working day set at construction, the staff entries with irregularities on that
 * day; the staff list has no default and may be null.
 */
using System.Collections.Generic;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebModel.Irregularity
{
    public class IrregularityReportForWorkingDayDto
    {
        public IrregularityReportForWorkingDayDto(Date workingDay)
        {
            WorkingDay = workingDay;
        }

        public Date WorkingDay { get; set; }

        public IEnumerable<IrregularityReportOfStaffForWorkingDayDto> StaffWithIrregularities { get; set; }
    }
}
