/*
 * Accepts app websocket upgrade requests and runs one connection per request until it closes. The
 * request's user name is resolved to a user id, and then the app feature is checked for that user.
 * A failure at either step closes the socket with a status and a numeric description, and ends the
 * request. An allowed connection gets an id from a shared static counter, is wrapped in a
 * WebSocketAppConnection and registered with the AppCommunicationHandler. It is held open until
 * the connection reports closed, and is then removed again whatever happened.
 */
using System;
using System.Net.WebSockets;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Web.WebSockets;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.TMWebApi;
using IXSALIA.TMWeb.TMWebApi.App;
using IXSALIA.TMWeb.TMWebApi.Features;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebDependencyResolving;
using IXSALIA.TMWeb.TMWebException.User;
using IXSALIA.TMWeb.TMWebModel.User.Role.Assignment;
using IXSALIA.TMWeb.TMWebStaffRole.Extension.App.Handler;

namespace IXSALIA.TMWeb.TMWebStaffRole.Extension.App.Websocket
{
	public class AppWebsocketHttpHandler : IAppWebsocketHttpHandler, IHttpHandler
	{
		#region fields

		private static readonly ILogger logger = LoggingFactory.CreateLogger<AppWebsocketHttpHandler>();

		/// <summary>
		/// Shared by all handler instances; it starts at 1 and is only advanced under
		/// websocketConnectionCounterLocker, so concurrent connections get distinct ids.
		/// </summary>
		private static int websocketConnectionCounter = 1;
		private static readonly object websocketConnectionCounterLocker = new object();

		#endregion fields

		#region methods

		/// <summary>
		/// False tells ASP.NET not to reuse this handler instance for another request.
		/// </summary>
		public bool IsReusable => false;

		public void ProcessRequest(HttpContext context)
		{
			if (context.IsWebSocketRequest)
			{
				// The delegate runs after the upgrade handshake; a plain HTTP request is answered
				// with 400 Bad Request instead.
				context.AcceptWebSocketRequest(ProcessWithErrorHandlingAsync);
			}
			else
			{
				context.Response.StatusCode = 400;
			}
		}

		private async Task ProcessWithErrorHandlingAsync(AspNetWebSocketContext context)
		{
			// Read before the work starts so the failure log below can name the user; it is null
			// when the request has no user or identity.
			string username = GetUsernameOfCurrentRequest();

			try
			{
				// No cancellation token is passed, so the connection only ends through its own
				// close handling or an exception.
				await ProcessAsync(context, CancellationToken.None);
			}
			catch (Exception ex)
			{
				logger.Error($"app websocket connection for user {username} has failed", ex);
			}
		}

		private async Task ProcessAsync(AspNetWebSocketContext context, CancellationToken cancellationToken = default)
		{
			WebSocket webSocket = context.WebSocket;

			long userId;

			try
			{
				userId = await GetUserIdOfCurrentRequestAsync(cancellationToken);
			}
			catch (Exception ex)
			{
				// If the user cannot be determined, the socket is closed with a reason chosen by
				// exception type, and no id or connection is created.
				await HandleExceptionDuringGettingUserIdOfCurrentRequest(webSocket, ex);
				return;
			}

			// Taken only after the user is known, so sockets rejected for authentication do not
			// use up ids.
			int webSocketConnectionId = GetNewWebsocketConnectionCounter();

			AppCommunicationHandler appCommunicationHandler = null;

			try
			{
				bool userIsAllowedToUseApp;

				// The resolver is only used for the feature lookup here; appCommunicationHandler
				// is kept for the connection phase below.
				using (IDependencyResolver dependencyResolver = DependencyResolving.GetResolver())
				{
					var featureHandler = dependencyResolver.Resolve<IFeatureHandler>();
					appCommunicationHandler = dependencyResolver.Resolve<AppCommunicationHandler>();

					userIsAllowedToUseApp = await featureHandler.CanUserUseFeatureAsync(userId, FeatureTypeWebApi.StaffAppOrdersTimeBookingViaApp, null, cancellationToken);
				}

				if (!userIsAllowedToUseApp)
				{
					logger.Info($"user with id {userId} tried to use app websocket but the user has not the feature to use apps");
					// A denied user gets PolicyViolation with the numeric UserCannotUseApps value
					// as the description text.
					await webSocket.CloseAsync(WebSocketCloseStatus.PolicyViolation, GetCloseStatusDescription(AdditionalWebSocketCloseStatusType.UserCannotUseApps), CancellationToken.None);
					return;
				}
			}
			catch (Exception ex)
			{
				// Errors from resolving services or from the feature check close the socket with
				// InternalServerError and an empty description.
				logger.Error($"could not verify feature for app websocket connection with id {webSocketConnectionId}", ex);
				await webSocket.CloseAsync(WebSocketCloseStatus.InternalServerError, string.Empty, CancellationToken.None);
				return;
			}

			// The using disposes the connection's semaphore and token source after the finally
			// block has unregistered it.
			using (IWebSocketAppConnection webSocketAppConnection = new WebSocketAppConnection(webSocket, webSocketConnectionId, userId))
			{
				try
				{
					await appCommunicationHandler.AddWebSocketAppConnectionAsync(webSocketAppConnection, cancellationToken);

					// Returns once the socket is closed or half-closed, for example after the
					// client sent a close frame or the security stamp check closed it.
					await webSocketAppConnection.WaitForClosingAsync();

					// Completes the close handshake if the client started it; in an already
					// closing or closed state CloseAsync does nothing.
					await webSocketAppConnection.CloseAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None);
				}
				catch (Exception ex)
				{
					await webSocketAppConnection.CloseAsync(WebSocketCloseStatus.InternalServerError, "", CancellationToken.None);
					logger.Error($"app websocket connection with id {webSocketAppConnection.Id} generated error", ex);
				}
				finally
				{
					// Removal is called on success and on failure, including when registration
					// itself threw.
					appCommunicationHandler.RemoveWebSocketAppConnection(webSocketAppConnection, cancellationToken);
				}
			}
		}

