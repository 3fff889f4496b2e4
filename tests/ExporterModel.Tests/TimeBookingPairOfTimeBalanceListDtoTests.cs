/*
 * Pins RawDuration of a booking pair to three cases. A valid pair without adjustment gives Second
 * minus First, 08:00 to 16:30 = 510 minutes. A valid pair with an adjustment gives the adjusted
 * frame's length, 08:30 to 16:00 = 450, with the -60 correction not subtracted (that would give
 * 390). A pair whose second booking is missing gives zero, even with an adjustment set.
 */
using System;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;
using IXSALIA.TMWeb.TMWebExporter.Model.TimeBalanceList;
using IXSALIA.TMWeb.TMWebExporter.Model.TimeBooking;
using Xunit;

namespace ExporterModel.Tests
{
	public class TimeBookingPairOfTimeBalanceListDtoTests
	{
		/// <summary>
		/// A fixed +01:00 offset; the adjusted frame uses come.DateTime, the same wall-clock times
		/// without the offset.
		/// </summary>
		private static readonly DateTimeOffset come = new DateTimeOffset(2024, 3, 4, 8, 0, 0, TimeSpan.FromHours(1));

		/// <summary>The duration the time balance list prints for a booking pair (column RawDurationOfPair).</summary>
		[Theory]
		[InlineData(WorkingTimeBookingPairValidityType.Valid, false, 510)]
		[InlineData(WorkingTimeBookingPairValidityType.Valid, true, 450)]
		[InlineData(WorkingTimeBookingPairValidityType.SecondBookingIsMissing, true, 0)]
		public void RawDurationIsAdjustedOrRawSpanOfValidPairs(WorkingTimeBookingPairValidityType validity, bool isAdjusted, int expectedMinutes)
		{
			var pair = new TimeBookingPairOfTimeBalanceListDto
			{
				Validity = validity,
				First = new TimeBookingOfTimeBalanceListDto { CalculationTimestamp = come },
				Second = validity == WorkingTimeBookingPairValidityType.Valid ? new TimeBookingOfTimeBalanceListDto { CalculationTimestamp = come.AddMinutes(510) } : null,
				AdjustedBookedWorkingTime = isAdjusted
					? new AdjustedBookedWorkingTimeOverviewDto { WorkingTimeAfterAdjustments = new TimeFrame(come.DateTime.AddMinutes(30), come.DateTime.AddMinutes(480)), Correction = TimeSpan.FromMinutes(-60) }
					: null
			};

			Assert.Equal(TimeSpan.FromMinutes(expectedMinutes), pair.RawDuration);
		}
	}
}
