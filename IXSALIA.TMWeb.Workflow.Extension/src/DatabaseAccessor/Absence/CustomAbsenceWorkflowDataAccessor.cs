/*
 * Stores and reads custom absence workflows through the EF context held by BaseDataAccessor.
 * CreateAsync turns a create DTO into an entity in GenerateEntity, links it to its stored custom
 * workflow type, saves it and returns a DTO built from the saved entity. The two read methods
 * share one no-tracking query from GetQueryableForCustomAbsenceWorkflowTypes that eagerly loads
 * the workflow type and its settings. Both read methods throw WorkflowNotFoundException for an
 * unknown workflow id.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebDatabaseAccessor;
using IXSALIA.TMWeb.TMWebEntityModel;
using IXSALIA.TMWeb.TMWebEntityModel.Workflow.Absence;
using IXSALIA.TMWeb.TMWebEntityModel.Workflow.Settings;
using IXSALIA.TMWeb.TMWebException.Workflow;
using IXSALIA.TMWeb.TMWebModel.Absence;
using IXSALIA.TMWeb.TMWebModel.Workflow;
using IXSALIA.TMWeb.Workflow.Extension.Model.Absence;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.Workflow.Extension.DatabaseAccessor.Absence;

public class CustomAbsenceWorkflowDataAccessor : BaseDataAccessor, ICustomAbsenceWorkflowDataAccessor
{
    public CustomAbsenceWorkflowDataAccessor(TMWebEntities entities)
        : base(entities)
    { }

    public async Task<CustomAbsenceWorkflowDto> CreateAsync(
        CreateCustomAbsenceWorkflowDto createDto,
        WorkflowStateType initialState,
        CancellationToken cancellationToken
    )
    {
        CheckUtils.EnsureNotNull(createDto);

        var entity = GenerateEntity(createDto, initialState);

        // Attach to Entity of EntityFramework
        var customAbsenceWorkflowType = Entities.CustomAbsenceWorkflowTypes.Single(
            workflowType => workflowType.Id == entity.CustomWorkflowTypeId
        );
        // Single throws when no type has the copied type id, so an unknown type id stops the call
        // before anything is added or saved.
        entity.CustomWorkflowType = customAbsenceWorkflowType;

        Entities.CustomAbsenceWorkflows.Add(entity);
        await Entities.SaveChangesAsync(cancellationToken);

        // The DTO is built after SaveChangesAsync, so any values the save writes back into the
        // entity are visible to it.
        return new(entity);
    }

    public async Task<CustomAbsenceWorkflowDto> GetAsync(long workflowId, CancellationToken cancellationToken)
    {
        var customAbsenceWorkflowEntity = await GetQueryableForCustomAbsenceWorkflowTypes(
            asNoTracking: true,
            includeCustomWorkflowType: true,
            includeCustomWorkflowTypeSettings: true
        ).SingleOrDefaultAsync(entity => entity.Id == workflowId, cancellationToken);

        if (customAbsenceWorkflowEntity == null)
        {
            throw new WorkflowNotFoundException(workflowId);
        }

        return new CustomAbsenceWorkflowDto(customAbsenceWorkflowEntity);
    }

    public async Task<AbsenceCauseDto?> GetDefaultAbsenceCauseAsync(long id, CancellationToken cancellationToken)
    {
        var entity = await GetQueryableForCustomAbsenceWorkflowTypes(
            asNoTracking: true,
            includeCustomWorkflowType: true,
            includeCustomWorkflowTypeSettings: true
        ).SingleOrDefaultAsync(entity => entity.Id == id, cancellationToken);
        if (entity == null)
        {
            throw new WorkflowNotFoundException(id);
        }

        var customAbsenceWorkflowType = entity.CustomWorkflowType;
        // Settings are reached through two soft casts: a type that is not a
        // CustomWorkflowTypeEntity, missing settings, or settings of another kind all end up as
        // null and are reported as invalid settings rather than as a cast error.
        var customAbsenceWorkflowSettings =
            (customAbsenceWorkflowType as CustomWorkflowTypeEntity)?.Settings as CustomAbsenceWorkflowTypeSettingsEntity;
        if (customAbsenceWorkflowSettings == null)
        {
            throw new CustomWorkflowSettingsInvalidException();
        }

        // A null result means the settings exist but name no default absence cause; that case is
        // not treated as an error.
        return customAbsenceWorkflowSettings.DefaultAbsenceCause?.ToAbsenceCauseDto();
    }

    private CustomAbsenceWorkflowEntity GenerateEntity(
        CreateCustomAbsenceWorkflowDto createDto,
        WorkflowStateType initialState
    )
    {
        CheckUtils.EnsureNotNull(createDto);

        var entity = createDto.ToWorkflowEntity<CustomAbsenceWorkflowEntity>(
            WorkflowType.CreateCustomAbsenceWorkflow,
            initialState: initialState,
            firstDate: createDto.Dates.FirstDate.DateTime,
            lastDate: createDto.Dates.LastDate.DateTime);
        // The creator is recorded as the staff member the absence belongs to.
        entity.StaffId = createDto.CreatorId;

        // Only the type id is set here; CreateAsync attaches the navigation property after loading
        // the type.
        entity.CustomWorkflowTypeId = createDto.CustomWorkflowTypeId;

        entity.EndTimeOfAbsenceAsTime = createDto.EndTimeOfAbsence;
        entity.StartTimeOfAbsenceAsTime = createDto.StartTimeOfAbsence;
        entity.NumberOfHoursAsTimeSpan = createDto.NumberOfHours;

        return entity;
    }

    /// <summary>
    /// Builds the shared read query; the settings include is applied only when the type include is
    /// also requested, because it follows the same navigation path through CustomWorkflowType.
    /// </summary>
    private IQueryable<CustomAbsenceWorkflowEntity> GetQueryableForCustomAbsenceWorkflowTypes(
        bool asNoTracking,
        bool includeCustomWorkflowType,
        bool includeCustomWorkflowTypeSettings
    )
    {
        IQueryable<CustomAbsenceWorkflowEntity> queryable = Entities.CustomAbsenceWorkflows;

        // Both callers pass true and only map the result to DTOs, so the loaded entities never
        // need change tracking.
        if (asNoTracking)
        {
            queryable = queryable.AsNoTracking();
        }

        if (includeCustomWorkflowType)
        {
            queryable = queryable.Include(entity => entity.CustomWorkflowType);

            if (includeCustomWorkflowTypeSettings)
            {
                queryable = queryable.Include(entity => entity.CustomWorkflowType.Settings);
            }
        }

        return queryable;
    }
}
