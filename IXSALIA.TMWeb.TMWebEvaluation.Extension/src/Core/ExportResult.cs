/*
 * Collects the outcome of an export and turns it into an ExportResultDto. Callers add export-wide
 * error types, register staff, then attach error and validity-detail types to registered staff by
 * Id. ToExportResultDto first builds one result per staff entry, then derives the export-wide
 * error list from those results, then picks Successful, Failed or PartiallySuccessful from both.
 * Nothing is cached, so every conversion reflects the state at the time of the call.
 */
using System.Collections.Generic;
using System.Linq;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebExporter.Model.Common;
using IXSALIA.TMWeb.TMWebExporter.Model.Result;
using IXSALIA.TMWeb.TMWebExporter.Model.Result.StaffInfo;
using IXSALIA.TMWeb.TMWebModel.Staff;

namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.Core
{
  public partial class ExportResult
  {
    /// <summary>
    /// Export-wide error types added directly by callers, separate from those derived from staff
    /// failures.
    /// </summary>
    private readonly IList<OverallErrorType> overallErrorTypes = new List<OverallErrorType>();
    /// <summary>
    /// Converted staff entries in registration order, which also sets the order of the StaffInfo
    /// results.
    /// </summary>
    private readonly IList<StaffInformationDto> staff = new List<StaffInformationDto>();
    /// <summary>
    /// Keyed by the Id passed to AddStaff, which creates an empty list per staff so later lookups
    /// can index directly.
    /// </summary>
    private readonly IDictionary<long, IList<StaffInfoErrorType>> errorTypesPerStaff = new Dictionary<long, IList<StaffInfoErrorType>>();
    private readonly IDictionary<long, IList<StaffInfoValidityDetailType>> validityDetailTypesPerStaff = new Dictionary<long, IList<StaffInfoValidityDetailType>>();


    public ExportResult()
    {
    } // ctor


    /// <summary>
    /// Rebuilds the whole DTO on every read.
    /// </summary>
    public bool WasFullySuccessful => ToExportResultDto().Overall == OverallResultType.Successful;


    public void AddOverallErrorType(OverallErrorType overallErrorType)
    {
      this.overallErrorTypes.Add(overallErrorType);
    } // AddOverallErrorType


    public void AddOverallErrorTypes(params OverallErrorType[] overallErrorTypes)
    {
      CheckUtils.EnsureNotNull(overallErrorTypes);
      this.overallErrorTypes.AddDistinctRange(overallErrorTypes);
    } // AddOverallErrorTypes


    public void AddStaff(StaffDto staffDto)
    {
      CheckUtils.EnsureNotNull(staffDto);
      var staffInformationDto = ExportDtoConversionUtils.ToStaffInformationDto(staffDto);

      this.staff.Add(staffInformationDto);

      // Dictionary.Add throws ArgumentException for an Id already present, and by then the
      // converted entry has already been appended to staff.
      this.errorTypesPerStaff.Add(staffDto.Id, new List<StaffInfoErrorType>());
      this.validityDetailTypesPerStaff.Add(staffDto.Id, new List<StaffInfoValidityDetailType>());
    } // AddStaff


    /// <summary>
    /// The staffId must already be registered through AddStaff, otherwise the dictionary indexer
    /// throws KeyNotFoundException; the same holds for AddValidityDetailsForStaff.
    /// </summary>
    public void AddErrorTypesForStaff(long staffId, params StaffInfoErrorType[] errorTypes)
    {
      CheckUtils.EnsureNotNull(errorTypes);
      this.errorTypesPerStaff[staffId].AddRange(errorTypes);
    } // AddErrorTypesForStaff


    public void AddValidityDetailsForStaff(long staffId, params StaffInfoValidityDetailType[] validityDetailTypes)
    {
      CheckUtils.EnsureNotNull(validityDetailTypes);
      this.validityDetailTypesPerStaff[staffId].AddRange(validityDetailTypes);
    } // AddValidityDetailsForStaff


    public ExportResultDto ToExportResultDto()
    {
      // Staff results come first because both following steps read their WasSuccessful flags.
      var staffInfoResults = GenerateStaffInfoResults();
      var overallErrorTypes = CalculateOverallErrorTypes(staffInfoResults);
      var overall = CalculateOverallResultType(overallErrorTypes, staffInfoResults);

      return new ExportResultDto
      {
        Overall = overall,
        ErrorTypes = overallErrorTypes,
        StaffInfo = staffInfoResults
      };
    } // ToExportResultDto


    private IEnumerable<StaffInfoResultDto> GenerateStaffInfoResults()
    {
      IList<StaffInfoResultDto> staffInfoResults = new List<StaffInfoResultDto>();

      foreach (var staffInformationDto in this.staff)
      {
        // Looks up by the Id of the converted entry, which must match the key registered from
        // staffDto.Id in AddStaff.
        var errorTypes = this.errorTypesPerStaff[staffInformationDto.Id];
        var validityDetailTypes = this.validityDetailTypesPerStaff[staffInformationDto.Id];
        var staffInfoResult = new StaffInfoResultDto
        {
          Staff = staffInformationDto,
          ErrorTypes = errorTypes,
          ValidityDetails = validityDetailTypes,
          WasSuccessful = errorTypes.Empty()
        };
        staffInfoResults.Add(staffInfoResult);
      }

      return staffInfoResults;
    } // GenerateStaffInfoResults


    private IEnumerable<OverallErrorType> CalculateOverallErrorTypes(IEnumerable<StaffInfoResultDto> staffInfoResults)
    {
      CheckUtils.EnsureNotNull(staffInfoResults);

      IList<OverallErrorType> errorTypes = new List<OverallErrorType>();

      errorTypes.AddRange(this.overallErrorTypes);

      // One failed staff entry is enough to add StaffInfoExecutionFailed, and it is added only
      // once however many fail.
      if (staffInfoResults.Any(staffInfoResult => !staffInfoResult.WasSuccessful))
      {
        errorTypes.Add(OverallErrorType.StaffInfoExecutionFailed);
      }

      errorTypes.AddDistinctRange(this.overallErrorTypes);

      return errorTypes;
    } // CalculateOverallErrorTypes


    private OverallResultType CalculateOverallResultType(IEnumerable<OverallErrorType> overallErrorTypes, IEnumerable<StaffInfoResultDto> staffInfoResults)
    {
      CheckUtils.EnsureNotNull(overallErrorTypes, staffInfoResults);

      // With no export-wide errors and every staff entry successful, the list is empty and the
      // export counts as Successful.
      if (overallErrorTypes.Empty())
      {
        return OverallResultType.Successful;
      }

      // Error types marking a failed execution take precedence over the staff-based check below.
      var hasErrorTypeForFailedResult = GetOverallErrorTypeIndicatingFailedExecution().Any(errorTypeForFailed => overallErrorTypes.Contains(errorTypeForFailed));

      if (hasErrorTypeForFailedResult)
      {
        return OverallResultType.Failed;
      }

      // Every staff entry failing counts as a failed export, even with no export-wide error. For
      // example, 3 of 3 staff with errors gives Failed, but 1 of 3 gives PartiallySuccessful. With
      // no staff at all, StaffInfoExecutionFailed is never added, so this branch is not reached.
      var onlyFailedStaffWithoutSpecificErrors = overallErrorTypes.Contains(OverallErrorType.StaffInfoExecutionFailed)
                                                 && staffInfoResults.All(staffInfoResult => !staffInfoResult.WasSuccessful);

      if (onlyFailedStaffWithoutSpecificErrors)
      {
        return OverallResultType.Failed;
      }

      // For example, staff A without errors and staff B with one gives StaffInfoExecutionFailed
      // only, not all staff failed, so PartiallySuccessful, unless that type is among those
      // marking failure.
      return OverallResultType.PartiallySuccessful;
    } // CalculateOverallResultType
  } // class ExportResult
} // namespace
