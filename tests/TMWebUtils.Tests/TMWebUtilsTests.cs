/*
 * Tests the int restriction holders, the background task scheduler, module activation, the
 * supported date range, moveable holiday dates and leave-day validation. Activation and
 * SupportedLimits are called statically. The module added here is not removed by the test.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Itenso.TimePeriod;
using IXSALIA.TMWeb.TMWebModel.License;
using IXSALIA.TMWeb.TMWebUtils;
using IXSALIA.TMWeb.TMWebUtils.Concurrency;
using IXSALIA.TMWeb.TMWebUtils.Restriction;
using Xunit;

namespace TMWebUtils.Tests
{
	public class TMWebUtilsTests
	{
		/// <summary>
		/// Test double: the loaded value is the public Count field, and exceeding the limit throws
		/// InvalidOperationException, so each case can set any count and recognise the refusal.
		/// </summary>
		private class CountHolder : BaseIntRestrictionHolder
		{
			public int Count;
			public CountHolder() : base(3) { }
			public override Task<int> GetCurrentlyLoadedValueAsync(CancellationToken cancellationToken = default) => Task.FromResult(Count);
			protected override void ThrowExceptionForExceededLimit() => throw new InvalidOperationException("limit");
		}

		/// <summary>A limit allows exactly the licensed count; one more is refused. Unset, the default limit (3) holds.</summary>
		[Theory]
		[InlineData(3, null, false, true)]
		[InlineData(4, null, true, true)]
		[InlineData(2, 3, false, false)]
		[InlineData(5, 5, false, true)]
		[InlineData(6, 5, true, true)]
		[InlineData(0, 0, false, true)]
		public async Task IntLimitIsReachedWhenExceeded(int count, int? limit, bool reached, bool reachedWithAdditional)
		{
			// Traced cases: count 5 with limit 5 is not reached, but one more (6) exceeds it.
			// Count 0 with limit 0 is exceeded by adding one. Count 2 with limit 3 stays within
			// the limit even with one added.
			var holder = new CountHolder { Count = count };
			if (limit.HasValue) holder.SetLimit(limit.Value);
			IRestrictionHolder<int> restriction = holder;

			Assert.Equal(reached, await restriction.IsLimitReachedAsync());
			Assert.Equal(reachedWithAdditional, await restriction.IsLimitReachedWithAdditionalAsync());
			// Each Check method must throw exactly when its matching Is… query returns true.
			if (reachedWithAdditional) await Assert.ThrowsAsync<InvalidOperationException>(() => restriction.CheckIsLimitReachedWithAdditionalAsync());
			else await restriction.CheckIsLimitReachedWithAdditionalAsync();
			if (reached) await Assert.ThrowsAsync<InvalidOperationException>(() => holder.CheckIsLimitReachedAsync());
			else await holder.CheckIsLimitReachedAsync();
		}

		/// <summary>Observers run in the background: the caller is not blocked and a failing one neither reaches the caller nor stops the others.</summary>
		[Fact]
		public async Task SchedulerRunsWorkInBackgroundAndSwallowsErrors()
		{
			// The blocked work waits on this event, so the test can see that StartNew returns
			// before the work finishes.
			var release = new ManualResetEventSlim();
			int done = 0;
			Task blocked = DefaultTaskScheduler.StartNew(() => { release.Wait(); Interlocked.Increment(ref done); }, "blocked");
			Task failing = DefaultTaskScheduler.StartNew(() => throw new InvalidOperationException(), "fails");
			Task failingAsync = DefaultTaskScheduler.StartNewAsync(async () => { await Task.Yield(); throw new InvalidOperationException(); }, "fails async");
			Task async = DefaultTaskScheduler.StartNewAsync(async () => { await Task.Delay(10); Interlocked.Increment(ref done); }, "async");

			// The failing tasks complete without throwing here, which shows that their errors are
			// swallowed. The blocked task is not awaited yet.
			await Task.WhenAll(failing, failingAsync, async);
			// So far only the async work has counted, because the blocked work still waits.
			Assert.Equal(1, done);
			// Releasing the event lets the blocked work finish and raise done to 2.
			release.Set();
			await blocked;
			Assert.Equal(2, done);
		}

		[Fact]
		public void ModulesCountAsActivatedOnlyAllTogether()
		{
			Activation.AddActivatedDistributionModule(DistributionModuleLicenseType.TMWebShift);
			Assert.True(Activation.AreDistributionModulesActivated(DistributionModuleLicenseType.TMWebShift));
			// A query over several types needs each one activated, and TMWebBoss is never added
			// here.
			Assert.False(Activation.AreDistributionModulesActivated(DistributionModuleLicenseType.TMWebShift, DistributionModuleLicenseType.TMWebBoss));
		}

		[Theory]
		[InlineData("1989-12-31T23:59", false)]
		[InlineData("1990-01-01T00:00", true)]
		[InlineData("2199-12-31T23:59", true)]
		[InlineData("2200-01-01T00:00", false)]
		public void TimeBookingsAreSupportedWithinEvaluationYears(string timestamp, bool supported)
		{
			// The supported range runs from 1 Jan 1990 00:00 to the end of 2199, and one minute
			// outside either end fails. Dates taken from the same timestamps follow the same
			// bounds.
			Assert.Equal(supported, SupportedLimits.IsTimeBookingTimestampSupported(DateTime.Parse(timestamp)));
			Assert.Equal(supported, SupportedLimits.IsEvaluationDateSupported(new Date(DateTime.Parse(timestamp))));
		}

		/// <summary>The last supported month as half-open time frame ends on the first unsupported moment.</summary>
		[Fact]
		public void HalfOpenFrameOfLastSupportedDayIsSupported()
		{
			var lastMonth = new IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval.DateFrame(new Date(2199, 12, 1), new Date(2199, 12, 31));
			SupportedLimits.CheckIsEvaluationTimeFrameSupported(lastMonth.ToTimeFrame());
			// Year 2199 passes and 2200 throws.
			SupportedLimits.CheckIsEvaluationYearSupported(2199);
			Assert.ThrowsAny<Exception>(() => SupportedLimits.CheckIsEvaluationYearSupported(2200));
		}

		[Theory]
		[InlineData(2024, "2024-03-31", "2024-02-12", "2024-05-30", "2024-11-20")]
		[InlineData(2025, "2025-04-20", "2025-03-03", "2025-06-19", "2025-11-19")]
		[InlineData(2019, "2019-04-21", "2019-03-04", "2019-06-20", "2019-11-20")]
		public void MoveableFeastsFollowEaster(int year, string easterSunday, string roseMonday, string corpusDomini, string penanceDay)
		{
			// The expected dates keep the well-known offsets. Rose Monday is 48 days before Easter
			// Sunday and Corpus Christi 60 days after it. The penance day is the Wednesday before
			// 23 November, for example 31 March 2024 minus 48 days gives 12 February.
			Assert.Equal(DateTime.Parse(easterSunday), HolidayDateUtils.CalculateEasterSunday(year).DateTime);
			Assert.Equal(DateTime.Parse(roseMonday), HolidayDateUtils.CalculateRoseMonday(year).DateTime);
			Assert.Equal(DateTime.Parse(corpusDomini), HolidayDateUtils.CalculateCorpusDomini(year).DateTime);
			Assert.Equal(DateTime.Parse(penanceDay), HolidayDateUtils.CalculatePenanceDay(year).DateTime);
		}

		[Theory]
		[InlineData(0, true)]
		[InlineData(2.5, true)]
		[InlineData(30, true)]
		[InlineData(2.3, false)]
		[InlineData(-1, false)]
		public void LeaveIsDeclaredInHalfDays(double leaveDays, bool valid)
		{
			// The cases accept non-negative multiples of 0.5. 2.3 is not such a multiple and −1 is
			// negative.
			Assert.Equal(valid, LeaveUtils.AreLeaveDaysDeclarationValid(leaveDays));
		}
	}
}
