using System.Threading.Tasks;
using IXSALIA.TMWeb.Shared.DiagnosisData.Model;
using System.Threading;

namespace IXSALIA.TMWeb.Shared.DiagnosisData {
	/// <summary>
	/// Definition for a diagnosis data generator.
	/// </summary>
	public interface ITMWebDiagnosisDataGenerator {
		
		/// <summary>
		/// Generates diagnosis data file asynchronously.
		/// </summary>
		Task GenerateDiagnosisDataZipFileAsync(DiagnosisDataZipFileGenerationSettingsDto settings, CancellationToken cancellationToken);

		/// <summary>
		/// Generates diagnosis data asynchronously.
		/// </summary>
		Task<DiagnosisDataDto> GenerateDiagnosisDataAsync(DiagnosisDataGenerationSettingsDto settings, CancellationToken cancellationToken);

		/// <summary>
		/// Stores diagnosis data in a ZIP file.
		/// </summary>
		void StoreDiagnosisDataInZipFile(DiagnosisDataZipFileGenerationSettingsDto settings, DiagnosisDataDto diagnosisData, CancellationToken cancellationToken);

	}
}
