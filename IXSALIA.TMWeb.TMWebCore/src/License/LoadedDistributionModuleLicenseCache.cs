/*
 * Keeps the valid distribution-module licenses in memory, filling them on first use from
 * ILicenseCore.GetAllValidDistributionModuleLicensesAsync through a freshly resolved dependency
 * scope. ResetAsync only marks the cache stale, and the next read reloads it. One static semaphore
 * serialises reset and reload across all instances, while the list and the flag belong to each
 * instance.
 */
using IXSALIA.TMWeb.TMWebCoreInterfaces.License;
using IXSALIA.TMWeb.TMWebDependencyResolving;
using IXSALIA.TMWeb.TMWebModel.License;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using static IXSALIA.Library.Utils.Common.IListUtils;

namespace IXSALIA.TMWeb.TMWebCore.License
{
    public class LoadedDistributionModuleLicenseCache : ILoadedDistributionModuleLicenseCache
    {
        private static readonly SemaphoreSlim semaphoreSlim = new SemaphoreSlim(1);

        private readonly IList<DistributionModuleLicenseDto> distributionModuleLicenses = new List<DistributionModuleLicenseDto>();

        private bool isInitialised = false;

        public async Task ResetAsync(CancellationToken cancellationToken = default)
        {
            await semaphoreSlim.WaitAsync(cancellationToken);

            try
            {
                isInitialised = false;
            }
            finally
            {
                semaphoreSlim.Release();
            }
        }

        public async Task<IEnumerable<DistributionModuleLicenseDto>> GetValidLicensesAsync(CancellationToken cancellationToken = default)
        {
            await InitialiseIfNecessaryAsync(cancellationToken);

            // ToList hands out a copy, so callers cannot change the cached list.
            return distributionModuleLicenses.ToList();
        }

        public async Task<DistributionModuleLicenseDto> GetValidValidLicenseAsync(DistributionModuleLicenseType moduleType, CancellationToken cancellationToken = default)
        {
            await InitialiseIfNecessaryAsync(cancellationToken);

            return distributionModuleLicenses.FirstOrDefault(distributionModuleLicense => distributionModuleLicense.Type == moduleType);
        }

        public async Task<bool> IsActivatedAsync(DistributionModuleLicenseType moduleType, CancellationToken cancellationToken = default)
        {
            await InitialiseIfNecessaryAsync(cancellationToken);

            return distributionModuleLicenses.Any(distributionModuleLicense => distributionModuleLicense.Type == moduleType);
        }

        /// <summary>
        /// The unlocked check is a fast path; the second check under the semaphore stops a caller
        /// that waited from loading again right after another caller finished. Cancellation while
        /// waiting throws before the try, so no release happens for a semaphore that was never
        /// taken. If loading throws, the flag stays false and the old list is kept, since Clear
        /// runs only after a successful fetch, and the next call retries.
        /// </summary>
        private async Task InitialiseIfNecessaryAsync(CancellationToken cancellationToken = default)
        {
            if(isInitialised)
            {
                return;
            }

            await semaphoreSlim.WaitAsync(cancellationToken);

            try
            {
                // test again because the Wait() has its own timing
                if (isInitialised)
                {
                    return;
                }

                IEnumerable<DistributionModuleLicenseDto> allValidDistributionModuleLicenses;

                // The resolver is disposed right after the fetch, so the resolved core lives only
                // for this load.
                using (IDependencyResolver resolver = DependencyResolving.GetResolver())
                {
                    ILicenseCore licenseCore = resolver.Resolve<ILicenseCore>();
                    allValidDistributionModuleLicenses = await licenseCore.GetAllValidDistributionModuleLicensesAsync(cancellationToken);
                }

                distributionModuleLicenses.Clear();

                distributionModuleLicenses.AddRange(allValidDistributionModuleLicenses);

                isInitialised = true;
            }
            finally
            {
                semaphoreSlim.Release();
            }
        }
    }
}
