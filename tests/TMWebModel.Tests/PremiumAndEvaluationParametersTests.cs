/*
 * Tests the lookup of evaluation parameters by date, premium time frames over midnight, summing of
 * premium evaluations, and irregularity reports. Each test builds its DTOs directly and asserts
 * the frames or values the model returns, with no state shared between tests. Moments are built by
 * At as hours on a day of March 2021.
 */
using System;
using System.Linq;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;
using IXSALIA.TMWeb.TMWebModel.EvaluationParameter;
using IXSALIA.TMWeb.TMWebModel.Irregularity;
using IXSALIA.TMWeb.TMWebModel.Irregularity.Type;
using IXSALIA.TMWeb.TMWebModel.Premium.Calculation;
using IXSALIA.TMWeb.TMWebModel.Premium.Evaluation;
using IXSALIA.TMWeb.TMWebModel.Premium.Holiday;
using IXSALIA.TMWeb.TMWebModel.Premium.PeriodDependent;
using IXSALIA.TMWeb.TMWebModel.Premium.PeriodDependent.Evaluation;
using Itenso.TimePeriod;
using Xunit;

namespace TMWebModel.Tests
{
	public class PremiumAndEvaluationParametersTests
	{
		/// <summary>
		/// At(1, 22) is 1 March 2021 at 22:00; AddHours carries hours of 24 or more into following
		/// days.
		/// </summary>
		private static DateTime At(int day, int hour) => new DateTime(2021, 3, day).AddHours(hour);

		/// <summary>The parameters valid on a day are the newest ones starting on or before it; undated ones fill the start.</summary>
		[Theory]
		[InlineData(2020, 12, 15, 0)]
		[InlineData(2021, 1, 10, 1)]
		[InlineData(2021, 6, 1, 2)]
		[InlineData(2021, 9, 1, -1)]
		public void GlobalEvaluationParametersOfDay(int year, int month, int day, int expected)
		{
			// These are three separate instances, so Assert.Same can tell which one the wrapper
			// returned.
			var parameters = new[] { new GlobalEvaluationParametersDto(), new GlobalEvaluationParametersDto(), new GlobalEvaluationParametersDto() };
			// The settings are passed out of date order, and the first has no date. Traced: 15 Dec
			// 2020 gives index 0, 10 Jan 2021 gives 1, and 1 Jun 2021 gives 2. 1 Sep 2021 lies
			// past the frame end of 31 July and gives null.
			var wrapper = new GlobalEvaluationParametersWrapper(new DateFrame(new Date(2020, 12, 1), new Date(2021, 7, 31)), new[]
			{
				new GlobalEvaluationParametersSettingsDto(parameters[0]),
				new GlobalEvaluationParametersSettingsDto(new Date(2021, 6, 1), parameters[2]),
				new GlobalEvaluationParametersSettingsDto(new Date(2021, 1, 1), parameters[1]),
			});

			// An expected value of -1 stands for no parameters at all.
			Assert.Same(expected < 0 ? null : parameters[expected], wrapper.GetGlobalEvaluationParameters(new Date(year, month, day)));
		}

		/// <summary>A night premium (22:00 to 06:00) covers the next morning on a working day and both ends of a calendar day.</summary>
		[Fact]
		public void PeriodDependentRangeOverMidnight()
		{
			// From 22:00 is later than To 06:00, which the expectations treat as a range running
			// over midnight.
			var configuration = new DefinedPeriodDependentPremiumConfigurationDto(new PeriodDependentPremiumConfigurationDto { From = TimeSpan.FromHours(22), To = TimeSpan.FromHours(6) });

			// On a working day the range starts on the given date and runs into the next morning:
			// 1 March 22:00 to 2 March 06:00.
			Assert.Equal(new[] { (At(1, 22), At(2, 6)) }, configuration.GetPossibleTimeFramesOnWorkingDay(new Date(2021, 3, 1)).Select(x => (x.Start, x.End)));
			// On a calendar day the same range is split at the day's bounds, into 00:00 to 06:00
			// and 22:00 to midnight.
			Assert.Equal(new[] { (At(1, 0), At(1, 6)), (At(1, 22), At(2, 0)) }, configuration.GetPossibleTimeFramesOnCalendarDay(new Date(2021, 3, 1)).Select(x => (x.Start, x.End)));
		}

