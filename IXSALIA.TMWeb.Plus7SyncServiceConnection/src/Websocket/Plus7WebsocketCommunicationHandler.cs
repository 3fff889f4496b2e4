/*
 * Keeps the set of live sync-service websocket connections and sends messages to one or all of
 * them. A new connection first gets the premium terminal limit and then a full staff sync, while a
 * removed connection triggers a reset of the premium terminal amount. Broadcasts run the sends to
 * every connection concurrently, and each send logs its own failure instead of throwing, so one
 * broken connection doesn't stop the rest. Cores are resolved through a fresh dependency resolver
 * scope on each call.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.Plus7.Model;
using IXSALIA.Plus7.Model.Dto.Staff;
using IXSALIA.Plus7.Model.Message.FromBackendToSync;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Restriction;
using IXSALIA.TMWeb.TMWebCoreInterfaces.StaffManagement;
using IXSALIA.TMWeb.TMWebModel.Staff;
using IXSALIA.TMWeb.TMWebDependencyResolving;
using IXSALIA.TMWeb.TMWebUtils.Restriction;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.Plus7SyncServiceConnection.Websocket
{
	public class Plus7WebsocketCommunicationHandler : IPlus7WebsocketCommunicationHandler
	{
		private static readonly ILogger logger = LoggingFactory.CreateLogger<Plus7WebsocketCommunicationHandler>();

		/// <summary>
		/// Shared by add, remove and broadcast calls that may run on different threads; broadcasts
		/// enumerate a snapshot of it, not the collection itself.
		/// </summary>
		private readonly SynchronizedCollection<IPlus7WebsocketConnection> websocketConnections;

		public Plus7WebsocketCommunicationHandler()
		{
			websocketConnections = new SynchronizedCollection<IPlus7WebsocketConnection>();
		}

		public bool IsAnyClientConnected()
		{
			return websocketConnections.Count > 0;
		}

		/// <summary>
		/// The connection joins the collection before the initial messages go out, so a broadcast
		/// running at the same moment can reach it before the limit and full sync. Failures while
		/// fetching the limit or staff reach the caller, but send failures are only logged.
		/// </summary>
		public async Task AddPlus7WebsocketConnectionAsync(IPlus7WebsocketConnection plus7WebsocketConnection, CancellationToken cancellationToken)
		{
			CheckUtils.EnsureNotNull(plus7WebsocketConnection);
			websocketConnections.Add(plus7WebsocketConnection);

			logger.Info("plus7 sync service has connected via websocket");

			await SendPremiumTerminalLimitToPlus7WebsocketConnectionAsync(plus7WebsocketConnection, cancellationToken);
			await SendFullSyncToPlus7WebsocketConnectionAsync(plus7WebsocketConnection, cancellationToken);
		}

		public void RemovePlus7WebsocketConnection(IPlus7WebsocketConnection plus7WebsocketConnection)
		{
			CheckUtils.EnsureNotNull(plus7WebsocketConnection);
			websocketConnections.Remove(plus7WebsocketConnection);

			logger.Info("plus7 sync service has disconnected via websocket");

			// Runs after every disconnect, even when other connections are still in the
			// collection.
			ResetPremiumTerminalAmountInRestrictions();
		}

		public async Task SendPremiumTerminalLimitToPlus7WebsocketConnectionAsync(IPlus7WebsocketConnection plus7WebsocketConnection, CancellationToken cancellationToken)
		{
			CheckUtils.EnsureNotNull(plus7WebsocketConnection);

			PremiumTerminalLimitChangedPlus7MessageDto premiumTerminalLimitChangedMessage = await GeneratePremiumTerminalLimitChangedPlus7MessageAsync(cancellationToken);

			await SendPlus7MessageWithErrorHandlingAsync(plus7WebsocketConnection, premiumTerminalLimitChangedMessage, cancellationToken);
		}

		/// <summary>
		/// Same limit message as the per-connection variant, but sent to every connection currently
		/// registered.
		/// </summary>
		public async Task SendPremiumTerminalLimitAsync(CancellationToken cancellationToken)
		{
			PremiumTerminalLimitChangedPlus7MessageDto premiumTerminalLimitChangedMessage = await GeneratePremiumTerminalLimitChangedPlus7MessageAsync(cancellationToken);

			await SendPlus7MessageAsync(premiumTerminalLimitChangedMessage, cancellationToken);
		}

		public async Task SendFullSyncToPlus7WebsocketConnectionAsync(IPlus7WebsocketConnection plus7WebsocketConnection, CancellationToken cancellationToken)
		{
			CheckUtils.EnsureNotNull(plus7WebsocketConnection);

			IEnumerable<StaffDto> staff;
			using (IDependencyResolver dependencyResolver = DependencyResolving.GetResolver())
			{
				// Asks the staff core with staffActivity set to true and builds the full sync from
				// that result alone.
				staff = await dependencyResolver.Resolve<IStaffCore>().GetStaffAsync(staffActivity: true, cancellationToken);
			}

			IEnumerable<KnownStaffSyncDto> knownStaffForSync = GetStaffForFullSync(staff);

			var fullSyncV2Message = new Plus7.Model.Message.ToTerminal.FullSyncV2Plus7MessageDto
			{
				KnownStaff = knownStaffForSync
			};

			await SendPlus7MessageWithErrorHandlingAsync(plus7WebsocketConnection, fullSyncV2Message, cancellationToken);
		}

		public Task SendPlus7MessageAsync(Plus7MessageDto plus7Message, CancellationToken cancellationToken = default)
		{
			if (plus7Message == null)
			{
				throw new ArgumentNullException(nameof(plus7Message));
			}

			// Copying to a list keeps a concurrent add or remove from disturbing the loop; with no
			// connections, the empty task list makes WhenAll complete at once.
			List<IPlus7WebsocketConnection> connections = websocketConnections.ToList();

			IList<Task> tasks = new List<Task>();
			foreach (IPlus7WebsocketConnection connection in connections)
			{
				// do not await send message task in this context because this causes deadlocks
				Task sendPlus7MessageTask = SendPlus7MessageWithErrorHandlingAsync(connection, plus7Message, cancellationToken);
				tasks.Add(sendPlus7MessageTask);
			}

			return Task.WhenAll(tasks);
		}

		/// <summary>
		/// Every exception from the send, cancellation included, is logged with the opcode name and
		/// host address and then swallowed, so the returned task completes normally even when the
		/// send failed.
		/// </summary>
		private async Task SendPlus7MessageWithErrorHandlingAsync(IPlus7WebsocketConnection plus7WebsocketConnection, Plus7MessageDto plus7Message, CancellationToken cancellationToken)
		{
			if (plus7WebsocketConnection == null)
			{
				throw new ArgumentNullException(nameof(plus7WebsocketConnection));
			}
			if (plus7Message == null)
			{
				throw new ArgumentNullException(nameof(plus7Message));
			}

			try
			{
				await plus7WebsocketConnection.SendPlus7MessageAsync(plus7Message, cancellationToken);
			}
			catch (Exception ex)
			{
				logger.Error($"could not send plus7 sync message {EnumUtils.GetNameOfValue(plus7Message.Opcode)}"
					+ $" to plus7 sync service with host address {plus7WebsocketConnection.HostAddress}", ex);
			}
		}

		private async Task<int> GetPremiumTerminalLimitAsync(CancellationToken cancellationToken = default)
		{
			using (IDependencyResolver dependencyResolver = DependencyResolving.GetResolver())
			{
				return await dependencyResolver.Resolve<IRestrictionCore>().Plus7PremiumRestrictionHolder.GetLimitAsync(cancellationToken);
			}
		}

		private async Task<PremiumTerminalLimitChangedPlus7MessageDto> GeneratePremiumTerminalLimitChangedPlus7MessageAsync(CancellationToken cancellationToken = default)
		{
			int limit = await GetPremiumTerminalLimitAsync(cancellationToken);

			return new PremiumTerminalLimitChangedPlus7MessageDto
			{
				Limit = limit
			};
		}

		private void ResetPremiumTerminalAmountInRestrictions()
		{
			IRestrictionCore restrictionCore;
			using (IDependencyResolver dependencyResolver = DependencyResolving.GetResolver())
			{
				restrictionCore = dependencyResolver.Resolve<IRestrictionCore>();
			}

			restrictionCore.Plus7PremiumRestrictionHolder.ResetPremiumTerminalAmount();
		}

		/// <summary>
		/// Keeps only the staff that StaffForPlus7SyncUtils.IsRelevant accepts. The RFID token is
		/// copied as it is, and the NFC token becomes a hex string, with null staying null. The
		/// list is built at once, so the staff sequence is enumerated only one time.
		/// </summary>
		private IEnumerable<KnownStaffSyncDto> GetStaffForFullSync(IEnumerable<StaffDto> staff)
		{
			CheckUtils.EnsureNotNull(staff);

			List<KnownStaffSyncDto> knownStaffSync = staff.Where(StaffForPlus7SyncUtils.IsRelevant)
				.Select(singleStaff => new KnownStaffSyncDto
				{
					Id = singleStaff.Id,
					StaffNumber = singleStaff.StaffNumber,
					Forename = singleStaff.Forename,
					Surname = singleStaff.Surname,
					RfidIdentificationToken = singleStaff.IdentificationToken,
					NfcIdentificationToken = singleStaff.NfcIdentificationToken == null ? null : ByteUtils.ToHexString(singleStaff.NfcIdentificationToken)
				}).ToList();

			return knownStaffSync;
		}
	}
}
