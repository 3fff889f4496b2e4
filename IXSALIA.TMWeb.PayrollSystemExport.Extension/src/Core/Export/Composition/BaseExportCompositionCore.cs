/*
 * Builds the per-staff, per-day data that a payroll export works on, and reports how valid each
 * staff member and the export as a whole are. Derived classes call ValidateStartParameters first,
 * then GetExportCalculationBaseAsync, which resolves staff ids, loads month definitions, evaluates
 * working days over one shared date range, and assigns each day an export validity from its
 * contract's export settings. GetEvaluatedStaffOfExportAsync then turns that base into one result
 * per staff member, adding export staff numbers from the abstract GetStaffNumbersForExport.
 * CalculateExportValidity reduces the finished export to a single outcome. The base class keeps no
 * state between calls apart from the injected services.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IXSALIA.Library.Utils.Common;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Interfaces.Contract;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Calculation.Specific;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Export.Composition;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Export.Result;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Export.StartParameters;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.ExportDefinition;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Calculation.WorkingDay;
using IXSALIA.TMWeb.TMWebCoreInterfaces.StaffManagement;
using IXSALIA.TMWeb.TMWebException.PayrollSystemExport;
using IXSALIA.TMWeb.TMWebModel.Calculation;
using IXSALIA.TMWeb.TMWebModel.Calculation.WorkingDay;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Calculation;
using IXSALIA.TMWeb.TMWebModel.Staff;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Export.Composition
{
    public abstract class BaseExportCompositionCore
    {
        /// <summary>
        /// Services are set once in the constructor and shared by every call; the class holds no
        /// other state.
        /// </summary>
        protected IStaffCore StaffCore { get; }
        protected IStaffGroupCoreBase StaffGroupCoreBase { get; }
        protected IContractAnalysisCore ContractAnalysisCore { get; }
        protected IWorkingDayCalculationCompositionCore WorkingDayCalculationCompositionCore { get; }
        protected IExportDefinitionsOfContractCore ExportDefinitionsOfContractCore { get; }

        protected BaseExportCompositionCore(
            IStaffCore staffCore,
            IStaffGroupCoreBase staffGroupCoreBase,
            IContractAnalysisCore contractAnalysisCore,
            IWorkingDayCalculationCompositionCore workingDayCalculationCompositionCore,
            IExportDefinitionsOfContractCore exportDefinitionsOfContractCore
        )
        {
            StaffCore = staffCore;
            StaffGroupCoreBase = staffGroupCoreBase;
            ContractAnalysisCore = contractAnalysisCore;
            WorkingDayCalculationCompositionCore = workingDayCalculationCompositionCore;
            ExportDefinitionsOfContractCore = exportDefinitionsOfContractCore;
        }

        /// <summary>
        /// Must return an entry keyed by every Id in staffDtos, because
        /// GetEvaluatedStaffOfExportAsync reads the result with the indexer and does not check
        /// whether the key exists.
        /// </summary>
        protected abstract IDictionary<long, string> GetStaffNumbersForExport(IEnumerable<StaffDto> staffDtos);

        /// <summary>
        /// Virtual so derived exports can add checks. The checks on CalculationMonth and Staff come
        /// first because the switch below reads Staff.SelectionType.
        /// </summary>
        protected virtual void ValidateStartParameters(ExportStartParametersDto startParameters)
        {
            CheckUtils.EnsureNotNull(startParameters);

            if (startParameters.CalculationMonth == null)
                throw new PayrollSystemExportStartParametersNotValidException("property CalculationMonth is null");

            if (startParameters.Staff == null)
                throw new PayrollSystemExportStartParametersNotValidException("property Staff is null");

            ExportStartParametersStaffSelectionDto staffSelection = startParameters.Staff;

            // Each selection type must carry the id it needs. GetIdsOfRelevantStaffAsync depends
            // on this and reads StaffId and StaffGroupId with .Value, which would throw if they
            // were unset.
            switch (staffSelection.SelectionType)
            {
                case ExportStaffSelectionType.SingleStaff:
                    if (!staffSelection.StaffId.HasValue)
                        throw new PayrollSystemExportStartParametersNotValidException("staff id is not set");
                    break;
                case ExportStaffSelectionType.StaffOfStaffGroup:
                    if (!staffSelection.StaffGroupId.HasValue)
                        throw new PayrollSystemExportStartParametersNotValidException("staff group id is not set");
                    break;
                case ExportStaffSelectionType.AllStaff:
                    break;
                default:
                    throw new NotSupportedException($"not implemented for {EnumUtils.GetNameOfValue(staffSelection.SelectionType)}");
            }
        }

        /// <summary>
        /// Returns a new ExportCalculationBaseDtoT with only Staff filled in, one entry per
        /// resolved staff id. Start parameters are expected to have passed ValidateStartParameters
        /// already.
        /// </summary>
        protected async Task<ExportCalculationBaseDtoT> GetExportCalculationBaseAsync<ExportCalculationBaseDtoT>(
            ExportStartParametersDto startParameters, CancellationToken cancellationToken = default)
            where ExportCalculationBaseDtoT : Model.Calculation.Specific.CommonExportCalculationBaseDto, new()
        {
            CheckUtils.EnsureNotNull(startParameters);

            IEnumerable<long> staffIds = await GetIdsOfRelevantStaffAsync(startParameters, cancellationToken);

            // Stops before the month-definition and working-day loads, which are the expensive
            // steps.
            cancellationToken.ThrowIfCancellationRequested();

            IDictionary<long, MonthDefinitionDto> monthDefinitionsDict = await ContractAnalysisCore.GetMonthDefinitionsAsDictionaryAsync(
                    startParameters.CalculationMonth, staffIds, cancellationToken);

            IEnumerable<MonthDefinitionDto> monthDefinitions = monthDefinitionsDict.Values;

            // A single frame spans all staff, so staff with differently placed months load extra
            // days. The filter below removes those days.
            IDateFrame relevantWorkingDaysFromMonthDefinitions = GetRelevantWorkingDaysFromMonthDefinitions(monthDefinitions);

            IEnumerable<EvaluatedWorkingDayDto> evaluatedWorkingDays;
            IEnumerable<WorkingDayCalculationBaseDto> calculationBases;

            if (relevantWorkingDaysFromMonthDefinitions != null)
            {
                (evaluatedWorkingDays, calculationBases) =
                    await WorkingDayCalculationCompositionCore.GetEvaluatedWorkingDaysWithCalculationBasesAsync(
                        staffIds, relevantWorkingDaysFromMonthDefinitions, cancellationToken: cancellationToken);

                // Only evaluatedWorkingDays are narrowed to each staff member's own month.
                // calculationBases stay unfiltered, and GetStaffToCalculate selects from them by
                // staff id and date.
                evaluatedWorkingDays = FilterForRelevantEvaluatedWorkingDays(evaluatedWorkingDays, monthDefinitions);
            }
            else
            {
                // With no month definitions nothing is loaded, and every staff member then needs a
                // month definition in GetStaffToCalculate.
                evaluatedWorkingDays = Enumerable.Empty<EvaluatedWorkingDayDto>();
                calculationBases = Enumerable.Empty<WorkingDayCalculationBaseDto>();
            }

            IEnumerable<StaffForExportCalculationBaseDto> staffToCalculate = GetStaffToCalculate(
                staffIds, monthDefinitions, evaluatedWorkingDays, calculationBases, startParameters);

            var exportCalculationBase = new ExportCalculationBaseDtoT { Staff = staffToCalculate };

            return exportCalculationBase;
        }

        /// <summary>
        /// Relies on the selection having been validated. For a missing StaffId or StaffGroupId,
        /// the .Value calls below throw instead of raising the validation exception.
        /// </summary>
        protected async Task<IEnumerable<long>> GetIdsOfRelevantStaffAsync(ExportStartParametersDto startParameters,
            CancellationToken cancellationToken = default)
        {
            ExportStartParametersStaffSelectionDto staffSelection = startParameters.Staff;

            switch (staffSelection.SelectionType)
            {
                case ExportStaffSelectionType.AllStaff:
                    return await StaffCore.GetIdsOfStaffAsync(true, cancellationToken);
                case ExportStaffSelectionType.SingleStaff:
                    return staffSelection.StaffId!.Value.ToEnumerable();
                case ExportStaffSelectionType.StaffOfStaffGroup:
                    // Group membership is resolved at the current time (ItensoDateUtils.Now), not
                    // at the calculation month, so staff who joined or left the group since then
                    // are taken as they stand now.
                    return await StaffGroupCoreBase.GetIdsOfAssignedStaffOfStaffGroupAsync(
                        staffSelection.StaffGroupId!.Value, ItensoDateUtils.Now, true, cancellationToken);
                default:
                    throw new NotSupportedException(
                        $"not implemented for {EnumUtils.GetNameOfValue(staffSelection.SelectionType)}");
            }
        }

        /// <summary>
        /// Loads staff records for the calculated ids and builds one result per returned StaffDto.
        /// The results follow the order StaffCore returns, not the order of staffToCalculate.
        /// </summary>
        protected async Task<IEnumerable<EvaluatedStaffOfExportDto>> GetEvaluatedStaffOfExportAsync(
            IEnumerable<StaffForExportCalculationBaseDto> staffToCalculate, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(staffToCalculate);

            // ToList materializes the ids once, so the Select is not re-run when StaffCore
            // enumerates them.
            IEnumerable<long> ids = staffToCalculate.Select(x => x.Id).ToList();

            IEnumerable<StaffDto> staffDtosList = await StaffCore.GetStaffAsync(ids, cancellationToken);

            IDictionary<long, string> staffNumbersForExport = GetStaffNumbersForExport(staffDtosList);

            IList<EvaluatedStaffOfExportDto> evaluatedStaffOfExportDtosList = new List<EvaluatedStaffOfExportDto>();

            foreach (StaffDto staffDto in staffDtosList)
            {
                // Single needs exactly one calculation entry per staff id; a duplicate or a
                // missing id throws.
                StaffForExportCalculationBaseDto staffForCalculation =
                    staffToCalculate.Single(x => x.Id == staffDto.Id);

                // All returns true for an empty sequence, so a staff member with no working days
                // counts as fully ignored.
                bool isFullyIgnored = staffForCalculation.WorkingDays.All(workingDay => workingDay.IsIgnored);

                // Distinct reduces the days to their set of validity types, and each type is then
                // mapped once. Only two types yield a reason. Days of Valid, NoShiftWorker and
                // WorkScheduleForContractIsNotAvailable give just
                // WorkScheduleForContractIsNotAvailable, so IsValid is false.
                IEnumerable<InvalidStaffOfExportReasonType> invalidityReasons = staffForCalculation.WorkingDays.
                    Select(workingDay => workingDay.Validity).Distinct().ToList().Select(validityType =>
                        MapExportSettingsForStaffAndWorkingDayValidityTypeToInvalidStaffOfExportReasonType(validityType))
                    .Where(invalidityReason => invalidityReason.HasValue).Select(invalidityReason => invalidityReason.Value)
                    .ToList();

                var validity = new ValidityOfStaffOfExportDto
                {
                    IsValid = invalidityReasons.Empty(),
                    InvalidityReasons = invalidityReasons
                };

                // Days without an export definition (null id, e.g. non-valid days) are skipped.
                // The remaining ids are deduplicated, so a month on one contract yields a single
                // id.
                IEnumerable<long> exportDefinitionIds =
                    staffForCalculation.WorkingDays?.Where(workingDay => workingDay.ExportDefinitionId.HasValue)
                        .Select(workingDay => workingDay.ExportDefinitionId!.Value).Distinct().ToList();

                IEnumerable<long> exportDefinitionIdsEnumerable = exportDefinitionIds ?? Enumerable.Empty<long>();

                var evaluatedStaffOfExportDto = new EvaluatedStaffOfExportDto
                {
                    Id = staffDto.Id,
                    Forename = staffDto.Forename,
                    Surname = staffDto.Surname,

                    OriginalStaffNumber = staffDto.StaffNumber,
                    StaffNumberForExport = staffNumbersForExport[staffDto.Id],

                    MonthDefinition = staffForCalculation.MonthDefinition,

                    IsFullyIgnored = isFullyIgnored,

                    Validity = validity,

                    ExportDefinitionIds = exportDefinitionIdsEnumerable
                };

                evaluatedStaffOfExportDtosList.Add(evaluatedStaffOfExportDto);
            }

            return evaluatedStaffOfExportDtosList;
        }

        /// <summary>
        /// Returns null for validity types that do not make a staff member invalid. Such days,
        /// including contracts set not to export, are left out of the invalidity reasons.
        /// </summary>
        private InvalidStaffOfExportReasonType? MapExportSettingsForStaffAndWorkingDayValidityTypeToInvalidStaffOfExportReasonType(
            ExportSettingsForStaffAndWorkingDayValidityType validityType)
        {
            switch (validityType)
            {
                case ExportSettingsForStaffAndWorkingDayValidityType.ContractWithoutExportDefinitionAssignedButShouldExport:
                    return InvalidStaffOfExportReasonType.ContractWithoutExportDefinitionAssigned;
                case ExportSettingsForStaffAndWorkingDayValidityType.WorkScheduleForContractIsNotAvailable:
                    return InvalidStaffOfExportReasonType.WorkScheduleForContractIsNotAvailable;
                case ExportSettingsForStaffAndWorkingDayValidityType.Valid:
                case ExportSettingsForStaffAndWorkingDayValidityType.NoAssignedContract:
                case ExportSettingsForStaffAndWorkingDayValidityType.ContractWithoutExportDefinitionAssigned:
                case ExportSettingsForStaffAndWorkingDayValidityType.NoAssignedShiftGroupForShiftSchedule:
                case ExportSettingsForStaffAndWorkingDayValidityType.InvalidAssignedShiftGroupForShiftSchedule:
                case ExportSettingsForStaffAndWorkingDayValidityType.NoShiftWorker:
                default:
                    return null;
            }
        }

        /// <summary>
        /// The checks run in order and the first match wins. AllStaffIgnored is tested before
        /// AreAllStaffInvalidOrIgnored, so when every staff member is ignored and both hold, the
        /// result is AllStaffIgnored rather than Failed. PartiallySuccessful is what remains when
        /// no check matches.
        /// </summary>
        protected ExportValidityType CalculateExportValidity(PayrollSystemExportDto payrollSystemExport)
        {
            CheckUtils.EnsureNotNull(payrollSystemExport);

            if (payrollSystemExport.IsAnyStaffValidAndAllValidOrIgnored)
                return ExportValidityType.Successful;

            if (payrollSystemExport.AreAllStaffIgnored)
                return ExportValidityType.AllStaffIgnored;

            if (payrollSystemExport.AreAllStaffInvalidOrIgnored)
                return ExportValidityType.Failed;

            return ExportValidityType.PartiallySuccessful;
        }

        /// <summary>
        /// Returns one frame from the earliest first day to the latest last day over all month
        /// definitions, or null when there are none. For example, months covering days 10–40 and
        /// 1–30 of a range give days 1–40.
        /// </summary>
        private IDateFrame GetRelevantWorkingDaysFromMonthDefinitions(IEnumerable<MonthDefinitionDto> monthDefinitions)
        {
            CheckUtils.EnsureNotNull(monthDefinitions);

            if (monthDefinitions != null && monthDefinitions.Empty())
                return null;

            Date minDate = monthDefinitions.Min(monthDefinition => monthDefinition.FirstDayOfMonth);
            Date maxDate = monthDefinitions.Max(monthDefinition => monthDefinition.LastDayOfMonth);

            return new DateFrame(minDate, maxDate);
        }

        /// <summary>
        /// For each month definition, keeps only that staff member's days that fall inside their
        /// own month. Days a staff member has outside the shared frame's part that belongs to them
        /// are dropped.
        /// </summary>
        private IEnumerable<EvaluatedWorkingDayDto> FilterForRelevantEvaluatedWorkingDays(
            IEnumerable<EvaluatedWorkingDayDto> evaluatedWorkingDays, IEnumerable<MonthDefinitionDto> monthDefinitions)
        {
            CheckUtils.EnsureNotNull(evaluatedWorkingDays, monthDefinitions);

            IList<EvaluatedWorkingDayDto> filteredEvaluatedWorkingDays = new List<EvaluatedWorkingDayDto>();

            // A staff member with more than one month definition would have days added once per
            // definition. GetStaffToCalculate's Single calls then throw on the duplicates.
            foreach (MonthDefinitionDto monthDefinition in monthDefinitions)
            {
                long staffId = monthDefinition.StaffId;
                IDateFrame monthAsDateFrame = monthDefinition.ToDateFrame();

                IEnumerable<EvaluatedWorkingDayDto> evaluatedWorkingDaysOfStaff = evaluatedWorkingDays.Where(
                    evaluatedWorkingDay =>
                        evaluatedWorkingDay.StaffId == staffId && monthAsDateFrame.Contains(evaluatedWorkingDay.Date));

                filteredEvaluatedWorkingDays.AddRange(evaluatedWorkingDaysOfStaff);
            }

            return filteredEvaluatedWorkingDays;
        }

        /// <summary>
        /// Combines, for every staff id and every day of its month, the evaluated day, the
        /// calculation base and the day's export validity into one
        /// StaffForExportCalculationBaseDto.
        /// </summary>
        private IEnumerable<StaffForExportCalculationBaseDto> GetStaffToCalculate(
            IEnumerable<long> staffIds,
            IEnumerable<MonthDefinitionDto> monthDefinitions,
            IEnumerable<EvaluatedWorkingDayDto> evaluatedWorkingDays,
            IEnumerable<WorkingDayCalculationBaseDto> calculationBases,
            ExportStartParametersDto startParameters)
        {
            CheckUtils.EnsureNotNull(staffIds, monthDefinitions, evaluatedWorkingDays, calculationBases, startParameters);

            // Caches export settings by contract id for the whole call, so each contract is looked
            // up once no matter how many days or staff use it. For example, two staff on the same
            // contract over 30 days each cause one lookup instead of 60.
            IDictionary<long, CommonExportSettingsOfContractDto> exportSettingsOfContractByContractIdDict =
                new Dictionary<long, CommonExportSettingsOfContractDto>();

            IList<StaffForExportCalculationBaseDto> staffToCalculate = new List<StaffForExportCalculationBaseDto>();

            foreach (long staffId in staffIds)
            {
                // Each staff id must have exactly one month definition. A staff member missing
                // from the dictionary of GetMonthDefinitionsAsDictionaryAsync makes Single throw here.
                MonthDefinitionDto monthDefinition =
                    monthDefinitions.Single(currentMonthDefinition => currentMonthDefinition.StaffId == staffId);

                IList<WorkingDayOfStaffForExportCalculationBaseDto> workingDays =
                    new List<WorkingDayOfStaffForExportCalculationBaseDto>();

                foreach (Date date in monthDefinition.ToDateFrame())
                {
                    // Single throws unless there is exactly one evaluated day for this staff and
                    // date. Every day of the month definition must have been evaluated, and the
                    // filtering in FilterForRelevantEvaluatedWorkingDays must not leave duplicates.
                    EvaluatedWorkingDayDto evaluatedWorkingDay = evaluatedWorkingDays.Single(evaluatedDay =>
                        evaluatedDay.StaffId == staffId && evaluatedDay.WorkingDayDefinition.Date == date);

                    // Needs exactly one calculation base for this staff and date among the
                    // unfiltered bases; none or more than one makes Single throw.
                    WorkingDayCalculationBaseDto calculationBase = calculationBases.Single(calculationBase =>
                        calculationBase.StaffId == staffId && calculationBase.WorkingDayDefinition.Date == date);

                    // Stays null for every non-Valid day, which makes ExportDefinitionId null
                    // below.
                    CommonExportSettingsOfContractDto exportSettingsOfContractDto = null;

                    ExportSettingsForStaffAndWorkingDayValidityType validityType;

                    // Each WorkingDayValidityType maps to an export validity. Only Valid days
                    // consult the contract's export settings. An unknown value throws rather than
                    // defaulting.
                    switch (calculationBase.WorkingDayDefinition.Validity)
                    {
                         case WorkingDayValidityType.Valid:
                             // Contract is read only in the Valid branch; other validity types may
                             // have no contract.
                             long contractId = calculationBase.WorkingDayDefinition.Contract.ContractId;

                             if (!exportSettingsOfContractByContractIdDict.TryGetValue(
                                     contractId, out exportSettingsOfContractDto))
                             {
                                 exportSettingsOfContractDto = ExportDefinitionsOfContractCore
                                     .GetExportSettingsOfContract(contractId, startParameters.PayrollSystemType);

                                 exportSettingsOfContractByContractIdDict[contractId] = exportSettingsOfContractDto;
                             }

                             // ShouldExport with a definition gives Valid. ShouldExport without
                             // one gives ContractWithoutExportDefinitionAssignedButShouldExport,
                             // which later becomes an invalidity reason. ShouldExport false gives
                             // ContractWithoutExportDefinitionAssigned, which does not.
                             if (exportSettingsOfContractDto.ShouldExport)
                                 validityType = exportSettingsOfContractDto.ExportDefinition != null
                                     ? ExportSettingsForStaffAndWorkingDayValidityType.Valid
                                     : ExportSettingsForStaffAndWorkingDayValidityType
                                         .ContractWithoutExportDefinitionAssignedButShouldExport;
                             else
                                 validityType =
                                     ExportSettingsForStaffAndWorkingDayValidityType
                                         .ContractWithoutExportDefinitionAssigned;
                             break;
                        case WorkingDayValidityType.ContractIsNotAvailable:
                            validityType = ExportSettingsForStaffAndWorkingDayValidityType.NoAssignedContract;
                            break;
                        case WorkingDayValidityType.WorkScheduleForContractIsNotAvailable:
                            validityType = ExportSettingsForStaffAndWorkingDayValidityType
                                .WorkScheduleForContractIsNotAvailable;
                            break;
                        case WorkingDayValidityType.NoAssignedShiftGroupForShiftSchedule:
                            validityType = ExportSettingsForStaffAndWorkingDayValidityType
                                .NoAssignedShiftGroupForShiftSchedule;
                            break;
                        case WorkingDayValidityType.InvalidAssignedShiftGroupForShiftSchedule:
                            validityType = ExportSettingsForStaffAndWorkingDayValidityType
                                .InvalidAssignedShiftGroupForShiftSchedule;
                            break;
                        case WorkingDayValidityType.NoShiftWorker:
                            validityType = ExportSettingsForStaffAndWorkingDayValidityType.NoShiftWorker;
                            break;
                        default:
                            throw new NotSupportedException(
                                $"not implemented for {calculationBase.WorkingDayDefinition.Validity}");
                    }

                    // Every day of the month gets an entry, including invalid days, so WorkingDays
                    // always covers the month definition's full range.
                    WorkingDayOfStaffForExportCalculationBaseDto workingDayOfStaff =
                        new WorkingDayOfStaffForExportCalculationBaseDto
                        {
                            WorkingDay = date,
                            EvaluatedWorkingDay = evaluatedWorkingDay,
                            WorkingDayCalculationBase = calculationBase,
                            ExportDefinitionId = exportSettingsOfContractDto?.ExportDefinition?.Id,
                            Validity = validityType
                        };

                    workingDays.Add(workingDayOfStaff);
                }

                var staff = new StaffForExportCalculationBaseDto
                {
                    Id = staffId,
                    WorkingDays = workingDays,
                    MonthDefinition = monthDefinition
                };

                staffToCalculate.Add(staff);
            }

            return staffToCalculate;
        }
    }
}
