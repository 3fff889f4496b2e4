using System.Web;

namespace IXSALIA.TMWeb.TMWebApi.App
{
	/// <summary>
	/// The handler of the websocket requests of the mobile app (given by the staff role module).
	/// </summary>
	public interface IAppWebsocketHttpHandler : IHttpHandler
	{
	}
}
