/*
 * Page orientation choices, numbered from 1, so the default zero names neither.
 */
namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.StaffDataExport.Configuration
{
    public enum OrientationType
    {
        Portrait = 1,
        Landscape = 2
    }
}
