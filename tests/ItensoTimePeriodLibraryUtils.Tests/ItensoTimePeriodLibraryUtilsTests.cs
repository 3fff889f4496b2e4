using System;
using System.Linq;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.Clock;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.Json;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval.Enumeration;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.Year;
using Itenso.TimePeriod;
using Newtonsoft.Json;
using Xunit;

namespace ItensoTimePeriodLibraryUtils.Tests
{
	public class ItensoTimePeriodLibraryUtilsTests
	{
		private static Date March(int day) => new Date(2021, 3, day);

		private static DateTime At(int hour) => new DateTime(2021, 3, 1).AddHours(hour);

		private static TimeFrame Frame(int startHour, int endHour) => new TimeFrame(At(startHour), At(endHour), IntervalEdge.Open);

		/// <summary>Absence days become time ranges: runs of following days join, each range ends one second before midnight.</summary>
		[Fact]
		public void GenerateTimeRangesFromDatesJoinsFollowingDays()
		{
			var ranges = ItensoDateUtils.GenerateTimeRangesFromDates(new[] { March(3), March(4), March(5), March(7) }).ToList();

			Assert.Equal(new[] { (At(48), At(5 * 24 - 1).AddMinutes(59).AddSeconds(59)), (At(6 * 24), At(7 * 24 - 1).AddMinutes(59).AddSeconds(59)) },
				ranges.Select(r => (r.Start, r.End)));
		}

		/// <summary>Working-day selections: frames take either order, intersect on common days, and ranges are cut at the last day.</summary>
		[Fact]
		public void DateFrameIntersectsAndCutsRanges()
		{
			var frame = new DateFrame(March(10), March(3));

			Assert.Equal(March(3), frame.FirstDate);
			Assert.Equal(8, frame.DateCount);
			Assert.True(frame.GetIntersection(new DateFrame(March(5), March(20))).IsSamePeriod(new DateFrame(March(5), March(10))));
			Assert.True(frame.GetIntersection(new DateFrame(March(10), March(12))).IsSamePeriod(new DateFrame(March(10))));
			Assert.Null(frame.GetIntersection(new DateFrame(March(11), March(12))));
			Assert.True(frame.GetRange(March(8), 10).IsSamePeriod(new DateFrame(March(8), March(10))));
			Assert.True(frame.HasInside(At(9 * 24 + 23)));
			Assert.False(frame.HasInside(At(10 * 24)));
			Assert.Equal(new[] { March(10), March(9) }, frame.GetSortedDays(false).Take(2));
		}

		[Fact]
		public void DateFrameGetRangeRejectsStartOutsideAndEmptyCount()
		{
			var frame = new DateFrame(March(3), March(10));

			Assert.Throws<ArgumentException>(() => frame.GetRange(March(11), 1));
			Assert.Throws<ArgumentException>(() => frame.GetRange(March(3), 0));
		}

		/// <summary>Breaks are cut out of the booked working time: [8, 17) less [12, 12:30) and [16:30, 18) leaves 8 hours.</summary>
		[Fact]
		public void SubtractorCutsBreaksOutOfWorkingTime()
		{
			var breaks = new[] { new TimeFrame(At(12), At(12).AddMinutes(30)), new TimeFrame(At(16).AddMinutes(30), At(18)) };

			var rest = new TimeFrameSubtractor().SubtractTimeFrames(new[] { Frame(8, 17) }, breaks).ToList();

			Assert.Equal(new[] { (At(8), At(12)), (At(12).AddMinutes(30), At(16).AddMinutes(30)) }, rest.Select(x => (x.StartInterval, x.EndInterval)));
			Assert.All(rest, x => Assert.Equal(IntervalEdge.Open, x.EndEdge));
			Assert.Equal(TimeSpan.FromHours(8), rest.ToTimeFrameEnumeration().TotalDuration);
		}

		/// <summary>Overlapping and touching frames are combined; without merging the overlap stays visible.</summary>
		[Fact]
		public void CombinerJoinsOverlappingAndTouchingFrames()
		{
			var frames = new[] { Frame(11, 13), Frame(8, 10), Frame(10, 12), Frame(14, 15) };

			var combined = new TimeFrameCombiner().Combine(frames).ToList();

			Assert.Equal(new[] { (At(8), At(13)), (At(14), At(15)) }, combined.Select(x => (x.StartInterval, x.EndInterval)));
			Assert.True(frames.ToTimeFrameEnumeration(false).HasOverlaps());
			Assert.False(frames.ToTimeFrameEnumeration().HasOverlaps());
		}

		/// <summary>Working time is taken from the start or from the end, the last frame used being trimmed.</summary>
		[Fact]
		public void FirstAndLastTimePeriodsTakeTheRequestedDuration()
		{
			var frames = new ITimeFrame[] { Frame(11, 13), Frame(8, 10) };

			Assert.Equal(new[] { (At(8), At(10)), (At(11), At(12)) },
				frames.GetFirstTimePeriods(TimeSpan.FromHours(3)).Select(x => (x.StartInterval, x.EndInterval)));
			Assert.Equal(new[] { (At(11), At(13)), (At(9), At(10)) },
				frames.GetLastTimePeriods(TimeSpan.FromHours(3)).Select(x => (x.StartInterval, x.EndInterval)));
		}

