/*
 * Starts staff data exports in the background and reports their state to subscribed observers.
 * Each public Initiate method wraps its export call in a delegate with a log tag and hands both to
 * InitiateViaDelegateAsync. That method checks the mail precondition, draws a new execution id,
 * enqueues the work on a queue shared by all instances and returns the id without waiting for the
 * export. The queued job resolves its own IStaffDataExportCore, runs the delegate and reports
 * Running, then Successful or Failed. Queued is reported right after enqueueing, and the observer
 * list is guarded by locking on itself.
 */
namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.Core.Export.StaffData
{
    using IXSALIA.Library.Utils.Common;
    using IXSALIA.Library.Utils.Concurrency.Queuing;
    using IXSALIA.Library.Utils.Logging;
    using IXSALIA.TMWeb.TMWebCoreInterfaces;
    using IXSALIA.TMWeb.TMWebDependencyResolving;
    using IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.StaffDataExport;
    using IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.StaffDataExport.ChangedEvent;
    using IXSALIA.TMWeb.TMWebException.StaffDataExport;
    using IXSALIA.TMWeb.TMWebUtils.Concurrency;
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;

    public class StaffDataExportExecutionCore : IStaffDataExportExecutionCore, IObservable<StaffDataExportExecutionStateChangedEvent>
    {
        private static readonly ILogger logger = LoggingFactory.CreateLogger<StaffDataExportExecutionCore>();
        /// <summary>
        /// Static, so every instance enqueues onto the same queue.
        /// </summary>
        private static readonly IEq3TaskQueue taskQueue = Eq3TaskQueue.Create<StaffDataExportExecutionCore>(1);
        private static readonly object latestExportExecutionIdLocker = new object();

        private readonly IMailCore mailCore;

        private readonly IList<IObserver<StaffDataExportExecutionStateChangedEvent>> observers = new List<IObserver<StaffDataExportExecutionStateChangedEvent>>();

        /// <summary>
        /// Last id handed out. It starts at 0, so the first export gets id 1.
        /// </summary>
        private long latestExportExecutionId;

        public StaffDataExportExecutionCore(IMailCore mailCore)
        {
            this.mailCore = mailCore;
        }

        /// <summary>
        /// The returned task completes once the export is queued, not when it finishes. Its id
        /// matches ExportExecutionId in the state events.
        /// </summary>
        public Task<long> InitiateForAllStaffAsync(StaffDataExportParametersDto parameters, CancellationToken cancellationToken = default)
        {
            // Captures parameters so the queued job can later run the export with the core
            // resolved at that time.
            Func<IStaffDataExportCore, CancellationToken, Task> executionDelegate = async (IStaffDataExportCore staffDataExportCore, CancellationToken innerCancellationToken) =>
            {
                CheckUtils.EnsureNotNull(staffDataExportCore);
                await staffDataExportCore.PerformForAllStaffAsync(parameters, innerCancellationToken);
            };

            string executionTagForTaskQueue = "perform staff data export for all staff";
            return InitiateViaDelegateAsync(executionDelegate, executionTagForTaskQueue, parameters, cancellationToken);
        }

        public Task<long> InitiateForSingleStaff(StaffDataExportParametersDto parameters, long staffId, CancellationToken cancellationToken = default)
        {
            Func<IStaffDataExportCore, CancellationToken, Task> executionDelegate = async (IStaffDataExportCore staffDataExportCore, CancellationToken innerCancellationToken) =>
            {
                CheckUtils.EnsureNotNull(staffDataExportCore);
                await staffDataExportCore.PerformForSingleStaffAsync(parameters, staffId, innerCancellationToken);
            };

            string executionTagForTaskQueue = $"perform staff data export for staff with id {staffId}";
            return InitiateViaDelegateAsync(executionDelegate, executionTagForTaskQueue, parameters, cancellationToken);
        }

        public Task<long> InitiateForStaffOfStaffGroup(StaffDataExportParametersDto parameters, long staffGroupId, CancellationToken cancellationToken = default)
        {
            Func<IStaffDataExportCore, CancellationToken, Task> executionDelegate = async (IStaffDataExportCore staffDataExportCore, CancellationToken innerCancellationToken) =>
            {
                CheckUtils.EnsureNotNull(staffDataExportCore);
                await staffDataExportCore.PerformForStaffOfStaffGroupAsync(parameters, staffGroupId, innerCancellationToken);
            };

            string executionTagForTaskQueue = $"perform staff data export for staff of staff group with id {staffGroupId}";
            return InitiateViaDelegateAsync(executionDelegate, executionTagForTaskQueue, parameters, cancellationToken);
        }

        private async Task<long> InitiateViaDelegateAsync(
            Func<IStaffDataExportCore, CancellationToken, Task> executionDelegate,
            string executionTagForTaskQueue,
            StaffDataExportParametersDto parameters,
            CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(executionDelegate, executionTagForTaskQueue, parameters);

            // Precondition failures throw here, before an id is drawn or work is queued, so the
            // caller sees them directly and no event is sent.
            await CheckForPreconditionsAsync(parameters, cancellationToken);

            long exportExecutionId = GetNewExportExecutionId();
            // The caller's cancellation token is passed both to the queue and to the export
            // delegate.
            taskQueue.Enqueue(async () =>
            {
                // Each job gets its own resolver scope, which is disposed when the job ends, so
                // export cores are not shared between jobs.
                using (IDependencyResolver resolver = DependencyResolving.GetResolver())
                {
                    IStaffDataExportCore staffDataExportCore = resolver.Resolve<IStaffDataExportCore>();

                    logger.Info($"{executionTagForTaskQueue} (id = {exportExecutionId})");

                    try
                    {
                        // The delegate is started before Running is reported. Awaiting its task
                        // afterwards lets exceptions from the export reach the catch below.
                        Task executionTask = executionDelegate.Invoke(staffDataExportCore, cancellationToken);
                        InformObservers(exportExecutionId, StaffDataExportExecutionStateType.Running);
                        await executionTask;
                    }
                    catch (Exception ex)
                    {
                        // Any exception, including cancellation, is logged and reported as Failed.
                        // The return skips the Successful report, and the exception does not
                        // propagate out of the job.
                        logger.Error($"export of staff data failed (id = {exportExecutionId})", ex);
                        InformObservers(exportExecutionId, StaffDataExportExecutionStateType.Failed);
                        return;
                    }

                    logger.Info($"export of staff data finished successfully (id = {exportExecutionId})");
                    InformObservers(exportExecutionId, StaffDataExportExecutionStateType.Successful);
                }
            }, executionTagForTaskQueue, cancellationToken);

            InformObservers(exportExecutionId, StaffDataExportExecutionStateType.Queued);

            return exportExecutionId;
        }

        private async Task CheckForPreconditionsAsync(StaffDataExportParametersDto parameters, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(parameters, parameters.ProvisioningConfiguration);

            // A mail configuration is only required when the export is also sent by email.
            if (parameters.ProvisioningConfiguration.ProvideAlsoByEmail)
            {
                if (!await mailCore.IsConfigurationExistingAsync(cancellationToken))
                {
                    throw new StaffDataExportNoMailConfigurationExistingException();
                }
            }
        }

        private long GetNewExportExecutionId()
        {
            long newExportExecutionId;

            lock (latestExportExecutionIdLocker)
            {
                // Pre-increment inside the lock gives each call its own ascending id: 1, 2, 3 and
                // so on.
                newExportExecutionId = ++latestExportExecutionId;
            }

            return newExportExecutionId;
        }

        public IDisposable Subscribe(IObserver<StaffDataExportExecutionStateChangedEvent> observer)
        {
            lock (observers)
            {
                // Subscribing the same observer twice keeps one entry, so it receives each event
                // once.
                if (!observers.Contains(observer))
                {
                    observers.Add(observer);
                }
            }

            // The returned handle removes the observer while holding the same lock that guards
            // Subscribe and InformObservers.
            return new LockedUnsubscriber(observers, new Unsubscriber<StaffDataExportExecutionStateChangedEvent>(observers, observer));
        }

        private sealed class LockedUnsubscriber : IDisposable
        {
            private readonly object gate;
            private readonly IDisposable inner;

            public LockedUnsubscriber(object gate, IDisposable inner)
            {
                this.gate = gate;
                this.inner = inner;
            }

            public void Dispose()
            {
                lock (gate)
                {
                    inner.Dispose();
                }
            }
        }

        private void InformObservers(long exportExecutionId, StaffDataExportExecutionStateType newState)
        {
            List<IObserver<StaffDataExportExecutionStateChangedEvent>> currentObservers;
            lock (observers)
            {
                // Copying under the lock lets observers subscribe or unsubscribe while events are
                // sent, without changing the list being iterated.
                currentObservers = new List<IObserver<StaffDataExportExecutionStateChangedEvent>>(observers);
            }

            foreach (IObserver<StaffDataExportExecutionStateChangedEvent> observer in currentObservers)
            {
                string taskTag = "observer pattern for staff data export execution state changes";
                // Each observer gets its own event object and is called through
                // DefaultTaskScheduler.StartNew instead of directly in this method.
                DefaultTaskScheduler.StartNew(
                    () => observer.OnNext(
                        new StaffDataExportExecutionStateChangedEvent
                        {
                            ExportExecutionId = exportExecutionId,
                            NewState = newState
                        }),
                    taskTag);
            }
        }
    }
}
