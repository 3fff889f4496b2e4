using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net.WebSockets;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Routing;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebCoreInterfaces.ObserverForDistributionModules;
using IXSALIA.TMWeb.TMWebCoreInterfaces.StaffManagement;
using IXSALIA.TMWeb.TMWebCoreInterfaces.TimeBooking;
using IXSALIA.TMWeb.TMWebDependencyResolving;
using IXSALIA.TMWeb.TMWebEntityModel;
using IXSALIA.TMWeb.TMWebEntityModel.Migrations;
using IXSALIA.TMWeb.TMWebEntityModel.UserRightManagement;
using IXSALIA.TMWeb.TMWebModel;
using IXSALIA.TMWeb.TMWebModel.License;
using IXSALIA.TMWeb.TMWebModel.Staff;
using IXSALIA.TMWeb.TMWebModel.User;
using IXSALIA.TMWeb.TMWebModel.User.Role.Assignment;
using IXSALIA.TMWeb.TMWebStaffRole.Extension;
using IXSALIA.TMWeb.TMWebStaffRole.Extension.App.Handler;
using IXSALIA.TMWeb.TMWebStaffRole.Extension.App.Websocket;
using IXSALIA.TMWeb.TMWebStaffRole.Extension.App.Websocket.Protocol;
using IXSALIA.TMWeb.TMWebStaffRole.Extension.Core.App.TimeBooking;
using IXSALIA.TMWeb.TMWebStaffRole.Extension.Model.TimeBooking;
using IXSALIA.TMWeb.TMWebUnityConfig;
using IXSALIA.TMWeb.TMWebUtils;
using SqlServer.Sqlite;
using Xunit;

namespace StaffRole.Tests
{
	/// <summary>
	/// The program's database in a temporary folder with the staff role module container loaded (behind the licence check):
	/// a staff member whose user holds the administrator role (every right on all staff), and a user without any role.
	/// </summary>
	public sealed class StaffRoleFixture : IDisposable
	{
		private readonly string folder = Path.Combine(Path.GetTempPath(), "StaffRole.Tests." + Guid.NewGuid().ToString("N"));

		public StaffRoleFixture()
		{
			Directory.CreateDirectory(folder);
			AppDomain.CurrentDomain.SetData("DataDirectory", folder);
			SqliteDatabase.CreateIfNotExists(new DatabaseConfiguration());
			UnityConfig.LoadDistributionModuleUnityConfig(DistributionModuleLicenseType.TMWebStaffRole);
			using (var resolver = DependencyResolving.GetResolver())
			{
				StaffId = resolver.Resolve<IStaffCore>().CreateStaffAsync(new CreateStaffDto { StaffNumber = 1, Forename = "Erika", Surname = "Muster" }).Result.Id;
			}

			using (var entities = new TMWebEntities())
			{
				var appUser = new User { UserName = "erika", SecurityStamp = "stamp" };
				appUser.RoleAssignments.Add(new RoleUserAssignment { Role = entities.Role.Single(role => role.Name == DatabaseConfiguration.AdministratorRoleName), AccessResourceRight = new AccessResourceRight { AccessRightType = StaffAccessRightType.AllStaff } });
				var userWithoutRole = entities.User.Add(new User { UserName = "norole", SecurityStamp = "stamp" });
				entities.User.Add(appUser);
				entities.SaveChanges();
				entities.Staff.Find(StaffId).UserId = appUser.Id;
				entities.SaveChanges();
				UserId = appUser.Id;
				UserWithoutRoleId = userWithoutRole.Id;
			}
		}

		public long StaffId { get; }

		public long UserId { get; }

		public long UserWithoutRoleId { get; }

		public void Dispose() => Directory.Delete(folder, true);
	}

	public class StaffRoleTests : IClassFixture<StaffRoleFixture>
	{
		private readonly StaffRoleFixture fixture;

		public StaffRoleTests(StaffRoleFixture fixture) => this.fixture = fixture;

		private static T Resolve<T>() => DependencyResolving.GetResolver().Resolve<T>();

		/// <summary>The app's end of one websocket connection: the types of the messages sent to it.</summary>
		private sealed class AppConnection : IWebSocketAppConnection
		{
			public AppConnection(long userId) => UserId = userId;

			public ConcurrentQueue<AppMessageType> Received { get; } = new ConcurrentQueue<AppMessageType>();

			public event EventHandler<AppMessageReceivedEventArgs> ReceivedAppMessage { add { } remove { } }

			public long Id => UserId;

			public long UserId { get; }

			public WebSocketState WebSocketState => WebSocketState.Open;

			public Task SendAppMessageAsync(AppMessageDto appMessage)
			{
				Received.Enqueue(appMessage.Type);
				return Task.CompletedTask;
			}

			public Task WaitForClosingAsync() => Task.CompletedTask;

			public Task CloseAsync(WebSocketCloseStatus closeStatus, string closeStatusDescription = "", CancellationToken cancellationToken = default) => Task.CompletedTask;

			public void Dispose()
			{
			}
		}

		private CreateAppTimeBookingDto AppBooking(AppBookingType type, int hour)
		{
			var timestamp = new DateTimeOffset(DateTime.Today.AddDays(-1).AddHours(hour));
			return new CreateAppTimeBookingDto { StaffId = fixture.StaffId, Type = type, ClientTimestamp = timestamp, RelevantTimestamp = timestamp };
		}

