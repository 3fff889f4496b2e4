// Stands in for SQL Server's built-in date functions behind EF6's canonical functions: System.Data.SQLite.EF6 emits
// DbFunctions.DiffSeconds/DiffMinutes/DiffDays/AddDays/TruncateTime by their canonical names, which SQLite lacks.
// Diff* count the crossed boundaries, as DATEDIFF does. (charindex and last_rows_affected come from the native shim.)
using System;
using System.Data.SQLite;
using System.Globalization;

namespace SqlServer.Sqlite
{
	public static class SqliteCanonicalFunctions
	{
		/// <summary>System.Data.SQLite's default ISO8601 text of a DateTime.</summary>
		private const string Format = "yyyy-MM-dd HH:mm:ss.FFFFFFF";

		public static void Register()
		{
			foreach (var type in typeof(SqliteCanonicalFunctions).GetNestedTypes())
			{
				SQLiteFunction.RegisterFunction(type);
			}
		}

		private static DateTime? ToDate(object value)
		{
			if (value == null || value is DBNull)
			{
				return null;
			}

			return value is DateTime date
				? date
				: DateTime.Parse(Convert.ToString(value, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
		}

		private static object ToText(DateTime? date) => date.HasValue ? date.Value.ToString(Format, CultureInfo.InvariantCulture) : (object)DBNull.Value;

		private static object Diff(object start, object end, long ticksPerUnit)
		{
			var from = ToDate(start);
			var to = ToDate(end);
			// The difference is a long and never overflows. SQL Server's DATEDIFF returns int and
			// fails with an overflow error past that range, such as DiffSeconds across more than
			// about 68 years (2^31 seconds).
			return from == null || to == null ? (object)DBNull.Value : to.Value.Ticks / ticksPerUnit - from.Value.Ticks / ticksPerUnit;
		}

		[SQLiteFunction(Name = "DiffSeconds", Arguments = 2, FuncType = FunctionType.Scalar)]
		public class DiffSeconds : SQLiteFunction
		{
			public override object Invoke(object[] args) => Diff(args[0], args[1], TimeSpan.TicksPerSecond);
		}

		[SQLiteFunction(Name = "DiffMinutes", Arguments = 2, FuncType = FunctionType.Scalar)]
		public class DiffMinutes : SQLiteFunction
		{
			public override object Invoke(object[] args) => Diff(args[0], args[1], TimeSpan.TicksPerMinute);
		}

		[SQLiteFunction(Name = "DiffDays", Arguments = 2, FuncType = FunctionType.Scalar)]
		public class DiffDays : SQLiteFunction
		{
			public override object Invoke(object[] args) => Diff(args[0], args[1], TimeSpan.TicksPerDay);
		}

		[SQLiteFunction(Name = "AddDays", Arguments = 2, FuncType = FunctionType.Scalar)]
		public class AddDays : SQLiteFunction
		{
			public override object Invoke(object[] args) => args[1] is DBNull ? DBNull.Value : ToText(ToDate(args[0])?.AddDays(Convert.ToDouble(args[1], CultureInfo.InvariantCulture)));
		}

		[SQLiteFunction(Name = "TruncateTime", Arguments = 1, FuncType = FunctionType.Scalar)]
		public class TruncateTime : SQLiteFunction
		{
			public override object Invoke(object[] args) => ToText(ToDate(args[0])?.Date);
		}
	}
}
