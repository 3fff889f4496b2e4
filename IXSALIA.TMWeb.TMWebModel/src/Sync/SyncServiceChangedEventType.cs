/*
 * Marks whether a sync service was added, updated or deleted.
 */
namespace IXSALIA.TMWeb.TMWebModel.Sync;

public enum SyncServiceChangedEventType
{
  Added = 1,
  Updated = 2,
  Deleted = 3,
}
