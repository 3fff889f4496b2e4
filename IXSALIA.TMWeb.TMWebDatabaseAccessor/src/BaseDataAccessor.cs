/*
 * Wraps a TMWebEntities context for subclasses, opens transactions on its database at a chosen
 * isolation level, and disposes the context at most once.
 */
using System;
using System.Data;
using IXSALIA.TMWeb.TMWebEntityModel;
using IXSALIA.TMWeb.TMWebTransaction;
using IXSALIA.TMWeb.TMWebTransaction.Interfaces;

namespace IXSALIA.TMWeb.TMWebDatabaseAccessor
{
    public class BaseDataAccessor : ITransactionHandler, IDisposable
    {
        protected TMWebEntities Entities { get; private set; }
        private bool isDisposed;

        public BaseDataAccessor(TMWebEntities entities)
        {
            Entities = entities;
        }

        public ITMWebTransaction BeginTransaction(IsolationLevel isolationLevel)
        {
            // The database transaction is wrapped in a TMWebTransaction so callers see only
            // ITMWebTransaction.
            return new TMWebDatabaseAccessor.Transaction.TMWebTransaction(Entities.Database.BeginTransaction(isolationLevel));
        }

        public bool IsTransactionActive(){
            // A non-null CurrentTransaction means a transaction begun on this context is still
            // open.
            return Entities.Database.CurrentTransaction != null;
        }

        public bool ShouldRollbackTransaction { get; set;}

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The wrapper gets this accessor as its transaction handler, with ReadCommitted unless
        /// another level is passed.
        /// </summary>
        public TransactionHandlerWrapper GenerateTransactionHandlerWrapper(IsolationLevel isolationLevel = IsolationLevel.ReadCommitted)
        {
            return new TransactionHandlerWrapper(this, isolationLevel);
        }

        protected virtual void Dispose(bool disposing)
        {
          // The isDisposed flag makes repeated Dispose calls no-ops.
          if (!isDisposed)
          {
            // When disposing is false, the context is dropped without being disposed.
            if (disposing && Entities != null)
            {
              Entities.Dispose();
            }
            Entities = null;
            isDisposed = true;
          }
        }
    }
}
