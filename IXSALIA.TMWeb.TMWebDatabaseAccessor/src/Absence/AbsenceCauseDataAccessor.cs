/*
 * Reads and writes absence cause records through the Entity Framework context held by the base
 * class, and hands callers DTOs rather than entities. Read-only lookups build their query with
 * change tracking off. Delete, status change and edit instead load a tracked entity through
 * GetAbsenceCauseEntityAsync, so the following SaveChangesAsync persists the change made to it. A
 * missing id raises AbsenceCauseNotFoundException rather than returning null. The name and
 * abbreviation checks skip one given id, so a record being edited is not counted as clashing with
 * itself. A companion static class adds synchronous existence checks directly on the context.
 */
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces.Absence;
using IXSALIA.TMWeb.TMWebEntityModel;
using IXSALIA.TMWeb.TMWebException.Absence;
using IXSALIA.TMWeb.TMWebModel.Absence;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.TMWebModel;

namespace IXSALIA.TMWeb.TMWebDatabaseAccessor.Absence
{
    public class AbsenceCauseDataAccessor : BaseDataAccessor, IAbsenceCauseDataAccessor
    {
        public AbsenceCauseDataAccessor(TMWebEntities entities) : base(entities) { }

        public async Task<IEnumerable<AbsenceCauseDto>> GetAbsenceCausesAsync(
            bool? isActive = null,
            CancellationToken cancellationToken = default)
        {
            // Untracked and without the calculation component includes, since the results are only
            // converted to DTOs and never saved.
            var absenceCauseQueryable = GetAbsenceCauseQueryable(asNoTracking: true);

            // A null isActive returns every cause; true or false keeps only the causes whose
            // IsActive matches.
            if (isActive != null)
            {
                absenceCauseQueryable = absenceCauseQueryable.Where(
                    absenceCauseEntity => absenceCauseEntity.IsActive == isActive.Value);
            }

            // The rows are loaded first and then mapped in memory, so the database query carries
            // only the optional IsActive filter.
            return (await absenceCauseQueryable.ToListAsync(cancellationToken)).Select(
                absenceCauseEntity => absenceCauseEntity.ToAbsenceCauseDto()).ToList();
        }

        public async Task<AbsenceCauseDto> GetAbsenceCauseAsync(long id, CancellationToken cancellationToken = default)
        {
            var absenceCauseEntity = await GetAbsenceCauseEntityAsync(
                absenceCauseId: id,
                asNoTracking: true,
                cancellationToken: cancellationToken);

            return absenceCauseEntity.ToAbsenceCauseDto();
        }

        public async Task<AbsenceCauseDto> CreateAbsenceCauseAsync(
            AbsenceCauseDto absenceCauseToCreate,
            CancellationToken cancellationToken = default)
        {
            TMWebEntityModel.AbsenceCause absenceCause = new TMWebEntityModel.AbsenceCause(absenceCauseToCreate);
            // Add returns the entity it was given, now tracked as added. Building the result from
            // that instance after the save means the DTO carries any values the save writes back.
            absenceCause = Entities.AbsenceCause.Add(absenceCause);

            await Entities.SaveChangesAsync(cancellationToken);

            return absenceCause.ToAbsenceCauseDto();
        }

        public async Task<AbsenceCauseDto> DeleteAbsenceCauseAsync(long id, CancellationToken cancellationToken = default)
        {
            // Loaded with tracking because DbSet.Remove needs an entity attached to the context.
            var absenceCause = await GetAbsenceCauseEntityAsync(
                absenceCauseId: id,
                asNoTracking: false,
                cancellationToken: cancellationToken);

            Entities.AbsenceCause.Remove(absenceCause);

            await Entities.SaveChangesAsync(cancellationToken);

            // The DTO is built from the in-memory values of the entity that was just deleted.
            return absenceCause.ToAbsenceCauseDto();
        }

        public async Task<AbsenceCauseDto> SetAbsenceCauseStatusAsync(
            long absenceCauseId,
            bool active,
            CancellationToken cancellationToken = default)
        {
            var absenceCause = await GetAbsenceCauseEntityAsync(
                absenceCauseId: absenceCauseId,
                asNoTracking: false,
                cancellationToken: cancellationToken);

            // The entity is tracked, so change detection picks up this assignment when the next
            // line saves.
            absenceCause.IsActive = active;

            await Entities.SaveChangesAsync(cancellationToken);

            return absenceCause.ToAbsenceCauseDto();
        }

        public async Task<AbsenceCauseDto> EditAbsenceCauseAsync(
            AbsenceCauseDto absenceCauseWithEditedValues,
            CancellationToken cancellationToken = default)
        {
            var absenceCause = await GetAbsenceCauseEntityAsync(
                absenceCauseId: absenceCauseWithEditedValues.Id,
                asNoTracking: false,
                cancellationToken: cancellationToken);

            // The row to update is chosen by the DTO's Id, and ImportDto copies the edited values
            // onto the tracked entity.
            absenceCause.ImportDto(absenceCauseWithEditedValues);
            await Entities.SaveChangesAsync(cancellationToken);

            return absenceCause.ToAbsenceCauseDto();
        }

