/*
 * Implements the module's app management accessor interface entirely through the shared base
 * class, over the given entity context.
 */
using IXSALIA.TMWeb.TMWebDatabaseAccessor;
using IXSALIA.TMWeb.TMWebEntityModel;

namespace IXSALIA.TMWeb.TMWebStaffRole.Extension.DataAccessor
{
    public class AppManagementDataAccessor : AppManagementDataAccessorBase, IAppManagementDataAccessor
    {
        public AppManagementDataAccessor(TMWebEntities entities) : base(entities)
        {
        }
    }
}
