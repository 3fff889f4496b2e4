using System.IO;
using IXSALIA.TMWeb.TMWebExporter.Model.Evaluation.StaffLeaveInfo;

namespace IXSALIA.TMWeb.TMWebExporter.Interfaces.Evaluation
{
    /// <summary>
    /// Renders the staff leave info evaluation in the file type the settings name.
    /// </summary>
    public interface IStaffLeaveInfoExporter
    {
        /// <summary>
        /// The returned stream belongs to the caller and may not be positioned at its start.
        /// </summary>
        Stream GenerateFile(StaffLeaveInfoExportParametersDto settings);
    }
}
