using System.IO;
using IXSALIA.TMWeb.TMWebExporter.Model.Evaluation.CreditedWorkingTimes;

namespace IXSALIA.TMWeb.TMWebExporter.Interfaces.Evaluation
{
    /// <summary>
    /// Renders the credited time overview evaluation in the file type the settings name.
    /// </summary>
    public interface ICreditedTimeOverviewExporter
    {
        /// <summary>
        /// The returned stream belongs to the caller and may not be positioned at its start.
        /// </summary>
        Stream GenerateFile(CreditedTimeOverviewExportParametersDto settings);
    }
}
