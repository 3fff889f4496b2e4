using System.Collections.Generic;
using System.Linq;
using IXSALIA.TMWeb.TMWebEntityModel.WorkingTimeStatus.Board;

namespace IXSALIA.TMWeb.TMWebBoss.Extension.Model.WorkingTimeStatus;

/// <summary>
/// A board of a dashboard with the staff entries it shows.
/// </summary>
public class WorkingTimeStatusBoardDto
{
    public WorkingTimeStatusBoardDto()
    { }

    public WorkingTimeStatusBoardDto(WorkingTimeStatusBoard entity)
    {
        Id = entity.Id;
        Name = entity.Name;
        AmountOfColumns = entity.AmountOfColumns;
        StaffEntries = entity.StaffEntries
            .Select(x => new StaffEntryOfWorkingTimeStatusBoardDto(x))
            .ToList();
    }

    public long Id { get; set; }

    public string Name { get; set; }

    public int AmountOfColumns { get; set; }

    public IEnumerable<StaffEntryOfWorkingTimeStatusBoardDto> StaffEntries { get; set; } = new List<StaffEntryOfWorkingTimeStatusBoardDto>();

    /// <summary>
    /// A new board of the given dashboard, with its staff entries; the ids are left to the database.
    /// </summary>
    public WorkingTimeStatusBoard ToEntity(long workingTimeStatusDashboardId)
    {
        var board = new WorkingTimeStatusBoard()
        {
            Name = Name,
            AmountOfColumns = AmountOfColumns,
            DashboardId = workingTimeStatusDashboardId,
        };

        board.StaffEntries = (StaffEntries ?? Enumerable.Empty<StaffEntryOfWorkingTimeStatusBoardDto>())
            .Select(x => x.ToEntity(board))
            .ToList();

        return board;
    }
}
