/*
 * Forwards transaction begin and active checks to a handler that Unity injects, and builds
 * wrappers that run work inside a transaction using this object as their handler.
 */
using System.Data;
using IXSALIA.TMWeb.TMWebTransaction.Interfaces;

using Unity;

namespace IXSALIA.TMWeb.TMWebTransaction
{
    public class TransactionCore : ITransactionHandler
    {
        [Dependency]
        public ITransactionHandler TransactionHandler { get; set; }

        public ITMWebTransaction BeginTransaction(IsolationLevel isolationLevel)
        {
            return TransactionHandler.BeginTransaction(isolationLevel);
        }

        /// <summary>
        /// Kept here rather than forwarded; wrappers built below read this flag when deciding
        /// between commit and rollback.
        /// </summary>
        public bool ShouldRollbackTransaction { get; set; }

        public bool IsTransactionActive()
        {
            return TransactionHandler.IsTransactionActive();
        }

        public TransactionHandlerWrapper GenerateTransactionHandlerWrapper(IsolationLevel isolationLevel = IsolationLevel.ReadCommitted)
        {
            return new TransactionHandlerWrapper(this, isolationLevel);
        }
    }
}
