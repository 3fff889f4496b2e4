using System.Collections.Generic;
using System.IO;

namespace IXSALIA.TMWeb.Shared.DiagnosisData.Model {
	/// <summary>
	/// Represents all files that should be included in the diagnosis file.
	/// </summary>
	public class DiagnosisDataLogFilesDto {
		
		/// <summary>
		/// Gets or sets the backend log files which should be included in the diagnosis file.
		/// </summary>
		public IEnumerable<FileInfo> BackendLogFiles { get; set; }

		/// <summary>
		/// Gets or sets the HTTP response log files which should be included in the diagnosis file.
		/// </summary>
		public IEnumerable<FileInfo> HttpResponseLogFiles { get; set; }

		/// <summary>
		/// Gets or sets the TM configuration tool log files which should be included in the diagnosis file.
		/// </summary>
		public IEnumerable<FileInfo> CalvemexConfigurationToolLogFiles { get; set; }

	}
}
