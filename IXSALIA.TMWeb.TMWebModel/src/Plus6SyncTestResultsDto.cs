/*
 * Data class with only a parameterless constructor and no members.
 */
namespace IXSALIA.TMWeb.TMWebModel
{
    public class Plus6SyncTestResultsDto
    {
        public Plus6SyncTestResultsDto() { }
    }
}
