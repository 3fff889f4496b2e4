using System.Collections.Generic;
using System.Linq;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval.Enumeration;
using Itenso.TimePeriod;

namespace IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval
{
	public class TimeFrameSubtractor : ITimeFrameSubtractor
	{
		private readonly ITimeFrameCombiner combiner = new TimeFrameCombiner();

		/// <summary>
		/// Cuts every subtrahend out of the minuends: [8, 12) minus [9, 10) gives [8, 9) and
		/// [10, 12). With combinePeriods the minuends are combined first, otherwise each is cut on
		/// its own and overlaps among them stay.
		/// </summary>
		public ITimeFrameEnumeration SubtractTimeFrames(IEnumerable<ITimeFrame> minuends, IEnumerable<ITimeFrame> subtrahends, bool combinePeriods = true)
		{
			var subtrahendList = combiner.Combine(subtrahends).ToList();
			var pieces = combinePeriods ? combiner.Combine(minuends).ToList() : minuends.ToList();
			foreach (var subtrahend in subtrahendList)
			{
				pieces = pieces.SelectMany(piece => Subtract(piece, subtrahend)).ToList();
			}
			return new TimeFrameEnumeration(pieces.OrderBy(x => x.StartInterval), false);
		}

		/// <summary>
		/// The parts of the minuend before and after the subtrahend; a bound of the subtrahend
		/// becomes the opposite edge on the remaining part.
		/// </summary>
		private static IEnumerable<ITimeFrame> Subtract(ITimeFrame minuend, ITimeFrame subtrahend)
		{
			if (!minuend.IntersectsWith(subtrahend))
			{
				return new[] { minuend };
			}
			var rest = new List<ITimeFrame>();
			if (subtrahend.StartInterval > minuend.StartInterval)
			{
				rest.Add(new TimeFrame(minuend.StartInterval, subtrahend.StartInterval, minuend.StartEdge, Opposite(subtrahend.StartEdge)));
			}
			if (subtrahend.EndInterval < minuend.EndInterval)
			{
				rest.Add(new TimeFrame(subtrahend.EndInterval, minuend.EndInterval, Opposite(subtrahend.EndEdge), minuend.EndEdge));
			}
			return rest;
		}

		private static IntervalEdge Opposite(IntervalEdge edge)
		{
			return edge == IntervalEdge.Closed ? IntervalEdge.Open : IntervalEdge.Closed;
		}
	}
}
