/*
 * Builds the Lodas payroll export for one calculation month and also decides which staff number
 * each employee carries in it. PerformExportCompositionAsync checks the start parameters and loads
 * the configuration before any staff data is read. It then takes the calculation base from the
 * base class and fills in the export definitions referenced by the staff's working days. The wage
 * types are derived from those definitions, the calculation core runs on the completed base, and
 * everything is packed into a LodasExportDto whose validity is computed last.
 * GetStaffNumbersForExport overrides the base hook and prefers a deviant staff number over the
 * regular one.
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
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Calculation.Specific.Lodas;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Configuration.Lodas;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Export.Composition;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Export.Composition.Specific.Lodas;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Export.StartParameters;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Staff;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.WageType.Lodas;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Calculation.WorkingDay;
using IXSALIA.TMWeb.TMWebCoreInterfaces.StaffManagement;
using IXSALIA.TMWeb.TMWebModel.Staff;

#pragma warning disable 1591

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Export.Composition.Specific
{

  public class LodasExportCompositionCore : BaseExportCompositionCore, ILodasExportCompositionCore
  {
    private readonly ILodasCalculationCore lodasCalculationCore;
    private readonly ILodasExportDefinitionCore lodasExportDefinitionCore;
    private readonly ILodasConfigurationCore lodasConfigurationCore;
    private readonly ILodasWageTypeCore lodasWageTypeCore;
    private readonly ILodasDeviantStaffNumberCore lodasDeviantStaffNumberCore;

    public LodasExportCompositionCore(IStaffCore staffCore, IStaffGroupCoreBase staffGroupCoreBase,
      IContractAnalysisCore contractAnalysisCore, IWorkingDayCalculationCompositionCore workingDayCalculationCompositionCore,
      IExportDefinitionsOfContractCore exportDefinitionsOfContractCore, ILodasCalculationCore lodasCalculationCore,
      ILodasExportDefinitionCore lodasExportDefinitionCore,
      ILodasConfigurationCore lodasConfigurationCore, ILodasWageTypeCore lodasWageTypeCore,
      ILodasDeviantStaffNumberCore lodasDeviantStaffNumberCore)
        : base(
            staffCore, staffGroupCoreBase, contractAnalysisCore, workingDayCalculationCompositionCore,
            exportDefinitionsOfContractCore)
    {
      this.lodasCalculationCore = lodasCalculationCore;
      this.lodasExportDefinitionCore = lodasExportDefinitionCore;
      this.lodasConfigurationCore = lodasConfigurationCore;
      this.lodasWageTypeCore = lodasWageTypeCore;
      this.lodasDeviantStaffNumberCore = lodasDeviantStaffNumberCore;
    }

    /// <summary>
    /// The steps run in a fixed order because later steps read what earlier ones set. The wage
    /// types and the calculation both depend on the export definitions that
    /// SetSpecificPropertiesOfCalculationBase stores on the calculation base, so that call must
    /// come before them.
    /// </summary>
    public async Task<LodasExportDto> PerformExportCompositionAsync(ExportStartParametersDto startParameters, CancellationToken cancellationToken = default)
    {
      CheckUtils.EnsureNotNull(startParameters);
      ValidateStartParameters(startParameters);

      // A missing configuration stops the export with InvalidOperationException before any
      // calculation base or staff data is fetched.
      GetLodasConfigurationDto dalugConfiguration = lodasConfigurationCore.GetConfiguration();
      if (dalugConfiguration == null)
      {
        throw new System.InvalidOperationException("configuration for dalug is not set");
      }

      var exportCalculationBase = await GetExportCalculationBaseAsync<LodasExportCalculationBaseDto>(startParameters, cancellationToken);
        // Stores ExportDefinitions on the calculation base; GetEvaluatedLodasWageTypesOfExport and
        // CalculateExportData below both read them.
        SetSpecificPropertiesOfCalculationBase(exportCalculationBase);
      cancellationToken.ThrowIfCancellationRequested();

      IEnumerable<EvaluatedStaffOfExportDto> evaluatedStaffOfExport = await GetEvaluatedStaffOfExportAsync(exportCalculationBase.Staff, cancellationToken);
      IEnumerable<EvaluatedLodasWageTypeOfExportDto> evaluatedWageTypes = GetEvaluatedLodasWageTypesOfExport(exportCalculationBase.ExportDefinitions);

      // The synchronous wage-type lookup and calculation take no token, so this check is the last
      // point at which cancellation stops the export before the calculation.
      cancellationToken.ThrowIfCancellationRequested();
      CalculatedLodasExportDto calculationResult = lodasCalculationCore.CalculateExportData(exportCalculationBase);

      var exportResult = new LodasExportDto()
      {
        CalculationResult = calculationResult,
        CalculationMonth = startParameters.CalculationMonth,
        Staff = evaluatedStaffOfExport,
        WageTypes = evaluatedWageTypes,
        LodasConfiguration = dalugConfiguration
      };

      // Validity is set after the object is built because CalculateExportValidity takes the
      // assembled result as its input.
      exportResult.Validity = CalculateExportValidity(exportResult);

      return exportResult;
    }

    /// <summary>
    /// Maps each staff id to the number written into the export. For example, staff 7 with
    /// StaffNumber 1001 and DeviantStaffNumber 55 maps to "55"; with no deviant number it maps to
    /// "1001".
    /// </summary>
    protected override IDictionary<long, string> GetStaffNumbersForExport(IEnumerable<StaffDto> staffDtos)
    {
      CheckUtils.EnsureNotNull(staffDtos);

      // The ids are materialized once so the deviant-number core receives a fixed list instead of
      // a query over staffDtos.
      IEnumerable<long> staffIds = staffDtos.Select(staffDto => staffDto.Id).ToList();
      IEnumerable<LodasDeviantStaffNumberDto> deviantStaffNumbers = lodasDeviantStaffNumberCore.GetDeviantStaffNumbers(staffIds);

      IDictionary<long, string> staffNumbersForExport = new Dictionary<long, string>();
      foreach (StaffDto staffDto in staffDtos)
      {
        // Single requires exactly one deviant entry per staff id and throws
        // InvalidOperationException if the core returned none or several for this id.
        LodasDeviantStaffNumberDto deviantStaffNumberDto =
          deviantStaffNumbers.Single(deviantStaffNumber => deviantStaffNumber.StaffId == staffDto.Id);

        string staffNumberForExport = deviantStaffNumberDto.DeviantStaffNumber.HasValue
          ? deviantStaffNumberDto.DeviantStaffNumber.Value.ToString()
          : staffDto.StaffNumber.ToString();

        // The indexer overwrites instead of throwing, so a staff id that appears twice in the
        // input keeps the value from its last occurrence.
        staffNumbersForExport[staffDto.Id] = staffNumberForExport;
      }

      return staffNumbersForExport;
    }

    private void SetSpecificPropertiesOfCalculationBase(LodasExportCalculationBaseDto exportCalculationBase)
    {
      CheckUtils.EnsureNotNull(exportCalculationBase);

      // Collects the export definition ids used by any working day, skips days without one and
      // keeps each id once. For example, days with ids 3, null, 3 and 5 give [3, 5].
      IEnumerable<long> distinctExportDefinitionIds = exportCalculationBase.Staff
        .SelectMany(staffToCalculate => staffToCalculate.WorkingDays
          .Select(workingDay => workingDay.ExportDefinitionId))
        .Where(exportDefinitionId => exportDefinitionId.HasValue)
        .Select(exportDefinitionId => exportDefinitionId.Value)
        .Distinct()
        .ToList();

        exportCalculationBase.ExportDefinitions = GetLodasExportDefinitions(distinctExportDefinitionIds);
    }

    /// <summary>
    /// Loads one calculation definition per id, in the order of the ids. Distinct here also guards
    /// callers that pass repeated ids, so each definition is fetched only once.
    /// </summary>
    private IEnumerable<LodasExportDefinitionForCalculationDto> GetLodasExportDefinitions(IEnumerable<long> exportDefinitionIds)
    {
      CheckUtils.EnsureNotNull(exportDefinitionIds);

      IList<LodasExportDefinitionForCalculationDto> exportDefinitions = new List<LodasExportDefinitionForCalculationDto>();
      foreach (long exportDefinitionId in exportDefinitionIds.Distinct())
      {
        LodasExportDefinitionForCalculationDto exportDefinition = lodasExportDefinitionCore.GetExportDefinitionForCalculation(exportDefinitionId);
        exportDefinitions.Add(exportDefinition);
      }

      return exportDefinitions;
    }

    /// <summary>
    /// Combines the time-span and day wage types of all monthly capturing definitions. A definition
    /// with no monthly capturing definition, or with a null list, contributes nothing through the
    /// null-conditional and the Empty fallback.
    /// </summary>
    private IEnumerable<EvaluatedLodasWageTypeOfExportDto> GetEvaluatedLodasWageTypesOfExport(IEnumerable<LodasExportDefinitionForCalculationDto> exportDefinitions)
    {
      CheckUtils.EnsureNotNull(exportDefinitions);

      // extra variables for readability
      IEnumerable<long> timeSpanWageTypeIds = exportDefinitions
        .SelectMany(exportDefinition => exportDefinition.MonthlyCapturingDefinition?.TimeSpanWageTypes?.Select(timeSpanWageType => timeSpanWageType.Id)
                                        ?? Enumerable.Empty<long>());

      IEnumerable<long> dayWageTypeIds = exportDefinitions
        .SelectMany(exportDefinition => exportDefinition.MonthlyCapturingDefinition?.DayWageTypes?.Select(dayWageType => dayWageType.Id)
                                        ?? Enumerable.Empty<long>());

      // Keeps each wage type id once, with time-span ids first. For example, time-span ids [1, 2]
      // and day ids [2, 4] give [1, 2, 4].
      var distinctWageTypeIds = timeSpanWageTypeIds
        .Concat(dayWageTypeIds)
        .Distinct()
        .ToList();

      IList<EvaluatedLodasWageTypeOfExportDto> evaluatedWageTypes = new List<EvaluatedLodasWageTypeOfExportDto>();
      foreach (long wageTypeId in distinctWageTypeIds)
      {
        // There is one lookup per distinct wage type. Only Id, Name, Kind and ExternalId are
        // copied into the export entry.
        LodasWageTypeDto lodasWageType = lodasWageTypeCore.GetLodasWageType(wageTypeId);

        var evaluatedLodasWageType = new EvaluatedLodasWageTypeOfExportDto()
        {
          Id = lodasWageType.Id,
          Name = lodasWageType.Name,
          Kind = lodasWageType.Kind,
          ExternalId = lodasWageType.ExternalId,
        };

        evaluatedWageTypes.Add(evaluatedLodasWageType);
      }

      return evaluatedWageTypes;
    }
  }

}

#pragma warning restore 1591
