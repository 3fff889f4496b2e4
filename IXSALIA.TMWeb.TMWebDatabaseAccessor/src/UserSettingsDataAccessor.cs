using System;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces;
using IXSALIA.TMWeb.TMWebEntityModel;
using IXSALIA.TMWeb.TMWebModel;

namespace IXSALIA.TMWeb.TMWebDatabaseAccessor
{
    /// <summary>
    /// Stores per-user settings. A user with no settings row yet gets one created when it is first
    /// needed.
    /// </summary>
    public class UserSettingsDataAccessor : BaseDataAccessor, IUserSettingsDataAccessor
    {
        public UserSettingsDataAccessor(TMWebEntities entities) : base(entities)
        {

        }
        public async Task SetLastEvaluationDateAsync(EvaluationDateDto lastEvaluationDate, long userId, CancellationToken cancellationToken = default)
        {
            var userSettings = await GetUserSettingsEntityAsync(userId, false, cancellationToken);
            // Only the DateTime part of the evaluation date is stored, and it is converted back
            // with ToItensoDate when read.
            userSettings.LastSavedEvaluationDate = lastEvaluationDate.Date.DateTime;
            userSettings.LastSavedEvaluationDateType = lastEvaluationDate.EvaluationDateType;
            // Saving here also inserts the settings row that GetUserSettingsEntityAsync added if
            // none existed.
            await Entities.SaveChangesAsync(cancellationToken);
        }
        public async Task<EvaluationDateDto> GetLastSavedEvaluationDateAsync(long userId, CancellationToken cancellationToken = default)
        {
            // For a user without settings, the new entity is neither added to the context nor saved,
            // so the result shows its default values.
            var userSettings = await GetUserSettingsEntityAsync(userId, true, cancellationToken);
            var resultingEvaluationDateDto = new EvaluationDateDto()
            {
                Date = userSettings.LastSavedEvaluationDate.ToItensoDate(),
                EvaluationDateType = userSettings.LastSavedEvaluationDateType
            };
            return resultingEvaluationDateDto;
        }
        private async Task<UserSettings> GetUserSettingsEntityAsync(long userId, bool asNoTracking, CancellationToken cancellationToken = default)
		{
            IQueryable<UserSettings> query = Entities.UserSettings;
            if (asNoTracking)
			{
                query = query.AsNoTracking();
			}
            // Null is not an error: a new UserSettings is created instead. It is added to the
            // context only when asNoTracking is false, and stored when a later SaveChanges runs.
            var userSettings = await query.FirstOrDefaultAsync(u => u.UserId == userId, cancellationToken);
            if (userSettings is null)
			{
                userSettings = new UserSettings(userId);
                if (!asNoTracking) Entities.UserSettings.Add(userSettings);
            }
            return userSettings;
        }
    }
}
