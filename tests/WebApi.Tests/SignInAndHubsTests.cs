/*
 * Exercises the sign-in module, the SignalR hubs and the sync info endpoint against a real
 * database that WebApiDatabaseFixture creates once in a temporary folder and shares with the tests
 * of its collection. SignIn builds an HttpContext with an optional cookie and returns the
 * principal the module sets. The hub tests connect through GlobalHost.ConnectionManager.Connect
 * with a callback that records or answers the calls made to the client. They drive the hubs
 * through a hub context or the hub's own methods. The sync info test serves the Web API over an
 * HttpListener on a free loopback port, so the client class under test makes real HTTP calls.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Security.Claims;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Web.Http;
using IXSALIA.TMWeb.Plus6Utils;
using IXSALIA.TMWeb.Plus6Utils.Plus6SyncInfo;
using IXSALIA.TMWeb.Plus6Utils.SyncManager;
using IXSALIA.TMWeb.Plus6Utils.SyncServiceModel;
using IXSALIA.TMWeb.TMWebApi;
using IXSALIA.TMWeb.TMWebApi.Hubs;
using IXSALIA.TMWeb.TMWebApi.Hubs.Plus6;
using IXSALIA.TMWeb.TMWebApi.Hubs.Workflow;
using IXSALIA.TMWeb.TMWebApi.SignIn;
using IXSALIA.TMWeb.TMWebCoreInterfaces.StaffManagement;
using IXSALIA.TMWeb.TMWebDependencyResolving;
using IXSALIA.TMWeb.TMWebEntityModel;
using IXSALIA.TMWeb.TMWebEntityModel.Migrations;
using IXSALIA.TMWeb.TMWebException.Plus6;
using IXSALIA.TMWeb.TMWebModel;
using IXSALIA.TMWeb.TMWebModel.Staff;
using IXSALIA.TMWeb.TMWebModel.Staff.MasterData;
using IXSALIA.TMWeb.TMWebUnityConfig;
using Microsoft.AspNet.SignalR;
using SqlServer.Sqlite;
using Unity;
using Xunit;

namespace WebApi.Tests
{
	/// <summary>The database the program creates at its start, in a temporary folder, with one user.</summary>
	public sealed class WebApiDatabaseFixture : IDisposable
	{
		/// <summary>
		/// A new folder name per run keeps the databases of separate runs apart; Dispose deletes
		/// the whole folder.
		/// </summary>
		private readonly string folder = Path.Combine(Path.GetTempPath(), "WebApi.Tests." + Guid.NewGuid().ToString("N"));

		public WebApiDatabaseFixture()
		{
			Directory.CreateDirectory(folder);
			// Sets the AppDomain's DataDirectory, which connection strings with the
			// |DataDirectory| placeholder resolve to, so the database lands in the temporary
			// folder.
			AppDomain.CurrentDomain.SetData("DataDirectory", folder);
			// Must come after DataDirectory is set, or the database would be created elsewhere.
			SqliteDatabase.CreateIfNotExists(new DatabaseConfiguration());
			using (var entities = new TMWebEntities())
			{
				// The security stamp is stored so the sign-in test can check that it is copied
				// into the claims.
				entities.User.Add(new User { UserName = "jdoe", SecurityStamp = "stamp-1" });
				entities.SaveChanges();
				// The id is read back after SaveChanges because the database assigns it; the tests
				// compare the claims and the hub user ids with it.
				UserId = entities.User.Single(user => user.UserName == "jdoe").Id;
			}
		}

		public long UserId { get; }

		public void Dispose() => Directory.Delete(folder, true);
	}

	/// <summary>
	/// xUnit creates WebApiDatabaseFixture once for all classes in this collection and disposes it
	/// after them; tests in one collection do not run in parallel.
	/// </summary>
	[CollectionDefinition(Name)]
	public sealed class WebApiDatabaseCollection : ICollectionFixture<WebApiDatabaseFixture>
	{
		public const string Name = "WebApi database";
	}

	[Collection(WebApiDatabaseCollection.Name)]
	public class SignInAndHubsTests
	{
		private readonly WebApiDatabaseFixture fixture;

		public SignInAndHubsTests(WebApiDatabaseFixture fixture) => this.fixture = fixture;

		/// <summary>
		/// Puts the cookie value under SignInModule.CookieName into a bare HttpContext and returns
		/// whatever principal Authenticate sets; a null cookie adds no cookie at all.
		/// </summary>
		private static IPrincipal SignIn(string cookie)
		{
			var context = new HttpContext(new HttpRequest("", "http://127.0.0.1/api/info", ""), new HttpResponse(TextWriter.Null));
			if (cookie != null)
			{
				context.Request.Cookies.Add(new HttpCookie(SignInModule.CookieName, cookie));
			}

			new SignInModule().Authenticate(context);
			return context.User;
		}

		/// <summary>A request naming an existing user is signed in with the user id, name and security stamp; no or an unknown name stays anonymous.</summary>
		[Theory]
		[InlineData("jdoe", true)]
		[InlineData("nobody", false)]
		[InlineData(null, false)]
		public void SignInModuleSignsInExistingUsersOnly(string cookie, bool signedIn)
		{
			// The cast gives null when the module sets no ClaimsPrincipal, and ?? false then
			// counts that as not signed in.
			var user = SignIn(cookie) as ClaimsPrincipal;

			Assert.Equal(signedIn, user?.Identity.IsAuthenticated ?? false);
			if (signedIn)
			{
				// Compares claim values in the order id, name, stamp; a missing claim becomes null
				// and fails the comparison.
				Assert.Equal(
					new[] { fixture.UserId.ToString(), "jdoe", "stamp-1" },
					new[] { ClaimTypes.NameIdentifier, ClaimTypes.Name, SignInModule.SecurityStampClaimType }.Select(type => user.FindFirst(type)?.Value));
			}
		}

		/// <summary>A signed-in user's workflow hub connection counts as connected and is reached by Clients.User(user id) until it closes.</summary>
		[Fact]
		public void WorkflowHubMapsConnectionsToTheUserId()
		{
			// Registered on SignalR's global resolver, so Clients.User can match a connection to
			// the user id that UserIdProvider gives for its principal.
			GlobalHost.DependencyResolver.Register(typeof(IUserIdProvider), () => new UserIdProvider());
			// Each client call appends the method name and its first argument, so the final string
			// shows which sends arrived and in what order.
			var received = "";
			var hubContext = GlobalHost.ConnectionManager.GetHubContext<WorkflowHub>();

			// The connection lasts for the using block; disposing it closes the connection.
			using (GlobalHost.ConnectionManager.Connect<WorkflowHub>(SignIn("jdoe"), (method, args) => received += method + args[0] + ";"))
			{
				Assert.True(WorkflowHub.IsConnected(fixture.UserId));
				hubContext.Clients.User(fixture.UserId.ToString()).ReceiveAddedWorkflows(1);
				// Sent to an id one above the signed-in user's, which has no connection, so
				// nothing may arrive.
				hubContext.Clients.User((fixture.UserId + 1).ToString()).ReceiveAddedWorkflows(2);
			}

			// Sent after the connection has closed, so it must not arrive either; only the call
			// with 1 is expected in received.
			hubContext.Clients.User(fixture.UserId.ToString()).ReceiveAddedWorkflows(3);
			Assert.False(WorkflowHub.IsConnected(fixture.UserId));
			Assert.Equal("ReceiveAddedWorkflows1;", received);
		}

		/// <summary>The sync manager's answer: its info, or the exception it throws when sync is deactivated or no sync service is connected.</summary>
		private class SyncManager : IPlus6SyncManager
		{
			/// <summary>
			/// Null makes GetSyncServiceInfo report Connected; otherwise it throws this exception.
			/// </summary>
			private readonly Exception exception;

			public SyncManager(Exception exception) => this.exception = exception;

			public Plus6SyncInfoDto GetSyncServiceInfo() => exception == null ? new Plus6SyncInfoDto { ConnectionStatus = Plus6SyncConnectionStatusType.Connected } : throw exception;

			public bool IsPlus6SyncEnabled() => throw new NotSupportedException();

			public void CheckIsPlus6SyncEnabled() => throw new NotSupportedException();

			public bool IsAnySyncServiceConnected() => throw new NotSupportedException();

			public void CheckIsAnySyncServiceConnected() => throw new NotSupportedException();

			public Task InitiateFullSyncAsync(CancellationToken cancellationToken = default) => throw new NotSupportedException();
		}

		/// <summary>api/info/plus6-sync, asked by Plus6Utils' client, answers from the sync manager: connected, no sync service connected, sync deactivated.</summary>
		[Theory]
		[InlineData(ReasonForDisconnectedPlus6SyncServiceType.None)]
		[InlineData(ReasonForDisconnectedPlus6SyncServiceType.Indeterminate)]
		[InlineData(ReasonForDisconnectedPlus6SyncServiceType.SyncIsDeactivated)]
		public async Task Plus6SyncInfoAnswersTheClient(ReasonForDisconnectedPlus6SyncServiceType expected)
		{
			// Picks for each expected reason the exception that should produce it; None uses a
			// manager that reports Connected.
			var plus6SyncManager = new SyncManager(expected == ReasonForDisconnectedPlus6SyncServiceType.Indeterminate ? new Plus6SyncNoServiceIsConnectedException()
				: expected == ReasonForDisconnectedPlus6SyncServiceType.SyncIsDeactivated ? new Plus6SyncIsDeactivatedException() : null);
			var config = new HttpConfiguration { DependencyResolver = new UnityWebApiDependencyResolver(new UnityContainer().RegisterInstance<IPlus6SyncManager>(plus6SyncManager)) };
			WebApiConfig.Register(config);
			using var invoker = new HttpMessageInvoker(new HttpServer(config));
			// Binding port 0 lets the operating system choose a free port, which is read and
			// released again for HttpListener.
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			var port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			using var listener = new HttpListener();
			listener.Prefixes.Add($"http://127.0.0.1:{port}/");
			listener.Start();
			// Serves exactly one request: it forwards method and URL to the in-memory server,
			// copies status and body back and closes the response, so the client gets the
			// endpoint's answer over HTTP.
			var serving = Task.Run(async () =>
			{
				var context = await listener.GetContextAsync();
				using var response = await invoker.SendAsync(new HttpRequestMessage(new HttpMethod(context.Request.HttpMethod), context.Request.Url), CancellationToken.None);
				var body = await response.Content.ReadAsByteArrayAsync();
				context.Response.StatusCode = (int)response.StatusCode;
				await context.Response.OutputStream.WriteAsync(body, 0, body.Length);
				context.Response.Close();
			});

			var reason = await new Plus6SyncInfoClient(new Uri($"http://127.0.0.1:{port}/")).GetReasonForDisconnectedPlus6SyncService();

			// Awaiting serving brings out any exception thrown while forwarding the request.
			await serving;
			Assert.Equal(expected, reason);
		}

		/// <summary>A sync service connecting to the Plus6 sync hub is connected for api/info/plus6-sync, answers the status request and the full
		/// sync of the two staff with a transponder; of its bookings, the one of a known staff member is booked, the one of an unknown becomes a trouble
		/// booking; once it disconnects none is connected.</summary>
		[Fact]
		public async Task Plus6SyncServiceConnectsThroughTheHub()
		{
			// Creates two staff through the program's staff core, each with an identification
			// token ten times its staff number; the full sync later expects them as media ids 610
			// and 620.
			using (var resolver = DependencyResolving.GetResolver())
			{
				var staffCore = resolver.Resolve<IStaffCore>();
				foreach (var number in new[] { 61, 62 })
				{
					var staffId = (await staffCore.CreateStaffAsync(new CreateStaffDto { StaffNumber = number, Forename = "Max", Surname = "Muster" })).Id;
					await staffCore.EditCommonStaffMasterDataAsync(staffId, new CommonStaffMasterDataDto { StaffNumber = number, Forename = "Max", Surname = "Muster", IdentificationToken = number * 10 });
				}
			}

			// A child of the default container, so the endpoint reads its services from the same
			// registrations as the calls to UnityConfig.DefaultContainer below.
			var config = new HttpConfiguration { DependencyResolver = new UnityWebApiDependencyResolver(UnityConfig.DefaultContainer.CreateChildContainer()) };
			WebApiConfig.Register(config);
			using var invoker = new HttpMessageInvoker(new HttpServer(config));
			async Task<string> GetPlus6SyncInfoAsync() => await (await invoker.SendAsync(new HttpRequestMessage(HttpMethod.Get, "http://127.0.0.1/api/info/plus6-sync"), CancellationToken.None)).Content.ReadAsStringAsync();
			var hub = new Plus6SyncHub();
			TMWebToPlus6SyncDataDto syncData = null;

			// Connects with no principal. The callback answers GetStatus with a status that can
			// reach the database and treats any other call as the full sync request: it keeps
			// args[1] as the sync data and reports success. args[0] is the request id each answer
			// must carry.
			using (GlobalHost.ConnectionManager.Connect<Plus6SyncHub>(null, (method, args) =>
			{
				if (method == "GetStatus")
				{
					hub.ReportStatus((Guid)args[0], new Plus6SyncServiceStatusDto { IsAbleToAccessPlus6Database = true });
					return;
				}

				syncData = (TMWebToPlus6SyncDataDto)args[1];
				hub.ReportFullSyncResult((Guid)args[0], FullSyncResultType.Successful);
			}))
			{
				// While connected, the info endpoint reports ConnectionStatus 1 and the connection
				// handler lists exactly one service.
				Assert.Contains("\"ConnectionStatus\":1", await GetPlus6SyncInfoAsync());
				Assert.True((await UnityConfig.DefaultContainer.Resolve<IPlus6SyncServiceConnectionHandler>().GetStatusOfConnectedSyncServicesAsync()).Single().IsAbleToAccessPlus6Database);
				await UnityConfig.DefaultContainer.Resolve<IPlus6SyncManager>().InitiateFullSyncAsync();
				// Staff number 61 exists and 99 does not; each booking's media id is ten times its
				// number.
				await hub.ReceiveTimeBookingsAsync(new[] { 61, 99 }.Select(number => new TimeBookingPlus6SyncServiceDto { StaffNumber = number, MediaId = number * 10, BookingTimestamp = new DateTime(2024, 3, 11, 8, 0, 0), BookingType = BookingTypePlus6SyncService.Come, TerminalId = 1 }));
			}

			// Once the connection has closed, the status changes to 2.
			Assert.Contains("\"ConnectionStatus\":2", await GetPlus6SyncInfoAsync());
			// StaffId carries the staff number here, and only the two staff with a transponder
			// appear.
			Assert.Equal(new[] { "Muster, Max/61/610", "Muster, Max/62/620" }, syncData.StaffData.Select(staff => $"{staff.DisplayName}/{staff.StaffId}/{staff.MediaId}"));
			using var entities = new TMWebEntities();
			// AsEnumerable moves the string formatting out of the database query and into memory.
			Assert.Equal(new[] { "61/Come" }, entities.TimeBooking.Where(booking => booking.Origin == BookingOriginType.Plus6).AsEnumerable().Select(booking => $"{booking.Staff.StaffNumber}/{booking.BookingType}"));
			// The booking for the unknown number 99 is stored as a trouble booking rather than a
			// time booking.
			Assert.Equal(new[] { "99/StaffIsUnknown" }, entities.TroublePlus6Bookings.AsEnumerable().Select(booking => $"{booking.StaffNumber}/{booking.TroubleType}"));
		}
	}
}
