using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.TMWebModel;

namespace IXSALIA.TMWeb.TMWebDataAccessorInterfaces
{
    /// <summary>
    /// Interface zur Abfrage von persistierten Daten durch den PersistenceManager.
    /// </summary>
    public interface IPersistenceManager
    {
        /// <summary>
        /// Liefert eine aggregierte Übersicht der aktuellen Datensätze.
        /// </summary>
        /// <returns>Übersicht der aktuellen Datensätze.</returns>
        PersistenceOverviewDto GetOverview();

        /// <summary>
        /// Liefert eine aggregierte Übersicht der aktuellen Datensätze.
        /// </summary>
        /// <returns>Übersicht der aktuellen Datensätze.</returns>
        System.Threading.Tasks.Task<PersistenceOverviewDto> GetOverviewAsync(CancellationToken cancellationToken = default);
    }
}
