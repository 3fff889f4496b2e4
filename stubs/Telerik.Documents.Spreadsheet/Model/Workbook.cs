// Stand-in for Telerik Document Processing (spreadsheet model): only the members the exporters call.
using System;
using System.Collections;
using System.Collections.Generic;
using Telerik.Documents.Common.Model;

namespace Telerik.Windows.Documents.Spreadsheet.Model
{
	public class Workbook : IDisposable
	{
		public Workbook()
		{
			Worksheets = new WorksheetCollection();
			Theme = DocumentTheme.CreateDefault();
		}

		public string Name { get; set; }

		public DocumentTheme Theme { get; set; }

		public WorksheetCollection Worksheets { get; }

		/// <summary>
		/// The sheet shown when the file is opened: the first one.
		/// </summary>
		public Worksheet ActiveWorksheet => Worksheets.Count > 0 ? Worksheets[0] : null;

		public void Dispose()
		{
		}
	}

	public class WorksheetCollection : IEnumerable<Worksheet>
	{
		private readonly List<Worksheet> worksheets = new List<Worksheet>();
		internal WorksheetCollection()
		{
		}

		public int Count => worksheets.Count;

		public Worksheet this[int index] => worksheets[index];

		/// <summary>
		/// Appends a new empty sheet named "Sheet" and its number.
		/// </summary>
		public Worksheet Add()
		{
			var worksheet = new Worksheet() { Name = "Sheet" + (worksheets.Count + 1) };
			worksheets.Add(worksheet);
			return worksheet;
		}

		public IEnumerator<Worksheet> GetEnumerator() => worksheets.GetEnumerator();

		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}
}
