#nullable enable

namespace IXSALIA.TMWeb.TMWebCoreInterfaces
{
    using IXSALIA.TMWeb.TMWebModel.EvaluationParameter;
    using IXSALIA.TMWeb.TMWebUtils;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// Represents an interface for all global evaluation parameter settings administration related functions.
    ///</summary>
    public interface IGlobalEvaluationParameterAdministrationCore : ITMWebObservable<IEnumerable<GlobalEvaluationParametersSettingsChangedEvent>>
    {
        /// <summary>
        /// Creates a new <see cref="GlobalEvaluationParametersSettingsDto"/> object from a given 
        /// <see cref="GlobalEvaluationParametersSettingsDto"/> object asynchronously.
        /// </summary>
        /// <param name="globalEvaluationParametersSettings"><see cref="GlobalEvaluationParametersSettingsDto"/> object to create an new 
        /// <see cref="GlobalEvaluationParametersSettingsDto"/> object from.</param>
        /// <param name="cancellationToken">Optional. <see cref="CancellationToken"/> to use.</param>
        Task<GlobalEvaluationParametersSettingsDto> CreateGlobalEvaluationParametersSettingsAsync(
            GlobalEvaluationParametersSettingsDto globalEvaluationParametersSettings,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Deletes an existing <see cref="GlobalEvaluationParametersSettingsDto"/> object asynchronously.
        ///</summary>
        /// <param name="id">ID of <see cref="GlobalEvaluationParametersSettingsDto"/> object to be deleted.</param>
        /// <param name="cancellationToken">Optional. <see cref="CancellationToken"/> to use.</param>
        Task<GlobalEvaluationParametersSettingsDto?> DeleteGlobalEvaluationParametersSettingsAsync(
            long id,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Modifies an existing <see cref="GlobalEvaluationParametersSettingsDto"/> object from the values of another 
        /// <see cref="GlobalEvaluationParametersSettingsDto"/> object asynchronously.
        /// </summary>
        /// <param name="globalEvaluationParametersSettings"><see cref="GlobalEvaluationParametersSettingsDto"/> to edit an existing 
        /// <see cref="GlobalEvaluationParametersSettingsDto"/> object from.</param>
        /// <param name="cancellationToken">Optional. <see cref="CancellationToken"/> to use.</param>
        Task<GlobalEvaluationParametersSettingsDto?> EditGlobalEvaluationParametersSettingsAsync(
            GlobalEvaluationParametersSettingsDto globalEvaluationParametersSettings,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Retrieves an existing <see cref="GlobalEvaluationParametersSettingsDto"/> object based on its ID asynchronously.
        /// </summary>
        /// <param name="id">ID of <see cref="GlobalEvaluationParametersSettingsDto"/> object to be retrieved.</param>
        /// <param name="cancellationToken">Optional. <see cref="CancellationToken"/> to use.</param>
        Task<GlobalEvaluationParametersSettingsDto?> GetGlobalEvaluationParametersSettingsAsync(
            long id,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Retrieves all existing <see cref="GlobalEvaluationParametersSettingsDto"/> objects asynchronously.
        /// </summary>
        /// <param name="cancellationToken">Optional. <see cref="CancellationToken"/> to use.</param>
        Task<IEnumerable<GlobalEvaluationParametersSettingsDto>> GetGlobalEvaluationParametersSettingsAsync(
            CancellationToken cancellationToken = default);
    }
}
