/*
 * Holds the name and number shared by shift group create and edit requests.
 */
namespace IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule.Group
{
    public class BaseCreateEditShiftGroupDto
    {
        public string Name { get; set; }

        public long Number { get; set; }
    }
}
