using System.Web.Http;
using IXSALIA.TMWeb.Plus6Utils.Plus6SyncInfo;
using IXSALIA.TMWeb.Plus6Utils.SyncManager;
using IXSALIA.TMWeb.TMWebException.Plus6;

namespace IXSALIA.TMWeb.TMWebApi.Controllers
{
	/// <summary>
	/// Tells the state of the Plus6 sync of this backend (asked by <see cref="Plus6SyncInfoClient"/>).
	/// </summary>
	[RoutePrefix("api/info")]
	public class Plus6SyncInfoController : ApiController
	{
		private readonly IPlus6SyncManager plus6SyncManager;

		public Plus6SyncInfoController(IPlus6SyncManager plus6SyncManager)
		{
			this.plus6SyncManager = plus6SyncManager;
		}

		/// <summary>
		/// The sync manager's info while sync is enabled and a sync service is connected; deactivated when sync is disabled,
		/// disconnected when no sync service is connected.
		/// </summary>
		[Route("plus6-sync")]
		[HttpGet]
		public Plus6SyncInfoDto GetPlus6SyncInfo()
		{
			try
			{
				return plus6SyncManager.GetSyncServiceInfo();
			}
			catch (Plus6SyncIsDeactivatedException)
			{
				return new Plus6SyncInfoDto { ConnectionStatus = Plus6SyncConnectionStatusType.SyncIsDeactivated };
			}
			catch (Plus6SyncNoServiceIsConnectedException)
			{
				return new Plus6SyncInfoDto { ConnectionStatus = Plus6SyncConnectionStatusType.Disconnected };
			}
		}
	}
}
