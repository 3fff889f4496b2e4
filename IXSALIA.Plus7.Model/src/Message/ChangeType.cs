/*
 * Change kinds numbered from one (added, edited, deleted); zero names no member.
 */
namespace IXSALIA.Plus7.Model.Message
{
    public enum ChangeType
    {
        Added = 1,
        Edited = 2,
        Deleted = 3
    }
}
