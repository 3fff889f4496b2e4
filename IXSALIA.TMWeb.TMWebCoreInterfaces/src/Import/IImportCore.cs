/*
 * Declares the import contract. It reports whether an import is running, checks whether existing
 * data would be overwritten, and deletes data before an import. Full imports and per-entity
 * imports of staff, time bookings, weekly work schedules, contracts, contract assignments and
 * staff leave all return an ImportResultDto.
 */
using IXSALIA.TMWeb.TMWebModel.Import;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebCoreInterfaces.Import
{
    public interface IImportCore
    {
        /// <summary>
        /// A bool query paired with a void check; the check reports only by returning normally or
        /// by throwing.
        /// </summary>
        bool IsImportPerforming();
        void CheckIsImportPerforming();
        Task<bool> WillExistingDataBeOverwrittenByImportAsync(CancellationToken cancellationToken = default);
        /// <summary>
        /// Deletion is driven by the same ImportSettingsDto that ImportAsync takes, and returns no
        /// result.
        /// </summary>
        Task DeleteDataBeforeImportAsync(ImportSettingsDto importSettings, CancellationToken cancellationToken = default);
        Task<ImportResultDto> ImportAsync(ImportDataDto importData, ImportSettingsDto importSettings, CancellationToken cancellationToken = default);
        Task<ImportResultDto> ImportStaffAsync(IEnumerable<ImportStaffDto> staffToImport, CancellationToken cancellationToken = default);
        /// <summary>
        /// Time bookings are passed together with the staff data to import, unlike the other
        /// per-entity imports, which take one collection each.
        /// </summary>
        Task<ImportResultDto> ImportTimeBookingsAsync(IEnumerable<ImportTimeBookingDto> timeBookingsToImport, IEnumerable<ImportStaffDto> staffToImport, CancellationToken cancellationToken = default);
        Task<ImportResultDto> ImportWeeklyWorkSchedulesAsync(IEnumerable<ImportWeeklyWorkScheduleDto> weeklyWorkSchedulesToImport, CancellationToken cancellationToken = default);
        Task<ImportResultDto> ImportContractsAsync(IEnumerable<ImportContractDto> contractsToImport, CancellationToken cancellationToken = default);
        Task<ImportResultDto> ImportContractAssignmentsAsync(IEnumerable<ImportContractAssignmentDto> contractAssignmentsToImport, CancellationToken cancellationToken = default);
        Task<ImportResultDto> ImportStaffLeaveAsync(IEnumerable<ImportStaffLeaveDto> staffLeaveToImport, CancellationToken cancellationToken = default);
    }
}
