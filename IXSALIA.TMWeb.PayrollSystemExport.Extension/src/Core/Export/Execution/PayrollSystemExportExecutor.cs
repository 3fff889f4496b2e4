/*
 * Runs payroll exports in the background. StartExecution rejects a start while any execution runs
 * and picks the execution type for the requested payroll system. It then gives
 * DefaultTaskScheduler a lambda that publishes a start event, runs a freshly resolved execution,
 * stores the result and publishes an end event. IsRunning, Cancel and GetOverview ask the injected
 * executions, which see runs of resolved instances because the base class keeps run state in a
 * static field. Last results stay in a static map for the process lifetime.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Interfaces.Export.Execution;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Export.Execution;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Export.Result;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Export.StartParameters;
using IXSALIA.TMWeb.TMWebDependencyResolving;
using IXSALIA.TMWeb.TMWebException.PayrollSystemExport;
using IXSALIA.TMWeb.TMWebModel.PayrollSystemExport;
using IXSALIA.TMWeb.TMWebUtils.Concurrency;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Export.Execution
{
    /// <summary>
    /// Starts exports in the background, one at a time over all payroll systems, publishes their start and end and keeps
    /// the result of the last export of each payroll system while the application runs.
    /// </summary>
    public class PayrollSystemExportExecutor : IPayrollSystemExportExecutor
    {
        private static readonly ILogger logger = LoggingFactory.CreateLogger(typeof(PayrollSystemExportExecutor));

        /// <summary>
        /// Static, so results outlive executor instances; each finished run overwrites the entry
        /// for its payroll system.
        /// </summary>
        private static readonly ConcurrentDictionary<PayrollSystemType, ExportResultDto> lastResults = new ConcurrentDictionary<PayrollSystemType, ExportResultDto>();

        private readonly IPayrollSystemExportExecution[] executions;
        private readonly IExportStateChangedEventPublisher exportStateChangedEventPublisher;

        public PayrollSystemExportExecutor(IPayrollSystemExportExecution[] executions, IExportStateChangedEventPublisher exportStateChangedEventPublisher)
        {
            this.executions = executions;
            this.exportStateChangedEventPublisher = exportStateChangedEventPublisher;
        }

        public void StartExecution(ExportStartParametersDto startParameters, long userId)
        {
            CheckUtils.EnsureNotNull(startParameters);

            if (IsRunning())
            {
                // This check covers runs of every payroll system, not only the requested one.
                throw new PayrollSystemExportIsRunningException();
            }

            // Single throws when no execution, or more than one, has the requested type, and it
            // does so before any event is published. Only the type is kept; the instance that runs
            // comes from a new resolver.
            var executionType = this.executions.Single(candidate => candidate.PayrollSystemType == startParameters.PayrollSystemType).GetType();

            DefaultTaskScheduler.StartNewAsync(async () =>
            {
                // Start and end events bracket each run, including one that ends as Failed.
                this.exportStateChangedEventPublisher.Publish(new ExportExecutionStateChangedEvent { PayrollSystemType = startParameters.PayrollSystemType, IsRunning = true });

                ExportResultDto result;
                try
                {
                    // The run outlasts the request that started it, so it composes over a scope of its own.
                    using (IDependencyResolver resolver = DependencyResolving.GetResolver())
                    {
                        // The resolved instance shares its static run slot with the injected
                        // execution of the same type, so IsRunning and Cancel here see this run.
                        result = await ((IPayrollSystemExportExecution)resolver.Resolve(executionType)).ExecuteAsync(startParameters, userId);
                    }
                }
                catch (Exception exception)
                {
                    logger.Error($"export for {startParameters.PayrollSystemType} failed", exception);
                    // Any exception becomes a Failed result, including the rejection thrown when a
                    // run of the same type is already active; a cancellation inside the run
                    // already arrives as a Cancelled result.
                    result = new ExportResultDto { PayrollSystemType = startParameters.PayrollSystemType, Validity = ExportValidityType.Failed, FinishDate = DateTimeOffset.Now };
                }

                // The result is stored before the end event, so an observer calling
                // GetResultOfLastExport on that event sees it.
                lastResults[startParameters.PayrollSystemType] = result;
                this.exportStateChangedEventPublisher.Publish(new ExportExecutionStateChangedEvent { PayrollSystemType = startParameters.PayrollSystemType, IsRunning = false, Result = result });
            }, "payroll system export");
        }

        public bool IsRunning()
        {
            return this.executions.Any(execution => execution.IsRunning());
        }

        public void Cancel()
        {
            // Cancels each running execution; with none running nothing happens.
            foreach (var execution in this.executions.Where(execution => execution.IsRunning()))
            {
                execution.Cancel();
            }
        }

        public ExportExecutionOverviewDto GetOverview()
        {
            // If several run, the first in array order is reported.
            var runningExecution = this.executions.FirstOrDefault(execution => execution.IsRunning());

            return new ExportExecutionOverviewDto
            {
                IsRunning = runningExecution != null,
                PayrollSystemType = runningExecution?.PayrollSystemType
            };
        }

        public ExportResultDto GetResultOfLastExport(PayrollSystemType payrollSystemType)
        {
            // Returns null when no run of that payroll system has finished since the process
            // started.
            return lastResults.TryGetValue(payrollSystemType, out var result) ? result : null;
        }
    }
}
