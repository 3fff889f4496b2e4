/*
 * Web API copy of OrientationType, with identical names and values.
 */
namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.WebApi.BindingModels.Export.StaffData.Configuration
{
    public enum OrientationTypeWebApi
    {
        Portrait = 1,
        Landscape = 2
    }
}
