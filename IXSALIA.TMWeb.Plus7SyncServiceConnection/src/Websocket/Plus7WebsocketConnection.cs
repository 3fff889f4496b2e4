/*
 * Wraps one sync-service WebSocket. The constructor starts a receive loop on a task queue, which
 * gathers frames into whole messages, deserializes them and passes each one to
 * Plus7MessageProcessor on the default task scheduler without waiting for it. Sends serialize the
 * DTO to UTF-8 JSON, give it a transaction id when it has none, and pass through a semaphore so
 * only one SendAsync runs at a time. CloseAsync sets the closed flag and cancels the receive
 * token, which also cancels pending sends and processing, and Dispose only disposes that token
 * source, so CloseAsync has to come before Dispose.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.Concurrency.Queuing;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.Plus7.Model;
using IXSALIA.Plus7.Model.Message;
using IXSALIA.Plus7.Model.Serialization;
using IXSALIA.TMWeb.TMWebDependencyResolving;
using IXSALIA.TMWeb.TMWebUtils.Concurrency;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.Plus7SyncServiceConnection.Websocket
{
	public class Plus7WebsocketConnection : IPlus7WebsocketConnection, IDisposable
	{
		/// <summary>
		/// Matched against WebSocketException.ErrorCode in the receive loop to tell that the socket
		/// can no longer be read.
		/// </summary>
		private const uint nativeWebSocketErrorCode_InvalidStateForOperation = 0x800703E3;

		private static readonly ILogger logger = LoggingFactory.CreateLogger<Plus7WebsocketConnection>();
		private static readonly Encoding messageEncoding = Encoding.UTF8;

		private readonly WebSocket webSocket;
		private readonly IEq3TaskQueue taskQueue = Eq3TaskQueue.Create<Plus7WebsocketConnection>(minQueuedTasksBeforeStartNewThread: 1);
		private readonly object messageCounterLocker = new object();
		/// <summary>
		/// Cancelled by CloseAsync; its token drives receiving and message processing and is linked
		/// into every send.
		/// </summary>
		private readonly CancellationTokenSource receiveCancellationTokenSource = new CancellationTokenSource();
		/// <summary>
		/// Allows a single holder, so concurrent callers queue up instead of overlapping sends on
		/// the socket.
		/// </summary>
		private readonly SemaphoreSlim sendSemaphore = new SemaphoreSlim(1, 1);

		private bool isClosed;
		/// <summary>
		/// Starts at a random value per connection and is advanced only under messageCounterLocker.
		/// </summary>
		private int transactionIdCounter;

		public System.Net.WebSockets.WebSocketState WebSocketState => webSocket.State;
		/// <summary>
		/// CloseReceived and CloseSent count as closed as well, so WaitForClosingAsync returns as
		/// soon as the closing handshake begins.
		/// </summary>
		public bool IsWebSocketClosed
		{
			get
			{
				WebSocketState state = WebSocketState;
				return state == WebSocketState.Closed || state == WebSocketState.Aborted ||
					state == WebSocketState.CloseReceived || state == WebSocketState.CloseSent;
			}
		}
		public string HostAddress { get; }

		public Plus7WebsocketConnection(WebSocket websocket, string hostAddress)
		{
			webSocket = websocket ?? throw new ArgumentNullException(nameof(websocket));
			HostAddress = hostAddress ?? throw new ArgumentNullException(nameof(hostAddress));
			transactionIdCounter = new Random().Next();

			// Receiving begins as soon as the object is built, with no separate start call.
			taskQueue.Enqueue(ReceiveMessagesAsync, "receive plus7 messages from websocket", receiveCancellationTokenSource.Token);
		}

		public async Task CloseAsync(CancellationToken cancellationToken)
		{
			isClosed = true;

			receiveCancellationTokenSource?.Cancel();

			// A close frame goes out only in Open or CloseReceived; in every other state no close
			// is sent.
			if (ShouldSendClose())
			{
				await webSocket.CloseAsync(WebSocketCloseStatus.NormalClosure, string.Empty, cancellationToken);
			}
		}

		private bool ShouldSendClose()
		{
			switch (webSocket.State)
			{
				case WebSocketState.Open:
				case WebSocketState.CloseReceived:
					return true;
				case WebSocketState.Closed:
				case WebSocketState.Aborted:
				case WebSocketState.Connecting:
				case WebSocketState.None:
				case WebSocketState.CloseSent:
				default:
					return false;
			}
		}

		public async Task WaitForClosingAsync(CancellationToken cancellationToken)
		{
			while (!IsWebSocketClosed)
			{
				cancellationToken.ThrowIfCancellationRequested();

				// Polls the socket state every 100 ms until it counts as closed or the token is
				// cancelled.
				await Task.Delay(100, cancellationToken);
			}
		}

		public async Task SendPlus7MessageAsync(Plus7MessageDto message, CancellationToken cancellationToken)
		{
			CheckUtils.EnsureNotNull(message);

			// Zero means no id was set, so ids chosen by the caller are kept; the passed DTO
			// itself is changed.
			if (message.TransactionId == 0)
			{
				message.TransactionId = GetNewTransactionId();
			}

			string messageJsonString = JsonConvert.SerializeObject(message);
			byte[] encodedMessageString = messageEncoding.GetBytes(messageJsonString);

			var messageBytes = new ArraySegment<byte>(encodedMessageString);

			// Linking the tokens means CloseAsync also cancels a send that is waiting for the
			// semaphore or still in progress.
			using (var cancellationTokenSource = CancellationTokenSource.CreateLinkedTokenSource(receiveCancellationTokenSource.Token, cancellationToken))
			{
				CancellationToken linkedCancellationToken = cancellationTokenSource.Token;

				await sendSemaphore.WaitAsync(linkedCancellationToken);
				try
				{
					await webSocket.SendAsync(messageBytes, WebSocketMessageType.Text, endOfMessage: true, linkedCancellationToken);
				}
				finally
				{
					sendSemaphore.Release();
				}
			}
		}

		/// <summary>
		/// The loop stops on the closed flag, on the native invalid-state error, or on
		/// ObjectDisposedException. Any other error is logged and the next receive is tried, so
		/// after CloseAsync the cancelled read is logged once before the flag ends the loop.
		/// </summary>
		private async Task ReceiveMessagesAsync()
		{
			while (!isClosed)
			{
				try
				{
					await ReceiveMessageAsync();
				}
				catch (WebSocketException ex) when (ex.WebSocketErrorCode == WebSocketError.NativeError
					&& ex.ErrorCode == unchecked((int)nativeWebSocketErrorCode_InvalidStateForOperation))
				{
					// no more data => connection closing
					break;
				}
				catch (ObjectDisposedException)
				{
					break;
				}
				catch (Exception ex)
				{
					logger.Error("cannot read from plus7 sync connection", ex);
				}
			}

			logger.Debug("plus7 sync receive task terminated");
		}

		private async Task ReceiveMessageAsync()
		{
			// The 4096-byte buffer is reused for each frame, so its bytes are copied into
			// readBytes before the next read; a frame carrying a close status adds no bytes.
			var buffer = new byte[4096];
			IList<byte> readBytes = new List<byte>();
			var arraySegment = new ArraySegment<byte>(buffer);

			WebSocketReceiveResult result;
			do
			{
				result = await webSocket.ReceiveAsync(arraySegment, receiveCancellationTokenSource.Token);
				if (result.CloseStatus == null)
				{
					for (int i = 0; i < result.Count; i++)
					{
						readBytes.Add(buffer[i]);
					}
				}

			} while (!result.EndOfMessage);

			Plus7MessageDto receivedPlus7Message;
			try
			{
				// A payload that can't be parsed is logged as hex and dropped, and the loop goes
				// on with the next message.
				receivedPlus7Message = Plus7MessageConvert.Deserialize(readBytes);
			}
			catch (Exception ex)
			{
				logger.Error($"cannot parse received bytes from plus7 sync (bytes as hex string = {ByteUtils.ToHexString(readBytes)})", ex);
				return;
			}

			// Processing is not awaited, so the next message can be read, and handled, while
			// earlier ones are still being processed.
			ProcessReceivedPlus7MessageViaDefaultTaskScheduler(receivedPlus7Message);
		}

		private void ProcessReceivedPlus7MessageViaDefaultTaskScheduler(Plus7MessageDto receivedPlus7Message)
		{
			DefaultTaskScheduler.StartNewAsync(async () =>
			{
				using (IDependencyResolver resolver = DependencyResolving.GetResolver())
				{
					// Passes the receive token, so closing the connection also cancels processing
					// that is still running.
					await resolver.Resolve<Plus7MessageProcessor>().ProcessReceivedPlus7MessageAsync(receivedPlus7Message, receiveCancellationTokenSource.Token);
				}
			}, "receive plus7 message");
		}

		private int GetNewTransactionId()
		{
			int result;
			lock (messageCounterLocker)
			{
				// Post-increment under the lock gives each concurrent send its own id.
				result = transactionIdCounter++;
			}

			return result;
		}

		#region dispose

		private bool disposedValue;

		/// <summary>
		/// Releases only the receive token source; after that, a call to CloseAsync would try to
		/// cancel a disposed source.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!disposedValue)
			{
				if (disposing)
				{
					receiveCancellationTokenSource?.Dispose();
				}

				disposedValue = true;
			}
		}

		public void Dispose()
		{
			Dispose(disposing: true);
		}

		#endregion
	}
}
