/*
 * Stores and reads leave absence workflows through the EF context from BaseDataAccessor.
 * CreateAsync maps the create DTO to an entity in GenerateEntity, adds and saves it, then returns
 * a DTO of the saved entity. GetAsync loads one workflow without change tracking through
 * GetEntityAsync and GetQueryable. For an unknown id it throws
 * LeaveAbsenceWorkflowNotFoundException.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebDatabaseAccessor;
using IXSALIA.TMWeb.TMWebEntityModel;
using IXSALIA.TMWeb.TMWebEntityModel.Workflow.Absence;
using IXSALIA.TMWeb.TMWebException.Workflow;
using IXSALIA.TMWeb.TMWebModel.Workflow;
using IXSALIA.TMWeb.Workflow.Extension.Model.Absence;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.Workflow.Extension.DatabaseAccessor.Absence;

public class LeaveAbsenceWorkflowDataAccessor : BaseDataAccessor, ILeaveAbsenceWorkflowDataAccessor
{
    public LeaveAbsenceWorkflowDataAccessor(TMWebEntities entities)
        : base(entities)
    { }

    public async Task<LeaveAbsenceWorkflowDto> CreateAsync(
        CreateLeaveAbsenceWorkflowDto createDto,
        WorkflowStateType initialState,
        CancellationToken cancellationToken = default
    )
    {
        CheckUtils.EnsureNotNull(createDto);

        var entity = GenerateEntity(createDto, initialState);
        Entities.LeaveAbsenceWorkflows.Add(entity);
        await Entities.SaveChangesAsync(cancellationToken);

        return new(entity);
    }

    public async Task<LeaveAbsenceWorkflowDto> GetAsync(long id, CancellationToken cancellationToken = default)
    {
        var entity = await GetEntityAsync(id, asNoTracking: true, cancellationToken: cancellationToken);

        return new(entity);
    }

    private LeaveAbsenceWorkflowEntity GenerateEntity(
        CreateLeaveAbsenceWorkflowDto createDto,
        WorkflowStateType initialState
    )
    {
        CheckUtils.EnsureNotNull(createDto);

        // The entity starts in the given state with workflow type CreateLeaveAbsence and the date
        // range taken from the DTO's first and last dates as DateTime values.
        var entity = createDto.ToWorkflowEntity<LeaveAbsenceWorkflowEntity>(
            WorkflowType.CreateLeaveAbsence,
            initialState: initialState,
            firstDate: createDto.Dates.FirstDate.DateTime,
            lastDate: createDto.Dates.LastDate.DateTime);
        // The creator is stored as the staff member the leave is for; DayEvaluation and
        // ExpectedLeaveDays are then copied unchanged.
        entity.StaffId = createDto.CreatorId;

        entity.DayEvaluation = createDto.DayEvaluation;
        entity.ExpectedLeaveDays = createDto.ExpectedLeaveDays;

        return entity;
    }

    private async Task<LeaveAbsenceWorkflowEntity> GetEntityAsync(
        long id,
        bool asNoTracking,
        CancellationToken cancellationToken = default
    )
    {
        // FirstOrDefaultAsync plus the null check turns a missing row into the domain exception
        // instead of a null result or an EF error.
        var entity = await GetQueryable(asNoTracking).FirstOrDefaultAsync((x) => x.Id == id, cancellationToken);
        if (entity == null)
        {
            throw new LeaveAbsenceWorkflowNotFoundException(id);
        }

        return entity;
    }

    private IQueryable<LeaveAbsenceWorkflowEntity> GetQueryable(bool asNoTracking)
    {
        // No related entities are included, so navigation properties of the returned entity are
        // not eagerly loaded.
        IQueryable<LeaveAbsenceWorkflowEntity> queryable = Entities.LeaveAbsenceWorkflows;

        if (asNoTracking)
        {
            queryable = queryable.AsNoTracking();
        }

        return queryable;
    }
}
