using System;

namespace IXSALIA.TMWeb.TMWebCore.Util
{
	using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;
	using Itenso.TimePeriod;
	using IXSALIA.TMWeb.TMWebModel.Calculation;

	/// <summary>
	/// Class RoundingUtils.
	/// </summary>
	public static class RoundingUtils
	{
		/// <summary>
		/// Rounds the date time.
		/// </summary>
		/// <param name="dateTime">The date time.</param>
		/// <param name="roundingMode">The rounding mode.</param>
		/// <param name="minuteStep">The minute step.</param>
		/// <param name="roundingBase">The rounding base.</param>
		/// <returns>DateTime.</returns>
		public static DateTime RoundDateTime(DateTime dateTime, RoundingModeType roundingMode, int minuteStep, int roundingBase)
		{
			// Offset of the step grid in minutes; roundingBase 7 with minuteStep 5 gives rest 2,
			// so the grid lies at :02, :07, :12 and so on.
			long rest = 0;

			if (minuteStep != 0)
			{
				rest = roundingBase % minuteStep;
			}

			long minute = rest * TimeSpan.TicksPerMinute;

			var ticksDiff = dateTime.Ticks - minute;
			// A minuteStep of 0 makes alignStep 0, and the division below then throws.
			var alignStep = minuteStep * TimeSpan.TicksPerMinute;
			var f = ticksDiff / alignStep; //round down

			// Times already on the grid are returned unchanged in both modes, so Floor and Ceil
			// agree there.
			if ((ticksDiff % alignStep) == 0)
			{
				return dateTime;
			}

			int r;
			switch (roundingMode)
			{
				case RoundingModeType.RoundDown:
					r = 0;
					break;
				case RoundingModeType.RoundUp:
					r = 1;
					break;
				default:
					throw new NotSupportedException($"not implemented for {roundingMode}");
			}

			// With step 5 and offset 2, 10:09 becomes 10:07 for Floor and 10:12 for Ceil; the Kind
			// of the input is kept.
			return new DateTime(minute + alignStep * (f + r), dateTime.Kind);
		}

		/// <summary>
		/// Gets the rounding range.
		/// </summary>
		/// <param name="dateTime">The date time.</param>
		/// <param name="minuteStep">The minute step.</param>
		/// <param name="roundingBase">The rounding base.</param>
		/// <returns>ITimeFrame.</returns>
		public static ITimeFrame GetRoundingRange(DateTime dateTime, int minuteStep, int roundingBase)
		{
			// The open frame runs from the grid point below to the one above; on a grid point both
			// ends are the same.
			return new TimeFrame(
				RoundDateTime(dateTime, RoundingModeType.RoundDown, minuteStep, roundingBase),
				RoundDateTime(dateTime, RoundingModeType.RoundUp, minuteStep, roundingBase),
				IntervalEdge.Open);
		}
	}
}
