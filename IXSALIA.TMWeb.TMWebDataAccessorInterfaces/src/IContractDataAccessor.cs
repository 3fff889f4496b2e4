using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.TMWeb.TMWebModel.Contract;
using IXSALIA.TMWeb.TMWebModel.Contract.AssignmentInfo;
using IXSALIA.TMWeb.TMWebModel.Contract.AutoBookingCorrection;
using IXSALIA.TMWeb.TMWebModel.Premium.Regulation;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebDataAccessorInterfaces
{
    /// <summary>
    /// Interface, das Methoden zum Zugriff und zur Bearbeitung der Daten zu Verträgen und Vertragszuweisungen anbietet.
    /// </summary>
    public interface IContractDataAccessor : IDisposable
    {
        #region Contract

        /// <summary>
        /// Liefert den Vertrag mit der angegebenen Id.
        /// </summary>
        /// <param name="contractId">Die Id des Vertrags.</param>
        /// <returns>Den Vertrag.</returns>
        /// <param name="cancellationToken">Das Cancellation Token.</param>
        Task<ContractDto> GetContractAsync(long contractId, CancellationToken cancellationToken = default);

        /// <summary>
        /// Liefert alle Verträge.
        /// </summary>
        /// <returns>Die Liste aller Verträge.</returns>
        /// <param name="cancellationToken">Das Cancellation Token.</param>
        Task<IList<ContractDto>> GetContractsAsync(CancellationToken cancellationToken = default);

        /// <summary>
        /// Liefert die Einstellungen zur automatischen Korrektur von Buchungen eines Vertrags.
        /// </summary>
        /// <returns>Die Einstellungen zur Korrektur von Buchungen.</returns>
        Task<AutoBookingCorrectionDto> GetAutoBookingCorrectionSettingsOfContractAsync(long contractId, CancellationToken cancellationToken = default);

        /// <summary>
        /// Liefert die Einstellungen zur Prämienregelung.
        /// </summary>
        /// <returns>Die Einstellungen zur Prämienregelung.</returns>
        Task<PremiumRegulationSettingsDto> GetPremiumRegulationSettingsOfContractAsync(long contractId, CancellationToken cancellationToken = default);

        /// <summary>
        /// Erstellt einen neuen Vertrag.
        /// <param name="contract">Vertrag-Dto mit den Informationen.</param>
        /// </summary>
        /// <returns>Den erstellten Vertrag.</returns>
        /// <param name="cancellationToken">Das Cancellation Token.</param>
        Task<ContractDto> CreateContractAsync(ContractDto contract, CancellationToken cancellationToken = default);

        /// <summary>
        /// Kopiert den Vertrag mit der Id <paramref name="contractId"/>.
        /// </summary>
        /// <param name="contractId">Die Id des zu kopierenden Vertrags.</param>
        /// <param name="contractInformation">Die Informationen des neuen Vertrags.</param>
        /// <returns>Den neuen Vertrag.</returns>
        /// <param name="cancellationToken">Das Cancellation Token.</param>
        Task<ContractDto> CopyContractAsync(long contractId, MinimumContractDto contractInformation, CancellationToken cancellationToken = default);

        /// <summary>
        /// Speichert die Änderungen eines Vertrags.
        /// </summary>
        /// <param name="contract">Vertrag-Dto mit den Informationen.</param>
        /// <returns>Den bearbeiteten Vertrag.</returns>
        /// <param name="cancellationToken">Das Cancellation Token.</param>
        Task<ContractDto> EditContractAsync(ContractDto contract, CancellationToken cancellationToken = default);

        /// <summary>
        /// Speichert Änderungen in den Einstellungen zur Korrektur von Buchungen.
        /// </summary>
        /// <param name="contractId">Die Id des Vertrags.</param>
        /// /// <param name="autoBookingCorrectionSettingsToSet">Die Einstellungen, die übernommen werden sollen.</param>
        /// <returns>Die bearbeiteten Einstellungen.</returns>
        /// <param name="cancellationToken">Das Cancellation Token.</param>
        Task<AutoBookingCorrectionDto> EditAutoBookingCorrectionSettingsAsync(long contractId, AutoBookingCorrectionDto autoBookingCorrectionSettingsToSet, CancellationToken cancellationToken = default);

        /// <summary>
        /// Speichert Änderungen in den Einstellungen zur Prämienregelung.
        /// </summary>
        /// <param name="contractId">Die Id des Vertrags.</param>
        /// <param name="premiumRegulationSettingsToSet">Die Einstellungen, die übernommen werden sollen.</param>
        /// <returns>Die bearbeiteten Einstellungen.</returns>
        /// <param name="cancellationToken">Das Cancellation Token.</param>
        Task<PremiumRegulationSettingsDto> EditPremiumRegulationSettingsAsync(long contractId, PremiumRegulationSettingsDto premiumRegulationSettingsToSet, CancellationToken cancellationToken = default);

        /// <summary>
        /// Löscht den angegebenen Vertrag.
        /// </summary>
        /// <param name="contractId">Die Id des Vertrags.</param>
        /// <returns>Den gelöschten Vertrag.</returns>
        /// <param name="cancellationToken">Das Cancellation Token.</param>
        Task<ContractDto> DeleteContractAsync(long contractId, CancellationToken cancellationToken = default);

        /// <summary>
        /// Prüft, ob der mit der Id übergebene Vertrag existiert.
        /// </summary>
        /// <param name="contractId">Die Id des Vertrags.</param>
        /// <returns><c>true</c>, wenn der Vertrag existiert; <c>false</c>, sonst.</returns>
        /// <param name="cancellationToken">Das Cancellation Token.</param>
        Task<bool> IsContractExistingAsync(long contractId, CancellationToken cancellationToken = default);

        /// <summary>
        /// Gibt anhand des Namens für den Vertrag zurück, ob der Namen bereits benutzt wird.
        /// </summary>
        /// <param name="name">Der Name des Vertrags.</param>
        /// <param name="contractId">(Optional) Die Id des Vertrags. Wird diese angegeben, wird die Prüfung ignoriert, falls der Name dieses
        /// Vertrages übergeben wird. Anderenfalls wird ferhindert, dass ein Vertrag nicht ändert und somit der selbe Name übergeben wird.</param>
        /// <returns><c>true</c>, wenn der Name bereits verwendet wird, sonst <c>false</c>.</returns>
        /// <param name="cancellationToken">Das Cancellation Token.</param>
        Task<bool> IsNameForContractAlreadyUsedAsync(string name, long contractId = 0, CancellationToken cancellationToken = default);

        /// <summary>
        /// Gibt anhand des Nummers für den Vertrag zurück, ob der Nummer bereits benutzt wird.
        /// </summary>
        /// <param name="number">Der Name des Vertrags.</param>
        /// <param name="contractId">(Optional) Die Id des Vertrags. Wird diese angegeben, wird die Prüfung ignoriert, falls der Name dieses
        /// Vertrages übergeben wird. Anderenfalls wird ferhindert, dass ein Vertrag nicht ändert und somit der selbe Name übergeben wird.</param>
        /// <returns><c>true</c>, wenn der Name bereits verwendet wird, sonst <c>false</c>.</returns>
        /// <param name="cancellationToken">Das Cancellation Token.</param>
        Task<bool> IsNumberForContractAlreadyUsedAsync(long number, long contractId = 0, CancellationToken cancellationToken = default);

        /// <summary>
        /// Gibt an, ob mindestens ein Vertrag ein abweichendes Monatsende an einem der Tage des angegebenen Monats hat.
        /// </summary>
        /// <param name="interval">Der zu prüfendes Datumsbereich.</param>
        /// <returns><c>true</c>, falls abweichende Monatsenden von Verträgen vorkommen, sonst <c>false</c>.</returns>
        /// <param name="cancellationToken">Das Cancellation Token.</param>
        Task<bool> IsDeviantMonthDefinitionConfiguredForAnyStaffAsync(IDateFrame interval, CancellationToken cancellationToken = default);

        /// <summary>
        /// Liefert die Ids aller Verträge, die eine bestimmte Wochenarbeitszeit benutzen.
        /// </summary>
        /// <param name="weeklyWorkScheduleId">Die Id der Wochenarbeitszeit.</param>
        /// <param name="cancellationToken">Das Cancellation Token.</param>
        /// <returns>Die Ids der Verträge, welche die Wochenarbeitszeit benutzen.</returns>
        Task<IEnumerable<long>> GetContractsOfWeeklyWorkScheduleAsync(long weeklyWorkScheduleId,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Liefert die kleinste freie Vertragsnummer.
        /// </summary>
        /// <param name="cancellationToken">Das Cancellation Token.</param>
        /// <returns>Die kleinste freie Vertragsnummer.</returns>
        Task<long> GetFirstFreeContractNumberAsync(CancellationToken cancellationToken = default);

        #endregion

        #region ContractAssignment

        /// <summary>
        /// Erstellt eine neue Vertragszuweisung.
        /// </summary>
        /// <param name="contractId">Die Id des Vertrages.</param>
        /// <param name="staffId">Die Id des Mitarbeiters.</param>
        /// <param name="startOfAssignment">Der Beginn der Vertragszuweisung.</param>
        /// <returns>Die Vertragszuweisung.</returns>
        /// <param name="cancellationToken">Das Cancellation Token.</param>
        Task<ContractAssignmentDataDto> CreateContractAssignmentAsync(long contractId, long staffId, Date startOfAssignment, CancellationToken cancellationToken = default);

        /// <summary>
        /// Erstellt für den Mitarbeiter mit der Id <paramref name="staffId"/> eine Vertragszuweisung ohne einen Vertrag,
        /// beginnend mit dem Datum <paramref name="startOfAssignment"/>.
        /// </summary>
        /// <param name="staffId">Die Id des Mitarbeiters ohne einen Vertrag.</param>
        /// <param name="startOfAssignment">Der Startzeitpunkt der neuen Vertragszuweisung ohne einen Vertrag.</param>
        /// <param name="cancellationToken">Das Cancellation Token.</param>
        Task<ContractAssignmentDataDto> CreateNoContractAssignmentOfStaffAsync(long staffId, Date startOfAssignment,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Liefert die Vertragszuweisung mit der übergebenen Id.
        /// </summary>
        /// <param name="id">Die Id der Vertragszuweisung.</param>
        /// <returns>Die Vertragszuweisung.</returns>
        /// <param name="cancellationToken">Das Cancellation Token.</param>
        Task<ContractAssignmentDataDto> GetContractAssignmentAsync(long id, CancellationToken cancellationToken = default);

        /// <summary>
        /// Ermittelt den Vertrag des Mitarbeiters an dem angegebenen Tag. Wurde der Mitarbeiter an diesem Tag keinem Vertrag (sondern nur
        /// der dummy Gleitzeitvertrag) zugeordnet, wird <cref="null"/> zurückgeliefert.
        /// </summary>
        /// <param name="staffId">Die Id des Mitarbeiters.</param>
        /// <param name="day">Das Datum des Tages.</param>
        /// <returns>Den Vertrag des Mitarbeiters. Wurde der Mitarbeiter an diesem Tag keinem Vertrag zugeordnet, wird <cref="null"/> zurückgeliefert.</returns>
        /// <param name="cancellationToken">Das Cancellation Token.</param>
        Task<ContractDto> GetContractOfStaffAsync(long staffId, Date day, CancellationToken cancellationToken = default);

        /// <summary>
        /// Liefert die Liste der Ids an Mitarbeitern, die in irgendeinem Zeitraum den angegebenen Vertrag haben.
        /// </summary>
        /// <param name="contractId">Die Id des Vertrags.</param>
        /// <returns>Die Liste der Ids an Mitarbeitern, die in irgendeinem Zeitraum den angegebenen Vertrag haben.</returns>
        /// <param name="cancellationToken">Das Cancellation Token.</param>
        Task<IList<long>> GetAssignedStaffOfContractAsync(long contractId, CancellationToken cancellationToken = default);

        /// <summary>
        /// Liefert die Liste der Zuordnungen eines Mitarbeiters an Verträge.
        /// </summary>
        /// <param name="staffId">Die Id des Mitarbeiters.</param>
        /// <returns>Die Liste der Zuordnungen des Mitarbeiters an Verträge.</returns>
        /// <param name="cancellationToken">Das Cancellation Token.</param>
        Task<IList<ContractAssignmentDataDto>> GetContractsOfStaffAsync(long staffId, CancellationToken cancellationToken = default);

        /// <summary>
        /// Liefert alle Vertrags Zuweisungen.
        /// </summary>
        /// <param name="cancellationToken">Das Cancellation Token.</param>
        Task<IList<ContractAssignmentDataDto>> GetAllContractAssignmentsAsync(CancellationToken cancellationToken = default);

        /// <summary>
        /// Gibt an, ob dem Mitarbeiter irgendein Vertrag mit Schichtplan zugewiesen ist.
        /// </summary>
        /// <param name="staffId">Die Id des Mitarbeiters.</param>
        /// <param name="cancellationToken">Das Cancellation Token.</param>
        /// <returns><c>true</c>, falls dem Mitarbeiter ein Vertrag mit Schichtplan zugewiesen ist, sonst <c>false</c>.</returns>
        Task<bool> IsAnyContractWithShiftScheduleAssignedToStaffAsync(long staffId, CancellationToken cancellationToken);

        /// <summary>
        /// Editiert eine Vertragszuweisung.
        /// </summary>
        /// <param name="contractAssignment">Die Vertragszuweisung.</param>
        /// <returns>Die editierte Vertragszuweisung.</returns>
        /// <param name="cancellationToken">Das Cancellation Token.</param>
        Task<ContractAssignmentDataDto> EditContractAssignmentAsync(ContractAssignmentDataDto contractAssignment, CancellationToken cancellationToken = default);

        /// <summary>
        /// Löscht die Vertragszuweisung mit der angegebenen Id.
        /// </summary>
        /// <param name="contractAssignmentId">Die Id der Vertragszuweisung.</param>
        /// <param name="cancellationToken">Das Cancellation Token.</param>
        Task<ContractAssignmentDataDto> DeleteContractAssignmentAsync(long contractAssignmentId, CancellationToken cancellationToken = default);

        /// <summary>
        /// Gibt an, ob der angegebene Vertrag an einem der Tage des angegebenen Zeitbereichs einem Mitarbeiter zugewiesen ist.
        /// </summary>
        /// <param name="contractId">Die Id des Vertrags.</param>
        /// <returns><c>true</c>, wenn der angegebene Vertrag an einem der Tage des angegebenen Zeitbereichs einem Mitarbeiter zugewiesen ist,
        /// sonst <c>false</c>.</returns>
        /// <param name="cancellationToken">Das Cancellation Token.</param>
        Task<bool> WasContractAssignedAnytimeAsync(long contractId, CancellationToken cancellationToken = default);

        /// <summary>
        /// Liefert den ersten Tag, an dem der Mitarbeiter einem Vertrag zugeordnet ist.
        /// </summary>
        /// <param name="staffId">Die Id des Mitarbeiters.</param>
        /// <returns>Den ersten Tag, an dem der Mitarbeiter einem Vertrag zugeordnet ist.</returns>
        /// <param name="cancellationToken">Das Cancellation Token.</param>
        Task<Date?> GetFirstDateWithAssignedContractAsync(long staffId, CancellationToken cancellationToken = default);

        /// <summary>
        /// Liefert den ersten Tag, an dem der Mitarbeiter einem Vertrag zugeordnet ist.
        /// </summary>
        /// <param name="staffIds">Die Ids der Mitarbeiter.</param>
        /// <returns>Den ersten Tag, an dem der Mitarbeiter einem Vertrag zugeordnet ist.</returns>
        /// <param name="cancellationToken">Das Cancellation Token.</param>
        Task<IDictionary<long, Date?>> GetFirstDateWithAssignedContractsAsync(IEnumerable<long> staffIds, CancellationToken cancellationToken = default);

        /// <summary>
        /// Liefert die Vertragszuweisungen für den Vertrags der Id <paramref name="contractId"/>.
        /// </summary>
        /// <param name="contractId">Die Id des Vertrags.</param>
        /// <param name="cancellationToken">Das Cancellation Token.</param>
        /// <returns>Die Liste der Vertragszuweisungen.</returns>
        Task<IEnumerable<ContractAssignmentDataDto>> GetAssignmentsOfContractAsync(long contractId,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Liefert die Mitarbeiterdaten zu den Vertragszuordnungen von diesen Mitarbeitern, deren IDs zuvor übergeben wurden.
        /// Wenn <c>null</c> übergeben wird, werden alle Mitarbeiterdaten geliefert.
        /// </summary>
        /// <param name="staffIds">Die IDs der Mitarbeiter, deren Vertragszuordnungen geliefert werden sollen.</param>
        /// <param name="cancellationToken">Das Cancellation Token.</param>
        Task<IEnumerable<MinimalContractAssignmentDataDto>> GetMinimalContractAssignmentsOfStaffAsync(
            IEnumerable<long> staffIds = null, CancellationToken cancellationToken = default);

        /// <summary>
        /// Liefert die Vertragszuordnungen der Mitarbeiter, die auf den angegebenen Vertrag relevant waren bzw. sind.
        /// </summary>
        /// <param name="contractId">Die Id des Vertrags.</param>
        /// <param name="targetDate">Das Zielsatzdatum.</param>
        /// <param name="cancellationToken">Das Cancellation Token.</param>
        Task<IEnumerable<RelevantContractAssignmentsOfStaffDto>> GetRelevantContractAssignmentsOfStaffAsync(
            long contractId, Date? targetDate = default, CancellationToken cancellationToken = default);

        #endregion
    }
}
