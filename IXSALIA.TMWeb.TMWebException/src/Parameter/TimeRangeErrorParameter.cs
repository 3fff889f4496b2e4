using System;

using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebException.Parameter {
	/// <summary>
	/// The period itself is never serialized. Only the anonymous Start and End pair built below is
	/// exposed.
	/// </summary>
	public class TimeRangeErrorParameter : BaseErrorParameter {
		[NonSerialized]
		readonly ITimePeriod originalTimeRange;

		public TimeRangeErrorParameter( ITimePeriod timeRange ) : base( ErrorParameterType.TimeRange ) {
			originalTimeRange = timeRange;
		}

		/// <summary>
		/// Each read builds a new object from the stored period. A null period makes this getter
		/// throw.
		/// </summary>
		public object TimeRange {
			/* we just have to return a type that can be serialized, all other properties are not required */
			get { return new { originalTimeRange.Start, originalTimeRange.End }; }
		}
	}
}
