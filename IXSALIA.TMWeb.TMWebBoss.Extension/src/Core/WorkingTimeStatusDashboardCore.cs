/*
 * Builds users' working-time status dashboards from the dashboard data accessor and adds status
 * information about their staff from the working-time status core. Every dashboard read or
 * creation goes through the single-item builder, which hands off to the batch builder. The batch
 * builder collects the distinct staff ids across all boards, fetches their status in one call, and
 * gives each dashboard only the entries for its own staff. Board operations go straight to the
 * data accessor with no status added.
 */
using IXSALIA.TMWeb.TMWebBoss.Extension.DataAccessor;
using IXSALIA.TMWeb.TMWebBoss.Extension.Model.WorkingTimeStatus;
using IXSALIA.TMWeb.TMWebCoreInterfaces.WorkingTimeStatus;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.Common;

namespace IXSALIA.TMWeb.TMWebBoss.Extension.Core;

public class WorkingTimeStatusDashboardCore : IWorkingTimeStatusDashboardCore
{
    /// <summary>
    /// Source of the dashboard persistence DTOs and of every board read and write.
    /// </summary>
    private readonly IWorkingTimeStatusDashboardDataAccessor workingTimeStatusDashboardDataAccessor;
    /// <summary>
    /// Used only by the batch builder, to fetch status with staff information for the staff on the
    /// boards.
    /// </summary>
    private readonly IWorkingTimeStatusCore workingTimeStatusCore;

    public WorkingTimeStatusDashboardCore(
        IWorkingTimeStatusDashboardDataAccessor workingTimeStatusDashboardDataAccessor,
        IWorkingTimeStatusCore workingTimeStatusCore)
    {
        this.workingTimeStatusDashboardDataAccessor = workingTimeStatusDashboardDataAccessor;
        this.workingTimeStatusCore = workingTimeStatusCore;
    }

    public long? GetDashboardIdOfUser(long userId)
    {
        return workingTimeStatusDashboardDataAccessor.GetDashboardIdOfUser(userId);
    }

    public async Task<WorkingTimeStatusDashboardDto> CreateWorkingTimeStatusDashboardAsync(
        long userId,
        CancellationToken cancellationToken = default)
    {
        // The accessor returns the persisted dashboard, which is then built like a read dashboard.
        // A dashboard whose boards hold no staff entries therefore gets an empty StaffInformation
        // list.
        WorkingTimeStatusDashboardPersistenceDto persistenceDto =
            await workingTimeStatusDashboardDataAccessor.CreateWorkingTimeStatusDashboardAsync(
                userId,
                cancellationToken);

        return await GenerateDashboardDtoFromPersistanceDtoAsync(
            persistenceDto,
            cancellationToken);
    }

    public async Task<WorkingTimeStatusDashboardDto> GetWorkingTimeStatusDashboardAsync(
        long dashboardId,
        CancellationToken cancellationToken = default)
    {
        WorkingTimeStatusDashboardPersistenceDto persistenceDto =
            await workingTimeStatusDashboardDataAccessor.GetWorkingTimeStatusDashboardAsync(
                dashboardId,
                cancellationToken);

        return await GenerateDashboardDtoFromPersistanceDtoAsync(
            persistenceDto,
            cancellationToken);
    }

    public async Task<WorkingTimeStatusDashboardDto> GetWorkingTimeStatusDashboardOfUserAsync(
        long userId,
        CancellationToken cancellationToken = default)
    {
        WorkingTimeStatusDashboardPersistenceDto persistenceDto =
            await workingTimeStatusDashboardDataAccessor.GetWorkingTimeStatusDashboardOfUserAsync(
                userId,
                cancellationToken);

        return await GenerateDashboardDtoFromPersistanceDtoAsync(
            persistenceDto,
            cancellationToken);
    }

    /// <summary>
    /// Single-dashboard form of the builder below. Single() throws unless the batch result holds
    /// exactly one dashboard. Because the batch builder adds one result per input item, this holds
    /// as long as the wrapped sequence has one element.
    /// </summary>
    private async Task<WorkingTimeStatusDashboardDto> GenerateDashboardDtoFromPersistanceDtoAsync(
        WorkingTimeStatusDashboardPersistenceDto persistanceDto,
        CancellationToken cancellationToken = default)
    {
        // Runs before ToEnumerable wraps the DTO, so the check sees the argument itself.
        CheckUtils.EnsureNotNull(persistanceDto);

        return (await GenerateDashboardDtoFromPersistanceDtoAsync(
            persistanceDto.ToEnumerable(), cancellationToken))
            .Single();
    }

