using System.IO;
using IXSALIA.TMWeb.TMWebExporter.Model.Evaluation.StaffDataReport;

namespace IXSALIA.TMWeb.TMWebExporter.Interfaces.Evaluation
{
    /// <summary>
    /// Renders the staff data report evaluation in the file type the settings name.
    /// </summary>
    public interface IStaffDataReportExporter
    {
        /// <summary>
        /// The returned stream belongs to the caller and may not be positioned at its start.
        /// </summary>
        Stream GenerateFile(StaffDataReportExportParametersDto settings);
    }
}
