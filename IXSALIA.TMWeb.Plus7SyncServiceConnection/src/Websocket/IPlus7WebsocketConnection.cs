/*
 * Wraps one Plus7 websocket. The HTTP handler awaits WaitForClosingAsync until the peer closes,
 * then calls CloseAsync, and messages are sent in between. State and host address are readable at
 * any time.
 */
using System;
using System.Net.WebSockets;
using System.Threading.Tasks;
using System.Threading;
using IXSALIA.Plus7.Model;

namespace IXSALIA.TMWeb.Plus7SyncServiceConnection.Websocket
{
	public interface IPlus7WebsocketConnection : IDisposable
	{
		WebSocketState WebSocketState { get; }
		
		bool IsWebSocketClosed { get; }

		string? HostAddress { get; }

		Task CloseAsync(CancellationToken cancellationToken);
		
		Task WaitForClosingAsync(CancellationToken cancellationToken);

		Task SendPlus7MessageAsync(Plus7MessageDto message, CancellationToken cancellationToken);
	}
}
