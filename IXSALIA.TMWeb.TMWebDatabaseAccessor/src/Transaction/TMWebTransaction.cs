/*
 * Adapts an Entity Framework DbContextTransaction to ITMWebTransaction by passing Commit, Rollback
 * and Dispose straight through to it.
 */
using IXSALIA.TMWeb.TMWebTransaction.Interfaces;
using System.Data.Entity;

namespace IXSALIA.TMWeb.TMWebDatabaseAccessor.Transaction
{
    public class TMWebTransaction : ITMWebTransaction
    {
        /// <summary>
        /// Supplied by the caller, but this wrapper's Dispose disposes it.
        /// </summary>
        private readonly DbContextTransaction transaction;

        public TMWebTransaction(DbContextTransaction transaction)
        {
            this.transaction = transaction;
        }

        public void Commit()
        {
            transaction.Commit();
        }

        public void Dispose()
        {
            transaction.Dispose();
        }

        public void Rollback()
        {
            transaction.Rollback();
        }
    }
}
