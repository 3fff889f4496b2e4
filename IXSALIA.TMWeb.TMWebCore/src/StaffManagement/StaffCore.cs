/*
 * Coordinates staff records between callers and the staff data accessor, adding the rules that sit
 * above storage and broadcasting changes to subscribed observers. Most reads and edits pass
 * straight through to the accessor. Creation first consults the staff amount restriction, common
 * master data is validated before it is written, and the combined staff-and-user delete runs
 * inside a ReadCommitted transaction from the TransactionCore base. Writes that raise a
 * StaffChangedEvent do so only after the data layer call returns, either as Added/Deleted with the
 * staff or as an edit carrying the new and previous staff. Observers share one list, filled by
 * Subscribe and read by the two inform helpers.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Restriction;
using IXSALIA.TMWeb.TMWebCoreInterfaces.StaffManagement;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces;
using IXSALIA.TMWeb.TMWebModel;
using IXSALIA.TMWeb.TMWebModel.Staff;
using IXSALIA.TMWeb.TMWebModel.Staff.MasterData;
using IXSALIA.TMWeb.TMWebTransaction;
using IXSALIA.TMWeb.TMWebException.StaffManagement;
using IXSALIA.TMWeb.TMWebException;
using IXSALIA.TMWeb.TMWebModel.User;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebModel.Leave;
using IXSALIA.TMWeb.TMWebUtils;
using IXSALIA.TMWeb.TMWebUtils.Concurrency;

namespace IXSALIA.TMWeb.TMWebCore.StaffManagement
{
	/// <summary>
	/// Observers registered here are notified of create, delete, connect and common master data
	/// edits. The other master data edits, disconnect and leave entitlement changes pass through
	/// without an event.
	/// </summary>
	public class StaffCore : TransactionCore, IStaffCore, ITMWebObservable<StaffChangedEvent>, IObservable<StaffChangedEvent>
	{
		private static readonly ILogger logger = LoggingFactory.CreateLogger<StaffCore>();
		/// <summary>
		/// Inclusive upper bound on NFC token length in bytes. ValidateCommonStaffMasterDataAsync
		/// also requires at least one byte, so accepted lengths are 1 to 10.
		/// </summary>
		private const int nfcIdentificationTokenMaxByteLength = 10;
		private readonly IStaffDataAccessor staffDataAccessor;
		private readonly IUserCore userCore;
		private readonly IRestrictionCore restrictionCore;

		/// <summary>
		/// Subscribe adds to this list and the two inform helpers iterate it. Subscribe only adds
		/// an observer that is not already contained.
		/// </summary>
		private readonly List<IObserver<StaffChangedEvent>> observers = new List<IObserver<StaffChangedEvent>>();

		public StaffCore(IStaffDataAccessor staffDataAccessor, IUserCore userCore, IRestrictionCore restrictionCore)
		{
			this.staffDataAccessor = staffDataAccessor;
			this.userCore = userCore;
			this.restrictionCore = restrictionCore;
		}

		/// <summary>
		/// The staff limit is checked with the new staff counted before the accessor is called, so
		/// if that check throws, nothing is written. The Added event is raised only after the
		/// accessor returns the created staff.
		/// </summary>
		public async Task<StaffDto> CreateStaffAsync(CreateStaffDto staffToCreate, CancellationToken cancellationToken = default(CancellationToken))
		{
			await this.restrictionCore.StaffAmountRestrictionHolder.CheckIsLimitReachedWithAdditionalAsync(cancellationToken);

			var createdStaff = await staffDataAccessor.CreateStaffAsync(staffToCreate, cancellationToken);
			InformObservers(ChangedEventType.Added, createdStaff);
			return createdStaff;
		}

	   /// <summary>
	   /// staffActivity is passed straight to the accessor. It defaults to true, the same value the
	   /// id-list overload uses when it checks for the all-active-staff shortcut.
	   /// </summary>
	   public Task<IEnumerable<StaffDto>> GetStaffAsync(bool? staffActivity = true, CancellationToken cancellationToken = default(CancellationToken))
	   {
		   return staffDataAccessor.GetStaffAsync(staffActivity, cancellationToken);
	   }

	   public Task<IList<long>> GetIdsOfStaffAsync(bool? staffActivity = true, CancellationToken cancellationToken = default(CancellationToken))
	   {
		   return staffDataAccessor.GetIdsOfStaffAsync(staffActivity, cancellationToken);
	   }

	   public Task<StaffDto> GetStaffAsync(long id, CancellationToken cancellationToken = default(CancellationToken))
		{
			return staffDataAccessor.GetStaffAsync(id, cancellationToken);
		}

		/// <summary>
		/// Duplicate ids are removed before comparing, so passing {5, 5} counts as one requested
		/// staff.
		/// </summary>
		public async Task<IList<StaffDto>> GetStaffAsync(IEnumerable<long> staffIds, CancellationToken cancellationToken = default(CancellationToken))
		{
			// Example: if the active staff ids are {1, 2, 3}, the request {3, 1, 2, 2} becomes {3,
			// 1, 2}, matches the set and loads all active staff in one call. A request of {1, 2}
			// or {1, 2, 4} falls through to the accessor's by-id lookup, which receives the
			// original sequence with any duplicates intact.
			CheckUtils.EnsureNotNull(staffIds);

			// check if all available staff should be returned
			IEnumerable<long> uniqueStaffIds = staffIds.Distinct().ToList();
			// When the distinct ids are exactly the ids of the active staff, all active staff are
			// loaded in one call instead of by id. An unknown or inactive id leaves the shortcut.
			if (new HashSet<long>(await GetIdsOfStaffAsync(true, cancellationToken)).SetEquals(uniqueStaffIds))
			{
				// all staff has to be returned
				return (await GetStaffAsync(true, cancellationToken)).ToList();
			}

			// not all staff has to be returned
			return await staffDataAccessor.GetStaffAsync(staffIds, cancellationToken);
		}

		public Task<int> GetStaffCountAsync(CancellationToken cancellationToken = default(CancellationToken))
		{
			return staffDataAccessor.GetStaffCountAsync(cancellationToken);
		}

		public Task<IEnumerable<StaffIdentificationTokenInformationDto>> GetStaffIdentificationTokenInformationAsync(CancellationToken cancellationToken = default(CancellationToken))
		{
			return staffDataAccessor.GetStaffIdentificationTokenInformationAsync(cancellationToken);
		}

		/// <summary>
		/// The Deleted event is raised with whatever the accessor returns, after the delete
		/// completes. If the accessor throws, no event is raised.
		/// </summary>
		public async Task<StaffDto> DeleteStaffAsync(long id, CancellationToken cancellationToken = default(CancellationToken))
		{
			StaffDto deletedStaff = await DeleteStaffWithoutInformingAsync(id, cancellationToken);
			InformObservers(ChangedEventType.Deleted,deletedStaff);
			return deletedStaff;
		}

		/// <summary>
		/// Used inside the combined delete, which raises the Deleted event once its transaction is done.
		/// </summary>
		private Task<StaffDto> DeleteStaffWithoutInformingAsync(long staffId, CancellationToken cancellationToken = default(CancellationToken))
		{
			return staffDataAccessor.DeleteStaffAsync(staffId, cancellationToken);
		}

		/// <summary>
		/// Deletes a staff and then its linked user inside one ReadCommitted transaction, reporting
		/// delete failures as a result type instead of throwing them. The staff is read first so
		/// that its UserId is still known after the staff row is gone.
		/// </summary>
		public async Task<DeleteStaffWithAssignedUserResultDto> DeleteStaffWithAssignedUserAsync(long staffId, CancellationToken cancellationToken = default(CancellationToken))
		{
			DeleteStaffWithAssignedUserResultDto result = await GenerateTransactionHandlerWrapper(IsolationLevel.ReadCommitted).ExecuteWithTransactionAsync(async () => 
			{
				// get staff
				var staffToDelete = await GetStaffAsync(staffId, cancellationToken);

				// delete staff
				StaffDto deletedStaff = null;

				try
				{
					// A failure here is only logged; deletedStaff stays null and the result
					// is one of the StaffCannotBeDeleted types.
					deletedStaff = await DeleteStaffWithoutInformingAsync(staffId, cancellationToken);
				}
				catch (Exception e)
				{
					logger.Error("could not delete staff", e);
				}


				// delete assigned user
				DeleteStaffWithAssignedUserResultType deleteStaffResultType;
				// If the staff was deleted and had a user id, the user delete is attempted; it
				// yields StaffAndAssignedUserHaveBeenDeleted, or
				// StaffHasBeenDeletedButAssignedUserIsNotDeletable if it throws. Example: staff 5
				// with UserId 8, staff delete succeeds, user delete throws gives the NotDeletable
				// type, with DeletedStaff still set.
				if (deletedStaff != null && staffToDelete.UserId != null)
				{
					try
					{
						await userCore.DeleteUserAsync(staffToDelete.UserId.Value, cancellationToken);
						deleteStaffResultType = DeleteStaffWithAssignedUserResultType.StaffAndAssignedUserHaveBeenDeleted;
					}
					catch (Exception e)
					{
						logger.Error("could not delete user", e);
						deleteStaffResultType = DeleteStaffWithAssignedUserResultType.StaffHasBeenDeletedButAssignedUserIsNotDeletable;
					}
				}
				else if (deletedStaff != null)
				{
					// The staff delete succeeded, and the staff as read before deletion had no
					// user id.
					deleteStaffResultType = DeleteStaffWithAssignedUserResultType.StaffHasBeenDeletedNoAssignedUser;
				}
				else
				{
					// The staff delete failed. staffToDelete may be null here when the earlier
					// read returned null, and the null-conditional read then picks
					// StaffCannotBeDeletedNoAssignedUser.
					deleteStaffResultType = staffToDelete?.UserId != null
						? DeleteStaffWithAssignedUserResultType.StaffCannotBeDeletedWithAssignedUser
						: DeleteStaffWithAssignedUserResultType.StaffCannotBeDeletedNoAssignedUser;
				}

				return new DeleteStaffWithAssignedUserResultDto
				{
					DeletedStaff = deletedStaff,
					ResultType = deleteStaffResultType
				};
			});

			// This runs after ExecuteWithTransactionAsync has returned, outside the transaction
			// callback. It runs only when the staff delete itself succeeded, which includes the
			// case where the user could not be deleted.
			if (result.DeletedStaff != null)
			{
				InformObservers(ChangedEventType.Deleted, result.DeletedStaff);
			}

			return result;
		}

		/// <summary>
		/// Returns null without changes unless the staff exists, has no user yet, and the user
		/// lookup finds the user. If that user is already linked to another staff, that link is
		/// first removed through DisconnectUserFromStaffAsync, which raises no event of its own.
		/// The edited event carries the staff returned by the connect call and the staff as read
		/// before it.
		/// </summary>
		public async Task<StaffDto> ConnectUserWithStaffIfStaffNotConnectedToAUserAsync(long userId, long staffId, CancellationToken cancellationToken = default(CancellationToken))
		{
			StaffDto editedStaffDto = null;
			StaffDto foundStaff = await GetStaffAsync(staffId, cancellationToken);
			if (foundStaff != null && !foundStaff.UserId.HasValue)
			{
				var userWithStaffDto = await userCore.GetUserWithStaffAsync(userId, cancellationToken);
				if (userWithStaffDto != null)
				{
					if (userWithStaffDto.StaffId.HasValue)
					{
						await DisconnectUserFromStaffAsync(userWithStaffDto.StaffId.Value, cancellationToken);
					}
					// staff not connected to a user --> connect user with staff
					editedStaffDto = await staffDataAccessor.ConnectStaffWithUserAsync(userId, staffId, cancellationToken);
					InformObserversAboutEditedStaff(editedStaffDto, foundStaff);
				}
			}

			return editedStaffDto;
		}

		public Task<StaffDto> DisconnectUserFromStaffAsync(long staffId, CancellationToken cancellationToken = default(CancellationToken))
		{
			return staffDataAccessor.DisconnectUserFromStaffAsync(staffId, cancellationToken);
		}

		public Task<StaffDto> GetStaffByStaffNumberAsync(long staffNumber, CancellationToken cancellationToken = default(CancellationToken))
		{
			return staffDataAccessor.GetStaffByStaffNumberAsync(staffNumber, cancellationToken);
		}

		/// <summary>
		/// Each distinct staff number gets its own accessor call, and numbers that match no staff
		/// are dropped without error. Example: {3, 3, 9} with 9 unknown makes two lookups and
		/// returns one staff. Results keep the order of first occurrence in the input.
		/// </summary>
		public async Task<IEnumerable<StaffDto>> GetStaffByStaffNumberAsync(IEnumerable<long> staffNumbers, CancellationToken cancellationToken = default(CancellationToken))
		{
			CheckUtils.EnsureNotNull(staffNumbers);

			IList<StaffDto> allStaff = new List<StaffDto>();

			foreach (var staffNumber in staffNumbers.Distinct())
			{
				StaffDto staff = await GetStaffByStaffNumberAsync(staffNumber, cancellationToken);

				if (staff != null)
				{
					allStaff.Add(staff);
				}
			}

			return allStaff;
		}

		public Task<long?> GetIdOfStaffByStaffNumberAsync(long staffNumber, CancellationToken cancellationToken = default(CancellationToken))
		{
			return staffDataAccessor.GetIdOfStaffByStaffNumberAsync(staffNumber, cancellationToken);
		}

		public Task<StaffDto> GetStaffByIdentificationTokenAsync(long identificationToken, CancellationToken cancellationToken = default(CancellationToken))
		{
			return staffDataAccessor.GetStaffByIdentificationTokenAsync(identificationToken, cancellationToken);
		}

		public Task<long?> GetIdOfStaffByIdentificationTokenAsync(long identificationToken, CancellationToken cancellationToken = default(CancellationToken))
		{
			return staffDataAccessor.GetIdOfStaffByIdentificationTokenAsync(identificationToken, cancellationToken);
		}

		public Task<long?> GetIdOfStaffByNfcIdentificationTokenAsync(byte[] nfcIdentificationToken, CancellationToken cancellationToken = default(CancellationToken))
		{
			return staffDataAccessor.GetIdOfStaffByNfcIdentificationTokenAsync(nfcIdentificationToken, cancellationToken);
		}

		public Task<bool> CheckUserNameIsUniqueAsync(string userName, long staffId, CancellationToken cancellationToken = default(CancellationToken))
		{
			return staffDataAccessor.CheckUserNameIsUniqueAsync(userName, staffId, cancellationToken);
		}

		public Task<bool> CheckStaffNumberIsUniqueAsync(long staffNumber, long staffId, CancellationToken cancellationToken = default(CancellationToken))
		{
			return staffDataAccessor.CheckStaffNumberIsUniqueAsync(staffNumber, staffId, cancellationToken);
		}

		public Task<bool> CheckIdentificationTokenIsUniqueAsync(long identificationToken, long staffId, CancellationToken cancellationToken = default(CancellationToken))
		{
			return staffDataAccessor.CheckIdentificationTokenIsUniqueAsync(identificationToken, staffId, cancellationToken);
		}

		public Task<bool> IsNfcIdentificationTokenUniqueAsync(byte[] nfcIdentificationToken, long staffId, CancellationToken cancellationToken = default(CancellationToken))
		{
			return staffDataAccessor.IsNfcIdentificationTokenUniqueAsync(nfcIdentificationToken, staffId, cancellationToken);
		}

		public Task<long> GetFirstUnusedStaffNumberAsync(CancellationToken cancellationToken = default(CancellationToken))
		{
			return staffDataAccessor.GetFirstUnusedStaffNumberAsync(cancellationToken);
		}

		public Task<StaffDto> GetStaffFromUserIdAsync(long userId, CancellationToken cancellationToken = default(CancellationToken))
		{
			return staffDataAccessor.GetStaffFromUserIdAsync(userId, cancellationToken);
		}

		public Task<IList<UserDto>> GetLinkableUsersForStaffAsync(long staffId, CancellationToken cancellationToken = default(CancellationToken))
		{
			return staffDataAccessor.GetLinkableUsersForStaffAsync(staffId, cancellationToken);
		}

		public Task<bool> StaffExistAsync(CancellationToken cancellationToken = default(CancellationToken))
		{
			return staffDataAccessor.IsAnyStaffExistingAsync(cancellationToken);
		}

		public Task<bool> IsStaffExistingAsync(long staffId, CancellationToken cancellationToken = default(CancellationToken))
		{
			return staffDataAccessor.IsStaffExistingAsync(staffId, cancellationToken);
		}

		/// <summary>
		/// Returns the restriction holder's answer as a bool. CreateStaffAsync instead calls
		/// CheckIsLimitReachedWithAdditionalAsync before it writes.
		/// </summary>
		public Task<bool> IsStaffLimitReachedAsync(CancellationToken cancellationToken = default(CancellationToken))
		{
			return this.restrictionCore.StaffAmountRestrictionHolder.IsLimitReachedAsync(cancellationToken);
		}

		public Task<long> GetStaffIdOfUserAsync(long userId, CancellationToken cancellationToken = default(CancellationToken))
		{
			return staffDataAccessor.GetStaffIdOfUserAsync(userId, cancellationToken);
		}

		public Task<long> GetUserIdOfStaffIdAsync(long staffId, CancellationToken cancellationToken = default(CancellationToken))
		{
			return this.staffDataAccessor.GetUserIdOfStaffIdAsync(staffId, cancellationToken);
		}

		public Task<bool> IsStaffLimitReachedWithAdditionalStaffAsync(CancellationToken cancellationToken = default(CancellationToken))
		{
			return this.restrictionCore.StaffAmountRestrictionHolder.IsLimitReachedWithAdditionalAsync(cancellationToken);
		}

		public Task<int> GetStaffLimitAsync(CancellationToken cancellationToken = default(CancellationToken))
		{
			return this.restrictionCore.StaffAmountRestrictionHolder.GetLimitAsync(cancellationToken);
		}

		/// <summary>
		/// The id is wrapped as a one-element sequence for the accessor's list overload. Single
		/// throws if the accessor returns no entry, or more than one, for that id.
		/// </summary>
		public async Task<StaffForLeaveCalculationDto> GetStaffForLeaveCalculationAsync(long staffId, CancellationToken cancellationToken = default(CancellationToken))
		{
			return (await staffDataAccessor.GetStaffForLeaveCalculationAsync(staffId.ToEnumerable(), cancellationToken)).Single();
		}

		public Task<IEnumerable<StaffForLeaveCalculationDto>> GetStaffForLeaveCalculationAsync(IEnumerable<long> staffIds, CancellationToken cancellationToken = default(CancellationToken))
		{
			CheckUtils.EnsureNotNull(staffIds);

			return staffDataAccessor.GetStaffForLeaveCalculationAsync(staffIds, cancellationToken);
		}

		public Task<StaffWithMasterDataDto> GetStaffWithMasterDataAsync(long staffId, CancellationToken cancellationToken = default(CancellationToken))
		{
			return staffDataAccessor.GetStaffWithMasterDataAsync(staffId, cancellationToken);
		}

		public Task<IEnumerable<StaffWithMasterDataDto>> GetStaffWithMasterDataAsync(IEnumerable<long> staffIds, CancellationToken cancellationToken = default(CancellationToken))
		{
			return staffDataAccessor.GetStaffWithMasterDataAsync(staffIds, cancellationToken);
		}

		/// <summary>
		/// The staff is read before validation and the write so the edited event can carry the
		/// previous state, then read again afterwards for the new state. The method returns the
		/// accessor's edit result, not that reloaded staff. If validation throws, nothing is
		/// written and no event is raised.
		/// </summary>
		public async Task<CommonStaffMasterDataDto> EditCommonStaffMasterDataAsync(long staffId, CommonStaffMasterDataDto commonStaffMasterData, CancellationToken cancellationToken = default(CancellationToken))
		{
			CheckUtils.EnsureNotNull(commonStaffMasterData);

			var oldStaff = await GetStaffAsync(staffId, cancellationToken);

			await ValidateCommonStaffMasterDataAsync(commonStaffMasterData, staffId, cancellationToken);

			var result = await staffDataAccessor.EditCommonStaffMasterDataAsync(staffId, commonStaffMasterData, cancellationToken);

			var editedStaff = await GetStaffAsync(staffId, cancellationToken);
			InformObserversAboutEditedStaff(editedStaff, oldStaff);

			return result;
		}

		/// <summary>
		/// Throws on the first rule that fails, checking the identification token before the NFC
		/// token. A null IdentificationToken or a null NfcIdentificationToken skips its own checks.
		/// </summary>
		private async Task ValidateCommonStaffMasterDataAsync(CommonStaffMasterDataDto commonStaffMasterData, long staffId, CancellationToken cancellationToken = default(CancellationToken))
		{
			// null is not allowed
			if (commonStaffMasterData == null)
			{
				throw new ArgumentNullException(nameof(commonStaffMasterData));
			}

			// identification token already taken
			if (commonStaffMasterData.IdentificationToken.HasValue)
			{
				if (!await CheckIdentificationTokenIsUniqueAsync(commonStaffMasterData.IdentificationToken.Value, staffId, cancellationToken))
				{
					throw new IdentificationTokenAlreadyTakenException();
				}
			}

			// invalid nfcIdentificationToken
			if (commonStaffMasterData.NfcIdentificationToken != null)
			{
				// empty or too long
				if (commonStaffMasterData.NfcIdentificationToken.Length < 1 || commonStaffMasterData.NfcIdentificationToken.Length > nfcIdentificationTokenMaxByteLength)
				{
					// Example: an empty token or an 11-byte token ends up here. The message
					// includes the byte length and the bytes as hex.
					throw new NfcIdentificationTokenInvalidException($"nfc identification token has invalid length (byte length: {commonStaffMasterData.NfcIdentificationToken.Length}, "
																	 + "bytes: " + commonStaffMasterData.NfcIdentificationToken.ToHexString() + ")");
				}

				// 0 is reserved for invalid nfc identification tokens
				if (commonStaffMasterData.NfcIdentificationToken.Length == 1 && commonStaffMasterData.NfcIdentificationToken[0] == 0)
				{
					// Only a token of exactly one zero byte is rejected by this rule.
					throw new NfcIdentificationTokenInvalidException("0 is no valid nfc identification token");
				}

				// is not unique
				if (!await IsNfcIdentificationTokenUniqueAsync(commonStaffMasterData.NfcIdentificationToken, staffId, cancellationToken))
				{
					// The length and zero-byte rules run first, so the accessor is only asked
					// about tokens of 1 to 10 bytes.
					throw new NfcIdentificationTokenInvalidException("nfc identification token is not unique");
				}
			}
		}

		public Task<ContactDetailsStaffMasterDataDto> EditContactDetailsStaffMasterDataAsync(long staffId, ContactDetailsStaffMasterDataDto contactDetailsStaffMasterData, CancellationToken cancellationToken = default(CancellationToken))
		{
			return staffDataAccessor.EditContactDetailsStaffMasterDataAsync(staffId, contactDetailsStaffMasterData, cancellationToken);
		}

		public Task<AccountingStaffMasterDataDto> EditAccountingStaffMasterDataAsync(long staffId, AccountingStaffMasterDataDto accountingStaffMasterData, CancellationToken cancellationToken = default(CancellationToken))
		{
			return staffDataAccessor.EditAccountingStaffMasterDataAsync(staffId, accountingStaffMasterData, cancellationToken);
		}

		public Task<LeaveStaffMasterDataDto> EditLeaveStaffMasterDataAsync(long staffId, LeaveStaffMasterDataDto leaveStaffMasterData, CancellationToken cancellationToken = default(CancellationToken))
		{
			return staffDataAccessor.EditLeaveStaffMasterDataAsync(staffId, leaveStaffMasterData, cancellationToken);
		}

		public Task<MiscStaffMasterDataDto> EditMiscStaffMasterDataAsync(long staffId, MiscStaffMasterDataDto miscStaffMasterData, CancellationToken cancellationToken = default(CancellationToken))
		{
			return staffDataAccessor.EditMiscStaffMasterDataAsync(staffId, miscStaffMasterData, cancellationToken);
		}

		public Task<StaffEmailSettingsDto> GetEmailSettingsOfStaffAsync(long staffId, CancellationToken cancellationToken = default(CancellationToken))
		{
			return staffDataAccessor.GetEmailSettingsOfStaffAsync(staffId, cancellationToken);
		}

		public Task<LeaveEntitlementDefinitionDto> GetLeaveEntitlementDefinitionOfStaffAsync(long staffId, CancellationToken cancellationToken = default(CancellationToken))
		{
			return staffDataAccessor.GetLeaveEntitlementDefinitionOfStaffAsync(staffId, cancellationToken);
		}

		public Task<LeaveEntitlementDefinitionDto> SetLeaveEntitlementDefinitionOfStaffAsync(long staffId, long? leaveEntitlementDefinitionId, CancellationToken cancellationToken = default(CancellationToken))
		{
			return staffDataAccessor.SetLeaveEntitlementDefinitionOfStaffAsync(staffId, leaveEntitlementDefinitionId, cancellationToken);
		}
		
		/// <summary>
		/// An Unsubscriber over the same observers list is returned even when the observer was
		/// already registered. Repeated calls therefore add nothing to the list, but each call
		/// yields its own disposable.
		/// </summary>
		public IDisposable Subscribe(IObserver<StaffChangedEvent> observer)
		{
			if (!this.observers.Contains(observer))
			{
				this.observers.Add(observer);
			}
			return new Unsubscriber<StaffChangedEvent>(this.observers, observer);
		}

		/// <summary>
		/// Each observer is registered through Subscribe, so duplicates within the array, or
		/// already in the list, are skipped. The disposables Subscribe returns are discarded.
		/// </summary>
		public void SubscribeMany(IObserver<StaffChangedEvent>[] observers)
		{
			foreach (var observer in observers)
			{
				Subscribe(observer);
			}
		}

		/// <summary>
		/// One event object is built and shared by all observers, and each observer's OnNext is
		/// handed to DefaultTaskScheduler.StartNew. The value StartNew returns is neither awaited
		/// nor kept here.
		/// </summary>
		private void InformObservers(ChangedEventType changedEvent, StaffDto staff)
		{
			var staffChangedEvent = new StaffChangedEvent(changedEvent, staff);
			foreach (var observer in this.observers)
			{
				DefaultTaskScheduler.StartNew(() => {
					observer.OnNext(staffChangedEvent); 
					return;
				}, "observer pattern for staff");
			}
		}

		/// <summary>
		/// Uses the same dispatch as InformObservers, but builds the event from the new and the
		/// previous staff, which the edit paths pass in that order.
		/// </summary>
		private void InformObserversAboutEditedStaff(StaffDto staff, StaffDto oldStaff)
		{
			var staffChangedEvent = new StaffChangedEvent(staff, oldStaff);
			foreach (var observer in this.observers)
			{
				DefaultTaskScheduler.StartNew(() =>
				{
					observer.OnNext(staffChangedEvent);
					return;
				}, "observer pattern for edited staff");
			}
		}
	}

	/// <summary>
	/// Turns a false from IsStaffExistingAsync into a StaffNotFoundException carrying the id, for
	/// callers that need a guard rather than a bool.
	/// </summary>
	public static class StaffCoreExtensions
	{
		public static async Task CheckIsStaffExistingAsync(this IStaffCore staffCore, long staffId, CancellationToken cancellationToken = default(CancellationToken))
		{
			if (!await staffCore.IsStaffExistingAsync(staffId, cancellationToken))
			{
				throw new StaffNotFoundException(staffId);
			}
		}
	}
}
