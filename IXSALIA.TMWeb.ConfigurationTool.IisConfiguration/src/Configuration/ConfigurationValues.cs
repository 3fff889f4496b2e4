/*
 * Fixed names for the pool, the frontend and backend application paths and the base site name,
 * plus the wwwroot path relative to a drive root.
 */
namespace IXSALIA.TMWeb.ConfigurationTool.IisConfiguration.Configuration
{
    public static class ConfigurationValues
    {
        public const string AppPoolName = "CalvemexAppPool";
        public const string FrontendPath = "/Calvemex";
        public const string BackendPath = "/CalvemexBackend";

        public const string SiteName = "Calvemex";

        public const string IisWwwRoot = @"inetpub\wwwroot\";
    }
}
