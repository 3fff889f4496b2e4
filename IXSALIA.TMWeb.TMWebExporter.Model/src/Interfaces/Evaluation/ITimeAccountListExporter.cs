using System.IO;
using IXSALIA.TMWeb.TMWebExporter.Model.Evaluation.TimeAccountList;

namespace IXSALIA.TMWeb.TMWebExporter.Interfaces.Evaluation
{
    /// <summary>
    /// Renders the time account list evaluation in the file type the settings name.
    /// </summary>
    public interface ITimeAccountListExporter
    {
        /// <summary>
        /// The returned stream belongs to the caller and may not be positioned at its start.
        /// </summary>
        Stream GenerateFile(TimeAccountListExportParametersDto settings);
    }
}
