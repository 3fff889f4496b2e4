/*
 * Closes the time accounts of every staff member named in a batch of changed-evaluation-month
 * events. OnNext queues the work on DefaultTaskScheduler and returns at once, so the publisher
 * never waits for it. The queued handler resolves ITimeAccountManagementCore from a new resolver
 * scope and passes it the staff ids. The scope is disposed after the close finishes or fails.
 * Failures are logged and not passed on.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.TMWebCoreInterfaces.TimeAccount;
using IXSALIA.TMWeb.TMWebDependencyResolving;
using IXSALIA.TMWeb.TMWebModel;
using IXSALIA.TMWeb.TMWebUtils.Concurrency;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebCore.TimeAccount
{
    public class ObserverForITimeAccountManagementCore : IObserver<IEnumerable<ChangedEvaluationMonthOfStaffEvent>>
    {
        private static readonly ILogger logger = LoggingFactory.CreateLogger<ObserverForITimeAccountManagementCore>();

        #region Implementation of IObserver<in IEnumerable<ChangedEvaluationMonthOfStaffEvent>>

        /// <summary>
        /// Only OnNext starts any work; completion and error notifications are ignored.
        /// </summary>
        void IObserver<IEnumerable<ChangedEvaluationMonthOfStaffEvent>>.OnCompleted() { }

        void IObserver<IEnumerable<ChangedEvaluationMonthOfStaffEvent>>.OnError(Exception error) { }

        void IObserver<IEnumerable<ChangedEvaluationMonthOfStaffEvent>>.OnNext(IEnumerable<ChangedEvaluationMonthOfStaffEvent> value)
        {
            // CancellationToken.None is passed, so this queued work cannot be cancelled from here.
            DefaultTaskScheduler.StartNewAsync(
              async () => await OnNextAsync(value, CancellationToken.None),
              "async handler for observer pattern for changed evaluation months of staff");
        }

        private async Task OnNextAsync(IEnumerable<ChangedEvaluationMonthOfStaffEvent> value, CancellationToken cancellationToken = default)
        {
            // Null or empty batches return before a resolver scope is created.
            if (value == null || value.Empty())
            {
                return;
            }

            using (IDependencyResolver dependencyResolver = DependencyResolving.GetResolver())
            {
                ITimeAccountManagementCore timeAccountCore = dependencyResolver.Resolve<ITimeAccountManagementCore>();

                // ToList enumerates the source once; duplicates are kept, so events for staff 7, 7
                // and 9 pass [7, 7, 9].
                IEnumerable<long> staffIds = value.Select(v => v.StaffId).ToList();

                try
                {
                    await timeAccountCore.CloseTimeAccountAfterCompletedEvaluationMonthsAsync(staffIds, cancellationToken);
                }
                catch (Exception exception)
                {
                    // Exceptions are logged, not rethrown; the queued task is not awaited, so no
                    // caller would observe them.
                    logger.Error("close time accounts after completed evaluation months", exception);
                }
            }
        }

        #endregion
    }
}
