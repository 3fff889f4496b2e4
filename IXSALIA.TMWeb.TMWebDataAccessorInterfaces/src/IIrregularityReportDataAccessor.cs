using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.TMWeb.TMWebModel.Irregularity.Type;
using IXSALIA.TMWeb.TMWebModel.Irregularity.Visibility;

namespace IXSALIA.TMWeb.TMWebDataAccessorInterfaces
{
    /// <summary>
    /// Interface, das Methoden zum Zugriff und zur Bearbeitung der ausgeblendeten Unreglementmäßigkeitseinträge anbietet.
    /// </summary>
    public interface IIrregularityReportDataAccessor : IDisposable
    {
        /// <summary>
        /// Gibt an, um welche ausgeblendeten Unreglementmäßigkeitseinträge der übergebenen Mitarbeiter im angegebenen
        /// Datumsintervall vorhanden sind. Werden keine Mitarbeiter übergeben, werden alle ausgeblendeten Unreglementäßigkeitseinträge
        /// aller Mitarbeiter zurückgeliefert.
        /// </summary>
        /// <param name="workingDays">Das Datumsintervall.</param>
        /// <param name="staffIds">Die Liste der Ids an Mitarbeitern, deren Unreglementmäßigkeitseinträge zurückgeliefert werden sollen.
        /// Für keinen Mitarbeiter bedeutet dabei eine leere oder nicht übergebene Liste.</param>
        /// <param name="cancellationToken">Das Cancellation Token.</param>
        Task<IEnumerable<HiddenIrregularitiesForIrregularityReportDto>> GetHiddenEntriesForIrregularityReportAsync(
            IDateFrame workingDays,
            IEnumerable<long> staffIds,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Sorgt dafür, dass eine Unregelmäßigkeit ausgeblendet/eingeblendet wird.
        /// </summary>
        /// <param name="workingDays">Die Tage, an denen die Unregelmäßigkeiten des Mitarbeiters sichtbar/unsichtbar werden sollen.</param>
        /// <param name="staffId">Die Id des Mitarbeiters.</param>
        /// <param name="irregularityType">Die Art der Unregelmäßigkeit, die sichtbar/unsichtbar werden soll.</param>
        /// <param name="isVisible">Gibt an, ob die Unregelmäßigkeiten sichtbar (<c>true</c>) oder unsichtbar (<c>false</c>) werden sollen.</param>
        /// /// <param name="reason">Der Grund, aus dem heraus die Einträge in der Anzeige der Arbeitszeitunregelmäßigkeiten unsichtbar gemacht wurden.</param>
        Task SetVisibilityOfIrregularitiesAsync(IDateFrame workingDays,
            long staffId,
            IrregularityType irregularityType,
            bool isVisible,
            string reason = "",
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Liefert die Ids der in den Unregelmäßigkeitsauswertungen versteckten Mitarbeiter.
        /// </summary>
        /// <param name="cancellationToken">Das Cancellation Token.</param>
        /// <returns>Die Ids der in den Unregelmäßigkeitsauswertungen versteckten Mitarbeiter.</returns>
        Task<IEnumerable<long>> GetIdsOfHiddenStaffAsync(CancellationToken cancellationToken = default);

        /// <summary>
        /// Gibt den Mitarbeiter für die Unregelmäßigkeitsauswertungen wieder frei.
        /// </summary>
        /// <param name="staffId">Die Id des Mitarbeiters.</param>
        /// <param name="cancellationToken">Das Cancellation Token.</param>
        Task ShowStaffAsync(long staffId, CancellationToken cancellationToken = default);

        /// <summary>
        /// Versteckt den Mitarbeiter in den Unregelmäßigkeitsauswertungen.
        /// </summary>
        /// <param name="staffId">Die Id des Mitarbeiters.</param>
        /// <param name="cancellationToken">Das Cancellation Token.</param>
        Task HideStaffAsync(long staffId, CancellationToken cancellationToken = default);
    }
}