        public Task<bool> IsAbbreviationForAbsenceCauseAlreadyUsedAsync(
            string abbreviation,
            long excludedAbsenceCause,
            CancellationToken cancellationToken = default)
        {
            // Compares case-insensitively, so an existing "ab" clashes with a requested "AB". Pass
            // the id of the record being edited as excludedAbsenceCause so that its own
            // abbreviation is not counted.
            return Entities.AbsenceCause.AnyAsync(
                    a => a.Id != excludedAbsenceCause && a.Abbreviation.Equals(abbreviation, StringComparison.OrdinalIgnoreCase),
                cancellationToken);
        }

        public Task<bool> IsNameForAbsenceCauseAlreadyUsedAsync(
            string name,
            long excludedAbsenceCause,
            CancellationToken cancellationToken = default)
        {
            return Entities.AbsenceCause.AnyAsync(
                a => a.Id != excludedAbsenceCause && a.Name.Equals(name, StringComparison.OrdinalIgnoreCase),
                cancellationToken);
        }

        public async Task<bool> IsAbsenceOfCauseExistentAsync(
            long absenceCauseId,
            CancellationToken cancellationToken = default)
        {
            // Staff absences are checked first. Because of the short-circuit ||, group absences
            // are queried only when no staff absence uses the cause.
            var existsStaffAbsence = await Entities.StaffAbsences.AnyAsync(
                staffAbsence => staffAbsence.AbsenceCauseId == absenceCauseId,
                cancellationToken);

            return existsStaffAbsence || await Entities.GroupAbsences.AnyAsync(
                           groupAbsence => groupAbsence.AbsenceCauseId == absenceCauseId,
                           cancellationToken);
        }
        
        public Task<bool> IsAnyAbsenceCauseExistingAsync(
            CancellationToken cancellationToken = default)
        {
            // True as soon as any cause exists, whether it is active or not.
            return Entities.AbsenceCause.AnyAsync(cancellationToken);
        }

        private IQueryable<TMWebEntityModel.AbsenceCause> GetAbsenceCauseQueryable(
            bool asNoTracking,
            bool isLoadingCalculationComponents = false)
        {
            // The cast lets the AsNoTracking and Include results below be assigned back to the
            // same variable.
            var absenceCauseQueryable = Entities.AbsenceCause as IQueryable<TMWebEntityModel.AbsenceCause>;
            if (asNoTracking)
            {
                absenceCauseQueryable = absenceCauseQueryable.AsNoTracking();
            }

            // Eager-loads the three calculation component collections together with each cause.
            if (isLoadingCalculationComponents)
            {
                absenceCauseQueryable =
                    absenceCauseQueryable.Include(absenceCauseEntity => absenceCauseEntity.DalugCalculationComponentEntities)
                        .Include(absenceCauseEntity => absenceCauseEntity.LodasCalculationComponentEntities)
                        .Include(absenceCauseEntity => absenceCauseEntity.LexwareCalculationComponentEntities);
            }

            return absenceCauseQueryable;
        }

        private async Task<TMWebEntityModel.AbsenceCause> GetAbsenceCauseEntityAsync(
            long absenceCauseId,
            bool asNoTracking,
            CancellationToken cancellationToken = default)
        {
            // A missing row comes back as null and is turned into AbsenceCauseNotFoundException
            // below, so callers never receive null.
            var absenceCause =
                await GetAbsenceCauseQueryable(asNoTracking).FirstOrDefaultAsync(
                    absenceCauseEntity => absenceCauseEntity.Id == absenceCauseId,
                    cancellationToken);

            if (absenceCause == null)
            {
                throw new AbsenceCauseNotFoundException(absenceCauseId);
            }

            return absenceCause;
        }
    }

    public static class TMWebEntitiesAbsenceCauseExtensions
    {
        /// <summary>
        /// Synchronous query against the context, unlike the async members of the accessor above.
        /// </summary>
        public static bool IsAbsenceCauseExisting(this TMWebEntities entities, long absenceCauseId)
        {
            return entities.AbsenceCause.Any(x => x.Id == absenceCauseId);
        }

        /// <summary>
        /// Throws AbsenceCauseNotFoundException when no cause has this id, and returns normally
        /// otherwise.
        /// </summary>
        public static void CheckIsAbsenceCauseExisting(this TMWebEntities entities, long absenceCauseId)
        {
            var isAbsenceCauseExisting = entities.IsAbsenceCauseExisting(absenceCauseId);

            if (!isAbsenceCauseExisting)
            {
                throw new AbsenceCauseNotFoundException(absenceCauseId);
            }
        }
    }
}
