/*
 * ASP.NET handler that accepts Plus7 sync websocket connections. ProcessRequest answers
 * non-websocket requests with 400; otherwise it sends the API version header and hands the socket
 * to ProcessWithErrorHandlingAsync. After the API key check, the socket is wrapped and registered
 * with the communication handler resolved from the dependency resolver. It is then kept open until
 * the peer closes it, and unregistered at the end. Exceptions are logged and not rethrown.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Web.WebSockets;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.Plus7.Model;
using IXSALIA.Plus7.Model.BackendSync;
using IXSALIA.TMWeb.Plus7SyncServiceConnection.Websocket;
using IXSALIA.TMWeb.TMWebDependencyResolving;

namespace IXSALIA.TMWeb.Plus7SyncServiceConnection.Handler
{
	public class Plus7WebsocketHttpHandler : IPlus7WebsocketHttpHandler
	{
		private const string apiKeyHeaderName = "TM-API-Key";
		private const string apiVersionHeaderName = "TM-API-Level";

		private static readonly ILogger logger =
			LoggingFactory.CreateLogger<Plus7WebsocketHttpHandler>();

		/// <summary>
		/// False, so ASP.NET builds a new instance per request; the route handler creates one on
		/// every call anyway.
		/// </summary>
		public bool IsReusable => false;

		public void ProcessRequest(HttpContext context)
		{
			if (context.IsWebSocketRequest)
			{
				// The header is set before accepting so that it is part of the handshake response.
				context.Response.Headers[apiVersionHeaderName] = ApiInformation.ConvertApiVersionToString();
				context.AcceptWebSocketRequest(ProcessWithErrorHandlingAsync);
			}
			else
			{
				context.Response.StatusCode = 400;
			}
		}

		private async Task ProcessWithErrorHandlingAsync(AspNetWebSocketContext context)
		{
			try
			{
				// With CancellationToken.None, processing ends only when the socket closes or an
				// exception is thrown.
				await ProcessAsync(context, CancellationToken.None);
			}
			catch (Exception ex)
			{
				logger.Error("could not process websocket connection between backend and plus7", ex);
			}
		}

		private async Task ProcessAsync(AspNetWebSocketContext context, CancellationToken cancellationToken)
		{
			if (context == null)
			{
				throw new ArgumentNullException(nameof(context));
			}
			
			// True means the socket has already been closed with a status code, so nothing else
			// may run on it.
			if (await CheckApiKeyOfIncomingPlus7SyncWebsocketConnectionAsync(context, cancellationToken))
			{
				return;	
			}

			IPlus7WebsocketConnection plus7WebsocketConnection =
				new Plus7WebsocketConnection(context.WebSocket, context.UserHostAddress);

			IPlus7WebsocketCommunicationHandler? plus7WebsocketCommunicationHandler;
			// The resolver is disposed right after resolving, while the resolved handler is used
			// well beyond this block.
			using (IDependencyResolver resolver = DependencyResolving.GetResolver())
			{
				plus7WebsocketCommunicationHandler = resolver.Resolve<IPlus7WebsocketCommunicationHandler>();
			}

			try
			{
				await plus7WebsocketCommunicationHandler.AddPlus7WebsocketConnectionAsync(plus7WebsocketConnection,
					cancellationToken);
				
				await plus7WebsocketConnection.WaitForClosingAsync(cancellationToken);
				
				await plus7WebsocketConnection.CloseAsync(cancellationToken);
			}
			finally
			{
				// This sits in finally so the connection is unregistered even when adding, waiting
				// or closing throws.
				plus7WebsocketCommunicationHandler.RemovePlus7WebsocketConnection(plus7WebsocketConnection);
			}
		}

		/// <summary>
		/// Returns true when the connection was rejected and closed. A missing header gives
		/// MissingApiKeyHttpHeader; an unset configured key or a mismatch gives WrongApiKey. The
		/// comparison is exact, case-sensitive string equality.
		/// </summary>
		private static async Task<bool> CheckApiKeyOfIncomingPlus7SyncWebsocketConnectionAsync(AspNetWebSocketContext context, CancellationToken cancellationToken)
		{
			if (context == null)
			{
				throw new ArgumentNullException(nameof(context));
			}
			
			string? apiKeyHttpHeaderValue = context.Headers[apiKeyHeaderName];
			if (apiKeyHttpHeaderValue == null)
			{
				logger.Error($"http header for api key is missing in websocket request for plus7 sync " +
							 $"(websocket host = {context.UserHostAddress})");

				await context.WebSocket.CloseAsync(
					BackendWebsocketStatusCodeType.MissingApiKeyHttpHeader, context, cancellationToken);

				return true;
			}

			string? configuredApiKey = ApiKeySupplier.GetApiKey();

			// With no configured key, every incoming connection is refused.
			if (string.IsNullOrEmpty(configuredApiKey))
			{
				logger.Warn("no defined api key for plus7 sync in app.config. " +
							"No websocket connection allowed without api key verification");

				await context.WebSocket.CloseAsync(
					BackendWebsocketStatusCodeType.WrongApiKey, context, cancellationToken);

				return true;
			}

			if (configuredApiKey != apiKeyHttpHeaderValue)
			{
				logger.Warn("expected and received api keys for plus7 sync websocket does not match");

				await context.WebSocket.CloseAsync(
					BackendWebsocketStatusCodeType.WrongApiKey, context, cancellationToken);

				return true;
			}

			return false;
		}
	}
}
