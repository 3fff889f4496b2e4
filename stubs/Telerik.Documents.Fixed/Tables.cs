// Stand-in for Telerik Document Processing (Telerik.Windows.Documents.Fixed.Model.Editing.Tables): tables laid out as blocks; only the members the exporters call, over PDFsharp 6.2.4.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Telerik.Documents.Primitives;
using Telerik.Windows.Documents.Fixed.Model.Editing.Flow;

namespace Telerik.Windows.Documents.Fixed.Model.Editing.Tables
{
	public enum BorderCollapse
	{
		Collapse,
		Separate
	}

	public enum TableLayoutType
	{
		/// <summary>Columns as wide as their content (or preferred width), shrunk to the available width if needed.</summary>
		AutoFit,

		/// <summary>Columns stretched or shrunk so the table fills the available width.</summary>
		FixedWidth
	}

	public class TableBorders
	{
		public TableBorders(Border all)
		{
			Left = all;
			Top = all;
			Right = all;
			Bottom = all;
		}

		internal Border Left { get; }

		internal Border Top { get; }

		internal Border Right { get; }

		internal Border Bottom { get; }
	}

	public class TableCellBorders
	{
		public TableCellBorders(Border left, Border top, Border right, Border bottom)
		{
			Left = left;
			Top = top;
			Right = right;
			Bottom = bottom;
		}

		public Border Left { get; }

		public Border Top { get; }

		public Border Right { get; }

		public Border Bottom { get; }
	}

	public class TableCellProperties
	{
		/// <summary>Borders of cells that set none.</summary>
		public TableCellBorders Borders { get; set; }

		/// <summary>Padding of cells that set none.</summary>
		internal Thickness Padding { get; set; }
	}

	public class TableRowCollection : IEnumerable<TableRow>
	{
		private readonly Table table;
		private readonly List<TableRow> rows = new List<TableRow>();

		internal TableRowCollection(Table table)
		{
			this.table = table;
		}

		internal int Count => rows.Count;


		public TableRow AddTableRow()
		{
			var row = new TableRow(table);
			rows.Add(row);
			return row;
		}

		/// <summary>Moves the rows from index on to the other table.</summary>
		internal void MoveTo(int index, Table target)
		{
			foreach (TableRow row in rows.Skip(index).ToList())
			{
				row.Table = target;
				target.Rows.rows.Add(row);
			}
			rows.RemoveRange(index, rows.Count - index);
		}

		public IEnumerator<TableRow> GetEnumerator() => rows.GetEnumerator();

		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}

	public class TableRow
	{
		internal TableRow(Table table)
		{
			Table = table;
			Cells = new TableCellCollection(this);
		}

		public TableCellCollection Cells { get; }

		internal Table Table { get; set; }
	}

	public class TableCellCollection : IEnumerable<TableCell>
	{
		private readonly TableRow row;
		private readonly List<TableCell> cells = new List<TableCell>();

		internal TableCellCollection(TableRow row)
		{
			this.row = row;
		}

		public int Count => cells.Count;


		public TableCell AddTableCell()
		{
			var cell = new TableCell(row);
			cells.Add(cell);
			return cell;
		}

		public IEnumerator<TableCell> GetEnumerator() => cells.GetEnumerator();

		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}

	public class TableCell
	{
		private readonly TableRow row;
		private TableCellBorders borders;
		private Thickness? padding;

		internal TableCell(TableRow row)
		{
			this.row = row;
		}

		public Collection<IBlockElement> Blocks { get; } = new Collection<IBlockElement>();

		/// <summary>Width in DIP including padding; null sizes the cell to its content.</summary>
		public double? PreferredWidth { get; set; }

		/// <summary>
		/// Telerik's TableCell also has a RowSpan property, but this stub only has ColumnSpan. Each
		/// cell here therefore fills exactly one row, and MeasureRow sizes each row from that row's
		/// own cells alone.
		/// </summary>
		public int ColumnSpan { get; set; } = 1;

		/// <summary>The cell's own borders, else the table's default cell borders; never null.</summary>
		public TableCellBorders Borders
		{
			get { return borders ?? row.Table.DefaultCellProperties.Borders ?? new TableCellBorders(null, null, null, null); }
			set { borders = value; }
		}

		public Thickness Padding
		{
			get { return padding ?? row.Table.DefaultCellProperties.Padding; }
			set { padding = value; }
		}
	}

	/// <summary>
	/// A grid of cells. Columns take the widest content (or preferred width) of their cells; a cell
	/// spanning several columns widens the last of them when it needs more room. Rows beyond the
	/// measured height stay pending and are moved out by Split.
	/// </summary>
	public class Table : IBlockElement, IMeasuredContent
	{
		private const double Tolerance = 1e-6;

