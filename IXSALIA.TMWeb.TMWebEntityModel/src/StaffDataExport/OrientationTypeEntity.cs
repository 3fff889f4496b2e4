/*
 * Page orientation for staff data exports; zero matches neither member.
 */
namespace IXSALIA.TMWeb.TMWebEntityModel.StaffDataExport
{
    public enum OrientationTypeEntity
    {
        Portrait = 1,
        Landscape = 2
    }
}
