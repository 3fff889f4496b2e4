/*
 * Reads and upserts per-user table configuration rows, each identified by user id, table type and
 * key, through the entity context inherited from the base class. EditConfigAsync first checks
 * whether the row exists with a synchronous Any query and inserts it through
 * CreateConfigTableEntryAsync if it is missing. It then reloads the row, copies the DTO onto it
 * and saves. The read methods map entities to DTOs, and lookup misses and save failures end in
 * config-specific exceptions.
 */
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces;
using IXSALIA.TMWeb.TMWebEntityModel;
using IXSALIA.TMWeb.TMWebException;
using IXSALIA.TMWeb.TMWebException.UserTableConfig;
using IXSALIA.TMWeb.TMWebModel.TableConfiguration;
using IXSALIA.TMWeb.TMWebModel.UserTableConfig;
using IXSALIA.TMWeb.TMWebModel.UserTableConfig.Keys;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebDatabaseAccessor
{
    public class UserTableConfigDataAccessor
        : BaseDataAccessor, IUserTableConfigDataAccessor
    {
        public UserTableConfigDataAccessor(TMWebEntities entities)
            : base(entities)
        {
        }

        public async Task<UserTableConfigEntryDto> EditConfigAsync(
            UserTableConfigEntryDto userConfigTableEntry,
            CancellationToken cancellationToken = default)
        {
            // The insert runs before the lookup, so the query below finds the row in both cases.
            // The new row is saved at once, so a later failure in this method leaves it in place.
            if (!IsUserTableConfigEntryExisting(userConfigTableEntry))
            {
                await CreateConfigTableEntryAsync(userConfigTableEntry, cancellationToken);
            }

            // SingleOrDefaultAsync throws if more than one row matches the three-part key, so this
            // relies on that combination being unique.
            var entityToEdit = await Entities.UserTableConfigs
                .SingleOrDefaultAsync(
                    x => x.UserId == userConfigTableEntry.UserId
                        && x.TableType == userConfigTableEntry.TableType
                        && x.Key == userConfigTableEntry.Key
                    , cancellationToken);

            // A null here means the row is gone or was never stored, even after the insert step
            // above.
            if (entityToEdit == null)
            {
                throw new CouldNotEditUserTableConfigEntryException();
            }

            entityToEdit.ImportDto(userConfigTableEntry);

            // Any save failure is replaced by the edit exception, and the original error is not
            // attached.
            try
            {
                await Entities.SaveChangesAsync(cancellationToken);
            }
            catch
            {
                throw new CouldNotEditUserTableConfigEntryException();
            }

            return entityToEdit.ToDto();
        }

        public async Task<IList<UserTableConfigEntryDto>> GetConfigsAsync(
            long userId,
            TableType tableType,
            CancellationToken cancellationToken = default)
        {
            // The query is deferred until ToListAsync. An unknown user or a user with no rows
            // gives an empty list, not an exception.
            var query = Entities.UserTableConfigs
                .Where(x => x.UserId == userId && x.TableType == tableType);

            IList<UserTableConfigEntryDto> userTableConfigsAsDtos = new List<UserTableConfigEntryDto>();
            foreach (var config in await query.ToListAsync(cancellationToken))
            {
                userTableConfigsAsDtos.Add(config.ToDto());
            }

            return userTableConfigsAsDtos;
        }

        public async Task<UserTableConfigEntryDto> GetConfigAsync(
            long userId,
            TableType tableType,
            UserTableConfigKey userTableConfigKey,
            CancellationToken cancellationToken = default)
        {
            var userTableConfig = await Entities.UserTableConfigs
                .FirstOrDefaultAsync(
                    x => x.UserId == userId
                        && x.TableType == tableType
                        && x.Key == userTableConfigKey,
                    cancellationToken);

            if (userTableConfig == null)
            {
                // On a miss, the user check runs before the not-found throw. A TMWebBaseException
                // raised by that check is therefore wrapped in
                // CouldNotGetUserTableConfigEntryException.
                try
                {
                    await Entities.CheckIsUserExistingAsync(userId, cancellationToken);

                    throw new UserTableConfigNotFoundException();
                }
                catch (TMWebBaseException ex)
                {
                    throw new CouldNotGetUserTableConfigEntryException(ex);
                }
            }

            return userTableConfig.ToDto();
        }

        private bool IsUserTableConfigEntryExisting(UserTableConfigEntryDto userConfigTableEntry)
        {
            // This runs a synchronous database round trip on the same key triple used by
            // EditConfigAsync.
            return Entities.UserTableConfigs
                .Any(x => x.UserId == userConfigTableEntry.UserId
                    && x.TableType == userConfigTableEntry.TableType
                    && x.Key == userConfigTableEntry.Key);
        }

        private async Task CreateConfigTableEntryAsync(
            UserTableConfigEntryDto userConfigTableEntry,
            CancellationToken cancellationToken = default)
        {
            var entityToAdd = new UserTableConfig(userConfigTableEntry);

            var addedEntity = Entities.UserTableConfigs.Add(entityToAdd);
            try
            {
                await Entities.SaveChangesAsync(cancellationToken);
            }
            catch
            {
                // Removing the Added entity detaches it from the context, so later SaveChanges
                // calls on the same context do not retry the failed insert.
                Entities.UserTableConfigs.Remove(addedEntity);
                try
                {
                    // If the user is missing, UserNotFoundException becomes the inner cause. If
                    // the user exists, the edit exception below is thrown with no inner exception.
                    // Any other exception from the check propagates unchanged.
                    await Entities.CheckIsUserExistingAsync(userConfigTableEntry.UserId, cancellationToken);
                }
                catch (TMWebException.User.UserNotFoundException ex)
                {
                    throw new CouldNotEditUserTableConfigEntryException(ex);
                }

                throw new CouldNotEditUserTableConfigEntryException();
            }
        }
    }
}
