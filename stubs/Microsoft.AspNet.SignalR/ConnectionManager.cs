// Stands in for Microsoft.AspNet.SignalR.Infrastructure.IConnectionManager / ConnectionManager (SignalR 2 server, not
// served). There is no transport: a client connects in process with Connect<T>; the hub hears of it (OnConnected, and
// OnDisconnected when the connection is disposed), and every method a hub context calls on clients the connection is
// among reaches its receive callback as (method name, arguments), in the order sent.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Security.Principal;
using System.Threading.Tasks;
using Microsoft.AspNet.SignalR.Hubs;

namespace Microsoft.AspNet.SignalR.Infrastructure
{
	/// <summary>
	/// Keeps every in-process connection in one dictionary keyed by connection id, and each hub
	/// context filters it by hub type and by user id or connection id at the moment a call is sent.
	/// </summary>
	public interface IConnectionManager
	{
		IHubContext GetHubContext<T>() where T : IHub;

		/// <summary>
		/// Connect&lt;T&gt; has no counterpart in SignalR's IConnectionManager, where clients reach
		/// a hub over a transport; here a connection opens in process.
		/// </summary>
		IDisposable Connect<T>(IPrincipal user, Action<string, object[]> receive) where T : IHub, new();
	}

	public class ConnectionManager : IConnectionManager
	{
		private readonly IDependencyResolver resolver;
		private readonly ConcurrentDictionary<string, HubConnection> connections = new ConcurrentDictionary<string, HubConnection>();

		public ConnectionManager(IDependencyResolver resolver)
		{
			this.resolver = resolver;
		}

		public IHubContext GetHubContext<T>() where T : IHub
		{
			return new HubContext(typeof(T), connections);
		}

		public IDisposable Connect<T>(IPrincipal user, Action<string, object[]> receive) where T : IHub, new()
		{
			var userIdProvider = (IUserIdProvider)resolver.GetService(typeof(IUserIdProvider));
			var context = new HubCallerContext(user, Guid.NewGuid().ToString());
			var connection = new HubConnection(typeof(T), context, userIdProvider.GetUserId(new Request(user)), receive, () => connections.TryRemove(context.ConnectionId, out _), () => new T { Context = context });
			connections[context.ConnectionId] = connection;
			new T { Context = context }.OnConnected().GetAwaiter().GetResult();
			return connection;
		}

		private class Request : IRequest
		{
			public Request(IPrincipal user)
			{
				User = user;
			}

			public IPrincipal User { get; }
		}

		private class HubConnection : IDisposable
		{
			private readonly HubCallerContext context;
			private readonly Func<bool> remove;
			private readonly Func<IHub> createHub;

			public HubConnection(Type hubType, HubCallerContext context, string userId, Action<string, object[]> receive, Func<bool> remove, Func<IHub> createHub)
			{
				HubType = hubType;
				this.context = context;
				UserId = userId;
				Receive = receive;
				this.remove = remove;
				this.createHub = createHub;
			}

			public Type HubType { get; }

			public string UserId { get; }

			public Action<string, object[]> Receive { get; }

			public void Dispose()
			{
				if (remove())
				{
					// Always passes true for stopCalled, whereas SignalR passes false when a
					// connection times out.
					createHub().OnDisconnected(true).GetAwaiter().GetResult();
				}
			}
		}

		private class HubContext : IHubContext, IHubConnectionContext<object>
		{
			private readonly Type hubType;
			private readonly ConcurrentDictionary<string, HubConnection> connections;

			public HubContext(Type hubType, ConcurrentDictionary<string, HubConnection> connections)
			{
				this.hubType = hubType;
				this.connections = connections;
			}

			public IHubConnectionContext<dynamic> Clients => this;

			public object All => new ClientProxy(() => Of(_ => true));

			public object User(string userId)
			{
				return new ClientProxy(() => Of(connection => connection.UserId == userId));
			}

			public object Client(string connectionId)
			{
				return new ClientProxy(() => Of(connection => connections.TryGetValue(connectionId, out var client) && client == connection));
			}

			private IEnumerable<HubConnection> Of(Func<HubConnection, bool> predicate)
			{
				return connections.Values.Where(connection => connection.HubType == hubType && predicate(connection)).ToList();
			}
		}

		private class ClientProxy : DynamicObject, IClientProxy
		{
			private readonly Func<IEnumerable<HubConnection>> receivers;

			public ClientProxy(Func<IEnumerable<HubConnection>> receivers)
			{
				this.receivers = receivers;
			}

			public override bool TryInvokeMember(InvokeMemberBinder binder, object[] args, out object result)
			{
				result = Invoke(binder.Name, args);
				return true;
			}

			public Task Invoke(string method, params object[] args)
			{
				foreach (var connection in receivers())
				{
					connection.Receive(method, args);
				}

				return Task.CompletedTask;
			}
		}
	}
}
