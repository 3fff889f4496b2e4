// Stands in for TimePeriodLibrary.NET (Itenso.TimePeriod), which is not served: a period whose start and end can each be open or closed.
using System;

namespace Itenso.TimePeriod
{
	public interface ITimeInterval : ITimePeriod
	{
		DateTime StartInterval { get; }

		DateTime EndInterval { get; }

		IntervalEdge StartEdge { get; }

		IntervalEdge EndEdge { get; }

		/// <summary>
		/// When false the edges are not heeded and both ends count as closed.
		/// </summary>
		bool IsIntervalEnabled { get; set; }
	}
}
