/*
 * Builds Telerik spreadsheet cell values from nullable times, dates, text and numbers. Every
 * nullable overload turns null into an empty text cell, so a missing value shows blank instead of
 * 0; otherwise it converts the value to a number or date. Time values end up as a fraction of a
 * day unless decimal hours are asked for through the rendering type.
 */
using Itenso.TimePeriod;
using Telerik.Windows.Documents.Spreadsheet.Model;

namespace IXSALIA.TMWeb.TMWebExporter.TelerikDocumentProcessing.XLSX
{
	public static class Eq3CellValueFactory
	{
		public static ICellValue CreateTimeSpanCellValue (System.DateTimeOffset? dateTimeOffset)
		{
			if (dateTimeOffset == null) {
				return CellValueFactory.CreateTextCellValue (string.Empty);
			}

			return CreateTimeSpanCellValue ((System.DateTimeOffset)dateTimeOffset);
		}

		/// <summary>
		/// Keeps only the time of day and drops the date and offset, so 14:15 on any day becomes
		/// 14.25 / 24 = 0.59375.
		/// </summary>
		public static ICellValue CreateTimeSpanCellValue (System.DateTimeOffset dateTimeOffset)
		{
			return CreateTimeSpanCellValue (dateTimeOffset.TimeOfDay);
		}

		public static ICellValue CreateTimeSpanCellValue (System.TimeSpan? timeSpan)
		{
			if (timeSpan == null) {
				return CellValueFactory.CreateTextCellValue (string.Empty);
			}

			return CreateTimeSpanCellValue ((System.TimeSpan)timeSpan);
		}

		/// <summary>
		/// Stores the span as a fraction of a day. For example, 6 h 30 min gives 6.5 / 24 ≈ 0.2708.
		/// A span longer than a day gives more than 1, and a negative span stays negative.
		/// </summary>
		public static ICellValue CreateTimeSpanCellValue (System.TimeSpan timeSpan)
		{
			return CellValueFactory.Create (timeSpan.TotalDays);
		}

		/// <summary>
		/// AsTimeSpan writes a fraction of a day and AsDouble writes decimal hours. Any other
		/// rendering type falls back to the day fraction.
		/// </summary>
		public static ICellValue CreateTimeSpanCellValueWithRenderingType (System.TimeSpan? timeSpan, Model.Evaluation.EvaluationExportTimeSpanRenderingType timeSpanRenderingType)
		{
			switch (timeSpanRenderingType)
			{
				case Model.Evaluation.EvaluationExportTimeSpanRenderingType.AsTimeSpan:
					return CreateTimeSpanCellValue(timeSpan);
				case Model.Evaluation.EvaluationExportTimeSpanRenderingType.AsDouble:
					return CreateDoubleFromTimespanCellValue(timeSpan);
				default:
					return CreateTimeSpanCellValue(timeSpan);
			}
		}

		/// <summary>
		/// Writes decimal hours instead of a day fraction, so 1 h 45 min becomes 1.75.
		/// </summary>
		public static ICellValue CreateDoubleFromTimespanCellValue (System.TimeSpan? timeSpan)
		{
			if (timeSpan != null)
			{
				return CreateDoubleCellValue (((System.TimeSpan)timeSpan).TotalHours);
			}
			return CellValueFactory.CreateTextCellValue (string.Empty);
		}

		public static ICellValue CreateTextCellValue (string value)
		{
			// A null string becomes empty text, so the cell is never given null.
			return CellValueFactory.CreateTextCellValue (value == null ? string.Empty : value);
		}

		public static ICellValue CreateLongCellValue (long? nullableLong)
		{
			ICellValue cellValue;
			if (nullableLong != null) {
				// A value larger than 2^53 in magnitude loses precision when it is converted to
				// double.
				cellValue = CellValueFactory.Create ((double)nullableLong);
			} else {
				cellValue = CellValueFactory.CreateTextCellValue (string.Empty);
			}

			return cellValue;
		}

		public static ICellValue CreateDateCellValue (Date? nullableDate)
		{
			ICellValue cellValue;
			if (nullableDate != null) {
				// Passes on the DateTime that the Itenso Date wraps.
				cellValue = CellValueFactory.Create (((Date)nullableDate).DateTime);
			} else {
				cellValue = CellValueFactory.CreateTextCellValue (string.Empty);
			}

			return cellValue;
		}

		public static ICellValue CreateIntegerCellValue (long number)
		{
			return CellValueFactory.Create ((double)number);
		}

		public static ICellValue CreateIntegerCellValue (long? nullableNumber)
		{
			ICellValue cellValue;

			// A null number gives an empty text cell; any other value goes through the
			// non-nullable overload as a double.
			if (nullableNumber != null) {
				cellValue = CreateIntegerCellValue ((long)nullableNumber);
			} else {
				cellValue = CellValueFactory.CreateTextCellValue (string.Empty);
			}

			return cellValue;
		}

		public static ICellValue CreateBoolCellValue (bool b)
		{
			return CellValueFactory.Create (b);
		}

		public static ICellValue CreateDoubleCellValue (double d)
		{
			return CellValueFactory.Create (d);
		}

		public static ICellValue CreateNullableDoubleCellValue (double? nullableDouble)
		{
			ICellValue cellValue;
			if (nullableDouble != null) {
				cellValue = CreateDoubleCellValue ((double)nullableDouble);
			} else {
				// This goes through this class's own text helper, which gives the same empty text
				// cell as the other null branches.
				cellValue = CreateTextCellValue (string.Empty);
			}

			return cellValue;
		}
	}
}
