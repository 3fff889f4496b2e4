using System.Collections.Generic;
using System.Linq;
using IXSALIA.TMWeb.TMWebEntityModel.WorkingTimeStatus.Board;

namespace IXSALIA.TMWeb.TMWebBoss.Extension.Model.WorkingTimeStatus;

/// <summary>
/// A dashboard as stored: its owner and boards, without working time status.
/// </summary>
public class WorkingTimeStatusDashboardPersistenceDto
{
    public WorkingTimeStatusDashboardPersistenceDto(WorkingTimeStatusDashboard entity)
    {
        Id = entity.Id;
        UserId = entity.UserId;
        Boards = entity.Boards
            .Select(x => new WorkingTimeStatusBoardDto(x))
            .ToList();
    }

    public long Id { get; }

    public long UserId { get; }

    public IEnumerable<WorkingTimeStatusBoardDto> Boards { get; }
}
