/*
 * Contract for one started transaction: commit, roll back, and release it.
 */
namespace IXSALIA.TMWeb.TMWebTransaction.Interfaces
{
    public interface ITMWebTransaction
    {
        void Commit();
        void Dispose();
        void Rollback();
    }
}