		private double[] columnWidths = new double[0];
		private double[] presetColumnWidths;
		private List<double> rowHeights = new List<double>();
		private bool isMeasured;

		public Table()
		{
			Rows = new TableRowCollection(this);
			DefaultCellProperties = new TableCellProperties();
		}

		public TableRowCollection Rows { get; }

		/// <summary>Outer border; null draws none.</summary>
		public TableBorders Borders { get; set; }

		/// <summary>Gap between cells and around them when <see cref="BorderCollapse"/> is Separate.</summary>
		public double BorderSpacing { get; set; }

		public BorderCollapse BorderCollapse { get; set; }

		public TableCellProperties DefaultCellProperties { get; }

		public Thickness Margin { get; set; }

		public TableLayoutType LayoutType { get; set; }

		public Size DesiredSize { get; private set; }

		public bool HasPendingContent => isMeasured && rowHeights.Count < Rows.Count;

		bool IMeasuredContent.HasMeasuredContent => rowHeights.Count > 0;

		private double Spacing => BorderCollapse == BorderCollapse.Separate ? BorderSpacing : 0;

		public Size Measure()
		{
			return Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
		}

		public Size Measure(Size availableSize)
		{
			List<List<GridCell>> grid = BuildGrid(out int columnCount);
			double spacing = Spacing;
			columnWidths = presetColumnWidths ?? ComputeColumnWidths(grid, columnCount, availableSize.Width - Margin.Left - Margin.Right);

			double heightBudget = availableSize.Height - Margin.Top - Margin.Bottom;
			double height = spacing;
			rowHeights = new List<double>();
			foreach (List<GridCell> row in grid)
			{
				double rowHeight = MeasureRow(row);
				if (height + rowHeight + spacing > heightBudget + Tolerance) break;
				height += rowHeight + spacing;
				rowHeights.Add(rowHeight);
			}

			double width = columnWidths.Sum() + spacing * (columnWidths.Length + 1);
			DesiredSize = new Size(width + Margin.Left + Margin.Right, (rowHeights.Count > 0 ? height : 0) + Margin.Top + Margin.Bottom);
			isMeasured = true;
			return DesiredSize;
		}

		/// <summary>
		/// Moves the pending rows into a new table with the same settings and column widths.
		/// </summary>
		public IBlockElement Split()
		{
			var rest = new Table
			{
				Borders = Borders,
				BorderSpacing = BorderSpacing,
				BorderCollapse = BorderCollapse,
				Margin = new Thickness(Margin.Left, 0, Margin.Right, Margin.Bottom),
				LayoutType = LayoutType,
				presetColumnWidths = columnWidths
			};
			rest.DefaultCellProperties.Borders = DefaultCellProperties.Borders;
			rest.DefaultCellProperties.Padding = DefaultCellProperties.Padding;
			Rows.MoveTo(rowHeights.Count, rest);
			return rest;
		}

		public void Draw(FixedContentEditor editor, Rect boundingRect)
		{
			if (editor == null) throw new ArgumentNullException(nameof(editor));
			if (!isMeasured) Measure(new Size(boundingRect.Width, double.PositiveInfinity));

			List<List<GridCell>> grid = BuildGrid(out _);
			double spacing = Spacing;
			double left = boundingRect.Left + Margin.Left;
			double top = boundingRect.Top + Margin.Top;
			double y = top + spacing;
			for (int r = 0; r < rowHeights.Count; r++)
			{
				foreach (GridCell gridCell in grid[r])
				{
					double x = left + spacing + columnWidths.Take(gridCell.Column).Sum() + spacing * gridCell.Column;
					var cellRect = new Rect(x, y, CellWidth(gridCell), rowHeights[r]);
					DrawCell(editor, gridCell.Cell, cellRect);
				}
				y += rowHeights[r] + spacing;
			}

			if (Borders != null && rowHeights.Count > 0)
			{
				double right = left + columnWidths.Sum() + spacing * (columnWidths.Length + 1);
				DrawEdge(editor, Borders.Top, left, top, right, top);
				DrawEdge(editor, Borders.Bottom, left, y, right, y);
				DrawEdge(editor, Borders.Left, left, top, left, y);
				DrawEdge(editor, Borders.Right, right, top, right, y);
			}
		}

