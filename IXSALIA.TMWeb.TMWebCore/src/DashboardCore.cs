/*
 * Exposes dashboard reads and writes by handing each call straight to the injected dashboard data
 * accessor and returning its results unchanged. The one method with its own logic builds a new
 * dashboard for a user, gives it the first of the possible structures the accessor reports, and
 * only then has the accessor create it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces;
using IXSALIA.TMWeb.TMWebModel.Dashboard;

namespace IXSALIA.TMWeb.TMWebCore
{
    public class DashboardCore : IDashboardCore
    {
        private readonly IDashboardDataAccessor dataAccessor;
        
        public DashboardCore(IDashboardDataAccessor dataAccessor)
        {
            this.dataAccessor = dataAccessor;
        }

        public DashboardDto GetDashboard(long id)
        {
            return dataAccessor.GetDashboard(id);
        }

        public IList<DashboardDto> GetAllDashboards()
        {
            return dataAccessor.GetAllDashboards();
        }

        public IList<DashboardDto> GetOwnedDashboards(long ownerId)
        {
            return dataAccessor.GetOwnedDashboards(ownerId);
        }

        public DashboardStructureDto GetDashboardStructure(long id)
        {
            return dataAccessor.GetDashboardStructure(id);
        }

        public Task<DashboardDto> CreateDashboardAsync(DashboardDto dashboard, CancellationToken cancellationToken = default)
        {
            return dataAccessor.CreateDashboardAsync(dashboard, cancellationToken);
        }

        public Task<DashboardDto> EditDashboardAsync(long id, DashboardDto dashboard,
            CancellationToken cancellationToken = default)
        {
            return dataAccessor.EditDashboardAsync(id, dashboard, cancellationToken);
        }

        /// <summary>
        /// Returns null without creating anything when the accessor reports no possible structures;
        /// otherwise the result is whatever the accessor's create call returns.
        /// </summary>
        public async Task<DashboardDto> CreateNewDashboardForUserIdAsync(long userId,
            CancellationToken cancellationToken = default)
        {
            var dashboard = new DashboardDto(userId);
            var possibleStructures = dataAccessor.GetPossibleDashboardStructures();

            if (possibleStructures.Count <= 0)
            {
                return null;
            }

            // The first structure in the accessor's list becomes the default, so the accessor's
            // ordering decides which layout a new user's dashboard gets.
            dashboard.Structure = possibleStructures.First();
            return await dataAccessor.CreateDashboardAsync(dashboard, cancellationToken);
        }

        public IList<DashboardStructureDto> GetPossibleDashboardStructures()
        {
            return dataAccessor.GetPossibleDashboardStructures();
        }
    }
}
