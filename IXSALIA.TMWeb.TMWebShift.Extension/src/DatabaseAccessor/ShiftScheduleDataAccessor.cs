/*
 * Reads and writes shift schedules and everything that hangs off them: daily work schedules, daily
 * shift schedules, shift sequence definitions with their items, shift groups, and the per-schedule
 * sequence definition settings. Reads go through a few private query builders. Boolean flags on
 * these builders choose which navigation properties are eagerly included and whether results are
 * tracked. Writes load a tracked entity, change it and call SaveChangesAsync on the shared
 * Entities context. Many then re-read the saved row through a read method so the returned DTO has
 * its full data. Child lookups first check that the child belongs to the given shift schedule, and
 * a missing parent schedule is reported before a missing child. Multi-step writes such as copy and
 * delete run inside a ReadCommitted transaction wrapper.
 */
namespace IXSALIA.TMWeb.TMWebShift.Extension.DatabaseAccessor
{
    using IXSALIA.Library.Utils.Common;
    using IXSALIA.TMWeb.TMWebDatabaseAccessor;
    using IXSALIA.TMWeb.TMWebEntityModel;
    using IXSALIA.TMWeb.TMWebEntityModel.Contract;
    using IXSALIA.TMWeb.TMWebEntityModel.Schedules.Day;
    using IXSALIA.TMWeb.TMWebEntityModel.Schedules.Day.WorkingTimePeriodViolation;
    using IXSALIA.TMWeb.TMWebEntityModel.Schedules.Shift;
    using IXSALIA.TMWeb.TMWebEntityModel.Schedules.Shift.SequenceDefinition;
    using IXSALIA.TMWeb.TMWebEntityModel.Shift.Schedule;
    using IXSALIA.TMWeb.TMWebEntityModel.Shift.Schedule.Group;
    using IXSALIA.TMWeb.TMWebEntityModel.Shift.Schedule.SequenceDefinition;
    using IXSALIA.TMWeb.TMWebException.Holiday;
    using IXSALIA.TMWeb.TMWebException.Schedule.WeeklyWorkSchedule;
    using IXSALIA.TMWeb.TMWebException.Shift;
    using IXSALIA.TMWeb.TMWebModel.Contract;
    using IXSALIA.TMWeb.TMWebModel.Schedules.Shift;
    using IXSALIA.TMWeb.TMWebModel.Schedules.Shift.SequenceDefinition.DailyWorkSchedule;
    using IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule;
    using IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule.DailyShiftSchedule;
    using IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule.Group;
    using IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule.SequenceDefinition;
    using IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule.SequenceDefinition.Settings;
    using IXSALIA.TMWeb.TMWebTransaction;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Entity;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using EntityShiftSequenceDefinitionSettings = IXSALIA.TMWeb.TMWebEntityModel.Shift.Schedule.SequenceDefinition.ShiftSequenceDefinitionSettingsEntity;
    using ModelShiftSequenceDefinitionSettings = IXSALIA.TMWeb.TMWebModel.Schedules.Shift.SequenceDefinition.Settings.CalculationShiftSequenceDefinitionSettingsDto;
    using ModelSetShiftSequenceDefinitionSettings = IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule.SequenceDefinition.Settings.SetShiftSequenceDefinitionSettingsDto;

    /// <summary>
    /// The <see cref="ShiftScheduleDataAccessor"/> class provides CRUD functionalities on shift schedules and related structures via local database.
    /// </summary>
    public class ShiftScheduleDataAccessor : BaseDataAccessor, IShiftScheduleDataAccessor
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ShiftScheduleDataAccessor"/> class.
        /// </summary>
        /// <param name="entities">The database entities.</param>
        public ShiftScheduleDataAccessor(TMWebEntities entities)
            : base(entities)
        {
        }

        #endregion

        #region Public Interface IShiftScheduleDataAccessor

        /// <inheritdoc />
        public async Task<IEnumerable<MinimalShiftScheduleDto>> GetAllAsync(CancellationToken cancellationToken = default(CancellationToken))
        {
            // Runs the query with no includes and without tracking, then converts each entity with
            // ToMinimalDto in memory after ToListAsync, so the conversion runs as ordinary code
            // rather than as part of the SQL query.
            return (await this.GetQueryable(
                    includeDependentObjects: false,
                    includeObjectsForDeletion: false,
                    asNoTracking: true)
                .ToListAsync(cancellationToken))
                .Select(entity => entity.ToMinimalDto())
                .ToList();
        }

        /// <inheritdoc />
        public async Task<IEnumerable<ShiftScheduleDto>> GetAllUsedInContractsAsync(CancellationToken cancellationToken = default)
        {
            // Loads the full dependent graph but filters to schedules that have at least one
            // contract, so a schedule used by no contract is never returned.
            var shiftScheduleEntities = await this.GetQueryable(
                    includeDependentObjects: true,
                    includeObjectsForDeletion: false,
                    asNoTracking: true)
                .Where(entity => entity.Contracts.Any())
                .ToListAsync(cancellationToken);
            // The mapping happens after the entities are materialised; ShiftScheduleDto is built
            // from each fully included entity.
            return shiftScheduleEntities
                .Select(entity => new ShiftScheduleDto(entity))
                .ToList();
        }

        /// <inheritdoc />
        public async Task<IEnumerable<CalculationShiftScheduleDto>> GetShiftSchedulesForCalculationAsync(
            IEnumerable<long> shiftScheduleIds,
            CancellationToken cancellationToken = default)
        {
            // A null id list is rejected up front; an empty list is allowed and simply yields an
            // empty result.
            CheckUtils.EnsureNotNull(shiftScheduleIds);

            // Contains on the in-memory id list becomes an IN filter in the query, and ids with no
            // matching row are silently skipped. No includes are requested here, unlike
            // GetCalculationDtosForShiftSchedulesAsync.
            return (await this.Entities.ShiftSchedules
                .AsNoTracking()
                .Where(entity => shiftScheduleIds.Contains(entity.Id))
                .ToListAsync(cancellationToken))
                .Select(entity => entity.ToCalculationShiftScheduleDto())
                .ToList();
        }

        /// <inheritdoc />
        public async Task<ShiftScheduleDto> GetSingleAsync(long id, CancellationToken cancellationToken = default(CancellationToken))
        {
            // GetEntityAsync throws ShiftScheduleNotFoundException when the id is unknown, so this
            // never returns null.
            return new ShiftScheduleDto(await this.GetEntityAsync(
                id,
                includeDependentObjects: true,
                includeObjectsForDeletion: false,
                asNoTracking: true,
                cancellationToken));
        }

        /// <inheritdoc />
        public async Task<ShiftCalculationDtos> GetCalculationDtosForShiftSchedulesAsync(IEnumerable<long> shiftScheduleIds, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Rejects a null list; an empty list produces a ShiftCalculationDtos whose collections
            // are all empty.
            CheckUtils.EnsureNotNull(shiftScheduleIds);

            // One query loads every requested schedule with its dependent objects, and all the DTO
            // collections below are flattened from this single in-memory result.
            var shiftSchedules = await this.GetQueryable(
                    includeDependentObjects: true,
                    includeObjectsForDeletion: false,
                    asNoTracking: true)
                .Where(entity => shiftScheduleIds.Contains(entity.Id))
                .ToListAsync(cancellationToken);
            // Each collection gathers the children of all requested schedules into one flat list.
            // With two schedules that have three and two daily shift schedules,
            // DailyShiftSchedules holds five items. Settings are collected only for schedules that
            // have a settings row, so the settings list can be shorter than ShiftSchedules.
            return new ShiftCalculationDtos
            {
                ShiftSchedules = shiftSchedules.Select(entity => entity.ToCalculationShiftScheduleDto()).ToList(),
                ShiftGroups =
                    shiftSchedules.SelectMany(shiftScheduleEntity =>
                        shiftScheduleEntity.Groups.Select(shiftGroupEntity =>
                            shiftGroupEntity.ToCalculationShiftGroupDto())).ToList(),
                ShiftSequenceDefinitions =
                    shiftSchedules.SelectMany(shiftScheduleEntity =>
                        shiftScheduleEntity.ShiftSequenceDefinitions.Select(shiftSequenceDefinition =>
                            shiftSequenceDefinition.ToCalculationShiftSequenceDefinitionDto())).ToList(),
                DailyShiftSchedules =
                    shiftSchedules.SelectMany(shiftScheduleEntity =>
                        shiftScheduleEntity.DailyShiftSchedules.Select(dailyShiftSchedule =>
                            dailyShiftSchedule.ToCalculationDailyShiftScheduleDto())).ToList(),
                DailyWorkSchedules =
                    shiftSchedules.SelectMany(shiftScheduleEntity =>
                        shiftScheduleEntity.DailyWorkSchedules.Select(dailyWorkSchedule =>
                            dailyWorkSchedule.ToDto())).ToList(),
                ShiftSequenceDefinitionSettings =
                    shiftSchedules
                        .Select(shiftScheduleEntity => shiftScheduleEntity.ShiftSequenceDefinitionSettings)
                        .Where(settingsEntity => settingsEntity != null)
                        .Select(settingsEntity => settingsEntity.ToCalculationDto())
                        .ToList()
            };
        }

        /// <inheritdoc />
        public async Task<ShiftScheduleDto> CreateAsync(CreateShiftScheduleDto createDto, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Only Name, Description and Number are taken from the DTO; children and settings are
            // not created here.
            ShiftScheduleEntity entity = this.GenerateEntityFromCreateDto(createDto);

            this.Entities.ShiftSchedules.Add(entity);

            // The save assigns the database Id to the new entity, which the re-read below needs.
            await this.Entities.SaveChangesAsync(cancellationToken);

            // Re-reads the schedule with its dependent objects and without tracking, so the caller
            // gets the same shape as GetSingleAsync.
            return await this.GetSingleAsync(entity.Id, cancellationToken);
        }

