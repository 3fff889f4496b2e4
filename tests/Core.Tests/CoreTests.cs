/*
 * Runs the program's cores, resolved the way the program resolves them, against the database
 * CoreFixture creates once for the Core collection. Each test gets a new class instance and with
 * it a new resolver, which is disposed when the test ends. The database, with its staff, contract
 * and bookings, is shared by all tests. Anything a test adds, such as a leave absence, contract
 * assignments, a holiday region, staff or a stored license, therefore stays there for the tests
 * that run after it.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Itenso.TimePeriod;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval.Enumeration;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.Year;
using IXSALIA.TMWeb.TMWebCore.Restriction;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Absence;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Calculation;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Calculation.WorkingDay;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Leave;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Holiday;
using IXSALIA.TMWeb.TMWebCoreInterfaces.License;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Restriction;
using IXSALIA.TMWeb.TMWebCoreInterfaces.StaffManagement;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces;
using IXSALIA.TMWeb.TMWebDependencyResolving;
using IXSALIA.TMWeb.TMWebException.Contract;
using IXSALIA.TMWeb.TMWebException.Contract.Assignment;
using IXSALIA.TMWeb.TMWebException.License;
using IXSALIA.TMWeb.TMWebException.StaffManagement;
using IXSALIA.TMWeb.TMWebModel;
using IXSALIA.TMWeb.TMWebModel.Absence;
using IXSALIA.TMWeb.TMWebModel.Calculation;
using IXSALIA.TMWeb.TMWebModel.Calculation.Month;
using IXSALIA.TMWeb.TMWebModel.Contract;
using IXSALIA.TMWeb.TMWebModel.Holiday;
using IXSALIA.TMWeb.TMWebModel.Holiday.Definition;
using IXSALIA.TMWeb.TMWebModel.Holiday.Region;
using IXSALIA.TMWeb.TMWebModel.Schedules.Day.WorkingTimePeriod;
using IXSALIA.TMWeb.TMWebModel.Schedules.Day.WorkingTimePeriod.Violation;
using IXSALIA.TMWeb.TMWebModel.License;
using IXSALIA.TMWeb.TMWebModel.Staff;
using IXSALIA.TMWeb.TMWebModel.TimeBooking;
using IXSALIA.TMWeb.TMWebUnityConfig;
using Unity;
using Xunit;

namespace Core.Tests
{
	/// <summary>The cores as the program resolves them (its Unity containers, DependencyResolving) over the database it creates.</summary>
	[Collection(CoreCollection.Name)]
	public class CoreTests : IDisposable
	{
		private readonly CoreFixture fixture;
		/// <summary>
		/// Created per test, as xUnit builds the class anew for every test.
		/// </summary>
		private readonly IDependencyResolver resolver = DependencyResolving.GetResolver();

		public CoreTests(CoreFixture fixture) => this.fixture = fixture;

		public void Dispose() => resolver.Dispose();

		private T Resolve<T>() => resolver.Resolve<T>();

		[Fact]
		public async Task StaffGetsAContractFromItsAssignmentDateOn()
		{
			var contracts = Resolve<IContractCore>();

			// Staff number 1 is the fixture's staff.
			Assert.Equal(fixture.StaffId, (await Resolve<IStaffCore>().GetStaffByStaffNumberAsync(1)).Id);
			// The ?. turns a missing contract into null, so a failed lookup fails on the compared
			// id rather than with a NullReferenceException.
			Assert.Equal(fixture.ContractId, (await contracts.GetContractOfStaffAsync(fixture.StaffId, fixture.AssignedFrom))?.ContractId);
			// The day before the assignment starts has no contract.
			Assert.Null(await contracts.GetContractOfStaffAsync(fixture.StaffId, fixture.AssignedFrom.ReduceDay()));
		}

		[Fact]
		public async Task BookedWorkingDayIsCalculatedAgainstTheAllocatedTime()
		{
			var evaluation = (await Resolve<IWorkingDayCalculationCompositionCore>().GetEvaluatedWorkingDaysAsync(fixture.StaffId, fixture.BookedDay)).Evaluation;

			// 8:00 to 16:30 gives 8.5 hours in total, against 8 allocated, leaving 8.5 − 8 = 0.5
			// hours carried over.
			Assert.Equal(new[] { TimeSpan.FromHours(8.5), TimeSpan.FromHours(8), TimeSpan.FromHours(0.5) }, new[] { evaluation.TotalTime, evaluation.AllocatedTime, evaluation.CarryOverWorkingTime });
		}

		[Fact]
		public void BookedBreakSumsItsOverlapsWithAllBookingTimeFrames()
		{
			var day = fixture.BookedDay;
			// Builds a booking at the given hour after midnight of the booked day.
			CalculationTimeBookingDto Booking(BookingType type, double hours) => new CalculationTimeBookingDto { BookingType = type, CalculationTimestamp = new DateTimeOffset(day.DateTime.AddHours(hours)) };
			// Work runs from 8 to 12 and from 13 to 17, so the booked break runs from 12 to 13.
			var pairs = new[] { new CalculationTimeBookingPairDto(Booking(BookingType.Come, 8), Booking(BookingType.Go, 12), day), new CalculationTimeBookingPairDto(Booking(BookingType.Come, 13), Booking(BookingType.Go, 17), day) };
			// the break from 12:00 to 13:00 lies half in each booking time frame
			var bookingTimeFrames = new[] { new TimeFrame(day.DateTime.AddHours(7), day.DateTime.AddHours(12.5)), new TimeFrame(day.DateTime.AddHours(12.5), day.DateTime.AddHours(18)) };

			// Takes the first complete break. Its 12:00–12:30 part overlaps the first frame and
			// its 12:30–13:00 part the second, giving 0.5 + 0.5 = 1 hour.
			var bookedBreak = Resolve<IBreakCalculationCore>().CalculateBookedBreaks(pairs, day, bookingTimeFrames).First(b => b.IsComplete);

			Assert.Equal(TimeSpan.FromHours(1), bookedBreak.Duration);
		}

		[Fact]
		public void FlexitimeViolationIsRoundedWhenAWorkingTimePeriodHasNoFlexitime()
		{
			DateTime At(double hours) => fixture.BookedDay.DateTime.AddHours(hours);
			// The first period has no flexitime at all, while the second allows 7:00 to 18:00.
			var periods = new WorkingTimePeriodsForWorkingDayDto(new[] {
				new SingleWorkingTimePeriodsForWorkingDayDto { FlexitimePeriod = null, BookingTimePeriod = new TimeFrame(At(5), At(20)), IsValid = true },
				new SingleWorkingTimePeriodsForWorkingDayDto { FlexitimePeriod = new TimeFrame(At(7), At(18)), BookingTimePeriod = new TimeFrame(At(5), At(20)), IsValid = true } });
			// The violation runs from 6:45 to 7:00, just before the second period's flexitime, and
			// is exactly one 15-minute rounding step long.
			var violations = new WorkingTimePeriodViolationDto { ViolationPeriods = new[] { new TimeFrame(At(6.75), At(7)) } };
			var settings = new FlexitimePeriodViolationSettingsDto { ViolationPunishmentApproach = ViolationPunishmentApproachType.Rounding, RoundingSettings = new RoundingSettingsDto { RoundDownToMinuteStep = 15 } };

			// Rounding is based on working time periods. The period without flexitime must not
			// stop roundings being produced for the violation.
			var roundings = Resolve<IWorkingTimePeriodCalculationCore>().CalculateWorkingTimesRoundingsDueToFlexitimePeriodViolations(periods, new TimeFrameEnumeration(new[] { new TimeFrame(At(6.75), At(16)) }), violations, RoundingBaseType.WorkingTimePeriod, settings);

			Assert.NotEmpty(roundings);
		}

		[Fact]
		public async Task MonthSumsItsWorkingDays()
		{
			var month = (await Resolve<ITimeBalanceListCore>().GenerateTimeBalanceListAsync(fixture.StaffId, new CalculationMonthDto(new Itenso.TimePeriod.Month(fixture.BookedDay.DateTime), MonthType.CalendarMonth))).Month;
			// Counts the weekdays of the booked month. A 30-day month starting on a Monday, for
			// example, has 22, giving 176 allocated hours.
			var workingDays = Enumerable.Range(0, DateTime.DaysInMonth(fixture.BookedDay.Year, fixture.BookedDay.Month)).Select(day => new DateTime(fixture.BookedDay.Year, fixture.BookedDay.Month, 1).AddDays(day)).Count(day => day.DayOfWeek != DayOfWeek.Saturday && day.DayOfWeek != DayOfWeek.Sunday);

			Assert.Equal(TimeSpan.FromHours(8.5), month.EvaluatedMonth.Evaluation.TotalTime);
			Assert.Equal(TimeSpan.FromHours(8 * workingDays), month.EvaluatedMonth.Evaluation.TotalAllocatedTime);
			// Only the booked day has hours, so the carry-over is 8.5 minus all allocated hours,
			// e.g. 8.5 − 176 = −167.5.
			Assert.Equal(TimeSpan.FromHours(8.5 - 8 * workingDays), month.EvaluatedMonth.Evaluation.CarryOverWorkingTime);
		}

		[Fact]
		public async Task LeaveOnWorkingDaysIsTakenFromTheEntitlement()
		{
			// Creates one leave cause and takes it as the only one returned.
			var leave = (await Resolve<IAbsenceCauseCore>().CreateDefaultAbsenceCausesAsync(new[] { new CreateDefaultAbsenceCauseDto { AbsenceCauseType = AbsenceCauseType.Leave, Name = "Urlaub", Abbreviation = "U" } })).Single();
			// Wednesday to the Monday after: four working days, in the month after the booked one (which MonthSumsItsWorkingDays sums)
			await Resolve<IStaffAbsenceCore>().CreateAbsenceWithDefaultValuesAsync(new StaffAbsenceDto(leave.Id, fixture.StaffId) { FirstDayOfAbsence = fixture.BookedDay.AddDays(36), LastDayOfAbsence = fixture.BookedDay.AddDays(41) });
			// Both days fall in the same month, so the last day's year is the leave's year.
			var year = new Eq3Year(fixture.BookedDay.AddDays(41).Year);

			var leaveCore = Resolve<ILeaveCore>();
			// the staff's leave of the year is shown first (which stores its record), then recalculated
			await leaveCore.GetStaffLeaveInformationAsync(fixture.StaffId, year);

			// Recalculates only the fixture's staff for the one year and picks that year's entry.
			var information = (await leaveCore.RecalculateStaffLeaveInformationAsync(new[] { fixture.StaffId }, year, year)).Single(x => x.Year == year);

			Assert.Equal(4, information.StaffLeaveUsage.TakenLeave);
			// The residual leave is the total entitlement less the 4 days taken.
			Assert.Equal(information.StaffLeaveEntitlement.TotalLeaveEntitlement - 4, information.StaffLeaveUsage.ResidualLeave);
		}

		[Theory]
		[InlineData(0)]
		[InlineData(1)]
		public async Task ContractNeedsAnUnusedNumberOtherThanZero(long number)
		{
			// Zero is refused outright, and number 1 is expected to be in use already in the
			// fixture's database; both throw ContractNumberNotValidException.
			await Assert.ThrowsAsync<ContractNumberNotValidException>(() => Resolve<IContractCore>().CreateContractAsync(new ContractDto { Name = "Teilzeit", Number = number }));
		}

		[Fact]
		public async Task ContractAssignmentIsRefusedTwiceOnADayAndMoreThanTwoYearsBack()
		{
			var contracts = Resolve<IContractCore>();
			// The fixture already assigned this contract on AssignedFrom, so the same start is
			// refused.
			await Assert.ThrowsAsync<ContractAssignmentIsAlreadyExistingException>(() => contracts.CreateContractAssignmentAsync(new ContractAssignmentDataDto { StaffId = fixture.StaffId, ContractId = fixture.ContractId, StartOfAssignment = fixture.AssignedFrom }));
			// Two years and one day before today is one day beyond the allowed range.
			await Assert.ThrowsAsync<StartOfContractAssignmentIsTooEarlyException>(() => contracts.CreateContractAssignmentAsync(new ContractAssignmentDataDto { StaffId = fixture.StaffId, ContractId = fixture.ContractId, StartOfAssignment = new Date(DateTime.Today.AddYears(-2).AddDays(-1)) }));
		}

		[Fact]
		public async Task SingleDayContractGoesOnADayWithoutContractBeforeANoContractAssignment()
		{
			var contracts = Resolve<IContractCore>();
			// Ten days before the fixture's assignment, on a day where the staff has no contract.
			var day = fixture.AssignedFrom.AddDays(-10);
			// the single day leaves a no-contract assignment on the next day; without the day's own assignment that one stays
			await contracts.AssignContractForSingleDateAsync(fixture.StaffId, fixture.ContractId, day);
			// Deletes the day's own assignment, which leaves only the no-contract assignment on
			// the next day.
			await contracts.DeleteContractAssignmentAsync((await contracts.GetContractAssignmentsOfStaffAsync(fixture.StaffId)).ContractAssignments.Single(x => x.StartOfAssignment == day).Id);

			// Assigning the day again has to work with that leftover assignment in place.
			await contracts.AssignContractForSingleDateAsync(fixture.StaffId, fixture.ContractId, day);

			Assert.Equal(fixture.ContractId, (await contracts.GetContractOfStaffAsync(fixture.StaffId, day))?.ContractId);
			// The next day stays without a contract, so the single-day assignment did not spread.
			Assert.Null(await contracts.GetContractOfStaffAsync(fixture.StaffId, day.AddDays(1)));
		}

		[Fact]
		public async Task PredefinedHolidaysFallOnTheirDatesInTheRegion()
		{
			var holidays = Resolve<IHolidayCore>();
			// Each run creates its own region to define the holidays for.
			var regionId = (await Resolve<IHolidayRegionCore>().CreateHolidayRegionAsync(new CreateHolidayRegionDto { Name = "Bayern" })).Id;
			var templates = await holidays.GetDefinitionsForUnusedPredefinedHolidaysAsync(regionId);
			// Takes only Easter Monday and Whit Monday from the unused templates, each named after
			// its type.
			var easter = templates.Where(t => t.Type == HolidayType.EasterMonday || t.Type == HolidayType.WhitMonday)
				.Select(t => new HolidayDefinitionDto { Type = t.Type, Name = t.Type.ToString(), Appraisal = t.Appraisal });

			// Defined from 2024 on. The query over 2024 and 2025 shows that the definitions also
			// yield the 2025 dates.
			await holidays.CreateHolidayDefinitionsForPredefinedHolidaysAsync(2024, regionId, easter);

			// Sorted by date and compared as strings.
			var dates = (await holidays.GetHolidaysAsync(new DateFrame(new Date(2024, 1, 1), new Date(2025, 12, 31)), regionId)).OrderBy(h => h.Date.DateTime).Select(h => h.Date.ToString());
			// Easter Monday and Whit Monday of 2024 and of 2025.
			Assert.Equal(new[] { new Date(2024, 4, 1), new Date(2024, 5, 20), new Date(2025, 4, 21), new Date(2025, 6, 9) }.Select(d => d.ToString()), dates);
		}

		[Fact]
		public async Task UnsignedOrTamperedLicensesAreRefusedAndNoModuleIsActivated()
		{
			var mainLicenseCore = Resolve<IMainLicenseCore>();
			// A 4-byte integer, the UTF-8 text "{}" and 256 further bytes, base64-encoded, form a
			// license that must not pass.
			var tampered = Convert.ToBase64String(BitConverter.GetBytes(2).Concat(Encoding.UTF8.GetBytes("{}")).Concat(new byte[256]).ToArray());

			// Text that is not a license is refused with false, not with an exception.
			Assert.False(await mainLicenseCore.InsertMainLicenseAsync("unsigned"));
			Assert.False(await mainLicenseCore.InsertMainLicenseAsync(tampered));
			// a tampered licence stored in the database is refused at the start, so no distribution module is configured
			await Resolve<ILicenseDataAccessor>().InsertOrUpdateMainLicenseAsync(new CodedLicenseInformationDto(tampered));
			// Loading runs in the start-up order: the main license first, then the distribution
			// modules.
			await mainLicenseCore.InitializeMainLicenseAsync();
			await Resolve<ILicenseCore>().ConfigureAllValidDistributionModuleLicensesAsync();

			Assert.False(await mainLicenseCore.IsLoadedMainLicenseValidAsync());
			Assert.False(await Resolve<ILicenseCore>().IsDistributionModuleActivatedAsync(DistributionModuleLicenseType.TMWebStaffGrouping));
			// Without a valid main license, inserting a module license throws
			// NoValidMainLicenseException instead of returning false.
			await Assert.ThrowsAsync<NoValidMainLicenseException>(() => Resolve<ILicenseCore>().InsertDistributionModuleLicenseAsync(tampered));
		}

		[Fact]
		public async Task StaffBeyondTheLimitIsRefusedAndAnExpiredLicenseFallsBackToTheDefaultLimit()
		{
			var staffCore = Resolve<IStaffCore>();
			// Resolved from UnityConfig.DefaultContainer directly rather than through this test's
			// resolver.
			var staffLimit = UnityConfig.DefaultContainer.Resolve<StaffAmountRestrictionHolder>();
			// Creates staff from number 100 on until three exist. With the fixture's one staff,
			// that means numbers 100 and 101.
			for (var number = 100; await staffCore.GetStaffCountAsync() < 3; number++)
			{
				await staffCore.CreateStaffAsync(new CreateStaffDto { StaffNumber = number, Forename = "Max", Surname = "Muster" });
			}

			// With three staff the limit is reached, so a fourth is refused.
			await Assert.ThrowsAsync<StaffLimitReachedException>(() => staffCore.CreateStaffAsync(new CreateStaffDto { StaffNumber = 99, Surname = "Muster" }));
			// Raising the limit to 4 leaves room for exactly one more staff.
			staffLimit.SetLimit(4);
			Assert.False(await staffLimit.IsLimitReachedWithAdditionalAsync());
			// assemblies built after the licensed expiry date
			UnityConfig.DefaultContainer.Resolve<ExpirationDateRestrictionHolder>().ConsiderUsageTimestampOfLoadedAssembly(new AssemblyBuildDate { BuildDate = new Date(2000, 1, 2) });
			// After the expired build date is considered, the limit falls back from 4 to 3.
			Assert.Equal(3, await staffLimit.GetLimitAsync());
			Assert.True(await Resolve<IRestrictionCore>().ExpirationDateRestrictionHolder.IsLimitReachedAsync());
		}
	}
}
