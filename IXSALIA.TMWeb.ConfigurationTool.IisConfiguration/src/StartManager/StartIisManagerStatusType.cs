/*
 * Status codes with Success as 0, so an unset value reads as Success, and three failure kinds at 1
 * to 3.
 */
namespace IXSALIA.TMWeb.ConfigurationTool.IisConfiguration.StartManager
{
    public enum StartIisManagerStatusType
    {
        Success = 0,
        ExecutionFileNotAvailable = 1,
        InternalError = 2,
        MissingIisFeature = 3
    }
}
