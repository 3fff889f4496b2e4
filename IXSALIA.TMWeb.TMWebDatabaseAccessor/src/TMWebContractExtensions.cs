/*
 * Adds a guard on the entity context that throws when a contract id does not exist.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Data.Entity;
using IXSALIA.TMWeb.TMWebEntityModel;
using System.Threading;

namespace IXSALIA.TMWeb.TMWebDatabaseAccessor
{
    public static class TMWebContractExtensions
    {
        public static async Task CheckIsContractExistingAsync(this TMWebEntities entities, long contractId, CancellationToken cancellationToken = default)
        {
            // AnyAsync checks existence without loading the contract; on success the task
            // completes with no result.
            if (!await entities.Contracts.AnyAsync(x => x.Id == contractId, cancellationToken))
            {
                throw new TMWebException.Contract.ContractNotFoundException(contractId);
            }
        }
    }
}
