/*
 * Reads and writes per-user key/value configuration rows through the entity context inherited from
 * the base accessor. Both public methods take one static semaphore, so at most one read or write
 * runs at a time across every instance in the process. Each releases the semaphore in a finally
 * block, so it is freed even on failure. Writes first enforce the per-user entry limit, then
 * insert a new row or update the existing row for the key, then save.
 */
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces;
using IXSALIA.TMWeb.TMWebEntityModel;
using IXSALIA.TMWeb.TMWebException.UserConfig;
using System;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebDatabaseAccessor
{
    public class UserConfigDataAccessor : BaseDataAccessor, IUserConfigDataAccessor
    {
        public UserConfigDataAccessor(TMWebEntities entities) : base(entities)
        {
        }

        private const int maxUserConfigEntriesPerUser = 100;
        /// <summary>
        /// Static, so its single slot is shared by all instances, and callers waiting for it queue
        /// asynchronously rather than blocking threads.
        /// </summary>
        private static readonly SemaphoreSlim locker = new SemaphoreSlim(1);

        public async Task<string> GetUserConfigValueAsync(long userId, string key, CancellationToken cancellationToken = default)
        {
            await locker.WaitAsync(cancellationToken);

            try
            {
                var configForKey = await Entities.UserConfigurations.FirstOrDefaultAsync(x => x.UserId == userId && x.Key == key, cancellationToken);
                // A missing row and a row whose value is null both yield an empty string.
                return configForKey?.Value ?? string.Empty;
            }
            finally
            {
                locker.Release();
            }
        }

        public async Task<string> EditUserConfigValueAsync(long userId, string key, string value, CancellationToken cancellationToken = default)
        {
            await locker.WaitAsync(cancellationToken);

            try
            {
                // This runs before the key lookup, so it throws for updates of existing keys too
                // once the user's stored count is above the limit.
                CheckForMaxKeyAmount(userId);

                var existingUserConfig = await Entities.UserConfigurations.FirstOrDefaultAsync(x => x.UserId == userId && x.Key == key, cancellationToken);

                if (existingUserConfig == null)
                {
                    existingUserConfig = new UserConfiguration
                    {
                        UserId = userId,
                        Key = key,
                        Value = value,
                    };
                    Entities.UserConfigurations.Add(existingUserConfig);
                }
                else
                {
                    existingUserConfig.Value = value;
                }

                try
                {
                    await Entities.SaveChangesAsync(cancellationToken);
                }
                catch (Exception)
                {
                    // The existence check runs before the bare throw, which rethrows the original
                    // save exception with its stack trace intact.
                    await Entities.CheckIsUserExistingAsync(userId, cancellationToken);
                    throw;
                }

                return existingUserConfig.Value;
            }
            finally
            {
                locker.Release();
            }
        }

        private void CheckForMaxKeyAmount(long userId)
        {
            var currentEntryAmount = Entities.UserConfigurations.Count(entity => entity.UserId == userId);
            if (currentEntryAmount > maxUserConfigEntriesPerUser)
            {
                throw new MaxUserConfigEntriesPerUserExceededException();
            }
        }
    }
}
