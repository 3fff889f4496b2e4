/*
 * Builds the Dalug payroll export for one calculation month. It validates the start parameters,
 * requires a Dalug configuration, and loads the shared calculation base through the base class. It
 * then attaches the Dalug export definitions referenced by the staff's working days. From that
 * base it evaluates the staff and the wage types used by those definitions, runs the Dalug
 * calculation, and packs everything into a DalugExportDto whose validity is computed last. For
 * export staff numbers, a deviant staff number takes precedence over the staff record's own
 * number.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Interfaces.Calculation.Specific;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Interfaces.Configuration;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Interfaces.Contract;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Interfaces.Export.Composition.Specific;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Interfaces.ExportDefinition;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Interfaces.Staff;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Interfaces.WageType;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Calculation.Specific;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Calculation.Specific.Dalug;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Export.Composition;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Export.Composition.Specific.Dalug;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Export.StartParameters;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Calculation.WorkingDay;
using IXSALIA.TMWeb.TMWebCoreInterfaces.StaffManagement;
using IXSALIA.TMWeb.TMWebModel.Staff;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Export.Composition.Specific
{
    public class DalugExportCompositionCore : BaseExportCompositionCore, IDalugExportCompositionCore
    {
        private readonly IDalugCalculationCore dalugCalculationCore;
        private readonly IDalugExportDefinitionCore dalugExportDefinitionCore;
        private readonly IDalugConfigurationCore dalugConfigurationCore;
        private readonly IDalugWageTypeCore dalugWageTypeCore;
        private readonly IDalugDeviantStaffNumberCore dalugDeviantStaffNumberCore;


        #region Constructor

        public DalugExportCompositionCore(IStaffCore staffCore,
            IStaffGroupCoreBase staffGroupCoreBase,
            IContractAnalysisCore contractAnalysisCore,
            IWorkingDayCalculationCompositionCore workingDayCalculationCompositionCore,
            IExportDefinitionsOfContractCore exportDefinitionsOfContractCore,
            IDalugCalculationCore dalugCalculationCore,
            IDalugExportDefinitionCore dalugExportDefinitionCore,
            IDalugConfigurationCore dalugConfigurationCore,
            IDalugWageTypeCore dalugWageTypeCore,
            IDalugDeviantStaffNumberCore dalugDeviantStaffNumberCore) : base(staffCore, staffGroupCoreBase, contractAnalysisCore, workingDayCalculationCompositionCore, exportDefinitionsOfContractCore)
        {
            this.dalugCalculationCore = dalugCalculationCore;
            this.dalugExportDefinitionCore = dalugExportDefinitionCore;
            this.dalugConfigurationCore = dalugConfigurationCore;
            this.dalugWageTypeCore = dalugWageTypeCore;
            this.dalugDeviantStaffNumberCore = dalugDeviantStaffNumberCore;
        }

        #endregion


        #region Methods

        /// <summary>
        /// Runs the whole composition in a fixed order, and returns the DTO only after its validity
        /// has been set.
        /// </summary>
        public async Task<DalugExportDto> PerformExportCompositionAsync(ExportStartParametersDto startParameters, CancellationToken cancellationToken = default)
        {
            ValidateStartParameters(startParameters);

            var dalugConfiguration = dalugConfigurationCore.GetConfiguration();
            // A missing configuration aborts the export before any staff or working-day data is
            // loaded.
            if (dalugConfiguration == null)
            {
                throw new System.InvalidOperationException("configuration for dalug is not set");
            }

            var exportCalculationBase = await GetExportCalculationBaseAsync<DalugExportCalculationBaseDto>(startParameters, cancellationToken);

            // This must run before the wage-type evaluation and the calculation, because both of
            // them read the ExportDefinitions that this step fills in.
            SetSpecificPropertiesOfCalculationBase(exportCalculationBase);

            // Cancellation is only checked between steps; the synchronous calls that follow do not
            // observe the token.
            cancellationToken.ThrowIfCancellationRequested();

            var evaluatedStaffOfExport = await GetEvaluatedStaffOfExportAsync(exportCalculationBase.Staff, cancellationToken);

            var evaluatedDalugWageTypeOfExport = GetEvaluatedDalugWageTypesOfExport(exportCalculationBase.ExportDefinitions);

            cancellationToken.ThrowIfCancellationRequested();

            var calculatedDalugExport = dalugCalculationCore.CalculateExportData(exportCalculationBase);

            var result = new DalugExportDto()
            {
                CalculationResult = calculatedDalugExport,
                CalculationMonth = startParameters.CalculationMonth,
                Staff = evaluatedStaffOfExport,
                WageTypes = evaluatedDalugWageTypeOfExport,
                DalugConfiguration = dalugConfiguration
            };

            // Validity is set last because it is computed from the fully populated result.
            result.Validity = CalculateExportValidity(result);

            return result;
        }

        /// <summary>
        /// Fetches the deviant numbers for all staff in one call, then picks one number per staff
        /// id.
        /// </summary>
        protected override IDictionary<long, string> GetStaffNumbersForExport(IEnumerable<StaffDto> staffDtos)
        {
            CheckUtils.EnsureNotNull(staffDtos);

            var staffIds = staffDtos.Select(staffDto => staffDto.Id).ToList();

            var deviantStaffNumbers = dalugDeviantStaffNumberCore.GetDeviantStaffNumbers(staffIds);

            var staffNumbers = new Dictionary<long, string>();
            foreach (var staffDto in staffDtos)
            {
                // Single throws when the deviant list has no entry, or more than one entry, for a
                // staff id. So the deviant core must return exactly one entry per id, even when
                // that staff member has no deviant number.
                var deviantStaffNumberDto = deviantStaffNumbers.Single(deviantStaffNumber => deviantStaffNumber.StaffId == staffDto.Id);
                
                // For example, StaffNumber 1234 with a null DeviantStaffNumber yields "1234", and
                // a deviant number of 99 yields "99". The indexer overwrites on a repeated staff
                // id instead of throwing.
                staffNumbers[staffDto.Id] = deviantStaffNumberDto.DeviantStaffNumber?.ToString() ?? staffDto.StaffNumber.ToString();
            }

            return staffNumbers;
        }

        private void SetSpecificPropertiesOfCalculationBase(DalugExportCalculationBaseDto exportCalculationBase)
        {
            CheckUtils.EnsureNotNull(exportCalculationBase);

            // Gathers each export definition id used on any working day and skips days without
            // one. For example, days with ids 3, null, 3 and 5 give [3, 5].
            var exportDefinitionIds = exportCalculationBase.Staff
                .SelectMany(staffToCalculate => staffToCalculate.WorkingDays)
                .Select(workingDay => workingDay.ExportDefinitionId)
                .Where(exportDefinitionId => exportDefinitionId.HasValue)
                .Select(exportDefinitionId => exportDefinitionId.Value)
                .Distinct()
                .ToList();

            exportCalculationBase.ExportDefinitions = GetDalugExportDefinitions(exportDefinitionIds);
        }

        private IEnumerable<DalugExportDefinitionForCalculationDto> GetDalugExportDefinitions(IEnumerable<long> exportDefinitionIds)
        {
            CheckUtils.EnsureNotNull(exportDefinitionIds);

            var exportDefinitions = new List<DalugExportDefinitionForCalculationDto>();

            // Distinct means each definition is fetched once, even if the caller passes
            // duplicates. The result keeps the order of each id's first occurrence.
            foreach (var exportDefinitionId in exportDefinitionIds.Distinct())
            {
                // One lookup is made per id, and the returned definition is added as it is.
                var exportDefinition = dalugExportDefinitionCore.GetExportDefinitionForCalculation(exportDefinitionId);
                
                exportDefinitions.Add(exportDefinition);
            }
            
            return exportDefinitions;
        }

        private IEnumerable<EvaluatedDalugWageTypeOfExportDto> GetEvaluatedDalugWageTypesOfExport(IEnumerable<DalugExportDefinitionForCalculationDto> exportDefinitions)
        {
            CheckUtils.EnsureNotNull(exportDefinitions);

            // A definition with no MonthlyCapturingDefinition, or with a null wage type list,
            // contributes no ids instead of throwing. Both queries are lazy and only run at the
            // ToList below.
            var timeSpanWageTypeIds = exportDefinitions.SelectMany(exportDefinition => exportDefinition.MonthlyCapturingDefinition?.TimeSpanWageTypes?.Select(timeSpanWageType => timeSpanWageType.Id) ?? Enumerable.Empty<long>());
            var dayWageTypeIds = exportDefinitions.SelectMany(exportDefinition => exportDefinition.MonthlyCapturingDefinition?.DayWageTypes?.Select(dayWageType => dayWageType.Id) ?? Enumerable.Empty<long>());
            // A wage type listed both as a time span type and as a day type, or by several
            // definitions, is looked up only once.
            var wageTypeIds = timeSpanWageTypeIds.Concat(dayWageTypeIds).Distinct().ToList();

            var evaluatedWageTypesOfExport = new List<EvaluatedDalugWageTypeOfExportDto>();
            foreach (var wageTypeId in wageTypeIds)
            {
                // One lookup is made per distinct id; only Id, Name, Kind and ExternalId are
                // copied into the export DTO.
                var wageType = dalugWageTypeCore.GetDalugWageType(wageTypeId);

                var evaluatedWageTypeOfExport = new EvaluatedDalugWageTypeOfExportDto()
                {
                    Id = wageType.Id,
                    Name = wageType.Name,
                    Kind = wageType.Kind,
                    ExternalId = wageType.ExternalId
                };
                evaluatedWageTypesOfExport.Add(evaluatedWageTypeOfExport);
            }

            return evaluatedWageTypesOfExport;
        }


        #endregion
    }
}
