using System.Collections.Generic;
using IXSALIA.TMWeb.TMWebModel.WorkingTimeStatus;

namespace IXSALIA.TMWeb.TMWebBoss.Extension.Model.WorkingTimeStatus;

/// <summary>
/// A dashboard with its boards and the working time status of every staff member on them.
/// </summary>
public class WorkingTimeStatusDashboardDto
{
    public long Id { get; set; }

    public long UserId { get; set; }

    public IEnumerable<WorkingTimeStatusBoardDto> Boards { get; set; }

    public IEnumerable<WorkingTimeStatusWithStaffInformationDto> StaffInformation { get; set; }
}
