using System.Web;

namespace IXSALIA.TMWeb.Plus7SyncServiceConnection.Handler
{
	/// <summary>
	/// WebSocket endpoint for the terminal sync service.
	/// </summary>
	public interface IPlus7WebsocketHttpHandler : IHttpHandler
	{
	}
}
