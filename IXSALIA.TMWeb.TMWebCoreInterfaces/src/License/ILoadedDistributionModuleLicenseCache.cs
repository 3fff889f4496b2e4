using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.TMWebModel.License;

namespace IXSALIA.TMWeb.TMWebCoreInterfaces.License
{
    /// <summary>
    /// Holds module licences that have been loaded; reset after inserting or changing licences so
    /// later checks do not use stale data.
    /// </summary>
    public interface ILoadedDistributionModuleLicenseCache
    {
        /// <exception cref="System.Net.Http.HttpRequestException">When error communicating with API.</exception>
        Task ResetAsync(CancellationToken cancellationToken = default);

        /// <exception cref="System.Net.Http.HttpRequestException">When error communicating with API.</exception>
        Task<IEnumerable<DistributionModuleLicenseDto>> GetValidLicensesAsync(CancellationToken cancellationToken = default);

        /// <exception cref="System.Net.Http.HttpRequestException">When error communicating with API.</exception>
        Task<DistributionModuleLicenseDto> GetValidValidLicenseAsync(DistributionModuleLicenseType moduleType, CancellationToken cancellationToken = default);

        /// <exception cref="System.Net.Http.HttpRequestException">When error communicating with API.</exception>
        Task<bool> IsActivatedAsync(DistributionModuleLicenseType moduleType, CancellationToken cancellationToken = default);
    }
}
