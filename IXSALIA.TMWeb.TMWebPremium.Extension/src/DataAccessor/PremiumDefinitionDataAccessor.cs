/*
 * Reads, creates, edits and deletes premium definitions through the shared Entity Framework
 * context, mapping entities to DTOs with ToDto and ToMinimumPremiumDefinitionDto and back with
 * ImportDto. Reads run without change tracking. Edit and delete load a tracked entity through the
 * private loader, which throws PremiumDefinitionNotFoundException when no row matches. Create and
 * edit first reject a short name that another definition already holds. When saving an edit or
 * delete fails, the id is looked up again so that a vanished row shows up as the not-found
 * exception, and otherwise the original error is rethrown.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebDatabaseAccessor;
using IXSALIA.TMWeb.TMWebEntityModel;
using IXSALIA.TMWeb.TMWebEntityModel.Premium.Definition;
using IXSALIA.TMWeb.TMWebException.General;
using IXSALIA.TMWeb.TMWebException.Premium;
using IXSALIA.TMWeb.TMWebModel.Premium.Definition;

namespace IXSALIA.TMWeb.TMWebPremium.Extension.DataAccessor
{
    public class PremiumDefinitionDataAccessor : BaseDataAccessor, IPremiumDefinitionDataAccessor
    {
        public PremiumDefinitionDataAccessor(TMWebEntities entities) : base(entities)
        {
        }

        /// <summary>
        /// Loads every definition untracked and materializes the list first, so ToDto runs in
        /// memory and is not translated into SQL.
        /// </summary>
        public async Task<IEnumerable<PremiumDefinitionDto>> GetPremiumDefinitionsAsync(CancellationToken cancellationToken = default)
        {
            List<PremiumDefinition> premiumDefinitionEntities =
                await Entities.PremiumDefinitions.AsNoTracking().ToListAsync(cancellationToken);

            return premiumDefinitionEntities.Select(x => x.ToDto()).ToList();
        }

        /// <summary>
        /// onlyActive defaults to true, so callers get only definitions with IsActive set unless
        /// they pass false explicitly.
        /// </summary>
        public async Task<IEnumerable<MinimumPremiumDefinitionDto>> GetMinimumPremiumDefinitionsAsync(bool onlyActive = true,
            CancellationToken cancellationToken = default)
        {
            IQueryable<PremiumDefinition> queryable = Entities.PremiumDefinitions.AsNoTracking();

            if (onlyActive)
            {
                queryable = queryable.Where(premiumDefinitionEntity => premiumDefinitionEntity.IsActive);
            }

            List<PremiumDefinition> premiumDefinitionEntities = await queryable.ToListAsync(cancellationToken);

            return premiumDefinitionEntities.Select(premiumDefinitionEntity => premiumDefinitionEntity.ToMinimumPremiumDefinitionDto()).ToList();
        }

        /// <summary>
        /// A missing id raises PremiumDefinitionNotFoundException from the loader instead of
        /// returning null.
        /// </summary>
        public async Task<PremiumDefinitionDto> GetPremiumDefinitionAsync(long premiumDefinitionId, CancellationToken cancellationToken = default)
        {
            PremiumDefinition premiumDefinitionEntity = await GetPremiumDefinitionAsEntity(premiumDefinitionId, asNoTracking: true, cancellationToken: cancellationToken);

            return premiumDefinitionEntity.ToDto();
        }

        public async Task<PremiumDefinitionDto> CreatePremiumDefinitionAsync(PremiumDefinitionDto premiumDefinitionToCreate,
            CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(premiumDefinitionToCreate);

            // No id is passed, so any existing definition with the same short name rejects the
            // create.
            await CheckIsShortNameUniqueAsync(premiumDefinitionToCreate.ShortName, cancellationToken: cancellationToken);

            // The concrete entity subclass is picked from PremiumType; for example, HolidayPremium
            // yields a HolidayPremiumDefinition. Any other value throws NotSupportedException
            // before anything is added to the context.
            PremiumDefinition premiumDefinitionEntity = premiumDefinitionToCreate.PremiumType switch
            {
                TMWebModel.Premium.PremiumType.OvertimePremium => new OvertimePremiumDefinition(),
                TMWebModel.Premium.PremiumType.PeriodDependentPremium => new PeriodDependentPremiumDefinition(),
                TMWebModel.Premium.PremiumType.WorkingDayTotalTimePremium => new WorkingDayTotalTimePremiumDefinition(),
                TMWebModel.Premium.PremiumType.HolidayPremium => new HolidayPremiumDefinition(),
                _ => throw new NotSupportedException($"not implemented for {premiumDefinitionToCreate.PremiumType}"),
            };
            premiumDefinitionEntity.ImportDto(premiumDefinitionToCreate);

            PremiumDefinition createdPremiumDefinition = Entities.PremiumDefinitions.Add(premiumDefinitionEntity);

            await Entities.SaveChangesAsync(cancellationToken);

            return createdPremiumDefinition.ToDto();
        }

        public async Task<PremiumDefinitionDto> EditPremiumDefinitionAsync(PremiumDefinitionDto premiumDefinitionToEdit,
            CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(premiumDefinitionToEdit);

            // Passing the edited Id lets a definition keep its own short name, so only a different
            // row with that name counts as a clash.
            await CheckIsShortNameUniqueAsync(premiumDefinitionToEdit.ShortName, premiumDefinitionToEdit.Id, cancellationToken);

            // Loaded tracked and without calculation components, so the changes ImportDto makes
            // are detected and written by SaveChangesAsync.
            PremiumDefinition premiumDefinitionEntity = await GetPremiumDefinitionAsEntity(premiumDefinitionToEdit.Id,
                asNoTracking: false,
                isLoadingCalculationComponents: false,
                cancellationToken: cancellationToken);

            premiumDefinitionEntity.ImportDto(premiumDefinitionToEdit);

            try
            {
                await Entities.SaveChangesAsync(cancellationToken);
            }
            catch
            {
                // If the row vanished between load and save, this throws
                // PremiumDefinitionNotFoundException in place of the save error; if the row still
                // exists, the bare throw rethrows the original exception.
                await Entities.CheckIsPremiumDefinitionExistingAsync(premiumDefinitionToEdit.Id, cancellationToken);
                throw;
            }

            return premiumDefinitionEntity.ToDto();
        }

        public async Task<PremiumDefinitionDto> DeletePremiumDefinitionAsync(long premiumDefinitionId, CancellationToken cancellationToken = default)
        {
            // Calculation components are loaded together with the definition, so the context is
            // tracking them when Remove is called.
            PremiumDefinition deletedPremiumDefinitionEntity = await GetPremiumDefinitionAsEntity(premiumDefinitionId,
                asNoTracking: false, isLoadingCalculationComponents: true, cancellationToken: cancellationToken);

            // The DTO is built before Remove so that the caller gets back the deleted definition's
            // data.
            PremiumDefinitionDto deletedPremiumDefinitionAsDto = deletedPremiumDefinitionEntity.ToDto();

            Entities.PremiumDefinitions.Remove(deletedPremiumDefinitionEntity);

            try
            {
                await Entities.SaveChangesAsync(cancellationToken);
            }
            catch
            {
                await Entities.CheckIsPremiumDefinitionExistingAsync(premiumDefinitionId, cancellationToken);
                throw;
            }

            return deletedPremiumDefinitionAsDto;
        }

        public async Task<bool> IsPremiumDefinitionUsedInPremiumRegulationAsync(long premiumDefinitionId, CancellationToken cancellationToken = default)
        {
            // Fetches the whole set of used ids and tests membership in memory; with used ids {3,
            // 7}, id 7 gives true and id 5 gives false.
            IEnumerable<long> idsOfUsedPremiumDefinitions = await GetIdsOfUsedPremiumDefinitionsInPremiumRegulationsAsync(cancellationToken);

            return idsOfUsedPremiumDefinitions.Contains(premiumDefinitionId);
        }

        public async Task<IEnumerable<long>> GetIdsOfUsedPremiumDefinitionsInPremiumRegulationsAsync(CancellationToken cancellationToken = default)
        {
#pragma warning disable CA1501 // Avoid excessive inheritance
            // All regulations are loaded with their four premium collections included. Premiums is
            // read only after ToListAsync, so it is evaluated on the loaded objects. Distinct
            // reduces a definition used by several regulations to a single id.
            return (await Entities.PremiumRegulations
                .Include(x => x.OvertimePremiums)
                .Include(x => x.PeriodDependentPremiums)
                .Include(x => x.WorkingDayTotalTimePremiums)
                .Include(x => x.HolidayPremiums)
                .ToListAsync(cancellationToken))
                .SelectMany(x => x.Premiums)
                .Select(x => x.DefinitionId)
                .Distinct()
                .ToList();
#pragma warning restore CA1501 // Avoid excessive inheritance
        }

        /// <summary>
        /// Shared loader: asNoTracking is for read-only callers and tracking is for callers that
        /// save changes; isLoadingCalculationComponents adds the three calculation-component
        /// includes.
        /// </summary>
        private async Task<PremiumDefinition> GetPremiumDefinitionAsEntity(long premiumDefinitionId, bool asNoTracking,
            bool isLoadingCalculationComponents = false, CancellationToken cancellationToken = default)
        {
            IQueryable<PremiumDefinition> query = Entities.PremiumDefinitions;

            if (asNoTracking)
            {
                query = query.AsNoTracking();
            }

            if (isLoadingCalculationComponents)
            {
                query = query
                    .Include(x => x.LexwareCalculationComponentEntities)
                    .Include(x => x.LodasCalculationComponentEntities)
                    .Include(x => x.DalugCalculationComponentEntities);
            }

            // FirstOrDefaultAsync yields null when nothing matches, and the check below turns that
            // into the not-found exception.
            PremiumDefinition premiumDefinitionEntity = await query.FirstOrDefaultAsync(x => x.Id == premiumDefinitionId, cancellationToken);

            if (premiumDefinitionEntity is null)
            {
                throw new PremiumDefinitionNotFoundException();
            }

            return premiumDefinitionEntity;
        }

        private async Task CheckIsShortNameUniqueAsync(string shortName, long? premiumDefinitionId = default, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(shortName);

            // Passes when each row either has a different short name or is the row being edited. A
            // null id on create matches no row. Editing id 4 named X passes when only row 4 holds
            // X, and fails when row 9 also holds X. An empty table passes.
            bool isShortNameUnique = await Entities.PremiumDefinitions.AllAsync(x => x.ShortName != shortName || x.Id == premiumDefinitionId, cancellationToken);

            if (isShortNameUnique is false)
            {
                throw new ShortNameIsAlreadyUsedException();
            }
        }
    }
}
