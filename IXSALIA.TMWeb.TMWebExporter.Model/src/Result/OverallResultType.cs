/*
 * Rates a whole run as successful, partially successful or failed.
 */
namespace IXSALIA.TMWeb.TMWebExporter.Model.Result
{
    public enum OverallResultType
    {
        Successful = 1,
        PartiallySuccessful = 2,
        Failed = 3
    }
}
