/*
 * Keeps leave entitlement definitions and each staff member's per-year leave information
 * consistent: it validates and stores definitions, recalculates entitlement and usage, carries
 * residual leave into the following year, and tells subscribers about changed rows. Write paths
 * run their data-access calls through ReadCommitted transaction wrappers from the TransactionCore
 * base. A recalculation loads the stored rows for a year range and then computes entitlement:
 * basic from the definition, inherited from the previous year's taken-over leave, total, and
 * residual. It then computes usage from evaluated working days and pushes each year's taken-over
 * leave into the next year's inherited entitlement. The combined set of touched rows is persisted
 * and sent as Edited events to the observers held in the shared list.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.Year;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Calculation;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Calculation.WorkingDay;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Leave;
using IXSALIA.TMWeb.TMWebCoreInterfaces.StaffManagement;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces.Leave;
using IXSALIA.TMWeb.TMWebException.Leave.EntitlementDefinition;
using IXSALIA.TMWeb.TMWebException.StaffManagement;
using IXSALIA.TMWeb.TMWebModel;
using IXSALIA.TMWeb.TMWebModel.Absence.Evaluation;
using IXSALIA.TMWeb.TMWebModel.Calculation.WorkingDay;
using IXSALIA.TMWeb.TMWebModel.Leave;
using IXSALIA.TMWeb.TMWebModel.Staff;
using IXSALIA.TMWeb.TMWebTransaction;
using IXSALIA.TMWeb.TMWebUtils;
using IXSALIA.TMWeb.TMWebUtils.Concurrency;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebCore.Leave
{
    /// <summary>
    ///     Enables user to work with leaves.
    /// </summary>
    public class LeaveCore : TransactionCore, ILeaveCore
    {
        /// <summary>
        /// Shared by all instances; written to only when a basic entitlement cannot be derived
        /// because master data is missing.
        /// </summary>
        private static readonly ILogger logger = LoggingFactory.CreateLogger<LeaveCore>();
        private readonly IWorkingDayCalculationCompositionCore workingDayCalculationCompositionCore;
        private readonly ILeaveCalculationCore leaveCalculationCore;
        private readonly ILeaveEntitlementDefinitionDataAccessor leaveEntitlementDefinitionDataAccessor;
        private readonly IStaffCore staffCore;
        private readonly IStaffGroupCoreBase staffGroupCoreBase;
        private readonly IStaffLeaveInformationDataAccessor staffLeaveInformationDataAccessor;
        /// <summary>
        /// Shared between Subscribe, which adds each observer at most once, the Unsubscriber
        /// objects it hands out, and InformObserversAboutUpdatedStaffLeaveInformation, which reads
        /// it.
        /// </summary>
        private readonly IList<IObserver<IEnumerable<StaffLeaveInformationChangedEvent>>> observers = new List<IObserver<IEnumerable<StaffLeaveInformationChangedEvent>>>();

        /// <summary>
        /// Stores the collaborators as given; no argument is checked here, so a null collaborator
        /// only fails when a method first uses it.
        /// </summary>
        public LeaveCore(
            ILeaveEntitlementDefinitionDataAccessor leaveEntitlementDefinitionDataAccessor,
            IStaffLeaveInformationDataAccessor staffLeaveInformationDataAccessor,
            IStaffCore staffCore,
            IWorkingDayCalculationCompositionCore workingDayCalculationCompositionCore,
            IStaffGroupCoreBase staffGroupCoreBase,
            ILeaveCalculationCore leaveCalculationCore)
        {
            this.leaveEntitlementDefinitionDataAccessor = leaveEntitlementDefinitionDataAccessor;
            this.staffLeaveInformationDataAccessor = staffLeaveInformationDataAccessor;
            this.staffCore = staffCore;
            this.workingDayCalculationCompositionCore = workingDayCalculationCompositionCore;
            this.staffGroupCoreBase = staffGroupCoreBase;
            this.leaveCalculationCore = leaveCalculationCore;
        }

        /// <summary>
        /// Validation runs before the transaction is opened, so an invalid definition throws
        /// without any call to the data accessor; the returned DTO is whatever the accessor
        /// produced.
        /// </summary>
        public async Task<LeaveEntitlementDefinitionDto> CreateLeaveEntitlementDefinitionAsync(LeaveEntitlementDefinitionDto leaveEntitlementDefinitionToCreate,
            CancellationToken cancellationToken = default)
        {
            this.CheckForValidLeaveEntitlementDefinition(leaveEntitlementDefinitionToCreate);

            return await this.GenerateTransactionHandlerWrapper(IsolationLevel.ReadCommitted).ExecuteWithTransactionAsync(
                async () => await this.leaveEntitlementDefinitionDataAccessor.CreateLeaveEntitlementDefinitionAsync(leaveEntitlementDefinitionToCreate, cancellationToken));
        }

        /// <summary>
        /// Plain pass-through read with no transaction wrapper.
        /// </summary>
        public Task<LeaveEntitlementDefinitionDto> GetLeaveEntitlementDefinitionAsync(long leaveEntitlementDefinitionId, CancellationToken cancellationToken = default) =>
            this.leaveEntitlementDefinitionDataAccessor.GetLeaveEntitlementDefinitionAsync(leaveEntitlementDefinitionId, cancellationToken);

        public Task<IEnumerable<LeaveEntitlementDefinitionDto>> GetLeaveEntitlementDefinitionsAsync(CancellationToken cancellationToken = default) =>
            this.leaveEntitlementDefinitionDataAccessor.GetLeaveEntitlementDefinitionsAsync(cancellationToken);

        /// <summary>
        /// Same validation as creation. Besides being called directly, this method is also the
        /// first step of the edit-and-reset method below.
        /// </summary>
        public async Task<LeaveEntitlementDefinitionDto> EditLeaveEntitlementDefinitionAsync(LeaveEntitlementDefinitionDto leaveEntitlementDefinitionToEdit,
            CancellationToken cancellationToken = default)
        {
            this.CheckForValidLeaveEntitlementDefinition(leaveEntitlementDefinitionToEdit);

            return await this.GenerateTransactionHandlerWrapper(IsolationLevel.ReadCommitted).ExecuteWithTransactionAsync(
                async () => await this.leaveEntitlementDefinitionDataAccessor.EditLeaveEntitlementDefinitionAsync(leaveEntitlementDefinitionToEdit, cancellationToken));
        }

        /// <summary>
        /// Edits the definition, then asks the accessor which staff have it assigned and, one by
        /// one, resets and recalculates each of them from startYear. The staff lookup uses the id
        /// of the DTO passed in, while the reassignment uses the id of the edited result.
        /// </summary>
        public async Task<LeaveEntitlementDefinitionDto> EditLeaveEntitlementDefinitionAndResetBasicLeaveEntitlementOfAssignedStaffAsync(
            LeaveEntitlementDefinitionDto leaveEntitlementDefinitionToEdit, Eq3Year startYear, CancellationToken cancellationToken = default) =>
            await this.GenerateTransactionHandlerWrapper(IsolationLevel.ReadCommitted).ExecuteWithTransactionAsync(async () =>
                {
                    var editedLeaveEntitlementDefinition = await this.EditLeaveEntitlementDefinitionAsync(leaveEntitlementDefinitionToEdit, cancellationToken);

                    var staffIds =
                        await this.leaveEntitlementDefinitionDataAccessor.GetStaffWithAssignedLeaveEntitlementDefinitionAsync(leaveEntitlementDefinitionToEdit.Id,
                            cancellationToken);
                    // The staff are processed one after another, each through its own awaited
                    // transaction wrapper. An exception for one staff member ends the loop, and
                    // later staff are not reached.
                    foreach (var staffId in staffIds)
                    {
                        await this.UpdateLeaveEntitlementDefinitionOfStaffAndResetBasicLeaveEntitlementForStaffAsync(staffId,
                            editedLeaveEntitlementDefinition.Id,
                            startYear,
                            cancellationToken);
                    }

                    return editedLeaveEntitlementDefinition;
                }
            );

        /// <summary>
        /// Deletion is passed straight to the accessor inside a transaction; no validation or
        /// assignment check is done at this level.
        /// </summary>
        public async Task<LeaveEntitlementDefinitionDto> DeleteLeaveEntitlementDefinitionAsync(long leaveEntitlementDefinitionId, CancellationToken cancellationToken = default) =>
            await this.GenerateTransactionHandlerWrapper(IsolationLevel.ReadCommitted).ExecuteWithTransactionAsync(
                async () => await this.leaveEntitlementDefinitionDataAccessor.DeleteLeaveEntitlementDefinitionAsync(leaveEntitlementDefinitionId, cancellationToken));

        /// <summary>
        /// Order matters: the reset runs first, then the definition is set on the staff member, and
        /// then only the entitlement is recalculated (true, false). When the stored basic
        /// entitlement is null and a definition is present,
        /// CalculateStaffLeaveEntitlementForSingleStaff derives it from the new definition. The
        /// latest year passed is startYear + 1, and the core overload adds one more. For startYear
        /// 2024 the recalculated frame is therefore 2024–2026, unless the supported maximum year
        /// clamps it.
        /// </summary>
        public async Task<LeaveEntitlementDefinitionDto> UpdateLeaveEntitlementDefinitionOfStaffAndResetBasicLeaveEntitlementForStaffAsync(long staffId,
            long? leaveEntitlementDefinitionId, Eq3Year startYear, CancellationToken cancellationToken = default) =>
            await this.GenerateTransactionHandlerWrapper(IsolationLevel.ReadCommitted).ExecuteWithTransactionAsync(async () =>
                {
                    await this.ResetBasicLeaveEntitlementForStaffAsync(staffId, startYear, cancellationToken);

                    var setLeaveEntitlementDefinition = await this.staffCore.SetLeaveEntitlementDefinitionOfStaffAsync(staffId, leaveEntitlementDefinitionId, cancellationToken);

                    await this.RecalculateStaffLeaveInformationAsync(staffId.ToEnumerable(), startYear, startYear.GetNextYear(), true, false, cancellationToken);

                    return setLeaveEntitlementDefinition;
                }
            );

        /// <summary>
        /// The rules, in order: the DTO must not be null, SpecialEntitlementForDisability must not
        /// be negative, AmountOfFullMonthsForReceivingFullBasicLeaveEntitlement must lie in 0..12
        /// inclusive, the matrix must not be null, and both the age and seniority axes of the
        /// matrix must contain a 0 entry. For example, 12 months passes and 13 months throws. A
        /// null matrix throws ArgumentNullException instead of the domain exception.
        /// </summary>
        private void CheckForValidLeaveEntitlementDefinition(LeaveEntitlementDefinitionDto leaveEntitlementDefinitionToEdit)
        {
            CheckUtils.EnsureNotNull(leaveEntitlementDefinitionToEdit);
            if (leaveEntitlementDefinitionToEdit.SpecialEntitlementForDisability < 0)
            {
                throw new LeaveEntitlementDefinitionIsInvalidException();
            }

            if (leaveEntitlementDefinitionToEdit.AmountOfFullMonthsForReceivingFullBasicLeaveEntitlement is < 0 or > 12)
            {
                throw new LeaveEntitlementDefinitionIsInvalidException();
            }

            if (leaveEntitlementDefinitionToEdit.Matrix == null)
            {
                throw new ArgumentNullException(nameof(leaveEntitlementDefinitionToEdit.Matrix));
            }

            if (!leaveEntitlementDefinitionToEdit.Matrix.AgeOfStaff.Contains(0) || !leaveEntitlementDefinitionToEdit.Matrix.SenioritiesOfStaff.Contains(0))
            {
                throw new LeaveEntitlementDefinitionIsInvalidException();
            }
        }

        /// <summary>
        /// Single-row read; the accessor's behaviour when no row exists for that year is not
        /// handled here.
        /// </summary>
        public Task<StaffLeaveInformationDto> GetStaffLeaveInformationAsync(long staffId, Eq3Year year, CancellationToken cancellationToken = default) =>
            this.staffLeaveInformationDataAccessor.GetStaffLeaveInformationAsync(staffId, year, cancellationToken);

        /// <summary>
        /// Wraps the single id so that the batch overload does the work.
        /// </summary>
        public Task<IEnumerable<StaffLeaveInformationDto>> GetStaffLeaveInformationAsync(long staffId, IYearFrame years, CancellationToken cancellationToken = default) =>
            this.GetStaffLeaveInformationAsync(staffId.ToEnumerable(), years, cancellationToken);

        public Task<IEnumerable<StaffLeaveInformationDto>> GetStaffLeaveInformationAsync(IEnumerable<long> staffIds, IYearFrame years, CancellationToken cancellationToken = default) =>
            this.staffLeaveInformationDataAccessor.GetStaffLeaveInformationAsync(staffIds, years, cancellationToken);

        /// <summary>
        /// Wraps the single year into a one-year YearFrame for the range-based accessor call.
        /// </summary>
        public Task<IEnumerable<StaffLeaveInformationDto>> GetStaffLeaveInformationAsync(IEnumerable<long> staffIds, Eq3Year year, CancellationToken cancellationToken = default) =>
            this.staffLeaveInformationDataAccessor.GetStaffLeaveInformationAsync(staffIds, new YearFrame(year), cancellationToken);

        /// <summary>
        /// Group membership is taken as of the current local date (DateTime.Now), not as of the
        /// requested year. The rows are then filtered in memory against that membership.
        /// </summary>
        public async Task<IEnumerable<StaffLeaveInformationDto>> GetStaffLeaveInformationForStaffOfStaffGroupAsync(long staffGroupId, Eq3Year year, CancellationToken cancellationToken = default)
        {
            var staffOfStaffGroup = await this.staffGroupCoreBase.GetAssignedStaffOfStaffGroupAsync(staffGroupId, ItensoDateUtils.ToItensoDate(DateTime.Now), true, cancellationToken);
            // staffIds is a deferred Select over the group's staff, so each Contains call below
            // enumerates it again.
            var staffIds = staffOfStaffGroup.Select(s => s.Id);

            // Loads every staff member's row for the year; the restriction to the group happens in
            // the loop below, not in the accessor.
            var allLeaveInformation = await this.staffLeaveInformationDataAccessor.GetStaffLeaveInformationAsync(year, cancellationToken);
            var leaveInformationResult = new List<StaffLeaveInformationDto>();
            foreach (var singleLeaveInformation in allLeaveInformation)
            {
                if (staffIds.Contains(singleLeaveInformation.StaffId))
                {
                    leaveInformationResult.Add(singleLeaveInformation);
                }
            }

            return leaveInformationResult;
        }

        public Task<IEnumerable<StaffLeaveInformationDto>> GetStaffLeaveInformationAsync(Eq3Year year, CancellationToken cancellationToken = default) =>
            this.GetStaffLeaveInformationAsync(new YearFrame(year), cancellationToken);

        public Task<IEnumerable<StaffLeaveInformationDto>> GetStaffLeaveInformationAsync(IYearFrame years, CancellationToken cancellationToken = default) =>
            this.staffLeaveInformationDataAccessor.GetStaffLeaveInformationAsync(years, cancellationToken);

        /// <summary>
        /// Validates before any transaction is opened. The basic entitlement is checked only when
        /// it has a value, because a null basic entitlement is left to the calculation. Additional,
        /// expired, paid-off and taken-over days are always checked.
        /// </summary>
        public async Task<StaffLeaveInformationDto> UpdateStaffLeaveInformationAsync(StaffLeaveInformationDto staffLeaveInformationToUpdate, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(staffLeaveInformationToUpdate);
            if (staffLeaveInformationToUpdate.StaffLeaveUsage == null)
            {
                throw new ArgumentNullException(nameof(staffLeaveInformationToUpdate.StaffLeaveUsage));
            }

            if (staffLeaveInformationToUpdate.StaffLeaveEntitlement == null)
            {
                throw new ArgumentNullException(nameof(staffLeaveInformationToUpdate.StaffLeaveEntitlement));
            }

            if (staffLeaveInformationToUpdate.StaffLeaveEntitlement.BasicLeaveEntitlement.HasValue)
            {
                LeaveUtils.CheckAreLeaveDaysDeclarationValid(staffLeaveInformationToUpdate.StaffLeaveEntitlement.BasicLeaveEntitlement.Value);
            }

            LeaveUtils.CheckAreLeaveDaysDeclarationValid(staffLeaveInformationToUpdate.StaffLeaveEntitlement.AdditionalLeaveEntitlement);
            LeaveUtils.CheckAreLeaveDaysDeclarationValid(staffLeaveInformationToUpdate.StaffLeaveUsage.ExpiredLeave);
            LeaveUtils.CheckAreLeaveDaysDeclarationValid(staffLeaveInformationToUpdate.StaffLeaveUsage.PaidOffLeave);
            LeaveUtils.CheckAreLeaveDaysDeclarationValid(staffLeaveInformationToUpdate.StaffLeaveUsage.TakenOverLeave);

            return await this.GenerateTransactionHandlerWrapper(IsolationLevel.ReadCommitted).ExecuteWithTransactionAsync(async () =>
                {
                    // The stored row is read so that the incoming basic entitlement can be
                    // compared against it.
                    var existingStaffLeaveInformation = await this.GetStaffLeaveInformationAsync(staffLeaveInformationToUpdate.StaffId, staffLeaveInformationToUpdate.Year, cancellationToken);

                    // Works on a new DTO built from the input rather than on the caller's object.
                    var updatedSingleStaffLeaveInformation = new StaffLeaveInformationDto(staffLeaveInformationToUpdate);
                    // The changed flag comes from comparing stored and incoming basic entitlement.
                    // IsBasicLeaveEntitlementSetByUser is copied from the stored row, not taken
                    // from the input, so a caller cannot set it directly. The entitlement step
                    // later sets it to true when the basic value changed and is not being derived
                    // from a definition.
                    updatedSingleStaffLeaveInformation.StaffLeaveEntitlement.HasBasicLeaveEntitlementChanged =
                        existingStaffLeaveInformation.StaffLeaveEntitlement.BasicLeaveEntitlement != updatedSingleStaffLeaveInformation.StaffLeaveEntitlement.BasicLeaveEntitlement;
                    updatedSingleStaffLeaveInformation.StaffLeaveEntitlement.IsBasicLeaveEntitlementSetByUser = existingStaffLeaveInformation.StaffLeaveEntitlement.IsBasicLeaveEntitlementSetByUser;

                    // Runs both entitlement and usage. The result also contains the following-year
                    // rows whose inherited entitlement was updated, so the update below persists
                    // those rows as well.
                    var calculatedStaffLeaveInformation =
                        await this.CalculateStaffLeaveInformationAsync(updatedSingleStaffLeaveInformation, true, true, cancellationToken);
                    await this.staffLeaveInformationDataAccessor.UpdateStaffLeaveInformationAsync(calculatedStaffLeaveInformation, cancellationToken);

                    // Observers receive events for every row in the calculated set, including the
                    // following-year rows.
                    this.InformObserversAboutUpdatedStaffLeaveInformation(calculatedStaffLeaveInformation);

                    // The returned object is the one that was recalculated in place, so it carries
                    // the new totals. The following-year rows that were also written are not part
                    // of the return value.
                    return updatedSingleStaffLeaveInformation;
                }
            );
        }

        /// <summary>
        /// Delegates with the frame's first and last year. The core overload still extends the
        /// upper bound by one year, so the frame 2023–2024 recalculates 2023–2025.
        /// </summary>
        public async Task<IEnumerable<StaffLeaveInformationDto>> RecalculateStaffLeaveInformationAsync(IEnumerable<long> staffIds, IYearFrame years, bool isCalculatingStaffLeaveEntitlement = true,
            bool isCalculatingStaffLeaveUsage = true, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(staffIds, years);

            return await this.RecalculateStaffLeaveInformationAsync(staffIds, years.FirstYear, years.LastYear, isCalculatingStaffLeaveEntitlement, isCalculatingStaffLeaveUsage, cancellationToken);
        }

        /// <summary>
        /// Only the upper bound is fixed here; the lower bound falls back to the earliest
        /// calculated year stored for these staff.
        /// </summary>
        public async Task<IEnumerable<StaffLeaveInformationDto>> RecalculateStaffLeaveInformationUntilYearAsync(IEnumerable<long> staffIds, Eq3Year latestYear, bool isCalculatingStaffLeaveEntitlement = true, bool isCalculatingStaffLeaveUsage = true,
            CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(staffIds);

            return await this.RecalculateStaffLeaveInformationAsync(staffIds, latestYear: latestYear, isCalculatingStaffLeaveEntitlement: isCalculatingStaffLeaveEntitlement, isCalculatingStaffLeaveUsage: isCalculatingStaffLeaveUsage, cancellationToken: cancellationToken);
        }

        /// <summary>
        /// Only the lower bound is fixed here; the null check for staffIds happens in the core
        /// overload.
        /// </summary>
        public async Task<IEnumerable<StaffLeaveInformationDto>> RecalculateStaffLeaveInformationFromYearOnAsync(IEnumerable<long> staffIds, Eq3Year earliestYear, bool isCalculatingStaffLeaveEntitlement = true,
            bool isCalculatingStaffLeaveUsage = true, CancellationToken cancellationToken = default) =>
            await this.RecalculateStaffLeaveInformationAsync(staffIds, earliestYear: earliestYear, isCalculatingStaffLeaveEntitlement: isCalculatingStaffLeaveEntitlement, isCalculatingStaffLeaveUsage: isCalculatingStaffLeaveUsage, cancellationToken: cancellationToken);

        public async Task<IEnumerable<StaffLeaveInformationDto>> RecalculateStaffLeaveInformationAsync(IEnumerable<long> staffIds, Eq3Year? earliestYear = null, Eq3Year? latestYear = null,
            bool isCalculatingStaffLeaveEntitlement = true,
            bool isCalculatingStaffLeaveUsage = true, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(staffIds);
            if (staffIds == null)
            {
                throw new ArgumentNullException(nameof(staffIds));
            }

            // For each staff member the accessor reports the earliest and latest years that have
            // calculated leave. When none of the staff has any, nothing is recalculated and
            // nothing is announced.
            var staffLeaveInformation = await this.staffLeaveInformationDataAccessor.GetEarliestAndLatestCalculatedLeaveOfStaffAsync(staffIds, cancellationToken);
            if (staffLeaveInformation.Empty())
            {
                return Enumerable.Empty<StaffLeaveInformationDto>();
            }

            Eq3Year earliestYearToRecalculate;
            if (earliestYear != null)
            {
                earliestYearToRecalculate = (Eq3Year)earliestYear;
            }
            else
            {
                // Without an explicit bound, the range covers all given staff: the minimum of
                // their earliest years and, below, the maximum of their latest years.
                earliestYearToRecalculate = staffLeaveInformation.Min(x => x.EarliestYear);
            }

            Eq3Year latestYearToRecalculate;
            if (latestYear != null)
            {
                latestYearToRecalculate = (Eq3Year)latestYear;
            }
            else
            {
                latestYearToRecalculate = staffLeaveInformation.Max(x => x.LatestYear);
            }

            // The range is clamped to start no earlier than 1990 and to end no later than
            // SupportedLimits.MaximalEvaluationYear, and then extended by one year. With a stored
            // latest year of 2025 and a limit of 2030 the end becomes 2026; with 2035 it becomes
            // 2031.
            earliestYearToRecalculate = Eq3YearUtils.Max(earliestYearToRecalculate, Eq3YearUtils.ToYear(1990));
            latestYearToRecalculate = Eq3YearUtils.Min(latestYearToRecalculate, Eq3YearUtils.ToYear(SupportedLimits.MaximalEvaluationYear));
            latestYearToRecalculate = latestYearToRecalculate.GetNextYear();

            // The range can end up empty, for example when an explicit earliest year lies beyond
            // the clamped latest year plus one. In that case an empty result is returned without
            // any reads or writes.
            if (earliestYearToRecalculate.Value > latestYearToRecalculate.Value)
            {
                return Enumerable.Empty<StaffLeaveInformationDto>();
            }

            var yearFrameToRecalculate = new YearFrame(earliestYearToRecalculate, latestYearToRecalculate);
            // Only rows that already exist within the frame are loaded; years without a row are
            // not created here.
            var staffLeaveInformationToRecalculate = await this.GetStaffLeaveInformationAsync(staffIds, yearFrameToRecalculate, cancellationToken);

            var recalculatedStaffLeaveInformation = await this.CalculateStaffLeaveInformationAsync(staffLeaveInformationToRecalculate, isCalculatingStaffLeaveEntitlement, isCalculatingStaffLeaveUsage, cancellationToken);
            // The persisted result returned by the accessor replaces the calculated list, and that
            // persisted list is what gets announced and returned.
            recalculatedStaffLeaveInformation = await this.staffLeaveInformationDataAccessor.UpdateStaffLeaveInformationAsync(recalculatedStaffLeaveInformation, cancellationToken);

            this.InformObserversAboutUpdatedStaffLeaveInformation(recalculatedStaffLeaveInformation);

            return recalculatedStaffLeaveInformation;
        }

        /// <summary>
        /// Wraps a single row so that the batch calculation handles it together with the next-year
        /// propagation.
        /// </summary>
        private async Task<IEnumerable<StaffLeaveInformationDto>> CalculateStaffLeaveInformationAsync(StaffLeaveInformationDto staffLeaveInformation,
            bool isCalculatingStaffLeaveEntitlement = true, bool isCalculatingStaffLeaveUsage = true, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(staffLeaveInformation);
            return await this.CalculateStaffLeaveInformationAsync(staffLeaveInformation.ToEnumerable(), isCalculatingStaffLeaveEntitlement,
                isCalculatingStaffLeaveUsage, cancellationToken);
        }

        /// <summary>
        /// Entitlement must run before usage, because the residual computed in the usage step reads
        /// the TotalLeaveEntitlement set by the entitlement step. Both steps mutate the given DTOs
        /// in place.
        /// </summary>
        private async Task<IEnumerable<StaffLeaveInformationDto>> CalculateStaffLeaveInformationAsync(IEnumerable<StaffLeaveInformationDto> staffLeaveInformationToCalculate,
            bool isCalculatingStaffLeaveEntitlement = true,
            bool isCalculatingStaffLeaveUsage = true, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(staffLeaveInformationToCalculate);

            if (staffLeaveInformationToCalculate.Empty())
            {
                return Enumerable.Empty<StaffLeaveInformationDto>();
            }

            if (isCalculatingStaffLeaveEntitlement)
            {
                await this.CalculateStaffLeaveEntitlementAsync(staffLeaveInformationToCalculate, cancellationToken);
            }

            IEnumerable<StaffLeaveInformationDto> updatedInheritedStaffLeaveInformation = null;
            if (isCalculatingStaffLeaveUsage)
            {
                updatedInheritedStaffLeaveInformation = await this.CalculateStaffLeaveUsageAsync(staffLeaveInformationToCalculate, cancellationToken);
            }

            // Concat adds the following-year rows touched by inheritance. Some of those rows are
            // the same objects as input rows, and Distinct removes such repeats using the DTO's
            // default equality.
            return staffLeaveInformationToCalculate.Concat(updatedInheritedStaffLeaveInformation ?? Enumerable.Empty<StaffLeaveInformationDto>()).Distinct().ToList();
        }

        /// <summary>
        /// Returns only the entitlement part of the stored row for that year.
        /// </summary>
        public async Task<StaffLeaveEntitlementDto> GetStaffLeaveEntitlementAsync(long staffId, Eq3Year year, CancellationToken cancellationToken = default) =>
            (await this.staffLeaveInformationDataAccessor.GetStaffLeaveInformationAsync(staffId, year, cancellationToken)).StaffLeaveEntitlement;

        /// <summary>
        /// The reset itself is done by the accessor; nothing is recalculated here.
        /// </summary>
        public async Task ResetBasicLeaveEntitlementForStaffAsync(long staffId, Eq3Year startYear, CancellationToken cancellationToken = default) =>
            await this.staffLeaveInformationDataAccessor.ResetBasicLeaveEntitlementForStaffAsync(staffId, startYear, cancellationToken);

        /// <summary>
        /// Batch form of the reset, again without any recalculation.
        /// </summary>
        public async Task ResetBasicLeaveEntitlementForStaffAsync(IEnumerable<long> staffIds, Eq3Year startYear, CancellationToken cancellationToken = default) =>
            await this.staffLeaveInformationDataAccessor.ResetBasicLeaveEntitlementForStaffAsync(staffIds, startYear, cancellationToken);

        /// <summary>
        /// Fetches the staff data and then the entitlement definition for each involved staff
        /// member once, sequentially, before walking the rows grouped by staff.
        /// </summary>
        private async Task CalculateStaffLeaveEntitlementAsync(IEnumerable<StaffLeaveInformationDto> staffLeaveInformationToCalculate, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(staffLeaveInformationToCalculate);

            if (staffLeaveInformationToCalculate.Empty())
            {
                return;
            }

            var staffIdsOfInvolvedStaff = staffLeaveInformationToCalculate.Select(x => x.StaffId).Distinct();

            //collect required data
            var involvedStaff = await this.staffCore.GetStaffForLeaveCalculationAsync(staffIdsOfInvolvedStaff, cancellationToken);
            // Keyed by staff id; the stored value may be null when a staff member has no
            // definition, which CalculateStaffLeaveEntitlementForSingleStaff treats as nothing to
            // derive.
            var leaveEntitlementDefinitionsOfStaff = new Dictionary<long, LeaveEntitlementDefinitionDto>();
            foreach (var staff in involvedStaff)
            {
                leaveEntitlementDefinitionsOfStaff[staff.Id] = await this.staffCore.GetLeaveEntitlementDefinitionOfStaffAsync(staff.Id, cancellationToken);
            }

            var leaveInformationGroupedByStaff = staffLeaveInformationToCalculate.GroupBy(x => x.StaffId);
            foreach (var groupedStaffLeaveEntitlement in leaveInformationGroupedByStaff)
            {
                // Single throws when the staff lookup did not return the staff member, or returned
                // them twice.
                var staff = involvedStaff.Single(x => x.Id == groupedStaffLeaveEntitlement.Key);

                var leaveEntitlementDefinition = leaveEntitlementDefinitionsOfStaff[staff.Id];

                // Rows are visited in the order they arrived, not sorted by year.
                foreach (var singleStaffLeaveInformation in groupedStaffLeaveEntitlement)
                {
                    var yearOfStaffLeaveEntitlement = singleStaffLeaveInformation.Year;
                    var previousYear = yearOfStaffLeaveEntitlement.GetPreviousYear();

                    // A previous-year row in the same batch is preferred over the stored one, so
                    // values already changed in memory are used. SingleOrDefault throws if the
                    // batch holds two rows for the same staff and year.
                    var existingLeaveInformationOfPreviousYear = groupedStaffLeaveEntitlement.SingleOrDefault(x => x.Year == previousYear);
                    if (existingLeaveInformationOfPreviousYear == null)
                    {
                        existingLeaveInformationOfPreviousYear = await this.staffLeaveInformationDataAccessor.GetStaffLeaveInformationAsync(
                            singleStaffLeaveInformation.StaffId, previousYear, cancellationToken);
                    }

                    // The previous year's taken-over leave becomes this year's inherited
                    // entitlement. For example, 3 days taken over in 2023 become 3 inherited days
                    // in 2024.
                    var takenOverLeaveFromPreviousYear = existingLeaveInformationOfPreviousYear.StaffLeaveUsage.TakenOverLeave;
                    this.CalculateStaffLeaveEntitlementForSingleStaff(staff, singleStaffLeaveInformation.StaffLeaveEntitlement,
                        leaveEntitlementDefinition, singleStaffLeaveInformation, takenOverLeaveFromPreviousYear);
                }
            }
        }

        /// <summary>
        /// Two cases are handled. The basic entitlement is null and a definition exists, so it is
        /// derived and marked as not user-set. Otherwise the basic value was flagged as changed, so
        /// it is marked as user-set. Inherited, total and residual values are recomputed in every
        /// case. Once a value has been written in the first case, later recalculations skip that
        /// branch, so the definition is only applied again after the basic entitlement is cleared.
        /// </summary>
        private void CalculateStaffLeaveEntitlementForSingleStaff(StaffForLeaveCalculationDto staff, StaffLeaveEntitlementDto staffLeaveEntitlement,
            LeaveEntitlementDefinitionDto leaveEntitlementDefinition, StaffLeaveInformationDto singleStaffLeaveInformation, double inheritedLeaveEntitlement)
        {
            var hasLeaveEntitlementDefinition = leaveEntitlementDefinition != null;
            if (staffLeaveEntitlement.BasicLeaveEntitlement == null && hasLeaveEntitlementDefinition)
            {
                //if staff has not set a basic leave entitlement and staff has an entitlement definition, the basic leave entitlement should be calculated

                // What should the algorithm do when a leave entitlement has been calculated once and the new calculation cannot be executed (because of missing data, e.g.)?
                // If you change data that affects the partial leave entitlement or change the entitlement definition during a year,
                // the algorithm just recalculates partial leave entitlement based on the last calculated leave entitlement.
                // If the added data was invalid, then the algorithm calculated a value that scarcely is close to what is expected. Nevertheless, the algorithm thereby
                // recalculates the partial leave entitlement without creating an error. In this case the entitlement might not be valid - but the partial leave
                // entitlement is also not an user input.
                // The other solution would be to only allow recalculation of partial leave entitlement, if one can be sure, that all calculation the data do not
                // contain any errors and that calculation is even possible.

                try
                {
                    var basicLeaveEntitlementOfStaff =
                        this.leaveCalculationCore.CalculateBasicLeaveEntitlementOfStaffFromLeaveEntitlementDefinition(staff, leaveEntitlementDefinition, singleStaffLeaveInformation.Year);
                    // Starting from null, any non-null calculated value counts as a change.
                    if (staffLeaveEntitlement.BasicLeaveEntitlement != basicLeaveEntitlementOfStaff)
                    {
                        staffLeaveEntitlement.HasBasicLeaveEntitlementChanged = true;
                    }

                    staffLeaveEntitlement.BasicLeaveEntitlement = basicLeaveEntitlementOfStaff;
                }
                catch (StaffHasMissingMasterDataException ex)
                {
                    // Only missing master data is caught. The basic entitlement then keeps its
                    // previous value, null in this branch, and the partial-entitlement step below
                    // receives that null. Any other exception propagates.
                    logger.Info($"basic leave entitlement could not be calculated for staff with id {staff.Id} for the year {singleStaffLeaveInformation.Year}", ex);
                }

                // The partial-entitlement step scales the basic value using the year and the
                // commencement and leaving dates. Those dates are null when the staff member has
                // no master data.
                staffLeaveEntitlement.IsBasicLeaveEntitlementSetByUser = false;
                staffLeaveEntitlement.BasicLeaveEntitlement =
                    this.leaveCalculationCore.CalculateBasicLeaveEntitlementByConsideringPartialEntitlement(staffLeaveEntitlement.BasicLeaveEntitlement, staffLeaveEntitlement.Year.Value, staff.MasterData?.CommencementOfWorkDate, staff.MasterData?.LeavingDate,
                        leaveEntitlementDefinition?.AmountOfFullMonthsForReceivingFullBasicLeaveEntitlement
                        ?? 0);
            }
            else if (staffLeaveEntitlement.HasBasicLeaveEntitlementChanged)
            {
                //if staff has an custom leave entitlement, that has been changed by user, IsBasicLeaveEntitlementSetByUser should be true
                // this means, that the basic leave entitlement should not be changed if staff has an new leave entitlement definition
                // To add further: I cannot think of any situation in that a user sets the basic leave entitlement manually AND staff has an leave entitlement definition, thus IsBasicLeaveEntitlementSetByUser should be deducible
                // by the presence of a leave entitlement definition.
                staffLeaveEntitlement.IsBasicLeaveEntitlementSetByUser = true;
            }

            // Total entitlement is built from basic, additional and inherited. The residual uses
            // the usage values currently on the row; the usage step recomputes both taken and
            // planned leave later when it is enabled.
            staffLeaveEntitlement.InheritedLeaveEntitlement = inheritedLeaveEntitlement;
            staffLeaveEntitlement.TotalLeaveEntitlement = this.leaveCalculationCore.CalculateTotalLeaveEntitlement(staffLeaveEntitlement.BasicLeaveEntitlement,
                staffLeaveEntitlement.AdditionalLeaveEntitlement, inheritedLeaveEntitlement);
            singleStaffLeaveInformation.StaffLeaveUsage.ResidualLeave = this.leaveCalculationCore.CalculateResidualLeave(singleStaffLeaveInformation.StaffLeaveEntitlement.TotalLeaveEntitlement,
                singleStaffLeaveInformation.StaffLeaveUsage.TakenLeave, singleStaffLeaveInformation.StaffLeaveUsage.PlannedLeave, singleStaffLeaveInformation.StaffLeaveUsage.PaidOffLeave,
                singleStaffLeaveInformation.StaffLeaveUsage.ExpiredLeave, singleStaffLeaveInformation.StaffLeaveUsage.TakenOverLeave);
        }

        /// <summary>
        /// Returns only the usage part of the stored row for that year.
        /// </summary>
        public async Task<StaffLeaveUsageDto> GetStaffLeaveUsageAsync(long staffId, Eq3Year year, CancellationToken cancellationToken = default) =>
            (await this.staffLeaveInformationDataAccessor.GetStaffLeaveInformationAsync(staffId, year, cancellationToken)).StaffLeaveUsage;

        /// <summary>
        /// One working-day evaluation request covers all staff and all years of the batch. Taken
        /// and planned leave are then summed per row, the residual is recomputed, and the inherited
        /// entitlement is pushed into each following year.
        /// </summary>
        private async Task<IEnumerable<StaffLeaveInformationDto>> CalculateStaffLeaveUsageAsync(IEnumerable<StaffLeaveInformationDto> staffLeaveInformation, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(staffLeaveInformation);

            if (staffLeaveInformation.Empty())
            {
                return Enumerable.Empty<StaffLeaveInformationDto>();
            }

            // The current local date decides which days count as already taken and which as still
            // planned.
            var currentDate = ItensoDateUtils.ToItensoDate(DateTime.Now);
            var staffIdsOfStaffLeaveInformation = staffLeaveInformation.Select(x => x.StaffId).Distinct().ToList();

            // Rows for 2024 and 2026 give a single evaluation frame from 2024-01-01 to 2026-12-31,
            // which also covers 2025 even though no 2025 row exists.
            var earliestLeaveCalculationYear = staffLeaveInformation.Min(x => x.Year);
            var latestLeaveCalculationYear = staffLeaveInformation.Max(x => x.Year);

            latestLeaveCalculationYear = Eq3YearUtils.Min(latestLeaveCalculationYear, Eq3YearUtils.ToYear(SupportedLimits.MaximalEvaluationYear));

            IEnumerable<EvaluatedWorkingDayDto> evaluatedWorkingDays;
            // When even the earliest year lies beyond the supported evaluation limit, no days are
            // evaluated, and every row's sums are computed from an empty list.
            if (earliestLeaveCalculationYear <= Eq3YearUtils.ToYear(SupportedLimits.MaximalEvaluationYear))
            {
                var dateFrameForEvaluation =
                    new DateFrame(new Date(earliestLeaveCalculationYear.Value, 1, 1), new Date(latestLeaveCalculationYear.Value, 12, 31));
                evaluatedWorkingDays = await this.workingDayCalculationCompositionCore.GetEvaluatedWorkingDaysAsync(
                    staffIdsOfStaffLeaveInformation, dateFrameForEvaluation, null, false, cancellationToken);
            }
            else
            {
                evaluatedWorkingDays = Enumerable.Empty<EvaluatedWorkingDayDto>();
            }

            foreach (var singleLeaveInformation in staffLeaveInformation)
            {
                var staffIdOfLeave = singleLeaveInformation.StaffId;
                var yearOfLeave = singleLeaveInformation.Year;
                // Keeps only valid evaluations for this staff member that fall within the row's
                // year, and reduces each of them to its absence evaluation.
                var evaluationOfAllWorkingDaysOfStaffOfLeaveInformation =
                    evaluatedWorkingDays.Where(x => x.StaffId == staffIdOfLeave && yearOfLeave.IsDateInYear(x.Date))
                        .Where(x => x.IsValid).Select(x => x.Evaluation).Select(x => x.AbsenceEvaluation).ToList();

                // The calculation core decides which part of the year counts as taken leave
                // relative to today. A null frame means no part does, so the value is set to 0
                // instead of being summed.
                var relevantDateFrameForTakenLeave = this.leaveCalculationCore.GetRelevantDaysForTakenLeaveCalculation(currentDate, yearOfLeave);
                if (relevantDateFrameForTakenLeave != null)
                {
                    singleLeaveInformation.StaffLeaveUsage.TakenLeave =
                        this.leaveCalculationCore.CalculateSummedLeaveDaysFromEvaluationOfAbsencesOfSingleWorkingDays(
                            evaluationOfAllWorkingDaysOfStaffOfLeaveInformation, relevantDateFrameForTakenLeave);
                }
                else
                {
                    singleLeaveInformation.StaffLeaveUsage.TakenLeave = 0;
                }

                // Same rule for planned leave, with its own date frame from the calculation core.
                var relevantDateFrameForPlannedLeave = this.leaveCalculationCore.GetRelevantDaysForPlannedLeaveCalculation(currentDate, yearOfLeave);
                if (relevantDateFrameForPlannedLeave != null)
                {
                    singleLeaveInformation.StaffLeaveUsage.PlannedLeave =
                        this.leaveCalculationCore.CalculateSummedLeaveDaysFromEvaluationOfAbsencesOfSingleWorkingDays(evaluationOfAllWorkingDaysOfStaffOfLeaveInformation,
                            relevantDateFrameForPlannedLeave);
                }
                else
                {
                    singleLeaveInformation.StaffLeaveUsage.PlannedLeave = 0;
                }

                // The residual is recomputed after both sums so that it reflects the new taken and
                // planned values.
                singleLeaveInformation.StaffLeaveUsage.ResidualLeave = this.leaveCalculationCore.CalculateResidualLeave(singleLeaveInformation.StaffLeaveEntitlement.TotalLeaveEntitlement,
                    singleLeaveInformation.StaffLeaveUsage.TakenLeave, singleLeaveInformation.StaffLeaveUsage.PlannedLeave, singleLeaveInformation.StaffLeaveUsage.PaidOffLeave,
                    singleLeaveInformation.StaffLeaveUsage.ExpiredLeave, singleLeaveInformation.StaffLeaveUsage.TakenOverLeave);
            }

            // Runs after every row's usage is final, so that next-year rows taken from the batch
            // already carry their own new sums.
            var updatedInheritedStaffLeaveInformation = await this.UpdateInheritedLeaveAsync(staffLeaveInformation, cancellationToken);
            return staffLeaveInformation.Concat(updatedInheritedStaffLeaveInformation).Distinct().ToList();
        }

        /// <summary>
        /// For each staff member, the rows are sorted by year. For each row, the following year's
        /// inherited entitlement is set to this row's taken-over leave, and that year's total and
        /// residual are recomputed. The following-year row is taken from the batch when it is
        /// directly adjacent; otherwise it is loaded from the accessor.
        /// </summary>
        private async Task<IEnumerable<StaffLeaveInformationDto>> UpdateInheritedLeaveAsync(IEnumerable<StaffLeaveInformationDto> staffLeaveInformation,
            CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(staffLeaveInformation);

            IList<StaffLeaveInformationDto> updatedStaffLeaveInformation = new List<StaffLeaveInformationDto>();
            foreach (var groupedStaffLeaveInformation in staffLeaveInformation.GroupBy(x => x.StaffId))
            {
                var staffId = groupedStaffLeaveInformation.Key;
                // Sorting matters: only a directly following year in the sorted batch is reused.
                var orderedStaffLeaveInformation = groupedStaffLeaveInformation.OrderBy(x => x.Year).ToArray();

                for (var iterator = 0; iterator < orderedStaffLeaveInformation.Length; iterator++)
                {
                    var currentStaffLeaveInformation = orderedStaffLeaveInformation[iterator];

                    //try to get element with the next year from collection of changed elements
                    StaffLeaveInformationDto nextLeaveInformation = null;
                    if (iterator + 1 < orderedStaffLeaveInformation.Length)
                    {
                        nextLeaveInformation = orderedStaffLeaveInformation[iterator + 1];
                        // A gap disqualifies the neighbour. With rows 2023 and 2025, the row for
                        // 2024 is loaded for 2023 and the row for 2026 is loaded for 2025.
                        if (currentStaffLeaveInformation.Year.GetNextYear() != nextLeaveInformation.Year)
                        {
                            nextLeaveInformation = null;
                        }
                    }

                    //if no value has been found in collection of changed elements or there is no future year, then request value from server
                    if (nextLeaveInformation == null)
                    {
                        // This also happens for the last row of each staff member, so the result
                        // always reaches one year past the batch.
                        nextLeaveInformation = await this.staffLeaveInformationDataAccessor.GetStaffLeaveInformationAsync(staffId,
                            currentStaffLeaveInformation.Year.GetNextYear(), cancellationToken);
                    }

                    // When the next row comes from the batch, this mutates an input object, so the
                    // caller's rows see the new inherited value directly.
                    nextLeaveInformation.StaffLeaveEntitlement.InheritedLeaveEntitlement = currentStaffLeaveInformation.StaffLeaveUsage.TakenOverLeave;
                    nextLeaveInformation.StaffLeaveEntitlement.TotalLeaveEntitlement = this.leaveCalculationCore.CalculateTotalLeaveEntitlement(
                        nextLeaveInformation.StaffLeaveEntitlement.BasicLeaveEntitlement,
                        nextLeaveInformation.StaffLeaveEntitlement.AdditionalLeaveEntitlement,
                        nextLeaveInformation.StaffLeaveEntitlement.InheritedLeaveEntitlement);
                    nextLeaveInformation.StaffLeaveUsage.ResidualLeave = this.leaveCalculationCore.CalculateResidualLeave(
                        nextLeaveInformation.StaffLeaveEntitlement.TotalLeaveEntitlement,
                        nextLeaveInformation.StaffLeaveUsage.TakenLeave,
                        nextLeaveInformation.StaffLeaveUsage.PlannedLeave,
                        nextLeaveInformation.StaffLeaveUsage.PaidOffLeave,
                        nextLeaveInformation.StaffLeaveUsage.ExpiredLeave,
                        nextLeaveInformation.StaffLeaveUsage.TakenOverLeave);

                    // The list can contain objects that are also in the input, which is why the
                    // callers apply Distinct.
                    updatedStaffLeaveInformation.Add(nextLeaveInformation);
                }
            }

            return updatedStaffLeaveInformation;
        }

        public async Task<TakeOverResidualLeaveInFollowingYearResultDto> TakeOverResidualLeaveOfAllStaffAsync(Eq3Year year, CancellationToken cancellationToken = default)
        {
            // Covers every staff id returned for the true flag and delegates to the batch form.
            var allStaffIds = await this.staffCore.GetIdsOfStaffAsync(true, cancellationToken);
            return await this.TakeOverResidualLeaveOfSeveralStaffAsync(year, allStaffIds, cancellationToken);
        }

        public async Task<TakeOverResidualLeaveInFollowingYearResultDto> TakeOverResidualLeaveOfSingleStaffAsync(Eq3Year year, long staffId, CancellationToken cancellationToken = default) =>
            await this.TakeOverResidualLeaveOfSeveralStaffAsync(year, staffId.ToEnumerable(), cancellationToken);

        public async Task<TakeOverResidualLeaveInFollowingYearResultDto> TakeOverResidualLeaveOfStaffOfStaffGroupAsync(Eq3Year year, long staffGroupId,
            CancellationToken cancellationToken = default)
        {
            // Group membership is again taken as of now, not as of the year being closed.
            var staffIdsOfStaffGroup = await this.staffGroupCoreBase.GetIdsOfAssignedStaffOfStaffGroupAsync(staffGroupId, ItensoDateUtils.Now, true, cancellationToken);
            return await this.TakeOverResidualLeaveOfSeveralStaffAsync(year, staffIdsOfStaffGroup, cancellationToken);
        }

        /// <summary>
        /// For each staff row of the year, the residual leave is carried forward as taken-over
        /// leave unless a non-zero taken-over value already exists. Each changed row is
        /// recalculated and then persisted together with the next-year row it affects.
        /// </summary>
        private async Task<TakeOverResidualLeaveInFollowingYearResultDto> TakeOverResidualLeaveOfSeveralStaffAsync(Eq3Year year, IEnumerable<long> staffIds,
            CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(staffIds);

            var leaveInformationOfSeveralStaff = await this.GetStaffLeaveInformationAsync(staffIds, year, cancellationToken);

            // The whole batch is first recalculated in memory so that each ResidualLeave is
            // current. That result is not persisted directly; its effects stay on the loaded
            // objects.
            await this.CalculateStaffLeaveInformationAsync(leaveInformationOfSeveralStaff, cancellationToken: cancellationToken);

            var takenOverLeaveAlreadySet = false;
            foreach (var leaveInformation in leaveInformationOfSeveralStaff)
            {
                if (!leaveInformation.StaffLeaveUsage.ResidualLeave.HasValue)
                {
                    continue;
                }

                // An existing non-zero value is never overwritten. The result flag reports that at
                // least one such row was skipped.
                if (leaveInformation.StaffLeaveUsage.TakenOverLeave != 0)
                {
                    takenOverLeaveAlreadySet = true;
                    continue;
                }

                // For example, a residual of 5 with taken-over 0 becomes taken-over 5. The
                // recalculation then lowers this year's residual, because taken-over leave is one
                // of its inputs, and sets next year's inherited entitlement to 5.
                leaveInformation.StaffLeaveUsage.TakenOverLeave = leaveInformation.StaffLeaveUsage.ResidualLeave.Value;
                var updatedInheritedStaffLeaveInformation = await this.CalculateStaffLeaveInformationAsync(leaveInformation, cancellationToken: cancellationToken);
                // Each row is written separately as soon as it has been handled, so an exception
                // on a later row leaves the earlier writes in place.
                await this.staffLeaveInformationDataAccessor.UpdateStaffLeaveInformationAsync(updatedInheritedStaffLeaveInformation, cancellationToken);
            }

            return new TakeOverResidualLeaveInFollowingYearResultDto
            {
                TakenOverLeaveAlreadySet = takenOverLeaveAlreadySet
            };
        }

        /// <summary>
        /// A duplicate subscription is not added again, but it still receives its own Unsubscriber
        /// working on the shared list.
        /// </summary>
        public IDisposable Subscribe(IObserver<IEnumerable<StaffLeaveInformationChangedEvent>> observer)
        {
            if (!this.observers.Contains(observer))
            {
                this.observers.Add(observer);
            }

            return new Unsubscriber<IEnumerable<StaffLeaveInformationChangedEvent>>(this.observers, observer);
        }

        /// <summary>
        /// Subscribes each element through Subscribe, so duplicates within the array are ignored as
        /// well.
        /// </summary>
        public void SubscribeMany(IObserver<IEnumerable<StaffLeaveInformationChangedEvent>>[] observers)
        {
            foreach (var observer in observers)
            {
                this.Subscribe(observer);
            }
        }

        /// <summary>
        /// Builds one Edited event per row and hands the same list instance to every observer.
        /// </summary>
        private void InformObserversAboutUpdatedStaffLeaveInformation(IEnumerable<StaffLeaveInformationDto> staffLeaveInformation)
        {
            CheckUtils.EnsureNotNull(staffLeaveInformation);
            var events = new List<StaffLeaveInformationChangedEvent>();

            foreach (var singleStaffLeaveInformation in staffLeaveInformation)
            {
                var leaveChangedEvent = new StaffLeaveInformationChangedEvent(ChangedEventType.Edited, singleStaffLeaveInformation);
                events.Add(leaveChangedEvent);
            }

            foreach (var observer in this.observers)
            {
                // Each observer's OnNext is scheduled as a separate task, so the caller does not
                // wait for observers, and an exception thrown by an observer does not reach the
                // write path.
                DefaultTaskScheduler.StartNew(() => observer.OnNext(events), "observer pattern for staff leave information");
            }
        }
    }
}