        /// <inheritdoc />
        public async Task<ShiftScheduleDto> DeleteSingleAsync(long id, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Loads the schedule tracked and with both include sets, so contracts, group
            // assignments and the settings' weekday and holiday daily shift schedules are in the
            // context when the removal is saved.
            ShiftScheduleEntity entity = await this.GetEntityAsync(
                id,
                includeDependentObjects: true,
                includeObjectsForDeletion: true,
                asNoTracking: false,
                cancellationToken);
            // The DTO is built before the removal, because the entity cannot be read back once it
            // has been deleted.
            ShiftScheduleDto dto = new ShiftScheduleDto(entity);

            // The settings reset and the removal are grouped in one ReadCommitted transaction
            // wrapper, so both saves belong to the same unit of work.
            await this.GenerateTransactionHandlerWrapper(IsolationLevel.ReadCommitted)
                .ExecuteWithTransactionAsync(async () =>
                    {
                        // Only schedules that already have a settings row need the reset; without
                        // one there is nothing that references their daily shift schedules.
                        if (entity.ShiftSequenceDefinitionSettings != null)
                        {
                            // Applies a freshly constructed settings DTO. When its Weekdays and
                            // Holidays are null, SetSettingsEntityBasedOnSetDtoAsync disables both
                            // parts and clears their daily shift schedule ids, detaching the
                            // settings from this schedule's daily shift schedules.
                            await this.SetSettingsEntityBasedOnSetDtoAsync(
                                entity,
                                new ModelSetShiftSequenceDefinitionSettings(),
                                cancellationToken);
                            // The cleared references are saved before the schedule itself is
                            // removed, so the removal is a separate save from the settings update.
                            await this.Entities.SaveChangesAsync(cancellationToken);
                        }

                        this.Entities.ShiftSchedules.Remove(entity);
                        await this.Entities.SaveChangesAsync(cancellationToken);
                    });

            // Returns the snapshot taken before deletion.
            return dto;
        }

        /// <inheritdoc />
        public async Task<ShiftScheduleDto> CopyShiftScheduleAsync(
            CopyShiftScheduleDto copyDto,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // Reads the source schedule untracked, so it is only used as a template and none of
            // its objects are re-attached to the new schedule.
            ShiftScheduleEntity shiftScheduleToCopy = await this.GetEntityAsync(
                copyDto.ShiftScheduleId,
                includeDependentObjects: true,
                includeObjectsForDeletion: false,
                asNoTracking: true,
                cancellationToken);

            // Assigned inside the transaction lambda and read after it completes to return the new
            // schedule.
            ShiftScheduleEntity clonedShiftScheduleEntity = null;
            // The copy is built in stages with a save after each one, because later stages need
            // database ids or navigation targets created by earlier ones.
            await this.GenerateTransactionHandlerWrapper(IsolationLevel.ReadCommitted)
                .ExecuteWithTransactionAsync(async () =>
                {
                    // create copy of schedule
                    clonedShiftScheduleEntity = new ShiftScheduleEntity
                    {
                        Number = copyDto.Number,
                        Name = copyDto.Name,
                        Description = copyDto.Description,
                        ShiftSequenceDefinitionSettings = new EntityShiftSequenceDefinitionSettings()
                    };
                    this.Entities.ShiftSchedules.Add(clonedShiftScheduleEntity);
                    // This first save gives the cloned schedule its Id before any children are
                    // attached.
                    await this.Entities.SaveChangesAsync(cancellationToken);

                    // create copy of daily work schedules
                    var dailyWorkScheduleMapping = new Dictionary<long, DailyWorkScheduleOfShiftScheduleEntity>();
                    // A null collection on the source is treated as empty, so no daily work
                    // schedules are cloned in that case.
                    foreach (var dailyWorkScheduleEntity in shiftScheduleToCopy.DailyWorkSchedules ?? Enumerable.Empty<DailyWorkScheduleOfShiftScheduleEntity>())
                    {
                        // The map is keyed by the source daily work schedule id and holds the
                        // clone, letting daily shift schedules below re-point their reference.
                        // Each clone is produced by the entity's Clone method with the new
                        // schedule passed in.
                        dailyWorkScheduleMapping[dailyWorkScheduleEntity.Id] =
                            dailyWorkScheduleEntity.Clone(clonedShiftScheduleEntity);
                    }
                    // The clones become the new schedule's daily work schedules; they are saved
                    // together with the daily shift schedules below.
                    clonedShiftScheduleEntity.DailyWorkSchedules = dailyWorkScheduleMapping.Values.ToList();

                    // create copy of daily shift schedule
                    DailyShiftScheduleEntity GetDailyShiftScheduleEntityOfClonedShiftScheduleBasedOnPreviousId(long previousId)
                    {
                        // Translates a source daily shift schedule id to the cloned one by
                        // matching Number. First throws if the id is not among the source's daily
                        // shift schedules or no clone has that Number, and takes the first match
                        // if Numbers repeat.
                        var previousEntity = shiftScheduleToCopy.DailyShiftSchedules.First(entity => entity.Id == previousId);

                        // Searches the clone's DailyShiftSchedules, so this helper may only be
                        // called after that list is assigned below.
                        return clonedShiftScheduleEntity.DailyShiftSchedules.First(entity =>
                            entity.Number == previousEntity.Number);
                    }

                    // Each daily shift schedule is copied field by field and attached to the new
                    // schedule. A referenced daily work schedule id is looked up in the map; an id
                    // not in the map throws KeyNotFoundException.
                    clonedShiftScheduleEntity.DailyShiftSchedules =
                        shiftScheduleToCopy.DailyShiftSchedules.Select(dailyShiftScheduleEntity =>
                            new DailyShiftScheduleEntity
                            {
                                Color = dailyShiftScheduleEntity.Color,
                                DailyWorkSchedule =
                                    dailyShiftScheduleEntity.DailyWorkScheduleId.HasValue ?
                                        dailyWorkScheduleMapping[dailyShiftScheduleEntity.DailyWorkScheduleId.Value] :
                                        null,
                                EndOfBookingTimeFrame = dailyShiftScheduleEntity.EndOfBookingTimeFrame,
                                EndOfOfficialTimeFrame = dailyShiftScheduleEntity.EndOfOfficialTimeFrame,
                                Name = dailyShiftScheduleEntity.Name,
                                Number = dailyShiftScheduleEntity.Number,
                                ShiftSchedule = clonedShiftScheduleEntity,
                                ShortName = dailyShiftScheduleEntity.ShortName,
                                StartOfBookingTimeFrame = dailyShiftScheduleEntity.StartOfBookingTimeFrame,
                                StartOfOfficialTimeFrame = dailyShiftScheduleEntity.StartOfOfficialTimeFrame
                            }
                        ).ToList();

                    // This save assigns Ids to the cloned daily shift schedules, which the
                    // settings copy below reads through the helper's result.
                    await this.Entities.SaveChangesAsync(cancellationToken);

                    // create copy of definitions
                    ShiftSequenceDefinitionEntity GetCloneedShiftSequenceDefinitionEntityBasedOnPreviousId(long previousId)
                    {
                        // Same Number-based translation as the daily shift schedule helper,
                        // applied to shift sequence definitions; it needs the clone's
                        // ShiftSequenceDefinitions to be assigned first.
                        var previousEntity = shiftScheduleToCopy.ShiftSequenceDefinitions.First(entity => entity.Id == previousId);
                        return clonedShiftScheduleEntity.ShiftSequenceDefinitions.First(entity =>
                            entity.Number == previousEntity.Number);
                    }

                    // Builds a new definition with the same Name, Number and SequenceDuration.
                    // Each sequence item keeps its Position and points at the cloned daily shift
                    // schedule with the same Number, or at none if the source item had none.
                    ShiftSequenceDefinitionEntity CloneShiftSequenceDefinition(ShiftSequenceDefinitionEntity shiftSequenceDefinitionEntity)
                    {
                        return new ShiftSequenceDefinitionEntity
                        {
                            Name = shiftSequenceDefinitionEntity.Name,
                            Number = shiftSequenceDefinitionEntity.Number,
                            ShiftSequence = shiftSequenceDefinitionEntity.ShiftSequence?.Select(shiftSequenceItemEntity =>
                                new ShiftSequenceItemEntity
                                {
                                    DailyShiftSchedule = shiftSequenceItemEntity.DailyShiftScheduleId.HasValue ?
                                        GetDailyShiftScheduleEntityOfClonedShiftScheduleBasedOnPreviousId(shiftSequenceItemEntity.DailyShiftScheduleId.Value) :
                                        null,
                                    Position = shiftSequenceItemEntity.Position
                                }).ToList(),
                            SequenceDuration = shiftSequenceDefinitionEntity.SequenceDuration,
                            ShiftSchedule = clonedShiftScheduleEntity
                        };
                    }

                    // The null-conditional keeps the clone's collection null when the source's is
                    // null rather than creating an empty list.
                    clonedShiftScheduleEntity.ShiftSequenceDefinitions =
                        shiftScheduleToCopy.ShiftSequenceDefinitions?.Select(CloneShiftSequenceDefinition).ToList();

                    // Saves the definitions and their items so groups can reference them below.
                    await this.Entities.SaveChangesAsync(cancellationToken);

                    // create copy of settings
                    if (shiftScheduleToCopy.ShiftSequenceDefinitionSettings != null)
                    {
                        // Settings are copied one field at a time onto the empty settings entity
                        // created with the clone; when the source has no settings, the clone keeps
                        // that entity's defaults.
                        clonedShiftScheduleEntity.ShiftSequenceDefinitionSettings.AreHolidaySettingsEnabled =
                            shiftScheduleToCopy.ShiftSequenceDefinitionSettings.AreHolidaySettingsEnabled;
                        clonedShiftScheduleEntity.ShiftSequenceDefinitionSettings.AreWeekdaySettingsEnabled =
                            shiftScheduleToCopy.ShiftSequenceDefinitionSettings.AreWeekdaySettingsEnabled;
                        clonedShiftScheduleEntity.ShiftSequenceDefinitionSettings.Friday =
                            shiftScheduleToCopy.ShiftSequenceDefinitionSettings.Friday;
                        // Daily shift schedule ids cannot be copied directly; they are translated
                        // through the Number match. For example, source id 12 with Number 3 maps
                        // to the cloned daily shift schedule with Number 3, whose Id (say 40) was
                        // assigned by the earlier save.
                        clonedShiftScheduleEntity.ShiftSequenceDefinitionSettings.HolidayDailyShiftScheduleId =
                            shiftScheduleToCopy.ShiftSequenceDefinitionSettings.HolidayDailyShiftScheduleId.HasValue ?
                                (long?)GetDailyShiftScheduleEntityOfClonedShiftScheduleBasedOnPreviousId(shiftScheduleToCopy.ShiftSequenceDefinitionSettings.HolidayDailyShiftScheduleId.Value).Id :
                                null;
                        clonedShiftScheduleEntity.ShiftSequenceDefinitionSettings.HolidayIntersectionType =
                            shiftScheduleToCopy.ShiftSequenceDefinitionSettings.HolidayIntersectionType;
                        clonedShiftScheduleEntity.ShiftSequenceDefinitionSettings.HolidayRegionId =
                            shiftScheduleToCopy.ShiftSequenceDefinitionSettings.HolidayRegionId;
                        clonedShiftScheduleEntity.ShiftSequenceDefinitionSettings.Monday =
                            shiftScheduleToCopy.ShiftSequenceDefinitionSettings.Monday;
                        clonedShiftScheduleEntity.ShiftSequenceDefinitionSettings.Saturday =
                            shiftScheduleToCopy.ShiftSequenceDefinitionSettings.Saturday;
                        clonedShiftScheduleEntity.ShiftSequenceDefinitionSettings.Sunday =
                            shiftScheduleToCopy.ShiftSequenceDefinitionSettings.Sunday;
                        clonedShiftScheduleEntity.ShiftSequenceDefinitionSettings.Thursday =
                            shiftScheduleToCopy.ShiftSequenceDefinitionSettings.Thursday;
                        clonedShiftScheduleEntity.ShiftSequenceDefinitionSettings.Tuesday =
                            shiftScheduleToCopy.ShiftSequenceDefinitionSettings.Tuesday;
                        clonedShiftScheduleEntity.ShiftSequenceDefinitionSettings.Wednesday =
                            shiftScheduleToCopy.ShiftSequenceDefinitionSettings.Wednesday;
                        clonedShiftScheduleEntity.ShiftSequenceDefinitionSettings.WeekdayIntersectionType =
                            shiftScheduleToCopy.ShiftSequenceDefinitionSettings.WeekdayIntersectionType;
                        clonedShiftScheduleEntity.ShiftSequenceDefinitionSettings.WeekdayDailyShiftScheduleId =
                            null;
                        // The weekday reference is translated the same way as the holiday one, or
                        // left null when the source has none.
                        clonedShiftScheduleEntity.ShiftSequenceDefinitionSettings.WeekdayDailyShiftScheduleId =
                            shiftScheduleToCopy.ShiftSequenceDefinitionSettings.WeekdayDailyShiftScheduleId.HasValue ?
                                (long?)GetDailyShiftScheduleEntityOfClonedShiftScheduleBasedOnPreviousId(shiftScheduleToCopy.ShiftSequenceDefinitionSettings.WeekdayDailyShiftScheduleId.Value).Id :
                                null;

                        // The settings are saved only when the source had settings to copy.
                        await this.Entities.SaveChangesAsync(cancellationToken);
                    }

                    // Groups are copied with their name, number and start date and re-pointed to
                    // the cloned definition with the same Number. Unlike the definitions, Groups
                    // on the source is not null-checked here.
                    clonedShiftScheduleEntity.Groups = shiftScheduleToCopy.Groups.Select(shiftGroupEntity =>
                        new ShiftGroupEntity
                        {
                            Name = shiftGroupEntity.Name,
                            Number = shiftGroupEntity.Number,
                            SequenceStartDate = shiftGroupEntity.SequenceStartDate,
                            ShiftSequenceDefinition = shiftGroupEntity.ShiftSequenceDefinitionId.HasValue ?
                                GetCloneedShiftSequenceDefinitionEntityBasedOnPreviousId(
                                    shiftGroupEntity.ShiftSequenceDefinitionId.Value) :
                                null,
                            ShiftSchedule = clonedShiftScheduleEntity
                        }).ToList();

                    // Final save inside the transaction, adding the groups.
                    await this.Entities.SaveChangesAsync(cancellationToken);
                });

            // Re-reads the finished copy with all dependent objects to build the returned DTO.
            return await this.GetSingleAsync(clonedShiftScheduleEntity.Id, cancellationToken);
        }

