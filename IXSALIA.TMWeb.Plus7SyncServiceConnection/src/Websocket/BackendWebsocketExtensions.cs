using System;
using System.Net.WebSockets;
using System.Threading;
using System.Threading.Tasks;
using System.Web.WebSockets;

using IXSALIA.Library.Utils.Logging;
using IXSALIA.Plus7.Model.BackendSync;


namespace IXSALIA.TMWeb.Plus7SyncServiceConnection.Websocket
{
    public static class BackendWebsocketExtensions
    {
        #region fields

        private static readonly ILogger logger = LoggingFactory.CreateLogger(typeof(BackendWebsocketExtensions));

        #endregion


        #region methods

        /// <summary>
        /// Sends a close frame carrying the given status code with an empty description, then waits
        /// briefly for the client to close its side. The status code type is cast straight to
        /// WebSocketCloseStatus, so its values are sent as close codes.
        /// </summary>
        public static async Task CloseAsync(
            this WebSocket webSocket,
            BackendWebsocketStatusCodeType statusCodeType,
            AspNetWebSocketContext context,
            CancellationToken cancellationToken)
        {
            if (webSocket == null) {
                throw new ArgumentNullException(nameof(webSocket));
            }

            logger.Warn($"close backend websocket connection with status code {statusCodeType} (remote host address: {context.UserHostAddress})");

            await webSocket
                .CloseOutputAsync((WebSocketCloseStatus)statusCodeType, string.Empty, cancellationToken)
                .ConfigureAwait(false);

            // give the client some time to close their side too (we will get an exception if we close
            // immediately, due to NetworkStream.DataAvailable and an aborted connection)
            // https://stackoverflow.com/questions/42843583/aspnetwebsocketcontext-severs-connection-to-websocket-client-recvasync-throws-ex
            await Task
                .Delay(250, cancellationToken)
                .ConfigureAwait(false);

            // do not try to close the connection, it is already closed by the client (this theoretically possible
            // after some time or when the server is under heavy load)
        }

        #endregion
    }
}
