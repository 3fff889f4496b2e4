using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.Workflow.Extension.Model.Settings;

namespace IXSALIA.TMWeb.Workflow.Extension.DatabaseAccessor
{
    /// <summary>
	/// The interface for accessing the global workflow settings data
	/// </summary>
	public interface IGlobalWorkflowSettingsDataAccessor
    {
        /// <summary>
		/// Get the global workflow settings.
		/// </summary>
		/// <param name="cancellationToken">The cancellation token.</param>
		/// <returns>The requested global workflow settings.</returns>
        Task<GlobalWorkflowSettingsDto> GetAsync(CancellationToken cancellationToken = default);

        /// <summary>
        /// Sets the specified global workflow settings.
        /// </summary>
        /// <param name="settingsToSet">The settings to set.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>The updated global workflow settings.</returns>
        Task<GlobalWorkflowSettingsDto> SetAsync(GlobalWorkflowSettingsDto settingsToSet, CancellationToken cancellationToken = default);
    }
}