        /// <inheritdoc />
        public async Task<IEnumerable<MinimumContractDto>> GetContractsUsingShiftScheduleAsync(long shiftScheduleId, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Filters contracts directly by the schedule id; an unknown schedule id gives an empty
            // list rather than an exception.
            return (await this.Entities.Contracts
                    .Where(contract => contract.ShiftScheduleId == shiftScheduleId)
                    .ToListAsync(cancellationToken))
                .Select(contract => contract.ToMinimumContractDto())
                .ToList();
        }

        /// <inheritdoc />
        public async Task<bool> IsShiftScheduleNumberUniqueAsync(
            long number,
            long? shiftScheduleId,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // Counts every schedule with the same number, across all schedules.
            IQueryable<ShiftScheduleEntity> queryable = this.Entities.ShiftSchedules
                .Where(entity => entity.Number == number);

            // When an id is given (an edit), that schedule is excluded so it does not conflict
            // with itself. For example, with number 5 held by schedule 7, checking number 5 for id
            // 7 returns true, while checking it with no id returns false.
            if (shiftScheduleId.HasValue)
            {
                queryable = queryable.Where(entity => entity.Id != shiftScheduleId.Value);
            }

            // Unique means no other row matched.
            return !await queryable.AnyAsync(cancellationToken);
        }

        /// <inheritdoc />
        public async Task<CommonInformationOfShiftScheduleDto> GetCommonInformationOfSingleAsync(
            long shiftScheduleId,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // Only the schedule row itself is loaded; no dependent objects are needed for the
            // common fields.
            return new CommonInformationOfShiftScheduleDto(await this.GetEntityAsync(
                shiftScheduleId,
                includeDependentObjects: false,
                includeObjectsForDeletion: false,
                asNoTracking: true,
                cancellationToken));
        }

        /// <inheritdoc />
        public async Task<CommonInformationOfShiftScheduleDto> EditCommonInformationOfSingleAsync(
            long shiftScheduleId,
            CommonInformationOfShiftScheduleDto commonInformationToEdit,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // Loaded tracked so the field changes below are picked up by the save.
            ShiftScheduleEntity entity = await this.GetEntityAsync(
                shiftScheduleId,
                includeDependentObjects: false,
                includeObjectsForDeletion: false,
                asNoTracking: false,
                cancellationToken);

            // Copies Name, Description and Number from the DTO onto the tracked entity; nothing
            // else is changed.
            this.ExportCommonInformationOfShiftScheduleDtoToEntity(entity, commonInformationToEdit);

            await this.Entities.SaveChangesAsync(cancellationToken);

            // The result is built from the updated entity, not re-read from the database.
            return new CommonInformationOfShiftScheduleDto(entity);
        }

        /// <inheritdoc />
        public async Task<bool> IsShiftScheduleExistingAsync(
            long shiftScheduleId,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // Used by CheckShiftScheduleExistingAsync as the existence test before child creation.
            return await this.Entities.ShiftSchedules
                .AnyAsync(s => s.Id == shiftScheduleId, cancellationToken);
        }

        /// <inheritdoc />
        public async Task<bool> IsShiftScheduleAssignedToStaffAsync(
            long shiftScheduleId,
            long staffId,
            CancellationToken cancellation = default(CancellationToken))
        {
            // First query: the distinct ids of all contracts that use the schedule, materialised
            // into memory.
            var contractIdsOfShiftSchedule = await this.Entities.Contracts
                .Where(entity => entity.ShiftScheduleId == shiftScheduleId)
                .Select(entity => entity.Id)
                .Distinct()
                .ToListAsync(cancellation);

            // Second query: joins the staff member's contract assignments against the in-memory id
            // list. ContractId is compared as long?, so each contract id is cast to match the key
            // type. The result is true if any assignment of the staff member points at one of
            // those contracts, and false when the schedule has no contracts.
            return await this.Entities.ContractAssignments
                .Where(entity => entity.StaffId == staffId)
                .Join(
                    contractIdsOfShiftSchedule,
                    contractAssignmentEntity => contractAssignmentEntity.ContractId,
                    contractId => (long?)contractId,
                    (contractAssignmentEntity, contractId) => contractAssignmentEntity)
                .AnyAsync(cancellation);
        }

