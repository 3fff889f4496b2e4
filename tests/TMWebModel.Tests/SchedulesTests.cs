/*
 * Tests validation of break definitions, detection of break overlaps, including overnight ones,
 * and the summing of working-time corrections. Times are whole hours built with Time(hour), and
 * each case builds its schedule or evaluation fresh.
 */
using System;
using IXSALIA.TMWeb.TMWebModel.Calculation;
using IXSALIA.TMWeb.TMWebModel.Schedules.Day;
using IXSALIA.TMWeb.TMWebModel.Schedules.Day.Breaks;
using Itenso.TimePeriod;
using Xunit;

namespace TMWebModel.Tests
{
	public class SchedulesTests
	{
		/// <summary>A flexible break must fit its allowed period, also when that period crosses midnight.</summary>
		[Theory]
		[InlineData(12, 13, 60, true)]
		[InlineData(12, 13, 61, false)]
		[InlineData(23, 1, 120, true)]
		[InlineData(23, 1, 121, false)]
		public void FlexibleBreakMustFitItsPeriod(int start, int end, int minutes, bool isValid)
		{
			// The window 12 to 13 holds 60 minutes, so 61 fails. The window 23 to 1 is read across
			// midnight as 120 minutes, so 121 fails.
			var schedule = new DailyWorkScheduleDto
			{
				DefinedFlexibleBreaks = new[] { new FlexibleBreakDefinitionDto { Start = new Time(start), End = new Time(end), DefinedDuration = TimeSpan.FromMinutes(minutes) } }
			};

			Assert.Equal(isValid, schedule.AreDefinedBreaksValid());
		}

		/// <summary>Fixed and flexible breaks are placed on one day to find overlaps, an overnight break included.</summary>
		[Theory]
		[InlineData(12, 13, 13, 14, false)]
		[InlineData(12, 14, 13, 15, true)]
		[InlineData(22, 2, 1, 3, true)]
		public void OverlappingBreaksAreFound(int fixedStart, int fixedEnd, int flexibleStart, int flexibleEnd, bool isIntersecting)
		{
			// Breaks that only touch, 12–13 and 13–14, do not overlap. The overnight 22–2 break
			// and the 1–3 break share 1 to 2.
			var fixedBreak = new FixedBreakDefinitionDto { Start = new Time(fixedStart), End = new Time(fixedEnd) };
			var flexibleBreak = new FlexibleBreakDefinitionDto { Start = new Time(flexibleStart), End = new Time(flexibleEnd), DefinedDuration = TimeSpan.FromMinutes(30) };

			Assert.Equal(isIntersecting, DailyWorkScheduleUtils.AreBreaksIntersecting(new[] { fixedBreak }, new[] { flexibleBreak }));
		}

		/// <summary>A negative booking time correction is left out of the total time, flexitime and core time corrections are not.</summary>
		[Theory]
		[InlineData(-10, 20, 90, 100)]
		[InlineData(10, 20, 110, 110)]
		public void CorrectionsOfWorkingTimePeriods(int bookingMinutes, int roundedMinutes, int total, int totalForTotalTime)
		{
			// Traced: booking −10, rounding 20 and core 80 total 90 minutes. For total time the
			// negative −10 is dropped, giving 100. With a booking of +10 both totals are 110.
			var evaluation = new EvaluatedWorkingTimePeriodsDto();
			evaluation.BookingTimePeriod.Punishments.Reductions = new[] { new WorkingTimesReductionDueToPeriodViolationDto { ReductionDuration = TimeSpan.FromMinutes(bookingMinutes) } };
			evaluation.FlexitimePeriod.Punishments.Roundings = new[] { new WorkingTimesRoundingDueToPeriodViolationDto { ReducedWorkingTimes = TimeSpan.FromMinutes(roundedMinutes) } };
			evaluation.CoreTimePeriod.Punishments.Reductions = new[] { new WorkingTimesReductionDueToPeriodViolationDto { ReductionDuration = TimeSpan.FromMinutes(80) } };

			Assert.Equal(TimeSpan.FromMinutes(total), evaluation.TotalWorkingTimesCorrection);
			Assert.Equal(TimeSpan.FromMinutes(totalForTotalTime), evaluation.TotalWorkingTimesCorrectionForTotalTimeCalculation);
		}
	}
}
