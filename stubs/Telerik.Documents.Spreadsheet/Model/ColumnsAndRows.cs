// Stand-in for Telerik Document Processing (spreadsheet columns, rows, panes): only the members the exporters call.
using System;
using System.Globalization;
using System.Linq;

namespace Telerik.Windows.Documents.Spreadsheet.Model
{
	/// <summary>
	/// A column width in device independent pixels (1/96 inch).
	/// </summary>
	public class ColumnWidth
	{
		public ColumnWidth(double value, bool isCustom)
		{
			Value = value;
			IsCustom = isCustom;
		}

		public double Value { get; }

		public bool IsCustom { get; }
	}

	/// <summary>
	/// A row height in device independent pixels (1/96 inch).
	/// </summary>
	public class RowHeight
	{
		public RowHeight(double value, bool isCustom)
		{
			Value = value;
			IsCustom = isCustom;
		}

		public double Value { get; }

		public bool IsCustom { get; }
	}

	public class Columns
	{
		private readonly Worksheet worksheet;

		internal Columns(Worksheet worksheet)
		{
			this.worksheet = worksheet;
		}

		public ColumnSelection this[int columnIndex] => new ColumnSelection(worksheet, columnIndex);
	}

	public class ColumnSelection
	{
		/// <summary>
		/// The width of a column never set: 64 pixels, about 8.4 characters of the default font.
		/// </summary>
		public const double DefaultWidth = 64;

		private readonly Worksheet worksheet;
		private readonly int columnIndex;

		internal ColumnSelection(Worksheet worksheet, int columnIndex)
		{
			this.worksheet = worksheet;
			this.columnIndex = columnIndex;
		}

		public RangePropertyValue<ColumnWidth> GetWidth()
		{
			double? width = worksheet.GetColumnWidth(columnIndex);
			return new RangePropertyValue<ColumnWidth>(new ColumnWidth(width ?? DefaultWidth, width != null));
		}

		public void SetWidth(ColumnWidth width) => worksheet.SetColumnWidth(columnIndex, width.Value);

		/// <summary>
		/// Fits the width to the widest shown text of the column (about 7 pixels a character, 8 in bold,
		/// plus a margin); wrapped text counts with its longest word.
		/// </summary>
		public void AutoFitWidth()
		{
			double width = DefaultWidth;
			foreach (Cell cell in worksheet.GetCellsOfColumn(columnIndex))
			{
				string text = CellText.GetShownText(cell.Value, cell.Format, CultureInfo.CurrentCulture);
				if (cell.IsWrapped)
				{
					text = text.Split(' ', '\n').OrderByDescending(word => word.Length).FirstOrDefault() ?? string.Empty;
				}
				width = Math.Max(width, text.Length * (cell.IsBold ? 8 : 7) + 10);
			}
			worksheet.SetColumnWidth(columnIndex, width);
		}
	}

	public class Rows
	{
		private readonly Worksheet worksheet;

		internal Rows(Worksheet worksheet)
		{
			this.worksheet = worksheet;
		}

		public RowSelection this[int rowIndex] => new RowSelection(worksheet, rowIndex);
	}

	public class RowSelection
	{
		/// <summary>
		/// The height of a row never set: 20 pixels (15 points).
		/// </summary>
		public const double DefaultHeight = 20;

		private readonly Worksheet worksheet;
		private readonly int rowIndex;

		internal RowSelection(Worksheet worksheet, int rowIndex)
		{
			this.worksheet = worksheet;
			this.rowIndex = rowIndex;
		}

		public RangePropertyValue<RowHeight> GetHeight()
		{
			double? height = worksheet.GetRowHeight(rowIndex);
			return new RangePropertyValue<RowHeight>(new RowHeight(height ?? DefaultHeight, height != null));
		}

		public void SetHeight(RowHeight height) => worksheet.SetRowHeight(rowIndex, height.Value);
	}

	public class WorksheetViewState
	{
		public int FrozenRowsCount { get; private set; }

		public int FrozenColumnsCount { get; private set; }

		/// <summary>
		/// Keeps the first rows and columns in view while scrolling; 0 and 0 unfreezes.
		/// </summary>
		public void FreezePanes(int frozenRowsCount, int frozenColumnsCount)
		{
			FrozenRowsCount = frozenRowsCount;
			FrozenColumnsCount = frozenColumnsCount;
		}
	}

	internal static class CellText
	{
		/// <summary>
		/// The text a cell shows: text as it is, booleans as TRUE/FALSE, numbers through the cell's format.
		/// </summary>
		public static string GetShownText(ICellValue value, CellValueFormat format, CultureInfo culture)
		{
			if (value is NumberCellValue number)
			{
				return (format ?? CellValueFormat.GeneralFormat).Format(number.Value, culture);
			}
			return value?.RawValue ?? string.Empty;
		}
	}
}
