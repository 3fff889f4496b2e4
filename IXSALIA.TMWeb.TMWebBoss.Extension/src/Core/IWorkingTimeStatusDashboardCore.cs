/*
 * Contract for working-time status dashboards that belong to users, and for the boards they
 * contain. Dashboards are created and read asynchronously and come back with staff status
 * information. Boards are listed, read, created and deleted synchronously; only editing a board is
 * asynchronous. GetDashboardIdOfUser returns a nullable id, so a caller can check whether a user
 * already has a dashboard before reading or creating one.
 */
using IXSALIA.TMWeb.TMWebBoss.Extension.Model.WorkingTimeStatus;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebBoss.Extension.Core;

public interface IWorkingTimeStatusDashboardCore
{
    long? GetDashboardIdOfUser(long userId);

    Task<WorkingTimeStatusDashboardDto> CreateWorkingTimeStatusDashboardAsync(
        long userId,
        CancellationToken cancellationToken = default);

    Task<WorkingTimeStatusDashboardDto> GetWorkingTimeStatusDashboardAsync(
        long dashboardId,
        CancellationToken cancellationToken = default);

    Task<WorkingTimeStatusDashboardDto> GetWorkingTimeStatusDashboardOfUserAsync(
        long userId,
        CancellationToken cancellationToken = default);

    IEnumerable<WorkingTimeStatusBoardDto> GetWorkingTimeStatusBoards();

    IEnumerable<WorkingTimeStatusBoardDto> GetWorkingTimeStatusBoards(
        long workingTimeStatusDashboardId);

    IEnumerable<WorkingTimeStatusBoardDto> GetWorkingTimeStatusBoardsContainingStaff(long staffId);

    WorkingTimeStatusBoardDto GetWorkingTimeStatusBoard(long workingTimeStatusBoardId);

    /// <summary>
    /// The owning dashboard's id is passed separately from the board DTO that describes the board
    /// to create.
    /// </summary>
    WorkingTimeStatusBoardDto CreateWorkingTimeStatusBoard(
        long workingTimeStatusDashboardId,
        WorkingTimeStatusBoardDto boardToCreate);

    Task<WorkingTimeStatusBoardDto> EditWorkingTimeStatusBoardAsync(
        WorkingTimeStatusBoardDto boardToEdit,
        CancellationToken cancellationToken = default);

    WorkingTimeStatusBoardDto DeleteWorkingTimeStatusBoard(
        long workingTimeStatusBoardId);
}
