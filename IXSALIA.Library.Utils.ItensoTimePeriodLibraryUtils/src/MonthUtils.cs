/*
 * Lists each calendar day of an Itenso Month, from its Start to its End, by calling
 * ItensoDateUtils.
 */
using System.Collections.Generic;
using Itenso.TimePeriod;

namespace IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils
{
	public static class MonthUtils {
		public static IEnumerable<Date> GetDates(this Month month) {
			return ItensoDateUtils.GetItensoDatesBetweenDateTimes(month.Start, month.End);
		}
	}
}
