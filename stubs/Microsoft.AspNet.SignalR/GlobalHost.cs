// Stands in for Microsoft.AspNet.SignalR.GlobalHost (SignalR 2 server, not served): the process-wide dependency resolver
// and connection manager.
using Microsoft.AspNet.SignalR.Infrastructure;

namespace Microsoft.AspNet.SignalR
{
	public static class GlobalHost
	{
		public static IDependencyResolver DependencyResolver { get; } = new DefaultDependencyResolver();

		public static IConnectionManager ConnectionManager { get; } = new ConnectionManager(DependencyResolver);
	}
}