		private async Task HandleExceptionDuringGettingUserIdOfCurrentRequest(WebSocket webSocket, Exception ex)
		{
			// Only whether the cookie carries a value is logged, not its content.
			string authCookieLogInformation = HttpContext.Current.Request.Cookies["ApplicationCookie"]?.Value != null ? "auth cookie is set" : "auth cookie is not set";

			if (ex is UserIsNotAuthorizedException)
			{
				logger.Info($"app tried to connect with app websocket but user was not authorized ({authCookieLogInformation})");
				// CloseOutputAsync sends the close frame without waiting for the client's close
				// reply.
				await webSocket.CloseOutputAsync(WebSocketCloseStatus.PolicyViolation, GetCloseStatusDescription(AdditionalWebSocketCloseStatusType.Unauthenticated), CancellationToken.None);
			}
			else if (ex is UserNotFoundException)
			{
				logger.Info($"app tried to connect with app websocket but user was not found ({authCookieLogInformation})");
				await webSocket.CloseOutputAsync(WebSocketCloseStatus.PolicyViolation, GetCloseStatusDescription(AdditionalWebSocketCloseStatusType.UserIsNotExisting), CancellationToken.None);
			}
			else
			{
				// Any other failure, such as one from the user lookup, is logged as an error and
				// closed with InternalServerError.
				logger.Error($"app tried to connect with app websocket but user could not be determined ({authCookieLogInformation})", ex);
				await webSocket.CloseOutputAsync(WebSocketCloseStatus.InternalServerError, string.Empty, CancellationToken.None);
			}
		}

		private static string GetUsernameOfCurrentRequest()
		{
			return HttpContext.Current.User?.Identity?.Name;
		}

		private static async Task<long> GetUserIdOfCurrentRequestAsync(CancellationToken cancellationToken = default)
		{
			string userName = GetUsernameOfCurrentRequest();

			// A null or empty name means the request is not authenticated; this is checked before
			// any service is resolved.
			if (string.IsNullOrEmpty(userName))
			{
				throw new UserIsNotAuthorizedException();
			}

			using (IDependencyResolver dependencyResolver = DependencyResolving.GetResolver())
			{
				var userCore = dependencyResolver.Resolve<IUserCore>();

				long userId = await userCore.GetUserIdByUserNameAsync(userName, cancellationToken);

				return userId;
			}
		}

		private static string GetCloseStatusDescription(AdditionalWebSocketCloseStatusType additionalWebSocketCloseStatusType)
		{
			// Sends the enum's numeric value as the close description text; for example, a member
			// with value 3 becomes "3".
			return ((int)additionalWebSocketCloseStatusType).ToString();
		}

		private static int GetNewWebsocketConnectionCounter()
		{
			lock (websocketConnectionCounterLocker)
			{
				// Returns the current value and then increments it, so the first connection gets
				// 1; in the default unchecked context the value wraps to negative after
				// int.MaxValue.
				return websocketConnectionCounter++;
			}
		}

		#endregion methods
	}
}