    private async Task<IEnumerable<WorkingTimeStatusDashboardDto>> GenerateDashboardDtoFromPersistanceDtoAsync(
        IEnumerable<WorkingTimeStatusDashboardPersistenceDto> persistanceDtos,
        CancellationToken cancellationToken = default)
    {
        CheckUtils.EnsureNotNull(persistanceDtos);

        // Staff ids from every board of every dashboard, deduplicated and materialized with
        // ToList, so the status core is asked once for the whole set. Example: dashboard A has
        // boards with staff 1,2 and 2,3, and dashboard B has staff 3; the list is then 1, 2, 3.
        IEnumerable<long> involvedStaff =
            persistanceDtos
                .SelectMany(dashboard =>
                    dashboard.Boards
                        .SelectMany(board => 
                            board.StaffEntries
                                .Select(staffEntry => staffEntry.StaffId)))
                .Distinct()
                .ToList();

        // One call covers all dashboards; its results are filtered per dashboard below rather than
        // fetched again.
        IEnumerable<TMWebModel.WorkingTimeStatus.WorkingTimeStatusWithStaffInformationDto> workingTimeStatusOfInvolvedStaff =
            await workingTimeStatusCore.GetWorkingTimeStatusWithStaffInformationAsync(
                involvedStaff,
                cancellationToken);

        IList<WorkingTimeStatusDashboardDto> resultDtos =
            new List<WorkingTimeStatusDashboardDto>();

        // The input sequence is enumerated a second time here, so it must yield the same
        // dashboards each time. Exactly one result is added per dashboard, in input order.
        foreach (WorkingTimeStatusDashboardPersistenceDto persistenceDto in persistanceDtos)
        {
            // Ids for this dashboard only. Duplicates are kept because they only feed the Contains
            // check.
            IList<long> involvedStaffOfDashboard =
                persistenceDto.Boards
                    .SelectMany(board => 
                        board.StaffEntries
                            .Select(staffEntry => staffEntry.StaffId))
                    .ToList();

            // Id, UserId and Boards are copied from the persistence DTO as they are; only
            // StaffInformation is computed.
            resultDtos.Add(new WorkingTimeStatusDashboardDto()
            {
                Id = persistenceDto.Id,
                UserId = persistenceDto.UserId,
                Boards = persistenceDto.Boards,
                StaffInformation =
                    workingTimeStatusOfInvolvedStaff
                        .Where(x => involvedStaffOfDashboard.Contains(x.Staff.Id))
                        .ToList(),
            });
        }

        return resultDtos;
    }

    /// <summary>
    /// This and the following board methods return whatever the data accessor returns, with no
    /// staff status attached, unlike the dashboard reads above.
    /// </summary>
    public IEnumerable<WorkingTimeStatusBoardDto> GetWorkingTimeStatusBoards()
    {
        return workingTimeStatusDashboardDataAccessor.GetWorkingTimeStatusBoards();
    }

    public IEnumerable<WorkingTimeStatusBoardDto> GetWorkingTimeStatusBoardsContainingStaff(long staffId)
    {
        return workingTimeStatusDashboardDataAccessor.GetWorkingTimeStatusBoardsContainingStaff(staffId);
    }

    public IEnumerable<WorkingTimeStatusBoardDto> GetWorkingTimeStatusBoards(
        long workingTimeStatusDashboardId)
    {
        return workingTimeStatusDashboardDataAccessor.GetWorkingTimeStatusBoards(
            workingTimeStatusDashboardId);
    }

    public WorkingTimeStatusBoardDto GetWorkingTimeStatusBoard(
        long workingTimeStatusBoardId)
    {
        return workingTimeStatusDashboardDataAccessor.GetWorkingTimeStatusBoard(
            workingTimeStatusBoardId);
    }

    public WorkingTimeStatusBoardDto CreateWorkingTimeStatusBoard(
        long workingTimeStatusDashboardId,
        WorkingTimeStatusBoardDto boardToCreate)
    {
        return workingTimeStatusDashboardDataAccessor.CreateWorkingTimeStatusBoard(
            workingTimeStatusDashboardId,
            boardToCreate);
    }

    public Task<WorkingTimeStatusBoardDto> EditWorkingTimeStatusBoardAsync(
        WorkingTimeStatusBoardDto boardToEdit,
        CancellationToken cancellationToken = default)
    {
        return workingTimeStatusDashboardDataAccessor.EditWorkingTimeStatusBoardAsync(
            boardToEdit,
            cancellationToken);
    }

    public WorkingTimeStatusBoardDto DeleteWorkingTimeStatusBoard(
        long workingTimeStatusBoardId)
    {
        return workingTimeStatusDashboardDataAccessor.DeleteWorkingTimeStatusBoard(
            workingTimeStatusBoardId);
    }
}
