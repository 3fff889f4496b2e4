/*
 * An inclusive, enumerable span of Eq3Year values. Every constructor chains to the two-year one,
 * which rejects a first year later than the last. A single year makes a one-year frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
namespace IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.Year {
	public class YearFrame : IYearFrame {
		public YearFrame(int year) : this(new Eq3Year(year)) { }
		public YearFrame(Eq3Year year) : this(year, year) { }
		public YearFrame(int firstYear, int lastYear) : this(new Eq3Year(firstYear), new Eq3Year(lastYear)) { }
		public YearFrame(Eq3Year firstYear, Eq3Year lastYear) {
			if (firstYear.Value > lastYear.Value) {
				throw new ArgumentException("last year can not be before first year", nameof(lastYear));
			}
			FirstYear = firstYear;
			LastYear = lastYear;
		}
		public Eq3Year FirstYear { get; private set; }
		public Eq3Year LastYear { get; private set; }
		/// <summary>
		/// Yields a new Eq3Year for each number from FirstYear to LastYear inclusive; first 5 and
		/// last 7 give 5, 6 and 7.
		/// </summary>
		public IEnumerator<Eq3Year> GetEnumerator() {
			var currentYear = FirstYear.Value;
			while (currentYear < LastYear.Value + 1) {
				yield return new Eq3Year(currentYear);
				currentYear++;
			}
		}

		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}
}
