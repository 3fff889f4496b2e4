using System.IO;

namespace IXSALIA.TMWeb.Shared.DiagnosisData.Model {
	/// <summary>
	/// Settings for generating diagnosis data.
	/// </summary>
	public class DiagnosisDataZipFileGenerationSettingsDto : DiagnosisDataGenerationSettingsDto {
		
		/// <summary>
		/// Gets or sets the path to the ZIP file which should be generated.
		/// </summary>
		public FileInfo ZipFilePath { get; set; }

	}
}
