/*
 * Tests drive the program's background jobs (observers, checks for a new day or month, closing and
 * correction of time accounts, clean-up of trouble bookings and of the error history, and import)
 * directly against the fixture's shared database. Most tests create staff of their own through the
 * fixture and filter results by those staff, so data written by other tests does not disturb them.
 * Jobs that finish in the background are awaited with PollAsync. Recorder gathers the events a job
 * publishes, so a test can check how many events arrived and what they contain. xUnit creates a
 * new instance of this class for every test, so each test gets its own resolver, which is disposed
 * when the test ends.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using Itenso.TimePeriod;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.TMWeb.TMWebApi;
using IXSALIA.TMWeb.TMWebCore;
using IXSALIA.TMWeb.TMWebCore.Calculation.WorkingDay;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Absence;
using IXSALIA.TMWeb.TMWebCoreInterfaces.ErrorHistory;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Import;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Import.Conversion;
using IXSALIA.TMWeb.TMWebCoreInterfaces.TimeAccount;
using IXSALIA.TMWeb.TMWebCoreInterfaces.TimeAccountCorrection;
using IXSALIA.TMWeb.TMWebCoreInterfaces.TimeBooking;
using IXSALIA.TMWeb.TMWebCoreInterfaces.TroubleBooking;
using IXSALIA.TMWeb.TMWebDependencyResolving;
using IXSALIA.TMWeb.TMWebException.TimeAccount;
using IXSALIA.TMWeb.TMWebModel;
using IXSALIA.TMWeb.TMWebModel.Absence;
using IXSALIA.TMWeb.TMWebModel.Calculation.WorkingDay;
using IXSALIA.TMWeb.TMWebModel.ErrorHistory;
using IXSALIA.TMWeb.TMWebModel.ErrorHistory.Entries.CyclicClosingOfTimeAccounts;
using IXSALIA.TMWeb.TMWebModel.Import;
using IXSALIA.TMWeb.TMWebModel.MandatoryOvertime;
using IXSALIA.TMWeb.TMWebModel.Staff;
using IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection.Auto;
using IXSALIA.TMWeb.TMWebModel.TimeBooking;
using IXSALIA.TMWeb.TMWebModel.TimeBooking.Plus7;
using IXSALIA.TMWeb.TMWebModel.TroubleBooking;
using IXSALIA.TMWeb.TMWebModel.TroubleBooking.Plus7;
using IXSALIA.TMWeb.TMWebModel.UserDocument;
using IXSALIA.TMWeb.TMWebUnityConfig;
using Xunit;

namespace BackgroundJobs.Tests
{
	/// <summary>The background jobs of the program (observers, checks, closings, clean-ups) over the database it creates, resolved from its containers.</summary>
	public class BackgroundJobsTests : IClassFixture<BackgroundJobsFixture>, IDisposable
	{
		private readonly BackgroundJobsFixture fixture;
		/// <summary>
		/// A single resolver per test instance; Dispose releases it.
		/// </summary>
		private readonly IDependencyResolver resolver = DependencyResolving.GetResolver();

		public BackgroundJobsTests(BackgroundJobsFixture fixture) => this.fixture = fixture;

		public void Dispose() => resolver.Dispose();

		private T Resolve<T>() => resolver.Resolve<T>();

		/// <summary>
		/// This is the day before the first of the current month, that is, the last day of the
		/// previous month.
		/// </summary>
		private static Date LastDayOfLastMonth => BackgroundJobsFixture.FirstDayOfMonth(0).AddDays(-1);

		/// <summary>Background work is awaited by polling, at most a minute.</summary>
		private static async Task<T> PollAsync<T>(Func<Task<T>> get, Func<T, bool> isDone)
		{
			// Polling ends once isDone holds or one minute has passed.
			var stopwatch = Stopwatch.StartNew();
			T value;
			// The value is fetched again on every round, and the last value is returned even on
			// timeout, so the assertion that follows reports the failure.
			while (!isDone(value = await get()) && stopwatch.Elapsed < TimeSpan.FromMinutes(1))
			{
				await Task.Delay(200);
			}
			return value;
		}

		/// <summary>Records what a job publishes to its subscribers.</summary>
		private sealed class Recorder<T> : IObserver<IEnumerable<T>>
		{
			/// <summary>
			/// The queue is a concurrent collection, so the test can read it while a job adds to
			/// it. Each batch passed to OnNext is flattened into single events.
			/// </summary>
			public ConcurrentQueue<T> Events { get; } = new ConcurrentQueue<T>();
			public void OnNext(IEnumerable<T> value) { foreach (var item in value) Events.Enqueue(item); }
			/// <summary>
			/// Errors and completion are ignored, because the tests look only at the recorded
			/// events.
			/// </summary>
			public void OnError(Exception error) { }
			public void OnCompleted() { }
		}

		[Fact]
		public async Task AbsenceIsCreditedByTheRecalculationTheStartSubscribes()
		{
			// A child container keeps the observers subscribed by this test out of the default
			// container.
			var container = UnityConfig.DefaultContainer.CreateChildContainer();
			// The private static SubscribeObservers method of the web application is invoked
			// through reflection, so the child container is wired with the same observers as at
			// the program's start.
			typeof(WebApiApplication).GetMethod("SubscribeObservers", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { container });
			using (var started = new UnityDependencyResolver(container))
			{
				// the staff member comes without observers, so only the absence can start the calculation
				long staffId = await fixture.NewStaffAsync(resolver);
				// Seven days from the first of last month always include exactly one Wednesday,
				// which is a working day of the fixture's week.
				var day = Enumerable.Range(0, 7).Select(d => BackgroundJobsFixture.FirstDayOfMonth(-1).AddDays(d)).First(d => d.DateTime.DayOfWeek == DayOfWeek.Wednesday);
				// The absence is created through the started resolver, whose observers trigger the
				// recalculation.
				await started.Resolve<IStaffAbsenceCore>().CreateAbsenceAsync(new StaffAbsenceDto(fixture.LeaveId, staffId) { FirstDayOfAbsence = day, LastDayOfAbsence = day, DayEvaluation = AbsenceDayEvaluationType.Full, CalculationTypeForAbsenceDuration = CalculationForAbsenceDurationType.RemainingAllocatedTime });

				// The balance is polled until some absence hours appear.
				var balance = await PollAsync(() => Resolve<ITimeAccountBalanceCore>().GetTimeBalanceForWorkingDaysAsync(staffId, new DateFrame(day, day)), b => b.SummedEvaluatedAbsenceHours > TimeSpan.Zero);

				// A full day at RemainingAllocatedTime credits the 8 hours allocated to the
				// working day.
				Assert.Equal(TimeSpan.FromHours(8), balance.SummedEvaluatedAbsenceHours);
			}
		}

		[Fact]
		public async Task EditedMandatoryOvertimeNotifiedWithAnAddedOneIsRecalculated()
		{
			long staffId = await fixture.NewStaffAsync(resolver);
			// The events need only the staff Id.
			var staff = new StaffDto { Id = staffId };
			var day = LastDayOfLastMonth;
			// The observer is created directly and called through its IObserver interface, the way
			// a publisher would call it.
			IObserver<IEnumerable<MandatoryOvertimeChangedEvent>> observer = new ObserverForRecalculation();

			// One batch holds an edit event built from two overtime entries (for the day and the
			// day before) and an Added event for the day. The assertion below expects the day to
			// have time balances afterwards.
			observer.OnNext(new[]
			{
				new MandatoryOvertimeChangedEvent(new MandatoryOvertimeDto { Staff = staff, WorkingDays = new DateFrame(day, day) }, new MandatoryOvertimeDto { Staff = staff, WorkingDays = new DateFrame(day.AddDays(-1), day.AddDays(-1)) }),
				new MandatoryOvertimeChangedEvent(ChangedEventType.Added, new MandatoryOvertimeDto { Staff = staff, WorkingDays = new DateFrame(day, day) }),
			});

			var balance = await PollAsync(() => Resolve<ITimeAccountBalanceCore>().GetTimeBalanceForWorkingDaysAsync(staffId, new DateFrame(day, day)), b => b.AreAnyTimeBalancesAvailable);
			Assert.True(balance.AreAnyTimeBalancesAvailable);
		}

		[Fact]
		public async Task ChangedWorkingDayIsEvaluatedForTheSubscribers()
		{
			long staffId = await fixture.NewStaffAsync(resolver);
			var observer = Resolve<ObserverForWorkingDayCalculation>();
			var recorder = new Recorder<CalculatedEvaluatedWorkingDayEvent>();
			// The recorder subscribes to the evaluated working days this observer publishes.
			observer.SubscribeMany(recorder);

			((IObserver<IEnumerable<ChangedWorkingDayOfStaffEvent>>)observer).OnNext(new[] { new ChangedWorkingDayOfStaffEvent { StaffId = staffId, CurrentWorkingDay = LastDayOfLastMonth } });

			// Single demands exactly one evaluated day for the one changed day that was sent.
			var day = (await PollAsync(() => Task.FromResult(recorder.Events), events => !events.IsEmpty)).Single().CalculatedEvaluatedWorkingDay.WorkingDayDefinition;
			Assert.Equal((staffId, LastDayOfLastMonth), (day.StaffId, day.Date));
		}

		[Fact]
		public async Task NewWorkingDayOfAStaffMemberIsPublishedOnce()
		{
			long staffId = await fixture.NewStaffAsync(resolver);
			// The concrete class is needed for SubscribeMany.
			var check = (CheckForWorkingDayChangeCore)Resolve<ICheckForWorkingDayChangeCore>();
			var recorder = new Recorder<ChangedWorkingDayOfStaffEvent>();
			check.SubscribeMany(new[] { recorder });

			// The first check is expected to publish the new staff member's current day. Events
			// are filtered by staff, because other staff in the shared database can produce events
			// too.
			await check.CheckForChangedWorkingDaysAsync();
			await PollAsync(() => Task.FromResult(recorder.Events.Where(e => e.StaffId == staffId).ToList()), events => events.Any());
			await check.CheckForChangedWorkingDaysAsync();
			// The second check must publish nothing new. The pause lets any second event arrive
			// before the assertion counts them.
			await Task.Delay(500);

			// One event with today as the current working day is expected for this staff member.
			Assert.Equal(new Date?[] { new Date(DateTime.Today) }, recorder.Events.Where(e => e.StaffId == staffId).Select(e => e.CurrentWorkingDay));
		}

		[Fact]
		public async Task NewEvaluationMonthIsPublishedOnlyWhenTheMonthChanges()
		{
			long staffId = await fixture.NewStaffAsync(resolver);
			var check = Resolve<ICheckForEvaluationMonthChangeCore>();
			var recorder = new Recorder<ChangedEvaluationMonthOfStaffEvent>();
			check.Subscribe(recorder);

			// The first day of last month and the last day of last month fall in the same month,
			// so only the first and the third day start a new month.
			foreach (var day in new[] { BackgroundJobsFixture.FirstDayOfMonth(-1), LastDayOfLastMonth, BackgroundJobsFixture.FirstDayOfMonth(0) })
			{
				await check.CheckForNewMonthAsync(staffId, day);
			}
			// The test waits for two events and then pauses, so that a third event would still be
			// noticed.
			await PollAsync(() => Task.FromResult(recorder.Events), events => events.Count >= 2);
			await Task.Delay(500);

			// Sorting the months by date keeps the comparison independent of the order in which
			// the events arrived.
			Assert.Equal(new[] { BackgroundJobsFixture.FirstDayOfMonth(-1), BackgroundJobsFixture.FirstDayOfMonth(0) }, recorder.Events.Select(e => e.CurrentMonth.FirstDayOfMonth).OrderBy(d => d.DateTime));
		}

		[Fact]
		public async Task CompletedMonthsAreClosedAndAnUncalculatedAccountGoesToTheErrorHistory()
		{
			// Time accounts are to be closed automatically after two completed evaluation months.
			await Resolve<IConfigurationCore>().SetAmountOfCompletedMonthsForAutoCloseOfTimeAccountsAsync(2);
			long calculated = await fixture.NewStaffAsync(resolver), uncalculated = await fixture.NewStaffAsync(resolver);
			// Only the first of the two staff members has its time balance calculated.
			await Resolve<ITimeAccountBalanceCalculationCore>().CalculateTimeBalanceForSingleStaffAsync(calculated);
			var management = Resolve<ITimeAccountManagementCore>();

			await management.CloseTimeAccountAfterCompletedEvaluationMonthsAsync(new[] { calculated, uncalculated });

			// This is the day before the first of last month, that is, the last day of the month
			// two months back.
			var closingDate = BackgroundJobsFixture.FirstDayOfMonth(-1).AddDays(-1);
			// Ordering by StaffId != calculated puts false before true, so the calculated staff
			// member comes first. That staff member gets the closing date, and the uncalculated
			// one keeps no closing date.
			Assert.Equal(new Date?[] { closingDate, null }, (await management.GetTimeAccountSettingsOfStaffAsync(new[] { calculated, uncalculated })).OrderBy(s => s.StaffId != calculated).Select(s => s.ClosingDate));
			// Single works here because only this test in the class produces errors of this type.
			var entry = (await Resolve<IErrorHistoryCore>().GetErrorEntriesAsync()).Single(e => e.Type == ErrorTypeOfErrorHistoryType.CannotCloseTimeAccountsDueToFaultyConfiguration);
			var details = await Resolve<IErrorHistoryCore>().GetCannotCloseTimeAccountsDueToFaultyConfigurationErrorEntryAsync(entry.Id);
			// The error entry names the uncalculated staff member and the closing date that was
			// intended.
			Assert.Equal((uncalculated, closingDate), (details.Staff.Single().Id, details.ClosingDate));
		}

		[Fact]
		public async Task BookingInAClosedTimeAccountIsNotMovedToAnOpenDay()
		{
			long staffId = await fixture.NewStaffAsync(resolver);
			// The booking lies at 8:00 on the first day of the month two months back, inside the
			// range closed below.
			var timestamp = new DateTimeOffset(BackgroundJobsFixture.FirstDayOfMonth(-2).DateTime.AddHours(8));
			var bookings = Resolve<ITimeBookingCore>();
			var booking = await bookings.CreateTimeBookingAsync(new CreateTimeBookingDto { StaffId = staffId, BookingType = BookingType.Come, Origin = BookingOriginType.OnlineWebBooking, ClientTimestamp = timestamp, ServerTimestamp = timestamp, CalculationTimestamp = timestamp });
			await Resolve<ITimeAccountBalanceCalculationCore>().CalculateTimeBalanceForSingleStaffAsync(staffId);
			await Resolve<ITimeAccountManagementCore>().CloseTimeAccountOfSingleStaffForDateAsync(staffId, LastDayOfLastMonth);

			// Moving the calculation timestamp to today at 8:00 is refused, because the booking
			// lies inside the closed range.
			await Assert.ThrowsAsync<DataCannotBeEditedInClosedTimeAccountTimeRangeException>(() => bookings.EditTimeBookingAsync(new EditTimeBookingDto { Id = booking.Id, StaffId = staffId, BookingType = BookingType.Come, Origin = BookingOriginType.OnlineWebBooking, CalculationTimestamp = new DateTimeOffset(DateTime.Today.AddHours(8)) }));
			// The stored booking still has its original timestamp.
			Assert.Equal(timestamp, (await Resolve<IGetTimeBookingCore>().GetTimeBookingAsync(booking.Id)).CalculationTimestamp);
		}

		[Fact]
		public async Task AutoCorrectionSetsTheBalanceOfEachCompletedMonthAndADisabledOneDoesNothing()
		{
			// The FixedIncludingNegative correction with a value of 1 hour is expected to set the
			// balance to exactly 1 hour. The assertion checks this on the last day of last month.
			long corrected = await fixture.NewStaffAsync(resolver, new AutoTimeAccountCorrectionSettingsOfContractDto { Type = AutoTimeAccountCorrectionType.FixedIncludingNegative, Value = TimeSpan.FromHours(1) });
			long disabled = await fixture.NewStaffAsync(resolver, new AutoTimeAccountCorrectionSettingsOfContractDto { Type = AutoTimeAccountCorrectionType.Disabled });
			var management = Resolve<IAutoTimeAccountCorrectionManagementCore>();

			await management.ManageAutoTimeAccountCorrectionsAsync(corrected);
			await management.ManageAutoTimeAccountCorrectionsAsync(disabled);

			var balances = Resolve<ITimeAccountBalanceCore>();
			Assert.Equal(TimeSpan.FromHours(1), (await balances.GetTimeBalanceForWorkingDaysAsync(corrected, new DateFrame(LastDayOfLastMonth, LastDayOfLastMonth))).Balance);
			// With correction disabled, no time balance is produced at all for that day.
			Assert.False((await balances.GetTimeBalanceForWorkingDaysAsync(disabled, new DateFrame(LastDayOfLastMonth, LastDayOfLastMonth))).AreAnyTimeBalancesAvailable);
		}

		[Fact]
		public async Task TroubleBookingsTransferredBeforeTheTimestampAreDeleted()
		{
			var troubleBookings = Resolve<ITroubleBookingCore>();
			// The two bookings lie one day before and one day after the cut, two years ago.
			var cut = DateTime.Today.AddYears(-2);
			foreach (var transferred in new[] { cut.AddDays(-1), cut.AddDays(1) })
			{
				await troubleBookings.CreateTroublePlus7BookingAsync(new Plus7TroubleBookingDto { Transferred = transferred, TroubleType = TroubleType.StaffNotFoundViaUid, Booking = new TMWebPlus7TimeBookingDto { BookingTimestamp = transferred, BookingType = TMWebPlus7BookingType.Come, TerminalId = 1, UID = new TMWebUidDto { TransponderType = TMWebPlus7TransponderType.RFID, TransponderNumber = 4712 } } });
			}

			await troubleBookings.DeleteTroubleBookingsUntilTimestampAsync(TroubleBookingType.Plus7, cut);

			// Only the booking after the cut remains. No other test in this class creates Plus7
			// trouble bookings.
			Assert.Equal(new[] { cut.AddDays(1) }, (await troubleBookings.GetPlus7TroubleBookingsAsync()).Select(b => b.Transferred));
		}

		[Fact]
		public async Task ErrorHistoryKeepsTheLatestTenEntriesOfATypeAndDeletesSingleOnes()
		{
			var errorHistory = Resolve<IErrorHistoryCore>();
			var created = new List<long>();
			// Eleven entries of one type, with timestamps one minute apart, make the history drop
			// the oldest one, created[0].
			for (int i = 0; i < 11; i++)
			{
				created.Add((await errorHistory.CreateCannotCloseTimeAccountsDueToInternalErrorErrorEntryAsync(new CannotCloseTimeAccountsDueToInternalErrorErrorEntryDto { Timestamp = DateTime.Now.AddMinutes(i), Staff = new BasicStaffDto[0], ClosingDate = LastDayOfLastMonth })).Id);
			}
			// Deleting the newest entry, created[10], leaves created[1] through created[9].
			await errorHistory.DeleteSingleErrorEntryAsync(created[10]);

			// Filtering by type ignores the entries of the time-account closing test. Ordering by
			// Id expects the Ids to rise in order of creation.
			Assert.Equal(created.Skip(1).Take(9), (await errorHistory.GetErrorEntriesAsync()).Where(e => e.Type == ErrorTypeOfErrorHistoryType.CannotCloseTimeAccountsDueToInternalError).Select(e => e.Id).OrderBy(id => id));
		}

		[Fact]
		public async Task ImportLeavesItsProtocolAsUserDocumentEvenWhenTheConversionFails()
		{
			// The stream holds plain text rather than an archive, so the conversion fails.
			await Resolve<IImportWithConversionCore>().ImportAsync(new MemoryStream(Encoding.UTF8.GetBytes("kein Archiv")), new ImportSettingsDto { StartMonth = new Month(DateTime.Today) }, Resolve<IExportFileConverterCore>(), fixture.UserId);

			// The import log document for the user is polled until it appears.
			var documents = await PollAsync(() => Resolve<IUserDocumentCore>().GetUserDocumentsAsync(userId: fixture.UserId), d => d.Any(document => document.Type == UserDocumentType.ImportLog));
			using (var protocol = new StreamReader(await Resolve<IUserDocumentCore>().GetUserDocumentFileContentAsync(documents.Single(document => document.Type == UserDocumentType.ImportLog).Id)))
			{
				// The log text must contain the word Failed in double quotes.
				Assert.Contains("\"Failed\"", await protocol.ReadToEndAsync());
			}
		}
	}
}
