// Stands in for Microsoft.AspNet.SignalR.IDependencyResolver / DefaultDependencyResolver (SignalR 2 server, not served):
// services registered by type, e.g. the IUserIdProvider that names the user of a connection.
using System;
using System.Collections.Concurrent;

namespace Microsoft.AspNet.SignalR
{
	public interface IDependencyResolver
	{
		object GetService(Type serviceType);

		void Register(Type serviceType, Func<object> activator);
	}

	public class DefaultDependencyResolver : IDependencyResolver
	{
		private readonly ConcurrentDictionary<Type, Func<object>> activators = new ConcurrentDictionary<Type, Func<object>>();

		public DefaultDependencyResolver()
		{
			Register(typeof(IUserIdProvider), () => new PrincipalUserIdProvider());
		}

		public object GetService(Type serviceType)
		{
			return activators.TryGetValue(serviceType, out var activator) ? activator() : null;
		}

		public void Register(Type serviceType, Func<object> activator)
		{
			activators[serviceType] = activator;
		}
	}
}
