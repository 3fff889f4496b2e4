/*
 * Manages contracts and the dated assignments of contracts to staff: it validates changes, hands
 * them to the contract data accessor, and then tells observers about them. Contract creation and
 * editing run CheckContractAsync first, and the two settings editors run their own validators.
 * Editing and deleting are refused while the contract is used during a closed time account.
 * Assignment changes run CheckContractAssignmentAsync where applicable and need the time account
 * to be open at each affected start date. Once a write returns an object, a one-element event list
 * is started on a background task for every subscribed observer of the matching kind.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.TMWeb.TMWebCore.StaffManagement;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Premium;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Shift;
using IXSALIA.TMWeb.TMWebCoreInterfaces.StaffManagement;
using IXSALIA.TMWeb.TMWebCoreInterfaces.TimeAccount;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces;
using IXSALIA.TMWeb.TMWebException;
using IXSALIA.TMWeb.TMWebException.Contract;
using IXSALIA.TMWeb.TMWebException.Contract.Assignment;
using IXSALIA.TMWeb.TMWebException.License;
using IXSALIA.TMWeb.TMWebException.Premium;
using IXSALIA.TMWeb.TMWebException.Shift;
using IXSALIA.TMWeb.TMWebModel;
using IXSALIA.TMWeb.TMWebModel.Contract;
using IXSALIA.TMWeb.TMWebModel.Contract.AssignmentInfo;
using IXSALIA.TMWeb.TMWebModel.Contract.AutoBookingCorrection;
using IXSALIA.TMWeb.TMWebModel.Contract.EvaluationMonth;
using IXSALIA.TMWeb.TMWebModel.ObjectManipulability;
using IXSALIA.TMWeb.TMWebModel.Premium.Regulation;
using IXSALIA.TMWeb.TMWebModel.Shift.License;
using IXSALIA.TMWeb.TMWebModel.Staff;
using IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection.Auto;
using IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection.Contract;
using IXSALIA.TMWeb.TMWebTransaction;
using IXSALIA.TMWeb.TMWebUtils;
using IXSALIA.TMWeb.TMWebUtils.Concurrency;
using Itenso.TimePeriod;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebCore
{
    /// <summary>
    /// Implements two observable interfaces, one for contract events and one for assignment events,
    /// so it keeps two observer lists. The inherited GenerateTransactionHandlerWrapper wraps the
    /// multi-step assignment operations.
    /// </summary>
    public class ContractCore : TransactionCore, IContractCore, ITMWebObservable<IList<ContractChangedEvent>>,
        ITMWebObservableOther<IList<ContractAssignmentChangedEvent>>
    {
        /// <summary>
        /// CheckContractAssignmentAsync uses this value minus one, so 99, as the day range passed
        /// to GetContractAssignmentsAroundDate. Contracts found within that range must share the
        /// evaluation-month definition of the contract being assigned.
        /// </summary>
        public const int AmountOfDaysContractAssignmentsWithMonthShift = 100;

        /// <summary>
        /// Inclusive upper limit of 999 hours 59 minutes (TimeSpan hours, minutes, seconds). It
        /// caps the correction Value and the Abs() of both balance bounds in CheckContractAsync.
        /// </summary>
        public static readonly TimeSpan MaximalValueForAutoTimeAccountCorrection =
            new TimeSpan(999, 59, 0);

        /// <summary>
        /// Inclusive upper limit for every offset, before/after value and raster threshold in
        /// ValidateAutoBookingCorrectionSettings.
        /// </summary>
        public static readonly TimeSpan MaximalAutoBookingCorrectionOffset = new TimeSpan(1, 0, 0);

        /// <summary>
        /// Lower limit only for the offsets under ViaOffset, so those may lie between minus and
        /// plus one hour.
        /// </summary>
        public static readonly TimeSpan MinimalAutoBookingCorrectionOffset = new TimeSpan(-1, 0, 0);

        /// <summary>
        /// Lower limit for working-time-period before/after values and raster thresholds, which
        /// therefore must lie between zero and one hour inclusive.
        /// </summary>
        public static readonly TimeSpan MinimalAutoBookingCorrectionOffsetForNonNegative =
            new TimeSpan(0, 0, 0);

        /// <summary>
        /// The only persistence path used here; each public read and write ends in a call on it.
        /// </summary>
        private readonly IContractDataAccessor contractDataAccessor;
        /// <summary>
        /// Observers of contract events. Subscribe adds to this list, and InformContractSubscribers
        /// walks it after each contract write.
        /// </summary>
        private readonly List<IObserver<IList<ContractChangedEvent>>> contractObservers =
            new List<IObserver<IList<ContractChangedEvent>>>();

        /// <summary>
        /// Observers of assignment events, kept apart from contract observers because the two kinds
        /// take different event list types.
        /// </summary>
        private readonly List<IObserver<IList<ContractAssignmentChangedEvent>>>
            contractAssignmentObservers = new List<IObserver<IList<ContractAssignmentChangedEvent>>>();

        private readonly IWeeklyWorkScheduleCore weeklyWorkScheduleCore;
        private readonly IStaffCore staffCore;
        private readonly IStaffShiftLicenseCoreBase staffShiftLicenseCoreBase;
        /// <summary>
        /// These three dependencies are held as Lazy and are only resolved on first use through the
        /// private properties below.
        /// </summary>
        private readonly Lazy<ITimeAccountManagementCore> lazyTimeAccountCore;
        private readonly Lazy<IShiftScheduleCoreBase> lazyShiftScheduleCoreBase;
        private readonly Lazy<IPremiumRegulationCore> lazyPremiumRegulationCore;

        public ContractCore(IContractDataAccessor contractDataAccessor, IWeeklyWorkScheduleCore weeklyWorkScheduleCore, IStaffCore staffCore, IStaffShiftLicenseCoreBase staffShiftLicenseCoreBase, Lazy<ITimeAccountManagementCore> lazyTimeAccountCore, Lazy<IShiftScheduleCoreBase> lazyShiftScheduleCoreBase, Lazy<IPremiumRegulationCore> lazyPremiumRegulationCore)
        {
            this.contractDataAccessor = contractDataAccessor;
            this.weeklyWorkScheduleCore = weeklyWorkScheduleCore;
            this.staffCore = staffCore;
            this.staffShiftLicenseCoreBase = staffShiftLicenseCoreBase;
            this.lazyTimeAccountCore = lazyTimeAccountCore;
            this.lazyShiftScheduleCoreBase = lazyShiftScheduleCoreBase;
            this.lazyPremiumRegulationCore = lazyPremiumRegulationCore;
        }

        /// <summary>
        /// Reading any of these properties creates the wrapped core on first access; later reads
        /// return the same instance.
        /// </summary>
        private ITimeAccountManagementCore TimeAccountManagementCore => lazyTimeAccountCore.Value;
        private IShiftScheduleCoreBase ShiftScheduleCoreBase => lazyShiftScheduleCoreBase.Value;
        private IPremiumRegulationCore PremiumRegulationCore => lazyPremiumRegulationCore.Value;

        /// <summary>
        /// Validation runs before the accessor call, so a contract that fails CheckContractAsync is
        /// never stored and no event is raised.
        /// </summary>
        public async Task<ContractDto> CreateContractAsync(ContractDto contract, CancellationToken cancellationToken = default(CancellationToken))
        {
            CheckUtils.EnsureNotNull(contract);

            await CheckContractAsync(contract, cancellationToken);

            var createdContract = await contractDataAccessor.CreateContractAsync(contract, cancellationToken);
            // The flag is read after creation so the returned DTO carries the stored state, not
            // what the caller sent.
            await SetFlagsOfContractAsync(createdContract, cancellationToken);
            InformContractSubscribers(ChangedEventType.Added, createdContract);

            return createdContract;
        }

        public async Task<ContractDto> GetContractAsync(long contractId, CancellationToken cancellationToken = default(CancellationToken))
        {
            // If the accessor returns null, SetFlagsOfContractAsync returns at once and null is
            // passed back to the caller.
            var gottenContract = await contractDataAccessor.GetContractAsync(contractId, cancellationToken);

            await SetFlagsOfContractAsync(gottenContract, cancellationToken);

            return gottenContract;
        }

        public async Task<AutoBookingCorrectionDto> GetAutoBookingCorrectionSettingsOfContractAsync(long contractId, CancellationToken cancellationToken = default(CancellationToken))
        {
            return await contractDataAccessor.GetAutoBookingCorrectionSettingsOfContractAsync(contractId, cancellationToken);
        }

        public async Task<PremiumRegulationSettingsDto> GetPremiumRegulationSettingsOfContractAsync(long contractId, CancellationToken cancellationToken = default(CancellationToken))
        {
            return await contractDataAccessor.GetPremiumRegulationSettingsOfContractAsync(contractId, cancellationToken);
        }

        public async Task<IList<ContractDto>> GetContractsAsync(CancellationToken cancellationToken = default(CancellationToken))
        {
            // The flag is filled one contract at a time with one accessor call each, so n
            // contracts cost n + 1 accessor calls.
            var contracts = await contractDataAccessor.GetContractsAsync(cancellationToken);

            foreach (var con in contracts)
            {
                await SetFlagsOfContractAsync(con, cancellationToken);
            }

            return contracts;
        }

        public async Task<ContractDto> EditContractAsync(ContractDto contract, CancellationToken cancellationToken = default(CancellationToken))
        {
            // The same rules as for creation apply. Because ContractId is non-zero here,
            // CheckContractAsync also checks that assigned staff are shift workers when a shift
            // schedule is set.
            await CheckContractAsync(contract, cancellationToken);

            // A contract used during any closed time account may not change, so its stored values
            // stay as they were when that account was closed.
            if (TimeAccountManagementCore.IsContractAssignedDuringClosedTimeAccount(contract.ContractId))
            {
                throw new ContractCannotBeManipulatedBecauseUsageInClosedTimeAccountTimeRangeException();
            }
            
            var editedContract = await contractDataAccessor.EditContractAsync(contract, cancellationToken);
            await SetFlagsOfContractAsync(editedContract, cancellationToken);
            InformContractSubscribers(ChangedEventType.Edited, editedContract);

            return editedContract;
        }

        /// <summary>
        /// A null settings object passes validation and is handed to the accessor as is; the
        /// validator treats it as removing the contract's booking correction settings.
        /// </summary>
        public async Task<AutoBookingCorrectionDto> EditAutoBookingCorrectionSettingsAsync(long contractId, AutoBookingCorrectionDto autoBookingCorrectionSettingsToSet, CancellationToken cancellationToken = default(CancellationToken))
        {
            this.ValidateAutoBookingCorrectionSettings(autoBookingCorrectionSettingsToSet);

            if (TimeAccountManagementCore.IsContractAssignedDuringClosedTimeAccount(contractId))
            {
                throw new ContractCannotBeManipulatedBecauseUsageInClosedTimeAccountTimeRangeException();
            }

            var editedSettings = await contractDataAccessor.EditAutoBookingCorrectionSettingsAsync(contractId, autoBookingCorrectionSettingsToSet, cancellationToken);
            // The contract is read again after the settings change so subscribers get a full
            // contract with its flag set, rather than just the settings.
            var editedContract = await this.GetContractAsync(contractId, cancellationToken);
            InformContractSubscribers(ChangedEventType.Edited, editedContract);

            return editedSettings;
        }

        public async Task<PremiumRegulationSettingsDto> EditPremiumRegulationSettingsAsync(long contractId, PremiumRegulationSettingsDto premiumRegulationSettingsToSet, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Unlike booking correction settings, null premium settings are rejected here.
            await this.ValidatePremiumRegulationSettingsAsync(premiumRegulationSettingsToSet);

            if (TimeAccountManagementCore.IsContractAssignedDuringClosedTimeAccount(contractId))
            {
                throw new ContractCannotBeManipulatedBecauseUsageInClosedTimeAccountTimeRangeException();
            }

            var editedSettings = await contractDataAccessor.EditPremiumRegulationSettingsAsync(contractId, premiumRegulationSettingsToSet, cancellationToken);
            var editedContract = await this.GetContractAsync(contractId, cancellationToken);
            InformContractSubscribers(ChangedEventType.Edited, editedContract);

            return editedSettings;
        }

        /// <summary>
        /// Only the closed-time-account rule guards deletion; CheckContractAsync is not run.
        /// </summary>
        public async Task<ContractDto> DeleteContractAsync(long contractId, CancellationToken cancellationToken = default(CancellationToken))
        {
            if (TimeAccountManagementCore.IsContractAssignedDuringClosedTimeAccount(contractId))
            {
                throw new ContractCannotBeManipulatedBecauseUsageInClosedTimeAccountTimeRangeException();
            }
            
            var deletedContract = await contractDataAccessor.DeleteContractAsync(contractId, cancellationToken);
            // The flag is read for the contract the accessor returned as deleted. A null result
            // skips both the flag and the event.
            await SetFlagsOfContractAsync(deletedContract, cancellationToken);
            InformContractSubscribers(ChangedEventType.Deleted, deletedContract);

            return deletedContract;
        }

        public Task<bool> IsContractExistingAsync(long contractId, CancellationToken cancellationToken = default(CancellationToken))
        {
            return contractDataAccessor.IsContractExistingAsync(contractId, cancellationToken);
        }

        public Task<IEnumerable<long>> GetContractsOfWeeklyWorkScheduleAsync(long weeklyWorkScheduleId, CancellationToken cancellationToken = default(CancellationToken))
        {
            return contractDataAccessor.GetContractsOfWeeklyWorkScheduleAsync(weeklyWorkScheduleId, cancellationToken);
        }

        /// <summary>
        /// Throws on the first broken rule, in this order: name, number, schedule exclusivity,
        /// schedule existence, evaluation month, auto time account correction, included overtime,
        /// and then shift workers for an existing contract.
        /// </summary>
        private async Task CheckContractAsync(ContractDto contract, CancellationToken cancellationToken = default(CancellationToken))
        {
            // A name of 51 or more characters is rejected; 50 is still allowed.
            if (contract.Name.Length > 50)
            {
                throw new ContractNameNotValidException();
            }

            // Number 0 is always invalid. Otherwise the accessor is asked whether the number is in
            // use, and it gets the contract's own id along with the number.
            if (contract.Number == 0 || await contractDataAccessor.IsNumberForContractAlreadyUsedAsync(contract.Number, contract.ContractId, cancellationToken))
            {
                throw new ContractNumberNotValidException();
            }

            // A contract may have a weekly work schedule or a shift schedule, or neither, but
            // never both.
            if (contract.WeeklyWorkScheduleId.HasValue && contract.ShiftScheduleId.HasValue)
            {
                throw new ContractNotValidException();
            }
            
            if (contract.WeeklyWorkScheduleId.HasValue)
            {
                // The weekly work schedule core raises its own exception when the schedule is
                // missing; the result is not tested here.
                await weeklyWorkScheduleCore.CheckIsWeeklyWorkScheduleExistingAsync(contract.WeeklyWorkScheduleId.Value, cancellationToken);
            }

            if (contract.ShiftScheduleId.HasValue)
            {                
                if (!await this.ShiftScheduleCoreBase.IsShiftScheduleExistingAsync(contract.ShiftScheduleId.Value, cancellationToken))
                {
                    throw new ShiftScheduleNotFoundException(contract.ShiftScheduleId.Value);
                }
            }

            // The definition is optional. When present, FirstDay must be between 1 and 31
            // inclusive, so 0 or 32 throws.
            if (contract.EvaluationMonthTimeRangeDefinition != null)
            {
                if (contract.EvaluationMonthTimeRangeDefinition.FirstDay < 1 || contract.EvaluationMonthTimeRangeDefinition.FirstDay > 31)
                {
                    throw new ContractEvaluationMonthTimeRangeDefinitionIsInvalidException();
                }
            }
            
            if (contract.TimeAccountSettings.AutoTimeAccountCorrectionSettings != null)
            {
                AutoTimeAccountCorrectionSettingsOfContractDto autoTimeAccountCorrectionSettings = contract.TimeAccountSettings.AutoTimeAccountCorrectionSettings;

                // Value must lie between zero and 999:59 inclusive; for example 1000 hours throws.
                if (autoTimeAccountCorrectionSettings.Value < TimeSpan.Zero || autoTimeAccountCorrectionSettings.Value > ContractCore.MaximalValueForAutoTimeAccountCorrection)
                {
                    throw new ContractAutoTimeAccountCorrectionSettingsAreInvalidException();
                }

                // A disabled correction may not carry either balance bound.
                if (autoTimeAccountCorrectionSettings.Type == AutoTimeAccountCorrectionType.Disabled)
                {
                    if (autoTimeAccountCorrectionSettings.LowerBalanceBound.HasValue || autoTimeAccountCorrectionSettings.UpperBalanceBound.HasValue)
                    {
                        throw new ContractAutoTimeAccountCorrectionSettingsAreInvalidException();
                    }   
                }

                if (autoTimeAccountCorrectionSettings.UpperBalanceBound.HasValue)
                {
                    // The bounds may be negative. Only their Abs() is limited, so -500 hours
                    // passes and -1000 hours throws.
                    if (autoTimeAccountCorrectionSettings.UpperBalanceBound.Value.Abs() > ContractCore.MaximalValueForAutoTimeAccountCorrection)
                    {
                        throw new ContractAutoTimeAccountCorrectionSettingsAreInvalidException();
                    }
                }

                if (autoTimeAccountCorrectionSettings.LowerBalanceBound.HasValue)
                {
                    if (autoTimeAccountCorrectionSettings.LowerBalanceBound.Value.Abs() > ContractCore.MaximalValueForAutoTimeAccountCorrection)
                    {
                        throw new ContractAutoTimeAccountCorrectionSettingsAreInvalidException();
                    }
                }
            }

            if (contract.IncludedOvertimeSettings != null)
            {
                TimeSpan includedOvertimeSettingsValue = contract.IncludedOvertimeSettings.Value;

                // Included overtime must lie between zero and 1008 hours inclusive.
                if (includedOvertimeSettingsValue < TimeSpan.Zero || includedOvertimeSettingsValue > TimeSpan.FromHours(1008))
                {
                    throw new ContractIncludedOvertimeSettingsAreInvalidException();
                }
            }

            // Runs only when ContractId is not 0. A contract that already has assigned staff may
            // only get a shift schedule if all of those staff are shift workers.
            if (contract.ContractId != 0)
            {
                if (contract.ShiftScheduleId.HasValue)
                {
                    IEnumerable<long> assignedStaffOfContract = await this.GetAssignedStaffOfContractAsync(contract.ContractId, cancellationToken);

                    if (!await staffShiftLicenseCoreBase.AreStaffShiftWorkersAsync(assignedStaffOfContract, cancellationToken))
                    {
                        // The exception carries every assigned staff id, not only the ones that
                        // fail.
                        throw new ContractCannotSetShiftScheduleIfAssignedToNonShiftWorkersException(contract.ContractId, assignedStaffOfContract);
                    }
                }
            }
        }

        /// <summary>
        /// Fills the one computed flag on a contract DTO. Every method that returns a contract
        /// calls it, and null input is ignored.
        /// </summary>
        private async Task SetFlagsOfContractAsync(ContractDto contract, CancellationToken cancellationToken = default(CancellationToken))
        {
            if (contract == null)
            {
                return;
            }
            
            contract.WasContractAssignedAnytime = await contractDataAccessor.WasContractAssignedAnytimeAsync(contract.ContractId, cancellationToken);
        }

        /// <summary>
        /// Checks the three correction modes separately. At least one mode must be set, and each
        /// set mode must hold valid values.
        /// </summary>
        private void ValidateAutoBookingCorrectionSettings(AutoBookingCorrectionDto autoBookingCorrectionSettings)
        {
            if (autoBookingCorrectionSettings == null)
            {
                // --> null is valid to define the deletion of booking correction settings of the respective contract
                return;
            }

            // Non-null settings with every mode unset is an error, unlike null settings, which
            // mean removal.
            if (autoBookingCorrectionSettings.ViaOffset == null && autoBookingCorrectionSettings.ViaWorkingTimePeriod == null && autoBookingCorrectionSettings.ViaRaster == null)
            {
                throw new AutoBookingCorrectionSettingsInvalidException("no overall setting is activated");
            }

            if (autoBookingCorrectionSettings.ViaOffset != null)
            {
                var viaOffset = autoBookingCorrectionSettings.ViaOffset;

                // At least one of online or terminal bookings must be configured.
                if (viaOffset.OnlineBookings == null && viaOffset.TerminalBookings == null)
                {
                    throw new AutoBookingCorrectionSettingsInvalidException("offset settings for online and terminal bookings are not set");
                }

                // Null entries are filtered out, so only configured booking types are checked.
                // Each one needs at least a start or an end offset.
                foreach (var relevantBooking in new[] { viaOffset.OnlineBookings, viaOffset.TerminalBookings }.Where(settings => settings != null))
                {
                    if (relevantBooking.StartOffset == null && relevantBooking.EndOffset == null)
                    {
                        throw new AutoBookingCorrectionSettingsInvalidException("start and end offset of offset settings of booking type are not set");
                    }

                    // Each offset that is set must lie between -1 and +1 hour inclusive; for
                    // example 00:45 passes and -01:15 throws.
                    foreach (var offset in new[] { relevantBooking.StartOffset, relevantBooking.EndOffset }.Where((TimeSpan? offset) => offset.HasValue).Select((TimeSpan? offset) => offset.Value))
                    {
                        if (!(offset >= MinimalAutoBookingCorrectionOffset && offset <= MaximalAutoBookingCorrectionOffset))
                        {
                            throw new AutoBookingCorrectionSettingsInvalidException($"used offset is invalid (value: {offset} (before absolute value), minimal value: {MinimalAutoBookingCorrectionOffset}, maximal value: {MaximalAutoBookingCorrectionOffset})");
                        }
                    }
                }
            }

            if (autoBookingCorrectionSettings.ViaWorkingTimePeriod != null)
            {
                var viaWorkingTimePeriod = autoBookingCorrectionSettings.ViaWorkingTimePeriod;
                if (viaWorkingTimePeriod.Start == null && viaWorkingTimePeriod.End == null)
                {
                    throw new AutoBookingCorrectionSettingsInvalidException("working time period settings for start and end are not set");
                }

                // Start and end settings that are present are checked the same way: a defined enum
                // value, then at least one of Before or After.
                foreach (var workingTimePeriodSetting in new[] { viaWorkingTimePeriod.Start, viaWorkingTimePeriod.End }.Where(settings => settings != null))
                {
                    // Catches integer values cast into the enum that have no named member.
                    if (!EnumUtils.IsDefined(workingTimePeriodSetting.WorkingTimePeriod))
                    {
                        throw new AutoBookingCorrectionSettingsInvalidException(string.Format("unknown working time period used (value: {0}", ((int)workingTimePeriodSetting.WorkingTimePeriod)));
                    }

                    if (workingTimePeriodSetting.Before == null && workingTimePeriodSetting.After == null)
                    {
                        throw new AutoBookingCorrectionSettingsInvalidException("start and end of working time period settings for start or end are not set");
                    }
                    
                    foreach (var offset in new[] { workingTimePeriodSetting.Before, workingTimePeriodSetting.After }.Where((TimeSpan? offset) => offset.HasValue).Select((TimeSpan? offset) => offset.Value))
                    {
                        // Before and after values cannot be negative, so -00:10 throws and 00:10
                        // passes.
                        if (!(offset >= MinimalAutoBookingCorrectionOffsetForNonNegative && offset <= MaximalAutoBookingCorrectionOffset))
                        {
                            throw new AutoBookingCorrectionSettingsInvalidException($"before or after setting of start or end of working time period settings are not valid (value: {offset}, minimum: {MinimalAutoBookingCorrectionOffsetForNonNegative}, maximum: {MaximalAutoBookingCorrectionOffset})");
                        }
                    }
                }
            }

            if (autoBookingCorrectionSettings.ViaRaster != null)
            {
                RasterAutoBookingCorrectionSettingsDto viaRaster = autoBookingCorrectionSettings.ViaRaster;

                // The interval must divide 60 evenly: 15 gives remainder 0 and passes, while 7
                // gives remainder 4 and throws.
                if (60 % viaRaster.RasterIntervalInMinutes != 0)
                {
                    throw new AutoBookingCorrectionSettingsInvalidException($"raster interval is not divisor of 60 (value: {viaRaster.RasterIntervalInMinutes})");
                }

                // At least one of the four raster options must be configured.
                if (viaRaster.WorkingTimeStart == null && viaRaster.WorkingTimeEnd == null && viaRaster.BreakStart == null && viaRaster.BreakEnd == null)
                {
                    throw new AutoBookingCorrectionSettingsInvalidException("raster settings are not activated for all working time and break options");
                }

                foreach (var setting in new[] { viaRaster.WorkingTimeStart, viaRaster.WorkingTimeEnd, viaRaster.BreakStart, viaRaster.BreakEnd }.Where(settings => settings != null))
                {
                    TimeSpan threshold = setting.Threshold;

                    // Every configured raster threshold must lie between zero and one hour
                    // inclusive.
                    if (!(threshold >= MinimalAutoBookingCorrectionOffsetForNonNegative && threshold <= MaximalAutoBookingCorrectionOffset))
                    {
                        throw new AutoBookingCorrectionSettingsInvalidException($"threshold of raster settings is not valid  (value: {threshold}, minimum: {MinimalAutoBookingCorrectionOffsetForNonNegative}, maximum: {MaximalAutoBookingCorrectionOffset})");
                    }
                }
            }
        }

        /// <summary>
        /// Only the Contract source type needs a referenced regulation. The two staff master data
        /// types pass without further checks, and any other value throws.
        /// </summary>
        private async Task ValidatePremiumRegulationSettingsAsync(PremiumRegulationSettingsDto premiumRegulationSettings)
        {
            if (premiumRegulationSettings == null)
            {
                throw new PremiumRegulationSettingsInvalidException("premium regulation settings not set");
            }

            switch (premiumRegulationSettings.SourceType)
            {
                case PremiumRegulationSourceType.Contract:
                    if (!premiumRegulationSettings.PremiumRegulationId.HasValue)
                    {
                        throw new PremiumRegulationSettingsInvalidException("premium regulation in contract is not set");
                    }

                    // Loading the regulation is the existence check. Its exceptions are mapped to
                    // PremiumRegulationSettingsInvalidException, so callers see one exception
                    // type.
                    try
                    {
                        await this.PremiumRegulationCore.GetPremiumRegulationAsync(premiumRegulationSettings.PremiumRegulationId.Value); // -> just to check if contract references to valid premium regulation
                    }
                    catch (PremiumRegulationNotFoundException)
                    {
                        throw new PremiumRegulationSettingsInvalidException("premium regulation settings of contract relate to non existent premium regulation");
                    }
                    catch (PremiumDistributionModuleIsNotActivatedException)
                    {
                        throw new PremiumRegulationSettingsInvalidException("premium regulation settings of contract can not be used because no valid licence for premium module was found");
                    }
                    catch (Exception exceptionOnPremiumRegulation)
                    {
                        throw new PremiumRegulationSettingsInvalidException("premium regulation settings of contract can not be used because of unknown reason. Exception message: " + exceptionOnPremiumRegulation.Message);
                    }

                    break;
                case PremiumRegulationSourceType.StaffMasterDataPremiumRegulation:
                case PremiumRegulationSourceType.StaffMasterDataPremiumIndividualRegulation:
                    break;
                default:
                    throw new PremiumRegulationSettingsInvalidException("source type of premium regulation is not set or unknown");
            }
        }

        /// <summary>
        /// Requires a ContractId. Assignments without a contract go through
        /// CreateNoContractAssignmentOfStaffAsync instead.
        /// </summary>
        public async Task<ContractAssignmentDataDto> CreateContractAssignmentAsync(ContractAssignmentDataDto contractAssignment, CancellationToken cancellationToken = new CancellationToken())
        {
            CheckUtils.EnsureNotNull(contractAssignment);
            if (!contractAssignment.ContractId.HasValue)
            {
                throw new ArgumentNullException("contractAssignment.ContractId");
            }

            // Assignment rules are checked before the time account check, so a duplicate or
            // too-early start is reported even when the account is closed.
            await CheckContractAssignmentAsync(contractAssignment, cancellationToken);

            // No assignment may start on a day whose time account is already closed.
            await TimeAccountManagementCore.CheckIsTimeAccountOpenedAtWorkingDayAsync(contractAssignment.StaffId, contractAssignment.StartOfAssignment, cancellationToken);

            // Only the contract id, staff id and start date are passed on; any other fields of the
            // DTO are not used here.
            var createdContractAssignment = await contractDataAccessor.CreateContractAssignmentAsync(contractAssignment.ContractId.Value, contractAssignment.StaffId, contractAssignment.StartOfAssignment, cancellationToken);
            InformContractAssignmentSubscribers(ChangedEventType.Added, createdContractAssignment);

            return createdContractAssignment;
        }

        /// <summary>
        /// Shared by contract and no-contract assignment creation. The contract-specific checks run
        /// only when ContractId has a value.
        /// </summary>
        private async Task CheckContractAssignmentAsync(ContractAssignmentDataDto contractAssignment, CancellationToken cancellationToken = default(CancellationToken))
        {
            CheckUtils.EnsureNotNull(contractAssignment);

            // Loads every assignment of the staff. If the staff does not exist, that check's
            // exception surfaces here.
            ContractAssignmentsOfStaffDto contractAssignments = await this.GetContractAssignmentsOfStaffAsync(contractAssignment.StaffId, cancellationToken);
            // Two assignments of one staff may not start on the same day.
            if (contractAssignments.Any(x => x.StartOfAssignment == contractAssignment.StartOfAssignment))
            {
                throw new ContractAssignmentIsAlreadyExistingException(contractAssignment.StaffId, contractAssignment.StartOfAssignment);
            }

            var earliestAssignmentDate = this.GetEarliestAssignmentDate();
            // The earliest date itself is allowed because the comparison is strict.
            if (contractAssignment.StartOfAssignment < earliestAssignmentDate)
            {
                throw new StartOfContractAssignmentIsTooEarlyException();
            }

            if (contractAssignment.ContractId.HasValue)
            {
                var contractToAssign = await this.GetContractAsync(contractAssignment.ContractId.Value, cancellationToken);
                // Only assignments that carry a contract count, and the range is 99 days around
                // the new start date.
                IEnumerable<ContractDto> contractsAroundDateToAssign = contractAssignments.GetContractAssignmentsAroundDate(contractAssignment.StartOfAssignment, ContractCore.AmountOfDaysContractAssignmentsWithMonthShift - 1).Where(x => x.Contract != null).Select(x => x.Contract);
                var comparer = new ContractEvaluationMonthTimeRangeDefinitionDtoComparer();
                // Uses the comparer instead of reference equality, so two separately loaded
                // definitions with equal content count as the same. A single mismatch in the range
                // throws.
                if (contractsAroundDateToAssign.Any(x => !comparer.Equals(x.EvaluationMonthTimeRangeDefinition, contractToAssign.EvaluationMonthTimeRangeDefinition)))
                {
                    throw new ContractMustNotBeFollowedByOtherContractWithDifferentEvaluationMonthTimeRangeDefinitionException();
                }

                if (contractToAssign.ShiftScheduleId.HasValue)
                {
                    // The staff's shift license decides. Assigning a contract with a shift
                    // schedule to a non-shift worker throws.
                    var staffToAssignShiftLicense = await this.staffShiftLicenseCoreBase.GetAsync(contractAssignment.StaffId, cancellationToken);
                    if (!staffToAssignShiftLicense.IsShiftWorker)
                    {
                        throw new CannotAssignContractWithShiftScheduleToNonShiftWorkerStaffException(contractAssignment.ContractId.Value, contractAssignment.StaffId);
                    }
                }
            }
        }

        /// <summary>
        /// Runs the same assignment checks as contract creation, but the accessor stores an
        /// assignment with no contract, which ends the previous contract from that date.
        /// </summary>
        public async Task<ContractAssignmentDataDto> CreateNoContractAssignmentOfStaffAsync(ContractAssignmentDataDto contractAssignmentDataDto, CancellationToken cancellationToken = new CancellationToken())
        {
            CheckUtils.EnsureNotNull(contractAssignmentDataDto);
            await CheckContractAssignmentAsync(contractAssignmentDataDto, cancellationToken);

            await TimeAccountManagementCore.CheckIsTimeAccountOpenedAtWorkingDayAsync(contractAssignmentDataDto.StaffId, contractAssignmentDataDto.StartOfAssignment, cancellationToken);

            var createdContractAssignment =
                await contractDataAccessor.CreateNoContractAssignmentOfStaffAsync(contractAssignmentDataDto.StaffId, contractAssignmentDataDto.StartOfAssignment, cancellationToken);
            InformContractAssignmentSubscribers(ChangedEventType.Added, createdContractAssignment);

            return createdContractAssignment;
        }

        /// <summary>
        /// Puts a contract on exactly one day while keeping the staff's previous state from the
        /// next day on. For example, with contract A from 1 January, assigning B on 5 March creates
        /// A starting 6 March and then B starting 5 March, giving A, B, A.
        /// </summary>
        public async Task AssignContractForSingleDateAsync(long staffId, long contractId, Date date, CancellationToken cancellationToken = default(CancellationToken))
        {
            // All steps run inside one ExecuteWithTransactionAsync call named after this method.
            await GenerateTransactionHandlerWrapper().ExecuteWithTransactionAsync(async () =>
             {
                  await TimeAccountManagementCore.CheckIsTimeAccountOpenedAtWorkingDayAsync(staffId, date, cancellationToken);

                  // This snapshot is taken before any change below and is not reloaded. The later
                  // lookup for an assignment at date still uses it.
                  var assignmentsOfStaff = await this.GetContractAssignmentsOfStaffAsync(staffId, cancellationToken);

                 Date nextDate = date.AddDay();
                 // GetContract is called with date, not nextDate, so this variable holds the
                 // contract in effect on the target day itself.
                 var contractAtNextDate = assignmentsOfStaff.GetContract(date);
                 bool doesNextDateContainAssignments = assignmentsOfStaff.ContractAssignments.Any(contractAssignment => contractAssignment.StartOfAssignment == nextDate);
                 if (contractAtNextDate != null)
                 {
                     // The day already has the requested contract, so nothing changes.
                     if (contractAtNextDate.ContractId == contractId)
                     {
                         return;
                     }

                     // An assignment already starting on the next day decides what follows, so
                     // none is added. Otherwise the previous contract is restarted on the next
                     // day.
                     if (!doesNextDateContainAssignments)
                     {
                         await CreateContractAssignmentAsync(new ContractAssignmentDataDto
                         {
                             StaffId = staffId,
                             ContractId = contractAtNextDate.ContractId,
                             StartOfAssignment = nextDate
                         }, cancellationToken);

                     }
                 }
                 else // --> no contract assigned at date -> create new no contract assignment at next working day
                 {
                     // With no contract on the target day, a no-contract assignment on the next
                     // day restores that state after the single day. It is skipped if the next day
                     // already has a contract or an assignment starting there.
                     if (assignmentsOfStaff.GetContract(nextDate) == null && !doesNextDateContainAssignments)
                     {
                         await CreateNoContractAssignmentOfStaffAsync(new ContractAssignmentDataDto
                         {
                             StaffId = staffId,
                             StartOfAssignment = nextDate
                         }, cancellationToken);
                     }
                 }

               
                // SingleOrDefault expects at most one assignment starting on date, which the
                // duplicate check on creation enforces.
                var contractAssignmentAtDate = assignmentsOfStaff.ContractAssignments.SingleOrDefault(x => x.StartOfAssignment == date);
                 if (contractAssignmentAtDate != null)
                 {
                     // The existing assignment on date is removed first; otherwise the creation
                     // below would fail the duplicate start date check.
                     await DeleteContractAssignmentAsync(contractAssignmentAtDate.Id, cancellationToken);
                 }
              
                 await CreateContractAssignmentAsync(new ContractAssignmentDataDto
                 {
                     StaffId = staffId,
                     ContractId = contractId,
                     StartOfAssignment = date
                 }, cancellationToken);
             }, "AssignContractForSingleDateAsync");
        }

        /// <summary>
        /// Copies the contract and then assigns the copy for the single day. Both steps run inside
        /// one transaction wrapper call, and the nested assignment opens its own wrapper call.
        /// </summary>
        public async Task AssignCopiedContractForSingleDayAsync(long staffId, long idOfContractToCopy, MinimumContractDto contractInformation, Date date, CancellationToken cancellationToken = new CancellationToken())
        {
            await GenerateTransactionHandlerWrapper().ExecuteWithTransactionAsync(async () =>
            {
                var copiedContract = await CopyContractAsync(idOfContractToCopy, contractInformation, cancellationToken);
                await AssignContractForSingleDateAsync(staffId, copiedContract.ContractId, date, cancellationToken);
            }, nameof(AssignCopiedContractForSingleDayAsync));
        }

        public async Task<ContractDto> GetContractOfStaffAsync(long staffId, Date day, CancellationToken cancellationToken = new CancellationToken())
        {
            // Checking the staff first makes an unknown staff id fail with the staff check's
            // exception instead of some accessor result.
            await staffCore.CheckIsStaffExistingAsync(staffId, cancellationToken);

            var gottenContract = await contractDataAccessor.GetContractOfStaffAsync(staffId, day, cancellationToken);
            await SetFlagsOfContractAsync(gottenContract, cancellationToken);

            return gottenContract;
        }

        public Task<ContractAssignmentDataDto> GetContractAssignmentAsync(long id, CancellationToken cancellationToken = new CancellationToken())
        {
            return contractDataAccessor.GetContractAssignmentAsync(id, cancellationToken);
        }

        /// <summary>
        /// Loads every assignment in the system once and groups them by staff. Each requested staff
        /// gets an entry; staff without assignments get an empty DTO.
        /// </summary>
        public async Task<IDictionary<long, ContractAssignmentsOfStaffDto>> GetContractAssignmentsAsync(IEnumerable<long> staffIds, IDateFrame rangeOfWorkingDays, CancellationToken cancellationToken = new CancellationToken())
        {
            var allAssignmentsGroupedByStaff = (await contractDataAccessor.GetAllContractAssignmentsAsync(cancellationToken)).GroupBy(x => x.Staff.Id);
            IDictionary<long, ContractAssignmentsOfStaffDto> allAssignmentsOfStaffInInput = new Dictionary<long, ContractAssignmentsOfStaffDto>();

            foreach (long staffId in staffIds)
            {
                // GroupBy yields each staff id once, so SingleOrDefault finds at most one group.
                var assignmentsOfStaff = allAssignmentsGroupedByStaff.SingleOrDefault(x => x.Key == staffId);
                ContractAssignmentsOfStaffDto singleAssignment;
                if (assignmentsOfStaff != null)
                {
                    singleAssignment = ContractAssignmentsOfStaffDto.GenerateContractAssignmentsOfStaffDto(staffId, assignmentsOfStaff);
                    // Filtering happens only for staff that have assignments; the empty DTOs need
                    // none.
                    singleAssignment.FilterForRelevantInterval(rangeOfWorkingDays);
                }
                else
                {
                    singleAssignment = new ContractAssignmentsOfStaffDto(staffId);
                }

                // Dictionary.Add throws ArgumentException if the same staff id appears twice in
                // staffIds.
                allAssignmentsOfStaffInInput.Add(staffId, singleAssignment);
            }

            return allAssignmentsOfStaffInInput;
        }

        public async Task<ContractAssignmentsOfStaffDto> GetContractAssignmentsOfStaffAsync(long staffId, CancellationToken cancellationToken = new CancellationToken())
        {
            IList<ContractAssignmentDataDto> contractAssignments;
            // On an accessor failure, the staff check runs first so a missing staff is reported as
            // such. If the staff exists, the original exception is rethrown with its stack trace
            // intact.
            try
            {
               contractAssignments = (await contractDataAccessor.GetContractsOfStaffAsync(staffId, cancellationToken));
            }
            catch
            {
                await staffCore.CheckIsStaffExistingAsync(staffId, cancellationToken);
                throw;
            }

            return ContractAssignmentsOfStaffDto.GenerateContractAssignmentsOfStaffDto(staffId, contractAssignments);
        }

        public Task<IList<ContractAssignmentDataDto>> GetAllContractAssignmentsAsync(CancellationToken cancellationToken = new CancellationToken())
        {
            return contractDataAccessor.GetAllContractAssignmentsAsync(cancellationToken);
        }

        public Task<bool> IsAnyContractWithShiftScheduleAssignedToStaffAsync(long staffId, CancellationToken cancellationToken)
        {
            return contractDataAccessor.IsAnyContractWithShiftScheduleAssignedToStaffAsync(staffId, cancellationToken);
        }

        public async Task<IList<long>> GetAssignedStaffOfContractAsync(long contractId, CancellationToken cancellationToken = new CancellationToken())
        {
            // Same pattern as for staff: a failure is first checked against contract existence,
            // then rethrown unchanged with throw.
            try
            {
                return await contractDataAccessor.GetAssignedStaffOfContractAsync(contractId, cancellationToken);
            }
            catch
            {
                await this.CheckIsContractExistingAsync(contractId, cancellationToken);
                throw;
            }
        }


        /// <summary>
        /// Both the new start date and the stored old start date must lie in open time accounts.
        /// For example, moving an assignment from 1 March to 1 April needs both days open.
        /// </summary>
        public async Task<ContractAssignmentDataDto> EditContractAssignmentAsync(ContractAssignmentDataDto contractAssignment, CancellationToken cancellationToken = new CancellationToken())
        {
            await TimeAccountManagementCore.CheckIsTimeAccountOpenedAtWorkingDayAsync(contractAssignment.StaffId, contractAssignment.StartOfAssignment, cancellationToken);

            // The old assignment is read by id before the edit, since after the accessor call only
            // the new values are available.
            ContractAssignmentDataDto oldContractAssignment = await GetContractAssignmentAsync(contractAssignment.Id, cancellationToken);
            await TimeAccountManagementCore.CheckIsTimeAccountOpenedAtWorkingDayAsync(oldContractAssignment.StaffId, oldContractAssignment.StartOfAssignment, cancellationToken);

            var changedContractAssignment = await contractDataAccessor.EditContractAssignmentAsync(contractAssignment, cancellationToken);
            InformContractAssignmentSubscribers(ChangedEventType.Edited, changedContractAssignment);

            return changedContractAssignment;
        }

        public async Task<ContractAssignmentDataDto> DeleteContractAssignmentAsync(long contractAssignmentId, CancellationToken cancellationToken = new CancellationToken())
        {
            // The stored assignment, not caller input, supplies the date checked against the time
            // account.
            ContractAssignmentDataDto oldContractAssignment = await GetContractAssignmentAsync(contractAssignmentId, cancellationToken);
            await TimeAccountManagementCore.CheckIsTimeAccountOpenedAtWorkingDayAsync(oldContractAssignment.StaffId, oldContractAssignment.StartOfAssignment, cancellationToken);

            var deletedContractAssignment = await contractDataAccessor.DeleteContractAssignmentAsync(contractAssignmentId, cancellationToken);
            InformContractAssignmentSubscribers(ChangedEventType.Deleted, deletedContractAssignment);

            return deletedContractAssignment;
        }

        /// <summary>
        /// Deletes every assignment of the staff starting on or after date, with date included,
        /// inside one transaction wrapper call. It returns the deleted assignments in enumeration
        /// order.
        /// </summary>
        public async Task<IEnumerable<ContractAssignmentDataDto>> DeleteContractAssignmentsFromAssignmentDateOnAsync(long staffId, Date date, CancellationToken cancellationToken = new CancellationToken())
        {
            return await GenerateTransactionHandlerWrapper().ExecuteWithTransactionAsync(async () =>
            {
                var assignmentsOfStaff = await GetContractAssignmentsOfStaffAsync(staffId, cancellationToken);

                IList<ContractAssignmentDataDto> deletedContractAssignments = new List<ContractAssignmentDataDto>();
                foreach (ContractAssignmentDto contractAssignment in assignmentsOfStaff)
                {
                    if (contractAssignment.StartOfAssignment >= date)
                    {
                        // Each deletion goes through DeleteContractAssignmentAsync, so each one
                        // gets its own time account check and its own event.
                        var deletedContractAssignment = await DeleteContractAssignmentAsync(contractAssignment.Id, cancellationToken);
                        deletedContractAssignments.Add(deletedContractAssignment);
                    }
                }

                return deletedContractAssignments;
            }, nameof(DeleteContractAssignmentsFromAssignmentDateOnAsync));
        }

        public async Task<bool> IsContractAssignedToAnyStaffAsync(long contractId, CancellationToken cancellationToken = new CancellationToken())
        {
            // The contract check comes first, so an unknown contract id throws instead of
            // returning false.
            await this.CheckIsContractExistingAsync(contractId, cancellationToken);

            var staffIdsOfContract = await contractDataAccessor.GetAssignedStaffOfContractAsync(contractId, cancellationToken);
            return staffIdsOfContract.Count != 0;
        }

        public Task<bool> IsDeviantMonthDefinitionConfiguredForAnyStaffAsync(IDateFrame workingDayRange, CancellationToken cancellationToken = new CancellationToken())
        {
            return contractDataAccessor.IsDeviantMonthDefinitionConfiguredForAnyStaffAsync(workingDayRange, cancellationToken);
        }

        public Task<Date?> GetFirstDateWithAssignedContractAsync(long staffId, CancellationToken cancellationToken = new CancellationToken())
        {
            return contractDataAccessor.GetFirstDateWithAssignedContractAsync(staffId, cancellationToken);
        }

        public Task<IDictionary<long, Date?>> GetFirstDateWithAssignedContractsAsync(IEnumerable<long> staffIds, CancellationToken cancellationToken = new CancellationToken())
        {
            return contractDataAccessor.GetFirstDateWithAssignedContractsAsync(staffIds, cancellationToken);
        }

        /// <summary>
        /// Editability and removability are decided by the same rule, so both methods return the
        /// same result.
        /// </summary>
        public Task<ObjectManipulabilityDto> GetContractEditabilityWithReasonsAsync(long contractId, CancellationToken cancellationToken = default(CancellationToken))
        {
            return GetContractManipulabilityWithReasonsAsync(contractId, cancellationToken);
        }

        public Task<ObjectManipulabilityDto> GetContractRemovabilityWithReasonsAsync(long contractId, CancellationToken cancellationToken = default(CancellationToken))
        {
            return GetContractManipulabilityWithReasonsAsync(contractId, cancellationToken);
        }
        
        /// <summary>
        /// Collects one reason per staff whose closed time account range contains an assignment of
        /// the contract. No reasons means the contract may be changed.
        /// </summary>
        private async Task<ObjectManipulabilityDto> GetContractManipulabilityWithReasonsAsync(long contractId, CancellationToken cancellationToken = default(CancellationToken))
        {
            ObjectManipulabilityDto objectManipulability = new ObjectManipulabilityDto();

            // Passing null for staffActivity is handed to the staff core unchanged.
            IList<long> allStaffIds = await staffCore.GetIdsOfStaffAsync(staffActivity: null, cancellationToken);

            // Runs two or three awaited calls per staff, one after another, so the cost grows with
            // the total number of staff.
            foreach (long staffId in allStaffIds)
            {
                IDateFrame intervalWithClosedTimeAccountOfStaff = await TimeAccountManagementCore.GetDateFrameForClosedTimeAccountOfStaffAsync(staffId, cancellationToken);

                ContractAssignmentsOfStaffDto contractAssignments = await this.GetContractAssignmentsOfStaffAsync(staffId, cancellationToken);

                // Despite its name, this flag is true when the contract is not assigned within the
                // staff's closed range. A reason is added only when it is false.
                bool isContractNotEditableOrRemovableBecauseOfClosedTimeAccount = !contractAssignments.IsContractInRangeOfDaysAssigned(contractId, intervalWithClosedTimeAccountOfStaff);

                ObjectManipulabilityDto objectManipulabilityForStaff = new ObjectManipulabilityDto();
                if (!isContractNotEditableOrRemovableBecauseOfClosedTimeAccount)
                {
                    // The reason names the last day of the closed range and the staff concerned.
                    Date closingDate = intervalWithClosedTimeAccountOfStaff.LastDate;
                    objectManipulabilityForStaff.AddReason(new TimeAccountOfStaffIsClosedManipulabilityReasonDto()
                    {
                        ClosingDate = closingDate,
                        Staff = await staffCore.GetStaffAsync(staffId, cancellationToken)
                    });
                }
                
                // Each staff's result, empty or with one reason, is merged into the overall
                // result.
                objectManipulability.Import(objectManipulabilityForStaff);
            }

            return objectManipulability;
        }

        public Task<IEnumerable<ContractAssignmentDataDto>> GetAssignmentsOfContractAsync(long contractId, CancellationToken cancellationToken = default(CancellationToken))
        {
            return contractDataAccessor.GetAssignmentsOfContractAsync(contractId, cancellationToken);
        }

        public async Task<IEnumerable<MinimalContractAssignmentDataDto>> GetMinimalContractAssignmentsOfStaffAsync(IEnumerable<long> staffIds = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            return (await contractDataAccessor.GetMinimalContractAssignmentsOfStaffAsync(staffIds, cancellationToken));
        }

        public async Task<ContractAssignmentInfoDto> GetContractAssignmentInfoAsync(long contractId, Date? targetDate = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            // The accessor returns assignments grouped by staff, filtered by the optional target
            // date.
            IEnumerable<RelevantContractAssignmentsOfStaffDto> relevantContractAssignmentsPerStaff = await contractDataAccessor.GetRelevantContractAssignmentsOfStaffAsync(contractId, targetDate, cancellationToken);

            IList<ContractAssignmentInfoEntryDto> assignmentInfo = new List<ContractAssignmentInfoEntryDto>();
            // Flattens staff groups into one entry per assignment, copying staff identity fields
            // into each entry. Staff with several assignments appear several times.
            foreach (RelevantContractAssignmentsOfStaffDto relevantAssignmentsOfStaff in relevantContractAssignmentsPerStaff)
            {
                StaffDto staff = relevantAssignmentsOfStaff.Staff;
                foreach (ContractAssignmentOfStaffDto assignment in relevantAssignmentsOfStaff.Assignments)
                {
                    ContractAssignmentInfoEntryDto singleAssignmentInfo = new ContractAssignmentInfoEntryDto()
                    {
                        StaffId = staff.Id,
                        StaffNumber = staff.StaffNumber,
                        Forename = staff.Forename,
                        Surname = staff.Surname,
                        AssignedFrom = assignment.StartOfAssignment,
                        AssignedTo = assignment.EndOfAssignment
                    };
                    assignmentInfo.Add(singleAssignmentInfo);
                }
            }

            // With no relevant assignments, Assignments is an empty list, not null.
            return new ContractAssignmentInfoDto() { ContractId = contractId, Assignments = assignmentInfo };
        }

        /// <summary>
        /// The result keeps today's month and day and subtracts two years from the year. For
        /// example, day 15 of month 3 in year Y gives day 15 of month 3 in year Y - 2. A day that
        /// does not exist in that month, such as 29 February, is limited to the month's last day.
        /// </summary>
        private Date GetEarliestAssignmentDate()
        {
            var yearsBackFromNow = ItensoDateUtils.Now;
            return new Date(yearsBackFromNow.Year - 2, yearsBackFromNow.Month, Math.Min(yearsBackFromNow.Day, DateTime.DaysInMonth(yearsBackFromNow.Year - 2, yearsBackFromNow.Month)));
        }

        /// <summary>
        /// An observer is added at most once. The returned Unsubscriber is built for the same list
        /// and observer, even when it was already subscribed.
        /// </summary>
        public IDisposable Subscribe(IObserver<IList<ContractChangedEvent>> observer)
        {
            if (!contractObservers.Contains(observer))
            {
                contractObservers.Add(observer);
            }

            return new Unsubscriber<IList<ContractChangedEvent>>(contractObservers, observer);
        }

        public void SubscribeManyContractChangedEventObserver(IObserver<IList<ContractChangedEvent>>[] observers)
        {
            // The array type selects the contract-event overload of SubscribeMany.
            SubscribeMany(observers);
        }

        public void SubscribeMany(IObserver<IList<ContractChangedEvent>>[] observers)
        {
            foreach (var observer in observers)
            {
                Subscribe(observer);
            }
        }

        /// <summary>
        /// Does nothing for a null contract. Otherwise it builds one single-element list that all
        /// observers share and starts each observer's OnNext as a separate task.
        /// </summary>
        private void InformContractSubscribers(ChangedEventType changedEvent, ContractDto contract)
        {
            if (contract == null)
            {
                return;
            }
           
            var contractChangedEvents = new ContractChangedEvent(changedEvent, contract).ToEnumerable().ToList();

            foreach (var observer in contractObservers)
            {
                // The task returned by StartNew is not awaited, so the write returns without
                // waiting for observers, and their call order is not fixed.
                DefaultTaskScheduler.StartNew(() =>
                {
                    observer.OnNext(contractChangedEvents);
                }, "observer pattern for contracts");
            }
        }

        /// <summary>
        /// Same rules as the contract-event Subscribe, applied to the assignment observer list.
        /// </summary>
        public IDisposable Subscribe(IObserver<IList<ContractAssignmentChangedEvent>> observer)
        {
            if (!this.contractAssignmentObservers.Contains(observer))
            {
                this.contractAssignmentObservers.Add(observer);
            }

            return new Unsubscriber<IList<ContractAssignmentChangedEvent>>(this.contractAssignmentObservers, observer);
        }

        public void SubscribeManyContractAssignmentChangedEventObservers(IObserver<IList<ContractAssignmentChangedEvent>>[] observers)
        {
            // The array type selects the assignment-event overload of SubscribeMany.
            SubscribeMany(observers);
        }

        public void SubscribeMany(IObserver<IList<ContractAssignmentChangedEvent>>[] observers)
        {
            foreach (var observer in observers)
            {
                Subscribe(observer);
            }
        }

        /// <summary>
        /// Same delivery as for contracts: null is ignored, and each observer gets the shared
        /// single-element list on its own started task.
        /// </summary>
        private void InformContractAssignmentSubscribers(ChangedEventType changedEvent, ContractAssignmentDataDto contractAssignment)
        {
            if (contractAssignment == null)
            {
                return;
            }

            var contractAssignmentChangedEvents = new ContractAssignmentChangedEvent(changedEvent, contractAssignment).ToEnumerable().ToList();

            foreach (var observer in contractAssignmentObservers)
            {
                DefaultTaskScheduler.StartNew(() =>
                {
                    observer.OnNext(contractAssignmentChangedEvents);
                }, "observer pattern for contract assignments");
            }
        }

        /// <summary>
        /// Reading the property here creates the time account core if it was not created yet.
        /// </summary>
        public ITimeAccountManagementCore GetCore()
        {
            return this.TimeAccountManagementCore;
        }

        /// <summary>
        /// Builds an unsaved template; nothing is stored and no event is raised. Number takes the
        /// first free contract number, and TimeAccountSettings is set non-null, which
        /// CheckContractAsync needs.
        /// </summary>
        public async Task<ContractDto> GetDefaultContractAsync(CancellationToken cancellationToken = new CancellationToken())
        {
            var freeContractNumber = await contractDataAccessor.GetFirstFreeContractNumberAsync(cancellationToken);
            var defaultContract = new ContractDto
            {
                Number = freeContractNumber,
                IsHolidaySeenAsWorkingDay = false,
                CalculationBehaviourOnHolidayAsNonWorkingDay =
                    CalculationBehaviourOnHolidayAsNonWorkingDayType.ReduceAllocatedTime,
                TimeAccountSettings = new TimeAccountSettingsOfContractDto()
            };

            return defaultContract;
        }

        /// <summary>
        /// The accessor creates the copy from the existing contract plus the given minimum
        /// information. Subscribers see it as an Added event.
        /// </summary>
        public async Task<ContractDto> CopyContractAsync(long contractId, MinimumContractDto contractInformation, CancellationToken cancellationToken = new CancellationToken())
        {
            CheckUtils.EnsureNotNull(contractInformation);

            // Only contractInformation is null-checked; the copy is not passed through
            // CheckContractAsync.
            var createdContract = await contractDataAccessor.CopyContractAsync(contractId, contractInformation, cancellationToken);
            // The flag is read from the accessor for the new copy.
            await SetFlagsOfContractAsync(createdContract, cancellationToken);
            InformContractSubscribers(ChangedEventType.Added, createdContract);

            return createdContract;
        }
    }
}
