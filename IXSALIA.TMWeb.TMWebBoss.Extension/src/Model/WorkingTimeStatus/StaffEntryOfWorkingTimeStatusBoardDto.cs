using IXSALIA.TMWeb.TMWebEntityModel.WorkingTimeStatus.Board;

namespace IXSALIA.TMWeb.TMWebBoss.Extension.Model.WorkingTimeStatus;

/// <summary>
/// One staff member shown on a working time status board.
/// </summary>
public class StaffEntryOfWorkingTimeStatusBoardDto
{
    public StaffEntryOfWorkingTimeStatusBoardDto()
    { }

    public StaffEntryOfWorkingTimeStatusBoardDto(StaffEntryOfWorkingTimeStatusBoard entity)
    {
        Id = entity.Id;
        StaffId = entity.StaffId;
    }

    public long Id { get; set; }

    public long StaffId { get; set; }

    /// <summary>
    /// A new entry of the given board; the id is left to the database.
    /// </summary>
    public StaffEntryOfWorkingTimeStatusBoard ToEntity(WorkingTimeStatusBoard board)
    {
        return new StaffEntryOfWorkingTimeStatusBoard()
        {
            Board = board,
            BoardId = board.Id,
            StaffId = StaffId,
        };
    }
}