        /// <inheritdoc />
        public async Task<IEnumerable<DailyWorkScheduleOfShiftScheduleDto>> GetAllDailyWorkSchedulesOfSingleAsync(
            long shiftScheduleId,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // The queryable is filtered by the schedule id and includes the break and period
            // children the DTO mapping reads. An unknown schedule gives an empty list rather than
            // an exception.
            return (await this.GetDailyWorkSchedulesQueryable(shiftScheduleId, includeObjectsForDeletion: false, asNoTracking: true)
                .ToListAsync(cancellationToken))
                .Select(entity => entity.ToDto())
                .ToList();
        }

        /// <inheritdoc />
        public async Task<DailyWorkScheduleOfShiftScheduleDto> GetDailyWorkScheduleOfSingleAsync(
            long shiftScheduleId,
            long dailyWorkScheduleId,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // GetDailyWorkScheduleEntityAsync throws when either the schedule or the daily work
            // schedule cannot be found in it.
            return (await this.GetDailyWorkScheduleEntityAsync(
                    shiftScheduleId,
                    dailyWorkScheduleId,
                    includeObjectsForDeletion: false,
                    asNoTracking: true,
                    cancellationToken))
                .ToDto();
        }

        /// <inheritdoc />
        public async Task<DailyWorkScheduleOfShiftScheduleDto> CreateDailyWorkScheduleOfSingleAsync(
            long shiftScheduleId, CreateOrEditDailyWorkScheduleOfShiftScheduleDto dailyWorkScheduleToCreate,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // Rejects a null DTO before any database access.
            CheckUtils.EnsureNotNull(dailyWorkScheduleToCreate);

            // Confirms the parent schedule exists so a missing one surfaces as
            // ShiftScheduleNotFoundException before anything is added.
            await this.CheckShiftScheduleExistingAsync(shiftScheduleId, cancellationToken);

            // Id is forced to 0 so the database assigns a new key, and ShiftScheduleId comes from
            // the route argument, not from the DTO.
            DailyWorkScheduleOfShiftScheduleEntity entity = new DailyWorkScheduleOfShiftScheduleEntity(dailyWorkScheduleToCreate)
            {
                Id = 0,
                ShiftScheduleId = shiftScheduleId
            };

            this.Entities.DailyWorkSchedulesOfShiftSchedules.Add(entity);

            await this.Entities.SaveChangesAsync(cancellationToken);

            // Re-reads the new row with its children once the save has assigned its Id.
            return await this.GetDailyWorkScheduleOfSingleAsync(shiftScheduleId, entity.Id, cancellationToken);
        }

        /// <inheritdoc />
        public async Task<DailyWorkScheduleOfShiftScheduleDto> EditDailyWorkScheduleOfSingleAsync(
            long shiftScheduleId, CreateOrEditDailyWorkScheduleOfShiftScheduleDto dailyWorkScheduleToEdit,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // Rejects a null DTO before the transaction starts.
            CheckUtils.EnsureNotNull(dailyWorkScheduleToEdit);

            // The removal of old children and the import of the new values are grouped in one
            // ReadCommitted transaction, and the lambda's DTO becomes this method's result.
            return await this.GenerateTransactionHandlerWrapper(IsolationLevel.ReadCommitted)
                .ExecuteWithTransactionAsync(async () =>
                {
                    // Loads tracked with the children included by the queryable, so
                    // DeleteDependentEntitiesOfOfDailyWorkSchedule has the child collections to
                    // remove.
                    DailyWorkScheduleOfShiftScheduleEntity entity = await this.GetDailyWorkScheduleEntityAsync(
                        shiftScheduleId,
                        dailyWorkScheduleToEdit.Id,
                        includeObjectsForDeletion: false,
                        asNoTracking: false,
                        cancellationToken);

                    // Old child rows are removed before ImportDto applies the DTO, so the children
                    // after the save come from the edit rather than being added to the existing
                    // ones.
                    this.DeleteDependentEntitiesOfOfDailyWorkSchedule(entity);

                    entity.ImportDto(dailyWorkScheduleToEdit);

                    await this.Entities.SaveChangesAsync(cancellationToken);

                    // Mapped from the tracked entity after the save, without a second query.
                    return entity.ToDto();
                });
        }

        /// <inheritdoc />
        public async Task<DailyWorkScheduleOfShiftScheduleDto> DeleteDailyWorkScheduleOfSingleAsync(
            long shiftScheduleId,
            long dailyWorkScheduleId,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // Removing the children and the row itself are grouped in one ReadCommitted
            // transaction.
            return await this.GenerateTransactionHandlerWrapper(IsolationLevel.ReadCommitted)
                .ExecuteWithTransactionAsync(async () =>
                {
                    // Also includes the daily shift schedules that use this daily work schedule.
                    DailyWorkScheduleOfShiftScheduleEntity entityToDelete = await this.GetDailyWorkScheduleEntityAsync(
                        shiftScheduleId,
                        dailyWorkScheduleId,
                        includeObjectsForDeletion: true,
                        asNoTracking: false,
                        cancellationToken);

                    // The DTO is taken before anything is removed.
                    DailyWorkScheduleOfShiftScheduleDto dailyWorkScheduleAsDto = entityToDelete.ToDto();

                    // Child rows are removed explicitly, in the same save as the parent.
                    this.DeleteDependentEntitiesOfOfDailyWorkSchedule(entityToDelete);

                    this.Entities.DailyWorkSchedulesOfShiftSchedules.Remove(entityToDelete);

                    await this.Entities.SaveChangesAsync(cancellationToken);

                    return dailyWorkScheduleAsDto;
                });
        }

        /// <inheritdoc />
        public async Task<IEnumerable<long>> GetIdsOfStaffGroupsUsingDailyWorkScheduleAsync(
            long shiftScheduleId, long idOfDailyWorkSchedule,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // Get all daily shift schedules...
            var dailyShiftScheduleIds = (await this.Entities.DailyShiftSchedules
                    .AsNoTracking()
                    // ...which use the given daily work schedule...
                    .Where(dailyShiftSchedule =>
                        dailyShiftSchedule.ShiftScheduleId == shiftScheduleId
                        && dailyShiftSchedule.DailyWorkScheduleId == idOfDailyWorkSchedule)
                    // ...then query for all sequence items...
                    .SelectMany(dailyShiftSchedule => dailyShiftSchedule.ShiftSequenceItems)
                    // ...and the shift groups of the shift sequence definitions of those sequence items...
                    .SelectMany(shiftSequenceItem => shiftSequenceItem.ShiftSequenceDefinition.ShiftGroups)
                    // ...and the ids of those shift groups
                    .Select(shiftGroup => shiftGroup.Id)
                    .Distinct()
                    .ToListAsync(cancellationToken));

            // The list holds the distinct shift group ids reached through the daily work schedule,
            // not daily shift schedule ids; Distinct removes groups reached through several
            // sequence items.
            return dailyShiftScheduleIds;
        }

        /// <inheritdoc />
        public async Task<IEnumerable<DailyShiftScheduleDto>> GetAllDailyShiftSchedulesOfSingleAsync(
            long shiftScheduleId,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // The second argument is asNoTracking: true; no includes are used, and an unknown
            // schedule gives an empty list.
            return (await this.GetDailyShiftSchedulesQueryable(shiftScheduleId, true)
                .ToListAsync(cancellationToken))
                .Select(entity => new DailyShiftScheduleDto(entity))
                .ToList();
        }

        /// <inheritdoc />
        public async Task<DailyShiftScheduleDto> GetDailyShiftScheduleOfSingleAsync(
            long shiftScheduleId,
            long dailyWorkScheduleId,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // The id passed as dailyWorkScheduleId is matched against the daily shift schedule's
            // Id inside GetDailyShiftScheduleEntityAsync, and the entity is loaded tracked.
            return new DailyShiftScheduleDto(await this.GetDailyShiftScheduleEntityAsync(
                shiftScheduleId,
                dailyWorkScheduleId,
                includeObjectsForDeletion: false,
                cancellationToken));
        }

        /// <inheritdoc />
        public async Task<DailyShiftScheduleDto> CreateDailyShiftScheduleOfSingleAsync(
            long shiftScheduleId,
            CreateDailyShiftScheduleDto dailyShiftScheduleToCreate,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // Rejects a null DTO before any database access.
            CheckUtils.EnsureNotNull(dailyShiftScheduleToCreate);

            // Fails with ShiftScheduleNotFoundException before adding a row to a missing schedule.
            await this.CheckShiftScheduleExistingAsync(shiftScheduleId, cancellationToken);

            // Id is reset to 0 for a database-assigned key, and ShiftScheduleId is taken from the
            // argument, overriding whatever ToEntity produced.
            var entity = dailyShiftScheduleToCreate.ToEntity();
            entity.Id = 0;
            entity.ShiftScheduleId = shiftScheduleId;

            this.Entities.DailyShiftSchedules.Add(entity);

            await this.Entities.SaveChangesAsync(cancellationToken);

            // Re-reads the new daily shift schedule after the save has assigned its Id.
            return await this.GetDailyShiftScheduleOfSingleAsync(shiftScheduleId, entity.Id, cancellationToken);
        }

        /// <inheritdoc />
        public async Task<DailyShiftScheduleDto> EditDailyShiftScheduleOfSingleAsync(
            long shiftScheduleId, EditDailyShiftScheduleDto dailyShiftScheduleToEdit,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // Loads the entity tracked and checks it belongs to the schedule; a linked daily work
            // schedule is also loaded.
            DailyShiftScheduleEntity entity = await this.GetDailyShiftScheduleEntityAsync(
                shiftScheduleId,
                dailyShiftScheduleToEdit.Id,
                includeObjectsForDeletion: false,
                cancellationToken);

            // ToEntity copies the DTO's values onto the tracked entity in place.
            dailyShiftScheduleToEdit.ToEntity(entity);

            await this.Entities.SaveChangesAsync(cancellationToken);

            return new DailyShiftScheduleDto(entity);
        }

