/*
 * Starts evaluation exports in the background and hands the caller a numeric id at once. The
 * exports are credited times overview, staff data report, time balance list, time account list and
 * staff leave info. Each public Initiate method checks its arguments, wraps the call to the
 * matching export core in a delegate, and passes it with a log tag to InitiateViaDelegate. That
 * helper draws a new id, enqueues a task on a static queue created with a concurrency limit of
 * one, and returns without waiting. When the queue runs the task, it resolves the export core from
 * a fresh dependency resolver, runs the delegate and logs start, failure or success under that id.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.Concurrency.Queuing;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.TMWebDependencyResolving;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Core.Export.Evaluation.CreditedTimesOverview;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Core.Export.Evaluation.StaffDataReport;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Core.Export.Evaluation.StaffLeaveInfo;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Core.Export.Evaluation.TimeAccountList;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Core.Export.Evaluation.TimeBalanceList;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.Evaluation.CreditedTimesOverview;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.Evaluation.StaffDataReport;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.Evaluation.StaffLeaveInfo;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.Evaluation.TimeAccountList;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.Evaluation.TimeBalanceList;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.Selection;
using IXSALIA.TMWeb.TMWebModel.Calculation.Month;
using JetBrains.Annotations;

namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.Core.Export.Evaluation
{
    /// <summary>
    /// Every public method follows the same pattern: validate, build a delegate for one export core
    /// type, and delegate queuing and id handling to InitiateViaDelegate, so the queuing rules live
    /// in one place.
    /// </summary>
    public class EvaluationExportExecutionCore : IEvaluationExportExecutionCore
    {
        /// <summary>
        /// Static logger shared by all instances; queued tasks log through it with the execution id
        /// so log entries for one export can be matched to the id returned to the caller.
        /// </summary>
        private static readonly ILogger logger = LoggingFactory.CreateLogger<EvaluationExportExecutionCore>();

        /// <summary>
        /// Static, so every instance of this class enqueues into the same queue; it is created with
        /// maximumConcurrencyTasks set to 1, which limits how many queued export tasks the queue
        /// runs at once.
        /// </summary>
        private static readonly IEq3TaskQueue taskQueue = Eq3TaskQueue.Create<EvaluationExportExecutionCore>(maximumConcurrencyTasks: 1);
        /// <summary>
        /// Guards the read-increment-write of latestExportExecutionId in GetNewExportExecutionId;
        /// it is static and therefore shared by all instances.
        /// </summary>
        private static readonly object latestExportExecutionIdLocker = new object();
        /// <summary>
        /// Per-instance counter that starts at 0; the first id handed out is 1 and each later call
        /// adds one.
        /// </summary>
        private long latestExportExecutionId;


        //************** CreditedTimeOverview **************

        /// <inheritdoc/>
        public long InitiateCreditedTimesOverviewForAllStaff([NotNull] CreditedTimeOverviewExportParametersDto parameters, [NotNull] IDateFrame dates)
        {
            // Checks the arguments on the caller's thread, before an id is drawn or anything is
            // enqueued.
            CheckUtils.EnsureNotNull(parameters, dates);

            // The lambda captures parameters and dates and reads them only when the queued task
            // runs, which can be well after this method has returned the id.
            return InitiateViaDelegate<ICreditedTimesOverviewExportCore>(async (creditedTimesOverviewExportCore, cancellationToken) =>
            {
                // The core comes from resolver.Resolve inside the queued task, so it is checked
                // here rather than at call time.
                CheckUtils.EnsureNotNull(creditedTimesOverviewExportCore);

                await creditedTimesOverviewExportCore.PerformForAllStaffAsync(parameters, dates, cancellationToken);
            },
            executionTagForTaskQueue: "perform export of credited times overview data for all staff"
            );
        }

        /// <inheritdoc/>
        public long InitiateCreditedTimesOverviewForAllStaff([NotNull] CreditedTimeOverviewExportParametersDto parameters, [NotNull] CalculationMonthRangeDto calculationMonths)
        {
            // Same flow as the IDateFrame overload; only the period argument differs, being a
            // range of calculation months passed on unchanged to the export core.
            CheckUtils.EnsureNotNull(parameters, calculationMonths);

            return InitiateViaDelegate<ICreditedTimesOverviewExportCore>(async (creditedTimesOverviewExportCore, cancellationToken) =>
            {
                CheckUtils.EnsureNotNull(creditedTimesOverviewExportCore);

                await creditedTimesOverviewExportCore.PerformForAllStaffAsync(parameters, calculationMonths, cancellationToken);
            },
            executionTagForTaskQueue: "perform export of credited times overview data for all staff"
            );
        }

        /// <inheritdoc/>
        public long InitiateCreditedTimesOverviewForSingleStaff([NotNull] CreditedTimeOverviewExportParametersDto parameters, long staffId, [NotNull] IDateFrame dates)
        {
            // Only the reference arguments are checked; staffId is not validated here and is
            // handed to the export core as given.
            CheckUtils.EnsureNotNull(parameters, dates);

            // The staff id is included in the queue tag, so the start log line shows which staff
            // member the export was for.
            return InitiateViaDelegate<ICreditedTimesOverviewExportCore>(async (creditedTimesOverviewExportCore, cancellationToken) =>
            {
                CheckUtils.EnsureNotNull(creditedTimesOverviewExportCore);

                await creditedTimesOverviewExportCore.PerformForSingleStaffAsync(parameters, staffId, dates, cancellationToken);
            },
            executionTagForTaskQueue: $"perform export of credited times overview data for single staff with id {staffId}"
            );
        }

        /// <inheritdoc/>
        public long InitiateCreditedTimesOverviewForSingleStaff([NotNull] CreditedTimeOverviewExportParametersDto parameters, long staffId, [NotNull] CalculationMonthRangeDto calculationMonths)
        {
            // Calculation-month variant of the single-staff export; validation, queuing and
            // tagging match the IDateFrame overload above.
            CheckUtils.EnsureNotNull(parameters, calculationMonths);

            return InitiateViaDelegate<ICreditedTimesOverviewExportCore>(async (creditedTimesOverviewExportCore, cancellationToken) =>
            {
                CheckUtils.EnsureNotNull(creditedTimesOverviewExportCore);

                await creditedTimesOverviewExportCore.PerformForSingleStaffAsync(parameters, staffId, calculationMonths, cancellationToken);
            },
            executionTagForTaskQueue: $"perform export of credited times overview data for single staff with id {staffId}"
            );
        }

        /// <inheritdoc/>
        public long InitiateCreditedTimesOverviewForStaffOfStaffGroup([NotNull] CreditedTimeOverviewExportParametersDto parameters, long staffGroupId, [NotNull] IDateFrame dates)
        {
            // staffGroupId is passed through unchecked; selecting the assigned staff of the group
            // happens inside the export core when the task runs.
            CheckUtils.EnsureNotNull(parameters, dates);

            return InitiateViaDelegate<ICreditedTimesOverviewExportCore>(async (creditedTimesOverviewExportCore, cancellationToken) =>
            {
                CheckUtils.EnsureNotNull(creditedTimesOverviewExportCore);

                await creditedTimesOverviewExportCore.PerformForStaffOfStaffGroupAsync(parameters, staffGroupId, dates, cancellationToken);
            },
            executionTagForTaskQueue: $"perform export of credited times overview data for assigned staff of staff group with id {staffGroupId}"
            );
        }

        /// <inheritdoc/>
        public long InitiateCreditedTimesOverviewForStaffOfStaffGroup([NotNull] CreditedTimeOverviewExportParametersDto parameters, long staffGroupId, [NotNull] CalculationMonthRangeDto calculationMonths)
        {
            // Calculation-month variant of the staff-group export, otherwise identical to the
            // IDateFrame overload above.
            CheckUtils.EnsureNotNull(parameters, calculationMonths);

            return InitiateViaDelegate<ICreditedTimesOverviewExportCore>(async (creditedTimesOverviewExportCore, cancellationToken) =>
            {
                CheckUtils.EnsureNotNull(creditedTimesOverviewExportCore);

                await creditedTimesOverviewExportCore.PerformForStaffOfStaffGroupAsync(parameters, staffGroupId, calculationMonths, cancellationToken);
            },
            executionTagForTaskQueue: $"perform export of credited times overview data for assigned staff of staff group with id {staffGroupId}"
            );
        }


        //************** StaffDataReport **************

        /// <inheritdoc/>
        public long InitiateStaffDataReportForAllStaffAsync([NotNull] StaffDataReportExportParametersDto parameters)
        {
            // Despite the Async suffix, this returns the execution id synchronously; the staff
            // data report itself runs later on the queue.
            CheckUtils.EnsureNotNull(parameters);

            return InitiateViaDelegate<IStaffDataReportExportCore>(async (staffDataReportExportCore, cancellationToken) =>
            {
                CheckUtils.EnsureNotNull(staffDataReportExportCore);

                await staffDataReportExportCore.PerformForAllStaffAsync(parameters, cancellationToken);
            },
            executionTagForTaskQueue: "perform export of staff data report for all staff"
            );
        }

        /// <inheritdoc/>
        public long InitiateStaffDataReportForSingleStaffAsync([NotNull] StaffDataReportExportParametersDto parameters, long staffId)
        {
            // As for all staff, but the delegate forwards staffId and the log tag names it.
            CheckUtils.EnsureNotNull(parameters);

            return InitiateViaDelegate<IStaffDataReportExportCore>(async (staffDataReportExportCore, cancellationToken) =>
            {
                CheckUtils.EnsureNotNull(staffDataReportExportCore);

                await staffDataReportExportCore.PerformForSingleStaffAsync(parameters, staffId, cancellationToken);
            },
            executionTagForTaskQueue: $"perform export of staff data report for staff with id {staffId}"
            );
        }

        /// <inheritdoc/>
        public long InitiateStaffDataReportForStaffOfStaffGroupAsync([NotNull] StaffDataReportExportParametersDto parameters, long staffGroupId)
        {
            // Staff-group variant; the group id travels in the captured delegate and in the log
            // tag.
            CheckUtils.EnsureNotNull(parameters);

            return InitiateViaDelegate<IStaffDataReportExportCore>(async (staffDataReportExportCore, cancellationToken) =>
            {
                CheckUtils.EnsureNotNull(staffDataReportExportCore);

                await staffDataReportExportCore.PerformForStaffOfStaffGroupAsync(parameters, staffGroupId, cancellationToken);
            },
            executionTagForTaskQueue: $"perform export of staff data report for assigned staff of staff group with id {staffGroupId}"
            );
        }


        //************** TimeBalanceList **************

        /// <inheritdoc/>
        public long InitiateTimeBalanceListForAllStaffAsync([NotNull] TimeBalanceListExportParametersDto parameters)
        {
            // Like the other exports, only the parameters object is checked; the time balance list
            // export core decides the rest when the task runs.
            CheckUtils.EnsureNotNull(parameters);

            return InitiateViaDelegate<ITimeBalanceListExportCore>(async (timeBalanceListExportCore, cancellationToken) =>
            {
                CheckUtils.EnsureNotNull(timeBalanceListExportCore);

                await timeBalanceListExportCore.PerformForAllStaffAsync(parameters, cancellationToken);
            },
            executionTagForTaskQueue: "perform export of time balance list for all staff"
            );
        }

        /// <inheritdoc/>
        public long InitiateTimeBalanceListForSingleStaffAsync([NotNull] TimeBalanceListExportParametersDto parameters, long staffId)
        {
            // Single-staff time balance list; the returned id becomes valid at once, while the
            // export may still be waiting behind earlier queued tasks.
            CheckUtils.EnsureNotNull(parameters);

            return InitiateViaDelegate<ITimeBalanceListExportCore>(async (timeBalanceListExportCore, cancellationToken) =>
            {
                CheckUtils.EnsureNotNull(timeBalanceListExportCore);

                await timeBalanceListExportCore.PerformForSingleStaffAsync(parameters, staffId, cancellationToken);
            },
            executionTagForTaskQueue: $"perform export of time balance list for staff with id {staffId}"
            );
        }

        /// <inheritdoc/>
        public long InitiateTimeBalanceListForStaffOfStaffGroupAsync([NotNull] TimeBalanceListExportParametersDto parameters, long staffGroupId)
        {
            // Staff-group time balance list; errors inside the export are logged by the queued
            // task and never reach this caller.
            CheckUtils.EnsureNotNull(parameters);

            return InitiateViaDelegate<ITimeBalanceListExportCore>(async (timeBalanceListExportCore, cancellationToken) =>
            {
                CheckUtils.EnsureNotNull(timeBalanceListExportCore);

                await timeBalanceListExportCore.PerformForStaffOfStaffGroupAsync(parameters, staffGroupId, cancellationToken);
            },
            executionTagForTaskQueue: $"perform export of time balance list for assigned staff of staff group with id {staffGroupId}"
            );
        }


        //************** TimeAccountList **************

        /// <inheritdoc/>
        public long InitiateTimeAccountListForAllStaffAsync([NotNull] TimeAccountListExportParametersDto parameters)
        {
            // The time account list exports follow the same validate, capture and enqueue sequence
            // as the sections above.
            CheckUtils.EnsureNotNull(parameters);

            return InitiateViaDelegate<ITimeAccountListExportCore>(async (timeAccountListExportCore, cancellationToken) =>
            {
                CheckUtils.EnsureNotNull(timeAccountListExportCore);

                await timeAccountListExportCore.PerformForAllStaffAsync(parameters, cancellationToken);
            },
            executionTagForTaskQueue: "perform export of time account list for all staff"
            );
        }

        /// <inheritdoc/>
        public long InitiateTimeAccountListForSingleStaffAsync([NotNull] TimeAccountListExportParametersDto parameters, long staffId)
        {
            // Single-staff time account list; staffId is captured by value in the delegate and in
            // the tag string.
            CheckUtils.EnsureNotNull(parameters);

            return InitiateViaDelegate<ITimeAccountListExportCore>(async (timeAccountListExportCore, cancellationToken) =>
            {
                CheckUtils.EnsureNotNull(timeAccountListExportCore);

                await timeAccountListExportCore.PerformForSingleStaffAsync(parameters, staffId, cancellationToken);
            },
            executionTagForTaskQueue: $"perform export of time account list for staff with id {staffId}"
            );
        }

        /// <inheritdoc/>
        public long InitiateTimeAccountListForStaffOfStaffGroupAsync([NotNull] TimeAccountListExportParametersDto parameters, long staffGroupId)
        {
            // Staff-group time account list; staffGroupId is captured by value in the delegate and
            // in the tag string.
            CheckUtils.EnsureNotNull(parameters);

            return InitiateViaDelegate<ITimeAccountListExportCore>(async (timeAccountListExportCore, cancellationToken) =>
            {
                CheckUtils.EnsureNotNull(timeAccountListExportCore);

                await timeAccountListExportCore.PerformForStaffOfStaffGroupAsync(parameters, staffGroupId, cancellationToken);
            },
            executionTagForTaskQueue: $"perform export of time account list for assigned staff of staff group with id {staffGroupId}"
            );
        }


        //************** StaffLeaveInfo **************

        /// <inheritdoc/>
        public long InitiateStaffLeaveInfoForAllStaffAsync([NotNull] StaffLeaveInfoExportParametersDto parameters)
        {
            // The leave info exports use the same helper, so they share the single queue and the
            // id counter with every other export type.
            CheckUtils.EnsureNotNull(parameters);

            return InitiateViaDelegate<IStaffLeaveInfoExportCore>(async (staffLeaveInfoExportCore, cancellationToken) =>
            {
                CheckUtils.EnsureNotNull(staffLeaveInfoExportCore);

                await staffLeaveInfoExportCore.PerformForAllStaffAsync(parameters, cancellationToken);
            },
            executionTagForTaskQueue: "perform export of leave info for all staff"
            );
        }

        /// <inheritdoc/>
        public long InitiateStaffLeaveInfoForSingleStaffAsync([NotNull] StaffLeaveInfoExportParametersDto parameters, long staffId)
        {
            // Single-staff leave info; the tag text names the staff id for the start log line.
            CheckUtils.EnsureNotNull(parameters);

            return InitiateViaDelegate<IStaffLeaveInfoExportCore>(async (staffLeaveInfoExportCore, cancellationToken) =>
            {
                CheckUtils.EnsureNotNull(staffLeaveInfoExportCore);

                await staffLeaveInfoExportCore.PerformForSingleStaffAsync(parameters, staffId, cancellationToken);
            },
            executionTagForTaskQueue: $"perform export of leave info for staff with id {staffId}"
            );
        }

        /// <inheritdoc/>
        public long InitiateStaffLeaveInfoForStaffOfStaffGroupAsync([NotNull] StaffLeaveInfoExportParametersDto parameters, long staffGroupId)
        {
            // Staff-group leave info; the returned id only orders this request relative to others
            // from the same instance.
            CheckUtils.EnsureNotNull(parameters);

            return InitiateViaDelegate<IStaffLeaveInfoExportCore>(async (staffLeaveInfoExportCore, cancellationToken) =>
            {
                CheckUtils.EnsureNotNull(staffLeaveInfoExportCore);

                await staffLeaveInfoExportCore.PerformForStaffOfStaffGroupAsync(parameters, staffGroupId, cancellationToken);
            },
            executionTagForTaskQueue: $"perform export of leave info for assigned staff of staff group with id {staffGroupId}"
            );
        }


        //************** helpers **************

        private long InitiateViaDelegate<TExportCore>([NotNull] Func<TExportCore, CancellationToken, Task> executionDelegate, [NotNull] string executionTagForTaskQueue)
        {
            // Both the delegate and the tag are required because the queued task calls the one and
            // logs and tags with the other.
            CheckUtils.EnsureNotNull(executionDelegate, executionTagForTaskQueue);

            // The same None token goes to the queue and to the export core, so neither the queued
            // task nor the running export can be cancelled through this path.
            CancellationToken cancellationToken = CancellationToken.None; //we currently do not support cancellation at all

            //in export, this generated id will only imply order of export execution, but will not 
            //be used to refer to the actual export execution, as there will not be a own longrunningtask per execution
            long exportExecutionId = GetNewExportExecutionId();

            // The queue receives a factory rather than a started task, so nothing runs until the
            // queue invokes it; this method does not await it.
            taskQueue.Enqueue(
                taskFactory: async () =>
                {
                    //dependency resolver needs to be created directly for this exclusive task queue (this is a bit always a bit hacky when performing an async task over multiple levels like here)
                    using (IDependencyResolver resolver = DependencyResolving.GetResolver())
                    {
                        // Resolving inside the using block ties the export core to a resolver
                        // created for this task, which is disposed once the delegate finishes or
                        // fails.
                        TExportCore selectionExportCore = resolver.Resolve<TExportCore>();

                        // The start line carries the execution id, so it can be paired with the
                        // later failure or success line.
                        logger.Info($"{executionTagForTaskQueue} (id = {exportExecutionId})");

                        // The try covers only the export itself; an exception from resolving the
                        // core is thrown before it and is not caught here.
                        try
                        {
                            // Awaited inside the using block so the resolver stays alive until the
                            // asynchronous export has fully completed.
                            await executionDelegate(selectionExportCore, cancellationToken);
                        }
                        catch (Exception ex)
                        {
                            //do not include any caller info here, as this task logs will be queried from logging framework
                            logger.Error($"evaluation export failed (id = {exportExecutionId})", ex);
                            // Returning here skips the success log; the exception is logged and
                            // swallowed, so it is not passed on to the queue or the caller.
                            return;
                        }

                        // Reached only when the delegate completed without throwing.
                        logger.Info($"evaluation export finished successfully (id = {exportExecutionId})");
                    }
                },
                taskTag: executionTagForTaskQueue,
                cancellationToken: cancellationToken
                );

            // Returned right after enqueueing; the export may still be waiting or running, and the
            // id is the key for finding its log lines.
            return exportExecutionId;
        }

        /// <summary>
        /// Hands out increasing ids per instance, with no persistence: ids restart at 1 for a new
        /// instance.
        /// </summary>
        private long GetNewExportExecutionId()
        {
            //currently this is a cheap method to generate ids, but not sure how else to do it, 
            //alternative would be to use a static counter, however this just generated incrementing ids this one does as well
            //additionally maintaining any additional state, so seems better to do it this dirty way to not need app state
            lock (latestExportExecutionIdLocker)
            {
                // Pre-increment under the lock makes the read and write one step, so concurrent
                // callers get distinct values: from 0, two calls return 1 then 2.
                return ++latestExportExecutionId;
            }
        }
    }
    /// <summary>
    /// Pairs a staff selection with a period selection in one object.
    /// </summary>
    public class EvaluationExportSelection
    {
        public StaffSelection StaffSelection { get; set; }

        public PeriodSelection PeriodSelection { get; set; }
    }
}
