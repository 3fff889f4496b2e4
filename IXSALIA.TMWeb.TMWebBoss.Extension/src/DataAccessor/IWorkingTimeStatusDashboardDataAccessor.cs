/*
 * Persistence contract behind the dashboard core. Dashboard creation and reads return persistence
 * DTOs whose boards carry staff entries with staff ids. The core turns these into dashboard DTOs
 * with status information. Board methods already return the board DTOs that the core passes on
 * unchanged. The lookup of a user's dashboard id returns a nullable value.
 */
using IXSALIA.TMWeb.TMWebBoss.Extension.Model.WorkingTimeStatus;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebBoss.Extension.DataAccessor;

public interface IWorkingTimeStatusDashboardDataAccessor
{
    long? GetDashboardIdOfUser(long userId);

    /// <summary>
    /// The core passes the result of this method and of the two reads below to
    /// CheckUtils.EnsureNotNull, then reads Boards and StaffEntries from it.
    /// </summary>
    Task<WorkingTimeStatusDashboardPersistenceDto> CreateWorkingTimeStatusDashboardAsync(
        long userId,
        CancellationToken cancellationToken = default);

    Task<WorkingTimeStatusDashboardPersistenceDto> GetWorkingTimeStatusDashboardAsync(
        long dashboardId,
        CancellationToken cancellationToken = default);

    Task<WorkingTimeStatusDashboardPersistenceDto> GetWorkingTimeStatusDashboardOfUserAsync(
        long userId,
        CancellationToken cancellationToken = default);

    IEnumerable<WorkingTimeStatusBoardDto> GetWorkingTimeStatusBoards();

    IEnumerable<WorkingTimeStatusBoardDto> GetWorkingTimeStatusBoards(
        long workingTimeStatusDashboardId);

    IEnumerable<WorkingTimeStatusBoardDto> GetWorkingTimeStatusBoardsContainingStaff(long staffId);

    WorkingTimeStatusBoardDto GetWorkingTimeStatusBoard(long workingTimeStatusBoardId);

    WorkingTimeStatusBoardDto CreateWorkingTimeStatusBoard(
        long workingTimeStatusDashboardId,
        WorkingTimeStatusBoardDto boardToCreate);

    Task<WorkingTimeStatusBoardDto> EditWorkingTimeStatusBoardAsync(
        WorkingTimeStatusBoardDto boardToEdit,
        CancellationToken cancellationToken = default);

    WorkingTimeStatusBoardDto DeleteWorkingTimeStatusBoard(
        long workingTimeStatusBoardId);
}
