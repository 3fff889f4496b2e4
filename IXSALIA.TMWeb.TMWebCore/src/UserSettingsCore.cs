/*
 * Stores and reads a user's last evaluation date through IUserSettingsDataAccessor, keyed by user
 * id, with no checks or changes of its own.
 */
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces;
using IXSALIA.TMWeb.TMWebModel;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebCore
{
    public class UserSettingsCore : IUserSettingsCore
    {
        private readonly IUserSettingsDataAccessor userSettingsDataAccessor;

        public UserSettingsCore(IUserSettingsDataAccessor userSettingsDataAccessor)
        {
            this.userSettingsDataAccessor = userSettingsDataAccessor;
        }

        public Task SetLastEvaluationDateAsync(EvaluationDateDto lastEvaluationDate, long userId, CancellationToken cancellationToken = default)
        {
            // The date dto and user id are handed to the accessor unchanged, and no null check
            // happens here.
            return userSettingsDataAccessor.SetLastEvaluationDateAsync(lastEvaluationDate, userId, cancellationToken);
        }

        public Task<EvaluationDateDto> GetLastSavedEvaluationDateAsync(long userId, CancellationToken cancellationToken = default)
        {
            return userSettingsDataAccessor.GetLastSavedEvaluationDateAsync(userId, cancellationToken);
        }
    }
}
