/*
 * Makes the app management logic of AppManagementCoreBase available as IAppManagementCore, adding
 * no behaviour of its own.
 */
using IXSALIA.TMWeb.TMWebCore;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Restriction;
using IXSALIA.TMWeb.TMWebCoreInterfaces.StaffManagement;
using IXSALIA.TMWeb.TMWebCoreInterfaces.User;
using IXSALIA.TMWeb.TMWebStaffRole.Extension.DataAccessor;

namespace IXSALIA.TMWeb.TMWebStaffRole.Extension.Core.App
{
    public class AppManagementCore : AppManagementCoreBase, IAppManagementCore
    {
        /// <summary>
        /// Hands all four dependencies unchanged, in the same order, to the base constructor; this
        /// class keeps no fields of its own.
        /// </summary>
        public AppManagementCore(IAppManagementDataAccessor appManagementDataAccessor, IRestrictionCore restrictionCore, IUserLicenseCore userLicenseCore, IStaffLicenseCore staffLicenseCore) : base(appManagementDataAccessor, restrictionCore, userLicenseCore, staffLicenseCore)
        {
        }
    }
}
