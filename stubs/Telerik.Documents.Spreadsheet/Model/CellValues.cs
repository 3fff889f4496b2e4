// Stand-in for Telerik Document Processing (spreadsheet cell values): only the members the exporters call.
using System;
using System.Globalization;

namespace Telerik.Windows.Documents.Spreadsheet.Model
{
	public enum CellValueType
	{
		Text,
		Number,
		Boolean
	}

	public interface ICellValue
	{
		CellValueType ValueType { get; }

		/// <summary>
		/// The value as stored: text as it is, numbers in invariant culture, booleans as TRUE/FALSE.
		/// </summary>
		string RawValue { get; }
	}

	public sealed class TextCellValue : ICellValue
	{
		internal TextCellValue(string value)
		{
			Value = value ?? string.Empty;
		}

		public CellValueType ValueType => CellValueType.Text;

		public string Value { get; }

		public string RawValue => Value;
	}

	public sealed class NumberCellValue : ICellValue
	{
		internal NumberCellValue(double value)
		{
			Value = value;
		}

		public CellValueType ValueType => CellValueType.Number;

		public double Value { get; }

		public string RawValue => Value.ToString("R", CultureInfo.InvariantCulture);
	}

	public sealed class BooleanCellValue : ICellValue
	{
		internal BooleanCellValue(bool value)
		{
			Value = value;
		}

		public CellValueType ValueType => CellValueType.Boolean;

		public bool Value { get; }

		public string RawValue => Value ? "TRUE" : "FALSE";
	}

	public static class CellValueFactory
	{
		public static ICellValue Create(double value)
		{
			return new NumberCellValue(value);
		}

		public static ICellValue Create(bool value)
		{
			return new BooleanCellValue(value);
		}

		/// <summary>
		/// A date is stored as its serial day number (OLE automation date), as spreadsheets do.
		/// </summary>
		public static ICellValue Create(DateTime value)
		{
			return new NumberCellValue(value.ToOADate());
		}

		public static ICellValue CreateTextCellValue(string value)
		{
			return new TextCellValue(value);
		}
	}

	/// <summary>
	/// A number format such as "0", "dd.MM.yyyy" or "[h]:mm".
	/// </summary>
	public class CellValueFormat
	{
		public static readonly CellValueFormat GeneralFormat = new CellValueFormat("General");

		public CellValueFormat(string formatString)
		{
			FormatString = formatString ?? "General";
		}

		public string FormatString { get; }

		/// <summary>
		/// The text a cell with this format shows for a number: elapsed-time formats give hours:minutes,
		/// date formats a date, other formats the number with the format's decimals.
		/// </summary>
		public string Format(double value, CultureInfo culture)
		{
			string f = FormatString;
			if (f == "General")
			{
				return value.ToString(culture);
			}
			if (f.StartsWith("[h]", StringComparison.OrdinalIgnoreCase))
			{
				TimeSpan span = TimeSpan.FromDays(value);
				string sign = span < TimeSpan.Zero ? "-" : string.Empty;
				span = span.Duration();
				string text = sign + (long)span.TotalHours + ":" + span.Minutes.ToString("00");
				return f.EndsWith(":ss") ? text + ":" + span.Seconds.ToString("00") : text;
			}
			if (f.IndexOf('y') >= 0 || f.IndexOf('d') >= 0)
			{
				return DateTime.FromOADate(value).ToString(f.Replace("m", "M"), culture);
			}
			return value.ToString(f, culture);
		}
	}
}
