using IXSALIA.TMWeb.TMWebModel;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebDataAccessorInterfaces
{
    /// <summary>
    /// Interface zur Abfrage von Lizenzinformationen.
    /// </summary>
    public interface ILicenseDataAccessor
    {
        /// <summary>
        /// Liefert alle Lizenzen.
        /// </summary>
        /// <returns>Liste aller Lizenzen</returns>
        Task<IList<CodedLicenseInformationDto>> GetAllLicensesAsync(CancellationToken cancellationToken = default);

        /// <summary>
        /// Fügt eine neue Lizenz in die Datenbank ein oder aktualisiert eine bestehende.
        /// </summary>
        /// <param name="codedLicenseInformationDto">Zu aktualisierende oder einzufügende Lizenz.</param>
        /// <returns>Die hinzugefügte bzw. aktualisierte Lizenz</returns>
        Task<CodedLicenseInformationDto> InsertOrUpdateLicenseAsync(CodedLicenseInformationDto codedLicenseInformationDto, CancellationToken cancellationToken = default);

        /// <summary>
        /// Fügt eine neue primäre Lizenz in die Datenbank ein oder aktualisiert eine bestehende primäre Lizenz.
        /// </summary>
        /// <param name="codedLicenseInformationDto">Zu aktualisierende oder einzufügende primäre Lizenz</param>
        /// <returns>Die hinzugefügte bzw. aktualisierte Lizenz</returns>
        Task<CodedLicenseInformationDto> InsertOrUpdateMainLicenseAsync(CodedLicenseInformationDto codedLicenseInformationDto, CancellationToken cancellationToken = default);

        /// <summary>
        /// Liefert die primäre Lizenz.
        /// </summary>
        /// <returns>Die primäre Lizenz - null, falls keine primäre Lizenz existiert.</returns>
        Task<CodedLicenseInformationDto> GetMainLicenseAsync(CancellationToken cancellationToken = default);

        /// <summary>
        /// Löscht eine Lizenz
        /// </summary>
        /// <param name="codedLicenseInformationId">Id der Lizenz, die gelöscht werden soll</param>
        /// <returns>Die gelöschte Lizenz</returns>
        Task<CodedLicenseInformationDto> DeleteLicenseAsync(long codedLicenseInformationId, CancellationToken cancellationToken = default);
    }
}
