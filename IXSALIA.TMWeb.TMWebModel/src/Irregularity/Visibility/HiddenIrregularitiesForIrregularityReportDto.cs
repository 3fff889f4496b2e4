/*
 * Describes irregularities hidden for one staff member: the irregularity type, the working-day
 * frame it covers, and the given reason. All values are settable and have no defaults.
 */
using System;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.TMWeb.TMWebModel.Irregularity.Type;

namespace IXSALIA.TMWeb.TMWebModel.Irregularity.Visibility
{
    public class HiddenIrregularitiesForIrregularityReportDto
    {
        public HiddenIrregularitiesForIrregularityReportDto()
        {
        }

        public Int64 StaffId { get; set; }

        public IrregularityType IrregularityType { get; set; }

        public IDateFrame WorkingDays { get; set; }

        public String Reason { get; set; }
    }
}
