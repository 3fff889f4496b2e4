/*
 * Keeps one system diagnosis snapshot in the database, using the entity context from
 * BaseDataAccessor. Storing first deletes every existing diagnosis and saves, then adds the new
 * one and saves again. Reading still orders by Creation and takes the newest, with its categories,
 * test cases and preconditions loaded.
 */
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces;
using IXSALIA.TMWeb.TMWebEntityModel;
using IXSALIA.TMWeb.TMWebEntityModel.SystemDiagnosis;
using IXSALIA.TMWeb.TMWebModel.SystemDiagnosis;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebDatabaseAccessor
{
    public class SystemDiagnosisDataAccessor : BaseDataAccessor, ISystemDiagnosisDataAccessor
    {
        public SystemDiagnosisDataAccessor(TMWebEntities entities)
            : base(entities)
        {}

        /// <inheritdoc/>
        public async Task<SystemDiagnosisDto> GetLatestSystemDiagnosisAsync(CancellationToken cancellationToken = default)
        {
            // The entity is read without change tracking. An empty table gives null.
            SystemDiagnosisEntity systemDiagnosis = await GetFullSystemDiagnosisQueryable()
                .AsNoTracking()
                .OrderByDescending(x => x.Creation)
                .FirstOrDefaultAsync(cancellationToken);

            return systemDiagnosis?.ToDto();
        }

        /// <inheritdoc/> 
        public async Task<SystemDiagnosisDto> StoreLatestSystemDiagnosisAsync(SystemDiagnosisDto systemDiagnosisToStore, CancellationToken cancellationToken = default)
        {
            // The delete is saved on its own before the add, so if the later save fails, the old
            // diagnosis is already gone.
            await ClearLatestSystemDiagnosisAsync(cancellationToken);

            var dbEntity = new SystemDiagnosisEntity(systemDiagnosisToStore);

            var addedSystemDiagnosis = Entities.SystemDiagnoses.Add(dbEntity);

            await Entities.SaveChangesAsync(cancellationToken);

            // Add returns the same instance, so the DTO is built from the entity after it was
            // saved.
            return addedSystemDiagnosis.ToDto();
        }

        /// <inheritdoc/>
        public async Task ClearLatestSystemDiagnosisAsync(CancellationToken cancellationToken = default)
        {
            // Deletes every row, not just the newest, by first loading all of them into the
            // context.
            Entities.SystemDiagnoses.RemoveRange(Entities.SystemDiagnoses);

            await Entities.SaveChangesAsync(cancellationToken);
        }

        private IQueryable<SystemDiagnosisEntity> GetFullSystemDiagnosisQueryable()
        {
            return Entities.SystemDiagnoses
                            .Include(x => x.Categories)
                            .Include(x => x.Categories.Select(c => c.TestCases))
                            .Include(x => x.Categories.Select(c => c.Preconditions));
        }
    }
}
