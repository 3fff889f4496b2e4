// Stands in for TimePeriodLibrary.NET (Itenso.TimePeriod), which is not served: a list of time periods.
using System.Collections.Generic;

namespace Itenso.TimePeriod
{
	public class TimePeriodCollection : List<ITimePeriod>
	{
		public void AddAll(IEnumerable<ITimePeriod> periods)
		{
			AddRange(periods);
		}

		/// <summary>
		/// True when any two of the periods overlap; periods that only touch do not.
		/// </summary>
		public bool HasOverlaps()
		{
			for (int i = 0; i < Count; i++)
			{
				for (int j = i + 1; j < Count; j++)
				{
					if (this[i].OverlapsWith(this[j]))
					{
						return true;
					}
				}
			}
			return false;
		}
	}
}
