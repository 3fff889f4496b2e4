/*
 * Tests Plus6SyncInfoClient, which maps a backend's answer to a
 * ReasonForDisconnectedPlus6SyncServiceType, against a one-request HttpListener, an unused port
 * and a TCP listener that never answers. Each test takes a loopback port and checks the reason
 * returned.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using IXSALIA.TMWeb.Plus6Utils.Plus6SyncInfo;
using IXSALIA.TMWeb.Plus6Utils.SyncServiceModel;
using Xunit;

namespace Plus6Utils.Tests
{
	public class Plus6SyncInfoClientTests
	{
		/// <summary>
		/// Binding to port 0 lets the system pick a free port; the listener stops at once so the
		/// test can use it.
		/// </summary>
		private static int FreePort()
		{
			var listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			var port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			return port;
		}

		/// <summary>The backend's answer on api/info/plus6-sync gives the reason; a non-success status or a body that is no sync info means another server answers.</summary>
		[Theory]
		[InlineData("/api/info/plus6-sync", 200, "{\"IsConnected\":true,\"ConnectionStatus\":1}", ReasonForDisconnectedPlus6SyncServiceType.None)]
		[InlineData("/api/info/plus6-sync", 200, "{\"IsConnected\":false,\"ConnectionStatus\":2}", ReasonForDisconnectedPlus6SyncServiceType.Indeterminate)]
		[InlineData("/api/info/plus6-sync", 200, "{\"IsConnected\":false,\"ConnectionStatus\":3}", ReasonForDisconnectedPlus6SyncServiceType.AuthenticationFailed)]
		[InlineData("/api/info/plus6-sync", 200, "{\"IsConnected\":false,\"ConnectionStatus\":4}", ReasonForDisconnectedPlus6SyncServiceType.SyncIsDeactivated)]
		[InlineData("/other", 200, "{\"IsConnected\":true,\"ConnectionStatus\":1}", ReasonForDisconnectedPlus6SyncServiceType.OtherServerIsAvailable)]
		[InlineData("/api/info/plus6-sync", 200, "<html></html>", ReasonForDisconnectedPlus6SyncServiceType.OtherServerIsAvailable)]
		public async Task ReasonFromBackendAnswer(string servedPath, int statusCode, string body, ReasonForDisconnectedPlus6SyncServiceType expected)
		{
			var port = FreePort();
			using var listener = new HttpListener();
			listener.Prefixes.Add($"http://127.0.0.1:{port}/");
			listener.Start();
			// The server task answers exactly one request.
			var serving = Task.Run(async () =>
			{
				var context = await listener.GetContextAsync();
				// Anything but a GET to the served path gets 404, which is how the /other case
				// makes the client's request fail.
				var found = context.Request.HttpMethod == "GET" && context.Request.Url.AbsolutePath == servedPath;
				context.Response.StatusCode = found ? statusCode : 404;
				var bytes = Encoding.UTF8.GetBytes(found ? body : "not found");
				// The header says JSON even for the HTML body, so that case is told apart by
				// content, not header.
				context.Response.ContentType = "application/json";
				await context.Response.OutputStream.WriteAsync(bytes, 0, bytes.Length);
				context.Response.Close();
			});

			var reason = await new Plus6SyncInfoClient(new Uri($"http://127.0.0.1:{port}/")).GetReasonForDisconnectedPlus6SyncService();

			// Awaiting the server also requires that the request arrived and that the handler did
			// not throw.
			await serving;
			Assert.Equal(expected, reason);
		}

		/// <summary>Without a backend listening the call does not throw; Mono's HttpClient carries a SocketException, not a WebException, so no status is known.</summary>
		[Fact]
		public async Task NoBackendGivesIndeterminate()
		{
			// Nothing listens on the freed port, so the connection is refused.
			var reason = await new Plus6SyncInfoClient(new Uri($"http://127.0.0.1:{FreePort()}/")).GetReasonForDisconnectedPlus6SyncService();

			Assert.Equal(ReasonForDisconnectedPlus6SyncServiceType.Indeterminate, reason);
		}

		/// <summary>A backend that accepts the connection but never answers runs into the five second timeout, which gives Indeterminate too.</summary>
		[Fact]
		public async Task SilentBackendGivesIndeterminate()
		{
			// The listener takes connections into its backlog but never reads or answers, so only
			// the client's timeout ends the call.
			var listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			try
			{
				var reason = await new Plus6SyncInfoClient(new Uri($"http://127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}/")).GetReasonForDisconnectedPlus6SyncService();

				Assert.Equal(ReasonForDisconnectedPlus6SyncServiceType.Indeterminate, reason);
			}
			finally
			{
				// Stopping in finally frees the port even when the assertion fails.
				listener.Stop();
			}
		}
	}
}
