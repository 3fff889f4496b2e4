/*
 * Reports whether the main license is activated and supports phone and email activation. Each
 * channel hands out digits synchronously and saves a returned activation key asynchronously.
 */
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebCoreInterfaces.License
{
    public interface IActivationCore
    {
        Task<bool> IsMainLicenseActivatedAsync(CancellationToken cancellationToken = default);
        /// <summary>
        /// Returns its digits synchronously and takes no cancellation token, unlike the save
        /// methods.
        /// </summary>
        string GetPhoneActivationDigits();

        /// <exception cref="System.Net.Http.HttpRequestException">When error communicating with API.</exception>
        Task SavePhoneActivationKeyAsync(string activationKey, CancellationToken cancellationToken = default);
        string GetEmailActivationDigits();

        /// <exception cref="System.Net.Http.HttpRequestException">When error communicating with API.</exception>
        Task SaveEmailActivationKeyAsync(string activationKey, CancellationToken cancellationToken = default);
    }
}
