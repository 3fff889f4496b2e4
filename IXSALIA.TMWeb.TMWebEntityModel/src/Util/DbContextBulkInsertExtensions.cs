using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.Common;

namespace IXSALIA.TMWeb.TMWebEntityModel.Util
{
    /// <summary>
    /// Inserting many rows through the context.
    /// </summary>
    public static class DbContextBulkInsertExtensions
    {
        /// <summary>
        /// Adds the entities and saves them in batches of at most <paramref name="batchSize"/>
        /// rows, with change detection and validation switched off meanwhile. Each batch is saved
        /// on its own, so a failing batch leaves the earlier batches stored; the generated keys
        /// are set on the entities as with SaveChanges.
        /// </summary>
        public static async Task BulkInsertAsync<T>(this DbContext context, IEnumerable<T> entities, int batchSize = 5000, CancellationToken cancellationToken = default)
            where T : class
        {
            CheckUtils.EnsureNotNull(context, entities);

            var entitiesToInsert = entities.ToList();
            if (batchSize < 1)
            {
                batchSize = entitiesToInsert.Count;
            }

            using (new PerformanceContext(context))
            {
                for (int index = 0; index < entitiesToInsert.Count; index += batchSize)
                {
                    context.Set<T>().AddRange(entitiesToInsert.Skip(index).Take(batchSize));
                    await context.SaveChangesAsync(cancellationToken);
                }
            }
        }
    }
}
