using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.TMWebModel.Import;

namespace IXSALIA.TMWeb.TMWebDataAccessorInterfaces
{
    /// <summary>
    /// Interface, das Methoden zum Zugriff auf die zu importierten Daten anbietet.
    /// </summary>
    public interface IImportDataAccessor
    {
        /// <summary>
        /// Gibt an, ob vorhandene Daten beim Import überschrieben werden.
        /// </summary>
        /// <returns>
        /// Gibt <c>true</c> zurück, wenn vorhandene Daten beim Import überschrieben werden.
        /// Sonst wird <c>false</c> zurückgegeben.
        /// </returns>
        Task<bool> WillExistingDataBeOverwrittenByImportAsync(CancellationToken cancellationToken = default);

        /// <summary>
        /// Datei aus Transkript DA003_StaffImport überträgt die Stammdaten zu den Mitarbeitern in die Datenbank
        /// </summary>
        /// <param name="staffToImport">Datei aus DA003_StaffImport</param>
        /// <param name="cancellationToken">Token für Abbruch</param>
        /// <returns>Ergebnissdaten des Imports</returns>
        Task<ImportResultDto> ImportStaffAsync(IEnumerable<ImportStaffDto> staffToImport, CancellationToken cancellationToken = default);

        /// <summary>
        /// Datei aus Transaktion DA005_ImportTimeBookings überträgt die Zeitbuchungen in die Datenbank
        /// </summary>
        /// <param name="timeBookingsToImport">Zeitbuchungen zum Importieren in die Datenbank</param>
        /// <param name="staffToImport">Stammdaten zu den Zeitbuchungen</param>
        /// <param name="cancellationToken">Token für Abbruch</param>
        /// <returns>Ergebnissdaten des Imports</returns>
        Task<ImportResultDto> ImportTimeBookingsAsync(IEnumerable<ImportTimeBookingDto> timeBookingsToImport, IEnumerable<ImportStaffDto> staffToImport, CancellationToken cancellationToken = default);

        /// <summary>
        /// Datei aus Transkript DA004_WeeklyWorkScheduleImport überträgt die Wochenarbeitszeiten in die Datenbank
        /// </summary>
        /// <param name="weeklyWorkSchedulesToImport">Wochenarbeitszeiten zum Importieren in die Datenbank</param>
        /// <param name="cancellationToken">Token für Abbruch</param>
        /// <returns>Ergebnissdaten des Imports</returns>
        Task<ImportResultDto> ImportWeeklyWorkSchedulesAsync(IEnumerable<ImportWeeklyWorkScheduleDto> weeklyWorkSchedulesToImport, CancellationToken cancellationToken = default);

        /// <summary>
        /// Für Datei zu Tansaktion DA006_ContractImport Verträge in die Datenbank importieren
        /// </summary>
        /// <param name="contractsToImport">Verträge zum Importieren in die Datenbank</param>
        /// <param name="cancellationToken">Token für Abbruch</param>
        /// <returns>Ergebnissdaten des Imports</returns>
        Task<ImportResultDto> ImportContractsAsync(IEnumerable<ImportContractDto> contractsToImport, CancellationToken cancellationToken = default);

        /// <summary>
        /// Import von Daten zur VertragsZuordnung für Mitarbeiter
        /// </summary>
        /// <param name="contractAssignmentsToImport">Vertragszuordnungen zum Importieren in die Datenbank</param>
        /// <param name="cancellationToken">Token für Abbruch</param>
        /// <returns>Ergebnissdaten des Imports</returns>
        Task<ImportResultDto> ImportContractAssignmentsAsync(IEnumerable<ImportContractAssignmentDto> contractAssignmentsToImport, CancellationToken cancellationToken = default);

        /// <summary>
        /// Import der festen Zeitkonten Korrekturen der Mitarbeiter
        /// </summary>
        /// <param name="fixedTimeAccountCorrection">Zeitkontenkorrekturen zum Importieren in die Datenbank</param>
        /// <param name="cancellationToken">Token für Abbruch</param>
        /// <returns>Ergebnissdaten des Imports</returns>
        Task<ImportResultDto> ImportFixedTimeAccountCorrectionsAsync(IEnumerable<ImportFixedTimeAccountCorrectionDto> fixedTimeAccountCorrection, CancellationToken cancellationToken = default);

        /// <summary>
        /// Import der Fehlzeiten für die Mitarbeiter
        /// </summary>
        /// <param name="staffLeaveToImport">Fehlzeiten zum Importieren in die Datenbank</param>
        /// <param name="cancellationToken">Token für Abbruch</param>
        /// <returns>Ergebnissdaten des Imports</returns>
        Task<ImportResultDto> ImportStaffLeaveAsync(IEnumerable<ImportStaffLeaveDto> staffLeaveToImport, CancellationToken cancellationToken = default);

        /// <summary>
        /// Löscht benötigte Daten vor dem Import
        /// <param name="importSettings">Information, welche Daten gelöscht werden sollen</param>
        /// <param name="cancellationToken">Token für Abbruch</param>
        /// </summary>
        Task DeleteDataBeforeImportAsync(ImportSettingsDto importSettings, CancellationToken cancellationToken = default);
    }
}
