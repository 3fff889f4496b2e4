/*
 * Change event kinds numbered 0 to 11 without gaps. The default is Edited, and All (6) and Unknown
 * (8) sit in the middle of the range.
 */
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
        All = 6,
        Truncate = 7,
        Unknown = 8,
        AddedRange = 9,
        DeletedRange = 10,
        StructureChanged = 11
    }
}
