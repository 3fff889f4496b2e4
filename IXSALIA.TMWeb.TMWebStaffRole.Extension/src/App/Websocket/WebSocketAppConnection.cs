/*
 * Wraps one accepted websocket for a single user and starts its receive loop in the background as
 * soon as it is constructed. Incoming text frames are parsed as app messages with
 * AppMessageJsonConverter and raised through ReceivedAppMessage; outgoing messages are numbered
 * and sent one at a time. WaitForClosingAsync polls the socket state every second. At intervals it
 * compares the user's stored security stamp with the one read from the request at construction,
 * closing the socket when they differ. CloseAsync closes the socket and cancels the shared token
 * source, which stops the receive loop, waiting sends and the polling delay.
 */
using System;
using System.Linq;
using System.Net.WebSockets;
using System.Security.Claims;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.TMWebApi;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces;
using IXSALIA.TMWeb.TMWebDependencyResolving;
using IXSALIA.TMWeb.TMWebStaffRole.Extension.App.Websocket.Protocol;
using Microsoft.Owin;
using Newtonsoft.Json;

namespace IXSALIA.TMWeb.TMWebStaffRole.Extension.App.Websocket
{
	public class WebSocketAppConnection : IWebSocketAppConnection
	{
		#region fields

		private static readonly ILogger logger = LoggingFactory.CreateLogger<WebSocketAppConnection>();
		private static readonly Encoding encoding = Encoding.UTF8;
		private static readonly AppMessageJsonConverter appMessageJsonConverter = new AppMessageJsonConverter();

		private readonly WebSocket webSocket;
		private readonly string initialSecurityTimestamp;

		private readonly CancellationTokenSource receiveCancellationTokenSource;
		/// <summary>
		/// Allows only one send at a time on the socket, since a WebSocket permits just one
		/// outstanding send operation.
		/// </summary>
		private readonly SemaphoreSlim websocketSendSemaphore = new SemaphoreSlim(1, 1);

		/// <summary>
		/// Per-connection message ids start at 1 and are only advanced inside the send semaphore.
		/// </summary>
		private int messageIdCounter = 1;

		#endregion fields

		#region constructors

		public WebSocketAppConnection(WebSocket webSocket, int id, long userId)
		{
			this.webSocket = webSocket;
			Id = id;
			UserId = userId;
			// Both this and the security stamp read need HttpContext.Current of the upgrading
			// request; a missing stamp throws before the receive loop is started.
			ClientInformation = GenerateClientInformationFromCurrentHttpRequest();

			initialSecurityTimestamp = GetSecurityStampFromOwinContext();

			receiveCancellationTokenSource = new CancellationTokenSource();
			// The receive loop starts immediately and is not awaited; cancelling
			// receiveCancellationTokenSource is the way it is stopped.
			var task = Task.Run(ReceiveMessagesAsync, receiveCancellationTokenSource.Token);
		}

		#endregion constructors

		#region properties

		public long Id { get; private set; }

		public WebSocketAppConnectionClientInformation ClientInformation { get; }

		public WebSocketState WebSocketState => webSocket.State;

		/// <summary>
		/// Half-closed states count as closed, so WaitForClosingAsync returns as soon as either
		/// side has sent a close frame.
		/// </summary>
		public bool IsWebSocketClosed
		{
			get
			{
				switch (WebSocketState)
				{
					case WebSocketState.Closed:
					case WebSocketState.Aborted:
					case WebSocketState.CloseSent:
					case WebSocketState.CloseReceived:
						return true;

					default:
						return false;
				}
			}
		}

		public long UserId { get; private set; }

		#endregion properties

		#region events

		public event EventHandler<AppMessageReceivedEventArgs> ReceivedAppMessage;

		#endregion events

		#region methods

		public async Task SendAppMessageAsync(AppMessageDto appMessage)
		{
			// limit parallel send operations
			await websocketSendSemaphore.WaitAsync(receiveCancellationTokenSource.Token);

			try
			{
				// Overwrites any MessageId the caller set; assigning it under the semaphore keeps
				// the ids in the same order as the frames sent.
				appMessage.MessageId = GetNewMessageId();
				string rawMessage = JsonConvert.SerializeObject(appMessage);
				byte[] rawMessageBytes = encoding.GetBytes(rawMessage);

				logger.Debug($"send app message {appMessage} to web socket connection with id {Id}");

				// The whole message goes out as one final text frame, and this send cannot be
				// cancelled.
				await webSocket.SendAsync(new ArraySegment<byte>(rawMessageBytes), WebSocketMessageType.Text, true, CancellationToken.None);
			}
			finally
			{
				websocketSendSemaphore.Release();
			}
		}

		public async Task WaitForClosingAsync()
		{
			// Starting from now, the first stamp check happens on the first one-second tick after
			// one SecurityStampValidationInterval has passed, and then at most once per interval.
			DateTime lastSecurityStampValidation = DateTime.Now;

			while (!IsWebSocketClosed)
			{
				// validate security timestamp at intervals to close websockets connections that are still open although session/user is invalid
				// (no other way e.g. by message)
				if (DateTime.Now > lastSecurityStampValidation + WebApiApplicationConstants.SecurityStampValidationInterval)
				{
					lastSecurityStampValidation = DateTime.Now;

					if (!await ValidateSecurityStampAsync(receiveCancellationTokenSource.Token))
					{
						// This closes the socket directly, so the state leaves Open and the loop
						// ends on its next check.
						await webSocket.CloseAsync(WebSocketCloseStatus.PolicyViolation, "Unauthenticated", receiveCancellationTokenSource.Token);
					}
				}

				// Once CloseAsync cancels the token, this delay throws OperationCanceledException,
				// which leaves the method with that exception.
				await Task.Delay(1000, receiveCancellationTokenSource.Token);
			}
		}

