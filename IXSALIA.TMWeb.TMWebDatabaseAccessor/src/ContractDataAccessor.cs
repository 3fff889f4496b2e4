/*
 * Reads and writes contracts and the contract assignments of staff through the shared Entity
 * Framework context from the base accessor, and returns entities mapped to DTOs. Contract reads go
 * through GetContractEntityAsync, which builds its query with GetContractQueryable. That query can
 * turn off change tracking and can eagerly load each related settings object, and a missing row
 * throws ContractNotFoundException. Writes load a tracked entity, change or add or remove it, then
 * call SaveChangesAsync on the same context. Assignment methods treat each staff member's
 * assignments as a timeline ordered by start, where an assignment without a contract marks a
 * period with no contract. Several methods catch any failure, run an existence check so that a
 * missing record surfaces as its own exception, and otherwise rethrow the original exception.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces;
using IXSALIA.TMWeb.TMWebDatabaseAccessor.Util;
using IXSALIA.TMWeb.TMWebEntityModel;
using IXSALIA.TMWeb.TMWebEntityModel.Contract;
using IXSALIA.TMWeb.TMWebEntityModel.Contract.AutoBookingCorrection;
using IXSALIA.TMWeb.TMWebEntityModel.Contract.EvaluationMonth;
using IXSALIA.TMWeb.TMWebEntityModel.StaffManagement;
using IXSALIA.TMWeb.TMWebException;
using IXSALIA.TMWeb.TMWebException.Contract;
using IXSALIA.TMWeb.TMWebException.Contract.Assignment;
using IXSALIA.TMWeb.TMWebException.Contract.Assignment.General;
using IXSALIA.TMWeb.TMWebModel.Contract;
using IXSALIA.TMWeb.TMWebModel.Contract.AssignmentInfo;
using IXSALIA.TMWeb.TMWebModel.Contract.AutoBookingCorrection;
using IXSALIA.TMWeb.TMWebModel.Contract.EvaluationMonth;
using IXSALIA.TMWeb.TMWebModel.Premium.Regulation;
using IXSALIA.TMWeb.TMWebModel.Staff;
using Itenso.TimePeriod;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;

namespace IXSALIA.TMWeb.TMWebDatabaseAccessor
{
    /// <summary>
    ///     Data accessor for contract data
    /// </summary>
    public class ContractDataAccessor : BaseDataAccessor, IContractDataAccessor
    {
        /// <summary>
        /// Hands the context to the base class; every query and SaveChangesAsync below runs on that
        /// one instance, so entities tracked by one call stay tracked for later calls on the same
        /// accessor.
        /// </summary>
        public ContractDataAccessor(TMWebEntities entities) : base(entities)
        {
        }

        /// <summary>
        /// Verifies only the schedule ids that are set, builds the entity from the DTO, inserts it
        /// and returns the saved entity mapped back to a DTO.
        /// </summary>
        public async Task<ContractDto> CreateContractAsync(ContractDto contract, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(contract);
            if (contract == null)
            {
                throw new ArgumentNullException(nameof(contract));
            }

            // A null weekly work schedule id is allowed and skips the check; a given id must refer
            // to an existing schedule before the insert is attempted.
            if (contract.WeeklyWorkScheduleId != null)
            {
                Entities.CheckIsWeeklyWorkScheduleExisting(contract.WeeklyWorkScheduleId.Value);
            }

            if (contract.ShiftScheduleId != null)
            {
                Entities.CheckIsShiftScheduleExisting(contract.ShiftScheduleId.Value);
            }

            Contract contractEntity = new Contract(contract);
            // DbSet.Add returns the same instance it starts tracking, so addedContract and
            // contractEntity are one object.
            Contract addedContract = Entities.Contracts.Add(contractEntity);

            // The insert reaches the database only here; the DTO below is built after the save
            // from the tracked instance.
            await Entities.SaveChangesAsync(cancellationToken);

            return addedContract.ToDto();
        }

        /// <summary>
        /// Runs the read of the source contract and the insert of its copy inside one ReadCommitted
        /// transaction through the base class wrapper. Name, number and description come from
        /// contractInformation, and every other setting comes from the source.
        /// </summary>
        public async Task<ContractDto> CopyContractAsync(long contractId, MinimumContractDto contractInformation, CancellationToken cancellationToken = default)
        {
            return await GenerateTransactionHandlerWrapper(IsolationLevel.ReadCommitted).ExecuteWithTransactionAsync(async () =>
            {
                // Tracked, and loading all four related settings, because the copy below reads
                // export definitions, the evaluation month definition and both cloned settings
                // from the source. A missing source throws ContractNotFoundException inside the
                // transaction delegate.
                Contract contractToCopy = await GetContractEntityAsync(contractId, false, true, true, true, true, cancellationToken);

                ContractExportDefinitionsEntity exportDefinitions = null;
                // The copy gets a fresh export definitions entity holding the source's export
                // definition ids rather than the source's own entity; a source without export
                // definitions leaves the copy without them.
                if (contractToCopy.ContractExportDefinitions != null)
                {
                    exportDefinitions = new ContractExportDefinitionsEntity();
                    exportDefinitions.CopyExportDefinitionIds(contractToCopy.ContractExportDefinitions);
                }

                // Some settings are assigned directly from the source, while auto booking
                // correction and premium regulation settings are cloned without their link to the
                // source contract. Auto booking correction settings may be null and stay null, but
                // premium regulation settings are cloned without a null check, so the source is
                // expected to have them.
                Contract copiedContract = new Contract
                {
                    AutoTimeAccountCorrectionSettings = contractToCopy.AutoTimeAccountCorrectionSettings,
                    CalculationBehaviourOnHolidayAsNonWorkingDay = contractToCopy.CalculationBehaviourOnHolidayAsNonWorkingDay,
                    ContractExportDefinitions = exportDefinitions,
                    Description = contractInformation.Description,
                    EvaluationMonthTimeRangeDefinition = contractToCopy.EvaluationMonthTimeRangeDefinition,
                    IsHolidaySeenAsWorkingDay = contractToCopy.IsHolidaySeenAsWorkingDay,
                    IsRelevantForExport = contractToCopy.IsRelevantForExport,
                    Name = contractInformation.Name,
                    Number = contractInformation.Number,
                    WeeklyWorkScheduleId = contractToCopy.WeeklyWorkScheduleId,
                    ShiftScheduleId = contractToCopy.ShiftScheduleId,
                    IncludedOvertimeSettings = contractToCopy.IncludedOvertimeSettings,
                    AutoBookingCorrectionSettings = contractToCopy.AutoBookingCorrectionSettings?.CloneWithoutAssignedContract(),
                    PremiumRegulationSettings = contractToCopy.PremiumRegulationSettings.CloneWithoutAssignedContract(),
                };

                // Adding the copy and saving inside the same delegate keeps the insert in the
                // transaction opened by the wrapper.
                Entities.Contracts.Add(copiedContract);
                await Entities.SaveChangesAsync(cancellationToken);

                return copiedContract.ToDto();
            });
        }

        /// <summary>
        /// Gets all contracts
        /// </summary>
        public async Task<IList<ContractDto>> GetContractsAsync(CancellationToken cancellationToken = default)
        {
            // Untracked read of every contract that includes the evaluation month definition and
            // auto booking correction settings. It does not include export definitions or premium
            // regulation settings, so ToDto receives those navigations without them being eagerly
            // loaded.
            IQueryable<Contract> contractsAsQueryable = GetContractQueryable(false, true, false, true, false);

            return (await contractsAsQueryable.ToListAsync(cancellationToken)).Select(x => x.ToDto()).ToList();
        }

        /// <summary>
        /// Gets a contract
        /// </summary>
        /// <param name="contractId">Identifier of the contract</param>
        /// <returns>Contract</returns>
        public async Task<ContractDto> GetContractAsync(long contractId, CancellationToken cancellationToken = default)
        {
            // Untracked, loading every related setting except export definitions; an unknown id
            // throws ContractNotFoundException from GetContractEntityAsync.
            return (await GetContractEntityAsync(contractId, isLoadingEvaluationMonthTimeRangeDefinition: true, isLoadingAutoBookingCorrectionSettings: true, isLoadingPremiumRegulationSettings: true, cancellationToken: cancellationToken)).ToDto();
        }

        public async Task<AutoBookingCorrectionDto> GetAutoBookingCorrectionSettingsOfContractAsync(long contractId, CancellationToken cancellationToken = default)
        {
            // Returns null when the contract has no auto booking correction settings; an unknown
            // contract still throws ContractNotFoundException rather than returning null.
            return (await GetContractEntityAsync(contractId, isLoadingAutoBookingCorrectionSettings: true, cancellationToken: cancellationToken)).AutoBookingCorrectionSettings?.ToDto();
        }


        public async Task<PremiumRegulationSettingsDto> GetPremiumRegulationSettingsOfContractAsync(long contractId, CancellationToken cancellationToken = default)
        {
            // Premium regulation settings are mapped without a null-conditional, unlike the auto
            // booking correction settings above.
            return (await GetContractEntityAsync(contractId, isLoadingPremiumRegulationSettings: true, cancellationToken: cancellationToken)).PremiumRegulationSettings.ToDto();
        }

        /// <summary>
        /// Loads the contract tracked with every related setting so that ImportDto can change them
        /// and SaveChangesAsync detects those changes; changes to an untracked entity would not be
        /// written.
        /// </summary>
        public async Task<ContractDto> EditContractAsync(ContractDto contract, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(contract);

            Contract contractToUpdate = await GetContractEntityAsync(contract.ContractId, true, true, true, true, true, cancellationToken);
            contractToUpdate.ImportDto(contract);

            await Entities.SaveChangesAsync(cancellationToken);

            return contractToUpdate.ToDto();
        }

        /// <summary>
        /// A null DTO removes the contract's auto booking correction settings; otherwise the
        /// settings are replaced by a new entity built from the DTO. The return value is null when
        /// the settings were cleared.
        /// </summary>
        public async Task<AutoBookingCorrectionDto> EditAutoBookingCorrectionSettingsAsync(long contractId, AutoBookingCorrectionDto autoBookingCorrectionSettingsToSet, CancellationToken cancellationToken = default)
        {
            // Tracked load is required so that the assignment of the navigation property below is
            // saved.
            Contract contractEntity = await GetContractEntityAsync(contractId, true, isLoadingAutoBookingCorrectionSettings: true, cancellationToken: cancellationToken);
            if (autoBookingCorrectionSettingsToSet != null)
            {
                contractEntity.AutoBookingCorrectionSettings = new AutoBookingCorrectionSettingsOfContractEntity(autoBookingCorrectionSettingsToSet);
            }
            else
            {
                contractEntity.AutoBookingCorrectionSettings = null;
            }

            await Entities.SaveChangesAsync(cancellationToken);

            return contractEntity.AutoBookingCorrectionSettings?.ToDto();
        }

        /// <summary>
        /// Replaces the contract's premium regulation settings with a new entity built from the
        /// DTO, saves, and returns the stored settings as a DTO.
        /// </summary>
        public async Task<PremiumRegulationSettingsDto> EditPremiumRegulationSettingsAsync(long contractId, PremiumRegulationSettingsDto premiumRegulationSettingsToSet, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(premiumRegulationSettingsToSet);

            Contract contractEntity = await GetContractEntityAsync(contractId, true, isLoadingPremiumRegulationSettings: true, cancellationToken: cancellationToken);
            if (premiumRegulationSettingsToSet != null)
            {
                contractEntity.PremiumRegulationSettings = new PremiumRegulationSettingsOfContractEntity(premiumRegulationSettingsToSet);
            }
            else
            {
                contractEntity.PremiumRegulationSettings = null;
            }

            await Entities.SaveChangesAsync(cancellationToken);

            return contractEntity.PremiumRegulationSettings?.ToDto();
        }

        /// <summary>
        /// Deletes a contract
        /// </summary>
        /// <param name="contractId">Identifier of the contract</param>
        /// <returns>Deleted contract</returns>
        public async Task<ContractDto> DeleteContractAsync(long contractId, CancellationToken cancellationToken = default)
        {
            // Tracked, with every related setting loaded, so that the contract and its loaded
            // dependents are in the context when Remove marks it deleted.
            Contract contractToDelete = await GetContractEntityAsync(contractId, true, true, true, true, true, cancellationToken);

            Contract deletedContract = Entities.Contracts.Remove(contractToDelete);
            await Entities.SaveChangesAsync(cancellationToken);

            // The DTO is built after the save from the in-memory instance that Remove returned, so
            // it still carries the deleted contract's values.
            return deletedContract.ToDto();
        }

        /// <summary>
        /// Gets if a contract exists
        /// </summary>
        /// <param name="contractId">Identifier of the contract</param>
        /// <returns>True if exists, otherwise false</returns>
        public Task<bool> IsContractExistingAsync(long contractId, CancellationToken cancellationToken = default)
        {
            // Only an existence query runs; no entity is materialized or tracked.
            return Entities.Contracts.AnyAsync(entry => entry.Id == contractId, cancellationToken);
        }

        /// <summary>
        /// Gets if a name is already used in a contract
        /// </summary>
        /// <param name="name">Name of a contract to search</param>
        /// <param name="contractId">Identifier of the contract</param>
        /// <returns>True if name is already used, otherwise false</returns>
        public Task<bool> IsNameForContractAlreadyUsedAsync(string name, long contractId = 0, CancellationToken cancellationToken = default)
        {
            // Excluding contractId lets an edited contract keep its own name. For example, if
            // contract 5 is named "A", then ("A", 5) gives false and ("A") with the default 0
            // gives true. The comparison is plain equality, as translated by the database
            // provider.
            return Entities.Contracts.AnyAsync(x => x.Name == name && x.Id != contractId, cancellationToken);
        }

        /// <summary>
        /// Same rule as the name check, applied to the contract number: the contract with
        /// contractId is ignored, so editing a contract does not collide with its own number.
        /// </summary>
        public Task<bool> IsNumberForContractAlreadyUsedAsync(long number, long contractId = 0, CancellationToken cancellationToken = default)
        {
            return Entities.Contracts.AnyAsync(x => x.Number == number && x.Id != contractId, cancellationToken);
        }

        /// <summary>
        /// Answers whether any contract in force for some staff member during the interval defines
        /// its evaluation month differently from a plain calendar month that starts on the first
        /// day.
        /// </summary>
        public Task<bool> IsDeviantMonthDefinitionConfiguredForAnyStaffAsync(IDateFrame interval, CancellationToken cancellationToken = default)
        {
            // For each staff member, collects the contracts of assignments that affect the
            // interval: every assignment starting after the interval's first date and on or before its
            // last date, plus the latest assignment starting on or before the last date but
            // strictly before the first date, which is the one still in force when the interval
            // begins. DiffSeconds(a, b) is positive when b is later than a.
            IQueryable<Contract> contractsOfLastContractAssignments = Entities.ContractAssignments
                .GroupBy(x => x.StaffId)
                .SelectMany(x => x.Where(y => DbFunctions.DiffSeconds(y.StartOfAssignment, interval.LastDate.DateTime) >= 0 && DbFunctions.DiffSeconds(y.StartOfAssignment, interval.FirstDate.DateTime) <= 0)
                    .Concat(new[] { x.Where(y => DbFunctions.DiffSeconds(y.StartOfAssignment, interval.LastDate.DateTime) >= 0).OrderByDescending(y => y.StartOfAssignment).FirstOrDefault(y => DbFunctions.DiffSeconds(y.StartOfAssignment, interval.FirstDate.DateTime) > 0) }))
                .Select(x => x.Contract)
                .Distinct();

            // Null entries occur when a staff member has no assignment before the interval or when
            // an assignment carries no contract, so they are filtered out. A contract without an
            // evaluation month definition counts as a plain calendar month. A definition that is
            // not CalendarMonth, or whose first day is not FirstDayOfMonth, makes the result true.
            return contractsOfLastContractAssignments.AnyAsync(x => x != null && x.EvaluationMonthTimeRangeDefinition != null
                                                                    && (x.EvaluationMonthTimeRangeDefinition.MonthType != EvaluationMonthType.CalendarMonth
                                                                    || x.EvaluationMonthTimeRangeDefinition.FirstDayType != FirstDayOfEvaluationMonthTimeRangeType.FirstDayOfMonth), cancellationToken);
        }

        /// <summary>
        /// Gets all contracts of weekly work schedule
        /// </summary>
        /// <param name="weeklyWorkScheduleId">Identifier of the weekly work schedule</param>
        /// <returns>Contracts of a weekly work schedule</returns>
        public async Task<IEnumerable<long>> GetContractsOfWeeklyWorkScheduleAsync(long weeklyWorkScheduleId, CancellationToken cancellationToken = default)
        {
            // Returns the ids of contracts that reference the schedule; an unknown schedule id
            // yields an empty list rather than an exception.
            return await Entities.Contracts.Where(x => x.WeeklyWorkScheduleId == weeklyWorkScheduleId).Select(x => x.Id).Distinct().ToListAsync(cancellationToken);
        }

        /// <summary>
        /// Gets the first unused (free) contract number
        /// </summary>
        public async Task<long> GetFirstFreeContractNumberAsync(CancellationToken cancellationToken = default)
        {
            // With no contracts at all, numbering starts at 1.
            if (!Entities.Contracts.Any())
            {
                return 1;
            }

            // Walks the used numbers in ascending order, starting at 1, and stops at the first
            // gap. For example, numbers 1, 2, 4 advance the expected number to 3, then 4 differs
            // from 3, so 3 is returned. Numbers 1, 2, 3 give 4. Numbers 2, 3 stop at once and give
            // 1.
            long nextExpectedNumber = 1;
            IList<long> usedNumbersAsList = await Entities.Contracts.Select(c => c.Number).OrderBy(x => x).ToListAsync(cancellationToken);

            foreach (long number in usedNumbersAsList.OrderBy(x => x))
            {
                if (number != nextExpectedNumber)
                {
                    break;
                }

                nextExpectedNumber++;
            }

            return nextExpectedNumber;
        }

        /// <summary>
        /// Throws ContractNotFoundException for an unknown id. It is used by
        /// WasContractAssignedAnytimeAsync to turn a failed query into that exception.
        /// </summary>
        private async Task CheckIsContractExistingAsync(long contractId, CancellationToken cancellationToken = default)
        {
            if (!await IsContractExistingAsync(contractId, cancellationToken))
            {
                throw new ContractNotFoundException(contractId);
            }
        }

        /// <summary>
        /// Builds the contract query: when isTracking is false, results are untracked snapshots
        /// whose changes SaveChangesAsync ignores, and each true flag adds an Include so the
        /// related settings come back in the same query.
        /// </summary>
        private IQueryable<Contract> GetContractQueryable(bool isTracking, bool isLoadingEvaluationMonthTimeRangeDefinition, bool isLoadingContractExportDefinitions, bool isLoadingAutoBookingCorrectionSettings, bool isLoadingPremiumRegulationSettings)
        {
            var contractQueryable = Entities.Contracts.AsQueryable();

            if (!isTracking)
            {
                contractQueryable = contractQueryable.AsNoTracking();
            }
            if (isLoadingEvaluationMonthTimeRangeDefinition)
            {
                contractQueryable = contractQueryable.Include(x => x.EvaluationMonthTimeRangeDefinition);
            }
            if (isLoadingContractExportDefinitions)
            {
                contractQueryable = contractQueryable.Include(x => x.ContractExportDefinitions);
            }
            if (isLoadingAutoBookingCorrectionSettings)
            {
                contractQueryable = contractQueryable.Include(x => x.AutoBookingCorrectionSettings);
            }
            if (isLoadingPremiumRegulationSettings)
            {
                contractQueryable = contractQueryable.Include(x => x.PremiumRegulationSettings);
            }

            return contractQueryable;
        }

        /// <summary>
        /// Defaults load an untracked contract with no related settings; callers that modify and
        /// save the entity must pass isTracking as true. A missing id throws
        /// ContractNotFoundException instead of returning null.
        /// </summary>
        private async Task<Contract> GetContractEntityAsync(long contractId, bool isTracking = false, bool isLoadingEvaluationMonthTimeRangeDefinition = false, bool isLoadingContractExportDefinitions = false, bool isLoadingAutoBookingCorrectionSettings = false, bool isLoadingPremiumRegulationSettings = false, CancellationToken cancellationToken = default)
        {
            Contract contract = await GetContractQueryable(isTracking, isLoadingEvaluationMonthTimeRangeDefinition, isLoadingContractExportDefinitions, isLoadingAutoBookingCorrectionSettings, isLoadingPremiumRegulationSettings)
                .FirstOrDefaultAsync(x => x.Id == contractId, cancellationToken);

            if (contract == null)
            {
                throw new ContractNotFoundException(contractId);
            }

            return contract;
        }

        #region Methods for handling contract assignments

        /// <summary>
        /// Rejects a second assignment of the same staff member on the same start date, then
        /// requires the contract and the staff member to exist before creating the assignment.
        /// </summary>
        public async Task<ContractAssignmentDataDto> CreateContractAssignmentAsync(long contractId, long staffId, global::Itenso.TimePeriod.Date startOfAssignment, CancellationToken cancellationToken = default)
        {
            CheckIsContractAssignmentForDateExisting(staffId, startOfAssignment);
            await Entities.CheckIsContractExistingAsync(contractId, cancellationToken);
            await Entities.CheckIsStaffExistingAsync(staffId, cancellationToken);

            // The contract and staff are loaded with Single, which relies on the existence checks
            // above; linking the loaded entities makes the insert reference the existing rows. The
            // start is stored as the DateTime of the Itenso date.
            var contractAssignmentEntity = new ContractAssignment { Contract = Entities.Contracts.Single(x => x.Id == contractId), Staff = Entities.Staff.Single(x => x.Id == staffId), StartOfAssignment = startOfAssignment.DateTime };
            ContractAssignment addedContractAssignment = Entities.ContractAssignments.Add(contractAssignmentEntity);
            await Entities.SaveChangesAsync(cancellationToken);

            return addedContractAssignment.ToDto();
        }

        /// <summary>
        /// Creates an assignment whose contract is null, which marks that from this date the staff
        /// member has no contract. It follows the same one-assignment-per-date rule, but here the
        /// staff member is checked before the date.
        /// </summary>
        public async Task<ContractAssignmentDataDto> CreateNoContractAssignmentOfStaffAsync(long staffId, global::Itenso.TimePeriod.Date startOfAssignment, CancellationToken cancellationToken = default)
        {
            await Entities.CheckIsStaffExistingAsync(staffId, cancellationToken);
            CheckIsContractAssignmentForDateExisting(staffId, startOfAssignment);

            Staff staff = Entities.Staff.Single(x => x.Id == staffId);
            ContractAssignment createdContractAssignment = Entities.ContractAssignments.Add(new ContractAssignment() { Contract = null, Staff = staff, StartOfAssignment = startOfAssignment.DateTime });
            await Entities.SaveChangesAsync(cancellationToken);

            return createdContractAssignment.ToDto();
        }

        /// <summary>
        /// Enumerating the set runs a query and compares staff id and exact start DateTime in
        /// memory. A match throws ContractAssignmentIsAlreadyExistingException, so assignments
        /// created through these methods have unique start dates per staff member.
        /// </summary>
        private void CheckIsContractAssignmentForDateExisting(long staffId, global::Itenso.TimePeriod.Date startOfAssignment)
        {
            foreach(ContractAssignment contractAssignment in Entities.ContractAssignments)
            {
                if (contractAssignment.StaffId == staffId && contractAssignment.StartOfAssignment == startOfAssignment.DateTime)
                {
                    throw new ContractAssignmentIsAlreadyExistingException(staffId, startOfAssignment);
                }
            }
        }

        public async Task<ContractAssignmentDataDto> GetContractAssignmentAsync(long id, CancellationToken cancellationToken = default)
        {
            // Untracked read from ExtendedContractAssignments; an unknown id throws
            // ContractAssignmentNotFoundException.
            ContractAssignment contractAssignment = await Entities.ExtendedContractAssignments.AsNoTracking().FirstOrDefaultAsync(x => x.Id == id, cancellationToken);

            if (contractAssignment == null)
            {
                throw new ContractAssignmentNotFoundException();
            }

            return contractAssignment.ToDto();
        }

        /// <summary>
        /// Picks the assignment with the latest start on or before the day. For example, with
        /// contract A from day 10, no contract from day 20 and contract B from day 30: day 25 gives
        /// null, day 35 gives B, and day 5 gives null. An unknown staff member also gives null,
        /// because the query simply returns nothing.
        /// </summary>
        public async Task<ContractDto> GetContractOfStaffAsync(long staffId, global::Itenso.TimePeriod.Date day, CancellationToken cancellationToken = default)
        {
            try
            {
                IEnumerable<ContractAssignment> contractAssignments = await GetEntityContractsOfStaffAsync(staffId, true, cancellationToken);

                if (contractAssignments.Empty())
                {
                    return null;
                }

                // StartOfAssignment.Date drops any time of day from the stored start, so an
                // assignment counts from the beginning of its start day.
                IEnumerable<ContractAssignment> sortedContracts = contractAssignments.Where(x => x.StartOfAssignment.Date <= day.DateTime).OrderByDescending(x => x.StartOfAssignment).ToList();
                if(!sortedContracts.Any())
                {
                    return null;
                }

                ContractAssignment contractAssignmentOfSearchedDay = sortedContracts.First();
                // An assignment without a contract means the staff member has no contract on that
                // day, which is returned as null.
                if (contractAssignmentOfSearchedDay == null || contractAssignmentOfSearchedDay.ContractId == null)
                {
                    return null;
                }

                // The contract is fetched by a second query with all settings except export
                // definitions, through GetContractAsync.
                return await GetContractAsync(contractAssignmentOfSearchedDay.ContractId.GetValueOrDefault(), cancellationToken);
            }
            catch
            {
                // On any failure, the staff existence check runs so that an unknown staff member
                // surfaces as that check's exception; if the staff member exists, the original
                // exception is rethrown.
                await Entities.CheckIsStaffExistingAsync(staffId, cancellationToken);
                throw;
            }
        }

        /// <summary>
        /// Maps each assignment by hand, keeping a null Contract for assignments without one, and
        /// orders by start ascending. An unknown staff member yields an empty list.
        /// </summary>
        public async Task<IList<ContractAssignmentDataDto>> GetContractsOfStaffAsync(long staffId, CancellationToken cancellationToken = default)
        {
            try
            {
                IEnumerable<ContractAssignment> contractAssignments = await GetEntityContractsOfStaffAsync(staffId, true, cancellationToken);

                return contractAssignments
                    .Select(x => new ContractAssignmentDataDto { Id = x.Id, Contract = x.Contract?.ToDto(), Staff = x.Staff.ToDto(), StartOfAssignment = new Date(x.StartOfAssignment) })
                    .OrderBy(x => x.StartOfAssignment)
                    .ToList();
            }
            catch
            {
                // The same failure handling as in GetContractOfStaffAsync: a staff existence check
                // first, then the original exception is rethrown.
                await Entities.CheckIsStaffExistingAsync(staffId, cancellationToken);
                throw;
            }
        }

        /// <summary>
        /// Untracked read of every assignment of every staff member from
        /// ExtendedContractAssignments.
        /// </summary>
        public async Task<IList<ContractAssignmentDataDto>> GetAllContractAssignmentsAsync(CancellationToken cancellationToken = default)
        {
            IQueryable<ContractAssignment> contractAssignments = Entities.ExtendedContractAssignments.AsNoTracking();

            return (await contractAssignments.ToListAsync(cancellationToken)).Select(entity => entity.ToDto()).ToList();
        }

        /// <summary>
        /// True if any assignment of the staff member, past or future, references a contract with a
        /// shift schedule; an assignment without a contract has no ShiftScheduleId to match.
        /// </summary>
        public async Task<bool> IsAnyContractWithShiftScheduleAssignedToStaffAsync(long staffId, CancellationToken cancellationToken)
        {
            return await Entities.ContractAssignments.AsNoTracking().Where((contractAssignmentEntity) => contractAssignmentEntity.StaffId == staffId).Include(x => x.Contract).Where((contractAssignmentEntity) => contractAssignmentEntity.Contract.ShiftScheduleId != null).AnyAsync(cancellationToken);
        }

        /// <summary>
        /// Returns one staff id per assignment, so a staff member assigned this contract twice
        /// appears twice. An unknown contract throws from the existence check, while an unassigned
        /// contract yields an empty list.
        /// </summary>
        public async Task<IList<long>> GetAssignedStaffOfContractAsync(long contractId, CancellationToken cancellationToken = default)
        {
            await Entities.CheckIsContractExistingAsync(contractId, cancellationToken);

            var staffIds = await Entities.ContractAssignments
                .Where(entry => entry.ContractId == contractId)
                .Select(entry => entry.StaffId)
                .ToListAsync(cancellationToken);

            return staffIds;
        }

        /// <summary>
        /// Applies the DTO to the tracked assignment and saves. Any TMWebBaseException, including a
        /// not-found assignment, is wrapped in CouldNotEditContractAssignmentException.
        /// </summary>
        public async Task<ContractAssignmentDataDto> EditContractAssignmentAsync(ContractAssignmentDataDto contractAssignment, CancellationToken cancellationToken = default)
        {
            try
            {
                ContractAssignment contractAssignmentToEdit = await GetContractAssignmentAsEntityAsync(contractAssignment.Id, asNoTracking: false, cancellationToken: cancellationToken);
                contractAssignmentToEdit.ImportDto(contractAssignment);

                await Entities.SaveChangesAsync(cancellationToken);

                return contractAssignmentToEdit.ToDto();
            }
            catch(TMWebBaseException exception)
            {
                throw new CouldNotEditContractAssignmentException(exception);
            }
            catch
            {
                try
                {
                    // For other exceptions, a missing assignment turns into a wrapped
                    // TMWebBaseException; otherwise the bare throw rethrows the exception caught
                    // by the outer catch, which the inner catch does not match, so it propagates
                    // unchanged.
                    await Entities.CheckIsContractAssignmentExistingAsync(contractAssignment.Id, cancellationToken);
                    throw;
                }
                catch(TMWebBaseException exception)
                {
                    throw new CouldNotEditContractAssignmentException(exception);
                }
            }
        }

        /// <summary>
        /// Deletes the assignment and returns its values. Failures are translated as in
        /// EditContractAssignmentAsync, but wrapped in CouldNotDeleteContractAssignmentException.
        /// </summary>
        public async Task<ContractAssignmentDataDto> DeleteContractAssignmentAsync(long contractAssignmentId, CancellationToken cancellationToken = default)
        {
            try
            {
                ContractAssignment contractAssignmentToDelete = await GetContractAssignmentAsEntityAsync(contractAssignmentId, asNoTracking: false, cancellationToken: cancellationToken);

                // The DTO is taken before Remove and the save, so the returned values reflect the
                // row as it was loaded.
                ContractAssignmentDataDto contractAssignmentToDeleteAsDto = contractAssignmentToDelete.ToDto();

                Entities.ContractAssignments.Remove(contractAssignmentToDelete);
                await Entities.SaveChangesAsync(cancellationToken);

                return contractAssignmentToDeleteAsDto;
            }
            catch (TMWebBaseException exception)
            {
                throw new CouldNotDeleteContractAssignmentException(exception);
            }
            catch
            {
                try
                {
                    await Entities.CheckIsContractAssignmentExistingAsync(contractAssignmentId, cancellationToken);
                    throw;
                }
                catch (TMWebBaseException exception)
                {
                    throw new CouldNotDeleteContractAssignmentException(exception);
                }
            }
        }

        /// <summary>
        /// True if any assignment, past or future, references the contract. An unknown contract
        /// returns false without an exception; only a failing query leads to the existence check.
        /// </summary>
        public async Task<bool> WasContractAssignedAnytimeAsync(long contractId, CancellationToken cancellationToken = default)
        {
            try
            {
                return await Entities.ContractAssignments.AnyAsync(x => x.ContractId == contractId, cancellationToken);
            }
            catch
            {
                await CheckIsContractExistingAsync(contractId, cancellationToken);
                throw;
            }
        }

        /// <summary>
        /// Loads every assignment of one staff member from ExtendedContractAssignments, optionally
        /// untracked; both callers in this class pass true because they only read.
        /// </summary>
        private async Task<IEnumerable<ContractAssignment>> GetEntityContractsOfStaffAsync(long staffId, bool asNoTracking, CancellationToken cancellationToken = default)
        {
            IQueryable<ContractAssignment> contractAssignmentQueryable = Entities.ExtendedContractAssignments;
            if (asNoTracking)
            {
                contractAssignmentQueryable = contractAssignmentQueryable.AsNoTracking();
            }

            var contractAssignments = await contractAssignmentQueryable.Where(entry => entry.StaffId == staffId).ToListAsync(cancellationToken);
            return contractAssignments;
        }

        /// <summary>
        /// The edit and delete methods pass asNoTracking as false, because their changes must be
        /// tracked to be saved. A missing id throws ContractAssignmentNotFoundException.
        /// </summary>
        private async Task<ContractAssignment> GetContractAssignmentAsEntityAsync(long contractAssignmentId, bool asNoTracking, CancellationToken cancellationToken = default)
        {
            IQueryable<ContractAssignment> contractAssignmentQueryable = Entities.ContractAssignments;
            if (asNoTracking)
            {
                contractAssignmentQueryable = contractAssignmentQueryable.AsNoTracking();
            }

            ContractAssignment contractAssignment = await contractAssignmentQueryable.FirstOrDefaultAsync(x => x.Id == contractAssignmentId, cancellationToken);

            if (contractAssignment == null)
            {
                throw new ContractAssignmentNotFoundException();
            }

            return contractAssignment;
        }

        /// <inheritdoc />
        public async Task<Date?> GetFirstDateWithAssignedContractAsync(long staffId, CancellationToken cancellationToken = default)
        {
            // The bulk method adds a null entry for every requested id without a contract
            // assignment, so the dictionary for this single id always holds exactly one value.
            var firstDateWithAssignedContracts = await GetFirstDateWithAssignedContractsAsync(new[] {staffId}, cancellationToken);
            return firstDateWithAssignedContracts.Values.First();
        }

        /// <inheritdoc />
        public async Task<IDictionary<long, Date?>> GetFirstDateWithAssignedContractsAsync(IEnumerable<long> staffIds, CancellationToken cancellationToken = default)
        {
            // Only assignments with a contract are considered, so periods without a contract never
            // count as the first date. The ids are matched in the database and the rows are
            // grouped per staff member.
            var contractAssignments = await Entities.ContractAssignments
                .Where(contractAssignmentEntity => staffIds.Contains(contractAssignmentEntity.StaffId) && contractAssignmentEntity.ContractId != null)
                .GroupBy(x => x.StaffId)
                .ToListAsync(cancellationToken);

            IDictionary<long, Date?> contractAssignmentsDictionary = contractAssignments.ToDictionary(contractAssignmentsGroupedByStaff => contractAssignmentsGroupedByStaff.Key,
                contractAssignmentsGroupedByStaff =>
                {
                    if (!contractAssignmentsGroupedByStaff.Any())
                    {
                        return (Date?)null;
                    }

                    // The earliest start among the contract assignments wins. For example, no
                    // contract from day 1 and contracts from days 10 and 20 give day 10.
                    return contractAssignmentsGroupedByStaff.Min(assignment => assignment.StartOfAssignment).ToItensoDate();
                });

            // Requested ids with no contract assignment get a null entry. Writing through the
            // indexer means a duplicate id in staffIds overwrites instead of throwing.
            var staffIdsWithContractAssignment = contractAssignmentsDictionary.Keys.ToList();
            var staffIdsWithoutContractAssignment = staffIds.Where(staffId => !staffIdsWithContractAssignment.Contains(staffId)).ToList();
            foreach (var staffId in staffIdsWithoutContractAssignment)
            {
                contractAssignmentsDictionary[staffId] = null;
            }

            return contractAssignmentsDictionary;
        }

        /// <summary>
        /// Returns the assignments of every staff member to the contract. There is no existence
        /// check, so an unknown contract yields an empty list.
        /// </summary>
        public async Task<IEnumerable<ContractAssignmentDataDto>> GetAssignmentsOfContractAsync(long contractId, CancellationToken cancellationToken = default)
        {
            IEnumerable<ContractAssignment> contractAssignments = await Entities.ContractAssignments
                .Where(x => x.ContractId == contractId)
                .ToListAsync(cancellationToken);

            return contractAssignments.Select(x => x.ToDto()).ToList();
        }

        /// <summary>
        /// A null staffIds loads the assignments of all staff, while an empty collection matches no
        /// staff and yields an empty result.
        /// </summary>
        public async Task<IEnumerable<MinimalContractAssignmentDataDto>> GetMinimalContractAssignmentsOfStaffAsync(IEnumerable<long> staffIds = null, CancellationToken cancellationToken = default)
        {
            IQueryable<ContractAssignment> contractAssignments = Entities.ContractAssignments;

            if (staffIds != null)
            {
                contractAssignments = contractAssignments.Where(assignment => staffIds.Contains(assignment.StaffId));
            }

            var contractAssignmentsList = await contractAssignments.ToListAsync(cancellationToken);

            return contractAssignmentsList
                .Select(assignment => assignment.ToMinimalContractAssignmentDataDto())
                .ToList();
        }

        /// <summary>
        /// For each staff member who ever had the contract, merges runs of assignments to it into
        /// periods. A period ends when an assignment to another contract or to no contract follows,
        /// and the last period stays open. For example, contract from day 1, again from day 5,
        /// another from day 10, and the contract from day 20 give a period from day 1 to the end
        /// derived from day 10, and an open period from day 20.
        /// </summary>
        public async Task<IEnumerable<RelevantContractAssignmentsOfStaffDto>> GetRelevantContractAssignmentsOfStaffAsync(long contractId, Date? targetDate = null, CancellationToken cancellationToken = default)
        {
            var relevantContractAssignmentsOfStaffAsQueryable = Entities.ContractAssignments
                .GroupBy(contractAssignment => contractAssignment.StaffId)
                .Where(contractAssignmentsOfStaff =>
                    contractAssignmentsOfStaff.Any(contractAssignment => contractAssignment.ContractId == contractId));

            // Loads the groups once to collect the staff ids, so that every staff member can be
            // fetched in a single query by GetStaffAsync.
            var staffIdsList = (await relevantContractAssignmentsOfStaffAsQueryable
                .ToListAsync(cancellationToken))
                .Select(relevantContractAssignmentsOfStaff => relevantContractAssignmentsOfStaff.Key)
                .ToList();

            IEnumerable<StaffDto> staffList = await GetStaffAsync(staffIdsList, cancellationToken);

            IList<RelevantContractAssignmentsOfStaffDto> relevantContractAssignmentsList = new List<RelevantContractAssignmentsOfStaffDto>();

            // Iterating the queryable runs the grouping query again. Each group holds every
            // assignment of one staff member, including those to other contracts, which are needed
            // to find where a period ends.
            foreach (var relevantContractAssignmentsOfSingleStaff in relevantContractAssignmentsOfStaffAsQueryable)
            {
                var staffOfRelevantAssignments = staffList.First(x => x.Id == relevantContractAssignmentsOfSingleStaff.First().StaffId);
                IList<ContractAssignmentOfStaffDto> resultingRelevantAssignments = new List<ContractAssignmentOfStaffDto>();

                Date? startDate = null;

                foreach (ContractAssignment contractAssignment in relevantContractAssignmentsOfSingleStaff.OrderBy(assignment => assignment.StartOfAssignment))
                {
                    bool isRelevantContractAssignment = contractAssignment.ContractId == contractId;
                    if (isRelevantContractAssignment)
                    {
                        // Only the first of several consecutive assignments to the contract opens
                        // a period; later ones leave startDate unchanged, so repeated assignments
                        // do not split it.
                        if (startDate == null)
                        {
                            startDate = contractAssignment.StartOfAssignment.ToItensoDate();
                        }
                    }
                    else
                    {
                        if (startDate != null)
                        {
                            // The end is derived from the start of the first following assignment
                            // that is not to this contract, through ReduceDay.
                            Date endDate = contractAssignment.StartOfAssignment.ToItensoDate().ReduceDay();
                            resultingRelevantAssignments.Add(new ContractAssignmentOfStaffDto
                            {
                                StartOfAssignment = startDate.Value,
                                EndOfAssignment = endDate,
                            });

                            startDate = null;
                        }
                    }
                }

                // A period still open after the last assignment has no end, which is represented
                // as a null EndOfAssignment.
                if (startDate != null)
                {
                    resultingRelevantAssignments.Add(new ContractAssignmentOfStaffDto
                    {
                        StartOfAssignment = startDate.Value,
                        EndOfAssignment = null,
                    });
                }
                
                // With a target date, only periods containing it are kept, and staff members left
                // without any period are omitted from the result.
                if(targetDate != null)
                {
                    resultingRelevantAssignments.RemoveRange(resultingRelevantAssignments.Where(assignment => !assignment.ContainsTargetDate((Date)targetDate)).ToList());

                    if(resultingRelevantAssignments.Empty())
                    {
                        continue;
                    }
                }

                relevantContractAssignmentsList.Add(new RelevantContractAssignmentsOfStaffDto
                {
                    Staff = staffOfRelevantAssignments,
                    Assignments = resultingRelevantAssignments,
                });
            }

            return relevantContractAssignmentsList;
        }

        /// <summary>
        /// Loads the given staff members in one query and maps them to DTOs; ids without a matching
        /// row are silently absent from the result.
        /// </summary>
        private async Task<IEnumerable<StaffDto>> GetStaffAsync(IEnumerable<long> staffIds, CancellationToken cancellationToken = default)
        {
            return (await Entities.Staff
                .Where(staff => staffIds.Contains(staff.Id))
                .ToListAsync(cancellationToken))
                .Select(staff => staff.ToDto())
                .ToList();
        }

        #endregion
    }
}