        /// <inheritdoc />
        public async Task<DailyShiftScheduleDto> DeleteDailyShiftScheduleOfSingleAsync(
            long shiftScheduleId, long dailyShiftScheduleId,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // Includes the sequence items, the owning schedule and its settings, which the
            // clean-up below reads.
            DailyShiftScheduleEntity entityToDelete = await this.GetDailyShiftScheduleEntityAsync(
                shiftScheduleId,
                dailyShiftScheduleId,
                includeObjectsForDeletion: true,
                cancellationToken);
            DailyShiftScheduleDto dto = new DailyShiftScheduleDto(entityToDelete);

            // The settings can point at this daily shift schedule for weekdays or holidays; those
            // references are cleared before removal.
            EntityShiftSequenceDefinitionSettings settingsEntity = entityToDelete.ShiftSchedule?.ShiftSequenceDefinitionSettings;
            if (settingsEntity != null)
            {
                // When the weekday setting uses the deleted entry, weekday handling is switched
                // off instead of left pointing at a removed row.
                if (settingsEntity.WeekdayDailyShiftScheduleId == dailyShiftScheduleId)
                {
                    settingsEntity.AreWeekdaySettingsEnabled = false;
                    settingsEntity.WeekdayDailyShiftScheduleId = null;
                }
                // The holiday setting is handled the same way; both may refer to the same entry,
                // and then both are cleared.
                if (settingsEntity.HolidayDailyShiftScheduleId == dailyShiftScheduleId)
                {
                    settingsEntity.AreHolidaySettingsEnabled = false;
                    settingsEntity.HolidayDailyShiftScheduleId = null;
                }
            }

            this.Entities.DailyShiftSchedules.Remove(entityToDelete);

            // Sequence items that used this daily shift schedule are deleted along with it; the
            // settings changes, removal and item deletions are all saved in one call.
            this.Entities.ShiftSequenceItems.RemoveRange(entityToDelete.ShiftSequenceItems);

            await this.Entities.SaveChangesAsync(cancellationToken);

            return dto;
        }

        /// <inheritdoc />
        public async Task<IEnumerable<long>> GetIdsOfStaffGroupsUsingDailyShiftScheduleAsync(
            long shiftScheduleId, long idOfDailyShiftSchedule,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // Get all sequence items...
            var dailyShiftScheduleIds = (await this.Entities.ShiftSequenceItems
                    .AsNoTracking()
                    // ...which use the given daily shift schedule...
                    .Where(sequenceItem => sequenceItem.DailyShiftScheduleId == idOfDailyShiftSchedule)
                    // ...and the shift groups of the shift sequence definitions of those sequence items...
                    .SelectMany(sequenceItem => sequenceItem.ShiftSequenceDefinition.ShiftGroups)
                    // ...and the ids of those shift groups
                    .Select(shiftGroup => shiftGroup.Id)
                    .Distinct()
                    .ToListAsync(cancellationToken));

            // The list holds the distinct shift group ids whose definitions contain a sequence
            // item using the daily shift schedule. The filter is on the daily shift schedule id
            // only.
            return dailyShiftScheduleIds;
        }

        /// <inheritdoc />
        public async Task<IEnumerable<ShiftSequenceDefinitionDto>> GetAllShiftSequenceDefinitionsOfSingleAsync(
            long shiftScheduleId,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // Without dependent objects the DTOs are built without sequence items or groups
            // loaded.
            return (await this.GetShiftSequenceDefinitionsQueryable(shiftScheduleId, includeDependentObjects: false, asNoTracking: true)
                .ToListAsync(cancellationToken))
                .Select(entity => new ShiftSequenceDefinitionDto(entity))
                .ToList();
        }

        /// <inheritdoc />
        public async Task<ShiftSequenceDefinitionDto> GetShiftSequenceDefinitionOfSingleAsync(
            long shiftScheduleId,
            long shiftSequenceDefinitionId,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // Includes the sequence items, their daily shift schedules and the groups for the full
            // DTO; this throws when the definition is not found in the schedule.
            return new ShiftSequenceDefinitionDto(await this.GetShiftSequenceDefinitionEntityAsync(
                shiftScheduleId,
                shiftSequenceDefinitionId,
                includeDependentObjects: true,
                asNoTracking: true,
                cancellationToken));
        }

        /// <inheritdoc />
        public async Task<ShiftSequenceDefinitionDto> CreateShiftSequenceDefinitionOfSingleAsync(
            long shiftScheduleId, CreateShiftSequenceDefinitionDto shiftSequenceDefinition,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // Rejects a null DTO before any database access.
            CheckUtils.EnsureNotNull(shiftSequenceDefinition);

            // Fails early if the parent schedule does not exist.
            await this.CheckShiftScheduleExistingAsync(shiftScheduleId, cancellationToken);

            // ToEntity receives the schedule id, and Id is reset so the database assigns the key.
            var entity = shiftSequenceDefinition.ToEntity(shiftScheduleId);
            entity.Id = 0;
            // Creates one empty sequence item per position. For SequenceDuration 3 the positions
            // are 1, 2 and 3, none with a daily shift schedule yet. A duration of 0 or less
            // creates no items.
            for (int position = 1; position <= shiftSequenceDefinition.SequenceDuration; position++)
            {
                var shiftSequenceItem = new ShiftSequenceItemEntity
                {
                    Position = position,
                    ShiftSequenceDefinition = entity,
                    ShiftSequenceDefinitionId = entity.Id
                };
                // Each item is added both to the definition's collection and to the context set.
                entity.ShiftSequence.Add(shiftSequenceItem);
                this.Entities.ShiftSequenceItems.Add(shiftSequenceItem);
            }

            this.Entities.ShiftSequenceDefinitions.Add(entity);

            await this.Entities.SaveChangesAsync(cancellationToken);

            // Re-reads the definition with its items and groups after the save.
            return await this.GetShiftSequenceDefinitionOfSingleAsync(shiftScheduleId, entity.Id, cancellationToken);
        }

        /// <inheritdoc />
        public async Task<ShiftSequenceDefinitionDto> EditShiftSequenceDefinitionOfSingleAsync(
            long shiftScheduleId, EditShiftSequenceDefinitionDto shiftSequenceDefinition,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // Loaded tracked with items and groups, so ToEntity below can change them and the save
            // persists the changes.
            ShiftSequenceDefinitionEntity entity = await this.GetShiftSequenceDefinitionEntityAsync(
                    shiftScheduleId,
                    shiftSequenceDefinition.Id,
                    includeDependentObjects: true,
                    asNoTracking: false,
                    cancellationToken);

            shiftSequenceDefinition.ToEntity(entity);

            await this.Entities.SaveChangesAsync(cancellationToken);

            // The DTO is built from the tracked entity after the save.
            return new ShiftSequenceDefinitionDto(entity);
        }

        /// <inheritdoc />
        public async Task<ShiftSequenceDefinitionDto> DeleteShiftSequenceDefinitionOfSingleAsync(
            long shiftScheduleId,
            long shiftSequenceDefinitionId,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // Loaded tracked without includes; only the definition row is removed explicitly here.
            ShiftSequenceDefinitionEntity entityToDelete = await this.GetShiftSequenceDefinitionEntityAsync(
                shiftScheduleId,
                shiftSequenceDefinitionId,
                includeDependentObjects: false,
                asNoTracking: false,
                cancellationToken);
            // Snapshot taken before the removal.
            ShiftSequenceDefinitionDto dto = new ShiftSequenceDefinitionDto(entityToDelete);

            this.Entities.ShiftSequenceDefinitions.Remove(entityToDelete);

            await this.Entities.SaveChangesAsync(cancellationToken);

            return dto;
        }

        /// <inheritdoc />
        public async Task<IEnumerable<long>> GetIdsOfStaffGroupsUsingShiftSequenceDefinitionAsync(
            long shiftScheduleId,
            long idOfShiftSequenceDefinition,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // Unlike the daily shift schedule variant, this filters on both the definition id and
            // the schedule id, giving the ids of groups that use the definition.
            return await this.Entities.ShiftGroups
                .AsNoTracking()
                .Where(shiftGroup =>
                    shiftGroup.ShiftSequenceDefinitionId == idOfShiftSequenceDefinition
                    && shiftGroup.ShiftScheduleId == shiftScheduleId)
                .Select(shiftGroup => shiftGroup.Id)
                .ToListAsync(cancellationToken);
        }

        /// <inheritdoc />
        public async Task<GetShiftSequenceDefinitionSettingsDto> GetShiftSequenceSettingsAsync(
            long shiftScheduleId,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // Throws ShiftScheduleNotFoundException if the schedule is unknown, before the
            // settings are looked at.
            ShiftScheduleEntity relevantEntity = await this.GetEntityAsync(
                shiftScheduleId,
                includeDependentObjects: true,
                includeObjectsForDeletion: false,
                asNoTracking: true,
                cancellationToken);

            EntityShiftSequenceDefinitionSettings entityShiftSequenceDefinitionSettings =
                relevantEntity.ShiftSequenceDefinitionSettings;
            // A schedule without a settings row yields a DTO with null Weekdays and Holidays
            // rather than an exception.
            if (entityShiftSequenceDefinitionSettings != null)
            {
                return new GetShiftSequenceDefinitionSettingsDto(entityShiftSequenceDefinitionSettings);
            }

            return new GetShiftSequenceDefinitionSettingsDto
            {
                Weekdays = null,
                Holidays = null
            };
        }

