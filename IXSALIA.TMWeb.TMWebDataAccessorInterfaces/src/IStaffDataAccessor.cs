/*
 * Declares the asynchronous data-access contract for staff records: creating, querying, deleting,
 * toggling activity, linking to user accounts, checking identifying values for uniqueness, and
 * editing master-data sections and leave entitlement. Lookups come in single-id, id-collection and
 * activity-filtered forms. Staff number and numeric identification token each have a full-record
 * lookup and an id-only lookup, while the NFC byte token has only an id lookup. Every method here
 * takes an optional cancellation token.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.TMWebModel.Information;
using IXSALIA.TMWeb.TMWebModel.Leave;
using IXSALIA.TMWeb.TMWebModel.Staff;
using IXSALIA.TMWeb.TMWebModel.Staff.MasterData;
using IXSALIA.TMWeb.TMWebModel.User;

namespace IXSALIA.TMWeb.TMWebDataAccessorInterfaces
{
   /// <summary>
   /// The accessor for <see cref="Staff.Staff"/>
   /// </summary>
   public interface IStaffDataAccessor
   {
      /// <summary>
      /// Creation takes a separate CreateStaffDto as input and returns the resulting StaffDto.
      /// </summary>
      Task<StaffDto> CreateStaffAsync(CreateStaffDto staffToCreate, CancellationToken cancellationToken = default);

      /// <summary>
      /// The filter is a nullable bool that defaults to true, so omitting it is not the same as
      /// passing false or null.
      /// </summary>
      Task<IEnumerable<StaffDto>> GetStaffAsync(bool? staffActivity = true, CancellationToken cancellationToken = default);

      Task<StaffDto> GetStaffAsync(long id, CancellationToken cancellationToken = default);

      /// <summary>
      /// The id-collection overload returns an IList, so callers can index and count the result
      /// directly.
      /// </summary>
      Task<IList<StaffDto>> GetStaffAsync(IEnumerable<long> staffIds, CancellationToken cancellationToken = default);

      /// <summary>
      /// Takes the same nullable activity filter as the list lookup, but yields only ids.
      /// </summary>
      Task<IList<long>> GetIdsOfStaffAsync(bool? staffActivity = true, CancellationToken cancellationToken = default);

      Task<int> GetStaffCountAsync(CancellationToken cancellationToken = default);

      Task<StaffDto> GetStaffByStaffNumberAsync(long staffNumber, CancellationToken cancellationToken = default);

      /// <summary>
      /// The id-only lookups return long?, which lets the signature express "no match" without
      /// loading a full StaffDto.
      /// </summary>
      Task<long?> GetIdOfStaffByStaffNumberAsync(long staffNumber, CancellationToken cancellationToken = default);

      Task<StaffDto> GetStaffByIdentificationTokenAsync(long identificationToken, CancellationToken cancellationToken = default);

      Task<long?> GetIdOfStaffByIdentificationTokenAsync(long identificationToken, CancellationToken cancellationToken = default);

      /// <summary>
      /// The NFC token is passed as a raw byte array, while the other identification token is a
      /// long.
      /// </summary>
      Task<long?> GetIdOfStaffByNfcIdentificationTokenAsync(byte[] nfcIdentificationToken, CancellationToken cancellationToken = default);

      Task<bool> IsStaffActiveAsync(long staffId, CancellationToken cancellationToken = default);

      Task<IEnumerable<StaffIdentificationTokenInformationDto>> GetStaffIdentificationTokenInformationAsync(CancellationToken cancellationToken = default);

      /// <summary>
      /// Deletion returns StaffDto values rather than nothing, both for a single staff member and
      /// for the delete-all call.
      /// </summary>
      Task<StaffDto> DeleteStaffAsync(long staffId, CancellationToken cancellationToken = default);

      Task<IEnumerable<StaffDto>> DeleteAllStaffAsync(CancellationToken cancellationToken = default);

      Task<StaffDto> ConnectStaffWithUserAsync(long userId, long staffId, CancellationToken cancellationToken = default);

      Task<StaffDto> DisconnectUserFromStaffAsync(long staffId, CancellationToken cancellationToken = default);

      Task<StaffDto> GetStaffFromUserIdAsync(long userId, CancellationToken cancellationToken = default);

      /// <summary>
      /// Each uniqueness check pairs the candidate value with a staffId, so its answer is relative
      /// to one staff record rather than global.
      /// </summary>
      Task<bool> CheckUserNameIsUniqueAsync(string userName, long staffId, CancellationToken cancellationToken = default);

      Task<bool> CheckStaffNumberIsUniqueAsync(long staffNumber, long staffId, CancellationToken cancellationToken = default);

      Task<bool> CheckIdentificationTokenIsUniqueAsync(long identificationToken, long staffId, CancellationToken cancellationToken = default);

      Task<bool> IsNfcIdentificationTokenUniqueAsync(byte[] nfcIdentificationToken, long staffId, CancellationToken cancellationToken = default);
      
      Task<long> GetFirstUnusedStaffNumberAsync(CancellationToken cancellationToken = default);

      Task<IList<UserDto>> GetLinkableUsersForStaffAsync(long staffId, CancellationToken cancellationToken = default);

      Task<bool> IsStaffExistingAsync(long staffId, CancellationToken cancellationToken = default);

      Task<bool> IsAnyStaffExistingAsync(CancellationToken cancellationToken = default);

      /// <summary>
      /// Returns a StaffDto after the active flag is set.
      /// </summary>
      Task<StaffDto> SetStaffActivityAsync(long staffId, bool isActive, CancellationToken cancellationToken = default);

      /// <summary>
      /// These two user/staff id conversions return a plain long, unlike the long? id lookups
      /// above, so their signatures cannot express a missing link.
      /// </summary>
      Task<long> GetStaffIdOfUserAsync(long userId, CancellationToken cancellationToken = default);

      Task<long> GetUserIdOfStaffIdAsync(long staffId, CancellationToken cancellationToken = default);

      Task<IEnumerable<StaffForLeaveCalculationDto>> GetStaffForLeaveCalculationAsync(IEnumerable<long> staffIds, CancellationToken cancellationToken = default);

      Task<StaffWithMasterDataDto> GetStaffWithMasterDataAsync(long staffId, CancellationToken cancellationToken = default);

      /// <summary>
      /// Batch counterpart of the single-staff master-data read; it returns an IEnumerable rather
      /// than a keyed collection.
      /// </summary>
      Task<IEnumerable<StaffWithMasterDataDto>> GetStaffWithMasterDataAsync(IEnumerable<long> staffIds, CancellationToken cancellationToken = default);

      Task<StaffEmailSettingsDto> GetEmailSettingsOfStaffAsync(long staffId, CancellationToken cancellationToken = default);

      /// <summary>
      /// Each Edit method takes a staffId and one master-data section DTO, and returns that same
      /// section type. Each section is therefore changed independently of the others.
      /// </summary>
      Task<CommonStaffMasterDataDto> EditCommonStaffMasterDataAsync(long staffId, CommonStaffMasterDataDto commonStaffMasterData, CancellationToken cancellationToken = default);

      Task<ContactDetailsStaffMasterDataDto> EditContactDetailsStaffMasterDataAsync(long staffId, ContactDetailsStaffMasterDataDto contactDetailsStaffMasterData, CancellationToken cancellationToken = default);
      
      Task<AccountingStaffMasterDataDto> EditAccountingStaffMasterDataAsync(long staffId, AccountingStaffMasterDataDto accountingStaffMasterData, CancellationToken cancellationToken = default);

      Task<LeaveStaffMasterDataDto> EditLeaveStaffMasterDataAsync(long staffId, LeaveStaffMasterDataDto leaveStaffMasterData, CancellationToken cancellationToken = default);

      Task<MiscStaffMasterDataDto> EditMiscStaffMasterDataAsync(long staffId, MiscStaffMasterDataDto miscStaffMasterData, CancellationToken cancellationToken = default);

      Task<LeaveEntitlementDefinitionDto> GetLeaveEntitlementDefinitionOfStaffAsync(long staffId, CancellationToken cancellationToken = default);

      /// <summary>
      /// The definition id is nullable, so the signature permits passing null as well as an id.
      /// </summary>
      Task<LeaveEntitlementDefinitionDto> SetLeaveEntitlementDefinitionOfStaffAsync(long staffId, long? leaveEntitlementDefinitionId, CancellationToken cancellationToken = default);
   }
}
