// Stand-in for Telerik Document Processing (CSV export): only the members the exporters call.
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Telerik.Windows.Documents.Spreadsheet.Model;

namespace Telerik.Windows.Documents.Spreadsheet.FormatProviders.TextBased.Csv
{
	/// <summary>
	/// Writes the active worksheet as comma separated UTF-8 text, one line per row from the first row to the
	/// last used one; each cell as it is shown (numbers through their format, current culture).
	/// </summary>
	public class CsvFormatProvider : WorkbookFormatProviderBase
	{
		private const char Delimiter = ',';

		protected override void ExportOverride(Workbook workbook, Stream output)
		{
			Worksheet worksheet = workbook.ActiveWorksheet;
			CellRange usedRange = worksheet?.UsedCellRange;
			using (var writer = new StreamWriter(output, new UTF8Encoding(true), 4096, leaveOpen: true))
			{
				if (usedRange == null)
				{
					return;
				}
				for (int row = 0; row <= usedRange.ToIndex.RowIndex; row++)
				{
					var fields = Enumerable.Range(0, usedRange.ToIndex.ColumnIndex + 1).Select(column =>
					{
						CellSelection cell = worksheet.Cells[row, column];
						return Quote(CellText.GetShownText(cell.GetValue().Value, cell.GetFormat().Value, CultureInfo.CurrentCulture));
					});
					writer.Write(string.Join(Delimiter.ToString(), fields));
					writer.Write("\r\n");
				}
			}
		}

		private static string Quote(string field)
		{
			if (field.IndexOfAny(new[] { Delimiter, '"', '\r', '\n' }) < 0)
			{
				return field;
			}
			return "\"" + field.Replace("\"", "\"\"") + "\"";
		}
	}
}
