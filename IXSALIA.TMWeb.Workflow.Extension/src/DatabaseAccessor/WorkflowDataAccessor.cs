/*
 * Reads and updates workflow records through the Entity Framework context handed to the base
 * class, and returns them to callers as DTOs. Every read starts from one private query builder
 * that can turn off change tracking and can eager-load the creator and staff navigations. It
 * always loads the custom workflow type. An overload of the builder adds date, state and type
 * filters on top. Single-record lookups go through a helper that throws a not-found exception
 * instead of returning null, and the state change loads a tracked entity so its edits reach the
 * database.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;
using IXSALIA.TMWeb.TMWebDatabaseAccessor;
using IXSALIA.TMWeb.TMWebEntityModel;
using IXSALIA.TMWeb.TMWebEntityModel.StaffManagement;
using IXSALIA.TMWeb.TMWebEntityModel.Workflow;
using IXSALIA.TMWeb.TMWebEntityModel.Workflow.Settings;
using IXSALIA.TMWeb.TMWebException.Workflow;
using IXSALIA.TMWeb.TMWebModel.Workflow;
using IXSALIA.TMWeb.Workflow.Extension.Model;
using IXSALIA.TMWeb.Workflow.Extension.Model.StateChange;
using IXSALIA.TMWeb.Workflow.Extension.Model.StateChange.History;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.Workflow.Extension.DatabaseAccessor
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("ReSharper", "SuggestBaseTypeForParameter")]
    public class WorkflowDataAccessor : BaseDataAccessor, IWorkflowDataAccessor
    {
        public WorkflowDataAccessor(TMWebEntities entities)
            : base(entities)
        {
        }

        /// <summary>
        /// Loads the workflow untracked and without staff navigations, and throws
        /// WorkflowNotFoundException when the id has no row.
        /// </summary>
        public async Task<WorkflowDto> GetSingleAsync(long workflowId, CancellationToken cancellationToken = default(CancellationToken))
        {
            var len = await GetWorkflowEntityAsync(workflowId, true, false, cancellationToken);

            return new WorkflowDto(len);
        }

        /// <summary>
        /// Same lookup as GetSingleAsync, but it also eager-loads Creator and Staff so the DTO can
        /// read them without further queries.
        /// </summary>
        public async Task<WorkflowWithStaffDto> GetSingleWithStaffAsync(long workflowId, CancellationToken cancellationToken = default(CancellationToken))
        {
            var len = await GetWorkflowEntityAsync(workflowId, true, true, cancellationToken);

            return new WorkflowWithStaffDto(len);
        }

        /// <summary>
        /// Filters on the creator, not the assigned staff; a workflow with a null CreatorId never
        /// matches.
        /// </summary>
        public async Task<IEnumerable<WorkflowDto>> GetWorkflowsCreatedByStaffAsync(
            long staffId,
            Date? earliestCreationDate = null
        )
        {
            var query = GetQueryable(true, false);

            query = query.Where(workflowEntity => workflowEntity.CreatorId == staffId);

            if (earliestCreationDate.HasValue)
            {
                // The Date is converted outside the lambda, so the expression tree captures a
                // plain DateTime value and compares it with Started as an inclusive lower bound.
                var  earliestCreationDateAsDateTime = earliestCreationDate.Value.DateTime;

                query = query.Where(
                    workflowEntity => workflowEntity.Started >= earliestCreationDateAsDateTime
                );
            }

            // This is where the query runs; the method takes no cancellation token, so the
            // database call cannot be cancelled.
            var entities = await query.ToListAsync();

            return entities.Select(workflowEntity => new WorkflowDto(workflowEntity)).ToList();
        }

        public async Task<IEnumerable<WorkflowWithStaffDto>> GetWorkflowsForSeveralStaffAsync(
            IEnumerable<long> staffIds,
            WorkflowDateFilterSettings datesFilter = null,
            IEnumerable<WorkflowStateType> states = null,
            IEnumerable<WorkflowType> workflowTypes = null
        )
        {
            var queryable = GetQueryable(true, true, datesFilter, states, workflowTypes);
            // Matches on the assigned StaffId, not the creator; staffIds is enumerated when the
            // query runs, and an empty sequence yields no workflows.
            queryable = queryable.Where(workflowEntity => staffIds.Contains(workflowEntity.StaffId));

            var entities = await queryable.ToListAsync();
            return entities.Select(workflowEntity => new WorkflowWithStaffDto(workflowEntity)).ToList();
        }

        public async Task<IEnumerable<WorkflowWithStaffDto>> GetWorkflowsForAllActiveStaffAsync(
            WorkflowDateFilterSettings datesFilter = null,
            IEnumerable<WorkflowStateType> states = null,
            IEnumerable<WorkflowType> workflowTypes = null
        )
        {
            var queryable = GetQueryable(true, true, datesFilter, states, workflowTypes);

            // Keeps only workflows whose assigned staff member is active; the creator's status is
            // not checked.
            queryable = queryable.Where(workflowEntity => workflowEntity.Staff.IsActive);

            var entities = await queryable.ToListAsync();
            return entities.Select(workflowEntity => new WorkflowWithStaffDto(workflowEntity)).ToList();
        }

        public async Task<WorkflowDto> ChangeStateAsync(PerformStateChangeDto stateChangeInformation, CancellationToken cancellationToken = default(CancellationToken))
        {
            // The entity is loaded with tracking on, because otherwise SaveChangesAsync below
            // would not persist the edits.
            var workflowEntity = await GetWorkflowEntityAsync(stateChangeInformation.WorkflowId, false, false, cancellationToken);

            workflowEntity.State = stateChangeInformation.NewState;

            // ResultType is overwritten on every call, even with a null or default value, while
            // ResultReason keeps its old value unless the flag below is set.
            workflowEntity.ResultType = stateChangeInformation.ResultType;
            workflowEntity.Updated = DateTimeOffset.Now;

            if (stateChangeInformation.IsSettingExplanationAsResultReason)
            {
                workflowEntity.ResultReason = stateChangeInformation.Explanation;
            }

            await Entities.SaveChangesAsync(cancellationToken);

            return new WorkflowDto(workflowEntity);
        }

        /// <summary>
        /// Each call commits on its own via SaveChangesAsync, so a caller that also runs
        /// ChangeStateAsync gets two separate saves.
        /// </summary>
        public async Task CreateStateChangeHistoryEntryAsync(CreateWorkflowStateChangeHistoryEntryDto createDto, CancellationToken cancellationToken = default(CancellationToken))
        {
            CheckUtils.EnsureNotNull(createDto);

            var entity = new WorkflowStateChangeHistoryEntryEntity
                         {
                             WorkflowId = createDto.WorkflowId,
                             IssuerId = createDto.Issuer,
                             OldState = createDto.OldState,
                             NewState = createDto.NewState,
                             ResultType = createDto.ResultType,
                             Explanation = createDto.Explanation,
                             EntryCreation = DateTimeOffset.Now
                         };

            Entities.WorkflowStateChangeHistoryEntries.Add(entity);
            await Entities.SaveChangesAsync(cancellationToken);
        }

        /// <summary>
        /// Returns the assigned staff id first, then the creator when there is one and it differs.
        /// For example, staff 5 with creator 7 gives [5, 7], while creator 5 or no creator gives
        /// [5].
        /// </summary>
        public async Task<IEnumerable<long>> GetStaffResourcesOfWorkflowAsync(long workflowId, CancellationToken cancellationToken = default(CancellationToken))
        {
            var workflowEntity = await GetWorkflowEntityAsync(workflowId, true, false, cancellationToken);

            IList<long> retVal = new List<long> { workflowEntity.StaffId };

            if (workflowEntity.CreatorId.HasValue)
            {
                if (workflowEntity.StaffId != workflowEntity.CreatorId.Value)
                {
                    retVal.Add(workflowEntity.CreatorId.Value);
                }
            }

            return retVal;
        }

        /// <summary>
        /// This is the base query that every read builds on; later Where calls narrow it, and
        /// nothing runs until the caller materialises it.
        /// </summary>
        private IQueryable<WorkflowEntity> GetQueryable(bool asNoTracking, bool includeStaffProperties)
        {
            IQueryable<WorkflowEntity> queryable = Entities.Workflows;

            if (asNoTracking)
            {
                queryable = queryable.AsNoTracking();
            }

            if (includeStaffProperties)
            {
                queryable =
                    queryable
                        .Include(workflowEntity => workflowEntity.Creator)
                        .Include(workflowEntity => workflowEntity.Staff);
            }

            // CustomWorkflowType is included whatever the flags are, so every DTO built from these
            // queries can read it.
            queryable = queryable.Include(workflowEntity => workflowEntity.CustomWorkflowType);

            return queryable;
        }

        /// <summary>
        /// Filter arguments left null skip their filter entirely. A non-null but empty states or
        /// workflowTypes sequence matches nothing.
        /// </summary>
        private IQueryable<WorkflowEntity> GetQueryable(bool asNoTracking, bool includeStaffProperties, WorkflowDateFilterSettings datesFilter = null, IEnumerable<WorkflowStateType> states = null, IEnumerable<WorkflowType> workflowTypes = null)
        {
            var queryable = GetQueryable(asNoTracking, includeStaffProperties);

            if (datesFilter != null)
            {
                // Throws when a filter object arrives without dates, since the time frame below
                // cannot be built without them.
                CheckUtils.EnsureNotNull(datesFilter.Dates);

                // Both branches treat the frame as half-open: Start is included and EndInterval is
                // excluded.
                var datesAsTimeFrame = datesFilter.Dates.ToTimeFrame();

                switch (datesFilter.Type)
                {
                    case FilterWorkflowDateType.Creation:
                        // Creation mode keeps workflows whose Started moment falls inside the
                        // frame.
                        queryable =
                            queryable.Where(
                                workflowEntity =>
                                    workflowEntity.Started < datesAsTimeFrame.EndInterval
                                    &&
                                    workflowEntity.Started >= datesAsTimeFrame.Start
                            );
                        break;
                    case FilterWorkflowDateType.Action:
                        // Action mode is an overlap test between the frame and the workflow's
                        // FirstDate to LastDate span. For a frame from the 1st to the 10th, a
                        // workflow running from the 8th to the 12th passes, because the 8th is
                        // before the end and the 12th is on or after the start.
                        queryable =
                            queryable.Where(
                                workflowEntity =>
                                    workflowEntity.FirstDate < datesAsTimeFrame.EndInterval
                                    &&
                                    workflowEntity.LastDate >= datesAsTimeFrame.Start
                            );
                        break;
                    default:
                        // Any FilterWorkflowDateType value other than these two throws rather than
                        // returning an unfiltered query.
                        throw new NotSupportedException(string.Format("not implemented for {0}", datesFilter.Type));
                }
            }

            if (states != null)
            {
                queryable = queryable.Where(workflowEntity => states.Contains(workflowEntity.State));
            }

            if (workflowTypes != null)
            {
                queryable = queryable.Where(workflowEntity => workflowTypes.Contains(workflowEntity.Type));
            }

            return queryable;
        }

        private async Task<WorkflowEntity> GetWorkflowEntityAsync(
            long id,
            bool asNoTracking,
            bool includeStaffProperties,
            CancellationToken cancellationToken = default(CancellationToken)
        )
        {
            // FirstDateOrDefault is not used; FirstOrDefaultAsync runs on the id, and Id is
            // expected to be unique, so at most one row qualifies.
            var retVal =
                await
                    GetQueryable(
                            asNoTracking,
                            includeStaffProperties
                        )
                        .FirstOrDefaultAsync(
                            workflow => workflow.Id == id,
                            cancellationToken
                        );

            // Callers can rely on a non-null entity, because an id with no row turns into
            // WorkflowNotFoundException here.
            if (retVal == null)
            {
                throw new WorkflowNotFoundException(id);
            }

            return retVal;
        }
    }
}
