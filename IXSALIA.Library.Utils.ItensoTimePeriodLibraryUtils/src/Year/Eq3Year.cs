using System;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using Date = Itenso.TimePeriod.Date;

namespace IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.Year
{
	/// <summary>
	/// A calendar year as a value of its own.
	/// </summary>
	public struct Eq3Year : IEquatable<Eq3Year>, IComparable<Eq3Year>
	{
		public Eq3Year(int value)
		{
			Value = value;
		}

		public int Value { get; }

		/// <summary>
		/// The 1st of January of the year.
		/// </summary>
		public Date FirstDate => new Date(Value, 1, 1);

		public Eq3Year GetNextYear()
		{
			return new Eq3Year(Value + 1);
		}

		public Eq3Year GetPreviousYear()
		{
			return new Eq3Year(Value - 1);
		}

		/// <summary>
		/// Every day of the year, 1st of January to 31st of December.
		/// </summary>
		public IDateFrame ToDateFrame()
		{
			return IDateFrameUtils.GetYearAsDateFrame(Value);
		}

		public bool IsDateInYear(Date date)
		{
			return date.Year == Value;
		}

		public bool Equals(Eq3Year other) => Value == other.Value;

		public override bool Equals(object obj) => obj is Eq3Year other && Equals(other);

		public override int GetHashCode() => Value.GetHashCode();

		public int CompareTo(Eq3Year other) => Value.CompareTo(other.Value);

		public override string ToString() => Value.ToString();

		public static bool operator ==(Eq3Year first, Eq3Year second) => first.Value == second.Value;

		public static bool operator !=(Eq3Year first, Eq3Year second) => first.Value != second.Value;

		public static bool operator <=(Eq3Year first, Eq3Year second) => first.Value <= second.Value;

		public static bool operator >=(Eq3Year first, Eq3Year second) => first.Value >= second.Value;
	}
}
