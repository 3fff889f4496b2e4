/*
 * Forwards batches of workflow change events to the workflow hub. OnNext starts the work on
 * DefaultTaskScheduler and returns without awaiting it. OnNextAsync then groups the batch by the
 * workflow's creator id and subgroups each creator's events by change type. It sends one list of
 * workflow DTOs per creator for Added and one for Edited. Completion and error notifications are
 * ignored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebDependencyResolving;
using IXSALIA.TMWeb.TMWebModel;
using IXSALIA.TMWeb.TMWebUtils.Concurrency;
using IXSALIA.TMWeb.Workflow.Extension.Model;

namespace IXSALIA.TMWeb.Workflow.Extension.WebApi.Hubs {
	public class ObserverForWorkflowHubConnector : IObserver<IEnumerable<WorkflowChangedEvent>> {
		void IObserver<IEnumerable<WorkflowChangedEvent>>.OnCompleted() { }
		void IObserver<IEnumerable<WorkflowChangedEvent>>.OnError(Exception error) { }

		void IObserver<IEnumerable<WorkflowChangedEvent>>.OnNext(IEnumerable<WorkflowChangedEvent> changedEvents) {
			DefaultTaskScheduler.StartNewAsync(async () => {
				await OnNextAsync(changedEvents);
			}, "observer pattern for changed workflows");
		}

		/// <summary>
		/// OnNext never passes a token, so this stays default and the sends cannot be cancelled.
		/// </summary>
		private async Task OnNextAsync(IEnumerable<WorkflowChangedEvent> changedEvents, CancellationToken cancellationToken = default) {
			CheckUtils.EnsureNotNull(changedEvents);
			// An empty batch returns before any resolver is taken.
			if (changedEvents.Empty()) {
				return;
			}

			// A resolver is taken per batch and disposed only after every send has been awaited.
			using (IDependencyResolver resolver = DependencyResolving.GetResolver()) {
				IWorkflowHubConnector workflowHubConnector = resolver.Resolve<IWorkflowHubConnector>();
				// Example: events (creator 5, Added), (5, Edited), (7, Added) and (null, Added)
				// give two sends to creator 5, one Added send to creator 7 and none for the null
				// creator.
				ILookup<long?, WorkflowChangedEvent> changeEventsOfWorkflowsLookupForStaffIdAsCreator = changedEvents.ToLookup(changeEvent => changeEvent.Dto.CreatorId);
				foreach (IGrouping<long?, WorkflowChangedEvent> changeEventsOfWorkflowsForStaffIdAsCreator in changeEventsOfWorkflowsLookupForStaffIdAsCreator) {
					long? staffIdAsCreator = changeEventsOfWorkflowsForStaffIdAsCreator.Key;
					if (staffIdAsCreator is null) {
						continue;
					}
					ILookup<ChangedEventType, WorkflowChangedEvent> changeEventsOfWorkflowsLookupForChangeEvent = changeEventsOfWorkflowsForStaffIdAsCreator.ToLookup(changeEvent => changeEvent.ChangedEvent);
					foreach (IGrouping<ChangedEventType, WorkflowChangedEvent> workflowDtosChangedLookupGrouping in changeEventsOfWorkflowsLookupForChangeEvent) {
						ChangedEventType changeEvent = workflowDtosChangedLookupGrouping.Key;
						switch (changeEvent) {
							case ChangedEventType.Added: {
									// The DTOs are materialized into a list before the await, so
									// the grouping is not enumerated again during the send.
									IEnumerable<WorkflowDto> workflowDtosOfEditedWorkflows = workflowDtosChangedLookupGrouping.Select(changedEvent => changedEvent.Dto).ToList();
									// The cast cannot fail because null creator keys were skipped
									// above. Sends are awaited one after another, so one creator's
									// sends finish before the next creator's start.
									await workflowHubConnector.SendEventForAddedWorkflowsAsync((long)staffIdAsCreator, workflowDtosOfEditedWorkflows, cancellationToken);
									break;
								}
							case ChangedEventType.Edited: {
									IEnumerable<WorkflowDto> workflowDtosOfEditedWorkflows = workflowDtosChangedLookupGrouping.Select(changedEvent => changedEvent.Dto).ToList();
									await workflowHubConnector.SendEventForEditedWorkflowsAsync((long)staffIdAsCreator, workflowDtosOfEditedWorkflows, cancellationToken);
									break;
								}
							// Deleted, AddedRange and DeletedRange events send nothing to the hub.
							case ChangedEventType.Deleted: {
									break;
								}
							case ChangedEventType.AddedRange: {
									break;
								}
							case ChangedEventType.DeletedRange: {
									break;
								}
						}
					}
				}
			}
		}
	}
}
