using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebCoreInterfaces.License
{
    /// <summary>
    /// Loads, validates and stores the main product licence; initialise it before asking for
    /// validity.
    /// </summary>
    public interface IMainLicenseCore
    {
        /// <exception cref="System.Net.Http.HttpRequestException">When error communicating with API.</exception>
        Task InitializeMainLicenseAsync(CancellationToken cancellationToken = default);

        /// <exception cref="System.Net.Http.HttpRequestException">When error communicating with API.</exception>
        Task<bool> IsLoadedMainLicenseValidAsync(CancellationToken cancellationToken = default);

        /// <exception cref="System.Net.Http.HttpRequestException">When error communicating with API.</exception>
        Task<bool> InsertMainLicenseAsync(string licenseString, CancellationToken cancellationToken = default);

        /// <summary>
        /// Reads from the licence already loaded, so call it only after initialisation or
        /// activation.
        /// </summary>
        string GetActivatedSerialNumber();
        string GetActivatedCustomerName();
    }
}
