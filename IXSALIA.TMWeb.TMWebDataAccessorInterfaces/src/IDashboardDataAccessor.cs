using IXSALIA.TMWeb.TMWebModel.Dashboard;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebDataAccessorInterfaces
{
    /// <summary>
    /// Interface, das Methoden zum Zugriff und zur Bearbeitung der Daten der Dashboards anbietet.
    /// </summary>
    public interface IDashboardDataAccessor
    {
        /// <summary>
        /// Liefert das Dashboard zu der angegebenen Id.
        /// </summary>
        /// <param name="id">Die Id des Dashboards.</param>
        /// <returns>Das Dashboard.</returns>
        DashboardDto GetDashboard(long id);

        /// <summary>
        /// Liefert alle Dashboards.
        /// </summary>
        /// <returns>Die Liste aller Dashboards.</returns>
        IList<DashboardDto> GetAllDashboards();

        /// <summary>
        /// Liefert alle Dashboards, die einem Mitarbeiter zugeordnet sind.
        /// </summary>
        /// <param name="ownerId">Die Id des Mitarbeiters.</param>
        /// <returns>Die Liste aller Dashboards des Mitarbeiters.</returns>
        IList<DashboardDto> GetOwnedDashboards(long ownerId);
        
        /// <summary>
        /// Liefert die Dashboard Struktur zu dem angegebenen Dashboard.
        /// </summary>
        /// <param name="id">Die Id des Dashboards.</param>
        /// <returns>Die Dashboard Struktur.</returns>
        DashboardStructureDto GetDashboardStructure(long id);

        /// <summary>
        /// Erstellt ein neues Dashboard.
        /// </summary>
        /// <param name="dashboard">Dashboard-Dto mit den Informationen.</param>
        /// <returns>Das erstelle Dashboard.</returns>
        /// <param name="cancellationToken">Das Cancellation Token.</param>
        Task<DashboardDto> CreateDashboardAsync(DashboardDto dashboard, CancellationToken cancellationToken = default);

        /// <summary>
        /// Speichert die Änderungen eines Dashboards.
        /// </summary>
        /// <param name="dashboard">Dashboard-Dto mit den Informationen.</param>
        /// <returns>Das bearbeitete Dashboard.</returns>
        /// <param name="cancellationToken">Das Cancellation Token.</param>
        Task<DashboardDto> EditDashboardAsync(long id, DashboardDto dashboard, CancellationToken cancellationToken = default);

        /// <summary>
        /// Liefert alle Dashboard Strukturen.
        /// </summary>
        /// <returns>Die Liste aller Dashboard Strukturen.</returns>
        IList<DashboardStructureDto> GetPossibleDashboardStructures();
    }
}
