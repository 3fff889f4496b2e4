using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Export.Result;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Export.StartParameters;
using IXSALIA.TMWeb.TMWebModel.PayrollSystemExport;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Interfaces.Export.Execution
{
    /// <summary>
    /// Service for performing the payroll system export for a specific payroll system export.
    /// </summary>
    public interface IPayrollSystemExportExecution
    {
        /// <summary>
        /// The corresponding payroll system type.
        /// </summary>
        PayrollSystemType PayrollSystemType { get; }

        /// <summary>
        /// Executes the export with given <paramref name="startParameters"/> for specified <paramref name="userId"/>,
        /// respectively specified payroll system export, and receives the <see cref="ExportResultDto"/> asynchronously.
        /// </summary>
        Task<ExportResultDto> ExecuteAsync(ExportStartParametersDto startParameters, long userId);

        /// <summary>
        /// Checks if an export is running for this instance.
        /// </summary>
        bool IsRunning();

        /// <summary>
        /// Cancels a pending export execution.
        /// </summary>
        void Cancel();
    }
}
