/*
 * Holds the connection status read from the backend and derives a yes/no connected flag from it;
 * only Connected counts as connected, and an unrecognised status is logged as an error and treated
 * as disconnected.
 */
using IXSALIA.Library.Utils.Logging;

namespace IXSALIA.TMWeb.Plus6Utils.Plus6SyncInfo
{
    /// <summary>
    ///     The plus6 sync server info.
    /// </summary>
    public class Plus6SyncInfoDto
    {
        private static readonly ILogger logger = LoggingFactory.CreateLogger<Plus6SyncInfoDto>();

        public bool IsConnected
        {
            get
            {
                switch (ConnectionStatus)
                {
                    case Plus6SyncConnectionStatusType.Connected:
                        return true;
                    case Plus6SyncConnectionStatusType.Disconnected:
                    case Plus6SyncConnectionStatusType.AuthenticationFailed:
                    case Plus6SyncConnectionStatusType.SyncIsDeactivated:
                        return false;
                    default:
                        logger.Error("Plus6SyncConnectionStatusType not supported: " + ConnectionStatus);
                        return false;
                }
            }
        }

        public Plus6SyncConnectionStatusType ConnectionStatus { get; set; }
    }
}
