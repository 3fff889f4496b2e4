/*
 * Fans out workflow change events to subscribed observers. Producers hand in one event or a batch,
 * and each registered observer receives the whole batch through OnNext. Each call runs on a task
 * started via DefaultTaskScheduler, so the producer does not wait for observers to finish.
 * Subscribing the same observer twice registers it once. The returned Unsubscriber is given the
 * shared observer list.
 */
namespace IXSALIA.TMWeb.Workflow.Extension.Core
{
    using System;
    using System.Collections.Generic;
    using IXSALIA.Library.Utils.Common;
    using IXSALIA.TMWeb.TMWebUtils.Concurrency;
    using Model;

    public class WorkflowChangeEventAggregator : IObservable<IEnumerable<WorkflowChangedEvent>>
    {
        private readonly List<IObserver<IEnumerable<WorkflowChangedEvent>>> workflowChangedEventObservers = new List<IObserver<IEnumerable<WorkflowChangedEvent>>>();

        public void AggregateWorkflowChangedEvent(WorkflowChangedEvent changedEvent)

        {
            CheckUtils.EnsureNotNull(changedEvent);

            this.AggregateWorkflowChangedEvents(changedEvent.ToEnumerable());
        }

        public void AggregateWorkflowChangedEvents(IEnumerable<WorkflowChangedEvent> changedEvents)
        {
            CheckUtils.EnsureNotNull(changedEvents);

            foreach (var observer in this.workflowChangedEventObservers)
            {
                // The lambda captures the foreach variable, which in C# 5 and later is a fresh
                // variable per iteration, so each task notifies its own observer.
                Action drivingAction = () =>
                {
                    observer.OnNext(changedEvents);
                };

                DefaultTaskScheduler.StartNew(drivingAction, "observer pattern for workflows");
            }
        }

        public void SubscribeMany(IObserver<IEnumerable<WorkflowChangedEvent>>[] observers)
        {
            foreach (var observer in observers)
            {
                this.Subscribe(observer);
            }
        }

        public IDisposable Subscribe(IObserver<IEnumerable<WorkflowChangedEvent>> observer)
        {
            // The duplicate check keeps a repeated subscription from causing double notifications.
            if (!this.workflowChangedEventObservers.Contains(observer))
            {
                this.workflowChangedEventObservers.Add(observer);
            }

            return new Unsubscriber<IEnumerable<WorkflowChangedEvent>>(this.workflowChangedEventObservers, observer);
        }
    }
}
