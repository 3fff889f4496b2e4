using Microsoft.AspNet.SignalR;

namespace IXSALIA.TMWeb.TMWebApi.Hubs.StaffDataExport
{
	/// <summary>
	/// Hub of the staff data export: all clients are told of each changed export execution state.
	/// </summary>
	public class StaffDataExportHub : Hub
	{
	}
}