        /// <inheritdoc />
        public async Task<GetShiftSequenceDefinitionSettingsDto> SetShiftSequenceSettingsAsync(
            long shiftScheduleId,
            SetShiftSequenceDefinitionSettingsDto settingsToSet,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // Loaded tracked, so the settings changes and a newly created settings row are saved.
            ShiftScheduleEntity relevantEntity = await this.GetEntityAsync(
                shiftScheduleId,
                includeDependentObjects: true,
                includeObjectsForDeletion: false,
                asNoTracking: false,
                cancellationToken);

            EntityShiftSequenceDefinitionSettings settingsEntity = relevantEntity.ShiftSequenceDefinitionSettings;

            // Creates and attaches a settings row on first use, because
            // SetSettingsEntityBasedOnSetDtoAsync writes into the existing settings entity.
            if (settingsEntity is null)
            {
                settingsEntity = new EntityShiftSequenceDefinitionSettings
                {
                    ShiftSchedule = relevantEntity
                };
                relevantEntity.ShiftSequenceDefinitionSettings = settingsEntity;
            }

            // Validates the referenced daily shift schedules and holiday region, then copies the
            // DTO onto the settings entity; it throws before the save when a reference is missing.
            await this.SetSettingsEntityBasedOnSetDtoAsync(relevantEntity, settingsToSet, cancellationToken);

            await this.Entities.SaveChangesAsync(cancellationToken);

            // Returns the settings as stored, re-read untracked.
            return await this.GetShiftSequenceSettingsAsync(shiftScheduleId, cancellationToken);
        }

        /// <inheritdoc />
        public async Task<IEnumerable<GetMinimumShiftGroupDto>> GetShiftGroupsAsync(
            long shiftScheduleId,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // The full include set loads Groups with their definitions, and an unknown schedule
            // throws.
            ShiftScheduleEntity relevantEntity = await this.GetEntityAsync(
                shiftScheduleId,
                includeDependentObjects: true,
                includeObjectsForDeletion: false,
                asNoTracking: true,
                cancellationToken);

            return relevantEntity.Groups
                .Select(shiftGroupEntity =>
                    new GetMinimumShiftGroupDto(shiftGroupEntity))
                .ToList();
        }

        /// <inheritdoc />
        public async Task<GetShiftGroupDto> GetSingleShiftGroupAsync(
            long shiftScheduleId,
            long shiftGroupId,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // The schedule-ownership check in GetShiftGroupEntityAsync separates an unknown group
            // from one that belongs to another schedule.
            return new GetShiftGroupDto(await this.GetShiftGroupEntityAsync(
                shiftScheduleId,
                shiftGroupId,
                includeShiftSequenceDefinition: true,
                includeObjectsForDeletion: false,
                asNoTracking: true,
                cancellationToken));
        }

        /// <inheritdoc />
        public async Task<GetShiftGroupDto> CreateShiftGroupAsync(CreateShiftGroupDto createDto, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Loads the parent tracked and throws if it does not exist; no dependent objects are
            // included.
            ShiftScheduleEntity shiftScheduleEntity = await this.GetEntityAsync(
                createDto.ShiftScheduleId,
                includeDependentObjects: false,
                includeObjectsForDeletion: false,
                asNoTracking: false,
                cancellationToken);

            // The group is built from the DTO by ToShiftGroupEntity.
            var entityToCreate = createDto.ToShiftGroupEntity();

            // Adding through the schedule's Groups collection ties the new group to that schedule
            // when the change is saved.
            shiftScheduleEntity.Groups.Add(entityToCreate);

            await this.Entities.SaveChangesAsync(cancellationToken);

            // Re-reads the group with its definition after the save has assigned its Id.
            return await this.GetSingleShiftGroupAsync(
                createDto.ShiftScheduleId,
                entityToCreate.Id,
                cancellationToken);
        }

        /// <inheritdoc />
        public async Task<GetShiftGroupDto> EditShiftGroupAsync(
            long shiftScheduleId,
            EditShiftGroupDto editDto,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // Rejects a null DTO before loading anything.
            CheckUtils.EnsureNotNull(editDto);

            // Throws if the group does not exist or belongs to another schedule.
            ShiftGroupEntity shiftGroupEntity = await this.GetShiftGroupEntityAsync(
                shiftScheduleId,
                editDto.Id,
                includeShiftSequenceDefinition: false,
                includeObjectsForDeletion: false,
                asNoTracking: false,
                cancellationToken);

            // edit shift group
            shiftGroupEntity.Name = editDto.Name;
            shiftGroupEntity.Number = editDto.Number;
            // Takes the DateTime part of the DTO value; a null start date stays null.
            shiftGroupEntity.SequenceStartDate = editDto.SequenceStartDate?.DateTime;
            // Only the foreign key is set, not the navigation property.
            shiftGroupEntity.ShiftSequenceDefinitionId = editDto.ShiftSequenceDefinitionId;

            await this.Entities.SaveChangesAsync(cancellationToken);

            // Re-reads so the returned DTO includes the linked shift sequence definition.
            return await this.GetSingleShiftGroupAsync(
                shiftScheduleId,
                editDto.Id,
                cancellationToken);
        }

        /// <inheritdoc />
        public async Task<GetShiftGroupDto> DeleteShiftGroupAsync(
            long shiftScheduleId,
            long shiftGroupId,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // Includes the definition for the returned DTO and the group assignments loaded for
            // the deletion.
            ShiftGroupEntity entityToDelete = await this.GetShiftGroupEntityAsync(
                shiftScheduleId,
                shiftGroupId,
                includeShiftSequenceDefinition: true,
                includeObjectsForDeletion: true,
                asNoTracking: false,
                cancellationToken);

            // Snapshot taken before the removal.
            var deletedShiftGroupAsDto = new GetShiftGroupDto(entityToDelete);
            this.Entities.ShiftGroups.Remove(entityToDelete);

            await this.Entities.SaveChangesAsync(cancellationToken);

            return deletedShiftGroupAsDto;
        }

        /// <inheritdoc />
        public async Task<bool> IsShiftGroupNumberUniqueAsync(long shiftScheduleId, long number, long? shiftGroupId,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // Uniqueness is checked only within one schedule, so two schedules may use the same
            // group number.
            IQueryable<ShiftGroupEntity> queryable = this.Entities.ShiftGroups
                .Where(entity => entity.ShiftScheduleId == shiftScheduleId)
                .Where(entity => entity.Number == number);
            // When editing, the group's own row is excluded. For example, group 9 keeping number 2
            // is still unique.
            if (shiftGroupId.HasValue)
            {
                queryable = queryable.Where(entity => entity.Id != shiftGroupId.Value);
            }

            return !await queryable.AnyAsync(cancellationToken);
        }
        #endregion
        #region Private

        /// <summary>
        /// Finds a group by id across all schedules and then checks ownership, so an id from
        /// another schedule raises a different exception than an unknown id. Callers choose the
        /// includes and whether the entity is tracked.
        /// </summary>
        private async Task<ShiftGroupEntity> GetShiftGroupEntityAsync(
            long shiftScheduleId,
            long shiftGroupId,
            bool includeShiftSequenceDefinition,
            bool includeObjectsForDeletion,
            bool asNoTracking,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            IQueryable<ShiftGroupEntity> queryable = this.Entities.ShiftGroups;

            if (includeShiftSequenceDefinition)
            {
                queryable = queryable.Include(x => x.ShiftSequenceDefinition);
            }

            if (includeObjectsForDeletion)
            {
                queryable = queryable
                    .Include(x => x.ShiftGroupAssignments);
            }

            if (asNoTracking)
            {
                queryable = queryable.AsNoTracking();
            }

            // Only the id is in the query; the schedule is compared after loading.
            ShiftGroupEntity shiftGroup = await queryable
                .FirstOrDefaultAsync(x => x.Id == shiftGroupId, cancellationToken);

            if (shiftGroup == null)
            {
                throw new ShiftGroupNotFoundException(shiftGroupId);
            }

            // A group that exists in a different schedule is rejected with
            // ShiftScheduleDoesNotContainShiftGroupException.
            if (shiftGroup.ShiftScheduleId != shiftScheduleId)
            {
                throw new ShiftScheduleDoesNotContainShiftGroupException(shiftScheduleId, shiftGroupId);
            }

            return shiftGroup;
        }

