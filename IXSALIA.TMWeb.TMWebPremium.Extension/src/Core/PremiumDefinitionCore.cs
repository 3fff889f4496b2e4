/*
 * Wraps the premium definition data accessor with a business layer that adds a computed
 * IsDeletable flag to every definition it reads and tells subscribed observers about creations,
 * deletions, deactivations and reactivations. Reads go through the accessor and then through
 * SetFlagsForPremiumDefinitionDtosAsync. That method asks ArePremiumDefinitionDeletableAsync for a
 * not-deletable reason per ID, checking use in premium regulations first and use in wage type
 * calculation templates second. Delete, deactivate and reactivate load the definition through
 * GetPremiumDefinitionAsync first, so flags are set before any check. The observer list is an
 * instance field shared by every method that raises an event.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebCoreInterfaces.PayrollSystemExport;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Premium;
using IXSALIA.TMWeb.TMWebModel;
using IXSALIA.TMWeb.TMWebModel.Premium.Definition;
using IXSALIA.TMWeb.TMWebPremium.Extension.DataAccessor;
using IXSALIA.TMWeb.TMWebException.Premium;
using Itenso.TimePeriod;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Linq;

namespace IXSALIA.TMWeb.TMWebPremium.Extension.Core
{
    public class PremiumDefinitionCore : IPremiumDefinitionCore, IObservable<PremiumDefinitionChangedEvent>
    {
        private readonly IPremiumDefinitionDataAccessor premiumDefinitionDataAccessor;

        /// <summary>
        /// Held lazily, so the wage type core is resolved only when a deletability check reaches
        /// the calculation template test.
        /// </summary>
        private readonly Lazy<IWageTypeCoreBase> lazyWageTypeCoreBase;

        public PremiumDefinitionCore(IPremiumDefinitionDataAccessor premiumDefinitionDataAccessor, Lazy<IWageTypeCoreBase> lazyWageTypeCoreBase)
        {
            this.premiumDefinitionDataAccessor = premiumDefinitionDataAccessor;
            this.lazyWageTypeCoreBase = lazyWageTypeCoreBase;
        }

        private IWageTypeCoreBase WageTypeCoreBase => this.lazyWageTypeCoreBase.Value;

        /// <summary>
        /// Passes onlyActive straight to the accessor and sets no deletability flags, unlike the
        /// full DTO reads below.
        /// </summary>
        public Task<IEnumerable<MinimumPremiumDefinitionDto>> GetMinimumPremiumDefinitionsAsync(bool onlyActive = true, CancellationToken cancellationToken = default)
        {
            return this.premiumDefinitionDataAccessor.GetMinimumPremiumDefinitionsAsync(onlyActive, cancellationToken);
        }

        public async Task<IEnumerable<PremiumDefinitionDto>> GetPremiumDefinitionsAsync(bool onlyActive = true, CancellationToken cancellationToken = default)
        {
            // The accessor returns all definitions here, so flags are computed for inactive ones
            // too, before the filter below.
            IEnumerable<PremiumDefinitionDto> premiumDefinitions = await this.premiumDefinitionDataAccessor.GetPremiumDefinitionsAsync(cancellationToken);
            await this.SetFlagsForPremiumDefinitionDtosAsync(premiumDefinitions, cancellationToken);
            // The Where is deferred, so the active filter runs each time the caller enumerates the
            // result.
            return onlyActive ? premiumDefinitions.Where(p => p.IsActive) : premiumDefinitions;
        }

        public async Task<PremiumDefinitionDto> GetPremiumDefinitionAsync(long premiumDefinitionId, CancellationToken cancellationToken = default)
        {
            PremiumDefinitionDto premiumDefinition = await this.premiumDefinitionDataAccessor.GetPremiumDefinitionAsync(premiumDefinitionId, cancellationToken);
            await this.SetFlagsForPremiumDefinitionDtoAsync(premiumDefinition, cancellationToken);
            return premiumDefinition;
        }

        public async Task<PremiumDefinitionDto> CreatePremiumDefinitionAsync(PremiumDefinitionDto premiumDefinitionToCreate, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(premiumDefinitionToCreate);

            PremiumDefinitionDto createdPremiumDefinition = await this.premiumDefinitionDataAccessor.CreatePremiumDefinitionAsync(premiumDefinitionToCreate, cancellationToken);

            // The created DTO gets its flag before observers see it, so subscribers receive the
            // same flagged object the caller gets back.
            await this.SetFlagsForPremiumDefinitionDtoAsync(createdPremiumDefinition, cancellationToken);
            this.InformOberservers(new PremiumDefinitionChangedEvent(ChangedEventType.Added, createdPremiumDefinition));

            return createdPremiumDefinition;
        }

        /// <summary>
        /// Saves only the automatic-add flag, name and short name from the input. Any other field
        /// the caller changed is discarded. No observer event is raised for an edit.
        /// </summary>
        public async Task<PremiumDefinitionDto> EditPremiumDefinitionAsync(PremiumDefinitionDto premiumDefinitionToEdit, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(premiumDefinitionToEdit);

            // Starts from the stored record, so the unchanged fields keep their persisted values.
            // This load sets no flags, so the record's flag is set only after saving.
            PremiumDefinitionDto premiumDefinitionToSave = await this.premiumDefinitionDataAccessor.GetPremiumDefinitionAsync(premiumDefinitionToEdit.Id, cancellationToken);

            // Some fields of a premium definition cannot be changed
            premiumDefinitionToSave.IsAddedAutomaticallyToNewPremiumRegulation = premiumDefinitionToEdit.IsAddedAutomaticallyToNewPremiumRegulation;
            premiumDefinitionToSave.Name = premiumDefinitionToEdit.Name;
            premiumDefinitionToSave.ShortName = premiumDefinitionToEdit.ShortName;

            PremiumDefinitionDto editedPremiumDefinition = await this.premiumDefinitionDataAccessor.EditPremiumDefinitionAsync(premiumDefinitionToSave, cancellationToken);
            await this.SetFlagsForPremiumDefinitionDtoAsync(editedPremiumDefinition, cancellationToken);

            return editedPremiumDefinition;
        }

        public async Task<PremiumDefinitionDto> DeletePremiumDefinitionAsync(long premiumDefinitionId, CancellationToken cancellationToken = default)
        {
            // Loads through this class rather than the accessor so IsDeletable is already computed
            // for the check below.
            PremiumDefinitionDto premiumDefinitionToDelete = await this.GetPremiumDefinitionAsync(premiumDefinitionId, cancellationToken);

            if (!premiumDefinitionToDelete.IsDeletable)
            {
                throw new PremiumDefinitionIsNotDeletableException();
            }

            // The event carries the DTO the accessor returns from the delete, not the one loaded
            // above.
            PremiumDefinitionDto deletedPremiumDefinition = await this.premiumDefinitionDataAccessor.DeletePremiumDefinitionAsync(premiumDefinitionId, cancellationToken);
            this.InformOberservers(new PremiumDefinitionChangedEvent(ChangedEventType.Deleted, deletedPremiumDefinition));

            return deletedPremiumDefinition;
        }

        public async Task<PremiumDefinitionDto> DeactivatePremiumDefinitionAsync(long premiumDefinitionId, CancellationToken cancellationToken = default)
        {
            PremiumDefinitionDto premiumDefinitionToDelete = await this.GetPremiumDefinitionAsync(premiumDefinitionId, cancellationToken);

            premiumDefinitionToDelete.IsActive = false;
            // Deactivation is stored as an ordinary edit of the full loaded record. The returned
            // DTO is not passed through the flag setter, unlike the result of
            // EditPremiumDefinitionAsync.
            PremiumDefinitionDto deactivatedPremiumDefinition = await this.premiumDefinitionDataAccessor.EditPremiumDefinitionAsync(premiumDefinitionToDelete, cancellationToken);

            this.InformOberservers(new PremiumDefinitionChangedEvent(ChangedEventType.Deactivated, deactivatedPremiumDefinition));

            return deactivatedPremiumDefinition;
        }

        /// <summary>
        /// Mirrors deactivation with IsActive set to true and a Reactivated event. It makes no
        /// deletability check in either direction.
        /// </summary>
        public async Task<PremiumDefinitionDto> ReactivatePremiumDefinitionAsync(long premiumDefinitionId, CancellationToken cancellationToken = default)
        {
            PremiumDefinitionDto premiumDefinitionToReactivate = await this.GetPremiumDefinitionAsync(premiumDefinitionId, cancellationToken);

            premiumDefinitionToReactivate.IsActive = true;
            PremiumDefinitionDto reactivatedPremiumDefinitionDto = await this.premiumDefinitionDataAccessor.EditPremiumDefinitionAsync(premiumDefinitionToReactivate, cancellationToken);

            this.InformOberservers(new PremiumDefinitionChangedEvent(ChangedEventType.Reactivated, reactivatedPremiumDefinitionDto));

            return reactivatedPremiumDefinitionDto;
        }

        #region Observer pattern

        /// <summary>
        /// Shared by Subscribe, which adds entries, and InformOberservers, which reads them. The
        /// same list instance is also handed to each Unsubscriber.
        /// </summary>
        private readonly List<IObserver<PremiumDefinitionChangedEvent>> observers = new List<IObserver<PremiumDefinitionChangedEvent>>();

        public IDisposable Subscribe(IObserver<PremiumDefinitionChangedEvent> observer)
        {
            // A second subscription of the same observer adds no duplicate entry, so it still
            // receives each event once.
            if (!this.observers.Contains(observer))
            {
                this.observers.Add(observer);
            }

            // A new Unsubscriber is returned even when the observer was already in the list.
            return new Unsubscriber<PremiumDefinitionChangedEvent>(this.observers, observer);
        }

        /// <summary>
        /// Calls OnNext synchronously, in subscription order, on the calling thread. The publishing
        /// method does not continue until every observer has returned.
        /// </summary>
        private void InformOberservers(PremiumDefinitionChangedEvent premiumDefinitionChangedEvent)
        {
            foreach (IObserver<PremiumDefinitionChangedEvent> observer in this.observers)
            {
                observer.OnNext(premiumDefinitionChangedEvent);
            }
        }

        #endregion

        #region private methods

        /// <summary>
        /// Reuses the batch path for one item, so single and list reads compute deletability the
        /// same way. A null DTO fails here, before any lookup.
        /// </summary>
        private Task SetFlagsForPremiumDefinitionDtoAsync(PremiumDefinitionDto premiumDefinition, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(premiumDefinition);

            return this.SetFlagsForPremiumDefinitionDtosAsync(premiumDefinition.ToEnumerable(), cancellationToken);
        }

        /// <summary>
        /// Sets IsDeletable to true exactly when no not-deletable reason was found for the
        /// definition's ID.
        /// </summary>
        private async Task SetFlagsForPremiumDefinitionDtosAsync(IEnumerable<PremiumDefinitionDto> premiumDefinitions, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(premiumDefinitions);

            // determine all deletable premium definitions for list:
            IEnumerable<long> premiumDefinitionIds = premiumDefinitions.Select(premiumDefinition => premiumDefinition.Id).ToList();

            // One call covers the whole batch, so the used-in-regulation IDs are fetched once per
            // read rather than once per definition.
            IDictionary<long, PremiumDefinitionNotDeletableReasonType?> notDeletableReasonPerPremiumDefinition = await this.ArePremiumDefinitionDeletableAsync(premiumDefinitionIds, cancellationToken);

            foreach (PremiumDefinitionDto premiumDefinition in premiumDefinitions)
            {
                // Every ID from the list was added as a key, so this lookup cannot miss. Duplicate
                // IDs share one entry.
                PremiumDefinitionNotDeletableReasonType? notDeletableReason = notDeletableReasonPerPremiumDefinition[premiumDefinition.Id];
                premiumDefinition.IsDeletable = !notDeletableReason.HasValue;
            }
        }

        /// <summary>
        /// Checks whether the given premium definitions can be deleted. Should always be reviewed together with <see cref="DeletePremiumDefinitionAsync"/>.
        /// </summary>
        /// <param name="premiumDefinitionIds">IDs of the premium definitions to be checked.</param>
        /// <returns>Returns for each premium definition the reason why it cannot be deleted, or null if there's no reason.</returns>
        private async Task<IDictionary<long, PremiumDefinitionNotDeletableReasonType?>> ArePremiumDefinitionDeletableAsync(IEnumerable<long> premiumDefinitionIds, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(premiumDefinitionIds);

            // The IDs are fetched once before the loop, even when premiumDefinitionIds is empty.
            // In that case the result is an empty dictionary.
            IEnumerable<long> idOfUsedPremiumDefinitionsInPremiumRegulations = await this.premiumDefinitionDataAccessor.GetIdsOfUsedPremiumDefinitionsInPremiumRegulationsAsync(cancellationToken);

            var premiumDefinitionNotDeletableReasons = new Dictionary<long, PremiumDefinitionNotDeletableReasonType?>();

            foreach (long premiumDefinitionId in premiumDefinitionIds)
            {
                // Use in a premium regulation wins. Such IDs never reach the wage type check, so
                // only one reason is recorded even if both apply.
                if (idOfUsedPremiumDefinitionsInPremiumRegulations.Contains(premiumDefinitionId))
                {
                    // Example: with used IDs {2}, ID 2 maps here and the wage type core is not
                    // consulted for it.
                    premiumDefinitionNotDeletableReasons[premiumDefinitionId] = PremiumDefinitionNotDeletableReasonType.UsedInPremiumRegulation;
                }
                else if (this.WageTypeCoreBase.IsPremiumDefinitionUsedInAnyCalculationTemplateOfWageType(premiumDefinitionId))
                {
                    // Example: ID 3, absent from the used IDs but referenced by a calculation
                    // template, gets this reason.
                    premiumDefinitionNotDeletableReasons[premiumDefinitionId] = PremiumDefinitionNotDeletableReasonType.UsedInAnyCalculationTemplateOfWageType;
                }
                else
                {
                    // A null value means no reason was found. For an ID 1 that is used in neither
                    // place, the caller sets IsDeletable to true.
                    premiumDefinitionNotDeletableReasons[premiumDefinitionId] = null;
                }
            }

            // Holds one entry per distinct input ID. When an ID repeats, the indexer overwrites
            // its entry instead of throwing.
            return premiumDefinitionNotDeletableReasons;
        }

        #endregion
    }
}