		public async Task CloseAsync(WebSocketCloseStatus closeStatus, string closeStatusDescription = "", CancellationToken cancellationToken = default)
		{
			// The description must not be null; callers pass an empty string when there is none.
			CheckUtils.EnsureNotNull(closeStatusDescription);

			switch (webSocket.State)
			{
				case WebSocketState.Open:
				case WebSocketState.CloseReceived:
					// Only Open and CloseReceived allow a close handshake; after it completes, the
					// token is cancelled to stop receiving, waiting sends and the wait loop.
					await webSocket.CloseAsync(closeStatus, closeStatusDescription, cancellationToken);
					receiveCancellationTokenSource.Cancel();
					break;

				case WebSocketState.None:
				case WebSocketState.Connecting:
				case WebSocketState.CloseSent:
				case WebSocketState.Closed:
				case WebSocketState.Aborted:
					// States where a close is already under way or not possible are ignored, so
					// CloseAsync can be called more than once.
					break;

				default:
					// Reached only for a WebSocketState value outside the members listed above.
					throw new NotSupportedException();
			}
		}

		public override string ToString()
		{
			return $"id = {Id}, user id = {UserId}, client information = {{ {ClientInformation} }}";
		}

		private static string GetSecurityStampFromOwinContext()
		{
			// Reads the ASP.NET Identity security stamp claim of the OWIN user; SingleOrDefault
			// throws if that claim appears more than once.
			string securityStamp = HttpContext.Current.Request?.GetOwinContext()?.Authentication?.User?.Claims.SingleOrDefault(x => x.Type == "AspNet.Identity.SecurityStamp")?.Value;

			if (securityStamp == null)
			{
				throw new InvalidOperationException("could not get security stamp of app websocket request");
			}

			return securityStamp;
		}

		private static WebSocketAppConnectionClientInformation GenerateClientInformationFromCurrentHttpRequest()
		{
			var clientInformation = new WebSocketAppConnectionClientInformation(HttpContext.Current.Request);
			return clientInformation;
		}

		private async Task ReceiveMessagesAsync()
		{
			while (!receiveCancellationTokenSource.IsCancellationRequested)
			{
				// A fresh 2048-byte buffer is used for each receive, and only its first Count
				// bytes are decoded below.
				var buffer = new ArraySegment<byte>(new byte[2048]);

				WebSocketReceiveResult receiveResult;

				try
				{
					receiveResult = await webSocket.ReceiveAsync(buffer, receiveCancellationTokenSource.Token);
				}
				catch (OperationCanceledException)
				{
					// Cancellation from CloseAsync ends the loop quietly; socket errors are logged
					// and also end it.
					break;
				}
				catch (WebSocketException ex)
				{
					logger.Error($"receiving from web socket connection with id {Id} failed", ex);
					break;
				}

				// A close frame ends the loop without raising an event; the socket is then in
				// CloseReceived, which WaitForClosingAsync treats as closed.
				if (receiveResult.MessageType == WebSocketMessageType.Close)
				{
					break;
				}

				string rawMessage = Encoding.UTF8.GetString(buffer.Array, 0, receiveResult.Count);

				AppMessageDto receivedMessage;

				try
				{
					// The converter picks the concrete AppMessageDto subtype; a message that fails
					// to parse is logged with its raw text and skipped, and the connection stays
					// open.
					receivedMessage = JsonConvert.DeserializeObject<AppMessageDto>(rawMessage, appMessageJsonConverter);
				}
				catch (Exception ex)
				{
					logger.Error("websocket client sent invalid json: " + rawMessage, ex);
					continue;
				}

				// Handlers run synchronously on the receive loop, so the next frame is not read
				// until they return.
				ReceivedAppMessage?.Invoke(this, new AppMessageReceivedEventArgs(receivedMessage));
			}
		}

		private int GetNewMessageId()
		{
			// Not synchronized itself; calls are serialized because its only caller holds the send
			// semaphore.
			return messageIdCounter++;
		}

		private async Task<bool> ValidateSecurityStampAsync(CancellationToken cancellationToken = default)
		{
			string securityStamp;

			using (IDependencyResolver resolver = DependencyResolving.GetResolver())
			{
				var userDataAccessor = resolver.Resolve<IUserDataAccessor>();
				securityStamp = (await userDataAccessor.GetUserWithLoginInfoAsync(UserId, cancellationToken)).SecurityStamp;
			}

			// A case-insensitive match against the stamp captured at construction; any change to
			// the stored stamp makes this false and leads to the socket being closed.
			return string.Compare(initialSecurityTimestamp, securityStamp, true) == 0;
		}

		#region IDisposable implementation

		private bool disposedValue;

		/// <summary>
		/// disposedValue makes repeated calls do nothing after the first.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!disposedValue)
			{
				if (disposing)
				{
					// dispose managed state (managed objects)
					websocketSendSemaphore?.Dispose();
					receiveCancellationTokenSource?.Dispose();
				}

				disposedValue = true;
			}
		}

		// This code added to correctly implement the disposable pattern.
		public void Dispose()
		{
			// Do not change this code. Put cleanup code in Dispose(bool disposing) above.
			Dispose(true);
		}

		#endregion IDisposable implementation

		#endregion methods
	}
}
