using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Export.Execution;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Export.Result;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Export.StartParameters;
using IXSALIA.TMWeb.TMWebModel.PayrollSystemExport;
using System;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Interfaces.Export.Execution
{
    /// <summary>
    /// Service for performing export relating a specific payroll system export.
    /// </summary>
    public interface IPayrollSystemExportExecutor
    {
        /// <summary>
        /// Starts the asynchronous export execution with given <paramref name="startParameters"/> for specified <paramref name="userId"/>.
        /// Look at <see cref="IPayrollSystemExportExecution.ExecuteAsync(ExportStartParametersDto, long)"/>
        /// for reference.
        /// </summary>
        void StartExecution(ExportStartParametersDto startParameters, long userId);

        /// <summary>
        /// Checks if an export is running for this instance.
        /// </summary>
        bool IsRunning();

        /// <summary>
        /// Cancels a pending export execution.
        /// </summary>
        void Cancel();

        /// <summary>
        /// Gets an overview about the last <see cref="StartExecution(ExportStartParametersDto, long)"/>
        /// execution for this instance.
        /// </summary>
        /// <returns>An overview about the last export execution.</returns>
        ExportExecutionOverviewDto GetOverview();

        /// <summary>
        /// Gets the result of the last export for given <paramref name="payrollSystemType"/>.
        /// </summary>
        /// <exception cref="ArgumentOutOfRangeException">Is thrown if <paramref name="payrollSystemType"/> is invalid.</exception>
        /// <returns>The result of the last export.</returns>
        ExportResultDto GetResultOfLastExport(PayrollSystemType payrollSystemType);
    }
}
