/*
 * Tracks the plus6 sync services that have connected, in a list guarded by a lock on that list,
 * and runs status requests and full syncs against them. Readers take a snapshot copy, so
 * connections added or removed meanwhile do not change calls already under way. A full sync checks
 * that sync is enabled and that a service is connected, gathers the data once, sends it to all
 * services in parallel, and throws if any service fails. Status requests never fail per service: a
 * timeout, an exception or a null answer becomes a non-responding status.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.Plus6Utils.DataSupplier;
using IXSALIA.TMWeb.Plus6Utils.Plus6SyncInfo;
using IXSALIA.TMWeb.Plus6Utils.SyncServiceModel;
using IXSALIA.TMWeb.TMWebDependencyResolving;
using IXSALIA.TMWeb.TMWebException.Plus6;
using IXSALIA.TMWeb.TMWebUtils.AppConfig;

namespace IXSALIA.TMWeb.Plus6Utils.SyncManager
{
	/// <summary>
	/// Keeps the plus6 sync services connected to this TMWeb instance and runs the syncs with them.
	/// Plus6 sync is enabled by the app configuration key Plus6SyncEnabled (true/false), read on
	/// each call.
	/// </summary>
	public class Plus6SyncManager : IPlus6SyncManager, IPlus6SyncServiceConnectionHandler
	{
		/// <summary>
		/// Looked up through AppConfigUtils each time IsPlus6SyncEnabled runs.
		/// </summary>
		private const string plus6SyncEnabledAppConfigKey = "Plus6SyncEnabled";

		/// <summary>
		/// time a sync service gets to answer a status request
		/// </summary>
		private static readonly TimeSpan statusRequestTimeout = TimeSpan.FromSeconds(5);

		private static readonly ILogger logger = LoggingFactory.CreateLogger<Plus6SyncManager>();

		/// <summary>
		/// Shared between connection events and sync calls. Every access locks on this list.
		/// </summary>
		private readonly List<IPlus6SyncServiceConnection> syncServiceConnections = new List<IPlus6SyncServiceConnection>();

		public bool IsPlus6SyncEnabled()
		{
			// A missing or unparsable value counts as disabled. Only a value that bool.TryParse
			// reads as true, such as true or True, enables sync.
			return bool.TryParse(AppConfigUtils.GetValueAsString(plus6SyncEnabledAppConfigKey), out bool isEnabled) && isEnabled;
		}

		public void CheckIsPlus6SyncEnabled()
		{
			if (!IsPlus6SyncEnabled())
			{
				// The sync entry points rely on this throw to refuse work while sync is switched
				// off.
				throw new Plus6SyncIsDeactivatedException();
			}
		}

		public bool IsAnySyncServiceConnected()
		{
			// Works on a snapshot, so the answer can be stale as soon as it is returned.
			return GetSyncServiceConnections().Any();
		}

		public void CheckIsAnySyncServiceConnected()
		{
			if (!IsAnySyncServiceConnected())
			{
				throw new Plus6SyncNoServiceIsConnectedException();
			}
		}

		/// <summary>
		/// The sync data is gathered once and handed to all connected sync services at the same time.
		/// Throws an InvalidOperationException when any sync service fails the full sync.
		/// </summary>
		public async Task InitiateFullSyncAsync(CancellationToken cancellationToken = default)
		{
			// Both checks run before the data is gathered, so a disabled or unconnected setup
			// never queries the data.
			CheckIsPlus6SyncEnabled();
			CheckIsAnySyncServiceConnected();

			TMWebToPlus6SyncDataDto syncData;
			// The resolver is disposed as soon as the data is gathered, before any service is
			// called.
			using (IDependencyResolver dependencyResolver = DependencyResolving.GetResolver())
			{
				syncData = await dependencyResolver.Resolve<IPlus6SyncDataSupplier>().GetTMWebToPlus6SyncDataAsync(cancellationToken);
			}

			// The snapshot is taken after gathering, so a service that connected meanwhile still
			// receives the data.
			List<IPlus6SyncServiceConnection> connections = GetSyncServiceConnections();
			// PerformFullSyncWithErrorHandlingAsync turns exceptions into Failed, so WhenAll waits
			// for every service and yields one result per connection.
			FullSyncResultType[] results = await Task.WhenAll(connections.Select(connection => PerformFullSyncWithErrorHandlingAsync(connection, syncData, cancellationToken)));

			// Any result other than Successful counts as failed. Example: Successful, Failed,
			// Successful gives one failure and logs successful = 2, failed = 1.
			int amountOfFailedSyncs = results.Count(result => result != FullSyncResultType.Successful);
			logger.Info($"full sync with plus6 sync service(s) done (successful = {results.Length - amountOfFailedSyncs}, failed = {amountOfFailedSyncs})");

			if (amountOfFailedSyncs > 0)
			{
				// Thrown only after every service has finished and the totals are logged.
				throw new InvalidOperationException($"full sync failed for {amountOfFailedSyncs} of {results.Length} plus6 sync service(s)");
			}
		}

		public Plus6SyncInfoDto GetSyncServiceInfo()
		{
			CheckIsPlus6SyncEnabled();
			CheckIsAnySyncServiceConnected();

			// Only Connected is ever returned, because the checks above throw in every other case.
			return new Plus6SyncInfoDto
			{
				ConnectionStatus = Plus6SyncConnectionStatusType.Connected
			};
		}

		public void AddSyncServiceConnection(IPlus6SyncServiceConnection plus6SyncServiceConnection)
		{
			// Null is rejected before the lock. The same connection added twice is held twice,
			// since List allows duplicates.
			CheckUtils.EnsureNotNull(plus6SyncServiceConnection);
			lock (syncServiceConnections)
			{
				syncServiceConnections.Add(plus6SyncServiceConnection);
			}

			logger.Info("plus6 sync service has connected");
		}

		public void RemoveSyncServiceConnection(IPlus6SyncServiceConnection plus6SyncServiceConnection)
		{
			CheckUtils.EnsureNotNull(plus6SyncServiceConnection);
			lock (syncServiceConnections)
			{
				// Remove drops only the first matching entry, and a connection not in the list is
				// ignored.
				syncServiceConnections.Remove(plus6SyncServiceConnection);
			}

			logger.Info("plus6 sync service has disconnected");
		}

		public async Task<IEnumerable<Plus6SyncServiceStatusDto>> GetStatusOfConnectedSyncServicesAsync(CancellationToken cancellationToken = default)
		{
			List<IPlus6SyncServiceConnection> connections = GetSyncServiceConnections();

			// With no connections, WhenAll over an empty set completes at once with an empty
			// array.
			return await Task.WhenAll(connections.Select(connection => GetStatusWithErrorHandlingAsync(connection, cancellationToken)));
		}

		private List<IPlus6SyncServiceConnection> GetSyncServiceConnections()
		{
			lock (syncServiceConnections)
			{
				// ToList copies under the lock, so callers iterate a private copy while other
				// threads add or remove connections.
				return syncServiceConnections.ToList();
			}
		}

		private static async Task<Plus6SyncServiceStatusDto> GetStatusWithErrorHandlingAsync(IPlus6SyncServiceConnection connection, CancellationToken cancellationToken)
		{
			try
			{
				Task<Plus6SyncServiceStatusDto> statusTask = connection.GetStatusAsync(cancellationToken);

				// Races the request against a five-second delay. If the delay wins, including when
				// the token cancels it, the status task is not awaited and the service is reported
				// as not responding.
				if (await Task.WhenAny(statusTask, Task.Delay(statusRequestTimeout, cancellationToken)) == statusTask)
				{
					Plus6SyncServiceStatusDto status = await statusTask;
					// A null answer is treated like no answer.
					if (status != null)
					{
						// the service has answered
						status.IsResponding = true;
						return status;
					}
				}

				logger.Warn("plus6 sync service did not answer status request");
			}
			catch (Exception exception)
			{
				// Exceptions from the status request, including cancellation, end here as warnings
				// instead of propagating.
				logger.Warn("cannot get status of plus6 sync service", exception);
			}

			// Only IsResponding is set. The other status fields keep their defaults.
			return new Plus6SyncServiceStatusDto
			{
				IsResponding = false
			};
		}

		private static async Task<FullSyncResultType> PerformFullSyncWithErrorHandlingAsync(IPlus6SyncServiceConnection connection, TMWebToPlus6SyncDataDto syncData, CancellationToken cancellationToken)
		{
			try
			{
				// Awaiting inside the try makes asynchronous failures land in the catch, not only
				// synchronous ones.
				return await connection.PerformFullSyncAsync(syncData, cancellationToken);
			}
			catch (Exception exception)
			{
				logger.Error("cannot perform full sync with plus6 sync service", exception);
				// Returning Failed lets the caller count the failure instead of WhenAll throwing
				// the first error.
				return FullSyncResultType.Failed;
			}
		}
	}
}
