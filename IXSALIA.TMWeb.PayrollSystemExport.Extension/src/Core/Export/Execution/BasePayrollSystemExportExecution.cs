/*
 * Runs one export as compose, then generate a file, then build a result, with at most one run at a
 * time for each closed generic type. The run's CancellationTokenSource sits in a static field,
 * which is the only state and is shared by every instance of that type. ExecuteAsync claims the
 * field atomically, IsRunning and Cancel read it, and the finally block frees it. Subclasses
 * supply only the payroll system type and the two steps.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Interfaces.Export.Execution;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Export.Composition;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Export.Result;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Export.StartParameters;
using IXSALIA.TMWeb.TMWebModel.PayrollSystemExport;
using IXSALIA.TMWeb.TMWebModel.UserDocument;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Export.Execution
{
    /// <summary>
    /// Runs one export of a payroll system: composes it and, when any staff is exported, stores its file for the user.
    /// Only one run at a time per payroll system; the run is known to every instance of the execution.
    /// </summary>
    public abstract class BasePayrollSystemExportExecution<TExportDto> : IPayrollSystemExportExecution
        where TExportDto : PayrollSystemExportDto
    {
        /// <summary>
        /// A static field of a generic class is separate for each TExportDto, so all Dalug
        /// instances share one slot, apart from the Lodas and Lexware slots. The field is non-null
        /// exactly while a run of that type is in progress.
        /// </summary>
        private static CancellationTokenSource cancellationTokenSource;

        public abstract PayrollSystemType PayrollSystemType { get; }

        public async Task<ExportResultDto> ExecuteAsync(ExportStartParametersDto startParameters, long userId)
        {
            var runCancellation = new CancellationTokenSource();
            // CompareExchange stores runCancellation only if the slot is null; a second caller
            // gets the existing source back and is rejected.
            if (Interlocked.CompareExchange(ref cancellationTokenSource, runCancellation, null) != null)
            {
                throw new InvalidOperationException($"an export for {PayrollSystemType} is already running");
            }

            try
            {
                TExportDto export = await ComposeExportAsync(startParameters, runCancellation.Token);
                UserDocumentDto exportFile = null;
                // A file is generated only for Successful or PartiallySuccessful; any other
                // validity returns a result whose ExportFile is null.
                if (export.Validity == ExportValidityType.Successful || export.Validity == ExportValidityType.PartiallySuccessful)
                {
                    exportFile = await GenerateExportFileAsync(export, userId, runCancellation.Token);
                }

                return new ExportResultDto { PayrollSystemType = PayrollSystemType, Validity = export.Validity, ExportFile = exportFile, FinishDate = DateTimeOffset.Now };
            }
            catch (OperationCanceledException) when (runCancellation.IsCancellationRequested)
            {
                return new ExportResultDto { PayrollSystemType = PayrollSystemType, Validity = ExportValidityType.Cancelled, FinishDate = DateTimeOffset.Now };
            }
            finally
            {
                // Clearing the slot is what lets the next ExecuteAsync of this type start.
                cancellationTokenSource = null;
                runCancellation.Dispose();
            }
        }

        public bool IsRunning()
        {
            // Reads the shared static slot, so it also reports a run started by another instance
            // of the same type.
            return cancellationTokenSource != null;
        }

        public void Cancel()
        {
            // Does nothing when no run is in progress; otherwise it cancels the token passed to
            // both steps.
            cancellationTokenSource?.Cancel();
        }

        protected abstract Task<TExportDto> ComposeExportAsync(ExportStartParametersDto startParameters, CancellationToken cancellationToken);

        protected abstract Task<UserDocumentDto> GenerateExportFileAsync(TExportDto export, long userId, CancellationToken cancellationToken);
    }
}
