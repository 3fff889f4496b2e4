/*
 * Counts the users whose license settings allow them to use the app, running the count as a query
 * over the User set of the shared entity context.
 */
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces;
using IXSALIA.TMWeb.TMWebEntityModel;
using System.Linq;

namespace IXSALIA.TMWeb.TMWebDatabaseAccessor
{
    public class AppManagementDataAccessorBase : BaseDataAccessor, IAppManagementDataAccessorBase
    {
        public AppManagementDataAccessorBase(TMWebEntities entities) : base(entities)
        {
        }

        public int GetAmountOfUsersAllowedToUseApp() => Entities.User.Count(userEntity => userEntity.LicenseSettings.IsAllowedToUseApp);
    }
}
