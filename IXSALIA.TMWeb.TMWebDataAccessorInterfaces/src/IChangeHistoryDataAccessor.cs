using System;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebDataAccessorInterfaces
{
    /// <summary>
    /// This accessor is disposable, so callers own the instance and must dispose it after use.
    /// </summary>
    public interface IChangeHistoryDataAccessor : IDisposable
    {
        /// <summary>
        /// Setzt den Grund für eine Änderung.
        /// </summary>
        /// <param name="id">Die Id der Änderung.</param>
        /// <param name="reasonToSet">Der Grund, der gesetzt werden soll.</param>
        /// <param name="cancellationToken">Das Cancellation Token.</param>
        Task<string> SetReasonForChangingAsync(long id, string reasonToSet, CancellationToken cancellationToken = default);
    }
}