        /// <summary>
        /// Gets a base query of shift schedule entities.
        /// </summary>
        /// <param name="includeDependentObjects">Must set <b>true</b> to include dependent objects.</param>
        /// <param name="includeObjectsForDeletion">Must set <b>true</b> to include dependent objects which prevents deletion.</param>
        /// <param name="asNoTracking">Must set <b>true</b> if you only want to read the data.</param>
        private IQueryable<ShiftScheduleEntity> GetQueryable(
            bool includeDependentObjects,
            bool includeObjectsForDeletion,
            bool asNoTracking)
        {
            // Shared base for every shift schedule read; includes are added only when requested.
            IQueryable<ShiftScheduleEntity> queryable = this.Entities.ShiftSchedules;

            if (includeDependentObjects)
            {
                // Loads the daily shift schedules, the daily work schedules with their working
                // time period configurations, the definitions with their groups, the settings, and
                // the groups with their definitions. The DTO and calculation mappings read these.
                queryable = queryable
                    .Include(x => x.DailyShiftSchedules)
                    .Include(x => x.DailyWorkSchedules.Select(d => d.WorkingTimePeriodConfigurations))
                    .Include(x => x.DailyWorkSchedules)
                    .Include(x => x.ShiftSequenceDefinitions)
                    .Include(x => x.ShiftSequenceDefinitions.Select(ss => ss.ShiftGroups))
                    .Include(x => x.ShiftSequenceDefinitionSettings)
                    .Include(x => x.Groups)
                    .Include(x => x.Groups.Select(shiftGroupEntity => shiftGroupEntity.ShiftSequenceDefinition));
            }

            // Adds the contracts, the settings' weekday and holiday daily shift schedules and the
            // group assignments, which the deletion path loads before removing.
            if (includeObjectsForDeletion)
            {
                queryable = queryable
                    .Include(x => x.Contracts)
                    .Include(x => x.ShiftSequenceDefinitionSettings.HolidayDailyShiftSchedule)
                    .Include(x => x.ShiftSequenceDefinitionSettings.WeekdayDailyShiftSchedule)
                    .Include(x => x.ShiftGroupAssignments);
            }

            // AsNoTracking is applied last so it covers the includes; tracked results are needed
            // by any caller that saves changes.
            if (asNoTracking)
            {
                queryable = queryable.AsNoTracking();
            }

            return queryable;
        }

        /// <summary>
        /// Gets a single shift schedule entity asynchronously.
        /// </summary>
        /// <param name="id">The id of the shift schedule.</param>
        /// <param name="includeDependentObjects">Must set <b>true</b> to include dependent objects.</param>
        /// <param name="includeObjectsForDeletion">Must set <b>true</b> to include dependent objects which prevents deletion.</param>
        /// <param name="asNoTracking">Must set <b>true</b> if you only want to read the data.</param>
        private async Task<ShiftScheduleEntity> GetEntityAsync(
            long id,
            bool includeDependentObjects,
            bool includeObjectsForDeletion,
            bool asNoTracking,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // Filters by id on the configured queryable and returns the first match.
            ShiftScheduleEntity entity = await this.GetQueryable(
                    includeDependentObjects,
                    includeObjectsForDeletion,
                    asNoTracking)
                .FirstOrDefaultAsync(entity => entity.Id == id, cancellationToken);

            // Null is turned into ShiftScheduleNotFoundException, so callers never see a null
            // entity.
            if (entity == null)
            {
                throw new ShiftScheduleNotFoundException(id);
            }

            return entity;
        }

        /// <summary>
        /// Rejects a null DTO and maps only Name, Description and Number onto a new entity.
        /// </summary>
        private ShiftScheduleEntity GenerateEntityFromCreateDto(CreateShiftScheduleDto createDto)
        {
            CheckUtils.EnsureNotNull(createDto);

            return new ShiftScheduleEntity
            {
                Name = createDto.Name,
                Description = createDto.Description,
                Number = createDto.Number
            };
        }

        /// <summary>
        /// Both arguments must be non-null; copies the three editable fields onto the given entity.
        /// </summary>
        private void ExportCommonInformationOfShiftScheduleDtoToEntity(ShiftScheduleEntity entity, CommonInformationOfShiftScheduleDto dto)
        {
            CheckUtils.EnsureNotNull(entity, dto);

            entity.Name = dto.Name;
            entity.Description = dto.Description;
            entity.Number = dto.Number;
        }

        /// <summary>
        /// Gets a base query of daily work schedules of shift schedules entities.
        /// </summary>
        /// <param name="shiftScheduleId">The id of the shift schedule.</param>
        /// <param name="includeObjectsForDeletion">Must set <b>true</b> to include dependent objects which prevents deletion.</param>
        /// <param name="asNoTracking">Must set <b>true</b> if you only want to read the data.</param>
        private IQueryable<DailyWorkScheduleOfShiftScheduleEntity> GetDailyWorkSchedulesQueryable(
            long shiftScheduleId,
            bool includeObjectsForDeletion,
            bool asNoTracking)
        {
            // Always scoped to one schedule and always includes the period configurations, break
            // definitions and violation settings, so DTO mapping and
            // DeleteDependentEntitiesOfOfDailyWorkSchedule have them loaded.
            IQueryable<DailyWorkScheduleOfShiftScheduleEntity> queryable = this.Entities.DailyWorkSchedulesOfShiftSchedules
                .Where(d => d.ShiftScheduleId == shiftScheduleId)
                .Include(x => x.WorkingTimePeriodConfigurations)
                .Include(x => x.DefinedWorkingDayBreaks)
                .Include(x => x.DefinedWorkingHoursDependingBreaks)
                .Include(x => x.DefinedFlexibleBreaks)
                .Include(x => x.DefinedFixedBreaks)
                .Include(x => x.ViolationSettings);

            // The daily shift schedules that use the daily work schedule are included only for
            // deletion.
            if (includeObjectsForDeletion)
            {
                queryable = queryable
                    .Include(x => x.DailyShiftSchedules);
            }

            if (asNoTracking)
            {
                queryable = queryable.AsNoTracking();
            }

            return queryable;
        }

        /// <summary>
        /// Gets a base query of daily shift schedules of shift schedules entities.
        /// </summary>
        /// <param name="shiftScheduleId">The id of the shift schedule.</param>
        /// <param name="asNoTracking">Must set <b>true</b> if you only want to read the data.</param>
        private IQueryable<DailyShiftScheduleEntity> GetDailyShiftSchedulesQueryable(
            long shiftScheduleId,
            bool asNoTracking)
        {
            // Filters by schedule id only; no includes are added.
            IQueryable<DailyShiftScheduleEntity> queryable = this.Entities.DailyShiftSchedules
                .Where(d => d.ShiftScheduleId == shiftScheduleId);

            if (asNoTracking)
            {
                queryable = queryable.AsNoTracking();
            }

            return queryable;
        }

        /// <summary>
        /// Gets a base query of shift sequence definition entities of shift schedules.
        /// </summary>
        /// <param name="shiftScheduleId">The id of the shift schedule.</param>
        /// <param name="includeDependentObjects">Must set <b>true</b> to include dependent objects.</param>
        /// <param name="asNoTracking">Must set <b>true</b> if you only want to read the data.</param>
        private IQueryable<ShiftSequenceDefinitionEntity> GetShiftSequenceDefinitionsQueryable(
            long shiftScheduleId,
            bool includeDependentObjects,
            bool asNoTracking)
        {
            // Scoped to one schedule, so ids from other schedules are not found.
            IQueryable<ShiftSequenceDefinitionEntity> queryable = this.Entities.ShiftSequenceDefinitions
                .Where(d => d.ShiftScheduleId == shiftScheduleId);

            if (includeDependentObjects)
            {
                // Loads the sequence items with their daily shift schedules and the groups using
                // the definition.
                queryable = queryable
                    .Include(x => x.ShiftSequence)
                    .Include(x => x.ShiftSequence.Select(ss => ss.DailyShiftSchedule))
                    .Include(x => x.ShiftGroups);
            }

            if (asNoTracking)
            {
                queryable = queryable.AsNoTracking();
            }

            return queryable;
        }

        /// <summary>
        /// Gets a single daily work schedule of a shift schedule entity asynchronously.
        /// </summary>
        /// <param name="shiftScheduleId">The id of the shift schedule.</param>
        /// <param name="dailyWorkScheduleId">The id of the daily work schedule.</param>
        /// <param name="includeObjectsForDeletion">Must set <b>true</b> to include dependent objects which prevents deletion.</param>
        /// <param name="asNoTracking">Must set <b>true</b> if you only want to read the data.</param>
        private async Task<DailyWorkScheduleOfShiftScheduleEntity> GetDailyWorkScheduleEntityAsync(
            long shiftScheduleId,
            long dailyWorkScheduleId,
            bool includeObjectsForDeletion,
            bool asNoTracking,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // The query is already filtered by schedule, so a daily work schedule of another
            // schedule counts as not found.
            DailyWorkScheduleOfShiftScheduleEntity relevantEntity = await this
                .GetDailyWorkSchedulesQueryable(shiftScheduleId, includeObjectsForDeletion, asNoTracking)
                .FirstOrDefaultAsync(x => x.Id == dailyWorkScheduleId, cancellationToken);

            if (relevantEntity == null)
            {
                // When nothing matched, GetSingleAsync throws ShiftScheduleNotFoundException for a
                // missing schedule. Only when the schedule exists does the daily work schedule
                // exception follow.
                await this.GetSingleAsync(shiftScheduleId, cancellationToken);

                throw new DailyWorkScheduleNotFoundException(dailyWorkScheduleId);
            }

            return relevantEntity;
        }

