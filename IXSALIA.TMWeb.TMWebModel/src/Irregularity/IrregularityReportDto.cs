/*
 * Irregularity report payload holding the staff concerned, the irregularity entries grouped per
 * working day, and visibility information on which staff are shown or hidden.
 */
using System.Collections.Generic;
using IXSALIA.TMWeb.TMWebModel.Irregularity.Type;
using IXSALIA.TMWeb.TMWebModel.Staff;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebModel.Irregularity
{
    public class IrregularityReportDto
    {
        public IrregularityReportDto()
        {
        }

        public IEnumerable<StaffDto> Staff { get; set; }

        public IEnumerable<IrregularityReportForWorkingDayDto> WorkingDays { get; set; }

        public StaffVisibilityInformationDto StaffVisibility { get; set; }
    }
}
