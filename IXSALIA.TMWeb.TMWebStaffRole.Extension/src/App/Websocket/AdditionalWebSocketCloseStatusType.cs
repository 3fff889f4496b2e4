/*
 * Extra close reasons for app WebSocket connections, numbered 1 to 3.
 */
namespace IXSALIA.TMWeb.TMWebStaffRole.Extension.App.Websocket
{
    internal enum AdditionalWebSocketCloseStatusType
    {
        Unauthenticated = 1,

        UserIsNotExisting = 2,
        UserCannotUseApps = 3,
    }
}
