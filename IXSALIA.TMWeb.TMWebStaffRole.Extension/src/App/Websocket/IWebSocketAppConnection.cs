/*
 * Contract for one app client's WebSocket connection. Incoming app messages arrive through the
 * ReceivedAppMessage event, and outgoing ones go through SendAppMessageAsync. Callers can await
 * the connection's end or close it with a standard status and an optional description. It is
 * disposable, so its owner must release it after use.
 */
using IXSALIA.TMWeb.TMWebStaffRole.Extension.App.Websocket.Protocol;
using System;
using System.Net.WebSockets;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebStaffRole.Extension.App.Websocket
{
    public interface IWebSocketAppConnection : IDisposable
    {
        event EventHandler<AppMessageReceivedEventArgs> ReceivedAppMessage;

        long Id { get; }
        long UserId { get; }

        WebSocketState WebSocketState { get; }

        Task SendAppMessageAsync(AppMessageDto appMessage);

        Task WaitForClosingAsync();

        Task CloseAsync(WebSocketCloseStatus closeStatus, string closeStatusDescription = "", CancellationToken cancellationToken = default(CancellationToken));
    }
}
