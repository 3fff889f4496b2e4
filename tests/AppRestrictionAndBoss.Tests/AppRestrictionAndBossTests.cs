/*
 * Tests of the Boss and App Restriction modules run against a real SQLite database that the
 * fixture builds once for the whole test class. The fixture points DataDirectory at a new
 * temporary folder and creates the database there. It loads both module containers and seeds one
 * staff member, an administrative user, a Monday-to-Friday week of 8-hour days, a contract and one
 * come/go pair on BookedDay. The tests read StaffId, UserId and BookedDay from the fixture and
 * resolve each service from a new resolver. xUnit shares the one fixture across all tests in the
 * class, so whatever a test writes stays in the database for any test that runs after it. This
 * includes the board the dashboard test creates and the staff member it takes off that board.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Itenso.TimePeriod;
using IXSALIA.TMWeb.TMWebAppRestriction.Extension;
using IXSALIA.TMWeb.TMWebBoss.Extension.Core;
using IXSALIA.TMWeb.TMWebBoss.Extension.Exception.WorkingTimeStatus;
using IXSALIA.TMWeb.TMWebBoss.Extension.Model.WorkingTimeStatus;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Restriction;
using IXSALIA.TMWeb.TMWebCoreInterfaces.StaffManagement;
using IXSALIA.TMWeb.TMWebCoreInterfaces.TableConfiguration;
using IXSALIA.TMWeb.TMWebCoreInterfaces.TimeBooking;
using IXSALIA.TMWeb.TMWebDependencyResolving;
using IXSALIA.TMWeb.TMWebEntityModel.Migrations;
using IXSALIA.TMWeb.TMWebModel;
using IXSALIA.TMWeb.TMWebModel.Contract;
using IXSALIA.TMWeb.TMWebModel.License;
using IXSALIA.TMWeb.TMWebModel.Premium.Regulation;
using IXSALIA.TMWeb.TMWebModel.Schedules.Week;
using IXSALIA.TMWeb.TMWebModel.Staff;
using IXSALIA.TMWeb.TMWebModel.TableConfiguration;
using IXSALIA.TMWeb.TMWebModel.TimeBooking;
using IXSALIA.TMWeb.TMWebUnityConfig;
using IXSALIA.TMWeb.TMWebUtils;
using SqlServer.Sqlite;
using Xunit;

namespace AppRestrictionAndBoss.Tests
{
	/// <summary>
	/// The program's database in a temporary folder with the Boss and App Restriction module containers loaded (behind the
	/// licence check): one staff member working 8 hours from Monday to Friday who came at 8:00 and went at 16:30 on a Tuesday.
	/// </summary>
	public sealed class AppRestrictionAndBossFixture : IDisposable
	{
		/// <summary>
		/// The "N" format gives 32 hex digits with no hyphens, so every fixture instance gets a
		/// folder of its own. Dispose deletes that folder.
		/// </summary>
		private readonly string folder = Path.Combine(Path.GetTempPath(), "AppRestrictionAndBoss.Tests." + Guid.NewGuid().ToString("N"));

		public AppRestrictionAndBossFixture()
		{
			Directory.CreateDirectory(folder);
			// Connection strings that use |DataDirectory| take their value from this AppDomain
			// entry, so it has to be set before the database is created. Otherwise the database
			// would not land in the temporary folder.
			AppDomain.CurrentDomain.SetData("DataDirectory", folder);
			SqliteDatabase.CreateIfNotExists(new DatabaseConfiguration());
			// Both module containers are loaded before anything is resolved, so that module
			// services such as IWorkingDayProtocolCore and IWorkingTimeStatusDashboardCore can be
			// resolved.
			UnityConfig.LoadDistributionModuleUnityConfig(DistributionModuleLicenseType.TMWebBoss);
			UnityConfig.LoadDistributionModuleUnityConfig(DistributionModuleLicenseType.TMWebAppRestriction);
			// The resolver is used only for seeding and is disposed at the end of the block. The
			// tests take their own resolvers.
			using (var resolver = DependencyResolving.GetResolver())
			{
				// A constructor cannot await, so each asynchronous call is blocked on with Result
				// or Wait.
				StaffId = resolver.Resolve<IStaffCore>().CreateStaffAsync(new CreateStaffDto { StaffNumber = 1, Forename = "Erika", Surname = "Muster" }).Result.Id;
				UserId = resolver.Resolve<IPredefinedUserCore>().CreatePredefinedAdministrativeUserAsync("admin", "Geheim-123").Result.Id;
				var weeklyWorkSchedules = resolver.Resolve<IWeeklyWorkScheduleCore>();
				var week = weeklyWorkSchedules.CreateWeeklyWorkScheduleAsync(new CreateWeeklyWorkScheduleDto { Number = 1, Name = "Woche" }).Result;
				// The daily schedule needs the Id of the week, so the week must be created first.
				// The schedule is then set on the five weekdays of an edited copy of the week, and
				// that copy is saved.
				var workingDay = weeklyWorkSchedules.CreateDailyWorkScheduleAsync(new DailyWorkScheduleOfWeeklyWorkScheduleDto { WeeklyWorkScheduleId = week.Id, Name = "Arbeitstag", IsWorkingDay = true, AllocatedTime = TimeSpan.FromHours(8) }).Result;
				var editedWeek = week.ToEditWeeklyWorkScheduleDto();
				editedWeek.SetWorkScheduleOnDayOfWeeks(workingDay.Id, new[] { DayOfWeek.Monday, DayOfWeek.Tuesday, DayOfWeek.Wednesday, DayOfWeek.Thursday, DayOfWeek.Friday });
				weeklyWorkSchedules.EditWeeklyWorkScheduleAsync(editedWeek).Wait();
				var contracts = resolver.Resolve<IContractCore>();
				// The default contract serves as a template: its name, week and premium settings
				// are changed, and the result is stored as a new contract.
				var contract = contracts.GetDefaultContractAsync().Result;
				contract.Name = "Vollzeit";
				contract.WeeklyWorkScheduleId = week.Id;
				contract.PremiumRegulationSettings = new PremiumRegulationSettingsDto { SourceType = PremiumRegulationSourceType.None };
				var contractId = contracts.CreateContractAsync(contract).Result.ContractId;
				// The assignment starts one month before BookedDay, so the booked day lies inside
				// the contract.
				contracts.CreateContractAssignmentAsync(new ContractAssignmentDataDto { StaffId = StaffId, ContractId = contractId, StartOfAssignment = new Date(BookedDay.DateTime.AddMonths(-1)) }).Wait();
				// 8.0 and 16.5 hours after midnight give a come at 8:00 and a go at 16:30. This
				// single pair is what the protocol test expects to find as one booking pair.
				foreach (var (type, hours) in new[] { (BookingType.Come, 8.0), (BookingType.Go, 16.5) })
				{
					// The client, server and calculation timestamps all get the same value.
					var timestamp = new DateTimeOffset(BookedDay.DateTime.AddHours(hours));
					resolver.Resolve<ITimeBookingCore>().CreateTimeBookingAsync(new CreateTimeBookingDto { StaffId = StaffId, BookingType = type, Origin = BookingOriginType.OnlineWebBooking, ClientTimestamp = timestamp, ServerTimestamp = timestamp, CalculationTimestamp = timestamp }).Wait();
				}
			}
		}

		public long StaffId { get; }

		public long UserId { get; }

		/// <summary>
		/// DayOfWeek counts Sunday as 0, so (day + 5) % 7 is the number of days back to the latest
		/// Tuesday. On a Thursday, (4 + 5) % 7 = 2, and subtracting 14 + 2 days gives the Tuesday
		/// two weeks before the last one. The property initializer runs before the constructor
		/// body, so the constructor can already use BookedDay.
		/// </summary>
		public Date BookedDay { get; } = new Date(DateTime.Today.AddDays(-14 - ((int)DateTime.Today.DayOfWeek + 5) % 7));

		/// <summary>
		/// The recursive delete removes the database together with everything else written into the
		/// folder.
		/// </summary>
		public void Dispose() => Directory.Delete(folder, true);
	}

	public class AppRestrictionAndBossTests : IClassFixture<AppRestrictionAndBossFixture>
	{
		private readonly AppRestrictionAndBossFixture fixture;

		public AppRestrictionAndBossTests(AppRestrictionAndBossFixture fixture) => this.fixture = fixture;

		/// <summary>
		/// Each call takes a new resolver from DependencyResolving.
		/// </summary>
		private static T Resolve<T>() => DependencyResolving.GetResolver().Resolve<T>();

		[Fact]
		public async Task WorkingDayProtocolHoldsTheEvaluatedDayAndItsBookingPairs()
		{
			// The protocol is read for the fixture's only staff member on the day holding the
			// come/go pair.
			var protocol = await Resolve<IWorkingDayProtocolCore>().GetWorkingDayProtocolForSingleStaffAsync(fixture.StaffId, fixture.BookedDay);

			// Comparing tuples checks the staff Id and the day in a single assertion.
			Assert.Equal((fixture.StaffId, fixture.BookedDay), (protocol.Staff.Id, protocol.WorkingDay));
			Assert.True(protocol.EvaluatedWorkingDay.IsValid);
			Assert.Single(protocol.TimeBookingPairs);
			// The all-staff variant yields one protocol, matching the one staff member the fixture
			// creates.
			Assert.Single(await Resolve<IWorkingDayProtocolCore>().GetWorkingDayProtocolForAllStaffAsync(fixture.BookedDay));
		}

		[Fact]
		public async Task DashboardShowsTheStaffOfItsBoardsAndDeactivationTakesTheStaffOffTheBoards()
		{
			var dashboards = Resolve<IWorkingTimeStatusDashboardCore>();
			// After the user's dashboard has been read, a second dashboard for the same user is
			// expected to be refused with NotSupportedException.
			var dashboard = await dashboards.GetWorkingTimeStatusDashboardOfUserAsync(fixture.UserId);
			Assert.Equal(dashboard.Id, dashboards.GetDashboardIdOfUser(fixture.UserId));
			await Assert.ThrowsAsync<NotSupportedException>(() => dashboards.CreateWorkingTimeStatusDashboardAsync(fixture.UserId));

			// The new board lists the fixture's staff member, so the dashboard read afterwards
			// must show exactly this board and this staff member.
			var board = dashboards.CreateWorkingTimeStatusBoard(dashboard.Id, new WorkingTimeStatusBoardDto { Name = "Büro", AmountOfColumns = 2, StaffEntries = new[] { new StaffEntryOfWorkingTimeStatusBoardDto { StaffId = fixture.StaffId } } });
			dashboard = await dashboards.GetWorkingTimeStatusDashboardAsync(dashboard.Id);
			Assert.Equal("Büro", dashboard.Boards.Single().Name);
			Assert.Equal(fixture.StaffId, dashboard.StaffInformation.Single().Staff.Id);

			// Every registered ISetStaffActivityPreparationCore is resolved as an array, and the
			// single one belonging to the Boss module is picked out.
			var boss = Resolve<ISetStaffActivityPreparationCore[]>().OfType<SetStaffActivityPreparationCoreForBossDistributionModule>().Single();
			// An empty ErrorTypes list means the deactivation was prepared without objections.
			Assert.Empty((await boss.PrepareStaffDeactivationAsync(fixture.StaffId)).ErrorTypes);
			dashboards = Resolve<IWorkingTimeStatusDashboardCore>();
			// The board itself remains after the deactivation; only its staff entries are gone,
			// and no board contains the staff member any longer.
			Assert.Empty(dashboards.GetWorkingTimeStatusBoard(board.Id).StaffEntries);
			Assert.Empty(dashboards.GetWorkingTimeStatusBoardsContainingStaff(fixture.StaffId));

			dashboards.DeleteWorkingTimeStatusBoard(board.Id);
			Assert.Throws<WorkingTimeStatusBoardNotFoundException>(() => dashboards.GetWorkingTimeStatusBoard(board.Id));
			// The Id one above the dashboard's own is expected to belong to no dashboard.
			await Assert.ThrowsAsync<WorkingTimeStatusDashboardNotFoundException>(() => dashboards.GetWorkingTimeStatusDashboardAsync(dashboard.Id + 1));
		}

		[Fact]
		public async Task ModuleTableViewsComeFromTheModules()
		{
			var tableConfiguration = Resolve<ITableConfigurationCore>();

			var userList = await tableConfiguration.GetPredefinedTableViewConfigurationAsync(TableType.UserList);
			// The App Restriction module appends its column for permission to use the app as the
			// last column of the predefined user list.
			Assert.Equal(TableInformationKey.UserIsAllowedToUseApp, userList.InformationConfiguration.Last().InformationDescription.Definition.Key);
			var protocolList = await tableConfiguration.GetPredefinedTableViewConfigurationAsync(TableType.WorkingDayProtocolList);
			// The predefined working-day protocol list is expected to hold 14 columns, starting
			// with the staff column.
			Assert.Equal(14, protocolList.InformationConfiguration.Count());
			Assert.Equal(TableInformationKey.WorkingDayProtocolStaff, protocolList.InformationConfiguration.First().InformationDescription.Definition.Key);
		}

		[Fact]
		public async Task StaffListPrintDefaultHoldsTheColumnsOfItsViewDefault()
		{
			var tableConfiguration = Resolve<ITableConfigurationCore>();

			var view = await tableConfiguration.GetPredefinedTableViewConfigurationAsync(TableType.StaffList);
			var print = await tableConfiguration.GetPredefinedTablePrintConfigurationAsync(TableType.StaffList);

			Assert.Equal(TableType.StaffList, print.Table);
			// Assert.Equal on two sequences also compares their order, so the print default must
			// have the same column keys in the same order as the view default.
			Assert.Equal(view.InformationConfiguration.Select(c => c.InformationDescription.Definition.Key), print.InformationConfiguration.Select(c => c.InformationDescription.Definition.Key));
		}

		[Fact]
		public void AdjustmentInsertsMissingColumnsAfterTheirPredecessorOfAnotherKey()
		{
			// This local helper builds one visible column from a key, a sub-key and a position.
			TableInformationConfigurationDto Column(TableInformationKey key, long subKey, int position) => new TableInformationConfigurationDto { InformationDescription = new TableInformationDescriptionDto { Definition = new TableInformationDefinitionDto { Key = key, SubKey = subKey } }, Position = position, Visible = true };
			// The predefined view has IDENTNO/1 at position 0, NAME/0 at 1 and IDENTNO/2 at 2. The
			// user's own view holds only the first of these.
			var predefined = new TableViewConfigurationDto { SortStatus = new TableSortStatusDto { Sortable = true }, InformationConfiguration = { Column(TableInformationKey.Staff_STAFF_IDENTNO, 1, 0), Column(TableInformationKey.Staff_STAFF_NAME, 0, 1), Column(TableInformationKey.Staff_STAFF_IDENTNO, 2, 2) } };
			var own = new TableViewConfigurationDto { SortStatus = new TableSortStatusDto { Sortable = true }, InformationConfiguration = { Column(TableInformationKey.Staff_STAFF_IDENTNO, 1, 0) } };

			// The true result reports that the user's configuration was changed.
			Assert.True(Resolve<ITableConfigurationCore>().AdjustTableConfiguration(own, predefined));

			// After the adjustment, NAME/0 sits at 1 and IDENTNO/2 at 2 in the user's view, so its
			// key, sub-key and position triples equal those of the predefined view.
			Assert.Equal(predefined.InformationConfiguration.Select(c => (c.InformationDescription.Definition.Key, c.InformationDescription.Definition.SubKey, c.Position)), own.InformationConfiguration.Select(c => (c.InformationDescription.Definition.Key, c.InformationDescription.Definition.SubKey, c.Position)));
		}

		[Fact]
		public async Task AppRestrictionStartupLeavesTheModuleOffWithoutValidLicence()
		{
			// The limit is read before startup, so that the comparison afterwards can show the
			// startup left it unchanged.
			var appRestriction = Resolve<IRestrictionCore>().AppRestrictionHolder;
			var limit = await appRestriction.GetLimitAsync();

			// This unqualified StartupExtension comes from the App Restriction namespace imported
			// above.
			await StartupExtension.ConfigureAsync();

			Assert.False(Activation.AreDistributionModulesActivated(DistributionModuleLicenseType.TMWebAppRestriction));
			Assert.Equal(limit, await appRestriction.GetLimitAsync());
		}

		[Fact]
		public async Task BossStartupLeavesTheModuleOffWithoutValidLicence()
		{
			// The Boss module's StartupExtension is written out in full, because the plain name
			// already refers to the App Restriction class.
			await IXSALIA.TMWeb.TMWebBoss.Extension.StartupExtension.ConfigureAsync();

			Assert.False(Activation.AreDistributionModulesActivated(DistributionModuleLicenseType.TMWebBoss));
		}
	}
}
