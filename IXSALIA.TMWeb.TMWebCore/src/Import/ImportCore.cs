/*
 * Runs a full data import inside one ReadCommitted transaction. It first runs a deletion step with
 * the import settings. It then imports staff, time bookings, weekly work schedules, contracts,
 * contract assignments, staff leave and fixed time account corrections, each through the import
 * data accessor, and finally recalculates every staff member's time balance. A process-wide
 * semaphore and the shared ImportState flag stop a second import from starting while one is
 * running. The per-kind import methods are public, and each returns an ImportResultDto that
 * ImportAsync merges into one overall result.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Calculation;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Import;
using IXSALIA.TMWeb.TMWebCoreInterfaces.TimeAccount;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces.Leave;
using IXSALIA.TMWeb.TMWebException.Import;
using IXSALIA.TMWeb.TMWebModel.Import;
using IXSALIA.TMWeb.TMWebModel.Leave;
using IXSALIA.TMWeb.TMWebTransaction;
using IXSALIA.TMWeb.TMWebUtils.Import;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebCore.Import
{
	public class ImportCore : TransactionCore, IImportCore
	{
		private static readonly ILogger logger = LoggingFactory.CreateLogger<ImportCore>();

		/// <summary>
		/// Static, so its single permit is shared by every ImportCore instance in the process: only
		/// one ImportAsync gets past WaitAsync at a time, and later callers wait in turn instead of
		/// failing.
		/// </summary>
		private static readonly SemaphoreSlim importLocker = new SemaphoreSlim(1);

		private readonly IImportDataAccessor importDataAccessor;

		private readonly ITimeAccountBalanceCalculationCore timeAccountBalanceCalculationCore;

		/// <summary>
		/// Lazy, so the leave accessor and leave calculation core are resolved on first use. That
		/// happens only in ImportStaffLeaveAsync, and only when at least one staff leave record
		/// came back from the accessor.
		/// </summary>
		private readonly Lazy<IStaffLeaveInformationDataAccessor> lazyStaffLeaveInformationDataAccessor;

		private readonly Lazy<ILeaveCalculationCore> lazyLeaveCalculationCore;

		private IStaffLeaveInformationDataAccessor StaffLeaveInformationDataAccessor
		=> lazyStaffLeaveInformationDataAccessor.Value;

		private ILeaveCalculationCore LeaveCalculationCore => lazyLeaveCalculationCore.Value;

		public ImportCore(IImportDataAccessor importDataAccessor, ITimeAccountBalanceCalculationCore timeAccountBalanceCalculationCore,
		                  Lazy<IStaffLeaveInformationDataAccessor> lazyStaffLeaveInformationDataAccessor, Lazy<ILeaveCalculationCore> lazyLeaveCalculationCore) {
			this.importDataAccessor = importDataAccessor;
			this.timeAccountBalanceCalculationCore = timeAccountBalanceCalculationCore;
			this.lazyStaffLeaveInformationDataAccessor = lazyStaffLeaveInformationDataAccessor;
			this.lazyLeaveCalculationCore = lazyLeaveCalculationCore;
		}

		/// <summary>
		/// Reads the shared ImportState flag, which ImportAsync keeps set from StartImport until
		/// CompleteImport.
		/// </summary>
		public bool IsImportPerforming() {
			return ImportState.IsImportPerforming;
		}

		/// <summary>
		/// ImportAsync calls this guard after taking the semaphore, so a flag set by any other path
		/// also stops the import with ImportIsPerformingException.
		/// </summary>
		public void CheckIsImportPerforming() {
			if (IsImportPerforming()) {
				throw new ImportIsPerformingException();
			}
		}

		/// <summary>
		/// Goes straight to the accessor without taking the semaphore, so the answer can change if
		/// an import starts right afterwards.
		/// </summary>
		public Task<bool> WillExistingDataBeOverwrittenByImportAsync(CancellationToken cancellationToken = default) {
			return importDataAccessor.WillExistingDataBeOverwrittenByImportAsync(cancellationToken);
		}

		/// <summary>
		/// Called from inside ImportAsync before any data is written. Called on its own, it neither
		/// takes the semaphore nor checks the import flag.
		/// </summary>
		public async Task DeleteDataBeforeImportAsync(ImportSettingsDto importSettings, CancellationToken cancellationToken = default) {
			logger.Info("delete relevant data before performing import");
			await importDataAccessor.DeleteDataBeforeImportAsync(importSettings, cancellationToken);
		}

		/// <summary>
		/// Validates both arguments, waits for the semaphore, rejects the call if an import is
		/// flagged as running, then runs the whole sequence through one ReadCommitted transaction
		/// wrapper and returns the merged result.
		/// </summary>
		public async Task<ImportResultDto> ImportAsync(ImportDataDto importData, ImportSettingsDto importSettings, CancellationToken cancellationToken = default) {
			CheckUtils.EnsureNotNull(importData, importSettings);

			// If cancellation fires during the wait, WaitAsync throws before the try block, so no
			// permit is taken and the finally never releases one.
			await importLocker.WaitAsync(cancellationToken);
			try {
				CheckIsImportPerforming();
				return await GenerateTransactionHandlerWrapper(IsolationLevel.ReadCommitted)
				             .ExecuteWithTransactionAsync(async () => {
					                                          // Each step's ImportResultDto is merged into this
					                                          // object through ImportResult; a step with null or
					                                          // empty input contributes an empty result.
					                                          var overallImportResult = new ImportResultDto();
					                                          try {
						                                          // The flag is set before the deletion step, so any
						                                          // check made during deletion or import sees an
						                                          // import in progress. The finally below clears it
						                                          // even when a step throws.
						                                          ImportState.StartImport();
						                                          await DeleteDataBeforeImportAsync(importSettings, cancellationToken);
						                                          // Staff are imported before time bookings. The raw
						                                          // staff list is also passed to the booking import,
						                                          // with null replaced by an empty sequence.
						                                          var staffImportResult = await ImportStaffAsync(importData.Staff, cancellationToken);
						                                          overallImportResult.ImportResult(staffImportResult);
						                                          var timeBookingImportResult = await ImportTimeBookingsAsync(
							                                          importData.TimeBookings, importData.Staff ?? Enumerable.Empty<ImportStaffDto>(), cancellationToken);
						                                          overallImportResult.ImportResult(timeBookingImportResult);
						                                          var weeklyWorkScheduleImportResult = await ImportWeeklyWorkSchedulesAsync(importData.WeeklyWorkSchedules, cancellationToken);
						                                          overallImportResult.ImportResult(weeklyWorkScheduleImportResult);
						                                          var contractImportResult = await ImportContractsAsync(importData.Contracts, cancellationToken);
						                                          overallImportResult.ImportResult(contractImportResult);
						                                          var contractAssignmentImportResult = await ImportContractAssignmentsAsync(importData.ContractAssignments, cancellationToken);
						                                          overallImportResult.ImportResult(contractAssignmentImportResult);
						                                          var staffLeaveImportResult = await ImportStaffLeaveAsync(importData.StaffLeave, cancellationToken);
						                                          overallImportResult.ImportResult(staffLeaveImportResult);
						                                          var fixedTimeAccountCorrectionImportResult =
							                                          await ImportFixedTimeAccountCorrectionAsync(importData.FixedTimeAccountCorrections, cancellationToken);
						                                          overallImportResult.ImportResult(fixedTimeAccountCorrectionImportResult);

						                                          // Runs after every kind of data has been written.
						                                          // Any exception here is logged and swallowed, so a
						                                          // failed recalculation does not make ImportAsync
						                                          // throw and the merged result is still returned.
						                                          try {
							                                          await timeAccountBalanceCalculationCore.CalculateTimeBalanceForAllStaffAsync(cancellationToken: cancellationToken);
						                                          } catch (Exception e) {
							                                          logger.Error("could not calculate staff after import", e);
						                                          }
					                                          } finally {
						                                          // Cleared in finally so that a throwing step cannot
						                                          // leave the flag set and block every later import.
						                                          ImportState.CompleteImport();
					                                          }

					                                          return overallImportResult;
				                                          });
			} finally {
				// Released only after the transaction wrapper has finished, so the next waiting
				// import starts only after this one's work is done.
				importLocker.Release();
			}
		}

		/// <summary>
		/// Returns an empty result for null or empty input; otherwise it makes one accessor call,
		/// timed with a Stopwatch and logged at debug level. The input is enumerated by Empty(), by
		/// Count() and again by the accessor.
		/// </summary>
		private async Task<ImportResultDto> ImportFixedTimeAccountCorrectionAsync(IEnumerable<ImportFixedTimeAccountCorrectionDto> variableTimeAccountCorrections,
		                                                                         CancellationToken cancellationToken = default) {
			if (variableTimeAccountCorrections == null || variableTimeAccountCorrections.Empty()) {
				return new ImportResultDto();
			}

			logger.Info($"{variableTimeAccountCorrections.Count()} variable time account corrections will be imported");
			var watch = new Stopwatch();
			watch.Start();
			var importResult = await importDataAccessor.ImportFixedTimeAccountCorrectionsAsync(variableTimeAccountCorrections, cancellationToken);
			watch.Stop();
			logger.Debug($"duration of staff import: {watch.Elapsed}");
			return importResult;
		}

		/// <summary>
		/// Imported first in ImportAsync; the accessor's result is returned unchanged.
		/// </summary>
		public async Task<ImportResultDto> ImportStaffAsync(IEnumerable<ImportStaffDto> staffToImport, CancellationToken cancellationToken = default) {
			if (staffToImport == null || staffToImport.Empty()) {
				return new ImportResultDto();
			}

			logger.Info($"{staffToImport.Count()} staff will be imported");

			var watch = new Stopwatch();
			watch.Start();
			var importResult = await importDataAccessor.ImportStaffAsync(staffToImport, cancellationToken);
			watch.Stop();
			logger.Debug($"duration of staff import: {watch.Elapsed}");
			return importResult;
		}

		/// <summary>
		/// Only the bookings decide whether anything runs. staffToImport is not checked here and is
		/// simply forwarded to the accessor together with the bookings.
		/// </summary>
		public async Task<ImportResultDto> ImportTimeBookingsAsync(IEnumerable<ImportTimeBookingDto> timeBookingsToImport, IEnumerable<ImportStaffDto> staffToImport,
		                                                           CancellationToken cancellationToken = default) {
			if (timeBookingsToImport == null || timeBookingsToImport.Empty()) {
				return new ImportResultDto();
			}

			logger.Info($"{timeBookingsToImport.Count()} time booking(s) is/are imported");

			var watch = new Stopwatch();
			watch.Start();
			var importResult = await importDataAccessor.ImportTimeBookingsAsync(timeBookingsToImport, staffToImport, cancellationToken);
			watch.Stop();
			logger.Debug($"duration of time booking import: {watch.Elapsed}");
			return importResult;
		}

		/// <summary>
		/// Returns an empty ImportResultDto when there is nothing to import, so the caller can
		/// always merge the result.
		/// </summary>
		public async Task<ImportResultDto> ImportWeeklyWorkSchedulesAsync(IEnumerable<ImportWeeklyWorkScheduleDto> weeklyWorkSchedulesToImport, CancellationToken cancellationToken = default) {
			if (weeklyWorkSchedulesToImport == null || weeklyWorkSchedulesToImport.Empty()) {
				return new ImportResultDto();
			}

			logger.Info($"{weeklyWorkSchedulesToImport.Count()} weekly work schedule(s) is/are imported");

			var watch = new Stopwatch();
			watch.Start();
			var importResult = await importDataAccessor.ImportWeeklyWorkSchedulesAsync(weeklyWorkSchedulesToImport, cancellationToken);
			watch.Stop();
			logger.Debug($"duration of weekly work schedule import: {watch.Elapsed}");
			return importResult;
		}

		public async Task<ImportResultDto> ImportContractsAsync(IEnumerable<ImportContractDto> contractsToImport, CancellationToken cancellationToken = default) {
			if (contractsToImport == null || contractsToImport.Empty()) {
				return new ImportResultDto();
			}

			logger.Info($"{contractsToImport.Count()} contract(s) is/are imported");

			var watch = new Stopwatch();
			watch.Start();
			var importResult = await importDataAccessor.ImportContractsAsync(contractsToImport, cancellationToken);
			watch.Stop();
			logger.Debug($"duration of contract import: {watch.Elapsed}");
			return importResult;
		}

		public async Task<ImportResultDto> ImportContractAssignmentsAsync(IEnumerable<ImportContractAssignmentDto> contractAssignmentsToImport,
		                                                                  CancellationToken cancellationToken = default) {
			if (contractAssignmentsToImport == null || contractAssignmentsToImport.Empty()) {
				return new ImportResultDto();
			}

			logger.Info($"{contractAssignmentsToImport.Count()} contract assignment(s) is/are imported");

			var watch = new Stopwatch();
			watch.Start();
			var importResult = await importDataAccessor.ImportContractAssignmentsAsync(contractAssignmentsToImport, cancellationToken);
			watch.Stop();
			logger.Debug($"duration of contract assignment import: {watch.Elapsed}");
			return importResult;
		}

		/// <summary>
		/// Unlike the other per-kind imports, wraps its work in its own ReadCommitted transaction
		/// wrapper, even when called from inside ImportAsync's transaction. After the accessor
		/// stores the leave records, it fills in derived values on the returned objects and writes
		/// them a second time.
		/// </summary>
		public async Task<ImportResultDto> ImportStaffLeaveAsync(IEnumerable<ImportStaffLeaveDto> staffLeaveToImport, CancellationToken cancellationToken = default) {
			if (staffLeaveToImport == null || staffLeaveToImport.Empty()) {
				return new ImportResultDto();
			}

			return await GenerateTransactionHandlerWrapper(IsolationLevel.ReadCommitted)
			.ExecuteWithTransactionAsync(async () => {
				                             logger.Info($"{staffLeaveToImport.Count()} staff leave information is/are imported");
				                             var watch = new Stopwatch();
				                             watch.Start();
				                             var result = await importDataAccessor.ImportStaffLeaveAsync(staffLeaveToImport, cancellationToken);
				                             watch.Stop();
				                             logger.Debug($"duration of staff leave import: {watch.Elapsed}");

				                             // Works on the objects returned by the accessor, not
				                             // on the input DTOs.
				                             var importedStaffLeave = result.ImportedData.ImportedStaffLeaveInformation;
				                             // Skipped when nothing was imported, which also
				                             // leaves both lazy dependencies unresolved.
				                             if (importedStaffLeave.Any()) {
					                             foreach (var staffLeaveInformation in importedStaffLeave) {
						                             // Total entitlement is computed from basic,
						                             // additional and inherited entitlement first,
						                             // because the residual-leave calculation below reads
						                             // it.
						                             staffLeaveInformation.StaffLeaveEntitlement.TotalLeaveEntitlement =
							                             LeaveCalculationCore.CalculateTotalLeaveEntitlement(
								                             staffLeaveInformation.StaffLeaveEntitlement.BasicLeaveEntitlement,
								                             staffLeaveInformation.StaffLeaveEntitlement.AdditionalLeaveEntitlement,
								                             staffLeaveInformation.StaffLeaveEntitlement.InheritedLeaveEntitlement);
						                             // Residual leave is derived from the freshly set
						                             // total and the five usage figures; how they combine
						                             // is decided by LeaveCalculationCore.
						                             staffLeaveInformation.StaffLeaveUsage.ResidualLeave =
							                             LeaveCalculationCore.CalculateResidualLeave(
								                             staffLeaveInformation.StaffLeaveEntitlement.TotalLeaveEntitlement,
								                             staffLeaveInformation.StaffLeaveUsage.TakenLeave,
								                             staffLeaveInformation.StaffLeaveUsage.PlannedLeave,
								                             staffLeaveInformation.StaffLeaveUsage.PaidOffLeave,
								                             staffLeaveInformation.StaffLeaveUsage.ExpiredLeave,
								                             staffLeaveInformation.StaffLeaveUsage.TakenOverLeave);
					                             }

					                             // The second write stores the derived values. The
					                             // list the accessor returns replaces the one in the
					                             // result, so callers see the updated objects.
					                             result.ImportedData.ImportedStaffLeaveInformation =
						                             await StaffLeaveInformationDataAccessor.UpdateStaffLeaveInformationAsync(importedStaffLeave, cancellationToken);
				                             }

				                             return result;
			                             });
		}
	}
}
