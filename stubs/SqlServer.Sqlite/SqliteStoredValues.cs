// Stands in for SQL Server's own storage of datetimeoffset values (see SqliteProviderServices): a DateTimeOffset is
// stored as ISO-8601 text with its offset, kept as given, and compared by its instant (collation DATETIMEOFFSET on the
// columns), as SQL Server compares datetimeoffset values in UTC. Commands carry the text; the readers of the
// commands' results give the DateTimeOffset values back.
using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using System.Data.Entity.Infrastructure.Interception;
using System.Data.SQLite;
using System.Globalization;
using System.Runtime.CompilerServices;

namespace SqlServer.Sqlite
{
	public static class SqliteStoredValues
	{
		public const string Collation = "DATETIMEOFFSET";

		private const string Format = "yyyy-MM-dd HH:mm:ss.fffffffzzz";

		/// <summary>Which result columns of a command hold DateTimeOffset values, for the commands that read such.</summary>
		internal static readonly ConditionalWeakTable<DbCommand, bool[]> Columns = new ConditionalWeakTable<DbCommand, bool[]>();

		internal static string ToStore(DateTimeOffset value) => value.ToString(Format, CultureInfo.InvariantCulture);

		internal static void SetParameter(DbParameter parameter, object value)
		{
			if (value is DateTimeOffset dateTimeOffset)
			{
				parameter.DbType = DbType.String;
				value = ToStore(dateTimeOffset);
			}

			parameter.Value = value;
		}

		private static DateTimeOffset ToDateTimeOffset(string text) => DateTimeOffset.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal);

		private static object FromStore(object value, bool isDateTimeOffset) => isDateTimeOffset && value is string text ? ToDateTimeOffset(text) : value;

		[SQLiteFunction(Name = Collation, FuncType = FunctionType.Collation)]
		public class DateTimeOffsetCollation : SQLiteFunction
		{
			public override int Compare(string param1, string param2) => ToDateTimeOffset(param1).CompareTo(ToDateTimeOffset(param2));
		}

		/// <summary>Hands the reader of a command that reads such values on in a <see cref="Reader"/>.</summary>
		internal sealed class Interceptor : DbCommandInterceptor
		{
			public override void ReaderExecuted(DbCommand command, DbCommandInterceptionContext<DbDataReader> interceptionContext)
			{
				if (interceptionContext.Result != null && Columns.TryGetValue(command, out var columns))
				{
					interceptionContext.Result = new Reader(interceptionContext.Result, columns);
				}
			}
		}

		/// <summary>
		/// Only GetValue, GetValues, the indexers and GetFieldType give such a column as
		/// DateTimeOffset; the typed getters hand on to the inner reader, so GetString gives the
		/// stored text, where SQL Server's reader throws InvalidCastException for a datetimeoffset
		/// column.
		/// </summary>
		private sealed class Reader : DbDataReader
		{
			private readonly DbDataReader inner;

			private readonly bool[] columns;

			public Reader(DbDataReader inner, bool[] columns)
			{
				this.inner = inner;
				this.columns = columns;
			}

			private bool IsDateTimeOffset(int ordinal) => ordinal < columns.Length && columns[ordinal];

			public override object GetValue(int ordinal) => FromStore(inner.GetValue(ordinal), IsDateTimeOffset(ordinal));

			public override int GetValues(object[] values)
			{
				var count = inner.GetValues(values);
				for (var i = 0; i < count; i++)
				{
					values[i] = FromStore(values[i], IsDateTimeOffset(i));
				}

				return count;
			}

			public override Type GetFieldType(int ordinal) => IsDateTimeOffset(ordinal) ? typeof(DateTimeOffset) : inner.GetFieldType(ordinal);

			public override object this[int ordinal] => GetValue(ordinal);

			public override object this[string name] => GetValue(GetOrdinal(name));

			public override int Depth => inner.Depth;

			public override int FieldCount => inner.FieldCount;

			public override bool HasRows => inner.HasRows;

			public override bool IsClosed => inner.IsClosed;

			public override int RecordsAffected => inner.RecordsAffected;

			public override bool Read() => inner.Read();

			public override bool NextResult() => inner.NextResult();

			public override void Close() => inner.Close();

			protected override void Dispose(bool disposing)
			{
				if (disposing)
				{
					inner.Dispose();
				}

				base.Dispose(disposing);
			}

			public override bool IsDBNull(int ordinal) => inner.IsDBNull(ordinal);

			public override string GetName(int ordinal) => inner.GetName(ordinal);

			public override int GetOrdinal(string name) => inner.GetOrdinal(name);

			public override string GetDataTypeName(int ordinal) => inner.GetDataTypeName(ordinal);

			public override bool GetBoolean(int ordinal) => inner.GetBoolean(ordinal);

			public override byte GetByte(int ordinal) => inner.GetByte(ordinal);

			public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) => inner.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length);

			public override char GetChar(int ordinal) => inner.GetChar(ordinal);

			public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) => inner.GetChars(ordinal, dataOffset, buffer, bufferOffset, length);

			public override DateTime GetDateTime(int ordinal) => inner.GetDateTime(ordinal);

			public override decimal GetDecimal(int ordinal) => inner.GetDecimal(ordinal);

			public override double GetDouble(int ordinal) => inner.GetDouble(ordinal);

			public override float GetFloat(int ordinal) => inner.GetFloat(ordinal);

			public override Guid GetGuid(int ordinal) => inner.GetGuid(ordinal);

			public override short GetInt16(int ordinal) => inner.GetInt16(ordinal);

			public override int GetInt32(int ordinal) => inner.GetInt32(ordinal);

			public override long GetInt64(int ordinal) => inner.GetInt64(ordinal);

			public override string GetString(int ordinal) => inner.GetString(ordinal);

			public override IEnumerator GetEnumerator() => ((IEnumerable)inner).GetEnumerator();
		}
	}
}
