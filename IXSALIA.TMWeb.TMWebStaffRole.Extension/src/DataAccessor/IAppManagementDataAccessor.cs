using IXSALIA.TMWeb.TMWebDataAccessorInterfaces;

namespace IXSALIA.TMWeb.TMWebStaffRole.Extension.DataAccessor
{
    /// <summary>
    /// App management data of the staff role module; its queries are those of IAppManagementDataAccessorBase.
    /// </summary>
    public interface IAppManagementDataAccessor : IAppManagementDataAccessorBase
    {
    }
}
