/*
 * Persists and loads overtime compensation absence workflows through the entity context passed to
 * the base accessor. Creation maps the create DTO to an entity, adds it, saves at once and wraps
 * the saved entity in a DTO. Reading fetches by id without change tracking and throws a not-found
 * exception when no row matches.
 */
namespace IXSALIA.TMWeb.Workflow.Extension.DatabaseAccessor.Absence
{
    using IXSALIA.Library.Utils.Common;
    using IXSALIA.TMWeb.TMWebEntityModel;
    using IXSALIA.TMWeb.TMWebEntityModel.Workflow.Absence;
    using IXSALIA.TMWeb.TMWebModel.Workflow;
    using IXSALIA.TMWeb.TMWebDependencyResolving;
    using IXSALIA.TMWeb.TMWebException.Workflow;
    using IXSALIA.TMWeb.TMWebDatabaseAccessor;
    using System.Data.Entity;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using Model.Absence;
    using TMWebModel;

    public class OvertimeCompensationAbsenceWorkflowDataAccessor : BaseDataAccessor, IOvertimeCompensationAbsenceWorkflowDataAccessor
    {
        public OvertimeCompensationAbsenceWorkflowDataAccessor(TMWebEntities entities)
            : base(entities)
        {
            // constructor
        }

        #region methods

        public async Task<OvertimeCompensationWorkflowDto> CreateAsync(CreateOvertimeCompensationWorkflowDto createDto, WorkflowStateType initialState, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(createDto);
            // initialState comes from the caller; this accessor does not choose the starting
            // state.
            var entity = this.GenerateEntity(createDto, initialState);

            this.Entities.OvertimeCompensationAbsenceWorkflows.Add(entity);
            // The save happens here, not in the caller, so values filled in by the save are
            // present when the DTO is built from the entity.
            await this.Entities.SaveChangesAsync(cancellationToken);

            return new OvertimeCompensationWorkflowDto(entity);
        }

        public async Task<OvertimeCompensationWorkflowDto> GetAsync(long id, CancellationToken cancellationToken = default)
        {
            // Loaded without tracking, since the entity is only converted to a DTO.
            return new OvertimeCompensationWorkflowDto(await this.GetEntityAsync(id, true, cancellationToken));
        }

        private OvertimeCompensationAbsenceWorkflowEntity GenerateEntity(
            CreateOvertimeCompensationWorkflowDto createDto,
            WorkflowStateType initialState)
        {
            CheckUtils.EnsureNotNull(createDto);
            // The workflow's date range runs from the first to the last of the requested dates,
            // each converted to DateTime.
            var overtimeCompensationWorkflow = createDto.ToWorkflowEntity<OvertimeCompensationAbsenceWorkflowEntity>(
                WorkflowType.CreateOvertimeCompensationAbsence,
                initialState,
                createDto.Dates.FirstDate.DateTime,
                createDto.Dates.LastDate.DateTime);
            // The staff the absence belongs to is set to the creator of the request.
            overtimeCompensationWorkflow.StaffId = createDto.CreatorId;

            return overtimeCompensationWorkflow;
        }

        private async Task<OvertimeCompensationAbsenceWorkflowEntity> GetEntityAsync(long id, bool asNoTracking, CancellationToken cancellationToken = default)
        {
            // FirstOrDefaultAsync yields null when no row has this id. That null is turned into a
            // typed not-found exception carrying the id, so callers never receive null.
            var entity = await this.GetQueryable(asNoTracking).FirstOrDefaultAsync(x => x.Id == id, cancellationToken);
            if (entity == null)
            {
                throw new OvertimeCompensationAbsenceWorkflowNotFoundException(id);
            }

            return entity;
        }

        private IQueryable<OvertimeCompensationAbsenceWorkflowEntity> GetQueryable(bool asNoTracking)
        {
            var queryable = this.Entities.OvertimeCompensationAbsenceWorkflows.AsQueryable();
            // No-tracking queries return entities the context does not watch for changes, so they
            // are suited only to reading.
            if (asNoTracking)
            {
                queryable = queryable.AsNoTracking();
            }

            return queryable;
        }

        #endregion
    }
}
