/*
 * Stands in for the premium-definition service when premium distribution is not activated.
 * Operations that create, change or fetch a single definition always throw
 * PremiumDistributionModuleIsNotActivatedException. The two list queries return completed tasks
 * holding empty sequences, so screens that list definitions show nothing instead of failing.
 * Subscriptions are accepted but never receive events, because nothing here publishes any. No
 * state is kept and every cancellation token is ignored.
 */
using System;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Premium;
using IXSALIA.TMWeb.TMWebException.License;
using IXSALIA.TMWeb.TMWebModel.Premium.Definition;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

#nullable enable

namespace IXSALIA.TMWeb.TMWebCore.Premium
{
    public class DefaultPremiumDefinitionCore : IPremiumDefinitionCore
    {
        public DefaultPremiumDefinitionCore()
        {
        }

        #region premium definition

        public Task<PremiumDefinitionDto> CreatePremiumDefinitionAsync(
            PremiumDefinitionDto premiumDefinitionToCreate,
            CancellationToken cancellationToken = default)
        {
            // These methods are not async, so the exception leaves the call itself instead of
            // being stored in a returned task; callers see it before they ever await.
            throw new PremiumDistributionModuleIsNotActivatedException();
        }

        public Task<PremiumDefinitionDto> DeactivatePremiumDefinitionAsync(
            long premiumDefinitionId,
            CancellationToken cancellationToken = default)
        {
            throw new PremiumDistributionModuleIsNotActivatedException();
        }

        public Task<PremiumDefinitionDto> DeletePremiumDefinitionAsync(
            long premiumDefinitionId,
            CancellationToken cancellationToken = default)
        {
            throw new PremiumDistributionModuleIsNotActivatedException();
        }

        public Task<PremiumDefinitionDto> EditPremiumDefinitionAsync(
            PremiumDefinitionDto premiumDefinitionToEdit,
            CancellationToken cancellationToken = default)
        {
            throw new PremiumDistributionModuleIsNotActivatedException();
        }

        public Task<PremiumDefinitionDto> GetPremiumDefinitionAsync(
            long premiumDefinitionId,
            CancellationToken cancellationToken = default)
        {
            throw new PremiumDistributionModuleIsNotActivatedException();
        }

        public Task<IEnumerable<PremiumDefinitionDto>> GetPremiumDefinitionsAsync(
            bool onlyActive = true,
            CancellationToken cancellationToken = default)
        {
            // The result is the same empty sequence whether onlyActive is true or false.
            return Task.FromResult(Enumerable.Empty<PremiumDefinitionDto>());
        }

        public Task<IEnumerable<MinimumPremiumDefinitionDto>> GetMinimumPremiumDefinitionsAsync(
            bool onlyActive = true,
            CancellationToken cancellationToken = default)
        {
            return Task.FromResult(Enumerable.Empty<MinimumPremiumDefinitionDto>());
        }

        public Task<PremiumDefinitionDto> ReactivatePremiumDefinitionAsync(
            long premiumDefinitionId,
            CancellationToken cancellationToken = default)
        {
            throw new PremiumDistributionModuleIsNotActivatedException();
        }

        #endregion

        #region observable

        /// <summary>
        /// The Unsubscriber gets a brand-new empty list that nothing else holds, so the observer is
        /// never registered anywhere, and disposing the handle has no effect on this class.
        /// </summary>
        public IDisposable Subscribe(IObserver<PremiumDefinitionChangedEvent> observer)
        {
            // Returns a dummy Unsubscriber
            return new Unsubscriber<PremiumDefinitionChangedEvent>(new List<IObserver<PremiumDefinitionChangedEvent>>(), observer);
        }

        #endregion
    }
}
