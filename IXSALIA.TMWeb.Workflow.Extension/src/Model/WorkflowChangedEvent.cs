/*
 * Gives workflow DTOs a typed change event by passing both constructor forms straight to the
 * generic DtoChangedEvent base.
 */
using IXSALIA.TMWeb.TMWebModel;

namespace IXSALIA.TMWeb.Workflow.Extension.Model
{
    public class WorkflowChangedEvent : DtoChangedEvent<WorkflowDto>
    {
        public WorkflowChangedEvent(ChangedEventType changedEvent, WorkflowDto workflow) : base(changedEvent,workflow) { }
        /// <summary>
        /// The new workflow goes first and the previous one second, in that order to the base.
        /// </summary>
        public WorkflowChangedEvent(WorkflowDto workflow, WorkflowDto oldWorkflow) : base(workflow, oldWorkflow) { }
    }
}
