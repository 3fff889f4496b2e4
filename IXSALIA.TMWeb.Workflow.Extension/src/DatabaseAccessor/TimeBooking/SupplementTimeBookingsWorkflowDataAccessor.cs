/*
 * Stores and reads supplement time bookings workflows through the EF context from
 * BaseDataAccessor. Creation hands the mapping to ToSupplementTimeBookingsWorkflowEntity, then
 * adds and saves the entity. Every read goes through GetQueryable, which loads the creator, the
 * staff member and the time bookings with each workflow. Lookup by id throws
 * SupplementTimeBookingsWorkflowNotFoundException when nothing matches. Lookup by staff member and
 * working day returns every workflow whose date range covers that day.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebDatabaseAccessor;
using IXSALIA.TMWeb.TMWebEntityModel;
using IXSALIA.TMWeb.TMWebEntityModel.Workflow.TimeBooking;
using IXSALIA.TMWeb.TMWebException.Workflow;
using IXSALIA.TMWeb.TMWebModel.Workflow;
using IXSALIA.TMWeb.Workflow.Extension.Model.TimeBooking;
using Itenso.TimePeriod;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.Workflow.Extension.DatabaseAccessor.TimeBooking;

public class SupplementTimeBookingsWorkflowDataAccessor : BaseDataAccessor, ISupplementTimeBookingsWorkflowDataAccessor
{
    public SupplementTimeBookingsWorkflowDataAccessor(TMWebEntities entities)
        : base(entities)
    { }

    public async Task<SupplementTimeBookingsWorkflowDto> CreateAsync(
        CreateSupplementTimeBookingsWorkflowDto createDto,
        WorkflowStateType initialState,
        CancellationToken cancellationToken = default
    )
    {
        CheckUtils.EnsureNotNull(createDto);

        var entity = createDto.ToSupplementTimeBookingsWorkflowEntity(initialState);
        Entities.SupplementTimeBookingsWorkflows.Add(entity);
        await Entities.SaveChangesAsync(cancellationToken);

        return new(entity);
    }

    public async Task<SupplementTimeBookingsWorkflowDto> GetAsync(long id, CancellationToken cancellationToken = default)
    {
        var entity = await GetEntityAsync(id, asNoTracking: true, cancellationToken: cancellationToken);

        return new(entity);
    }

    /// <summary>
    /// Both range bounds are inclusive: a workflow from the 3rd to the 5th matches working days 3,
    /// 4 and 5. An empty list comes back when no workflow of that staff member covers the day.
    /// </summary>
    public async Task<IEnumerable<SupplementTimeBookingsWorkflowDto>> GetAsync(
        long staffId,
        Date workingDay,
        CancellationToken cancellationToken = default
    )
    {
        var workingDayAsDateTime = workingDay.DateTime;

        var list = await GetQueryable(asNoTracking: true)
            .Where(workflowEntity => workflowEntity.StaffId == staffId &&
                workflowEntity.FirstDate <= workingDayAsDateTime &&
                workflowEntity.LastDate >= workingDayAsDateTime)
            .ToListAsync(cancellationToken);

        // The rows are loaded first and mapped to DTOs in memory, and the result is returned as a
        // materialized list.
        return list.Select((workflowEntity) => new SupplementTimeBookingsWorkflowDto(workflowEntity)).ToList();
    }

    private IQueryable<SupplementTimeBookingsWorkflowEntity> GetQueryable(bool asNoTracking)
    {
        IQueryable<SupplementTimeBookingsWorkflowEntity> queryable = Entities.SupplementTimeBookingsWorkflows;

        if (asNoTracking)
        {
            queryable = queryable.AsNoTracking();
        }

        // The three includes are applied to every query, so each workflow returned by either
        // GetAsync overload comes with its creator, staff member and time bookings.
        return queryable
            .Include((entity) => entity.Creator)
            .Include((entity) => entity.Staff)
            .Include((entity) => entity.TimeBookings);
    }

    private async Task<SupplementTimeBookingsWorkflowEntity> GetEntityAsync(
        long id,
        bool asNoTracking,
        CancellationToken cancellationToken = default
    )
    {
        // A missing id is reported as the domain exception rather than returned as null.
        var entity = await GetQueryable(asNoTracking).FirstOrDefaultAsync((x) => x.Id == id, cancellationToken);
        if (entity == null)
        {
            throw new SupplementTimeBookingsWorkflowNotFoundException(id);
        }

        return entity;
    }
}
