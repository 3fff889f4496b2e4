using IXSALIA.TMWeb.TMWebCoreInterfaces;

namespace IXSALIA.TMWeb.TMWebStaffRole.Extension.Core.App
{
    /// <summary>
    /// App management of the staff role module; its queries are those of IAppManagementCoreBase.
    /// </summary>
    public interface IAppManagementCore : IAppManagementCoreBase
    {
    }
}
