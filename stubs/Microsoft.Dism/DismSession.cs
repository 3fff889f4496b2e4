// Stands in for Microsoft.Dism.DismSession: an open image, here the stand-in DismApi's feature file, read when the
// session opens and written on each change.
using System;
using System.Xml.Linq;

namespace Microsoft.Dism
{
	public sealed class DismSession : IDisposable
	{
		private readonly string path;
		private readonly XDocument document;
		private bool isClosed;

		internal DismSession(string path)
		{
			this.path = path;
			document = XDocument.Load(path);
		}

		internal XElement Features => isClosed ? throw new ObjectDisposedException(nameof(DismSession)) : document.Root;

		internal void Save()
		{
			document.Save(path);
		}

		public void Dispose()
		{
			isClosed = true;
		}
	}
}
