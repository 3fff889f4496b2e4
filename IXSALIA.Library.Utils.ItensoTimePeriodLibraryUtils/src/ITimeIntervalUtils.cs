/*
 * Extension helpers for Itenso ITimeInterval values. GetIntersection finds how the two intervals
 * relate with GetRelation and builds their overlap as a new TimeInterval.
 * GetDurationOfIntersection turns that overlap into a TimeSpan. The conversion helpers rebuild an
 * interval with fixed edges, either one at a time or lazily over a sequence through Select.
 */
using System;
using System.Collections.Generic;
using Itenso.TimePeriod;
using System.Linq;
namespace IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils
{
	public static class ITimeIntervalUtils {
		/// <summary>
		/// Returns the overlap of the two intervals, or null when they do not overlap. The bounds
		/// are the later start and the earlier end, picked by how timeInterval relates to
		/// otherTimeInterval. Example: [08:00, 12:00) against [10:00, 14:00] is EndInside. That
		/// takes the start from otherTimeInterval and the end from timeInterval, with a closed
		/// start edge and an open end edge, giving [10:00, 12:00).
		/// </summary>
		public static ITimeInterval GetIntersection(this ITimeInterval timeInterval, ITimeInterval otherTimeInterval) {
			// Each edge comes from the interval supplying that bound; when both bounds coincide,
			// an open edge wins.
			var intersectionStartEdge = timeInterval.StartInterval > otherTimeInterval.StartInterval ? timeInterval.StartEdge : timeInterval.StartInterval < otherTimeInterval.StartInterval ? otherTimeInterval.StartEdge : (timeInterval.StartEdge == IntervalEdge.Open ? IntervalEdge.Open : otherTimeInterval.StartEdge);
			var intersectionEndEdge = timeInterval.EndInterval < otherTimeInterval.EndInterval ? timeInterval.EndEdge : timeInterval.EndInterval > otherTimeInterval.EndInterval ? otherTimeInterval.EndEdge : (timeInterval.EndEdge == IntervalEdge.Open ? IntervalEdge.Open : otherTimeInterval.EndEdge);
			// The touching relations return null just like the disjoint ones, whatever the edges
			// are. Any relation not listed falls through to the default null.
			switch (timeInterval.GetRelation(otherTimeInterval)) {
			case PeriodRelation.After:
			case PeriodRelation.StartTouching:
				return null;
			case PeriodRelation.StartInside:
				return new Itenso.TimePeriod.TimeInterval(
					timeInterval.StartInterval, 
					otherTimeInterval.EndInterval,
					intersectionStartEdge, 
					intersectionEndEdge,
					true,
					false
				);
			case PeriodRelation.InsideStartTouching:
				return new Itenso.TimePeriod.TimeInterval(
					timeInterval.StartInterval, 
					timeInterval.EndInterval,
					intersectionStartEdge, 
					intersectionEndEdge,
					true,
					false
				);
			// timeInterval encloses the other and both share a start, so the shared start and the
			// other's earlier end bound the overlap.
			case PeriodRelation.EnclosingStartTouching:
				return new Itenso.TimePeriod.TimeInterval(
					timeInterval.StartInterval, 
					otherTimeInterval.EndInterval,
					intersectionStartEdge, 
					intersectionEndEdge,
					true,
					false
				);
			case PeriodRelation.Enclosing:
			case PeriodRelation.EnclosingEndTouching:
				return new Itenso.TimePeriod.TimeInterval(
					otherTimeInterval.StartInterval, 
					otherTimeInterval.EndInterval,
					intersectionStartEdge, 
					intersectionEndEdge,
					true,
					false
				);
			case PeriodRelation.ExactMatch:
				return new Itenso.TimePeriod.TimeInterval(
					otherTimeInterval.StartInterval, 
					otherTimeInterval.EndInterval,
					intersectionStartEdge, 
					intersectionEndEdge,
					true,
					false
				);
			case PeriodRelation.Inside:
			case PeriodRelation.InsideEndTouching:
				return new Itenso.TimePeriod.TimeInterval(
					timeInterval.StartInterval, 
					timeInterval.EndInterval,
					intersectionStartEdge, 
					intersectionEndEdge,
					true,
					false
				);
			case PeriodRelation.EndInside:
				return new Itenso.TimePeriod.TimeInterval(
					otherTimeInterval.StartInterval, 
					timeInterval.EndInterval,
					intersectionStartEdge, 
					intersectionEndEdge,
					true,
					false
				);
			case PeriodRelation.EndTouching:
			case PeriodRelation.Before:
				return null;
			default:
				return null;
			}
		}

		/// <summary>
		/// Returns zero when the intervals do not overlap, so callers can add up overlaps without
		/// checking for null.
		/// </summary>
		public static TimeSpan GetDurationOfIntersection(this ITimeInterval timeInterval, ITimeInterval otherTimeInterval) {
			var intersection = GetIntersection(timeInterval, otherTimeInterval);
			if (intersection != null) {
				return intersection.Duration;
			}
			return TimeSpan.Zero;
		}
	
		/// <summary>
		/// Keeps Start and End as the interval reports them and marks both edges closed.
		/// </summary>
		public static ITimeInterval ConvertToFullyClosedTimeInterval(this ITimeInterval timeInterval) {
			return new Itenso.TimePeriod.TimeInterval(timeInterval.Start, timeInterval.End, IntervalEdge.Closed, IntervalEdge.Closed, true, false);
		}

		/// <summary>
		/// Lazy: each interval is converted only when the sequence is enumerated.
		/// </summary>
		public static IEnumerable<ITimeInterval> ConvertToFullyClosedTimeIntervals(this IEnumerable<ITimeInterval> timeIntervals) {
			return timeIntervals.Select(x => x.ConvertToFullyClosedTimeInterval());
		}

		/// <summary>
		/// Moves any bound whose millisecond component is 999 forward by one tick, then gives the
		/// result a closed start and an open end. Example: an end of 23:59:59.9999999 becomes
		/// 00:00:00 on the next day. An end of 12:00:00.999 becomes 12:00:00.9990001, because the
		/// test looks only at the millisecond.
		/// </summary>
		public static ITimeInterval ConvertIntervalWithPreviouslyClosedStartAndOpenEndBack(this ITimeInterval timeInterval) {
			var start = timeInterval.Start;
			var end = timeInterval.End;
			if (timeInterval.Start.Millisecond == 999) {
				start = start + TimeSpan.FromTicks(1);
			}
			if (timeInterval.End.Millisecond == 999) {
				end = end + TimeSpan.FromTicks(1);
			}
			return new Itenso.TimePeriod.TimeInterval(start, end, IntervalEdge.Closed, IntervalEdge.Open, true, false);
		}
		public static IEnumerable<ITimeInterval> ConvertIntervalsWithPreviouslyClosedStartAndOpenEndBack(this IEnumerable<ITimeInterval> timeIntervals) {
			return timeIntervals.Select(x => x.ConvertIntervalWithPreviouslyClosedStartAndOpenEndBack());
		}
	}
}
