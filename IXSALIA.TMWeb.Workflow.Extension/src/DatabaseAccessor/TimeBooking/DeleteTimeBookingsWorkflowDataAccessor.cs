/*
 * Stores and reads workflows that ask for a set of time bookings to be deleted, using the entity
 * context inherited from BaseDataAccessor. Creation checks the requested booking ids against the
 * database, builds a workflow entity linked to those bookings and saves it with one
 * SaveChangesAsync call. Every read goes through one query builder that can turn off change
 * tracking and eager-load the linked bookings, and each result is wrapped in a
 * DeleteTimeBookingsWorkflowDto. A lookup by id throws when nothing matches, while a lookup by
 * staff and day returns an empty list instead.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebDatabaseAccessor;
using IXSALIA.TMWeb.TMWebEntityModel;
using IXSALIA.TMWeb.TMWebEntityModel.Workflow.TimeBooking;
using IXSALIA.TMWeb.TMWebException.Workflow;
using IXSALIA.TMWeb.TMWebModel.Workflow;
using IXSALIA.TMWeb.Workflow.Extension.Model.TimeBooking;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.Workflow.Extension.DatabaseAccessor.TimeBooking
{
    public class DeleteTimeBookingsWorkflowDataAccessor : BaseDataAccessor, IDeleteTimeBookingsWorkflowDataAccessor
    {
        #region constructor
        public DeleteTimeBookingsWorkflowDataAccessor(TMWebEntities entities) : base(entities) { }
        #endregion
        #region create
        public async Task<DeleteTimeBookingsWorkflowDto> CreateAsync(CreateDeleteTimeBookingsWorkflowDto createDto,
            WorkflowStateType initialState,
            Date workingDay,
            CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(createDto);

            // GenerateEntity throws before anything is added, so a rejected request leaves the
            // context unchanged.
            var entity = GenerateEntity(createDto, initialState, workingDay);
            Entities.DeleteTimeBookingsWorkflows.Add(entity);
            await Entities.SaveChangesAsync(cancellationToken);

            // The DTO is built only after the save, from the saved entity.
            return new DeleteTimeBookingsWorkflowDto(entity);
        }
        #endregion
        #region get
        public async Task<DeleteTimeBookingsWorkflowDto> GetAsync(long id, CancellationToken cancellationToken = default)
        {
            // Loads read-only with bookings included; an unknown id throws
            // DeleteTimeBookingsWorkflowNotFoundException.
            var workflowEntity = await GetEntityAsync(id, asNoTracking: true, includeTimeBookings: true, cancellationToken: cancellationToken);

            return new DeleteTimeBookingsWorkflowDto(workflowEntity);
        }

        public async Task<IEnumerable<DeleteTimeBookingsWorkflowDto>> GetAsync(long staffId, Date workingDay, CancellationToken cancellationToken = default)
        {
            var workingDayAsDateTime = workingDay.DateTime;

            // Both date bounds are inclusive, so a workflow matches when the day falls anywhere in
            // its FirstDate to LastDate range, including either end.
            var workflowEntities = await GetQueryable(asNoTracking: true, includeTimeBookings: true)
                .Where(workflowEntity => workflowEntity.StaffId == staffId && workflowEntity.FirstDate <= workingDayAsDateTime &&
                                         workflowEntity.LastDate >= workingDayAsDateTime)
                .ToListAsync(cancellationToken);

            return workflowEntities.Select(workflowEntity => new DeleteTimeBookingsWorkflowDto(workflowEntity)).ToList();
        }
        #endregion
        #region private helpers
        private DeleteTimeBookingsWorkflowEntity GenerateEntity(
            CreateDeleteTimeBookingsWorkflowDto createDto,
            WorkflowStateType initialState,
            Date workingDay)
        {
            CheckUtils.EnsureNotNull(createDto);

            // Duplicates are removed so the count check below compares unique ids. For example,
            // [5, 5, 7] becomes [5, 7]; if only booking 5 exists, the join returns one row against
            // two ids and the request is rejected.
            var timeBookingIds = createDto.TimeBookings.Distinct().ToList();
            if (createDto.TimeBookings.Empty())
            {
                throw new DeleteTimeBookingsWorkflowInvalidException("no time bookings provided");
            }

            // The join keeps only bookings whose Id appears in the distinct list, giving one row
            // per id that exists.
            var timeBookings = Entities.TimeBooking.Join(timeBookingIds, timeBookingEntity => timeBookingEntity.Id,
                timeBookingId => timeBookingId, (timeBookingEntity, timeBookingId) => timeBookingEntity).ToList();
            if (timeBookingIds.Count() != timeBookings.Count())
            {
                throw new DeleteTimeBookingsWorkflowInvalidException("specified time bookings were not found");
            }

            var firstTimeBooking = timeBookings.First();
            // The working day is passed for both date arguments.
            var workflowEntity = createDto.ToWorkflowEntity<DeleteTimeBookingsWorkflowEntity>(WorkflowType.DeleteTimeBookings, initialState,
                workingDay.DateTime, workingDay.DateTime);
            workflowEntity.TimeBookings.AddRange(timeBookings);
            // The workflow's staff member is taken from the first loaded booking.
            workflowEntity.StaffId = firstTimeBooking.StaffId;

            return workflowEntity;
        }

        private async Task<DeleteTimeBookingsWorkflowEntity> GetEntityAsync(long id, bool asNoTracking, bool includeTimeBookings, CancellationToken cancellationToken = default)
        {
            var workflowEntity = await GetQueryable(asNoTracking, includeTimeBookings).FirstOrDefaultAsync(x => x.Id == id, cancellationToken);
            if (workflowEntity == null)
            {
                throw new DeleteTimeBookingsWorkflowNotFoundException(id);
            }

            return workflowEntity;
        }

        /// <summary>
        /// Each option is applied on its own, so callers can combine tracking and eager loading in
        /// any way.
        /// </summary>
        private IQueryable<DeleteTimeBookingsWorkflowEntity> GetQueryable(bool asNoTracking, bool includeTimeBookings)
        {
            IQueryable<DeleteTimeBookingsWorkflowEntity> queryable = Entities.DeleteTimeBookingsWorkflows;
            if (asNoTracking)
            {
                queryable = queryable.AsNoTracking();
            }

            if (includeTimeBookings)
            {
                queryable = queryable.Include(workflowEntity => workflowEntity.TimeBookings);
            }

            return queryable;
        }
        #endregion
    }
}
