/*
 * Runs the cores' calculations and jobs over the CoreJobsFixture data and checks their results
 * against hours worked out by hand from the seeded bookings. xUnit builds a new instance of the
 * class per test, so each test gets its own resolver and disposes it afterwards. The fixture and
 * its database are shared by the whole collection. Where a result depends on a calculation, the
 * test triggers that calculation first, as the balance test does before reading its range.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;
using Itenso.TimePeriod;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebCoreInterfaces.IrregularityReport;
using IXSALIA.TMWeb.TMWebCoreInterfaces.TimeAccount;
using IXSALIA.TMWeb.TMWebCoreInterfaces.TimeBooking;
using IXSALIA.TMWeb.TMWebCoreInterfaces.TroubleBooking;
using IXSALIA.TMWeb.TMWebCoreInterfaces.WorkingTimeStatus;
using IXSALIA.TMWeb.TMWebDependencyResolving;
using IXSALIA.TMWeb.TMWebModel;
using IXSALIA.TMWeb.TMWebModel.Calculation;
using IXSALIA.TMWeb.TMWebModel.Calculation.Month;
using IXSALIA.TMWeb.TMWebModel.Irregularity;
using IXSALIA.TMWeb.TMWebModel.TimeBooking;
using IXSALIA.TMWeb.TMWebModel.TimeBooking.Plus7;
using IXSALIA.TMWeb.TMWebModel.TroubleBooking;
using IXSALIA.TMWeb.TMWebModel.WorkingTimeStatus;
using Xunit;

namespace CoreJobs.Tests
{
	/// <summary>The jobs of the cores as the program resolves them (its Unity containers, DependencyResolving) over the database it creates.</summary>
	[Collection(CoreJobsCollection.Name)]
	public class CoreJobsTests : IDisposable
	{
		private readonly CoreJobsFixture fixture;
		private readonly IDependencyResolver resolver = DependencyResolving.GetResolver();

		public CoreJobsTests(CoreJobsFixture fixture) => this.fixture = fixture;

		public void Dispose() => resolver.Dispose();

		private T Resolve<T>() => resolver.Resolve<T>();

		/// <summary>
		/// The calendar month that contains the fixture's Monday, which is last month.
		/// </summary>
		private CalculationMonthDto LastMonth => new CalculationMonthDto(new Month(fixture.Monday.DateTime), MonthType.CalendarMonth);

		/// <summary>
		/// Worked example: Monday and Tuesday each run 8:00–16:30, 8.5 h, so 17 h are worked, and
		/// Wednesday's lone Come adds nothing. Up to Tuesday the allocation is 2 × 8 = 16 h and the
		/// balance moves by 17 − 16 = +1 h. Up to Friday it is 5 × 8 = 40 h, Thursday's leave adds
		/// 8 h, and the balance moves by 17 + 8 − 40 = −15 h.
		/// </summary>
		[Theory]
		[InlineData(1, 17, 16, 0)]
		[InlineData(4, 17, 40, 8)]
		public async Task CalculatedBalancesSumTheHoursOfADateRange(int lastDay, double worked, double allocated, double absence)
		{
			await Resolve<ITimeAccountBalanceCalculationCore>().CalculateTimeBalanceForSingleStaffAsync(fixture.ErikaId);

			var range = await Resolve<ITimeAccountBalanceCore>().GetTimeBalanceForWorkingDaysAsync(fixture.ErikaId, new DateFrame(fixture.Monday, fixture.Monday.AddDays(lastDay)));

			Assert.Equal(new[] { worked, allocated, absence }.Select(TimeSpan.FromHours), new[] { range.SummedCreditedWorkedHours, range.SummedAllocatedHours, range.SummedEvaluatedAbsenceHours });
			// Only the change within the range is compared, so balances carried in from before
			// Monday do not enter the check.
			Assert.Equal(TimeSpan.FromHours(worked + absence - allocated), range.Balance - range.PreBalance);
		}

		[Fact]
		public async Task TimeBalanceListsSumTheMonthOfEachStaffMember()
		{
			var lists = (await Resolve<ITimeBalanceListCore>().GenerateTimeBalanceListsAsync(new[] { fixture.ErikaId, fixture.MaxId }, LastMonth)).ToDictionary(list => list.Staff.Id, list => list.Month.EvaluatedMonth.Evaluation);
			var first = new DateTime(fixture.Monday.Year, fixture.Monday.Month, 1);
			// Allocated time is 8 h for every Monday to Friday of last month, e.g. a 30-day month
			// starting on a Monday has 22 such days and 176 h.
			var allocated = TimeSpan.FromHours(8 * Enumerable.Range(0, DateTime.DaysInMonth(first.Year, first.Month)).Count(day => first.AddDays(day).DayOfWeek != DayOfWeek.Saturday && first.AddDays(day).DayOfWeek != DayOfWeek.Sunday));

			// Worked time is 2 × 8.5 = 17 h for ErikaId and 7:00–15:00 = 8 h for MaxId.
			Assert.Equal(new[] { TimeSpan.FromHours(17), TimeSpan.FromHours(8) }, new[] { lists[fixture.ErikaId].TotalTime, lists[fixture.MaxId].TotalTime });
			// ErikaId has the same allocation; in the 176 h example its carry-over is 17 + 8 − 176
			// = −151 h.
			Assert.Equal(allocated, lists[fixture.MaxId].TotalAllocatedTime);
			// the day of leave is credited
			Assert.Equal(TimeSpan.FromHours(17 + 8) - allocated, lists[fixture.ErikaId].CarryOverWorkingTime);
		}

		[Fact]
		public async Task IrregularityReportShowsTheForgottenGoAndTheWorkingDaysWithoutBookingsOrAbsence()
		{
			// Maps each reported working day to its single staff entry. Single holds because only
			// ErikaId is requested, and ToDictionary would throw on a repeated day.
			var report = (await Resolve<IIrregularityReportCore>().GenerateIrregularityReportAsync(new IrregularityReportSettingsDto(), LastMonth, fixture.ErikaId)).WorkingDays.ToDictionary(day => day.WorkingDay, day => day.StaffWithIrregularities.Single());

			// Wednesday has a Come without a Go, and Friday has neither bookings nor absence.
			// Monday and Tuesday are complete and Thursday is covered by leave, so those three
			// days must not appear at all.
			Assert.Single(report[fixture.Monday.AddDays(2)].ForgottenSingleTimeBookingsIrregularities.Irregularities);
			Assert.Single(report[fixture.Monday.AddDays(4)].MissingTimeBookingIrregularities.Irregularities);
			Assert.DoesNotContain(report.Keys, day => day == fixture.Monday || day == fixture.Monday.AddDays(1) || day == fixture.Monday.AddDays(3));
		}

		[Fact]
		public async Task WorkingTimeStatusFollowsTodaysBookings()
		{
			// This Come for MaxId at the current time is written to the shared database and stays
			// there after the test.
			var now = new DateTimeOffset(DateTime.Now);
			await Resolve<ITimeBookingCore>().CreateTimeBookingAsync(new CreateTimeBookingDto { StaffId = fixture.MaxId, BookingType = BookingType.Come, Origin = BookingOriginType.OnlineWebBooking, ClientTimestamp = now, ServerTimestamp = now, CalculationTimestamp = now });

			var status = (await Resolve<IWorkingTimeStatusCore>().GetWorkingTimeStatusWithStaffInformationAsync(new[] { fixture.ErikaId, fixture.MaxId })).ToDictionary(s => s.Staff.Id);
			
			Assert.Equal(WorkingTimeStatusType.WorkingTime, status[fixture.MaxId].WorkingTimeStatus);
			// ErikaId has no booking today; its open Come from last month's Wednesday does not
			// make it count as working.
			Assert.Equal(WorkingTimeStatusType.NoWorkingTime, status[fixture.ErikaId].WorkingTimeStatus);
		}

		[Fact]
		public async Task TerminalBookingOfAKnownTransponderIsBookedAndAnUnknownOneComesBackWithItsTrouble()
		{
			// A week before Monday at 8:00. This still lies inside the contract, which starts on
			// the first of the month before last, and apart from the fixture's own bookings.
			var timestamp = new DateTimeOffset(fixture.Monday.AddDays(-7).DateTime.AddHours(8));
			// One received booking for the known transponder and one for 4712, which no staff
			// member carries.
			var received = new[] { CoreJobsFixture.Transponder, 4712L }.Select(transponder => new TMWebPlus7TimeBookingDto { BookingTimestamp = timestamp, BookingType = TMWebPlus7BookingType.Come, TerminalId = 1, UID = new TMWebUidDto { TransponderType = TMWebPlus7TransponderType.RFID, TransponderNumber = transponder } });

			// The analysis output is what the import takes. The assertion below expects the
			// results in the order of the received bookings.
			var analysed = await Resolve<IAnalyseTimeBookingCore>().AnalysePlus7TimeBookingsAsync(received);
			var results = (await Resolve<IExternalTimeBookingImportCore>().ImportAnalysedPlus7TimeBookingsAsync(analysed)).ToList();

			Assert.Equal(new bool[] { true, false }, results.Select(result => result.WasSuccessful));
			Assert.Equal(TroubleType.StaffNotFoundViaUid, results[1].TroubleType);
			// The known transponder's booking is stored for ErikaId with the Plus7 origin.
			Assert.True(await Resolve<IGetTimeBookingCore>().IsTimeBookingAvailableAsync(fixture.ErikaId, timestamp, BookingType.Come, BookingOriginType.Plus7));
		}

		[Fact]
		public async Task CryptoRoundTripsAndRefusesGarbage()
		{
			var crypto = Resolve<ICryptoCore>();
			var encrypted = crypto.Encrypt("geheim ü");

			// Encrypting the same text twice gives different output, yet the result still decrypts
			// back, including the non-ASCII character.
			Assert.NotEqual(encrypted, crypto.Encrypt("geheim ü"));
			Assert.Equal("geheim ü", await crypto.DecryptAsync(encrypted));
			// Ten zero bytes are rejected with a CryptographicException or a subtype, while a
			// string that is not Base64 fails with FormatException.
			await Assert.ThrowsAnyAsync<CryptographicException>(() => crypto.DecryptAsync(new byte[10]));
			await Assert.ThrowsAsync<FormatException>(() => crypto.DecryptAsync("kein Base64!"));
		}
	}
}
