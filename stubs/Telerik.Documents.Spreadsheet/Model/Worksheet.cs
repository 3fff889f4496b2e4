// Stand-in for Telerik Document Processing (spreadsheet model): only the members the exporters call.
using System;
using System.Collections.Generic;

namespace Telerik.Windows.Documents.Spreadsheet.Model
{
	public class Worksheet
	{
		private readonly Dictionary<long, Cell> cells = new Dictionary<long, Cell>();
		private readonly Dictionary<int, double> columnWidths = new Dictionary<int, double>();
		private readonly Dictionary<int, double> rowHeights = new Dictionary<int, double>();

		internal Worksheet()
		{
			Cells = new Cells(this);
			Columns = new Columns(this);
			Rows = new Rows(this);
			ViewState = new WorksheetViewState();
		}

		public string Name { get; set; }

		public Cells Cells { get; }

		public Columns Columns { get; }

		public Rows Rows { get; }

		public WorksheetViewState ViewState { get; }

		/// <summary>
		/// The smallest range from A1 that holds every cell with a value or a format; null for an empty sheet.
		/// </summary>
		public CellRange UsedCellRange
		{
			get
			{
				if (cells.Count == 0)
				{
					return null;
				}
				int lastRow = 0, lastColumn = 0;
				foreach (Cell cell in cells.Values)
				{
					lastRow = Math.Max(lastRow, cell.RowIndex);
					lastColumn = Math.Max(lastColumn, cell.ColumnIndex);
				}
				return new CellRange(0, 0, lastRow, lastColumn);
			}
		}

		internal Cell GetCell(int rowIndex, int columnIndex, bool create)
		{
			if (rowIndex < 0 || columnIndex < 0)
			{
				throw new ArgumentOutOfRangeException(rowIndex < 0 ? nameof(rowIndex) : nameof(columnIndex));
			}
			long key = ((long)rowIndex << 20) | (uint)columnIndex;
			if (!cells.TryGetValue(key, out Cell cell) && create)
			{
				cell = new Cell(rowIndex, columnIndex);
				cells.Add(key, cell);
			}
			return cell;
		}

		internal double? GetColumnWidth(int columnIndex) => columnWidths.TryGetValue(columnIndex, out double width) ? width : (double?)null;

		internal void SetColumnWidth(int columnIndex, double width) => columnWidths[columnIndex] = width;

		internal double? GetRowHeight(int rowIndex) => rowHeights.TryGetValue(rowIndex, out double height) ? height : (double?)null;

		internal void SetRowHeight(int rowIndex, double height) => rowHeights[rowIndex] = height;

		internal IEnumerable<Cell> GetCellsOfColumn(int columnIndex)
		{
			foreach (Cell cell in cells.Values)
			{
				if (cell.ColumnIndex == columnIndex)
				{
					yield return cell;
				}
			}
		}
	}

	internal class Cell
	{
		public Cell(int rowIndex, int columnIndex)
		{
			RowIndex = rowIndex;
			ColumnIndex = columnIndex;
		}

		public int RowIndex { get; }
		public int ColumnIndex { get; }
		public ICellValue Value { get; set; }
		public CellValueFormat Format { get; set; }
		public bool IsWrapped { get; set; }
		public bool IsBold { get; set; }
	}

	public class CellIndex
	{
		public CellIndex(int rowIndex, int columnIndex)
		{
			RowIndex = rowIndex;
			ColumnIndex = columnIndex;
		}

		public int RowIndex { get; }

		public int ColumnIndex { get; }
	}

	public class CellRange
	{
		public CellRange(int fromRowIndex, int fromColumnIndex, int toRowIndex, int toColumnIndex)
		{
			FromIndex = new CellIndex(fromRowIndex, fromColumnIndex);
			ToIndex = new CellIndex(toRowIndex, toColumnIndex);
		}

		public CellIndex FromIndex { get; }

		public CellIndex ToIndex { get; }
	}

	/// <summary>
	/// The value of a property read from a selection.
	/// </summary>
	public class RangePropertyValue<T>
	{
		/// <summary>
		/// Telerik's RangePropertyValue also has IsIndeterminate, for a selection whose cells
		/// differ. Every selection in this stub covers one cell, so only Value is kept.
		/// </summary>
		internal RangePropertyValue(T value)
		{
			Value = value;
		}

		public T Value { get; }
	}

	/// <summary>
	/// Telerik's Cells can also select whole ranges. This stub has only the row-and-column indexer,
	/// so every CellSelection covers exactly one cell.
	/// </summary>
	public class Cells
	{
		private readonly Worksheet worksheet;

		internal Cells(Worksheet worksheet)
		{
			this.worksheet = worksheet;
		}

		/// <summary>
		/// Row and column are zero-based.
		/// </summary>
		public CellSelection this[int rowIndex, int columnIndex] => new CellSelection(worksheet, rowIndex, columnIndex);
	}

	/// <summary>
	/// One cell of a worksheet, to set or read its value and format.
	/// </summary>
	public class CellSelection
	{
		private readonly Worksheet worksheet;
		private readonly int rowIndex;
		private readonly int columnIndex;

		internal CellSelection(Worksheet worksheet, int rowIndex, int columnIndex)
		{
			this.worksheet = worksheet;
			this.rowIndex = rowIndex;
			this.columnIndex = columnIndex;
		}

		private Cell Cell => worksheet.GetCell(rowIndex, columnIndex, true);

		public void SetValue(ICellValue value) => Cell.Value = value;

		public void SetValue(string value) => Cell.Value = CellValueFactory.CreateTextCellValue(value);

		public void SetFormat(CellValueFormat format) => Cell.Format = format;

		public void SetIsWrapped(bool isWrapped) => Cell.IsWrapped = isWrapped;

		public void SetIsBold(bool isBold) => Cell.IsBold = isBold;

		/// <summary>
		/// An unset cell gives an empty text value.
		/// </summary>
		public RangePropertyValue<ICellValue> GetValue() =>
			new RangePropertyValue<ICellValue>(worksheet.GetCell(rowIndex, columnIndex, false)?.Value ?? CellValueFactory.CreateTextCellValue(string.Empty));

		public RangePropertyValue<CellValueFormat> GetFormat() =>
			new RangePropertyValue<CellValueFormat>(worksheet.GetCell(rowIndex, columnIndex, false)?.Format ?? CellValueFormat.GeneralFormat);

		public RangePropertyValue<bool> GetIsWrapped() => new RangePropertyValue<bool>(worksheet.GetCell(rowIndex, columnIndex, false)?.IsWrapped ?? false);

		public RangePropertyValue<bool> GetIsBold() => new RangePropertyValue<bool>(worksheet.GetCell(rowIndex, columnIndex, false)?.IsBold ?? false);
	}
}
