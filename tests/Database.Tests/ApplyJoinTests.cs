/*
 * Runs data accessor queries that read related rows per parent against the database from
 * DatabaseFixture: daily schedules per week, the latest balance entry, a remember-me cookie for a
 * new user, and contract assignments around an interval. Each test instance gets its own Unity
 * child container from the program's default container, resolves the accessors from it and
 * disposes it afterwards. Staff, schedule and contract numbers and the dates differ from test to
 * test because all of them write into the same database.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Itenso.TimePeriod;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces;
using IXSALIA.TMWeb.TMWebModel.Contract;
using IXSALIA.TMWeb.TMWebModel.Contract.EvaluationMonth;
using IXSALIA.TMWeb.TMWebModel.Schedules.Week;
using IXSALIA.TMWeb.TMWebModel.Staff;
using IXSALIA.TMWeb.TMWebModel.TimeBalance;
using IXSALIA.TMWeb.TMWebModel.User;
using IXSALIA.TMWeb.TMWebUnityConfig;
using Unity;
using Xunit;

namespace Database.Tests
{
	/// <summary>The program's queries that SQL Server runs with OUTER APPLY, on the stand-in's joins.</summary>
	[Collection(DatabaseCollection.Name)]
	public class ApplyJoinTests : IDisposable
	{
		private readonly IUnityContainer scope = UnityConfig.DefaultContainer.CreateChildContainer();

		/// <summary>
		/// The fixture is requested only so that xUnit creates the shared database before these
		/// tests run.
		/// </summary>
		public ApplyJoinTests(DatabaseFixture fixture)
		{
		}

		public void Dispose() => scope.Dispose();

		[Fact]
		public async Task WeeklyWorkSchedules_AreReadWithTheirDailyWorkSchedules()
		{
			var schedules = scope.Resolve<IWeeklyWorkScheduleDataAccessor>();
			var weekly = await schedules.CreateWeeklyWorkScheduleAsync(new WeeklyWorkScheduleDto { Name = "Woche", Number = 301, ValidityPeriodPerWeekday = new ValidityPeriodPerWeekdayDto() });
			await schedules.CreateDailyWorkScheduleAsync(new DailyWorkScheduleOfWeeklyWorkScheduleDto { Name = "Tag", WeeklyWorkScheduleId = weekly.Id });

			// Other tests may have added weekly schedules, so the one just created is picked by
			// its id.
			var read = (await schedules.GetWeeklyWorkSchedulesAsync()).Single(w => w.Id == weekly.Id);

			// Single also proves that the week was read back with exactly one daily schedule.
			Assert.Equal("Tag", read.DailyWorkSchedules.Single().Name);
		}

		[Fact]
		public async Task LatestCalculatedTimeBalanceEntry_IsTheOneOfTheLatestDay()
		{
			var staff = await scope.Resolve<IStaffDataAccessor>().CreateStaffAsync(new CreateStaffDto { StaffNumber = 301, Forename = "Erika", Surname = "Muster" });
			var balances = scope.Resolve<ITimeBalanceDataAccessor>();
			// Entries are written latest day first, so the result cannot come from insertion
			// order: 4 March must win over 1 March by date.
			await balances.UpdateTimeBalanceEntriesAsync(new[] { new TimeBalanceEntryDto(staff.Id, new Date(2024, 3, 4)), new TimeBalanceEntryDto(staff.Id, new Date(2024, 3, 1)) });

			Assert.Equal(new Date(2024, 3, 4), (await balances.GetLatestCalculatedTimeBalanceEntryAsync(staff.Id)).WorkingDay);
		}

		[Fact]
		public async Task RememberMeCookie_IsCreatedForTheDetailedUser()
		{
			var user = await scope.Resolve<IUserDataAccessor>().CreateUserAsync(new DetailedUserDto { UserName = "apply" });

			// Only a non-empty cookie value is required; its format is not checked.
			Assert.False(string.IsNullOrEmpty(await scope.Resolve<IAuthorizationDataAccessor>().CreateRememberMeCookieForUserAsync(user.Id, DateTime.UtcNow.AddDays(1))));
		}

		/// <summary>A UNION ALL of correlated rows and a FirstOrDefault: per staff, the assignments starting in the interval
		/// and the latest one starting before it.</summary>
		[Fact]
		public async Task DeviantMonthDefinition_CountsForTheAssignmentsInTheIntervalAndTheLatestBeforeIt()
		{
			var staff = await scope.Resolve<IStaffDataAccessor>().CreateStaffAsync(new CreateStaffDto { StaffNumber = 302, Forename = "Erika", Surname = "Muster" });
			var contracts = scope.Resolve<IContractDataAccessor>();
			// A contract whose evaluation month is the previous calendar month, which the
			// assertions treat as deviant, and a second one left at its default definition.
			var deviant = await contracts.CreateContractAsync(new ContractDto { Name = "Vormonat", Number = 302, EvaluationMonthTimeRangeDefinition = new ContractEvaluationMonthTimeRangeDefinitionDto { MonthType = EvaluationMonthType.PreviousCalendarMonth, FirstDayType = FirstDayOfEvaluationMonthTimeRangeType.FirstDayOfMonth } });
			var plain = await contracts.CreateContractAsync(new ContractDto { Name = "Kalendermonat", Number = 303 });
			// The deviant assignment starts on 1 January 2030 and the default one on 1 March 2030.
			await contracts.CreateContractAssignmentAsync(deviant.ContractId, staff.Id, new Date(2030, 1, 1));
			await contracts.CreateContractAssignmentAsync(plain.ContractId, staff.Id, new Date(2030, 3, 1));

			// Worked cases: December 2029 to January 2030 contains the 1 January start. February
			// contains no start, but the latest earlier one is the deviant January assignment.
			// April's latest earlier start is the default March assignment, so that interval gives
			// false.
			Assert.True(await contracts.IsDeviantMonthDefinitionConfiguredForAnyStaffAsync(new DateFrame(new Date(2029, 12, 1), new Date(2030, 1, 31))));
			Assert.True(await contracts.IsDeviantMonthDefinitionConfiguredForAnyStaffAsync(new DateFrame(new Date(2030, 2, 1), new Date(2030, 2, 28))));
			Assert.False(await contracts.IsDeviantMonthDefinitionConfiguredForAnyStaffAsync(new DateFrame(new Date(2030, 4, 1), new Date(2030, 4, 30))));
		}

		[Fact]
		public async Task DeviantMonthDefinition_CountsForAnAssignmentStartingOnTheLastDayOfTheInterval()
		{
			var staff = await scope.Resolve<IStaffDataAccessor>().CreateStaffAsync(new CreateStaffDto { StaffNumber = 303, Forename = "Erika", Surname = "Muster" });
			var contracts = scope.Resolve<IContractDataAccessor>();
			var deviant = await contracts.CreateContractAsync(new ContractDto { Name = "Vormonat ab Monatsende", Number = 304, EvaluationMonthTimeRangeDefinition = new ContractEvaluationMonthTimeRangeDefinitionDto { MonthType = EvaluationMonthType.PreviousCalendarMonth, FirstDayType = FirstDayOfEvaluationMonthTimeRangeType.FirstDayOfMonth } });
			// Starts on the last day of the interval below; the year 2031 keeps it after every
			// 2030 interval checked in the test above.
			await contracts.CreateContractAssignmentAsync(deviant.ContractId, staff.Id, new Date(2031, 1, 31));

			// True means an assignment starting on the interval's end date counts, so the end date
			// is inclusive.
			Assert.True(await contracts.IsDeviantMonthDefinitionConfiguredForAnyStaffAsync(new DateFrame(new Date(2031, 1, 1), new Date(2031, 1, 31))));
		}
	}
}
