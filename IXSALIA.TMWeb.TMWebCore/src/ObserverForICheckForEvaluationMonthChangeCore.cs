/*
 * Watches batches of changed working-day events and, for each batch, asks
 * ICheckForEvaluationMonthChangeCore to check for a new evaluation month. OnNext hands the work to
 * DefaultTaskScheduler and returns without waiting, discarding the task. The handler keeps only
 * events that carry a current working day, keys them by staff id, and resolves the core from a new
 * resolver that it disposes when the handler ends. OnCompleted and OnError do nothing.
 */
namespace IXSALIA.TMWeb.TMWebCore
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using IXSALIA.Library.Utils.Common;
    using IXSALIA.TMWeb.TMWebCoreInterfaces;
    using IXSALIA.TMWeb.TMWebDependencyResolving;
    using IXSALIA.TMWeb.TMWebModel;
    using IXSALIA.TMWeb.TMWebUtils.Concurrency;

    public class ObserverForICheckForEvaluationMonthChangeCore : IObserver<IEnumerable<ChangedWorkingDayOfStaffEvent>>
    {
        public ObserverForICheckForEvaluationMonthChangeCore()
        {
        }

        public void OnCompleted()
        {
        }

        public void OnError(Exception error)
        {
        }

        /// <summary>
        /// Observe event to determ such call the method CheckForNewMonth.
        /// </summary>
        public void OnNext(IEnumerable<ChangedWorkingDayOfStaffEvent> value)
        {
            // The discarded task means the publisher is not blocked, and any exception thrown by
            // the handler does not reach the caller of OnNext.
            _ = DefaultTaskScheduler.StartNewAsync(async () =>
            {
                // CancellationToken.None is passed, so nothing can cancel this work once it has
                // started.
                await this.OnNextAsync(value, CancellationToken.None);
            }, "async handler for observer pattern for changed working day of staff");
        }

        /// <summary>
        /// Observe event to determ such call the method CheckForNewMonth.
        /// </summary>
        private async Task OnNextAsync(IEnumerable<ChangedWorkingDayOfStaffEvent> value, CancellationToken cancellationToken = default)
        {
            // A null or empty batch ends the handler before a resolver is created.
            if (value == null || value.Empty())
            {
                return;
            }

            // Events without a current working day are dropped. ToDictionary throws
            // ArgumentException if the same StaffId appears twice in one batch, and that throw
            // happens inside the background task.
            var changedWorkingDay = value
                .Where(x => x.CurrentWorkingDay.HasValue)
                .ToDictionary(
                    x => x.StaffId,
                    x => x.CurrentWorkingDay.Value);

            // If every event lacked a current working day, nothing is checked.
            if (changedWorkingDay.Empty())
            {
                return;
            }

            // The resolver comes from a static entry point rather than the constructor, and the
            // using declaration keeps it alive until the awaited check completes.
            using var dependencyResolver = DependencyResolving.GetResolver();
            var checkForEvaluationMonthChangeCore = dependencyResolver.Resolve<ICheckForEvaluationMonthChangeCore>();

            await checkForEvaluationMonthChangeCore
                .CheckForNewMonthAsync(changedWorkingDay, cancellationToken);
        }
    }
}
