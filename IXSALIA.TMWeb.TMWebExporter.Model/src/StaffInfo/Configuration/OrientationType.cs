/*
 * Chooses portrait or landscape page orientation.
 */
namespace IXSALIA.TMWeb.TMWebExporter.Model.StaffInfo.Configuration
{
    public enum OrientationType
    {
        Portrait = 1,
        Landscape = 2
    }
}
