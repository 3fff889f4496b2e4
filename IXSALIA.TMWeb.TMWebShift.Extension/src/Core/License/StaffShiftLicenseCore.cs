/*
 * Manages whether a staff member is flagged as a shift worker. Reads pass straight through to the
 * data accessor. SetAsync first loads the current settings and runs the restriction core's limit
 * check only when the flag switches from false to true. It refuses to clear the flag while the
 * contract core reports a contract with a shift schedule for that staff member, and only then
 * writes through the accessor.
 */
using IXSALIA.Library.Utils.Common;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebShift.Extension.Core.License
{
	public class StaffShiftLicenseCore : IStaffShiftLicenseCore
	{
		private readonly DatabaseAccessor.IStaffShiftLicenseDataAccessor staffShiftLicenseDataAccessor;
		private readonly TMWebCoreInterfaces.Restriction.IRestrictionCore restrictionCore;
		/// <summary>
		/// Lazy defers creating the contract core until ContractCore is first read, which in this
		/// class happens only in SetAsync when the flag is being cleared.
		/// </summary>
		private readonly Lazy<TMWebCoreInterfaces.IContractCore> lazyContractCore;

		public StaffShiftLicenseCore(DatabaseAccessor.IStaffShiftLicenseDataAccessor staffShiftLicenseDataAccessor, TMWebCoreInterfaces.Restriction.IRestrictionCore restrictionCore, Lazy<TMWebCoreInterfaces.IContractCore> lazyContractCore)
		{
			this.staffShiftLicenseDataAccessor = staffShiftLicenseDataAccessor;
			this.restrictionCore = restrictionCore;
			this.lazyContractCore = lazyContractCore;
		}

		private TMWebCoreInterfaces.IContractCore ContractCore => lazyContractCore.Value;
		public Task<int> GetAmountOfShiftWorkersAsync(CancellationToken cancellationToken = default)
		{
			return staffShiftLicenseDataAccessor.GetAmountOfShiftWorkersAsync(cancellationToken);
		}

		public Task<TMWebModel.Shift.License.GetStaffShiftLicenseSettingsDto> GetAsync(long staffId, CancellationToken cancellationToken = default)
		{
			return staffShiftLicenseDataAccessor.GetAsync(staffId, cancellationToken);
		}

		/// <exception cref="TMWebException.Shift.StaffNotFoundException" />
		public Task<bool> AreStaffShiftWorkersAsync(IEnumerable<long> staffIds, CancellationToken cancellationToken)
		{
			return staffShiftLicenseDataAccessor.AreStaffShiftWorkersAsync(staffIds, cancellationToken);
		}

		public Task<IDictionary<long, bool>> GetShiftWorkerStateForStaffAsync(IEnumerable<long> staffIds, CancellationToken cancellationToken)
		{
			return staffShiftLicenseDataAccessor.GetShiftWorkerStateForStaffAsync(staffIds, cancellationToken);
		}

		/// <exception cref="TMWebException.Shift.StaffNotFoundException" />
		/// <exception cref="TMWebException.Shift.StaffShiftWorkerLimitReachedException" />
		/// <exception cref="TMWebException.Shift.StaffMustBeShiftWorkerIfAssignedToContractWithShiftScheduleException" />
		public async Task<TMWebModel.Shift.License.GetStaffShiftLicenseSettingsDto> SetAsync(Model.License.SetStaffShiftLicenseSettingsDto setDto, CancellationToken cancellationToken = default)
		{
			CheckUtils.EnsureNotNull(setDto);

			var currentSettings = await GetAsync(setDto.StaffId, cancellationToken);
			// For example, current false with requested true runs the limit check, while current
			// true with requested true skips it, so re-saving an existing shift worker is not
			// checked against the limit again.
			if (!currentSettings.IsShiftWorker
				&& setDto.IsShiftWorker)
			{
				await restrictionCore.ShiftRestrictionHolder.CheckIsLimitReachedWithAdditionalAsync(cancellationToken);
			}

			// This check ignores the current value, so saving false for a staff member who is
			// already false still throws if such a contract exists.
			if (!setDto.IsShiftWorker)
			{
				var isStaffAssignedToAnyContractWithShiftSchedule = await ContractCore.IsAnyContractWithShiftScheduleAssignedToStaffAsync(setDto.StaffId, cancellationToken);
				if (isStaffAssignedToAnyContractWithShiftSchedule)
				{
					throw new TMWebException.Shift.StaffMustBeShiftWorkerIfAssignedToContractWithShiftScheduleException(setDto.StaffId);
				}
			}

			// Nothing is written before this line, so when either check throws, the accessor is
			// never asked to store the new settings.
			return await staffShiftLicenseDataAccessor.SetAsync(setDto, cancellationToken);
		}

	}
}