		private static void DrawCell(FixedContentEditor editor, TableCell cell, Rect cellRect)
		{
			Thickness padding = cell.Padding;
			double contentWidth = Math.Max(0, cellRect.Width - padding.Left - padding.Right);
			double y = cellRect.Top + padding.Top;
			foreach (IBlockElement block in cell.Blocks)
			{
				double height = block.DesiredSize.Height;
				block.Draw(editor, new Rect(cellRect.Left + padding.Left, y, contentWidth, height));
				y += height;
			}

			TableCellBorders borders = cell.Borders;
			double right = cellRect.Left + cellRect.Width;
			double bottom = cellRect.Top + cellRect.Height;
			DrawEdge(editor, borders.Top, cellRect.Left, cellRect.Top, right, cellRect.Top);
			DrawEdge(editor, borders.Bottom, cellRect.Left, bottom, right, bottom);
			DrawEdge(editor, borders.Left, cellRect.Left, cellRect.Top, cellRect.Left, bottom);
			DrawEdge(editor, borders.Right, right, cellRect.Top, right, bottom);
		}

		private static void DrawEdge(FixedContentEditor editor, Border border, double x1, double y1, double x2, double y2)
		{
			if (border != null && border.IsVisible)
			{
				editor.AddLine(x1, y1, x2, y2, border);
			}
		}

		private List<List<GridCell>> BuildGrid(out int columnCount)
		{
			var grid = new List<List<GridCell>>();
			columnCount = 0;
			foreach (TableRow row in Rows)
			{
				var gridRow = new List<GridCell>();
				int column = 0;
				foreach (TableCell cell in row.Cells)
				{
					int span = Math.Max(1, cell.ColumnSpan);
					gridRow.Add(new GridCell(cell, column, span));
					column += span;
				}
				columnCount = Math.Max(columnCount, column);
				grid.Add(gridRow);
			}
			return grid;
		}

		private double[] ComputeColumnWidths(List<List<GridCell>> grid, int columnCount, double availableWidth)
		{
			double spacing = Spacing;
			var widths = new double[columnCount];
			IEnumerable<GridCell> cells = grid.SelectMany(row => row).ToList();
			foreach (GridCell gridCell in cells.Where(gridCell => gridCell.Span == 1))
			{
				widths[gridCell.Column] = Math.Max(widths[gridCell.Column], NeededWidth(gridCell.Cell));
			}
			foreach (GridCell gridCell in cells.Where(gridCell => gridCell.Span > 1))
			{
				int lastColumn = Math.Min(columnCount, gridCell.Column + gridCell.Span) - 1;
				double available = widths.Skip(gridCell.Column).Take(gridCell.Span).Sum() + spacing * (gridCell.Span - 1);
				double needed = NeededWidth(gridCell.Cell);
				if (needed > available)
				{
					widths[lastColumn] += needed - available;
				}
			}

			double contentSum = widths.Sum();
			double room = availableWidth - spacing * (columnCount + 1);
			bool scale = !double.IsInfinity(availableWidth) && contentSum > 0
				&& (contentSum > room + Tolerance || (LayoutType == TableLayoutType.FixedWidth && contentSum < room - Tolerance));
			if (scale)
			{
				double factor = Math.Max(0, room) / contentSum;
				for (int i = 0; i < widths.Length; i++) widths[i] *= factor;
			}
			return widths;
		}

		private static double NeededWidth(TableCell cell)
		{
			if (cell.PreferredWidth.HasValue) return cell.PreferredWidth.Value;
			var unlimited = new Size(double.PositiveInfinity, double.PositiveInfinity);
			double content = cell.Blocks.Select(block => block.Measure(unlimited).Width).DefaultIfEmpty(0).Max();
			return content + cell.Padding.Left + cell.Padding.Right;
		}

		private double MeasureRow(List<GridCell> row)
		{
			double rowHeight = 0;
			foreach (GridCell gridCell in row)
			{
				Thickness padding = gridCell.Cell.Padding;
				var available = new Size(Math.Max(0, CellWidth(gridCell) - padding.Left - padding.Right), double.PositiveInfinity);
				double height = padding.Top + padding.Bottom + gridCell.Cell.Blocks.Sum(block => block.Measure(available).Height);
				rowHeight = Math.Max(rowHeight, height);
			}
			return rowHeight;
		}

		private double CellWidth(GridCell gridCell)
		{
			int span = Math.Min(gridCell.Span, columnWidths.Length - gridCell.Column);
			return columnWidths.Skip(gridCell.Column).Take(span).Sum() + Spacing * (span - 1);
		}

		private sealed class GridCell
		{
			public GridCell(TableCell cell, int column, int span)
			{
				Cell = cell;
				Column = column;
				Span = span;
			}

			public TableCell Cell { get; }

			public int Column { get; }

			public int Span { get; }
		}
	}
}
