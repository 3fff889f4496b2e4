/*
 * Reads and writes weekly work schedules and the daily work schedules that belong to them, through
 * the Entity Framework context held by the base class, and maps entities to DTOs with extension
 * methods. Reads go through GetWeeklyWorkScheduleQueryable or GetDailyWorkScheduleQueryable, which
 * add eager includes so the mapping finds the related collections loaded. Single-item lookups
 * throw a not-found exception instead of returning null. Edits and deletes load the entity with
 * tracking enabled so SaveChanges sees the changes. Deleting a weekly schedule first clears
 * contract references and saves, then removes the schedule and saves again. Editing or deleting a
 * daily schedule removes its child rows and changes the parent inside one ReadCommitted
 * transaction.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces.Extensions;
using IXSALIA.TMWeb.TMWebEntityModel;
using IXSALIA.TMWeb.TMWebEntityModel.Contract;
using IXSALIA.TMWeb.TMWebEntityModel.Schedules.Week;
using IXSALIA.TMWeb.TMWebException.Schedule.WeeklyWorkSchedule;
using IXSALIA.TMWeb.TMWebModel.Contract;
using IXSALIA.TMWeb.TMWebModel.Schedules.Week;

namespace IXSALIA.TMWeb.TMWebDatabaseAccessor
{
    /// <summary>
    /// Data accessor methods for weekly work schedules.
    /// </summary>
    public class WeeklyWorkScheduleDataAccessor : BaseDataAccessor, IWeeklyWorkScheduleDataAccessor
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WeeklyWorkScheduleDataAccessor"/> class.
        /// </summary>
        public WeeklyWorkScheduleDataAccessor(TMWebEntities entities) : base(entities)
        {
        }

        /// <inheritdoc />
        public async Task<WeeklyWorkScheduleDto> CreateWeeklyWorkScheduleAsync(WeeklyWorkScheduleDto createDto, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Builds a new entity from the DTO's name, number and description. Its validity period
            // is created and added to the context, and it gets a new, default-constructed weekday
            // assignment.
            var weeklyWorkScheduleEntity = CreateDefaultWeeklyWorkScheduleEntity(createDto);
            // DbSet.Add returns the entity it was given, so Id can be read from it after the save
            // below has inserted the row.
            var createdWeeklyWorkSchedule = Entities.WeeklyWorkSchedules.Add(weeklyWorkScheduleEntity);
            await Entities.SaveChangesAsync(cancellationToken);

            // Re-reads the schedule through the fully included query instead of mapping the added
            // entity, so the returned DTO is built from what was stored.
            return await GetWeeklyWorkScheduleAsync(createdWeeklyWorkSchedule.Id, cancellationToken);
        }

        /// <inheritdoc />
        public async Task<IEnumerable<WeeklyWorkScheduleDto>> GetWeeklyWorkSchedulesAsync(CancellationToken cancellationToken = default(CancellationToken))
        {
            // Unfiltered: loads every schedule together with its daily schedules, their break
            // definitions, validity period and weekday assignment.
            var entities = await GetWeeklyWorkScheduleQueryable(includeDailyWorkSchedules: true, includeMiscProperties: true).ToListAsync(cancellationToken);

            return entities.Select(entity => entity.ToDto()).ToList();
        }

        /// <inheritdoc />
        public async Task<IEnumerable<WeeklyWorkScheduleDto>> GetWeeklyWorkSchedulesAsync(IEnumerable<long> weeklyWorkScheduleIds)
        {
            // The ids must not be null. Contains becomes an IN filter in SQL, so an empty list
            // matches no schedule and yields an empty result. No cancellation token is passed
            // here.
            Library.Utils.Common.CheckUtils.EnsureNotNull(weeklyWorkScheduleIds);

            var entities = await GetWeeklyWorkScheduleQueryable(includeDailyWorkSchedules: true, includeMiscProperties: true)
                .Where(entity => weeklyWorkScheduleIds.Contains(entity.Id))
                .ToListAsync();

            return entities.Select(entity => entity.ToDto()).ToList();
        }

        /// <inheritdoc />
        public async Task<IEnumerable<WeeklyWorkScheduleMinimumDto>> GetWeeklyWorkSchedulesMinimumAsync(CancellationToken cancellationToken = default(CancellationToken))
        {
            // Uses none of the includes, so only the schedules' own rows are fetched before
            // mapping to the minimum DTO.
            var entities = await GetWeeklyWorkScheduleQueryable().ToListAsync(cancellationToken);

            return entities.Select(entity => entity.ToMinimumDto()).ToList();
        }

        /// <inheritdoc />
        public async Task<WeeklyWorkScheduleDto> GetWeeklyWorkScheduleAsync(long weeklyWorkScheduleId, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Loaded without tracking because nothing is changed. A missing id raises
            // WeeklyWorkScheduleNotFoundException from the helper.
            var weeklyWorkScheduleEntity = await GetWeeklyWorkScheduleAsEntityAsync(weeklyWorkScheduleId, true, cancellationToken);
            return weeklyWorkScheduleEntity.ToDto();
        }

        /// <inheritdoc />
        public async Task<IEnumerable<DailyWorkScheduleOfWeeklyWorkScheduleDto>> GetDailyWorkSchedulesOfWeeklyWorkScheduleAsync(long weeklyWorkScheduleId, CancellationToken cancellationToken = default(CancellationToken))
        {
            var weeklyWorkScheduleEntity = await GetWeeklyWorkScheduleAsEntityAsync(weeklyWorkScheduleId, true, cancellationToken);
            // The DailyWorkSchedules collection was eagerly loaded by the helper, so this maps
            // only the daily schedules of the given weekly schedule.
            return weeklyWorkScheduleEntity.DailyWorkSchedules.Select(entity => entity.ToDto()).ToList();
        }

        /// <inheritdoc />
        public async Task<WeeklyWorkScheduleDto> EditWeeklyWorkScheduleAsync(EditWeeklyWorkScheduleDto weeklyWorkSchedule, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Loaded with tracking so the property changes made by ImportEditWeeklyWorkScheduleDto
            // are detected and written by SaveChanges.
            var weeklyWorkScheduleAsEntity = await GetWeeklyWorkScheduleAsEntityAsync(weeklyWorkSchedule.Id, asNoTracking: false, cancellationToken: cancellationToken);

            weeklyWorkScheduleAsEntity.ImportEditWeeklyWorkScheduleDto(weeklyWorkSchedule);

            await Entities.SaveChangesAsync(cancellationToken);

            // Maps the tracked entity after the save instead of querying again.
            return weeklyWorkScheduleAsEntity.ToDto();
        }

        /// <inheritdoc />
        public async Task<WeeklyWorkScheduleDto> DeleteWeeklyWorkScheduleAsync(long weeklyWorkScheduleId, CancellationToken cancellationToken = default(CancellationToken))
        {
            var weeklyWorkScheduleAsEntity = await GetWeeklyWorkScheduleAsEntityAsync(weeklyWorkScheduleId, asNoTracking: false, cancellationToken: cancellationToken);
            // The DTO is taken before Remove, so the caller gets the data of the schedule as it
            // was before deletion.
            var weeklyWorkScheduleAsDto = weeklyWorkScheduleAsEntity.ToDto();

            // delete all connections to this weekly work weeklyWorkSchedules at contracts
            await DeleteReferenceOfWeeklyWorkScheduleInContractsAsync(weeklyWorkScheduleId, cancellationToken);

            // delete weeklyWorkSchedule
            Entities.WeeklyWorkSchedules.Remove(weeklyWorkScheduleAsEntity);

            // Persists the removal of the schedule. The cleared contract references were already
            // saved by the helper in a separate call.
            await Entities.SaveChangesAsync(cancellationToken);

            return weeklyWorkScheduleAsDto;
        }

        /// <summary>
        /// Loads every contract into the context and sets WeeklyWorkScheduleId to null on those
        /// that point at the given schedule. Example: contracts with schedule ids 5, null and 7 and
        /// a target of 5 leave only the first one changed.
        /// </summary>
        private async Task DeleteReferenceOfWeeklyWorkScheduleInContractsAsync(long weeklyWorkScheduleId, CancellationToken cancellationToken = default(CancellationToken))
        {
            var contracts = await Entities.Contracts.ToListAsync(cancellationToken); // get all, change all necessary, generated message is ok because there exists not so much data

            foreach (var contract in contracts)
            {
                var weeklyWorkScheduleIdOfContract = contract.WeeklyWorkScheduleId;
                // A contract without a schedule (null) never matches, so only references to this
                // exact id are cleared.
                if (weeklyWorkScheduleIdOfContract != null && weeklyWorkScheduleIdOfContract == weeklyWorkScheduleId)
                {
                    contract.WeeklyWorkScheduleId = null;
                }
            }

            // Saves the nulled references before the caller removes the schedule, so no contract
            // still references it when it is deleted.
            await Entities.SaveChangesAsync(cancellationToken);
        }

        /// <inheritdoc />
        public Task<bool> IsWeeklyWorkScheduleExistingAsync(long weeklyWorkScheduleId, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Returns false for an unknown id instead of throwing.
            return Entities.WeeklyWorkSchedules.AnyAsync(x => x.Id == weeklyWorkScheduleId, cancellationToken);
        }

        /// <inheritdoc />
        public Task<bool> IsNameForWeeklyWorkScheduleAlreadyUsedAsync(string name, long weeklyWorkScheduleId = 0, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Excludes the schedule's own id, so an edited schedule keeping its name does not
            // count as a conflict. With the default 0, every schedule except one with Id 0 is
            // checked, which suits a schedule that is not created yet.
            return Entities.WeeklyWorkSchedules.AsNoTracking().AnyAsync(entity => entity.Name == name && entity.Id != weeklyWorkScheduleId, cancellationToken);
        }

        /// <inheritdoc />
        public Task<bool> IsNumberForWeeklyWorkScheduleAlreadyUsedAsync(long numberOfWeeklyWorkSchedule, long weeklyWorkScheduleId, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Same self-exclusion rule as the name check, but the caller must always supply the
            // id.
            return Entities.WeeklyWorkSchedules.AsNoTracking().AnyAsync(entity => entity.Number == numberOfWeeklyWorkSchedule && entity.Id != weeklyWorkScheduleId, cancellationToken);
        }

        /// <inheritdoc />
        public async Task<bool> IsWeeklyWorkScheduleAssignedAnytimeToStaffViaContractAsync(long weeklyWorkScheduleId, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Loads the schedule with its contracts and each contract's assignments in one query,
            // so the Any below works on loaded data.
            var weeklyWorkSchedule = await Entities.WeeklyWorkSchedules
                .Include(weeklyWorkScheduleEntity => weeklyWorkScheduleEntity.Contracts)
                .Include(weeklyWorkScheduleEntity => weeklyWorkScheduleEntity.Contracts.Select(contractEntity => contractEntity.ContractAssignments))
                .FirstOrDefaultAsync(weeklyWorkScheduleEntity => weeklyWorkScheduleEntity.Id == weeklyWorkScheduleId, cancellationToken);

            if (weeklyWorkSchedule == null)
            {
                throw new WeeklyWorkScheduleNotFoundException(weeklyWorkScheduleId);
            }

            // True when at least one contract of this schedule has at least one assignment. A
            // schedule without contracts, or with contracts that have no assignments, gives false.
            return weeklyWorkSchedule.Contracts.SelectMany(contract => contract.ContractAssignments).Any();
        }

        /// <inheritdoc />
        public async Task<IEnumerable<MinimumContractDto>> GetContractsUsingWeeklyWorkScheduleAsync(long weeklyWorkScheduleId, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Filters in the database by foreign key and maps each contract to a minimal DTO. An
            // unknown schedule id gives an empty list rather than an exception.
            var contractEntities = await Entities.Contracts.Where(contract => contract.WeeklyWorkScheduleId == weeklyWorkScheduleId).ToListAsync(cancellationToken);

            return contractEntities.Select(contract => contract.ToMinimumContractDto()).ToList();
        }

        #region Privates

        /// <summary>
        /// Both flags default to false, which returns the bare set. Callers turn the flags on
        /// separately depending on which related data their mapping needs.
        /// </summary>
        private IQueryable<WeeklyWorkSchedule> GetWeeklyWorkScheduleQueryable(bool includeDailyWorkSchedules = false, bool includeMiscProperties = false)
        {
            IQueryable<WeeklyWorkSchedule> queryable = Entities.WeeklyWorkSchedules;

            if (includeDailyWorkSchedules)
            {
                // always include all breaks too except FlexibleBreakTapPositionConnection
                queryable = queryable
                    .Include(x => x.DailyWorkSchedules)
                    .Include(x => x.DailyWorkSchedules.Select(d => d.WorkingTimePeriodConfigurations))
                    .Include(x => x.DailyWorkSchedules.Select(d => d.ViolationSettings))
                    .Include(x => x.DailyWorkSchedules.Select(d => d.DefinedFixedBreaks))
                    .Include(x => x.DailyWorkSchedules.Select(d => d.DefinedFlexibleBreaks))
                    .Include(x => x.DailyWorkSchedules.Select(d => d.DefinedWorkingHoursDependingBreaks))
                    .Include(x => x.DailyWorkSchedules.Select(d => d.DefinedWorkingDayBreaks));
            }

            // Adds the validity period and the weekday-to-daily-schedule assignment.
            // IsDailyWorkScheduleCurrentlyUsedInWeeklyWorkScheduleAsync depends on the assignment
            // being loaded.
            if (includeMiscProperties)
            {
                queryable = queryable
                    .Include(x => x.ValidityPeriodPerWeekday)
                    .Include(x => x.WeekdaysWorkSchedule);
            }

            return queryable;
        }

        /// <summary>
        /// Builds the entity from the DTO and adds it to the context, so it is inserted on the next
        /// save. It returns the instance that was added, which the new schedule then references.
        /// </summary>
        private ValidityPeriodPerWeekday CreateValidityPeriodPerWeekdayFromDto(ValidityPeriodPerWeekdayDto validityPeriodPerWeekday)
        {
            var validityPeriodEntity = new ValidityPeriodPerWeekday(validityPeriodPerWeekday);
            return Entities.ValidityPeriodPerWeekdays.Add(validityPeriodEntity);
        }

        /// <summary>
        /// Always uses both includes. Pass asNoTracking false when the entity will be changed or
        /// removed, and true for read-only use. A missing id throws.
        /// </summary>
        private async Task<WeeklyWorkSchedule> GetWeeklyWorkScheduleAsEntityAsync(long weeklyWorkScheduleId, bool asNoTracking, CancellationToken cancellationToken = default(CancellationToken))
        {
            var queryable = GetWeeklyWorkScheduleQueryable(includeDailyWorkSchedules: true, includeMiscProperties: true);
            // AsNoTracking is applied only for reads, because an untracked entity's changes would
            // not be saved.
            var weeklyWorkScheduleAsEntity = await (asNoTracking ? queryable.AsNoTracking() : queryable).FirstOrDefaultAsync(x => x.Id == weeklyWorkScheduleId, cancellationToken);

            if (weeklyWorkScheduleAsEntity == null)
            {
                throw new WeeklyWorkScheduleNotFoundException(weeklyWorkScheduleId);
            }

            return weeklyWorkScheduleAsEntity;
        }

        /// <summary>
        /// Only called from CreateWeeklyWorkScheduleAsync. It adds the validity period to the
        /// context as a side effect, so the entity must be added and saved afterwards.
        /// </summary>
        private WeeklyWorkSchedule CreateDefaultWeeklyWorkScheduleEntity(WeeklyWorkScheduleDto template)
        {
            WeeklyWorkSchedule weeklyWorkScheduleEntity = new WeeklyWorkSchedule
            {
                Name = template.Name,
                Number = template.Number,
                Description = template.Description,
                ValidityPeriodPerWeekday = CreateValidityPeriodPerWeekdayFromDto(template.ValidityPeriodPerWeekday),
                WeekdaysWorkSchedule = new WeekdaysWorkSchedule()
            };

            return weeklyWorkScheduleEntity;
        }

        #endregion

        #region DailyWorkSchedules

        /// <inheritdoc />
        public async Task<DailyWorkScheduleOfWeeklyWorkScheduleDto> CreateDailyWorkScheduleAsync(DailyWorkScheduleOfWeeklyWorkScheduleDto dailyWorkSchedule, CancellationToken cancellationToken = default(CancellationToken))
        {
            // The entity is built from the DTO through its constructor, including the
            // WeeklyWorkScheduleId that links it to its owner.
            var dailyWorkScheduleEntity = new DailyWorkScheduleOfWeeklyWorkSchedule(dailyWorkSchedule);
            var createdDailyWorkSchedule = Entities.DailyWorkSchedulesOfWeeklyWorkSchedules.Add(dailyWorkScheduleEntity);
            await Entities.SaveChangesAsync(cancellationToken);

            // Maps the added entity directly after saving, without the includes used by the read
            // methods.
            return createdDailyWorkSchedule.ToDto();
        }

        /// <inheritdoc />
        public async Task<IEnumerable<DailyWorkScheduleOfWeeklyWorkScheduleDto>> GetDailyWorkSchedulesAsync(CancellationToken cancellationToken = default(CancellationToken))
        {
            // Loads every daily schedule of every weekly schedule, without the includes that
            // GetDailyWorkScheduleQueryable adds.
            var dailyWorkSchedule = await Entities.DailyWorkSchedulesOfWeeklyWorkSchedules.ToListAsync(cancellationToken);
            return dailyWorkSchedule.Select(entity => entity.ToDto()).ToList();
        }

        /// <inheritdoc />
        public async Task<DailyWorkScheduleOfWeeklyWorkScheduleDto> GetDailyWorkScheduleAsync(long dailyWorkScheduleId, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Read-only lookup without tracking. A missing id raises
            // DailyWorkScheduleNotFoundException.
            var dailyWorkScheduleEntity = await GetDailyWorkScheduleAsEntityAsync(dailyWorkScheduleId, asNoTracking: true, cancellationToken: cancellationToken);
            return dailyWorkScheduleEntity.ToDto();
        }

        /// <inheritdoc />
        public async Task<DailyWorkScheduleOfWeeklyWorkScheduleDto> EditDailyWorkScheduleAsync(DailyWorkScheduleOfWeeklyWorkScheduleDto dailyWorkSchedule, CancellationToken cancellationToken = default(CancellationToken))
        {
            // The lookup, removal of children, import and save all run inside the transaction
            // wrapper with ReadCommitted isolation.
            var transactionHandlerWrapper = GenerateTransactionHandlerWrapper(System.Data.IsolationLevel.ReadCommitted);
            return await transactionHandlerWrapper.ExecuteWithTransactionAsync(async () =>
            {
                var dailyWorkScheduleToEdit = await GetDailyWorkScheduleAsEntityAsync(dailyWorkSchedule.Id, asNoTracking: false, cancellationToken: cancellationToken);

                // Marks the loaded working time periods and break definitions for deletion before
                // the DTO is imported. Nothing reaches the database until the save below.
                DeleteDependentEntitiesOfOfDailyWorkSchedule(dailyWorkScheduleToEdit);

                dailyWorkScheduleToEdit.ImportDto(dailyWorkSchedule);

                await Entities.SaveChangesAsync(cancellationToken);

                // Mapped from the tracked entity after the save, within the transaction delegate.
                return dailyWorkScheduleToEdit.ToDto();
            });
        }

        /// <inheritdoc />
        public async Task<DailyWorkScheduleOfWeeklyWorkScheduleDto> DeleteDailyWorkScheduleAsync(long dailyWorkScheduleId, CancellationToken cancellationToken = default(CancellationToken))
        {
            var transactionHandlerWrapper = GenerateTransactionHandlerWrapper(System.Data.IsolationLevel.ReadCommitted);
            return await transactionHandlerWrapper.ExecuteWithTransactionAsync(async () =>
            {
                // Tracking is required so that both the child removals and the parent removal are
                // written by the single save below.
                var dailyWorkScheduleEntity = await GetDailyWorkScheduleAsEntityAsync(dailyWorkScheduleId, asNoTracking: false, cancellationToken: cancellationToken);
                // The child rows are marked for deletion explicitly before the parent is removed,
                // and all of these deletions are saved together.
                DeleteDependentEntitiesOfOfDailyWorkSchedule(dailyWorkScheduleEntity);

                // Captured before Remove so the returned DTO still describes the deleted schedule.
                var dailyWorkScheduleAsDto = dailyWorkScheduleEntity.ToDto();

                // delete dailyWorkSchedule
                Entities.DailyWorkSchedulesOfWeeklyWorkSchedules.Remove(dailyWorkScheduleEntity);

                await Entities.SaveChangesAsync(cancellationToken);

                return dailyWorkScheduleAsDto;
            });
        }

        /// <inheritdoc />
        public Task<bool> IsDailyWorkScheduleExistingAsync(long dailyWorkScheduleId, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Returns false for an unknown id instead of throwing.
            return Entities.DailyWorkSchedulesOfWeeklyWorkSchedules.AnyAsync(x => x.Id == dailyWorkScheduleId, cancellationToken);
        }

        /// <inheritdoc />
        public async Task<bool> IsDailyWorkScheduleCurrentlyUsedInWeeklyWorkScheduleAsync(long dailyWorkScheduleId, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Existence is checked first. The lookup below would also throw
            // DailyWorkScheduleNotFoundException for a missing id.
            await this.CheckIsDailyWorkScheduleExistingAsync(dailyWorkScheduleId, cancellationToken);

            var dailyWorkScheduleAsEntity = await GetDailyWorkScheduleAsEntityAsync(dailyWorkScheduleId, true, cancellationToken);
            // Loads the owning weekly schedule through the daily schedule's foreign key, so its
            // weekday assignment is included.
            var weeklyWorkScheduleAsEntity = await GetWeeklyWorkScheduleAsEntityAsync(dailyWorkScheduleAsEntity.WeeklyWorkScheduleId, true, cancellationToken);
            // True when any of the seven weekday slots holds this daily schedule's id. Example: if
            // only MondayWorkScheduleId is 12, an id of 12 gives true and an id of 13 gives false.
            return weeklyWorkScheduleAsEntity.WeekdaysWorkSchedule.MondayWorkScheduleId == dailyWorkScheduleId ||
                   weeklyWorkScheduleAsEntity.WeekdaysWorkSchedule.TuesdayWorkScheduleId == dailyWorkScheduleId ||
                   weeklyWorkScheduleAsEntity.WeekdaysWorkSchedule.WednesdayWorkScheduleId == dailyWorkScheduleId ||
                   weeklyWorkScheduleAsEntity.WeekdaysWorkSchedule.ThursdayWorkScheduleId == dailyWorkScheduleId ||
                   weeklyWorkScheduleAsEntity.WeekdaysWorkSchedule.FridayWorkScheduleId == dailyWorkScheduleId ||
                   weeklyWorkScheduleAsEntity.WeekdaysWorkSchedule.SaturdayWorkScheduleId == dailyWorkScheduleId ||
                   weeklyWorkScheduleAsEntity.WeekdaysWorkSchedule.SundayWorkScheduleId == dailyWorkScheduleId;
        }

        /// <summary>
        /// Throws DailyWorkScheduleNotFoundException when no row has the id, so callers never get
        /// null.
        /// </summary>
        private async Task<DailyWorkScheduleOfWeeklyWorkSchedule> GetDailyWorkScheduleAsEntityAsync(long id, bool asNoTracking, CancellationToken cancellationToken = default(CancellationToken))
        {
            var dailyWorkScheduleAsEntity = await GetDailyWorkScheduleQueryable(asNoTracking).FirstOrDefaultAsync(x => x.Id == id, cancellationToken);

            if (dailyWorkScheduleAsEntity == null)
            {
                throw new DailyWorkScheduleNotFoundException(id);
            }

            return dailyWorkScheduleAsEntity;
        }

        /// <summary>
        /// Loads the working time periods, every break definition collection and the violation
        /// settings, so the DTO mapping and DeleteDependentEntitiesOfOfDailyWorkSchedule get filled
        /// collections.
        /// </summary>
        private IQueryable<DailyWorkScheduleOfWeeklyWorkSchedule> GetDailyWorkScheduleQueryable(bool asNoTracking)
        {
            var queryable = Entities.DailyWorkSchedulesOfWeeklyWorkSchedules
                .Include(x => x.WorkingTimePeriodConfigurations)
                .Include(x => x.DefinedFixedBreaks)
                .Include(x => x.DefinedFlexibleBreaks)
                .Include(x => x.DefinedWorkingHoursDependingBreaks)
                .Include(x => x.DefinedWorkingDayBreaks)
                .Include(x => x.ViolationSettings);
            // Tracking is turned off only when the caller asks for it. Edit and delete need
            // tracked entities.
            return asNoTracking ? queryable.AsNoTracking() : queryable;
        }

        /// <inheritdoc />
        public async Task<long> GetWeeklyWorkScheduleOfDailyWorkScheduleAsync(long dailyWorkScheduleId, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Uses no includes because only the foreign key column is needed.
            var dailyWorkScheduleAsEntity = await Entities.DailyWorkSchedulesOfWeeklyWorkSchedules.FirstOrDefaultAsync(x => x.Id == dailyWorkScheduleId, cancellationToken);
            if (dailyWorkScheduleAsEntity == null)
            {
                throw new DailyWorkScheduleNotFoundException(dailyWorkScheduleId);
            }

            // Returns the id of the owning weekly schedule, not the schedule itself.
            return dailyWorkScheduleAsEntity.WeeklyWorkScheduleId;
        }

        /// <summary>
        /// Deletes all dependent entities of a dailyWorkSchedule without saving the context.
        /// </summary>
        /// <param name="dailyWorkSchedule">The dailyWorkSchedule for that the entities should be deleted.</param>
        private void DeleteDependentEntitiesOfOfDailyWorkSchedule(DailyWorkScheduleOfWeeklyWorkSchedule dailyWorkSchedule)
        {
            // delete working time periods
            Entities.DailyWorkScheduleWorkingTimePeriodConfigurations.RemoveRange(dailyWorkSchedule.WorkingTimePeriodConfigurations);

            // delete dependent breaks
            Entities.FixedBreakDefinition.RemoveRange(dailyWorkSchedule.DefinedFixedBreaks);
            // Both callers pass an entity loaded through GetDailyWorkScheduleQueryable, so these
            // collections are loaded and RemoveRange marks each of their rows as deleted.
            Entities.FlexibleBreakDefinition.RemoveRange(dailyWorkSchedule.DefinedFlexibleBreaks);
            Entities.WorkingTimeDependingBreakDefinition.RemoveRange(dailyWorkSchedule.DefinedWorkingHoursDependingBreaks);
            Entities.WorkingDayBreakDefinition.RemoveRange(dailyWorkSchedule.DefinedWorkingDayBreaks);
        }

        #endregion
    }
}
