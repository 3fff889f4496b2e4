/*
 * Drives the sync-service end of the Plus7 link over a real WebSocket pair. ConnectAsync joins two
 * sockets over a loopback TCP connection. It keeps the client end as the terminal that the tests
 * write to and read from, and it hands the server end, wrapped in a Plus7WebsocketConnection, to
 * the communication handler. The constructor registers mocks into the shared default Unity
 * container so that the handler's side reaches them. Setups added after connecting still apply,
 * because the registered objects are those same mock proxies. SendAsync and ReceiveAsync move one
 * serialized message per WebSocket message, and every wait is bounded by one 20-second token.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Net.WebSockets;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Plus7.Model;
using IXSALIA.Plus7.Model.Dto.StaffInfo;
using IXSALIA.Plus7.Model.Dto.StaffInfo.Overall;
using IXSALIA.Plus7.Model.Dto.TimeBooking;
using IXSALIA.Plus7.Model.Message;
using IXSALIA.Plus7.Model.Message.FromBackendToSync;
using IXSALIA.Plus7.Model.Message.ToBackend;
using IXSALIA.Plus7.Model.Message.ToTerminal;
using IXSALIA.Plus7.Model.Serialization;
using IXSALIA.TMWeb.Plus7SyncServiceConnection;
using IXSALIA.TMWeb.Plus7SyncServiceConnection.SyncDataProvision;
using IXSALIA.TMWeb.Plus7SyncServiceConnection.Websocket;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Restriction;
using IXSALIA.TMWeb.TMWebCoreInterfaces.StaffManagement;
using IXSALIA.TMWeb.TMWebCoreInterfaces.TimeBooking;
using IXSALIA.TMWeb.TMWebCoreInterfaces.TroubleBooking;
using IXSALIA.TMWeb.TMWebModel;
using IXSALIA.TMWeb.TMWebModel.Staff;
using IXSALIA.TMWeb.TMWebModel.TimeBooking.Plus7;
using IXSALIA.TMWeb.TMWebModel.TroubleBooking;
using IXSALIA.TMWeb.TMWebModel.TroubleBooking.Plus7;
using IXSALIA.TMWeb.TMWebTransaction.Interfaces;
using IXSALIA.TMWeb.TMWebUnityConfig;
using Moq;
using Unity;
using Xunit;

namespace Plus7Sync.Tests
{
	/// <summary>
	/// The sync service link over a real WebSocket pair on 127.0.0.1: what lies behind the accept of
	/// Plus7WebsocketHttpHandler (connection, communication handler, message processor, observer),
	/// with the cores they resolve from UnityConfig.DefaultContainer faked.
	/// </summary>
	public class Plus7SyncTests : IDisposable
	{
		/// <summary>
		/// The restriction core hands out this holder, and tests verify it directly; the limit of 3
		/// set below is what the first pushed message must carry.
		/// </summary>
		private readonly Mock<IPlus7PremiumRestrictionHolder> premiumHolder = new Mock<IPlus7PremiumRestrictionHolder>();
		private readonly Mock<IStaffCore> staffCore = new Mock<IStaffCore>();
		private readonly Mock<IAnalyseTimeBookingCore> analyseCore = new Mock<IAnalyseTimeBookingCore>();
		private readonly Mock<IExternalTimeBookingImportCore> importCore = new Mock<IExternalTimeBookingImportCore>();
		private readonly Mock<ITroubleBookingCore> troubleBookingCore = new Mock<ITroubleBookingCore>();
		private readonly Mock<IPlus7SyncDataProvider> syncDataProvider = new Mock<IPlus7SyncDataProvider>();
		/// <summary>
		/// The real handler under test. It is registered below as the
		/// IPlus7WebsocketCommunicationHandler instance, so code resolving that interface and the
		/// tests that call it directly work on one object.
		/// </summary>
		private readonly Plus7WebsocketCommunicationHandler handler = new Plus7WebsocketCommunicationHandler();
		/// <summary>
		/// The countdown starts at construction, so the whole test, not each call, has 20 seconds;
		/// connecting, every send and every receive pass its token.
		/// </summary>
		private readonly CancellationTokenSource timeout = new CancellationTokenSource(TimeSpan.FromSeconds(20));
		/// <summary>
		/// Set by ConnectAsync: connection wraps the server end and terminal is the client end
		/// speaking for the sync service; both stay null until a test connects, which Dispose
		/// allows for with ?.
		/// </summary>
		private Plus7WebsocketConnection connection;
		private WebSocket terminal;

		public Plus7SyncTests()
		{
			var restrictionCore = new Mock<IRestrictionCore>();
			restrictionCore.Setup(r => r.Plus7PremiumRestrictionHolder).Returns(premiumHolder.Object);
			// GetLimitAsync answers 3 for any token; this value is asserted as the pushed limit.
			premiumHolder.Setup(h => h.GetLimitAsync(It.IsAny<CancellationToken>())).ReturnsAsync(3);
			// Only a call with true as the first argument is set up. Of the four staff, 2 has no
			// token and 4 is inactive, so the full sync is expected to list ids 1 and 3 only.
			staffCore.Setup(s => s.GetStaffAsync(true, It.IsAny<CancellationToken>())).ReturnsAsync(new[]
			{
				new StaffDto { Id = 1, StaffNumber = 101, Surname = "A", IdentificationToken = 42 },
				new StaffDto { Id = 2, StaffNumber = 102, Surname = "B" },
				new StaffDto { Id = 3, StaffNumber = 103, Surname = "C", NfcIdentificationToken = new byte[] { 0xAB, 0x01 } },
				new StaffDto { Id = 4, StaffNumber = 104, Surname = "D", IdentificationToken = 43, IsActive = false }
			});
			// DefaultContainer is one static container for all tests. xUnit creates a new class
			// instance per test, and each RegisterInstance replaces the previous registration for
			// that type, so a test reaches only its own mocks.
			IUnityContainer container = UnityConfig.DefaultContainer;
			container.RegisterInstance(restrictionCore.Object);
			container.RegisterInstance(staffCore.Object);
			container.RegisterInstance(analyseCore.Object);
			container.RegisterInstance(importCore.Object);
			container.RegisterInstance(troubleBookingCore.Object);
			container.RegisterInstance(syncDataProvider.Object);
			// No behaviour of the transaction handler is checked, so a mock with no setups is
			// registered.
			container.RegisterInstance(new Mock<ITransactionHandler>().Object);
			container.RegisterInstance<IPlus7WebsocketCommunicationHandler>(handler);
		}

		public void Dispose()
		{
			// Abort drops the terminal end without a close handshake; the connection's CloseAsync
			// is started but not awaited, so Dispose does not wait on it.
			terminal?.Abort();
			connection?.CloseAsync(CancellationToken.None);
			timeout.Dispose();
		}

		/// <summary>E1: a connecting sync service gets the premium terminal limit and the active staff with a token; its disconnect resets the used premium terminals.</summary>
		[Fact]
		public async Task ConnectSendsLimitAndKnownStaffAndDisconnectResetsPremiumAmount()
		{
			// The limit and the full sync are the two messages the handler pushes when a
			// connection is added, read in the order they are sent.
			var (limit, fullSync) = await ConnectAsync();

			Assert.Equal(3, limit.Limit);
			Assert.Equal(new long[] { 1, 3 }, fullSync.KnownStaff.Select(staff => staff.Id));
			// Staff 1 carries its numeric token as the RFID token, and staff 3 its NFC bytes as
			// the hex text asserted next.
			Assert.Equal(42, fullSync.KnownStaff.First().RfidIdentificationToken);
			Assert.Equal("AB01", fullSync.KnownStaff.Last().NfcIdentificationToken);

			// the steps Plus7WebsocketHttpHandler takes once the socket closes
			await terminal.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, string.Empty, timeout.Token);
			// WaitForClosingAsync returns once the connection has taken the terminal's close
			// frame, and CloseAsync then completes the handshake. After removal from the handler,
			// the reset must have happened and no client may remain.
			await connection.WaitForClosingAsync(timeout.Token);
			await connection.CloseAsync(timeout.Token);
			handler.RemovePlus7WebsocketConnection(connection);

			premiumHolder.Verify(h => h.ResetPremiumTerminalAmount());
			Assert.False(handler.IsAnyClientConnected());
		}

		/// <summary>E1: sent bookings are converted, analysed and imported; a failed import counts as processed once its trouble booking is stored, otherwise as not processed.</summary>
		[Fact]
		public async Task SentTimeBookingsAreImportedAndAcknowledged()
		{
			await ConnectAsync();
			// Captures the bookings passed to analysis, so their conversion from the wire DTOs can
			// be checked after the acknowledgement.
			List<TMWebPlus7TimeBookingDto> analysed = null;
			analyseCore.Setup(a => a.AnalysePlus7TimeBookingsAsync(It.IsAny<IEnumerable<TMWebPlus7TimeBookingDto>>(), It.IsAny<CancellationToken>()))
				.Returns((IEnumerable<TMWebPlus7TimeBookingDto> bookings, CancellationToken _) =>
				{
					analysed = bookings.ToList();
					return Task.FromResult(analysed.Select(booking => new AnalysedPlus7TimeBookingDto { Booking = booking }));
				});
			importCore.Setup(i => i.ImportAnalysedPlus7TimeBookingsAsync(It.IsAny<IEnumerable<AnalysedPlus7TimeBookingDto>>(), It.IsAny<CancellationToken>()))
				.Returns((IEnumerable<AnalysedPlus7TimeBookingDto> bookings, CancellationToken _) => Task.FromResult(bookings.Select(booking =>
				{
					// Booking 11 comes back trouble-free and succeeds. Bookings 12 and 13 get
					// StaffNotFoundViaUid and fail the import, so their result depends on the
					// trouble booking step set up below.
					booking.TroubleType = booking.Booking.InternalIdOnTerminal == 11 ? (TroubleType?)null : TroubleType.StaffNotFoundViaUid;
					return new ImportAnalysedPlus7TimeBookingResultDto { AnalysedPlus7TimeBooking = booking, WasSuccessful = booking.IsTroubleFree };
				})));
			// Storing the trouble booking of 13 throws, so 13 is acknowledged as not processed.
			// For 12 the mock has no setup and its task completes, so 12 counts as processed.
			troubleBookingCore.Setup(t => t.CreateTroublePlus7BookingAsync(It.Is<Plus7TroubleBookingDto>(b => b.Booking.InternalIdOnTerminal == 13), It.IsAny<CancellationToken>()))
				.ThrowsAsync(new InvalidOperationException());

			// The three bookings differ only in id. ReceiverManagedTerminalId 5 must come back in
			// the acknowledgement so the sync service can route it.
			await SendAsync(new SendTimeBookingsToBackendPlus7MessageDto
			{
				ReceiverManagedTerminalId = 5,
				TimeBookings = new[] { 11L, 12L, 13L }.Select(id => new SendTimeBookingToBackendDto
				{
					Id = id,
					TerminalId = 7,
					BookingType = Plus7BookingType.Come,
					BookingTimestamp = new DateTimeOffset(2024, 3, 4, 8, 0, 0, TimeSpan.Zero),
					UID = new UidDto { TransponderType = Plus7TransponderType.RFID, Bytes = "99FF000102" }
				}).ToArray()
			});
			// The cast throws if the handler's next message is of any other type.
			var ack = (TimeBookingsWereProcessedPlus7MessageDto)await ReceiveAsync();

			Assert.Equal(5, ack.ReceiverManagedTerminalId);
			Assert.Equal(new[] { (11L, true), (12L, true), (13L, false) }, ack.Results.Select(r => (r.TimeBookingId, r.WasSuccessful)));
			// the last four uid bytes with the first masked to two bits, read big-endian
			Assert.All(analysed, booking => Assert.Equal((TMWebPlus7BookingType.Come, 0x03000102L, 7L), (booking.BookingType, booking.UID.TransponderNumber.Value, booking.TerminalId)));
			// Verifies that the trouble booking of 12 reached the core with the trouble type the
			// import set on it.
			troubleBookingCore.Verify(t => t.CreateTroublePlus7BookingAsync(It.Is<Plus7TroubleBookingDto>(b =>
				b.Booking.InternalIdOnTerminal == 12 && b.TroubleType == TroubleType.StaffNotFoundViaUid), It.IsAny<CancellationToken>()));
		}

		/// <summary>E1: a staff info request is answered to the asking terminal with its transaction id; an unidentified badge gets StaffNotIdentified without staff info.</summary>
		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public async Task StaffInfoRequestIsAnswered(bool isStaffIdentified)
		{
			await ConnectAsync();
			// Matches only an NFC uid whose bytes equal 04 A1 B2; the request spells them in
			// lowercase, so the identified case passes only if that text is parsed to these bytes.
			analyseCore.Setup(a => a.GetStaffIdForUidAsync(It.Is<TMWebUidDto>(uid => uid.TransponderType == TMWebPlus7TransponderType.NFC
					&& uid.NfcIdentificationToken.SequenceEqual(new byte[] { 0x04, 0xA1, 0xB2 })), It.IsAny<CancellationToken>()))
				.ReturnsAsync(isStaffIdentified ? new UidForStaffAnalysisResultDto { StaffId = 9 } : new UidForStaffAnalysisResultDto { TroubleType = TroubleType.StaffNotFoundViaUid });
			syncDataProvider.Setup(p => p.GetStaffInfoAsync(9, It.IsAny<CancellationToken>()))
				.ReturnsAsync(new StaffInfoSyncDto { Overall = new OverallStaffInfoSyncDto { Id = 9 } });

			await SendAsync(new RequestStaffInfoDataToBackendPlus7MessageDto
			{
				TransactionId = 77,
				ReceiverManagedTerminalId = 5,
				UID = new UidDto { TransponderType = Plus7TransponderType.NFC, Bytes = "04a1b2" }
			});
			// The answer goes back over the same socket, addressed by the transaction id and
			// terminal id of the request.
			var answer = (SendStaffInfoDataPlus7MessageDto)await ReceiveAsync();

			Assert.Equal((77, 5L), (answer.TransactionId, answer.ReceiverManagedTerminalId));
			Assert.Equal(isStaffIdentified ? SendStaffInfoResultType.Successful : SendStaffInfoResultType.StaffNotIdentified, answer.ResultType);
			// Without identification StaffInfo is null, so the ?. gives null for the comparison.
			Assert.Equal(isStaffIdentified ? 9 : (long?)null, answer.StaffInfo?.Overall.Id);
		}

		/// <summary>E1: the used premium terminal count reported by the sync service goes to the restriction holder.</summary>
		[Fact]
		public async Task UsedPremiumTerminalAmountGoesToRestriction()
		{
			await ConnectAsync();
			// This message gets no reply, so the test waits on the setter callback instead of on a
			// receive.
			var set = new TaskCompletionSource<int>();
			premiumHolder.Setup(h => h.SetPremiumTerminalAmount(It.IsAny<int>())).Callback<int>(set.SetResult);

			await SendAsync(new UsedPremiumTerminalAmountChangedPlus7MessageDto { UsedPremiumTerminals = 2 });

			// The 10-second delay bounds the wait, and Assert.Same fails if the delay finishes
			// before the setter is called.
			Assert.Same(set.Task, await Task.WhenAny(set.Task, Task.Delay(10000)));
			Assert.Equal(2, set.Task.Result);
		}

		/// <summary>E2: staff changes reach the connected sync service as known-staff changes; an edit of fields the terminals don't show sends nothing.</summary>
		[Theory]
		[InlineData(ChangedEventType.Added, "New", ChangeType.Added)]
		[InlineData(ChangedEventType.Edited, "New", ChangeType.Edited)]
		[InlineData(ChangedEventType.Edited, "Old", null)]
		[InlineData(ChangedEventType.Deleted, "New", ChangeType.Deleted)]
		public async Task StaffChangesArePushed(ChangedEventType changedEvent, string surname, ChangeType? expected)
		{
			await ConnectAsync();
			// With surname "Old", the two DTOs differ in UserId only, an edit the observer sends
			// nothing for; with "New" the surname differs as well.
			var oldStaff = new StaffDto { Id = 8, StaffNumber = 108, Surname = "Old", IdentificationToken = 44 };
			var staff = new StaffDto { Id = 8, StaffNumber = 108, Surname = surname, IdentificationToken = 44, UserId = 3 };
			// Built on the same handler, so its messages go out over the connection that
			// ConnectAsync added.
			IObserver<StaffChangedEvent> observer = new ObserverForPlus7Sync(handler);

			// An edit event is built from the new and old staff; the other event types take the
			// type and the staff only.
			observer.OnNext(changedEvent == ChangedEventType.Edited ? new StaffChangedEvent(staff, oldStaff) : new StaffChangedEvent(changedEvent, staff));
			// the observer sends in order, so this deletion comes next
			observer.OnNext(new StaffChangedEvent(ChangedEventType.Deleted, new StaffDto { Id = 99 }));

			// For the ignored edit, the first message read is the deletion of 99, which shows that
			// nothing was sent without waiting for a timeout.
			var change = (KnownStaffChangedPlus7MessageDto)await ReceiveAsync();
			if (expected == null)
			{
				Assert.Equal(99, change.KnownStaff.Id);
				return;
			}
			Assert.Equal((expected.Value, 8L, surname), (change.ChangeType, change.KnownStaff.Id, change.KnownStaff.Surname));
			// Only an edit carries the old staff; for an addition or deletion OldKnownStaff is
			// null.
			Assert.Equal(changedEvent == ChangedEventType.Edited ? "Old" : null, change.OldKnownStaff?.Surname);
		}

		private async Task<(PremiumTerminalLimitChangedPlus7MessageDto, FullSyncV2Plus7MessageDto)> ConnectAsync()
		{
			// Port 0 lets the system pick a free port, which is read back from LocalEndpoint for
			// the client.
			var listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			var client = new TcpClient();
			// The connect is started before the accept so that both can complete, and it is
			// awaited once the server side has accepted.
			Task connecting = client.ConnectAsync(IPAddress.Loopback, ((IPEndPoint)listener.LocalEndpoint).Port);
			TcpClient server = await listener.AcceptTcpClientAsync();
			await connecting;
			// Stopping the listener closes only the listening socket; the accepted pair stays
			// connected.
			listener.Stop();
			terminal = CreateFromStream(client.GetStream(), false);
			connection = new Plus7WebsocketConnection(CreateFromStream(server.GetStream(), true), "127.0.0.1");

			// Adding the connection makes the handler push the limit and the full sync, which the
			// line below reads in that order.
			await handler.AddPlus7WebsocketConnectionAsync(connection, timeout.Token);

			return ((PremiumTerminalLimitChangedPlus7MessageDto)await ReceiveAsync(), (FullSyncV2Plus7MessageDto)await ReceiveAsync());
		}

		/// <summary>Mono's WebSocket.CreateFromStream (not in the net48 reference assemblies).</summary>
		private static WebSocket CreateFromStream(Stream stream, bool isServer) =>
			(WebSocket)typeof(WebSocket).GetMethod("CreateFromStream", new[] { typeof(Stream), typeof(bool), typeof(string), typeof(TimeSpan) })
				.Invoke(null, new object[] { stream, isServer, null, TimeSpan.FromSeconds(30) });

		/// <summary>
		/// Each message is serialized and sent as one complete text message; ToArray is needed
		/// because ArraySegment wraps an array.
		/// </summary>
		private Task SendAsync(Plus7MessageDto message) =>
			terminal.SendAsync(new ArraySegment<byte>(Plus7MessageConvert.Serialize(message).ToArray()), WebSocketMessageType.Text, true, timeout.Token);

		/// <summary>
		/// Appends the frames of one message into the buffer at the running offset until
		/// EndOfMessage. A message must fit into 64 KiB, and only the filled bytes are
		/// deserialized.
		/// </summary>
		private async Task<Plus7MessageDto> ReceiveAsync()
		{
			var buffer = new byte[64 * 1024];
			int count = 0;
			WebSocketReceiveResult result;
			do
			{
				result = await terminal.ReceiveAsync(new ArraySegment<byte>(buffer, count, buffer.Length - count), timeout.Token);
				count += result.Count;
			} while (!result.EndOfMessage);
			return Plus7MessageConvert.Deserialize(buffer.Take(count));
		}
	}
}
