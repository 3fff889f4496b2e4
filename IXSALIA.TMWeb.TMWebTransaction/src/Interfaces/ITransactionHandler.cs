/*
 * Contract to begin a transaction, test for an active one, and request rollback.
 */
using System.Data;

namespace IXSALIA.TMWeb.TMWebTransaction.Interfaces
{
    public interface ITransactionHandler
    {
        ITMWebTransaction BeginTransaction(IsolationLevel isolationLevel);
        bool IsTransactionActive();
        bool ShouldRollbackTransaction { get; set; }
    }
}
