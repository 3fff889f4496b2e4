#nullable enable

using IXSALIA.TMWeb.TMWebModel.Dashboard;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebCoreInterfaces
{
    /// <summary>
    /// Represents an interface for all dashboard related functions.
    ///</summary>
    public interface IDashboardCore
    {
        /// <summary>
        /// Retrieves a dashboard with the given ID.
        ///</summary>
        /// <param name="id">ID of dashboard to get.</param>
        DashboardDto GetDashboard(
            long id);

        /// <summary>
        /// Retrieves all dashboards.
        ///</summary>
        IList<DashboardDto> GetAllDashboards();

        /// <summary>
        /// Retrieves all dashboards owned by the user with the given ID.
        ///</summary>
        /// <param name="ownerId">User ID of owner of dashboards to get.</param>
        IList<DashboardDto> GetOwnedDashboards(
            long ownerId);

        /// <summary>
        /// Retrieves all possible dashboard structures.
        ///</summary>
        IList<DashboardStructureDto> GetPossibleDashboardStructures();

        /// <summary>
        /// Retrieves the dashboard structure with the given ID.
        ///</summary>
        /// <param name="id">ID of structure.</param>
        DashboardStructureDto GetDashboardStructure(
            long id);

        /// <summary>
        /// Creates a new dashboard specified from the values of a <see cref="DashboardDto"/> object asynchronously.
        ///</summary>
        /// <param name="dashboard"><see cref="DashboardDto"/> object from which to create a new dashboard.</param>
        /// <param name="cancellationToken">Optional. <see cref="CancellationToken"/> to use.</param>
        Task<DashboardDto> CreateDashboardAsync(
            DashboardDto dashboard, 
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Modifies an existing dashboard specified from a <see cref="DashboardDto"/> object asynchronously.
        ///</summary>
        /// <param name="id">ID of dashboard object to edit.</param>
        /// <param name="dashboard"><see cref="DashboardDto"/> object from which to edit an existing dashboard.</param>
        /// <param name="cancellationToken">Optional. <see cref="CancellationToken"/> to use.</param>
        Task<DashboardDto> EditDashboardAsync(
            long id, 
            DashboardDto dashboard, 
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Creates a new dashboard for a user with the specified ID asynchronously.
        ///</summary>
        /// <param name="userId">ID of user.</param>
        /// <param name="cancellationToken">Optional. <see cref="CancellationToken"/> to use.</param>
        Task<DashboardDto> CreateNewDashboardForUserIdAsync(
            long userId, 
            CancellationToken cancellationToken = default);
    }
}
