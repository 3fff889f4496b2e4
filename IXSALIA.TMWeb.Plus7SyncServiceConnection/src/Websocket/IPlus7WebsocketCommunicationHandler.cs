/*
 * Contract for the service that holds open Plus7 websocket connections and sends to them. The HTTP
 * handler adds a connection once its API key passes and removes it after it closes. The other
 * methods send premium terminal limits, full syncs or single messages, either to a given
 * connection or without naming one.
 */
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Plus7.Model;

namespace IXSALIA.TMWeb.Plus7SyncServiceConnection.Websocket
{
	public interface IPlus7WebsocketCommunicationHandler
	{
		bool IsAnyClientConnected();
		
		Task AddPlus7WebsocketConnectionAsync(IPlus7WebsocketConnection plus7WebsocketConnection,
			CancellationToken cancellationToken);

		void RemovePlus7WebsocketConnection(IPlus7WebsocketConnection plus7WebsocketConnection);
		
		Task SendPremiumTerminalLimitToPlus7WebsocketConnectionAsync(IPlus7WebsocketConnection plus7WebsocketConnection, CancellationToken cancellationToken);

		Task SendPremiumTerminalLimitAsync(CancellationToken cancellationToken);

		Task SendFullSyncToPlus7WebsocketConnectionAsync(IPlus7WebsocketConnection plus7WebsocketConnection,
			CancellationToken cancellationToken);

		Task SendPlus7MessageAsync(Plus7MessageDto plus7Message, CancellationToken cancellationToken = default);
	}
}
