/*
 * Administers dated global evaluation parameter settings: it creates, edits and deletes them after
 * checks, reads them through the data accessor, and notifies registered observers of each change.
 * Every write first runs its check, which throws to stop the operation. It then persists through
 * the accessor, and only afterwards informs subscribers with the settings the accessor returned.
 * The checks reject three cases: a validity start inside a range already closed by a time account,
 * a start date already taken by other settings, and a premium regulation when the premium
 * distribution module is not activated. The observer list is shared state kept for the object's
 * lifetime.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebCoreInterfaces.License;
using IXSALIA.TMWeb.TMWebCoreInterfaces.TimeAccount;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces;
using IXSALIA.TMWeb.TMWebException.EvaluationParameter;
using IXSALIA.TMWeb.TMWebException.License;
using IXSALIA.TMWeb.TMWebException.TimeAccount;
using IXSALIA.TMWeb.TMWebModel;
using IXSALIA.TMWeb.TMWebModel.EvaluationParameter;
using IXSALIA.TMWeb.TMWebModel.License;
using IXSALIA.TMWeb.TMWebUtils;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebCore
{
    /// <summary>
    /// Acts as an observable of batches of change events; each change sends a list holding one
    /// event.
    /// </summary>
    public class GlobalEvaluationParameterAdministrationCore : IGlobalEvaluationParameterAdministrationCore,
        ITMWebObservable<IEnumerable<GlobalEvaluationParametersSettingsChangedEvent>>,
        IObservable<IEnumerable<GlobalEvaluationParametersSettingsChangedEvent>>
    {
        private readonly IGlobalEvaluationParameterAdministrationDataAccessor dataAccessor;
        private readonly ILoadedDistributionModuleLicenseCache loadedDistributionModuleLicenseCache;
        /// <summary>
        /// The time account core is resolved through Lazy, so it is only created on the first
        /// closing-date check.
        /// </summary>
        private readonly Lazy<ITimeAccountManagementCore> lazyTimeAccountCore;
        private ITimeAccountManagementCore TimeAccountCore => lazyTimeAccountCore.Value;
        
        /// <summary>
        /// Subscribed observers, kept free of duplicates by Subscribe and read on every change
        /// notification.
        /// </summary>
        private readonly IList<IObserver<IEnumerable<GlobalEvaluationParametersSettingsChangedEvent>>> observers =
            new List<IObserver<IEnumerable<GlobalEvaluationParametersSettingsChangedEvent>>>();

        public GlobalEvaluationParameterAdministrationCore(
            IGlobalEvaluationParameterAdministrationDataAccessor dataAccessor,
            ILoadedDistributionModuleLicenseCache loadedDistributionModuleLicenseCache,
            Lazy<ITimeAccountManagementCore> lazyTimeAccountCore)
        {
            this.dataAccessor = dataAccessor;
            this.loadedDistributionModuleLicenseCache = loadedDistributionModuleLicenseCache;
            this.lazyTimeAccountCore = lazyTimeAccountCore;
        }

        public async Task<GlobalEvaluationParametersSettingsDto> CreateGlobalEvaluationParametersSettingsAsync(GlobalEvaluationParametersSettingsDto globalEvaluationParametersSettings, CancellationToken cancellationToken = default)
        {
            await CheckGlobalEvaluationParametersSettingsCanBeCreatedAsync(globalEvaluationParametersSettings, cancellationToken);
            var globalEvaluationParametersSettingsDto = await dataAccessor.CreateGlobalEvaluationParametersSettingsAsync(globalEvaluationParametersSettings, cancellationToken);
            // Subscribers get the settings as returned by the accessor, not the input object.
            InformSubscribers(ChangedEventType.Added, globalEvaluationParametersSettingsDto);
            return globalEvaluationParametersSettingsDto;
        }

        public async Task<GlobalEvaluationParametersSettingsDto> DeleteGlobalEvaluationParametersSettingsAsync(long id, CancellationToken cancellationToken = default)
        {
            // The check loads the stored settings by id, so the closed-range check uses the
            // persisted start date rather than anything supplied by the caller.
            await CheckGlobalEvaluationParametersSettingsCanBeDeletedAsync(id, cancellationToken);
            var globalEvaluationParametersSettingsDto = await dataAccessor.DeleteGlobalEvaluationParametersSettingsAsync(id, cancellationToken);
            InformSubscribers(ChangedEventType.Deleted, globalEvaluationParametersSettingsDto);
            return globalEvaluationParametersSettingsDto;
        }

        public async Task<GlobalEvaluationParametersSettingsDto> EditGlobalEvaluationParametersSettingsAsync(GlobalEvaluationParametersSettingsDto globalEvaluationParametersSettings,
            CancellationToken cancellationToken = default)
        {
            // The check finishes before the accessor's edit call, so any exception it throws
            // prevents the edit from being persisted.
            await CheckGlobalEvaluationParametersSettingsCanBeEditedAsync(globalEvaluationParametersSettings, cancellationToken);            var globalEvaluationParametersSettingsDto = await dataAccessor.EditGlobalEvaluationParametersSettingsAsync(globalEvaluationParametersSettings, cancellationToken);
            InformSubscribers(ChangedEventType.Edited, globalEvaluationParametersSettingsDto);
            return globalEvaluationParametersSettingsDto;
        }

        public Task<GlobalEvaluationParametersSettingsDto> GetGlobalEvaluationParametersSettingsAsync(
            long id, CancellationToken cancellationToken = default)
        {
            return dataAccessor.GetGlobalEvaluationParametersSettingsAsync(id, cancellationToken);
        }

        public Task<IEnumerable<GlobalEvaluationParametersSettingsDto>> GetGlobalEvaluationParametersSettingsAsync(CancellationToken cancellationToken = default)
        {
            return dataAccessor.GetGlobalEvaluationParametersSettingsAsync(cancellationToken);
        }

        private async Task CheckGlobalEvaluationParametersSettingsCanBeCreatedAsync(
            GlobalEvaluationParametersSettingsDto globalEvaluationParametersSettingsDto, CancellationToken cancellationToken = default)
        {
            // The duplicate start date is checked before the closed-range check, so a request
            // failing both reports the duplicate.
            await CheckGlobalEvaluationParametersSettingsAreNotAlreadySetAsync(globalEvaluationParametersSettingsDto.FirstDayOfValidityPeriod, cancellationToken);
            CheckNoTimeAccountIsClosedAtOrBeforeDate(globalEvaluationParametersSettingsDto.FirstDayOfValidityPeriod);
            // The premium module licence is only consulted when a premium regulation is assigned.
            if (globalEvaluationParametersSettingsDto.GlobalEvaluationParameters.PremiumParameters.PremiumRegulationId != null)
            {
                await CheckIsPremiumRegulationAssignableAsync(cancellationToken);
            }
        }

        private void CheckGlobalEvaluationParametersSettingsCanBeDeleted(
            GlobalEvaluationParametersSettingsDto globalEvaluationParametersSettingsDto)
        {
            CheckNoTimeAccountIsClosedAtOrBeforeDate(globalEvaluationParametersSettingsDto.FirstDayOfValidityPeriod);
        }

        private async Task CheckGlobalEvaluationParametersSettingsCanBeDeletedAsync(long id,
            CancellationToken cancellationToken = default)
        {
            var settings = await GetGlobalEvaluationParametersSettingsAsync(id, cancellationToken);
            CheckGlobalEvaluationParametersSettingsCanBeDeleted(settings);
        }

        /// <exception cref="DataCannotBeEditedInClosedTimeAccountTimeRangeException">If at least one time account is closed at or after the new setting would be valid</exception>
        /// <exception cref="GlobalEvaluationParametersSettingsAreAlreadyExistingException">If there are already global evaluation parameters set at the date of the new settings</exception>
        private async Task CheckGlobalEvaluationParametersSettingsCanBeEditedAsync(
            GlobalEvaluationParametersSettingsDto newSettings, CancellationToken cancellationToken = default)
        {
            CheckNoTimeAccountIsClosedAtOrBeforeDate(newSettings.FirstDayOfValidityPeriod);
            // Stored settings are looked up by the new settings' Id to compare the two start
            // dates.
            var oldSettings = await GetGlobalEvaluationParametersSettingsAsync(newSettings.Id, cancellationToken);
            // Moving the start later also changes evaluation from the old start date, so that date
            // must lie outside the closed range too. Moving it earlier needs no extra check,
            // because the new, earlier date was already checked first. For example, with accounts
            // closed up to 31 January, moving from 1 February to 1 March passes, while moving from
            // 15 January to 1 March fails on the old date.
            if (newSettings.FirstDayOfValidityPeriod > oldSettings.FirstDayOfValidityPeriod)
            {
                CheckNoTimeAccountIsClosedAtOrBeforeDate(oldSettings.FirstDayOfValidityPeriod);
            }

            // The duplicate check runs only when the start date changes, because with an unchanged
            // date it would find these same settings and reject a valid edit.
            if (newSettings.FirstDayOfValidityPeriod != oldSettings.FirstDayOfValidityPeriod)
            {
                await CheckGlobalEvaluationParametersSettingsAreNotAlreadySetAsync(
                    newSettings.FirstDayOfValidityPeriod, cancellationToken);
            }

            if (newSettings.GlobalEvaluationParameters.PremiumParameters.PremiumRegulationId != null)
            {
                await CheckIsPremiumRegulationAssignableAsync(cancellationToken);
            }
        }

        /// <exception cref="GlobalEvaluationParametersSettingsAreAlreadyExistingException">If there are already global evaluation parameters set at the date of the new settings</exception>
        private async Task CheckGlobalEvaluationParametersSettingsAreNotAlreadySetAsync(
            Date? firstDayOfValidityPeriod, CancellationToken cancellationToken = default)
        {
            // A null start date is passed to the accessor as a null DateTime.
            var firstDayOfValidityPeriodDateTime = firstDayOfValidityPeriod?.DateTime;
            if (await dataAccessor.IsGlobalEvaluationParametersSettingsSetStartingAtDateTimeAsync(firstDayOfValidityPeriodDateTime, cancellationToken))
            {
                throw new GlobalEvaluationParametersSettingsAreAlreadyExistingException();
            }
        }

        /// <exception cref="DataCannotBeEditedInClosedTimeAccountTimeRangeException">If there is at least one time account closed at or after the new setting would be valid</exception>
        private void CheckNoTimeAccountIsClosedAtOrBeforeDate(Date? date)
        {
            // With no latest closing date, the check passes for every date, including null.
            var latestTimeAccountClosingDateAccounts = TimeAccountCore.GetLatestClosingDate();
            if (latestTimeAccountClosingDateAccounts != null)
            {
                if (date == null)
                {
                    // All time periods are invalid
                    throw new DataCannotBeEditedInClosedTimeAccountTimeRangeException();
                }

                // The comparison is inclusive: with a latest closing date of 31 January, settings
                // starting on 31 January are rejected and settings starting on 1 February pass.
                if (latestTimeAccountClosingDateAccounts.Value >= date.Value)
                {
                    throw new DataCannotBeEditedInClosedTimeAccountTimeRangeException(date.Value);
                }
            }
        }
        
        /// <exception cref="PremiumDistributionModuleIsNotActivatedException">If the premium distribution module is not activated</exception>
        private async Task CheckIsPremiumRegulationAssignableAsync(CancellationToken cancellationToken = default)
        {
            // Only the TMWebPremium distribution module licence is checked, through the loaded
            // licence cache.
            if (!await loadedDistributionModuleLicenseCache.IsActivatedAsync(DistributionModuleLicenseType.TMWebPremium, cancellationToken))
            {
                throw new PremiumDistributionModuleIsNotActivatedException();
            }
        }

        /// <summary>
        /// Subscribes each observer in turn, so an observer repeated in the array or already
        /// present is registered once.
        /// </summary>
        public void SubscribeMany(
            IObserver<IEnumerable<GlobalEvaluationParametersSettingsChangedEvent>>[] observers)
        {
            foreach (var observer in observers)
            {
                Subscribe(observer);
            }
        }

        public IDisposable Subscribe(
            IObserver<IEnumerable<GlobalEvaluationParametersSettingsChangedEvent>> observer)
        {
            // Contains uses the observer's equality, so subscribing the same observer again adds
            // nothing but still returns a new unsubscriber.
            if (!observers.Contains(observer))
            {
                observers.Add(observer);
            }

            return new Unsubscriber<IEnumerable<GlobalEvaluationParametersSettingsChangedEvent>>(observers,
                observer);
        }

        private void InformSubscribers(
            ChangedEventType changedEvent, GlobalEvaluationParametersSettingsDto settings)
        {
            // A null result from the accessor produces no notification.
            if (settings == null)
            {
                return;
            }

            
            // One list is built and the same instance is passed to every observer.
            var events = new GlobalEvaluationParametersSettingsChangedEvent(changedEvent, settings).ToEnumerable().ToList();
            foreach (var observer in observers)
            {
                // Observers are called synchronously in subscription order. An exception from one
                // stops delivery to the rest and propagates out of the write method after the data
                // has already been persisted.
                observer.OnNext(events);
            }
        }
    }
}
