namespace IXSALIA.TMWeb.TMWebModel
{
    public enum ChangedEventType
    {
        Edited = 0,
        Added = 1,
        Deleted = 2,
        Deactivated = 3,
        Reactivated = 4,
        Recalculated = 5,
        All = 6
    }
}