		/// <summary>The overlap of two intervals, for each way they can lie to each other ([10, 14) against the other).</summary>
		[Theory]
		[InlineData(6, 8, 0)]     // After
		[InlineData(8, 10, 0)]    // StartTouching
		[InlineData(8, 12, 2)]    // StartInside
		[InlineData(10, 16, 4)]   // InsideStartTouching
		[InlineData(10, 12, 2)]   // EnclosingStartTouching
		[InlineData(11, 13, 2)]   // Enclosing
		[InlineData(12, 14, 2)]   // EnclosingEndTouching
		[InlineData(10, 14, 4)]   // ExactMatch
		[InlineData(8, 16, 4)]    // Inside
		[InlineData(8, 14, 4)]    // InsideEndTouching
		[InlineData(12, 16, 2)]   // EndInside
		[InlineData(14, 16, 0)]   // EndTouching
		[InlineData(15, 16, 0)]   // Before
		public void DurationOfIntersectionFollowsTheRelation(int otherStart, int otherEnd, int expectedHours)
		{
			Assert.Equal(TimeSpan.FromHours(expectedHours), Frame(10, 14).GetDurationOfIntersection(Frame(otherStart, otherEnd)));
		}

		/// <summary>A shift from 22:00 to 02:00 runs past midnight: four hours ending on the next day.</summary>
		[Fact]
		public void ClockTimeFrameGoesBeyondMidnight()
		{
			var night = new ClockTimeFrame(new Time(22), new Time(2));
			var timeFrame = night.ToTimeFrame(March(1));

			Assert.True(TimeUtils.IsGoingBeyondMidnight(night.Start, night.End));
			Assert.Equal(TimeSpan.FromHours(4), night.Duration);
			Assert.Equal((At(22), At(26)), (timeFrame.StartInterval, timeFrame.EndInterval));
			Assert.True(night.HasInside(new ClockTimeFrame(new Time(23), new Time(1))));
			Assert.False(night.HasInside(new ClockTimeFrame(new Time(21), new Time(1))));
			Assert.Equal("22:00 - 02:00", night.ToString());
		}

		/// <summary>A night booking time from 22:00 to 06:00 holds a flexitime that lies wholly after midnight, as well as one wholly before it.</summary>
		[Fact]
		public void ClockTimeFrameBeyondMidnightHasInsideEitherSideOfMidnight()
		{
			var night = new ClockTimeFrame(new Time(22), new Time(6));

			Assert.True(night.HasInside(new ClockTimeFrame(new Time(1), new Time(5))));
			Assert.True(night.HasInside(new ClockTimeFrame(new Time(22, 30), new Time(23, 30))));
			Assert.False(night.HasInside(new ClockTimeFrame(new Time(5), new Time(7))));
		}

		/// <summary>Clock times keep 24:00 as the end of a day; anything beyond a day is refused.</summary>
		[Fact]
		public void ToTimeKeepsTwentyFourHoursAndRejectsMore()
		{
			Assert.Equal(TimeSpan.FromHours(24), TimeSpan.FromHours(24).ToTime().Duration);
			Assert.Equal(TimeSpan.FromHours(24), TimeSpan.FromHours(24).Ticks.ToTime().ToTimeSpan());
			Assert.Equal(new Time(7, 30), new TimeSpan(7, 30, 0).ToTime());
			Assert.Throws<ArgumentException>(() => TimeSpan.FromHours(25).ToTime());
		}

		/// <summary>Leave years: a year frame lists every year, a calendar year as dates counts 365 or 366 days.</summary>
		[Fact]
		public void YearFramesListTheirYears()
		{
			Assert.Equal(new[] { 2020, 2021, 2022 }, new YearFrame(2020, 2022).Select(x => x.Value));
			Assert.Throws<ArgumentException>(() => new YearFrame(2022, 2020));
			Assert.Equal(366, IDateFrameUtils.GetYearAsDateFrame(2020).DateCount);
			Assert.Equal(29, new Month(2020, YearMonth.February).GetDates().Count());
		}

		/// <summary>Date frames travel as JSON objects of dates and come back as the same frame.</summary>
		[Fact]
		public void DateFrameJsonRoundTrip()
		{
			var json = JsonConvert.SerializeObject(new DateFrame(March(3), March(10)));

			Assert.True(JsonConvert.DeserializeObject<IDateFrame>(json).IsSamePeriod(new DateFrame(March(3), March(10))));
			Assert.Equal(March(7), JsonConvert.DeserializeObject<Date>("{\"Year\":2021,\"Month\":3,\"Day\":7}", new ItensoDateJsonConverter()));
			Assert.Throws<InvalidOperationException>(() => JsonConvert.DeserializeObject<IDateFrame>("null"));
		}
	}
}
