// Stand-in for Telerik Document Processing (spreadsheet format providers): only the members the exporters call.
using System;
using System.IO;
using Telerik.Windows.Documents.Spreadsheet.Model;

namespace Telerik.Windows.Documents.Spreadsheet.FormatProviders
{
	/// <summary>
	/// Writes a workbook into a file format. The output stream is left open.
	/// </summary>
	public abstract class WorkbookFormatProviderBase
	{
		public void Export(Workbook workbook, Stream output)
		{
			if (workbook == null)
			{
				throw new ArgumentNullException(nameof(workbook));
			}
			if (output == null)
			{
				throw new ArgumentNullException(nameof(output));
			}
			ExportOverride(workbook, output);
		}

		protected abstract void ExportOverride(Workbook workbook, Stream output);
	}
}