		/// <summary>A holiday time range is cut out of a frame on every day it touches, including the day before its start.</summary>
		[Fact]
		public void HolidayTimeRangeCutsFrame()
		{
			var range = new PremiumTimeRangeDto { From = TimeSpan.FromHours(20), To = TimeSpan.FromHours(2) };

			// The frame runs from 1 March 01:00 to 2 March 21:00. The night starting on 28 Feb
			// contributes only 01:00 to 02:00. The night of 1 March lies wholly inside the frame.
			// The night of 2 March is cut at the frame end, 21:00.
			var frames = range.GetPremiumTimeFramesRelevantForTimeFrame(new TimeFrame(At(1, 1), At(2, 21)));

			Assert.Equal(new[] { (At(1, 1), At(1, 2)), (At(1, 20), At(2, 2)), (At(2, 20), At(2, 21)) }, frames.Select(x => (x.Start, x.End)));
		}

		/// <summary>An overtime range laid onto a moment; without To it is open-ended.</summary>
		[Fact]
		public void OvertimeRangeAsTimeFrame()
		{
			// The test expects the two hour bounds to be added to the given moment, so midnight
			// gives 02:00 to 04:00.
			var closed = new DefinedTimeSpanBasedPremiumConfigurationDto(TimeSpan.FromHours(2), TimeSpan.FromHours(4), 1, null);
			var open = new DefinedTimeSpanBasedPremiumConfigurationDto(TimeSpan.FromHours(2), null, 1, null);

			Assert.Equal((At(1, 2), At(1, 4)), (closed.GenerateTimeFrameFromRange(At(1, 0)).Start, closed.GenerateTimeFrameFromRange(At(1, 0)).End));
			// Without an upper bound the frame ends at DateTime.MaxValue.
			Assert.Equal(DateTime.MaxValue, open.GenerateTimeFrameFromRange(At(1, 0)).End);
			// With neither bound, no overtime range counts as set.
			Assert.False(new DefinedTimeSpanBasedPremiumConfigurationDto(null, null, 1, null).IsOvertimeRangeSet);
		}

		/// <summary>Summing days adds the totals and keeps one entry per premium definition.</summary>
		[Fact]
		public void SummedPremiumEvaluationImportsDays()
		{
			// Each day carries one holiday premium equal to its overall premium, so both totals
			// can be checked against each other.
			PremiumEvaluationDto Day(long definitionId, int hours) => new PremiumEvaluationDto
			{
				OverallPremium = TimeSpan.FromHours(hours),
				HolidayPremiumEvaluations = new[] { new PremiumDefinitionEvaluationDto { PremiumDefinitionId = definitionId, Premium = TimeSpan.FromHours(hours) } },
			};
			var summed = new SummedPremiumEvaluationDto();

			summed.Import(Day(1, 2));
			summed.Import(Day(2, 1));
			summed.Import(Day(1, 3));
			// An empty evaluation adds nothing and creates no entry.
			summed.Import(new PremiumEvaluationDto());

			// 2 + 1 + 3 hours give 6.
			Assert.Equal(TimeSpan.FromHours(6), summed.OverallPremium);
			// Definition 1 sums 2 + 3 = 5 hours and definition 2 keeps 1 hour. The sequence
			// comparison also expects the entries in order of first appearance.
			Assert.Equal(new[] { (1L, TimeSpan.FromHours(5)), (2L, TimeSpan.FromHours(1)) }, summed.PremiumDefinitionEvaluations.Select(x => (x.PremiumDefinitionId, x.Premium)));
		}

		/// <summary>A report counts only categories holding irregularities.</summary>
		[Fact]
		public void IrregularitiesExistOnlyWithEntries()
		{
			// A category created without irregularities does not make the report count as having
			// any.
			var report = new IrregularityReportOfStaffForWorkingDayDto(1)
			{
				CoreTimeViolationIrregularities = new IrregularityReportCategoryDto<CoreTimeIrregularityDto>(IrregularityType.CoreTimePeriodViolation),
			};
			Assert.False(report.AreIrregularitiesExisting());

			// One irregularity in any single category is enough.
			report.LongBreakDurationIrregularities = new IrregularityReportCategoryDto<LongBreakDurationIrregularityDto>(IrregularityType.LongBreakDuration)
			{
				Irregularities = new[] { new LongBreakDurationIrregularityDto() },
			};
			Assert.True(report.AreIrregularitiesExisting());
		}
	}
}
