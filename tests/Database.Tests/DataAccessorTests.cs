/*
 * Integration tests that resolve the program's data accessors from a child of the default Unity
 * container and drive them against the database of the "DatabaseCollection" collection. xUnit
 * builds a new class instance for each test, so each test gets its own child scope, which is
 * opened by the field initializer and disposed in Dispose. Most tests first create a staff through
 * CreateStaffAsync, each test with its own staff number (101 to 109). They then call accessor
 * methods and assert on the results read back. The dashboard edit and the concurrent time balance
 * writers open extra child containers, so that those calls run in a scope other than the test's
 * own.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Itenso.TimePeriod;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.Year;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces.Absence;
using IXSALIA.TMWeb.TMWebException.StaffManagement;
using IXSALIA.TMWeb.TMWebException.User;
using IXSALIA.TMWeb.TMWebModel;
using IXSALIA.TMWeb.TMWebModel.Absence;
using IXSALIA.TMWeb.TMWebModel.Contract;
using IXSALIA.TMWeb.TMWebModel.Dashboard;
using IXSALIA.TMWeb.TMWebModel.Import;
using IXSALIA.TMWeb.TMWebModel.Schedules.Day;
using IXSALIA.TMWeb.TMWebModel.Schedules.Day.WorkingTimePeriod;
using IXSALIA.TMWeb.TMWebModel.Staff;
using IXSALIA.TMWeb.TMWebModel.Staff.MasterData;
using IXSALIA.TMWeb.TMWebModel.TableConfiguration;
using IXSALIA.TMWeb.TMWebModel.TimeBalance;
using IXSALIA.TMWeb.TMWebModel.TimeBooking;
using IXSALIA.TMWeb.TMWebModel.User;
using IXSALIA.TMWeb.TMWebModel.User.Role.Assignment;
using IXSALIA.TMWeb.TMWebUnityConfig;
using Unity;
using Xunit;

namespace Database.Tests
{
	/// <summary>The data accessors as the program resolves them, one request scope per test, on the program's database.</summary>
	[Collection(DatabaseCollection.Name)]
	public class DataAccessorTests : IDisposable
	{
		/// <summary>
		/// One child container per test instance, so everything a test resolves through Resolve
		/// shares this scope and is released with it in Dispose.
		/// </summary>
		private readonly IUnityContainer scope = UnityConfig.DefaultContainer.CreateChildContainer();

		public DataAccessorTests(DatabaseFixture fixture)
		{
		}

		/// <summary>
		/// xUnit calls Dispose after each test, which ends the test's scope.
		/// </summary>
		public void Dispose() => scope.Dispose();

		/// <summary>
		/// Every accessor resolved through this helper comes from the test's own scope, never from
		/// the default container directly.
		/// </summary>
		private T Resolve<T>() => scope.Resolve<T>();

		/// <summary>
		/// Only the staff number varies between calls, so every created staff is named Erika Muster
		/// and the staff number alone tells staff apart.
		/// </summary>
		private Task<StaffDto> CreateStaffAsync(long staffNumber) =>
			Resolve<IStaffDataAccessor>().CreateStaffAsync(new CreateStaffDto { StaffNumber = staffNumber, Forename = "Erika", Surname = "Muster" });

		[Fact]
		public async Task Staff_IsCreatedOncePerStaffNumber()
		{
			// The staff is created and then read back by the same number, so the lookup must find
			// the stored row.
			var created = await CreateStaffAsync(101);
			var found = await Resolve<IStaffDataAccessor>().GetStaffByStaffNumberAsync(101);

			// Comparing one tuple checks the id, the surname and that a new staff starts active,
			// all in one assertion.
			Assert.Equal((created.Id, "Muster", true), (found.Id, found.Surname, found.IsActive));
			// A second create with the same number must throw instead of storing a duplicate.
			await Assert.ThrowsAsync<StaffNumberAlreadyTakenException>(() => CreateStaffAsync(101));
		}

		[Fact]
		public async Task MiscMasterData_IsEditedWithoutCustomValues()
		{
			var staff = await CreateStaffAsync(107);

			// The custom values are passed as null on purpose: the edit must accept a missing list
			// and still store the occupation.
			var misc = await Resolve<IStaffDataAccessor>().EditMiscStaffMasterDataAsync(staff.Id, new MiscStaffMasterDataDto { Occupation = "Buchhaltung", CustomStaffMasterDataValues = null });

			Assert.Equal("Buchhaltung", misc.Occupation);
		}

		[Fact]
		public async Task ContractOfStaff_IsTheLatestAssignedOnOrBeforeTheDay()
		{
			var staff = await CreateStaffAsync(102);
			var contracts = Resolve<IContractDataAccessor>();
			// The contract runs from 2024-01-01, and a no-contract assignment follows from
			// 2024-06-01.
			var contract = await contracts.CreateContractAsync(new ContractDto { Name = "Vollzeit", Number = 102 });
			await contracts.CreateContractAssignmentAsync(contract.ContractId, staff.Id, new Date(2024, 1, 1));
			await contracts.CreateNoContractAssignmentOfStaffAsync(staff.Id, new Date(2024, 6, 1));

			// On 2023-12-31 no assignment has started yet, so there is no contract; 2024-05-31
			// falls under the contract.
			Assert.Null(await contracts.GetContractOfStaffAsync(staff.Id, new Date(2023, 12, 31)));
			Assert.Equal("Vollzeit", (await contracts.GetContractOfStaffAsync(staff.Id, new Date(2024, 5, 31))).Name);
			// From 2024-06-01 the no-contract assignment is the latest, so an assignment starting
			// on the asked day already counts.
			Assert.Null(await contracts.GetContractOfStaffAsync(staff.Id, new Date(2024, 6, 1)));
		}

		[Fact]
		public async Task TimeBookings_AreComparedByInstantAndKeepTheirOffset()
		{
			var staff = await CreateStaffAsync(103);
			var bookings = Resolve<ITimeBookingDataAccessor>();
			// The same morning is booked in three offsets: 07:30+00:00 is 07:30 UTC, 08:15+02:00
			// is 06:15 UTC and 09:00+01:00 is 08:00 UTC.
			foreach (var timestamp in new[] { "2024-03-01T07:30+00:00", "2024-03-01T08:15+02:00", "2024-03-01T09:00+01:00" })
			{
				var value = DateTimeOffset.Parse(timestamp);
				await bookings.CreateTimeBookingAsync(new CreateTimeBookingDto { StaffId = staff.Id, ClientTimestamp = value, ServerTimestamp = value, CalculationTimestamp = value, BookingType = BookingType.TimeBooking, Origin = BookingOriginType.OnlineWebBooking });
			}

			var eightUtc = DateTimeOffset.Parse("2024-03-01T08:00+00:00");
			// The limit of 3 would allow all bookings, but only two are strictly before 08:00 UTC;
			// the one at 08:00 UTC exactly is left out.
			var lastBefore = await bookings.GetLastTimeBookingsOfStaffBeforeTimestampAsync(staff.Id, eightUtc, 3);

			// The expected order is 07:30 UTC then 06:15 UTC, latest instant first. The formatted
			// strings prove each booking keeps the offset it was stored with.
			Assert.Equal(new[] { "2024-03-01T07:30+00:00", "2024-03-01T08:15+02:00" }, lastBefore.Select(b => b.RelevantTimestamp.ToString("yyyy-MM-ddTHH:mmzzz")));
			// No booking was made at 08:00+00:00, yet the check reports one, because the
			// 09:00+01:00 booking is the same instant.
			Assert.True(await bookings.IsTimeBookingAvailableAsync(staff.Id, eightUtc, BookingType.TimeBooking, BookingOriginType.OnlineWebBooking));
		}

		[Fact]
		public async Task StaffAbsence_IsFoundInTheIntervalsItIntersects()
		{
			var staff = await CreateStaffAsync(104);
			var cause = await Resolve<IAbsenceCauseDataAccessor>().CreateAbsenceCauseAsync(new AbsenceCauseDto("Urlaub", "U") { IsActive = true });
			var absences = Resolve<IStaffAbsenceDataAccessor>();
			// The absence covers 2024-03-04 to 2024-03-08 and has a fixed duration of 4 hours.
			await absences.CreateAbsenceAsync(new StaffAbsenceDto(cause.Id, staff.Id) { FirstDayOfAbsence = new Date(2024, 3, 4), LastDayOfAbsence = new Date(2024, 3, 8), FixedDurationValue = TimeSpan.FromHours(4) });

			// This interval starts on the absence's last day, so the single day of overlap is
			// enough for the absence to be found.
			var found = await absences.GetAbsencesInIntervalAsync(new DateFrame(new Date(2024, 3, 8), new Date(2024, 3, 31)), new[] { staff.Id });

			Assert.Equal(TimeSpan.FromHours(4), found.Single().FixedDurationValue);
			// Starting one day later, on 2024-03-09, there is no overlap and nothing is returned.
			Assert.Empty(await absences.GetAbsencesInIntervalAsync(new DateFrame(new Date(2024, 3, 9), new Date(2024, 3, 31)), new[] { staff.Id }));
		}

		[Fact]
		public async Task ImportedLeave_InheritsOnlyTheTakenOverLeaveOfThePreviousYear()
		{
			await CreateStaffAsync(108);

			// Two consecutive years are imported for staff 108, each with a basic entitlement of
			// 30 and a different amount of taken-over leave.
			var result = await Resolve<IImportDataAccessor>().ImportStaffLeaveAsync(new[]
			{
				new ImportStaffLeaveDto { StaffNumber = 108, Year = new Eq3Year(2025), BasicLeaveEntitlement = 30, TakenOverLeave = 5 },
				new ImportStaffLeaveDto { StaffNumber = 108, Year = new Eq3Year(2026), BasicLeaveEntitlement = 30, TakenOverLeave = 3 }
			});

			// Trace: 2025 inherits 0 because no earlier year was imported. 2026 inherits 5, the
			// taken-over leave of 2025, and a 2027 entry appears with 3 from 2026. The basic
			// entitlement of 30 is never inherited.
			Assert.Equal(new[] { "2025: 0", "2026: 5", "2027: 3" }, result.ImportedData.ImportedStaffLeaveInformation.OrderBy(l => l.Year.Value).Select(l => $"{l.Year.Value}: {l.StaffLeaveEntitlement.InheritedLeaveEntitlement}"));
		}

		[Fact]
		public async Task User_GetsTheSeededAdministratorRole()
		{
			var users = Resolve<IUserDataAccessor>();
			var roles = Resolve<IRoleDataAccessor>();
			var user = await users.CreateUserAsync(new DetailedUserDto { UserName = "jane" });
			var administrator = await roles.GetPredefinedAdministrativeRoleAsync();
			// The user gets the predefined administrator role with access to all staff.
			await roles.AssignRolesWithAccessRightsToUserAsync(user.Id, new[] { new SetRoleAssignmentDto { RoleId = administrator.Id, StaffAccessRight = new StaffAccessRightDto { Type = StaffAccessRightType.AllStaff } } });

			Assert.True(await roles.HasUserAdministratorRoleAssignedAsync(user.Id));
			// The count of 1 holds only while the predefined administrator role is the only role
			// stored.
			Assert.Equal(1, (await roles.GetAllRolesAsync()).Count);
			// The user name "jane" is already taken, so a second create with it must throw.
			await Assert.ThrowsAsync<UserNameAlreadyTakenException>(() => users.CreateUserAsync(new DetailedUserDto { UserName = "jane" }));
		}

		[Fact]
		public async Task User_WithoutStaff_IsLinkedToTheStaffOfTheEdit()
		{
			var staff = await CreateStaffAsync(109);
			var users = Resolve<IUserDataAccessor>();
			var user = await users.CreateUserAsync(new DetailedUserDto { UserName = "link" });
			// The user was created without a staff, and the edit passes a staff carrying only its
			// id.
			user.Staff = new StaffWithEmailDto { Id = staff.Id };

			// The edited user must come back linked to that staff.
			Assert.Equal(staff.Id, (await users.EditUserAsync(user)).StaffId);
		}

		[Fact]
		public async Task Dashboard_WidgetWithConfiguration_IsEdited()
		{
			var user = await Resolve<IUserDataAccessor>().CreateUserAsync(new DetailedUserDto { UserName = "dashboard" });
			var widget = new WidgetDto { WidgetType = "clock" };
			// The widget goes into the dashboard with one configuration entry.
			widget.Configuration.Add(new WidgetConfigurationDto { Id = "title", Value = "Uhr" });
			var dashboard = new DashboardDto(user.Id);
			dashboard.Widgets.Add(widget);
			var created = await Resolve<IDashboardDataAccessor>().CreateDashboardAsync(dashboard);
			// The local widget gets the id the create assigned, and the local dashboard object is
			// reused as the edit input.
			widget.Id = created.Widgets[0].Id;
			widget.Configuration[0].Value = "Zeit";

			// The edit runs in a fresh child container, not in the scope that created the
			// dashboard.
			using (var request = UnityConfig.DefaultContainer.CreateChildContainer())
			{
				var edited = await request.Resolve<IDashboardDataAccessor>().EditDashboardAsync(created.Id, dashboard);

				// After the edit there must be exactly one widget with one configuration entry,
				// and it must hold the changed value.
				Assert.Equal("Zeit", edited.Widgets.Single().Configuration.Single().Value);
			}
		}

		[Fact]
		public async Task TableViewConfiguration_SortedByANewColumnOfItsList_IsSaved()
		{
			var user = await Resolve<IUserDataAccessor>().CreateUserAsync(new DetailedUserDto { UserName = "table" });
			// Each call builds a new description, so the sort status and the information list hold
			// two separate, unsaved instances describing the same column with sub key 4711.
			TableInformationDescriptionDto Column() => new TableInformationDescriptionDto { Definition = new TableInformationDefinitionDto { Key = TableInformationKey.UserUserName, SubKey = 4711 } };
			var configuration = new TableViewConfigurationDto { Table = TableType.UserList, SortStatus = new TableSortStatusDto { Sortable = true, SortedTableInformation = Column() }, InformationConfiguration = new[] { new TableInformationConfigurationDto { InformationDescription = Column(), Visible = true } }.ToList() };

			var saved = await Resolve<ITableConfigurationDataAccessor>().SaveTableViewConfigurationOfUserAsync(new UserTableViewConfigurationDto { UserId = user.Id, TableViewConfiguration = configuration });

			// The save must keep exactly one information configuration, and it must still carry
			// sub key 4711.
			Assert.Equal(4711, saved.TableViewConfiguration.InformationConfiguration.Single().InformationDescription.Definition.SubKey);
		}

		[Fact]
		public async Task TimeBalances_OfTwoWritersAtOnce_AreAllWritten()
		{
			// Two staff, one for each concurrent writer.
			var staffIds = new[] { (await CreateStaffAsync(105)).Id, (await CreateStaffAsync(106)).Id };

			// Each writer on its own thread with its own request scope (context, connection), as the background
			// recalculations write: each update reads the stored entries, then writes them in one transaction.
			await Task.WhenAll(staffIds.Select(staffId => Task.Run(async () =>
			{
				// Each writer stores days 1 to 20 of April 2024 with a balance of that day's
				// number of hours, each update in a new child container.
				for (var day = 1; day <= 20; day++)
				{
					using (var writer = UnityConfig.DefaultContainer.CreateChildContainer())
					{
						await writer.Resolve<ITimeBalanceDataAccessor>().UpdateTimeBalanceEntriesAsync(new[] { new TimeBalanceEntryDto(staffId, new Date(2024, 4, day)) { Balance = TimeSpan.FromHours(day) } });
					}
				}
			})));

			// Reading at 2024-04-20 gives the last value written for each staff.
			var balances = await Resolve<ITimeBalanceDataAccessor>().GetBalanceAsync(staffIds, new Date(2024, 4, 20));
			// Both balances must be 20 hours, so no writer's final entry may be lost to the other.
			Assert.Equal(new TimeSpan?[] { TimeSpan.FromHours(20), TimeSpan.FromHours(20) }, balances.Values);
		}

		[Fact]
		public async Task DailyWorkScheduleTemplate_IsReturnedWithItsWorkingTimePeriodsWhenDeleted()
		{
			var templates = Resolve<IDailyWorkScheduleTemplateDataAccessor>();
			// The core time runs from 9 to 15.
			var coreTime = new WorkingTimePeriodDefinitionDto(new Time(9), new Time(15));
			var created = await templates.CreateDailyWorkScheduleTemplateAsync(new DailyWorkScheduleTemplateDto { Name = "Kernzeit", WorkingTimePeriods = new WorkingTimePeriodsConfigurationsDto(new[] { new WorkingTimePeriodsConfigurationDto { CoreTimePeriod = coreTime } }) });

			// Deleting returns the removed template.
			var deleted = await templates.DeleteDailyWorkScheduleTemplateAsync(created.Id);

			// The returned template must still carry its working time periods, core time included.
			Assert.Equal(coreTime, deleted.WorkingTimePeriods.Single().CoreTimePeriod);
		}

		[Fact]
		public async Task Licenses_AreInsertedThenUpdated()
		{
			var licenses = Resolve<ILicenseDataAccessor>();
			// Only the first license is created without an id; the second call passes that id so
			// that it updates the same license.
			var inserted = await licenses.InsertOrUpdateLicenseAsync(new CodedLicenseInformationDto("module 1"));
			await licenses.InsertOrUpdateLicenseAsync(new CodedLicenseInformationDto(inserted.Id, "module 2"));
			// Both main-license calls pass no id, and the main license read afterwards is the
			// second one.
			await licenses.InsertOrUpdateMainLicenseAsync(new CodedLicenseInformationDto("main 1"));
			await licenses.InsertOrUpdateMainLicenseAsync(new CodedLicenseInformationDto("main 2"));

			// The list must hold only the updated module license, so the update added no second
			// entry and the main license is not part of this list.
			Assert.Equal(new[] { "module 2" }, (await licenses.GetAllLicensesAsync()).Select(l => l.LicenseData));
			Assert.Equal("main 2", (await licenses.GetMainLicenseAsync()).LicenseData);
		}
	}
}
