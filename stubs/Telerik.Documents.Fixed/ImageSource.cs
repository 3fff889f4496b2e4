// Stand-in for Telerik Document Processing (Telerik.Windows.Documents.Fixed.Model.Resources): only the members the exporters call.
using System;
using System.IO;

namespace Telerik.Windows.Documents.Fixed.Model.Resources
{
	/// <summary>
	/// A JPEG or PNG image, read whole from the stream.
	/// </summary>
	public class ImageSource
	{
		public ImageSource(Stream stream)
		{
			if (stream == null) throw new ArgumentNullException(nameof(stream));
			using (var copy = new MemoryStream())
			{
				stream.CopyTo(copy);
				Data = copy.ToArray();
			}
		}

		internal byte[] Data { get; }
	}
}
