/*
 * Returns the Plus7 sync API key read as a string from app configuration entry "Plus7SyncApiKey".
 */
using IXSALIA.TMWeb.TMWebUtils.AppConfig;

namespace IXSALIA.TMWeb.Plus7SyncServiceConnection.Websocket
{
    public static class ApiKeySupplier
    {
        #region methods

        public static string GetApiKey() =>
            AppConfigUtils.GetValueAsString("Plus7SyncApiKey");

        #endregion
    }
}
