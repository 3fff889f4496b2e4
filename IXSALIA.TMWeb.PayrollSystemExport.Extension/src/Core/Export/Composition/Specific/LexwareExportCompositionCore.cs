/*
 * Assembles the data for a Lexware payroll export for one calculation month.
 * PerformExportCompositionAsync validates the start parameters and loads a Lexware-specific
 * calculation base from the base class. It then attaches the Lexware export definitions referenced
 * by the staff's working days, and those definitions decide which wage types are listed in the
 * result. Staff evaluation and the calculation follow, and the result's validity is derived last
 * from the assembled export. Staff numbers come from the GetStaffNumbersForExport override, which
 * prefers a deviant staff number over the regular one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Interfaces.Calculation.Specific;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Interfaces.Contract;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Interfaces.Export.Composition.Specific;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Interfaces.ExportDefinition;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Interfaces.Staff;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Interfaces.WageType;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Calculation;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Calculation.Specific.Lexware;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Export.Composition;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Export.Composition.Specific.Lexware;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Export.StartParameters;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Calculation.WorkingDay;
using IXSALIA.TMWeb.TMWebCoreInterfaces.StaffManagement;
using IXSALIA.TMWeb.TMWebModel.Staff;


namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Export.Composition.Specific
{
    /// <summary>
    /// Extends the shared composition flow with Lexware export definitions, wage types and deviant
    /// staff numbers.
    /// </summary>
    public class LexwareExportCompositionCore : BaseExportCompositionCore, ILexwareExportCompositionCore
    {
        // --- members ---

        private readonly ILexwareCalculationCore lexwareCalculationCore;
        /// <summary>
        /// Loads one calculation-ready export definition per id in GetLexwareExportDefinitions.
        /// </summary>
        private readonly ILexwareExportDefinitionCore lexwareExportDefinitionCore;
        /// <summary>
        /// Resolves each wage type id collected from the export definitions into its full wage
        /// type.
        /// </summary>
        private readonly ILexwareWageTypeCore lexwareWageTypeCore;
        /// <summary>
        /// Answers, for a batch of staff ids, which staff carry a number that replaces their
        /// regular staff number.
        /// </summary>
        private readonly ILexwareDeviantStaffNumberCore lexwareDeviantStaffNumberCore;


        // --- constructor ---

        public LexwareExportCompositionCore(IStaffCore staffCore, 
                                    IStaffGroupCoreBase staffGroupCoreBase, 
                                    IContractAnalysisCore contractAnalysisCore, 
                                    IWorkingDayCalculationCompositionCore workingDayCalculationCompositionCore,
                                    IExportDefinitionsOfContractCore exportDefinitionsOfContractCore,
                                    ILexwareCalculationCore lexwareCalculationCore,
                                    ILexwareExportDefinitionCore lexwareExportDefinitionCore,
                                    ILexwareWageTypeCore lexwareWageTypeCore,
                                    ILexwareDeviantStaffNumberCore lexwareDeviantStaffNumberCore)
                : base(staffCore, 
                       staffGroupCoreBase, 
                       contractAnalysisCore, 
                       workingDayCalculationCompositionCore,
                       exportDefinitionsOfContractCore)
        {
            this.lexwareCalculationCore = lexwareCalculationCore;
            this.lexwareExportDefinitionCore = lexwareExportDefinitionCore;
            this.lexwareWageTypeCore = lexwareWageTypeCore;
            this.lexwareDeviantStaffNumberCore = lexwareDeviantStaffNumberCore;
        }


        // --- public methods ---

        public async Task<LexwareExportDto> PerformExportCompositionAsync(ExportStartParametersDto startParameters, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(startParameters);

            ValidateStartParameters(startParameters);
            
            // The type argument makes the base class produce a Lexware calculation base, whose
            // ExportDefinitions are still to be filled in the next step.
            var exportCalculationBase = await GetExportCalculationBaseAsync<LexwareExportCalculationBaseDto>(startParameters, cancellationToken);
            // Must run before the wage type evaluation and the calculation, because it sets
            // ExportDefinitions, which the wage type step reads from the calculation base.
            SetSpecificPropertiesOfCalculationBase(exportCalculationBase);

            // Stops before the staff evaluation and calculation once cancellation has been
            // requested during loading.
            cancellationToken.ThrowIfCancellationRequested();

            var evaluatedStaff = await GetEvaluatedStaffOfExportAsync(exportCalculationBase.Staff, cancellationToken);
            // Only wage types referenced by the monthly capturing definitions of the loaded export
            // definitions end up in the result.
            var evaluatedWageTypes = GetEvaluatedLodasWageTypesOfExport(exportCalculationBase.ExportDefinitions);
            
            cancellationToken.ThrowIfCancellationRequested();
            
            var calculatedExportData = lexwareCalculationCore.CalculateExportData(exportCalculationBase);

            var exportResult = new LexwareExportDto { CalculationResult = calculatedExportData, 
                                               CalculationMonth = startParameters.CalculationMonth, 
                                               Staff = evaluatedStaff,
                                               WageTypes = evaluatedWageTypes };

            // Runs last because it receives the fully populated result, including calculation,
            // staff and wage types.
            exportResult.Validity = CalculateExportValidity(exportResult);

            return exportResult;
        }


        // --- protected overwrites ---

        protected override IDictionary<long, string> GetStaffNumbersForExport(IEnumerable<StaffDto> staffDtos)
        {
            CheckUtils.EnsureNotNull(staffDtos);

            // Ids are gathered first so that the deviant numbers for all staff are fetched in a
            // single call.
            var staffIds = staffDtos.Select(staffDto => staffDto.Id).ToList();
            var deviantStaffNumbers = lexwareDeviantStaffNumberCore.GetDeviantStaffNumbers(staffIds);

            IDictionary<long, string> staffNumberMap = new Dictionary<long, string>();

            foreach (var staffDto in staffDtos)
            {
                // Single throws unless exactly one entry exists for the staff id, so the deviant
                // number core must return one entry per requested staff, even when there is no
                // deviant number.
                var deviantStaffNumberForStaff = deviantStaffNumbers.Single(deviantStaffNumber => deviantStaffNumber.StaffId == staffDto.Id);
                // A null deviant number falls back to the regular number: staff with StaffNumber
                // 1234 and a null entry maps to "1234", while an entry of "A-12" maps to "A-12".
                var staffNumber = deviantStaffNumberForStaff.DeviantStaffNumber ?? staffDto.StaffNumber.ToString();

                // Indexer assignment means a repeated staff id overwrites the earlier value
                // instead of throwing.
                staffNumberMap[staffDto.Id] = staffNumber;
            }

            return staffNumberMap;
        }


        // --- private methods ---

        private void SetSpecificPropertiesOfCalculationBase(LexwareExportCalculationBaseDto exportCalculationBase)
        {
            CheckUtils.EnsureNotNull(exportCalculationBase);

            // Collects each export definition id used on any working day of any staff; days
            // without a definition are skipped, so days carrying 5, null, 5 and 8 yield [5, 8].
            var exportDefinitionIds = exportCalculationBase.Staff.SelectMany(staffToCalculate => staffToCalculate.WorkingDays
                                                                                                              .Select(workingDay => workingDay.ExportDefinitionId))
                                                              .Where(exportDefinitionId => exportDefinitionId.HasValue)
                                                              .Select(exportDefinitionId => exportDefinitionId.Value)
                                                              .Distinct()
                                                              .ToList();

            exportCalculationBase.ExportDefinitions = GetLexwareExportDefinitions(exportDefinitionIds);
        }

        private IEnumerable<LexwareExportDefinitionForCalculationDto> GetLexwareExportDefinitions(IEnumerable<long> exportDefinitionIds)
        {
            CheckUtils.EnsureNotNull(exportDefinitionIds);

            IList<LexwareExportDefinitionForCalculationDto> lexwareExportDefinitions = new List<LexwareExportDefinitionForCalculationDto>();

            // Distinct here also protects callers that pass repeated ids, so each definition is
            // loaded only once, in order of first appearance.
            foreach (var exportDefinitionId in exportDefinitionIds.Distinct())
            {
                var lexwareExportDefinition = lexwareExportDefinitionCore.GetExportDefinitionForCalculation(exportDefinitionId);

                lexwareExportDefinitions.Add(lexwareExportDefinition);
            }

            return lexwareExportDefinitions;
        }
        private IEnumerable<EvaluatedLexwareWageTypeOfExportDto> GetEvaluatedLodasWageTypesOfExport(IEnumerable<LexwareExportDefinitionForCalculationDto> exportDefinitions)
        {
            CheckUtils.EnsureNotNull(exportDefinitions);

            // Export definitions without a monthly capturing definition contribute no ids instead
            // of failing.
            var timeSpanWageTypeIds = exportDefinitions.SelectMany(exportDefinition => exportDefinition.MonthlyCapturingDefinition?.TimeSpanWageTypes.Select(timeSpanWageType => timeSpanWageType.Id) ?? Enumerable.Empty<long>());
            var dayWageTypeIds = exportDefinitions.SelectMany(exportDefinition => exportDefinition.MonthlyCapturingDefinition?.DayWageTypes.Select(dayWageType => dayWageType.Id) ?? Enumerable.Empty<long>());

            
            // Time-span ids come first and duplicates keep their first position: time-span [3, 4]
            // and day [4, 9] give [3, 4, 9].
            var wageTypeIds = timeSpanWageTypeIds.Concat(dayWageTypeIds).Distinct().ToList();
            IList<EvaluatedLexwareWageTypeOfExportDto> evaluatedWageTypes = new List<EvaluatedLexwareWageTypeOfExportDto>();

            foreach (var wageTypeId in wageTypeIds)
            {
                // One lookup per distinct id, so the number of calls grows with the number of
                // referenced wage types.
                var lexwareWageType = lexwareWageTypeCore.GetLexwareWageType(wageTypeId);

                // Only id, name, kind and external id are carried into the export result.
                var evaluatedWageType = new EvaluatedLexwareWageTypeOfExportDto
                {
                    Id = lexwareWageType.Id,
                    Name = lexwareWageType.Name,
                    Kind = lexwareWageType.Kind,
                    ExternalId = lexwareWageType.ExternalId
                };

                evaluatedWageTypes.Add(evaluatedWageType);
            }

            return evaluatedWageTypes;
        }

    }
}
