using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebCoreInterfaces.ChangeHistory
{
    /// <summary>
    /// Shared services for change history entries.
    /// </summary>
    public interface IChangeHistoryCore
    {
        /// <summary>
        /// Saves the reason of changing to a change entry (if existing).
        /// </summary>
        Task<string> SetReasonForChangingAsync(long changeEntryId, string reasonForChanging, CancellationToken cancellationToken = default(CancellationToken));
    }
}
