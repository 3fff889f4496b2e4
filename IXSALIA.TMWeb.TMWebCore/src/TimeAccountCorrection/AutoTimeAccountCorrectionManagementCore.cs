/*
 * Brings a staff member's automatic time account corrections in line with their contracts, and
 * saves corrections that were calculated elsewhere. The sync path reads the contract assignments
 * and picks the first relevant date: the first contract assignment, or the day after the time
 * account closing date if that is later. It then takes the evaluation months from that date's
 * month up to the month before the current one, and builds one set of create DTOs per month, keyed
 * on the month's last day. It passes these to the data accessor and recalculates balances only if
 * the accessor reports a change. The persist path groups calculated corrections by staff and drops
 * each staff whose time account is closed on their earliest correction day.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebCoreInterfaces.TimeAccount;
using IXSALIA.TMWeb.TMWebCoreInterfaces.TimeAccountCorrection;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces;
using IXSALIA.TMWeb.TMWebModel.Calculation;
using IXSALIA.TMWeb.TMWebModel.Calculation.Month;
using IXSALIA.TMWeb.TMWebModel.Calculation.WorkingDay;
using IXSALIA.TMWeb.TMWebModel.Contract;
using IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection;
using IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection.Auto;
using IXSALIA.TMWeb.TMWebTransaction;
using IXSALIA.TMWeb.TMWebModel.TimeAccount;
using Itenso.TimePeriod;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebCore.TimeAccountCorrection
{

    /// <summary>
    /// Relies on TransactionCore for GenerateTransactionHandlerWrapper, which the public sync
    /// method uses to wrap all its reads and writes in one transaction.
    /// </summary>
    public class AutoTimeAccountCorrectionManagementCore : TransactionCore, IAutoTimeAccountCorrectionManagementCore
    {

        // #################################################################################################
        // ######################################### Attributes ############################################
        // #################################################################################################

        private readonly ITimeAccountCorrectionDataAccessor timeAccountCorrectionDataAccessor;
        private readonly IContractCore contractCore;
        private readonly IContractAnalysisCore contractAnalysisCore;
        private readonly ITimeAccountManagementCore timeAccountManagementCore;
        /// <summary>
        /// The balance calculation core is held lazily, so its instance is created only when the
        /// TimeAccountBalanceCalculationCore property is first read.
        /// </summary>
        private readonly Lazy<ITimeAccountBalanceCalculationCore> lazyTimeAccountBalanceCalculationCore;

        /// <summary>
        /// Static, so every instance of this class shares one logger.
        /// </summary>
        private static readonly ILogger logger = LoggingFactory.CreateLogger<AutoTimeAccountCorrectionManagementCore>();

        // #################################################################################################
        // ######################################## Constructors ###########################################
        // #################################################################################################

        public AutoTimeAccountCorrectionManagementCore(ITimeAccountCorrectionDataAccessor timeAccountCorrectionDataAccessor, IContractCore contractCore, IContractAnalysisCore contractAnalysisCore, ITimeAccountManagementCore timeAccountManagementCore, Lazy<ITimeAccountBalanceCalculationCore> lazyTimeAccountBalanceCalculationCore)
        {
            this.timeAccountCorrectionDataAccessor = timeAccountCorrectionDataAccessor;
            this.contractCore = contractCore;
            this.contractAnalysisCore = contractAnalysisCore;
            this.timeAccountManagementCore = timeAccountManagementCore;
            this.lazyTimeAccountBalanceCalculationCore = lazyTimeAccountBalanceCalculationCore;
        }

        // #################################################################################################
        // ######################################### Properties ############################################
        // #################################################################################################

        // ########################################### Private #############################################

        private ITimeAccountBalanceCalculationCore TimeAccountBalanceCalculationCore
        {
            // Lazy.Value builds the instance on first access and returns that same instance
            // afterwards. In this class it is read only after the data accessor reports changed
            // corrections.
            get { return this.lazyTimeAccountBalanceCalculationCore.Value; }
        }

        // #################################################################################################
        // ########################################## Methods ##############################################
        // #################################################################################################

        public async Task ManageAutoTimeAccountCorrectionsAsync(long staffId, CancellationToken cancellationToken = default)
        {
            // Runs the whole sync inside one ReadCommitted transaction, so the correction writes
            // and the balance recalculation happen in the same transaction scope.
            await GenerateTransactionHandlerWrapper(IsolationLevel.ReadCommitted).ExecuteWithTransactionAsync(async () =>
            {
                await ManageAutoTimeAccountCorrectionsWithoutTransactionAsync(staffId, cancellationToken);
            }, nameof(ManageAutoTimeAccountCorrectionsAsync));
        }

        /// <summary>
        /// Needs an open transaction from the caller. The early returns leave existing corrections
        /// untouched, because the data accessor is never called on those paths.
        /// </summary>
        private async Task ManageAutoTimeAccountCorrectionsWithoutTransactionAsync(long staffId, CancellationToken cancellationToken = default)
        {
            // get the required data
            ContractAssignmentsOfStaffDto contractAssignments = await this.contractCore.GetContractAssignmentsOfStaffAsync(staffId, cancellationToken);

            // early exit if auto time account correction has no relevant assigned contracts to proceed with
            if (!contractAssignments.IsAnyContractAssigned)
            {
                // A staff member with no contract gets no auto corrections, and nothing is
                // written.
                return;
            }

            // calculate first relevant working day
            WorkingDayDefinitionDto workingDayDefinitionOfCurrentWorkingDay = await this.contractAnalysisCore.GetWorkingDayDefinitionOfTimestampAsync(staffId, DateTime.Now, cancellationToken);
            TimeAccountSettingsDto timeAccountSettingsDto = await this.timeAccountManagementCore.GetTimeAccountSettingsOfStaffAsync(staffId, cancellationToken);
            // The closing date may be null, and then only the first contract assignment decides
            // the start.
            Date? firstRelevantDate = GetFirstRelevantDateForAutoTimeAccountCorrections(contractAssignments, workingDayDefinitionOfCurrentWorkingDay, timeAccountSettingsDto.ClosingDate);
            if (firstRelevantDate is null)
            {
                // Null means the first contract assignment is not before the current working day,
                // so no past day can be corrected.
                return;
            }
            // This month is both the start of the evaluation range and the month from which
            // balances are recalculated later.
            MonthDefinitionDto monthDefinitionOfFirstRelevantDate = await this.contractAnalysisCore.GetMonthDefinitionOfWorkingDayAsync(firstRelevantDate.Value, staffId, cancellationToken);

            // calculate relevant calculation months for which the calculation definitions will be requested 
            MonthDefinitionDto monthDefinitionOfCurrentDate = await this.contractAnalysisCore.GetMonthDefinitionOfWorkingDayAsync(workingDayDefinitionOfCurrentWorkingDay.Date, staffId, cancellationToken);
            // Null when the first relevant date falls in the current, still running month, so
            // there is no finished month to correct.
            CalculationMonthRangeDto? relevantCalculationMonths = GetRelevantCalculationMonths(monthDefinitionOfFirstRelevantDate, monthDefinitionOfCurrentDate);
            if (relevantCalculationMonths is null)
            {
                return;
            }

            // ToList takes a snapshot of the dictionary values. Their order only affects the order
            // of the generated DTO lists.
            IEnumerable<MonthDefinitionDto> relevantMonthDefinitions = (await this.contractAnalysisCore.GetMonthDefinitionsAsDictionaryAsync(relevantCalculationMonths, staffId, cancellationToken)).Select(x => x.Value).ToList();

            GenerateCreateDtosForAutoTimeAccountCorrections(staffId, contractAssignments, relevantMonthDefinitions,
                out IList<CreateAutoVariableTimeAccountCorrectionDto> autoVariableTimeAccountCorrectionsToCreate,
                out IList<CreateAutoFixedTimeAccountCorrectionDto> autoFixedTimeAccountCorrectionsToCreate,
                out IList<CreateAutoIncludedOvertimeTimeAccountCorrectionDto> autoIncludedOvertimeTimeAccountCorrectionsToCreate);

            // Receives the first relevant date together with the complete desired set of all three
            // correction kinds. The returned flag is the only signal that decides whether balances
            // are recalculated.
            bool wereAutoTimeAccountCorrectionsChanged = await this.timeAccountCorrectionDataAccessor.EnsureExistingAutoTimeAccountCorrectionsSinceDateAsync(staffId, firstRelevantDate.Value, autoVariableTimeAccountCorrectionsToCreate, autoFixedTimeAccountCorrectionsToCreate, autoIncludedOvertimeTimeAccountCorrectionsToCreate, cancellationToken);
            if (wereAutoTimeAccountCorrectionsChanged)
            {
                try
                {
                    // Recalculation starts at the month of the first relevant date, because
                    // corrections may have changed in any month from there on.
                    await this.TimeAccountBalanceCalculationCore.CalculateTimeBalanceForSingleStaffAsync(staffId, monthDefinitionOfFirstRelevantDate.ToCalculationMonth(), cancellationToken);
                }
                catch (Exception ex)
                {
                    // The exception is logged and not rethrown, so the transaction call still
                    // completes normally. This includes an OperationCanceledException raised
                    // during recalculation.
                    logger.Error($"could not calculate time balances for staff with id {staffId}" + $"(year: {monthDefinitionOfFirstRelevantDate.Year}, month: {monthDefinitionOfFirstRelevantDate.Month.GetNameOfValue()})", ex);
                }
            }
        }

        public async Task PersistCalculatedAutoTimeAccountCorrectionsAsync(IEnumerable<CalculatedAutoFixedAndVariableTimeAccountCorrectionsDto> calculatedFixedAndVariableAutoTimeAccountCorrections, IEnumerable<CalculatedAutoIncludedOvertimeTimeAccountCorrectionsDto> calculatedAutoIncludedOvertimeTimeAccountCorrections, CancellationToken cancellationToken = default)
        {
            // Both sequences must be non-null. Either one may be empty.
            CheckUtils.EnsureNotNull(calculatedFixedAndVariableAutoTimeAccountCorrections, calculatedAutoIncludedOvertimeTimeAccountCorrections);

            if (calculatedFixedAndVariableAutoTimeAccountCorrections.Empty() && calculatedAutoIncludedOvertimeTimeAccountCorrections.Empty())
            {
                // With nothing to persist, the update call on the data accessor is skipped.
                return;
            }

            // Collects the corrections of every staff member that passes the open time account
            // check. They are all sent in one update at the end.
            IList<ICalculatedAutoTimeAccountCorrectionDto> relevantCalculatedAutoTimeAccountCorrections = new List<ICalculatedAutoTimeAccountCorrectionDto>();

            // Merges variable, fixed and included overtime corrections into one sequence of the
            // shared interface and groups it by StaffId. The explicit Concat type argument widens
            // the first sequence to that interface. An included overtime entry whose
            // CalculatedCorrection is null contributes nothing. Example: a staff member with two
            // variable corrections and one fixed correction forms one group of three.
            IEnumerable<IGrouping<long, ICalculatedAutoTimeAccountCorrectionDto>> calculatedAutoTimeAccountCorrectionsGroupedByStaff =
                calculatedFixedAndVariableAutoTimeAccountCorrections.SelectMany(x => x.CalculatedAutoVariableTimeAccountCorrections)
                .Concat<ICalculatedAutoTimeAccountCorrectionDto>(calculatedFixedAndVariableAutoTimeAccountCorrections.SelectMany(x => x.CalculatedAutoFixedTimeAccountCorrections))
                .Concat(calculatedAutoIncludedOvertimeTimeAccountCorrections.SelectMany(x => x.CalculatedCorrection?.ToEnumerable() ?? Enumerable.Empty<ICalculatedAutoTimeAccountCorrectionDto>()))
                .GroupBy(x => x.StaffId);

            foreach (IGrouping<long, ICalculatedAutoTimeAccountCorrectionDto> calculatedAutoTimeAccountCorrectionOfSingleStaff in calculatedAutoTimeAccountCorrectionsGroupedByStaff)
            {
                long staffId = calculatedAutoTimeAccountCorrectionOfSingleStaff.Key;

                // all corrections within one staff have been calculated based on the earliest working day of all corrections, thus, if any correction cannot be persisted, the whole staff-group cannot be persisted
                Date earliestWorkingDayWithCorrection = calculatedAutoTimeAccountCorrectionOfSingleStaff.Min(x => x.WorkingDay);

                // Only the earliest day is checked. An open account on that day lets the whole
                // group through.
                bool isTimeAccountOpenedInValidityTimePeriodOfWorkingDay = await this.timeAccountManagementCore.IsTimeAccountOpenedInValidityTimePeriodOfWorkingDayAsync(staffId, earliestWorkingDayWithCorrection, cancellationToken);
                if (!isTimeAccountOpenedInValidityTimePeriodOfWorkingDay)
                {
                    // The settings are loaded only to put the closing date into the warning.
                    TimeAccountSettingsDto timeAccountSettingsDto = await this.timeAccountManagementCore.GetTimeAccountSettingsOfStaffAsync(staffId, cancellationToken);
                    logger.Warn($"cannot persist auto variable time account correction of staff {staffId} on working day {earliestWorkingDayWithCorrection} - " + $"the time account of the staff is closed until {timeAccountSettingsDto.ClosingDate}");
                    // Skips this staff member's entire group. Other staff members are still
                    // processed.
                    continue;
                }

                relevantCalculatedAutoTimeAccountCorrections.AddRange(calculatedAutoTimeAccountCorrectionOfSingleStaff);
            }

            // Still runs when every group was skipped, and then passes an empty list.
            await this.timeAccountCorrectionDataAccessor.UpdateAutoTimeAccountCorrectionsAsync(relevantCalculatedAutoTimeAccountCorrections, cancellationToken);
        }

        /// <summary>
        /// Example: if the first contract assignment lies before the closing date, the result is
        /// the day after the closing date. If it lies after, the assignment date itself is the
        /// result.
        /// </summary>
        private static Date? GetFirstRelevantDateForAutoTimeAccountCorrections(ContractAssignmentsOfStaffDto contractAssignments, WorkingDayDefinitionDto workingDayDefinitionOfCurrentWorkingDay, Date? closingDate = null)
        {
            CheckUtils.EnsureNotNull(contractAssignments, workingDayDefinitionOfCurrentWorkingDay);

            // The null-forgiving access depends on IsAnyContractAssigned being true. The ||
            // short-circuit evaluates the date only in that case. A first assignment on the
            // current working day itself also yields null.
            if (!contractAssignments.IsAnyContractAssigned || contractAssignments.DateOfFirstContractAssignment!.Value >= workingDayDefinitionOfCurrentWorkingDay.Date)
            {
                return null;
            }

            Date result = contractAssignments.DateOfFirstContractAssignment!.Value;
            if (closingDate.HasValue)
            {
                // AddDay moves the start past the closing date, so days up to and including the
                // closing date are never part of the range.
                result = result.Max(closingDate.Value.AddDay());
            }
            return result;
        }

        private static CalculationMonthRangeDto? GetRelevantCalculationMonths(MonthDefinitionDto monthDefinitionOfFirstRelevantDate, MonthDefinitionDto monthDefinitionOfCurrentDate)
        {
            CheckUtils.EnsureNotNull(monthDefinitionOfFirstRelevantDate, monthDefinitionOfCurrentDate);

            // Example: if the first relevant date falls in the month just before the current one,
            // that month's last day comes before the current month's first day. The range is then
            // exactly that one month.
            if (monthDefinitionOfFirstRelevantDate.LastDayOfMonth > monthDefinitionOfCurrentDate.FirstDayOfMonth)
            {
                return null;
            }

            // The range ends at the month before the current one, so the running month never gets
            // an automatic correction.
            Month previousMonthOfCurrentDate = monthDefinitionOfCurrentDate.ToMonth().GetPreviousMonth();

            return new CalculationMonthRangeDto(monthDefinitionOfFirstRelevantDate.Year, monthDefinitionOfFirstRelevantDate.Month, previousMonthOfCurrentDate.Year, previousMonthOfCurrentDate.YearMonth, MonthType.EvaluationMonth);
        }

        /// <summary>
        /// Produces at most one entry per kind for each month, all dated on the month's last day.
        /// The credited amounts stay null in every DTO.
        /// </summary>
        private static void GenerateCreateDtosForAutoTimeAccountCorrections(long staffId, ContractAssignmentsOfStaffDto contractAssignments, IEnumerable<MonthDefinitionDto> relevantMonthDefinitions, out IList<CreateAutoVariableTimeAccountCorrectionDto> autoVariableTimeAccountCorrectionsToCreate, out IList<CreateAutoFixedTimeAccountCorrectionDto> autoFixedTimeAccountCorrectionsToCreate, out IList<CreateAutoIncludedOvertimeTimeAccountCorrectionDto> autoIncludedOvertimeTimeAccountCorrectionsToCreate)
        {
            CheckUtils.EnsureNotNull(contractAssignments, relevantMonthDefinitions);

            autoVariableTimeAccountCorrectionsToCreate = new List<CreateAutoVariableTimeAccountCorrectionDto>();
            autoFixedTimeAccountCorrectionsToCreate = new List<CreateAutoFixedTimeAccountCorrectionDto>();
            autoIncludedOvertimeTimeAccountCorrectionsToCreate = new List<CreateAutoIncludedOvertimeTimeAccountCorrectionDto>();

            foreach (MonthDefinitionDto monthDefinitionOfRelevantMonth in relevantMonthDefinitions)
            {
                Date lastDayOfMonth = monthDefinitionOfRelevantMonth.LastDayOfMonth;
                // The contract valid on the month's last day decides for the whole month. Without
                // one, the month gets no corrections of any kind.
                ContractDto? contractOfLastDayOfMonth = contractAssignments.GetContract(lastDayOfMonth);

                AutoTimeAccountCorrectionSettingsOfContractDto? autoTimeAccountCorrectionSettingsOfContractOfMonth = contractOfLastDayOfMonth?.TimeAccountSettings.AutoTimeAccountCorrectionSettings;
                // A disabled correction (a type the contract accepts) creates none.
                if (autoTimeAccountCorrectionSettingsOfContractOfMonth != null && autoTimeAccountCorrectionSettingsOfContractOfMonth.Type != AutoTimeAccountCorrectionType.Disabled)
                {
                    // Disabled is filtered out above, so only the active types reach this switch.
                    switch (autoTimeAccountCorrectionSettingsOfContractOfMonth.Type)
                    {
                        case AutoTimeAccountCorrectionType.Variable:
                            // A variable correction keeps the contract's upper and lower balance
                            // bounds and its definition value.
                            autoVariableTimeAccountCorrectionsToCreate.Add(new CreateAutoVariableTimeAccountCorrectionDto()
                            {
                                StaffId = staffId,
                                WorkingDay = lastDayOfMonth,
                                CreditedHours = null,
                                UpperBalanceBound = autoTimeAccountCorrectionSettingsOfContractOfMonth.UpperBalanceBound,
                                LowerBalanceBound = autoTimeAccountCorrectionSettingsOfContractOfMonth.LowerBalanceBound,
                                Comment = autoTimeAccountCorrectionSettingsOfContractOfMonth.Comment,
                                DefinitionValue = autoTimeAccountCorrectionSettingsOfContractOfMonth.Value
                            });
                            break;
                        case AutoTimeAccountCorrectionType.Fixed:
                            // A fixed correction keeps the bounds and sets IncludingNegativeValues
                            // to false.
                            autoFixedTimeAccountCorrectionsToCreate.Add(new CreateAutoFixedTimeAccountCorrectionDto()
                            {
                                StaffId = staffId,
                                WorkingDay = lastDayOfMonth,
                                CreditedTimes = null,
                                UpperBalanceBound = autoTimeAccountCorrectionSettingsOfContractOfMonth.UpperBalanceBound,
                                LowerBalanceBound = autoTimeAccountCorrectionSettingsOfContractOfMonth.LowerBalanceBound,
                                Comment = autoTimeAccountCorrectionSettingsOfContractOfMonth.Comment,
                                DefinitionValue = autoTimeAccountCorrectionSettingsOfContractOfMonth.Value,
                                IncludingNegativeValues = false
                            });
                            break;
                        case AutoTimeAccountCorrectionType.FixedIncludingNegative:
                            // This variant clears both balance bounds and sets
                            // IncludingNegativeValues to true.
                            autoFixedTimeAccountCorrectionsToCreate.Add(new CreateAutoFixedTimeAccountCorrectionDto()
                            {
                                StaffId = staffId,
                                WorkingDay = lastDayOfMonth,
                                CreditedTimes = null,
                                UpperBalanceBound = null,
                                LowerBalanceBound = null,
                                Comment = autoTimeAccountCorrectionSettingsOfContractOfMonth.Comment,
                                DefinitionValue = autoTimeAccountCorrectionSettingsOfContractOfMonth.Value,
                                IncludingNegativeValues = true
                            });
                            break;
                        default:
                            // Any other type value aborts the whole generation. In the sync path
                            // it also escapes the transaction call, because only the recalculation
                            // step catches exceptions.
                            throw new NotSupportedException();
                    }
                }

                // Included overtime is handled separately from the auto correction type. A
                // contract with these settings gets an entry even when its auto correction is
                // disabled. A null comment is stored as an empty string.
                IncludedOvertimeSettingsDto? includedOvertimeSetting = contractOfLastDayOfMonth?.IncludedOvertimeSettings;
                if (includedOvertimeSetting != null)
                {
                    autoIncludedOvertimeTimeAccountCorrectionsToCreate.Add(new CreateAutoIncludedOvertimeTimeAccountCorrectionDto()
                    {
                        StaffId = staffId,
                        WorkingDay = lastDayOfMonth,
                        Comment = includedOvertimeSetting.Comment ?? string.Empty,
                        CreditedWorkingTimes = null
                    });
                }
            }
        }
    }
}