		/// <summary>N4: the bookings the app sends become time bookings of the staff member with the origin App.</summary>
		[Fact]
		public async Task AppBookingsAreBookedForTheStaff()
		{
			var bookings = new[] { AppBooking(AppBookingType.Come, 8), AppBooking(AppBookingType.Go, 16) };

			var results = (await Resolve<IAppTimeBookingCore>().CreateAppBookingsAsync(bookings)).ToList();

			Assert.Equal(bookings, results.Select(result => result.CreateDto));
			Assert.All(results, result => Assert.True(result.WasSuccessful && result.CreatedTimeBooking != null));
			Assert.True(await Resolve<IGetTimeBookingCore>().IsTimeBookingAvailableAsync(fixture.StaffId, bookings[1].RelevantTimestamp, BookingType.Go, BookingOriginType.App));
		}

		/// <summary>A booking the app sends again (its answer got lost) counts as successful and is not booked twice.</summary>
		[Fact]
		public async Task AppBookingSentAgainIsSuccessfulWithoutASecondBooking()
		{
			var core = Resolve<IAppTimeBookingCore>();
			await core.CreateAppBookingsAsync(new[] { AppBooking(AppBookingType.OfficialAbsence, 11) });

			var result = (await core.CreateAppBookingsAsync(new[] { AppBooking(AppBookingType.OfficialAbsence, 11) })).Single();

			Assert.True(result.WasSuccessful);
			Assert.Null(result.CreatedTimeBooking);
		}

		/// <summary>E3: a connected app first gets the API information, then the data of its user and staff member.</summary>
		[Fact]
		public async Task ConnectedAppGetsTheApiInformationFirstAndThenItsUserAndStaff()
		{
			var handler = Resolve<AppCommunicationHandler>();
			var app = new AppConnection(fixture.UserId);

			await handler.AddWebSocketAppConnectionAsync(app);
			handler.RemoveWebSocketAppConnection(app);

			Assert.Equal(new[] { AppMessageType.ApiInformation, AppMessageType.UpdatedUser, AppMessageType.UpdatedStaff }, app.Received.Take(3).ToArray());
			Assert.Contains(AppMessageType.UpdatedStaffLeaveInformation, app.Received);
		}

		/// <summary>E3: a connected app of a user without staff member gets the API information, and connecting succeeds.</summary>
		[Fact]
		public async Task ConnectedAppOfAUserWithoutStaffGetsTheApiInformation()
		{
			var handler = Resolve<AppCommunicationHandler>();
			var app = new AppConnection(fixture.UserWithoutRoleId);

			await handler.AddWebSocketAppConnectionAsync(app);
			handler.RemoveWebSocketAppConnection(app);

			Assert.Equal(new[] { AppMessageType.ApiInformation }, app.Received.ToArray());
		}

		/// <summary>E3: the core's observer for the app (the module's) pushes a changed user to the user's connected app only.</summary>
		[Fact]
		public async Task ObserverPushesAChangedUserToItsConnectedApp()
		{
			var handler = Resolve<AppCommunicationHandler>();
			var app = new AppConnection(fixture.UserId);
			await handler.AddWebSocketAppConnectionAsync(app);
			while (app.Received.TryDequeue(out _))
			{
			}

			var observer = (IObserver<UserChangedEvent>)Resolve<IObserverForAppCommunicationHandler>();
			observer.OnNext(new UserChangedEvent(ChangedEventType.Edited, new DetailedUserDto { Id = fixture.UserWithoutRoleId, UserName = "norole" }));
			observer.OnNext(new UserChangedEvent(ChangedEventType.Edited, new DetailedUserDto { Id = fixture.UserId, UserName = "erika" }));
			for (int i = 0; i < 50 && app.Received.IsEmpty; i++)
			{
				await Task.Delay(100);
			}

			handler.RemoveWebSocketAppConnection(app);
			Assert.Equal(new[] { AppMessageType.UpdatedUser }, app.Received.ToArray());
		}

		/// <summary>Every app message needs the feature to book via the app, which the user right to book gives.</summary>
		[Fact]
		public async Task AppMessagesNeedTheFeatureToBookViaTheApp()
		{
			using (var resolver = DependencyResolving.GetResolver())
			{
				Assert.True(await AppMessageFeatureVerifying.HasUserRequiredFeatureForAppMessageAsync(fixture.UserId, AppMessageType.UpdatedLastTotalTimes, resolver));
				Assert.False(await AppMessageFeatureVerifying.HasUserRequiredFeatureForAppMessageAsync(fixture.UserWithoutRoleId, AppMessageType.ApiInformation, resolver));
			}
		}

		/// <summary>The app websocket route gives the handler of the module container (under Mono it can't accept a socket: DESIGN 4).</summary>
		[Fact]
		public void AppWebsocketRouteGivesTheModuleHandler()
		{
			Assert.IsType<AppWebsocketHttpHandler>(new AppWebsocketRouteHandler().GetHttpHandler(null));
		}

		/// <summary>Without a valid licence (none verifies here) the module stays off and the app websocket route is not added.</summary>
		[Fact]
		public async Task UnlicensedStartupLeavesTheModuleOffWithoutRoute()
		{
			int routes = RouteTable.Routes.Count;

			await StartupExtension.ConfigureAsync();

			Assert.False(Activation.AreDistributionModulesActivated(DistributionModuleLicenseType.TMWebStaffRole));
			Assert.Equal(routes, RouteTable.Routes.Count);
		}
	}
}
