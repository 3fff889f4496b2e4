/*
 * Reads the pending recovery rows for the predefined administrative user and turns them into a
 * one-time instruction: none, change an existing user's password, or create a new user. Any
 * non-empty set of rows is cleared before the method returns or throws, so each recovery request
 * is used at most once. Clearing goes through RemoveAllRecoveryEntriesAsync, which logs failures
 * and does not rethrow them.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces.RecoveryManagement;
using IXSALIA.TMWeb.TMWebEntityModel;
using IXSALIA.TMWeb.TMWebEntityModel.RecoveryManagement;
using IXSALIA.TMWeb.TMWebModel.Recovery;
using Newtonsoft.Json;

namespace IXSALIA.TMWeb.TMWebDatabaseAccessor.RecoveryManagement
{
    ///<inheritdoc cref="IRecoveryDataAccessor"/>
    public class RecoveryDataAccessor
        : BaseDataAccessor
        , IRecoveryDataAccessor
    {

        #region Statics

        /// <summary>
        /// Shared by all instances; used only to log a failed clean-up.
        /// </summary>
        private static readonly ILogger logger = LoggingFactory.CreateLogger<RecoveryDataAccessor>();

        /// <summary>
        /// Recovery rows are matched on Key against these two constants.
        /// </summary>
        private const string passwordKey = "TmWebPwrd";
        private const string userNameKey = "TmWebUsrn";

        #endregion

        #region Constructor

        ///<summary>
        /// Initializes the <see cref="RecoveryDataAccessor"/> class.
        ///</summary>
        ///<param name="entities">The database.</param>
        public RecoveryDataAccessor(TMWebEntities entities) : base(entities)
        {
        }

        #endregion

        #region Methods

        ///<inheritdoc cref="IRecoveryDataAccessor.GetPredefinedAdministrativeUserRecoveryAsync"/>
        public async Task<PredefinedAdministrativeUserRecoveryDto> GetPredefinedAdministrativeUserRecoveryAsync(
            CancellationToken cancellationToken = default
            )
        {
            // Loads every row, whatever its key, so that unknown keys also make the set invalid.
            IList<Recovery> recoveryEntries = await Entities.Recovery.ToListAsync(cancellationToken);

            // No recovery required
            if (recoveryEntries.Count == 0) {
                return new PredefinedAdministrativeUserRecoveryDto()
                {
                    RecoveryMode = PredefinedAdministrativeUserRecoveryMode.None
                };
            }

            // Only one or two rows can be valid: {passwordKey} gives ChangePasswordOfExistingUser,
            // and {passwordKey, userNameKey} gives CreateNewUser with both values. A lone
            // userNameKey row, or three rows, falls through to the exception.
            if (recoveryEntries.Count <= 2) {
                // SingleOrDefault throws if both rows carry the same key, and that happens before
                // any row is removed.
                var password = recoveryEntries.SingleOrDefault(x => x.Key == passwordKey);
                var userName = recoveryEntries.SingleOrDefault(x => x.Key == userNameKey);

                if (password != null) {
                    // Cleared before returning, so a second call finds no rows and returns None.
                    await RemoveAllRecoveryEntriesAsync(cancellationToken);

                    return new PredefinedAdministrativeUserRecoveryDto()
                    {
                        Password = password.Value,
                        UserName = userName?.Value,
                        RecoveryMode = userName == null
                            ? PredefinedAdministrativeUserRecoveryMode.ChangePasswordOfExistingUser
                            : PredefinedAdministrativeUserRecoveryMode.CreateNewUser
                    };
                }
            }

            await RemoveAllRecoveryEntriesAsync(cancellationToken);

            // Only the keys go into the message; the stored values are left out.
            string recoveryListAsString = JsonConvert.SerializeObject(recoveryEntries.Select(entry => entry.Key));
            throw new InvalidOperationException(
                $"The recovery entries are invalid.{Environment.NewLine}List:{Environment.NewLine}{recoveryListAsString}"
                );
        }

        ///<summary>
        /// Removes all recovery entries from the DB.
        ///</summary>
        ///<param name="cancellationToken">The optional token used to cancel the operation.</param>
        ///<returns>Returns the task.</returns>
        private async Task RemoveAllRecoveryEntriesAsync(CancellationToken cancellationToken = default)
        {
            try {
                // Removes through a fresh query of the set, then saves. An error is logged, not
                // propagated, so the caller still returns its DTO or throws its own exception.
                Entities.Recovery.RemoveRange(Entities.Recovery);
                await Entities.SaveChangesAsync(cancellationToken);
            }
            catch (Exception ex) {
                logger.Error("Cannot remove all recovery entries.", ex);
            }
        }

        #endregion

    }
}
