using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.Workflow.Extension.Model.CustomWorkflowType;
using IXSALIA.TMWeb.Workflow.Extension.Model.Settings.Custom;

namespace IXSALIA.TMWeb.Workflow.Extension.DatabaseAccessor
{
    /// <summary>
	/// Data accessor for handling custom workflow types
	/// </summary>
    public interface ICustomWorkflowTypeDataAccessor
    {
        /// <summary>
        /// Creates a new <see cref="CustomAbsenceWorkflowTypeDto"/> from a given <see cref="CreateCustomAbsenceWorkflowTypeDto"/>.
        /// </summary>
        /// <param name="createCustomAbsenceWorkflowTypeDto">The data for the new <see cref="CustomAbsenceWorkflowTypeDto"/></param>
        /// <param name="cancellationToken">The <see cref="CancellationToken"/></param>
        /// <returns>The new <see cref="CustomAbsenceWorkflowTypeDto"/></returns>
        Task<CustomAbsenceWorkflowTypeDto> CreateCustomAbsenceWorkflowTypeAsync(CreateCustomAbsenceWorkflowTypeDto createCustomAbsenceWorkflowTypeDto, CancellationToken cancellationToken);

        /// <summary>
        /// Retrieves a <see cref="CustomAbsenceWorkflowTypeDto"/> instance with a given absence type identifier.
        /// </summary>
        /// <param name="id">The absence type identifier of the desired data transfer object</param>
        /// <param name="cancellationToken">The <see cref="CancellationToken"/></param>
        /// <returns>The desired data transfer object or <c>null</c> if there is no workflow absence type with this id in the server</returns>
        Task<CustomAbsenceWorkflowTypeDto> GetCustomAbsenceWorkflowTypeAsync(long id, CancellationToken cancellationToken);

        /// <summary>
        /// Retrieves all custom workflow absence types from the database.
        /// </summary>
        /// <param name="cancellationToken">The <see cref="CancellationToken"/></param>
        /// <returns>All absence types</returns>
        Task<System.Collections.Generic.IEnumerable<CustomAbsenceWorkflowTypeDto>> GetAllCustomAbsenceWorkflowTypesAsync(CancellationToken cancellationToken);

        /// <summary>
        /// Gets the single custom absence workflow type async.
        /// </summary>
        /// <param name="workflowTypeId">The workflow type identifier.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>Custom absence workflow type</returns>
        Task<CustomAbsenceWorkflowTypeDto> GetSingleCustomAbsenceWorkflowTypeAsync(long workflowTypeId, CancellationToken cancellationToken);

        /// <summary>
        /// Saves a given custom absence workflow type.
        /// </summary>
        /// <param name="workflowTypeId">The absence type identifier of the data transfer object</param>
        /// <param name="customAbsenceWorkflowType">Custom absence workflow type to save</param>
        /// <param name="cancellationToken">The <see cref="CancellationToken"/></param>
        /// <returns>The saved workflow absence type</returns>
        Task<CustomAbsenceWorkflowTypeDto> SaveSingleCustomAbsenceWorkflowTypeAsync(long workflowTypeId, CustomAbsenceWorkflowTypeDto customAbsenceWorkflowType, CancellationToken cancellationToken);

        /// <summary>
        /// Determines whether a custom absence workflow type could be edited.
        /// </summary>
        /// <param name="workflowTypeId">The workflow type identifier.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        Task<bool> IsCustomAbsenceWorkflowTypeEditable(long workflowTypeId, CancellationToken cancellationToken);

        /// <summary>
        /// Get all custom workflow type settings.
        /// </summary>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>The global custom workflow type settings.</returns>
        Task<GlobalCustomWorkflowTypeSettingsDto> GetAllCustomWorkflowTypeSettingsAsync(CancellationToken cancellationToken);

        /// <summary>
        /// Save a single custom workflow type setting.
        /// </summary>
        /// <param name="customWorkflowTypeSettings">The custom workflow type settings which should be saved.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>The saved global custom workflow type settings.</returns>
        Task<GlobalCustomWorkflowTypeSettingsDto> SaveAllCustomWorkflowTypeSettingsAsync(SaveCustomWorkflowTypeSettingsDto customWorkflowTypeSettings, CancellationToken cancellationToken);

        /// <summary>
        /// Determines whether at least one custom absence workflow type is activated.
        /// </summary>
        /// <returns>true if one or more custom absence workflow type is activated, otherwise false.</returns>
        /// <param name="cancellationToken">The cancellation token.</param>
        Task<bool> IsAtLeastOneCustomAbsenceWorkflowTypeActivatedAsync(CancellationToken cancellationToken);

        /// <summary>
		/// Deletes the custom absence workflow type.
		/// </summary>
		/// <param name="workflowTypeId">The workflow type id.</param>
		/// <param name="cancellationToken">The cancellation token.</param>
		/// <returns>the deleted custom absence workflow type</returns>
        Task<CustomAbsenceWorkflowTypeDto> DeleteCustomAbsenceWorkflowTypeAsync(long workflowTypeId, CancellationToken cancellationToken);
    }
}
