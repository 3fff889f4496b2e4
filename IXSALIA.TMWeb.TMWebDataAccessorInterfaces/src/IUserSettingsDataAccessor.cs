using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.TMWebModel;

namespace IXSALIA.TMWeb.TMWebDataAccessorInterfaces
{
    /// <summary>
    /// Stores and reads, per user, the date of the last evaluation. The user id is passed apart
    /// from the DTO, so the DTO itself does not select the user.
    /// </summary>
    public interface IUserSettingsDataAccessor
    {
        /// <summary>
        /// Sets the last evaluation date.
        /// </summary>
        /// <param name="lastEvaluationDate"></param>
        /// <param name="userId"></param>
        Task SetLastEvaluationDateAsync(EvaluationDateDto lastEvaluationDate, long userId, CancellationToken cancellationToken = default);

        /// <summary>
        /// Gets the last saved evaluation date.
        /// </summary>
        /// <param name="userId"></param>
        Task<EvaluationDateDto> GetLastSavedEvaluationDateAsync(long userId, CancellationToken cancellationToken = default);
    }
}
