namespace IXSALIA.TMWeb.TMWebCoreInterfaces
{
    using IXSALIA.TMWeb.TMWebModel;
    using System.Threading;
    using System.Threading.Tasks;
    using Itenso.TimePeriod;

    /// <summary>
    /// Contains methods for saving and loading user specific settings.
    ///</summary>
    public interface IUserSettingsCore
    {
        /// <summary>
        /// Saves the given evaluation date as last evaluation date.
        ///</summary>
        /// <param name="lastEvaluationDate">Evaluation date which is to be saved.</param>
        /// <param name="userId">ID of the user whose last evaluation date is to be saved.</param>
        /// <param name="cancellationToken">Optional. <see cref="CancellationToken"/> to use.</param>
        Task SetLastEvaluationDateAsync(
            EvaluationDateDto lastEvaluationDate,
            long userId,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Retrieves the <see cref="EvaluationDateDto"/> which was saved as last evaluation date,
        /// if one exists. Otherwise the <see cref="Date.Today"/> is returned as
        /// evaluation date. The returned <see cref="EvaluationDateDto"/> is
        /// returned from an <see cref="IUserSettingsCore"/>. 
        ///</summary>
        /// <param name="userId">ID of the user whose last evaluation date is to be returned.</param>
        /// <param name="cancellationToken">Optional. <see cref="CancellationToken"/> to use.</param>
        Task<EvaluationDateDto> GetLastSavedEvaluationDateAsync(
            long userId,
            CancellationToken cancellationToken = default);
    }
}
