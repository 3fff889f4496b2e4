using IXSALIA.Library.Utils.Common;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebModel.TestData
{
	/// <summary>
	/// The date range limits which log files are collected.
	/// </summary>
	public class TestDataGenerationSettingsDto
	{
		public TestDataGenerationSettingsDto()
		{
		}

		/// <summary>
		/// the ID of the given user who generates the test data
		/// </summary>
		public long UserId { get; set; }

		/// <summary>
		/// the start of the period of the log files
		/// </summary>
		public Date StartOfLogFiles { get; set; }

		/// <summary>
		/// the end of the period of the log files
		/// </summary>
		public Date EndOfLogFiles { get; set; }

		/// <summary>
		/// additional information on where to find the log files
		/// </summary>
		public string AppPath { get; set; }

		/// <summary>
		/// using only works in the development environment
		/// </summary>
		public bool IsAddingDatabaseSample { get; set; }

		/// <summary>
		/// used only when the HTTP response log level is enabled
		/// </summary>
		public bool IsAddingHttpResponseLogs { get; set; }
	}
}
