using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.TMWeb.TMWebException;
using IXSALIA.TMWeb.TMWebModel.Calculation;
using IXSALIA.TMWeb.TMWebModel.Calculation.Month;
using IXSALIA.TMWeb.TMWebModel.Calculation.WorkingDay;
using IXSALIA.TMWeb.TMWebModel.Contract;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebCoreInterfaces
{
  /// <summary>
  /// Reads working day and month definitions derived from contract assignments and validates
  /// working days against them.
  /// </summary>
  public interface IContractAnalysisCore
  {
    #region IDataBaseOperations

    #region working day definition

    /// <summary>
    /// Returns working day definitions for each requested staff member over the given dates.
    /// </summary>
    Task<IEnumerable<WorkingDayDefinitionDto>> GetWorkingDayDefinitionsAsync(
      IEnumerable<long> staffIds,
      IDateFrame dates,
      CancellationToken cancellationToken = default);

    Task<IEnumerable<WorkingDayDefinitionDto>> GetWorkingDayDefinitionsAsync(
      long staffId, 
      IDateFrame dates,
      CancellationToken cancellationToken = default);

    Task<WorkingDayDefinitionDto> GetWorkingDayDefinitionAsync(
      long staffId,
      Date calendarDay,
      CancellationToken cancellationToken = default);

    /// <summary>
    /// A timestamp can belong to a working day that starts on an earlier calendar date, so the
    /// result is not simply the timestamp's date. Null means no working day was found.
    /// </summary>
    Task<Date?> GetWorkingDayOfTimestampAsync(
      long staffId,
      DateTime timestamp,
      CancellationToken cancellationToken = default);

    /// <summary>
    /// Keyed by staff id; a staff member whose timestamp has no working day maps to null.
    /// </summary>
    Task<IDictionary<long, Date?>> GetWorkingDayOfTimestampAsync(
      IEnumerable<long> staffIds,
      DateTime timestamp,
      CancellationToken cancellationToken = default);

    Task<WorkingDayDefinitionDto> GetWorkingDayDefinitionOfTimestampAsync(
      long staffId,
      DateTime timestamp,
      CancellationToken cancellationToken = default);

    Task<IEnumerable<WorkingDayDefinitionDto>> GetWorkingDayDefinitionsOfTimestampAsync(
      IEnumerable<long> staffIds,
      DateTime timestamp,
      CancellationToken cancellationToken = default);

    #endregion working day definition

    /// <summary>
    /// Adjust working day definitions until they do not overlap in their validity time periods anymore.
    /// Sort by validity start. Then, when having identical validity start times, sort by validity end. 
    /// </summary>
    /// <param name="workingDayDefinitions">List of working day definitions.</param>
    void AdjustWorkingDayDefinitionsForOverlappingValidityTimePeriods(
      IEnumerable<WorkingDayDefinitionDto> workingDayDefinitions);

    /// <summary>
    /// Returns working day ranges of the given staff over the requested frame of working days.
    /// </summary>
    Task<IEnumerable<WorkingDayRange>> GetWorkingDayRangesAsync(
      IEnumerable<long> staffIds,
      IDateFrame workingDays,
      CancellationToken cancellationToken = default);

    #endregion

    #region IBusinessOperations

    #region working day validation

    /// <summary>
    /// Gets exception for invalid working day definition.
    /// </summary>
    /// <param name="workingDayDefinition">Working day definition to check.</param>
    /// <param name="isWorkingDayWithoutContractValid">Is "working day without contract" considered valid?</param>
    /// <param name="cancellationToken">Cancellation token.</param>
    /// <returns>Exception for invalid or <c>null</c> if valid.</returns>
    Task<TMWebBaseException?> GetExceptionForInvalidWorkingDayDefinitionAsync(
      WorkingDayDefinitionDto workingDayDefinition,
      bool isWorkingDayWithoutContractValid = false,
      CancellationToken cancellationToken = default);

    /// <summary>
    /// Throwing counterpart of the exception getter: it fails when the definition is invalid
    /// instead of returning the exception.
    /// </summary>
    Task CheckWorkingDayDefinitionAsync(
      WorkingDayDefinitionDto workingDayDefinition,
      bool isWorkingDayWithoutContractValid = false,
      CancellationToken cancellationToken = default);

    Task CheckWorkingDayDefinitionsAsync(
      IEnumerable<WorkingDayDefinitionDto> workingDayDefinitions,
      bool isWorkingDayWithoutContractValid = false,
      CancellationToken cancellationToken = default);

    /// <summary>
    /// Checks the working day of one staff member on the given date. With
    /// isWorkingDayWithoutContractValid left false, a day without a contract counts as invalid.
    /// </summary>
    Task CheckWorkingDayAsync(
      long staffId,
      Date date,
      bool isWorkingDayWithoutContractValid = false,
      CancellationToken cancellationToken = default);

    /// <summary>
    /// Returns the exception that the check would throw, or null when the day is valid.
    /// </summary>
    Task<TMWebBaseException?> GetExceptionForInvalidWorkingDayAsync(
      long staffId,
      Date date,
      bool isWorkingDayWithoutContractValid = false,
      CancellationToken cancellationToken = default);

    #endregion
    #region calculation month

    /// <summary>
    /// Returns the widest frame of dates the month may cover. With deviant month definitions
    /// configured, this can extend past the calendar month.
    /// </summary>
    IDateFrame GetPossibleDatesOfCalculationMonth(
      CalculationMonthDto calculationMonth);

    IDateFrame GetPossibleDatesOfCalculationMonths(
      CalculationMonthRangeDto calculationMonths);

    IDateFrame GetPossibleDatesOfCalculationMonths(
      IDateFrame dates);

    /// <summary>
    /// Pure computation from preloaded definitions, keyed first by staff id and then by month. The
    /// definitions must cover the range, or months come out incomplete.
    /// </summary>
    IDictionary<long, IDictionary<CalculationMonthDto, MonthDefinitionDto>> GetMonthDefinitionsAsDictionary(
      CalculationMonthRangeDto calculationMonths,
      IEnumerable<WorkingDayDefinitionDto> workingDayDefinitions);

    IEnumerable<MonthDefinitionDto> GetMonthDefinitions(
      CalculationMonthRangeDto calculationMonths,
      IEnumerable<WorkingDayDefinitionDto> workingDayDefinitions);

    /// <summary>
    /// Loads the working day definitions for the staff before building the same dictionary.
    /// </summary>
    Task<IDictionary<long, IDictionary<CalculationMonthDto, MonthDefinitionDto>>> GetMonthDefinitionsAsDictionaryAsync(
      CalculationMonthRangeDto calculationMonths,
      IEnumerable<long> staffIds,
      CancellationToken cancellationToken = default);

    Task<IEnumerable<MonthDefinitionDto>> GetMonthDefinitionsAsync(
      CalculationMonthRangeDto calculationMonths,
      IEnumerable<long> staffIds,
      CancellationToken cancellationToken = default);

    Task<IDictionary<CalculationMonthDto, MonthDefinitionDto>> GetMonthDefinitionsAsDictionaryAsync(
      CalculationMonthRangeDto calculationMonths,
      long staffId,
      CancellationToken cancellationToken = default);

    Task<IEnumerable<MonthDefinitionDto>> GetMonthDefinitionsAsync(
      CalculationMonthRangeDto calculationMonths,
      long staffId,
      CancellationToken cancellationToken = default);

    Task<IDictionary<long, MonthDefinitionDto>> GetMonthDefinitionsAsDictionaryAsync(
      CalculationMonthDto calculationMonth,
      IEnumerable<long> staffIds,
      CancellationToken cancellationToken = default);

    Task<MonthDefinitionDto> GetMonthDefinitionAsync(
      CalculationMonthDto calculationMonth,
      long staffId,
      CancellationToken cancellationToken = default);

    /// <summary>
    /// Returns the months containing the given working days. A month is identified through the
    /// working day, not the calendar date.
    /// </summary>
    IEnumerable<MonthDefinitionDto> GetMonthDefinitionsOfWorkingDays(
      IDateFrame workingDays,
      IEnumerable<WorkingDayDefinitionDto> workingDayDefinitions);

    Task<IEnumerable<MonthDefinitionDto>> GetMonthDefinitionsOfWorkingDaysAsync(
      IDateFrame workingDays,
      IEnumerable<long> staffIds,
      CancellationToken cancellationToken = default);

    /// <summary>
    /// Returns the month definition containing this working day for this staff member.
    /// </summary>
    Task<MonthDefinitionDto> GetMonthDefinitionOfWorkingDayAsync(
      Date workingDay,
      long staffId,
      CancellationToken cancellationToken = default);

    #endregion
    #region working day

    /// <summary>
    /// Gets the working days of the given timestamp for the specified staff members.
    /// </summary>
    /// <param name="staffIds">Ids of staff member to get the working day for.</param>
    /// <param name="timestamp">Date and time to get the working day for.</param>
    /// <param name="cancellationToken">Cancellation token.</param>
    /// <returns>Matching working days.</returns>
    Task<IEnumerable<WorkingDayDto>> GetWorkingDaysOfTimestampAsync(
      IEnumerable<long> staffIds,
      DateTime timestamp,
      CancellationToken cancellationToken = default);

    #endregion working day
    #region contract

    /// <summary>
    /// Returns the current contract of a staff member.
    /// </summary>
    /// <param name="staffId">Staff id to get the contract for.</param>
    /// <param name="cancellationToken">Cancellation token.</param>
    /// <returns>The current contract of the staff member.</returns>
    Task<ContractDto?> GetCurrentContractOfStaffAsync(
      long staffId,
      CancellationToken cancellationToken = default);

    #endregion
    #endregion
  }
}
