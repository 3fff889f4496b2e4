using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.TMWeb.TMWebModel.Contract;
using IXSALIA.TMWeb.TMWebModel.Contract.AssignmentInfo;
using IXSALIA.TMWeb.TMWebModel.Contract.AutoBookingCorrection;
using IXSALIA.TMWeb.TMWebModel.ObjectManipulability;
using IXSALIA.TMWeb.TMWebModel.Premium.Regulation;
using IXSALIA.TMWeb.TMWebUtils;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebCoreInterfaces
{
  /// <summary>
  /// Publishes contract changes and contract assignment changes as separate observable streams, so
  /// subscribers must register for each one they need.
  /// </summary>
  public interface IContractCore :
    ITMWebObservable<IList<ContractChangedEvent>>,
    ITMWebObservableOther<IList<ContractAssignmentChangedEvent>>
  {
    #region contract crud

    /// <summary>
    /// Returns null when nothing was created, so check the result before using an id from it.
    /// </summary>
    Task<ContractDto?> CreateContractAsync(
      ContractDto? contract,
      CancellationToken cancellationToken = default);

    Task<ContractDto?> GetContractAsync(
      long contractId,
      CancellationToken cancellationToken = default);

    /// <summary>
    /// Reads only the auto booking correction part of the contract; null when nothing is set.
    /// </summary>
    Task<AutoBookingCorrectionDto?> GetAutoBookingCorrectionSettingsOfContractAsync(
      long contractId,
      CancellationToken cancellationToken = default);

    Task<PremiumRegulationSettingsDto?> GetPremiumRegulationSettingsOfContractAsync(
      long contractId,
      CancellationToken cancellationToken = default);

    Task<IList<ContractDto>> GetContractsAsync(
      CancellationToken cancellationToken = default);

    Task<ContractDto?> EditContractAsync(
      ContractDto? contract,
      CancellationToken cancellationToken = default);

    /// <summary>
    /// Replaces the correction settings of the contract and returns the stored result.
    /// </summary>
    Task<AutoBookingCorrectionDto?> EditAutoBookingCorrectionSettingsAsync(
      long contractId,
      AutoBookingCorrectionDto? autoBookingCorrectionSettingsToSet,
      CancellationToken cancellationToken = default);

    Task<PremiumRegulationSettingsDto?> EditPremiumRegulationSettingsAsync(
      long contractId,
      PremiumRegulationSettingsDto premiumRegulationSettingsToSet,
      CancellationToken cancellationToken = default);

    /// <summary>
    /// Returns the removed contract, or null. Check removability first, because deleting a contract
    /// that is still assigned can fail.
    /// </summary>
    Task<ContractDto?> DeleteContractAsync(
      long contractId,
      CancellationToken cancellationToken = default);

    Task<bool> IsContractExistingAsync(
      long contractId,
      CancellationToken cancellationToken = default);

    /// <summary>
    /// Returns not only a yes or no but also the reasons blocking edits, so they can be shown to
    /// the user.
    /// </summary>
    Task<ObjectManipulabilityDto> GetContractEditabilityWithReasonsAsync(
      long contractId,
      CancellationToken cancellationToken = default);

    /// <summary>
    /// Same pattern as editability, for removal.
    /// </summary>
    Task<ObjectManipulabilityDto> GetContractRemovabilityWithReasonsAsync(
      long contractId,
      CancellationToken cancellationToken = default);
    
    /// <summary>
    /// Get all ids of contracts of specified work schedule id.
    /// </summary>
    /// <param name="weeklyWorkScheduleId">Work schedule id.</param>
    /// <param name="cancellationToken">Cancellation token.</param>
    /// <returns>List of contract ids or an empty list.</returns>
    Task<IEnumerable<long>> GetContractsOfWeeklyWorkScheduleAsync(
      long weeklyWorkScheduleId,
      CancellationToken cancellationToken = default);

    /// <summary>
    /// Returns the default contract of the system.
    /// </summary>
    Task<ContractDto?> GetDefaultContractAsync(
      CancellationToken cancellationToken = default);

    /// <summary>
    /// Duplicates contract with specified id.
    /// </summary>
    /// <param name="contractId">Contract to duplicate.</param>
    /// <param name="contractInformation">Minimal contract to copy.</param>
    /// <param name="cancellationToken">Cancellation token.</param>
    /// <returns>Copied contract or <c>null</c>, if any error occurs.</returns>
    Task<ContractDto?> CopyContractAsync(
      long contractId,
      MinimumContractDto contractInformation,
      CancellationToken cancellationToken = default);

    #endregion contract crud
    #region contract assignment

    /// <summary>
    /// Adds an assignment of a contract to staff; the returned data reflects what was stored.
    /// </summary>
    Task<ContractAssignmentDataDto?> CreateContractAssignmentAsync(
      ContractAssignmentDataDto contractAssignment,
      CancellationToken cancellationToken = default);

    /// <summary>
    /// Records an assignment with no contract, marking the staff as having no contract from its
    /// date on.
    /// </summary>
    Task<ContractAssignmentDataDto?> CreateNoContractAssignmentOfStaffAsync(
      ContractAssignmentDataDto contractAssignmentDataDto,
      CancellationToken cancellationToken = default);

    /// <summary>
    /// Assigns the given contract directly to the given staff. However, before
    /// assigning the contract with the given ContractRequestDto, we check and calculate any overlapping
    /// contract assignments and adjust them accordingly.
    /// NOTE: This function only allows assignments for a single date, not for an entire interval!
    /// </summary>
    /// <param name="staffId">the id of the staff to which one wants to assign the contract.</param>
    /// <param name="contractId">the id of the contract one wants to assign to the staff.</param>
    /// <param name="date">the date for which the assignment is considered.</param>
    /// <param name="cancellationToken">Cancellation token.</param>
    /// <returns>a task.</returns>
    Task AssignContractForSingleDateAsync(
      long staffId,
      long contractId,
      Date date,
      CancellationToken cancellationToken = default);

    /// <summary>
    /// Copies a contract with the specified minimal contract data, assigns the contract to a staff and the specific date.
    /// </summary>
    /// <param name="staffId">Staff id for the assignment that needs to be created.</param>
    /// <param name="idOfContractToCopy">Id of contract that should be copied.</param>
    /// <param name="contractInformation">Minimal contract to copy.</param>
    /// <param name="date">Date for the assignment that needs to be created.</param>
    /// <param name="cancellationToken">Cancellation token.</param>
    /// <returns>Nothing.</returns>
    Task AssignCopiedContractForSingleDayAsync(
      long staffId,
      long idOfContractToCopy,
      MinimumContractDto contractInformation,
      Date date,
      CancellationToken cancellationToken = default);

    /// <summary>
    /// Looks up the assignment by its own id, not by a staff or contract id.
    /// </summary>
    Task<ContractAssignmentDataDto?> GetContractAssignmentAsync(
      long id,
      CancellationToken cancellationToken = default);

    /// <summary>
    /// Returns the contract in force for the staff member on that day, or null when none is
    /// assigned.
    /// </summary>
    Task<ContractDto?> GetContractOfStaffAsync(
      long staffId,
      Date day,
      CancellationToken cancellationToken = default);

    Task<IList<long>> GetAssignedStaffOfContractAsync(
      long contractId,
      CancellationToken cancellationToken = default);

    /// <summary>
    /// Null when the staff member cannot be found.
    /// </summary>
    Task<ContractAssignmentsOfStaffDto?> GetContractAssignmentsOfStaffAsync(
      long staffId,
      CancellationToken cancellationToken = default);

    /// <summary>
    /// Keyed by staff id and limited to assignments relevant to the given range of working days.
    /// </summary>
    Task<IDictionary<long, ContractAssignmentsOfStaffDto>> GetContractAssignmentsAsync(
      IEnumerable<long> staffIds,
      IDateFrame rangeOfWorkingDays,
      CancellationToken cancellationToken = default);

    Task<IList<ContractAssignmentDataDto>> GetAllContractAssignmentsAsync(
      CancellationToken cancellationToken = default);

    /// <summary>
    /// Has no default cancellation token, unlike its neighbours, so every caller must pass one.
    /// </summary>
    Task<bool> IsAnyContractWithShiftScheduleAssignedToStaffAsync(
      long staffId,
      CancellationToken cancellationToken);

    Task<ContractAssignmentDataDto?> EditContractAssignmentAsync(
      ContractAssignmentDataDto contractAssignment,
      CancellationToken cancellationToken = default);

    Task<ContractAssignmentDataDto?> DeleteContractAssignmentAsync(
      long contractAssignmentId,
      CancellationToken cancellationToken = default);

    /// <summary>
    /// Removes every assignment of the staff member dated on or after the date and returns the
    /// removed ones.
    /// </summary>
    Task<IEnumerable<ContractAssignmentDataDto>> DeleteContractAssignmentsFromAssignmentDateOnAsync(
      long staffId,
      Date date,
      CancellationToken cancellationToken = default);

    Task<bool> IsContractAssignedToAnyStaffAsync(
      long contractId,
      CancellationToken cancellationToken = default);

    /// <summary>
    /// True if any staff member has a deviant month definition within the range, which widens the
    /// possible dates of a month.
    /// </summary>
    Task<bool> IsDeviantMonthDefinitionConfiguredForAnyStaffAsync(
      IDateFrame workingDayRange,
      CancellationToken cancellationToken = default);

    Task<Date?> GetFirstDateWithAssignedContractAsync(
      long staffId,
      CancellationToken cancellationToken = default);

    /// <summary>
    /// Keyed by staff id; staff without any assignment map to null.
    /// </summary>
    Task<IDictionary<long, Date?>> GetFirstDateWithAssignedContractsAsync(
      IEnumerable<long> staffIds,
      CancellationToken cancellationToken = default);

    Task<IEnumerable<ContractAssignmentDataDto>> GetAssignmentsOfContractAsync(
      long contractId,
      CancellationToken cancellationToken = default);

    /// <summary>
    /// Gets all contract assignments for the specified staff.
    /// </summary>
    /// <param name="staffIds">Staff ids of staff to get. When <c>null</c>, all contract assignments are returned.</param>
    /// <param name="cancellationToken">Cancellation token.</param>
    /// <returns>Collection of minimal contract assignments. If cancelled, the returned collection is empty.</returns>
    Task<IEnumerable<MinimalContractAssignmentDataDto>> GetMinimalContractAssignmentsOfStaffAsync(
      IEnumerable<long>? staffIds = null,
      CancellationToken cancellationToken = default);

    /// <summary>
    /// Without a target date, the date the info refers to is left to the implementation.
    /// </summary>
    Task<ContractAssignmentInfoDto> GetContractAssignmentInfoAsync(
      long contractId,
      Date? targetDate = null,
      CancellationToken cancellationToken = default);

    #endregion
  }
}
