/*
 * Min and Max compare Eq3Year values by Value and return a new Eq3Year built from the chosen
 * number through ToYear.
 */
using System;
namespace IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.Year {
	public static class Eq3YearUtils {
		public static Eq3Year ToYear(this int year) {
			return new Eq3Year(year);
		}
		public static Eq3Year Min(Eq3Year first, Eq3Year second) {
			return Math.Min(first.Value, second.Value).ToYear();
		}
		public static Eq3Year Max(Eq3Year first, Eq3Year second) {
			return Math.Max(first.Value, second.Value).ToYear();
		}
	}
}
