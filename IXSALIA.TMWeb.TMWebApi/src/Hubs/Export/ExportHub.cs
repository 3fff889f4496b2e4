using Microsoft.AspNet.SignalR;

namespace IXSALIA.TMWeb.TMWebApi.Hubs.Export
{
	/// <summary>
	/// Hub of the payroll system export: users allowed to read export runs are told of each changed run state.
	/// </summary>
	public class ExportHub : Hub
	{
	}
}