        /// <summary>
        /// Gets a single daily shift schedule of a shift schedule entity asynchronously.
        /// </summary>
        /// <param name="shiftScheduleId">The id of the shift schedule.</param>
        /// <param name="dailyWorkScheduleId">The id of the daily shift schedule.</param>
        /// <param name="includeObjectsForDeletion">Must set <b>true</b> to include dependent objects which prevents deletion.</param>
        private async Task<DailyShiftScheduleEntity> GetDailyShiftScheduleEntityAsync(
            long shiftScheduleId,
            long dailyWorkScheduleId,
            bool includeObjectsForDeletion,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // Takes the id of a daily shift schedule despite the parameter name, and always
            // returns a tracked entity.
            IQueryable<DailyShiftScheduleEntity> queryable = this.Entities.DailyShiftSchedules;

            if (includeObjectsForDeletion)
            {
                // Loads the sequence items and the owning schedule's settings for the delete path.
                queryable = queryable
                    .Include(x => x.ShiftSequenceItems)
                    .Include(x => x.ShiftSchedule)
                    .Include(x => x.ShiftSchedule.ShiftSequenceDefinitionSettings);

            }

            // Matches the id across all schedules; ownership is checked afterwards.
            DailyShiftScheduleEntity relevantEntity = await queryable
                .FirstOrDefaultAsync(entity => entity.Id == dailyWorkScheduleId, cancellationToken);

            if (relevantEntity == null)
            {
                // A missing schedule is reported in preference to a missing daily shift schedule.
                await this.GetSingleAsync(shiftScheduleId, cancellationToken);

                throw new DailyShiftScheduleNotFoundException(dailyWorkScheduleId);
            }

            // An entry of another schedule is reported as not found rather than as belonging
            // elsewhere.
            if (shiftScheduleId != relevantEntity.ShiftScheduleId)
            {
                throw new DailyShiftScheduleNotFoundException(relevantEntity.Id);
            }

            // Loads the linked daily work schedule through the schedule-scoped queryable, tracked
            // and with its children. A link to a daily work schedule outside this schedule throws
            // DailyWorkScheduleNotFoundException.
            if (relevantEntity.DailyWorkScheduleId.HasValue)
            {
                relevantEntity.DailyWorkSchedule = await this.GetDailyWorkScheduleEntityAsync(
                    shiftScheduleId,
                    relevantEntity.DailyWorkScheduleId.Value,
                    false,
                    false,
                    cancellationToken);
            }

            return relevantEntity;
        }

        /// <summary>
        /// Gets a single shift sequence definition entity of a shift schedule asynchronously.
        /// </summary>
        /// <param name="shiftScheduleId">The id of the shift schedule.</param>
        /// <param name="shiftSequenceDefinitionId">The id of the shift sequence definition.</param>
        /// <param name="includeDependentObjects">Must set <b>true</b> to include dependent objects.</param>
        /// <param name="asNoTracking">Must set <b>true</b> if you only want to read the data.</param>
        private async Task<ShiftSequenceDefinitionEntity> GetShiftSequenceDefinitionEntityAsync(
            long shiftScheduleId,
            long shiftSequenceDefinitionId,
            bool includeDependentObjects,
            bool asNoTracking,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // The queryable is scoped to the schedule and matched by definition id.
            ShiftSequenceDefinitionEntity relevantEntity = await this
                .GetShiftSequenceDefinitionsQueryable(shiftScheduleId, includeDependentObjects, asNoTracking)
                .FirstOrDefaultAsync(entity => entity.Id == shiftSequenceDefinitionId, cancellationToken);

            if (relevantEntity == null)
            {
                // Reports a missing schedule first, then a missing definition.
                await this.GetSingleAsync(shiftScheduleId, cancellationToken);

                throw new ShiftSequenceDefinitionNotFoundException(shiftSequenceDefinitionId);
            }

            // The scoped queryable already keeps other schedules out; this check raises the same
            // exception if a mismatch appears.
            if (shiftScheduleId != relevantEntity.ShiftScheduleId)
            {
                throw new ShiftSequenceDefinitionNotFoundException(relevantEntity.Id);
            }

            return relevantEntity;
        }

        /// <summary>
        /// Marks all child break definitions and working time period configurations of the daily
        /// work schedule for deletion. It relies on those collections being loaded, which
        /// GetDailyWorkSchedulesQueryable always includes; nothing is saved here.
        /// </summary>
        private void DeleteDependentEntitiesOfOfDailyWorkSchedule(DailyWorkScheduleOfShiftScheduleEntity dailyWorkSchedule)
        {
            this.Entities.DailyWorkScheduleWorkingTimePeriodConfigurations.RemoveRange(dailyWorkSchedule.WorkingTimePeriodConfigurations);
            this.Entities.FixedBreakDefinition.RemoveRange(dailyWorkSchedule.DefinedFixedBreaks);
            this.Entities.FlexibleBreakDefinition.RemoveRange(dailyWorkSchedule.DefinedFlexibleBreaks);
            this.Entities.WorkingTimeDependingBreakDefinition.RemoveRange(
                dailyWorkSchedule.DefinedWorkingHoursDependingBreaks);
            this.Entities.WorkingDayBreakDefinition.RemoveRange(dailyWorkSchedule.DefinedWorkingDayBreaks);
        }

        /// <summary>
        /// Checks asynchronously if the shift schedule exists and throws an exception if not.
        /// </summary>
        /// <param name="shiftScheduleId">The id of the shift schedule, which should exist</param>
        private async Task CheckShiftScheduleExistingAsync(long shiftScheduleId, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Delegates to the public existence check and turns false into
            // ShiftScheduleNotFoundException.
            bool shiftScheduleExisting = await this.IsShiftScheduleExistingAsync(shiftScheduleId, cancellationToken);
            if (!shiftScheduleExisting)
            {
                throw new ShiftScheduleNotFoundException(shiftScheduleId);
            }
        }

        /// <summary>
        /// Applies the given settings to the shift sequence definition settings of a shift schedule entity asynchronously.
        /// </summary>
        /// <param name="shiftScheduleEntity">The shift schedule entity whose settings are changed.</param>
        /// <param name="settingsToSet">The settings to apply.</param>
        private async Task SetSettingsEntityBasedOnSetDtoAsync(
            ShiftScheduleEntity shiftScheduleEntity,
            SetShiftSequenceDefinitionSettingsDto settingsToSet,
            CancellationToken cancellationToken)
        {
            // Both arguments must be non-null. The schedule's settings entity must already exist,
            // since it is written to below without a null check.
            CheckUtils.EnsureNotNull(shiftScheduleEntity, settingsToSet);

            // Collects the daily shift schedule ids referenced by the weekday and holiday parts,
            // dropping nulls. Weekdays with id 4 and no Holidays gives [4]; the same id given
            // twice is checked twice.
            IEnumerable<long> referencedDailyShiftScheduleIds = new long?[]
                {
                    settingsToSet.Weekdays?.DailyShiftScheduleId,
                    settingsToSet.Holidays?.DailyShiftScheduleId
                }
                .Where(nullableId => nullableId.HasValue)
                .Select(nullableId => nullableId.Value)
                .ToList();

            // Each referenced id must belong to this schedule; one query runs per id.
            long owningShiftScheduleId = shiftScheduleEntity.Id;
            foreach (long referencedDailyShiftScheduleId in referencedDailyShiftScheduleIds)
            {
                // AllAsync with a not-equal test is true when no row of this shift schedule has the
                // id, including when the table is empty. That case means the reference is missing.
                if (await this.Entities.DailyShiftSchedules.AllAsync(
                        dailyShiftSchedule => dailyShiftSchedule.Id != referencedDailyShiftScheduleId
                            || dailyShiftSchedule.ShiftScheduleId != owningShiftScheduleId,
                        cancellationToken))
                {
                    throw new DailyShiftScheduleNotFoundException(referencedDailyShiftScheduleId);
                }
            }

            // Weekday and holiday parts are handled independently, and a null part disables that
            // part.
            EntityShiftSequenceDefinitionSettings settingsEntity = shiftScheduleEntity.ShiftSequenceDefinitionSettings;

            // A present Weekdays part turns weekday handling on and copies each day flag, the
            // daily shift schedule id and the intersection type.
            if (settingsToSet.Weekdays != null)
            {
                settingsEntity.AreWeekdaySettingsEnabled = true;
                settingsEntity.Monday = settingsToSet.Weekdays.Monday;
                settingsEntity.Tuesday = settingsToSet.Weekdays.Tuesday;
                settingsEntity.Wednesday = settingsToSet.Weekdays.Wednesday;
                settingsEntity.Thursday = settingsToSet.Weekdays.Thursday;
                settingsEntity.Friday = settingsToSet.Weekdays.Friday;
                settingsEntity.Saturday = settingsToSet.Weekdays.Saturday;
                settingsEntity.Sunday = settingsToSet.Weekdays.Sunday;
                settingsEntity.WeekdayDailyShiftScheduleId = settingsToSet.Weekdays.DailyShiftScheduleId;
                settingsEntity.WeekdayIntersectionType = settingsToSet.Weekdays.IntersectionType;
            }
            else
            {
                // A missing Weekdays part switches weekday handling off and clears its reference,
                // leaving the day flags and intersection type unchanged.
                settingsEntity.AreWeekdaySettingsEnabled = false;
                settingsEntity.WeekdayDailyShiftScheduleId = null;
            }

            if (settingsToSet.Holidays != null)
            {
                // The holiday region must exist. The weekday fields are already assigned on the
                // entity at this point; throwing here stops the caller before its
                // SaveChangesAsync.
                if (await this.Entities.HolidayRegions.AllAsync(
                        holidayRegion => holidayRegion.Id != settingsToSet.Holidays.HolidayRegionId,
                        cancellationToken))
                {
                    throw new HolidayRegionNotFoundException(settingsToSet.Holidays.HolidayRegionId);
                }

                // Holiday handling is turned on with the referenced daily shift schedule, region
                // and intersection type.
                settingsEntity.AreHolidaySettingsEnabled = true;
                settingsEntity.HolidayDailyShiftScheduleId = settingsToSet.Holidays.DailyShiftScheduleId;
                settingsEntity.HolidayRegionId = settingsToSet.Holidays.HolidayRegionId;
                settingsEntity.HolidayIntersectionType = settingsToSet.Holidays.IntersectionType;
            }
            else
            {
                // A missing Holidays part switches holiday handling off and clears the daily shift
                // schedule and region references; the intersection type keeps its old value.
                settingsEntity.AreHolidaySettingsEnabled = false;
                settingsEntity.HolidayDailyShiftScheduleId = null;
                settingsEntity.HolidayRegionId = null;
            }
        }
        #endregion
    }
}
