using System.Collections.Generic;
using IXSALIA.TMWeb.TMWebModel.Calculation.WorkingDay;
using IXSALIA.TMWeb.TMWebModel.Staff;
using IXSALIA.TMWeb.TMWebModel.TimeBooking;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebBoss.Extension.Model.WorkingDayProtocol;

/// <summary>
/// The protocol of one staff member's working day: the evaluated day and its time booking pairs.
/// </summary>
public class WorkingDayProtocolOfStaffDto
{
    public WorkingDayProtocolOfStaffDto(EvaluatedWorkingDayDto evaluatedWorkingDay, IEnumerable<TimeBookingPairDto> timeBookingPairs)
    {
        EvaluatedWorkingDay = evaluatedWorkingDay;
        TimeBookingPairs = timeBookingPairs;
    }

    public StaffDto Staff { get; set; }

    public Date WorkingDay { get; set; }

    public EvaluatedWorkingDayDto EvaluatedWorkingDay { get; }

    public IEnumerable<TimeBookingPairDto> TimeBookingPairs { get; }
}
