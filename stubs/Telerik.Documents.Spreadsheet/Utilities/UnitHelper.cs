// Stand-in for Telerik Document Processing (spreadsheet utilities): only the members the exporters call.
namespace Telerik.Windows.Documents.Spreadsheet.Utilities
{
	public static class UnitHelper
	{
		/// <summary>
		/// Device independent pixels are 1/96 inch.
		/// </summary>
		public static double CmToDip(double cm)
		{
			return cm / 2.54 * 96.0;
		}
	}
}
