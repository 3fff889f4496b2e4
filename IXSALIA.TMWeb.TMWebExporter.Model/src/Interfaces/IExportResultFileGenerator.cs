using System.IO;
using IXSALIA.TMWeb.TMWebExporter.Model.Result;

namespace IXSALIA.TMWeb.TMWebExporter.Interfaces
{
    /// <summary>
    /// Writes the result of an export (overall result, problems, per-staff errors) as a file.
    /// </summary>
    public interface IExportResultFileGenerator
    {
        /// <summary>
        /// The returned stream belongs to the caller and may not be positioned at its start.
        /// </summary>
        Stream GenerateCsvFile(ExportResultDto exportResult);
    }
}
