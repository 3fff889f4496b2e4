/*
 * Creates remember-me records for users. The public method loads the user through a private lookup
 * that throws when the id is unknown, then adds and saves a new RememberMe row and hands back its
 * Id. The lookup reads from the DetailedUsersWithAuthorization query of the shared entity context.
 */
using System;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces;
using IXSALIA.TMWeb.TMWebEntityModel;
using IXSALIA.TMWeb.TMWebException.User;

namespace IXSALIA.TMWeb.TMWebDatabaseAccessor
{
    /// <summary>
    /// This is the data accessor for authorization
    /// </summary>
    public class AuthorizationDataAccessor : BaseDataAccessor, IAuthorizationDataAccessor
    {
        #region Constructor

        public AuthorizationDataAccessor(TMWebEntities entities) : base(entities)
        {
        }

        #endregion

        #region Methods

        #region public methods

        public async Task<string> CreateRememberMeCookieForUserAsync(long userId, DateTime validUntilDate, CancellationToken cancellationToken = default)
        {
            // Passing true loads the user without change tracking; an unknown id throws
            // UserNotFoundException here, so nothing is added or saved.
            User userAsEntity = await GetUserEntityByIdAsync(userId, true, cancellationToken);

            RememberMe rememberMeAsEntity = new RememberMe(userAsEntity, validUntilDate);
            Entities.RememberMe.Add(rememberMeAsEntity);
            await Entities.SaveChangesAsync(cancellationToken);

            // The Id is read only after SaveChangesAsync has completed.
            return rememberMeAsEntity.Id;
        }

        /// <summary>
        /// With asNoTracking false the returned user stays attached to the context, so a later
        /// SaveChangesAsync would persist changes made to it.
        /// </summary>
        private async Task<User> GetUserEntityByIdAsync(long userId, bool asNoTracking, CancellationToken cancellationToken = default)
        {
            IQueryable<User> tempUserIQueryable = Entities.DetailedUsersWithAuthorization;
            if (asNoTracking)
            {
                tempUserIQueryable = tempUserIQueryable.AsNoTracking();
            }
            User userEntity = await tempUserIQueryable.FirstOrDefaultAsync(u => u.Id == userId, cancellationToken);
            if (userEntity == null)
            {
                throw new UserNotFoundException(userId);
            }
            return userEntity;
        }

        #endregion

        #endregion
    }
}
