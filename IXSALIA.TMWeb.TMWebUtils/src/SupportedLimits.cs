using System;
using Itenso.TimePeriod;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;
using IXSALIA.TMWeb.TMWebException.General;
namespace IXSALIA.TMWeb.TMWebUtils {
	/// <summary>
	/// The years the program evaluates and accepts time bookings for: 1990 up to and including
	/// <see cref="MaximalEvaluationYear"/>.
	/// </summary>
	public static class SupportedLimits {
		private const int minimalEvaluationYear = 1990;
		public const int MaximalEvaluationYear = 2199;

		private static readonly DateTime firstSupportedMoment = new DateTime(minimalEvaluationYear, 1, 1);
		private static readonly DateTime firstUnsupportedMoment = new DateTime(MaximalEvaluationYear + 1, 1, 1);

		public static bool IsEvaluationDateSupported(Date date) {
			return IsMomentSupported(date.DateTime);
		}

		public static void CheckIsEvaluationDateSupported(Date date) {
			if (!IsEvaluationDateSupported(date)) {
				throw new EvaluationTimestampIsNotSupportedException($"the evaluation date {date} is not supported");
			}
		}

		public static void CheckIsEvaluationDateFrameSupported(IDateFrame dateFrame) {
			CheckUtils.EnsureNotNull(dateFrame);
			if (!IsEvaluationDateSupported(dateFrame.FirstDate) || !IsEvaluationDateSupported(dateFrame.LastDate)) {
				throw new EvaluationTimestampIsNotSupportedException($"the evaluation dates from {dateFrame.FirstDate} to {dateFrame.LastDate} are not supported");
			}
		}

		/// <summary>
		/// An open end may lie on the first moment after the supported years, as the time frame of the
		/// last supported day ends there.
		/// </summary>
		public static void CheckIsEvaluationTimeFrameSupported(ITimeFrame timeFrame) {
			CheckUtils.EnsureNotNull(timeFrame);
			bool isEndSupported = timeFrame.EndEdge == IntervalEdge.Open
				? timeFrame.EndInterval <= firstUnsupportedMoment
				: IsMomentSupported(timeFrame.EndInterval);
			if (!IsMomentSupported(timeFrame.StartInterval) || !isEndSupported) {
				throw new EvaluationTimestampIsNotSupportedException($"the evaluation time frame from {timeFrame.StartInterval} to {timeFrame.EndInterval} is not supported");
			}
		}

		public static void CheckIsEvaluationYearSupported(int year) {
			if (year < minimalEvaluationYear || year > MaximalEvaluationYear) {
				throw new EvaluationTimestampIsNotSupportedException($"the evaluation year {year} is not supported");
			}
		}

		public static bool IsTimeBookingTimestampSupported(DateTime timestamp) {
			return IsMomentSupported(timestamp);
		}

		/// <summary>
		/// The clock time of the timestamp is checked; its offset is not applied.
		/// </summary>
		public static void CheckIsTimeBookingTimestampSupported(DateTimeOffset timestamp) {
			if (!IsTimeBookingTimestampSupported(timestamp.DateTime)) {
				throw new TimeBookingTimestampIsNotSupportedException(timestamp);
			}
		}

		private static bool IsMomentSupported(DateTime moment) {
			return moment >= firstSupportedMoment && moment < firstUnsupportedMoment;
		}
	}
}
