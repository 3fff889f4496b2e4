using System;
using System.Collections.Generic;
using System.Linq;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.Clock;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval.Enumeration;
using Itenso.TimePeriod;

namespace IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval
{
	/// <summary>
	/// A time interval whose start is closed; the end edge is given (open by default), so
	/// [start, end) is the usual form.
	/// </summary>
	public class TimeFrame : Itenso.TimePeriod.TimeInterval, ITimeFrame
	{
		/// <summary>
		/// Every moment from DateTime.MinValue up to DateTime.MaxValue.
		/// </summary>
		public static TimeFrame Anytime => new TimeFrame(DateTime.MinValue, DateTime.MaxValue);

		/// <summary>
		/// An empty frame at DateTime.MinValue that holds no moment.
		/// </summary>
		public static TimeFrame Never => new TimeFrame(DateTime.MinValue, DateTime.MinValue);

		public TimeFrame(DateTime start, DateTime end, IntervalEdge endEdge = IntervalEdge.Open)
			: base(start, end, IntervalEdge.Closed, endEdge)
		{
		}

		/// <summary>
		/// A moment, both edges closed.
		/// </summary>
		public TimeFrame(DateTime moment)
			: this(moment, moment, IntervalEdge.Closed)
		{
		}

		/// <summary>
		/// The whole day: its midnight up to the next midnight.
		/// </summary>
		public TimeFrame(Date date)
			: this(date.DateTime, date.DateTime.AddDays(1))
		{
		}

		public TimeFrame(ITimeInterval timeInterval)
			: base(timeInterval.StartInterval, timeInterval.EndInterval, timeInterval.StartEdge, timeInterval.EndEdge, timeInterval.IsIntervalEnabled)
		{
		}

		internal TimeFrame(DateTime start, DateTime end, IntervalEdge startEdge, IntervalEdge endEdge)
			: base(start, end, startEdge, endEdge)
		{
		}

		/// <summary>
		/// Null when the two share no moment. Each bound comes from the period that lies inside
		/// on that side; on equal bounds an open edge wins.
		/// </summary>
		public ITimeFrame GetIntersection(ITimePeriod other)
		{
			if (other == null || !IntersectsWith(other))
			{
				return null;
			}
			var otherInterval = other as ITimeInterval;
			var otherStartEdge = otherInterval?.StartEdge ?? IntervalEdge.Closed;
			var otherEndEdge = otherInterval?.EndEdge ?? IntervalEdge.Closed;
			var start = StartInterval > other.Start ? StartInterval : other.Start;
			var end = EndInterval < other.End ? EndInterval : other.End;
			var startEdge = StartInterval > other.Start ? StartEdge : StartInterval < other.Start ? otherStartEdge : StartEdge == IntervalEdge.Open ? StartEdge : otherStartEdge;
			var endEdge = EndInterval < other.End ? EndEdge : EndInterval > other.End ? otherEndEdge : EndEdge == IntervalEdge.Open ? EndEdge : otherEndEdge;
			return new TimeFrame(start, end, startEdge, endEdge);
		}

		public IEnumerable<ITimeFrame> GetIntersections(IEnumerable<ITimePeriod> others)
		{
			return others.Select(GetIntersection).Where(intersection => intersection != null).ToList();
		}

		/// <summary>
		/// True when some moment of the day lies in the frame.
		/// </summary>
		public bool HasInside(Date date)
		{
			return GetIntersection(new TimeFrame(date)) is ITimeFrame intersection && intersection.Duration > TimeSpan.Zero;
		}

		public ITimeFrameEnumeration ToTimeFrameEnumeration()
		{
			return new TimeFrameEnumeration(new ITimeFrame[] { this });
		}

		/// <summary>
		/// Every moment of the frame that shows the given time of day, earliest first. Without
		/// respecting the edges, moments on an open bound count too.
		/// </summary>
		public IEnumerable<DateTime> GetMomentsWithTime(Time time, bool respectIntervalEdges = true)
		{
			var moments = new List<DateTime>();
			// Starts a day early so that 24:00 of that day, the start's midnight, is found too.
			var firstDay = StartInterval.Date == DateTime.MinValue.Date ? StartInterval.Date : StartInterval.Date.AddDays(-1);
			for (var day = firstDay; day <= EndInterval.Date && DateTime.MaxValue - day >= time.Duration; day = day.AddDays(1))
			{
				var moment = time.ToDateTime(day);
				if (respectIntervalEdges ? HasInside(moment) : moment >= StartInterval && moment <= EndInterval)
				{
					moments.Add(moment);
				}
				if (day == DateTime.MaxValue.Date)
				{
					break;
				}
			}
			return moments;
		}

		public bool IsNever()
		{
			return IsSamePeriod(Never);
		}

		/// <summary>
		/// The times of day of start and end; an end at the midnight after a later start becomes
		/// 24:00.
		/// </summary>
		public IClockTimeFrame ToClockTimeFrame()
		{
			var end = EndInterval.TimeOfDay == TimeSpan.Zero && EndInterval > StartInterval ? new Time(24) : new Time(EndInterval.TimeOfDay);
			return new ClockTimeFrame(new Time(StartInterval.TimeOfDay), end);
		}

		public override bool Equals(object obj)
		{
			return obj is ITimeInterval other && StartInterval == other.StartInterval && EndInterval == other.EndInterval
				&& StartEdge == other.StartEdge && EndEdge == other.EndEdge;
		}

		public override int GetHashCode()
		{
			return StartInterval.GetHashCode() ^ (EndInterval.GetHashCode() * 397) ^ ((int)StartEdge << 1) ^ (int)EndEdge;
		}
	}
}
