/*
 * Identifies the kind of sync service; it has one member, 1.
 */
namespace IXSALIA.TMWeb.TMWebModel.Sync;

public enum SyncServiceType
{
  Plus6 = 1,
}
