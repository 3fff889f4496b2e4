/*
 * Declares the asynchronous contract for staff records. It covers reading them singly, in batches,
 * or by staff number, identification token or linked user; creating and deleting them; connecting
 * and disconnecting users; editing master data section by section; uniqueness and staff-limit
 * checks; and reading leave and e-mail settings. Every member returns a Task and takes an optional
 * CancellationToken that defaults to an uncancellable token. Lookups mostly come in pairs: a
 * one-id overload and a many-id overload.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.TMWebModel.Leave;
using IXSALIA.TMWeb.TMWebModel.Staff;
using IXSALIA.TMWeb.TMWebModel.Staff.MasterData;
using IXSALIA.TMWeb.TMWebModel.User;
using IXSALIA.TMWeb.TMWebUtils;

namespace IXSALIA.TMWeb.TMWebCoreInterfaces.StaffManagement {
    /// <summary>
    /// Implementations also carry the members of ITMWebObservable for StaffChangedEvent, on top of
    /// the staff operations below.
    /// </summary>
    public interface IStaffCore: ITMWebObservable<StaffChangedEvent> {
        // Receive
        Task<IEnumerable<StaffDto>> GetStaffAsync(bool? staffActivity = true, CancellationToken cancellationToken = default);
        /// <summary>
        /// Takes the same nullable staffActivity parameter as the full-record query above, also
        /// defaulting to true, but returns only ids, as an indexable IList.
        /// </summary>
        Task<IList<long>> GetIdsOfStaffAsync(bool? staffActivity = true, CancellationToken cancellationToken = default);
        Task<StaffDto> GetStaffAsync(long id, CancellationToken cancellationToken = default);
        /// <summary>
        /// Batch form of the single-id lookup. It returns an IList, while the activity query above
        /// returns an IEnumerable.
        /// </summary>
        Task<IList<StaffDto>> GetStaffAsync(IEnumerable<long> staffIds, CancellationToken cancellationToken = default);
        Task<StaffDto> GetStaffFromUserIdAsync(long userId, CancellationToken cancellationToken = default);
        /// <summary>
        /// Returns a plain long, whereas the staff-number and token id lookups below return long?,
        /// so this signature carries no null result.
        /// </summary>
        Task<long> GetStaffIdOfUserAsync(long userId, CancellationToken cancellationToken = default);
        Task<long> GetUserIdOfStaffIdAsync(long staffId, CancellationToken cancellationToken = default);

        // Create
        Task<StaffDto> CreateStaffAsync(CreateStaffDto staffToCreate, CancellationToken cancellationToken = default);

        // Other Receive
        Task<int> GetStaffCountAsync(CancellationToken cancellationToken = default);
        Task<IEnumerable<StaffIdentificationTokenInformationDto>> GetStaffIdentificationTokenInformationAsync(CancellationToken cancellationToken = default);

        // Delete
        Task<StaffDto> DeleteStaffAsync(long id, CancellationToken cancellationToken = default);
        /// <summary>
        /// Returns its own result DTO rather than the StaffDto that DeleteStaffAsync returns.
        /// </summary>
        Task<DeleteStaffWithAssignedUserResultDto> DeleteStaffWithAssignedUserAsync(long staffId, CancellationToken cancellationToken = default);

        // Edit
        Task<StaffDto> ConnectUserWithStaffIfStaffNotConnectedToAUserAsync(long userId, long staffId, CancellationToken cancellationToken = default);
        /// <summary>
        /// Takes only the staff id, while the connect method above takes both the user id and the
        /// staff id.
        /// </summary>
        Task<StaffDto> DisconnectUserFromStaffAsync(long staffId, CancellationToken cancellationToken = default);

        // Receive
        Task<StaffDto> GetStaffByStaffNumberAsync(long staffNumber, CancellationToken cancellationToken = default);
        Task<IEnumerable<StaffDto>> GetStaffByStaffNumberAsync(IEnumerable<long> staffNumbers, CancellationToken cancellationToken = default);
        /// <summary>
        /// Returns long?, so the type allows an absent match to come back as null.
        /// </summary>
        Task<long?> GetIdOfStaffByStaffNumberAsync(long staffNumber, CancellationToken cancellationToken = default);
        Task<StaffDto> GetStaffByIdentificationTokenAsync(long identificationToken, CancellationToken cancellationToken = default);
        Task<long?> GetIdOfStaffByIdentificationTokenAsync(long identificationToken, CancellationToken cancellationToken = default);
        /// <summary>
        /// The NFC token is a byte array, separate from the numeric identification token used by
        /// the two lookups above.
        /// </summary>
        Task<long?> GetIdOfStaffByNfcIdentificationTokenAsync(byte[] nfcIdentificationToken, CancellationToken cancellationToken = default);
        Task<IList<UserDto>> GetLinkableUsersForStaffAsync(long staffId, CancellationToken cancellationToken = default);

        // Unique-Checks
        Task<bool> CheckUserNameIsUniqueAsync(string userName, long staffId, CancellationToken cancellationToken = default);
        /// <summary>
        /// Each uniqueness check takes a staff id next to the value being checked; the NFC variant
        /// below has the same shape with a byte array.
        /// </summary>
        Task<bool> CheckStaffNumberIsUniqueAsync(long staffNumber, long staffId, CancellationToken cancellationToken = default);
        Task<bool> CheckIdentificationTokenIsUniqueAsync(long identificationToken, long staffId, CancellationToken cancellationToken = default);
        Task<bool> IsNfcIdentificationTokenUniqueAsync(byte[] nfcIdentificationToken, long staffId, CancellationToken cancellationToken = default);

        // Other Receive
        Task<long> GetFirstUnusedStaffNumberAsync(CancellationToken cancellationToken = default);

        /// <summary>
        /// Takes no id, unlike IsStaffExistingAsync below, which asks about one staff id.
        /// </summary>
        Task<bool> StaffExistAsync(CancellationToken cancellationToken = default);
        Task<bool> IsStaffExistingAsync(long staffId, CancellationToken cancellationToken = default);

        // Staff limit
        Task<bool> IsStaffLimitReachedAsync(CancellationToken cancellationToken = default);
        /// <summary>
        /// Has no parameter for how many staff are added. GetStaffLimitAsync below returns the
        /// limit itself as an int.
        /// </summary>
        Task<bool> IsStaffLimitReachedWithAdditionalStaffAsync(CancellationToken cancellationToken = default);
        Task<int> GetStaffLimitAsync(CancellationToken cancellationToken = default);

        // Receive
        Task<StaffForLeaveCalculationDto> GetStaffForLeaveCalculationAsync(long staffId, CancellationToken cancellationToken = default);
        Task<IEnumerable<StaffForLeaveCalculationDto>> GetStaffForLeaveCalculationAsync(IEnumerable<long> staffIds, CancellationToken cancellationToken = default);

        // Newer Receive
        Task<StaffWithMasterDataDto> GetStaffWithMasterDataAsync(long staffId, CancellationToken cancellationToken = default);
        Task<IEnumerable<StaffWithMasterDataDto>> GetStaffWithMasterDataAsync(IEnumerable<long> staffIds, CancellationToken cancellationToken = default);

        // Edit
        Task<CommonStaffMasterDataDto> EditCommonStaffMasterDataAsync(long staffId, CommonStaffMasterDataDto commonStaffMasterData, CancellationToken cancellationToken = default);
        /// <summary>
        /// Like the common section editor above, this and the following editors take the staff id
        /// separately from the section DTO and return the same DTO type they receive.
        /// </summary>
        Task<ContactDetailsStaffMasterDataDto> EditContactDetailsStaffMasterDataAsync(long staffId, ContactDetailsStaffMasterDataDto contactDetailsStaffMasterData, CancellationToken cancellationToken = default);
        Task<AccountingStaffMasterDataDto> EditAccountingStaffMasterDataAsync(long staffId, AccountingStaffMasterDataDto accountingStaffMasterData, CancellationToken cancellationToken = default);
        Task<LeaveStaffMasterDataDto> EditLeaveStaffMasterDataAsync(long staffId, LeaveStaffMasterDataDto leaveStaffMasterData, CancellationToken cancellationToken = default);
        Task<MiscStaffMasterDataDto> EditMiscStaffMasterDataAsync(long staffId, MiscStaffMasterDataDto miscStaffMasterData, CancellationToken cancellationToken = default);

        // Email-Settings
        Task<StaffEmailSettingsDto> GetEmailSettingsOfStaffAsync(long staffId, CancellationToken cancellationToken = default);

        // Leave Entitlement
        Task<LeaveEntitlementDefinitionDto> GetLeaveEntitlementDefinitionOfStaffAsync(long staffId, CancellationToken cancellationToken = default);
        /// <summary>
        /// The definition id is long?, so the signature accepts null. The result is a
        /// LeaveEntitlementDefinitionDto, like the getter above.
        /// </summary>
        Task<LeaveEntitlementDefinitionDto> SetLeaveEntitlementDefinitionOfStaffAsync(long staffId, long? leaveEntitlementDefinitionId, CancellationToken cancellationToken = default);
    }
}
