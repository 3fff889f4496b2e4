/*
 * Extension helpers for TimeSpan: summing, absolute value, min and max, rounding, scaling and
 * converting ticks. Round asks GetTicksOfUnit for the tick count of the unit, divides by it and
 * rounds the quotient by the chosen mode.
 */
using System;
using System.Collections.Generic;
namespace IXSALIA.Library.Utils.Common {
	public static class TimeSpanUtils {
		/// <summary>
		/// Sum of the selected time spans; an empty sequence gives zero.
		/// </summary>
		public static TimeSpan Sum<T>(this IEnumerable<T> source, Func<T, TimeSpan> selector) {
			CheckUtils.EnsureNotNull(source, selector);
			// Ticks are added as long and turned into a TimeSpan once at the end, so an empty
			// source gives zero.
			long ticks = 0;
			foreach (T item in source) {
				ticks += selector(item).Ticks;
			}
			return TimeSpan.FromTicks(ticks);
		}
		public static TimeSpan Sum(this IEnumerable<TimeSpan> source) {
			return source.Sum(timeSpan => timeSpan);
		}
		public static TimeSpan Abs(this TimeSpan timeSpan) {
			return timeSpan.Duration();
		}
		public static TimeSpan Max(this TimeSpan first, TimeSpan second) {
			return first >= second ? first : second;
		}
		public static TimeSpan Min(this TimeSpan first, TimeSpan second) {
			return first <= second ? first : second;
		}
		/// <summary>
		/// Rounds to a whole unit, by default to the nearest minute (e.g. 1:30:30 gives 1:31).
		/// </summary>
		public static TimeSpan Round(this TimeSpan timeSpan, TimeSpanRoundingModeType roundingMode = TimeSpanRoundingModeType.Nearest, TimeSpanRoundingUnitType roundingUnit = TimeSpanRoundingUnitType.Minute) {
			long unitTicks = GetTicksOfUnit(roundingUnit);
			// decimal keeps the quotient exact. For example, 1:30:30 is 90.5 minutes and rounds to
			// 91.
			decimal units = (decimal)timeSpan.Ticks / unitTicks;
			switch (roundingMode) {
				case TimeSpanRoundingModeType.Nearest:
					// AwayFromZero turns -90.5 minutes into -91, mirroring the positive halves.
					units = Math.Round(units, MidpointRounding.AwayFromZero);
					break;
				case TimeSpanRoundingModeType.Down:
					// Floor goes toward negative infinity, so -1:30:30 gives -1:31 rather than
					// -1:30.
					units = Math.Floor(units);
					break;
				default:
					throw new NotSupportedException("rounding mode " + roundingMode.GetNameOfValue() + " is not supported");
			}
			return TimeSpan.FromTicks((long)units * unitTicks);
		}
		/// <summary>
		/// The time span scaled by the factor, to the nearest tick.
		/// </summary>
		public static TimeSpan Multiply(this TimeSpan timeSpan, double factor) {
			// The product is computed in double and rounded to the nearest tick, with halves going
			// away from zero.
			return TimeSpan.FromTicks((long)Math.Round(timeSpan.Ticks * factor, MidpointRounding.AwayFromZero));
		}
		public static TimeSpan ToTimeSpan(this long ticks) {
			return TimeSpan.FromTicks(ticks);
		}
		private static long GetTicksOfUnit(TimeSpanRoundingUnitType roundingUnit) {
			switch (roundingUnit) {
				case TimeSpanRoundingUnitType.Minute:
					return TimeSpan.TicksPerMinute;
				// Reached only for a value outside the enum's defined members.
				default:
					throw new NotSupportedException("rounding unit " + roundingUnit.GetNameOfValue() + " is not supported");
			}
		}
	}
}
