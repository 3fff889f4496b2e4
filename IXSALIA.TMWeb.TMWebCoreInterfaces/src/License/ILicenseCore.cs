using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.TMWebModel.License;

namespace IXSALIA.TMWeb.TMWebCoreInterfaces.License
{
    /// <summary>
    /// Manages add-on module licences stored apart from the main licence.
    /// </summary>
    public interface ILicenseCore
    {
        /// <exception cref="System.Net.Http.HttpRequestException">When error communicating with API.</exception>
        Task ConfigureAllValidDistributionModuleLicensesAsync(CancellationToken cancellationToken = default);

        /// <exception cref="System.Net.Http.HttpRequestException">When error communicating with API.</exception>
        Task<DistributionModuleLicenseDto> InsertDistributionModuleLicenseAsync(string licenseInformation, CancellationToken cancellationToken = default);

        /// <exception cref="System.Net.Http.HttpRequestException">When error communicating with API.</exception>
        Task<IList<DistributionModuleLicenseDto>> GetAllValidDistributionModuleLicensesAsync(CancellationToken cancellationToken = default);

        /// <exception cref="System.Net.Http.HttpRequestException">When error communicating with API.</exception>
        Task<IList<DistributionModuleLicenseDto>> GetAllDistributionModuleLicensesAsync(CancellationToken cancellationToken = default);

        /// <exception cref="System.Net.Http.HttpRequestException">When error communicating with API.</exception>
        Task<DistributionModuleLicenseDto> GetValidLicenseAsync(DistributionModuleLicenseType moduleType, CancellationToken cancellationToken = default);

        /// <exception cref="System.Net.Http.HttpRequestException">When error communicating with API.</exception>
        Task<bool> IsDistributionModuleActivatedAsync(DistributionModuleLicenseType moduleType, CancellationToken cancellationToken = default);
    }
}
