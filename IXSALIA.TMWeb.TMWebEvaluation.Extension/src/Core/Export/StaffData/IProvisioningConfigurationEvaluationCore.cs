using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.StaffDataExport.Configuration;
using IXSALIA.TMWeb.TMWebModel.Staff;

namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.Core.Export.StaffData
{
    /// <summary>
    /// Applies one provisioning configuration to a set of staff and writes what it produces into
    /// the given export result and zip creator, which the caller owns. The requested file name is
    /// only a preference, since an existing file can force a different final name. The initiator is
    /// the id of the staff who started the export.
    /// </summary>
    public interface IProvisioningConfigurationEvaluationCore
    {
        /// <summary>
        /// Evaluates a provisioning configuration.<br/>
        /// NO Authentication/Authorization validation is done.
        /// </summary>
        /// <param name="provisioningConfiguration">The provisioning configuration to evaluate.</param>
        /// <param name="staff">The staff for meeting the conditions defined in the provisioning configuration.</param>
        /// <param name="exportResult">A place where the export result is stored in.</param>
        /// <param name="exportZipFileCreator">The export zip file creator.</param>
        /// <param name="initiator">The staff initiating the export.</param>
        /// <param name="fileNameWithoutExtensionForMergedFileAndZipArchive">
        /// The prefered final file name without extension for a potentially created merged file and
        /// the created zip archive.
        /// The actual file name may differ due to file exists validation.
        /// </param>
        /// <param name="cancellationToken">The <see cref="CancellationToken"/> to allow cancellation.</param>
        /// <returns>A Task which can be awaited.</returns>
        Task EvaluateAsync(
            ProvisioningConfigurationDto provisioningConfiguration,
            IEnumerable<StaffDto> staff,
            ExportResult exportResult,
            ExportZipFileCreator exportZipFileCreator,
            long initiator,
            string fileNameWithoutExtensionForMergedFileAndZipArchive,
            CancellationToken cancellationToken = default);
    }
}
