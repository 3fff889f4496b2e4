/*
 * Describes a workflow type's lifecycle as positioned steps, each with a state and an enabled
 * flag, and answers which state comes after a given one. GetNextSteps finds the step for the given
 * state, then returns the enabled steps with a higher position, sorted by position. GetNextState
 * takes the first of those, or null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IXSALIA.TMWeb.TMWebModel.Workflow;
using IXSALIA.TMWeb.Workflow.Extension.Model.CustomWorkflowType;

namespace IXSALIA.TMWeb.Workflow.Extension.Model.Lifecycle
{
    public class WorkflowTypeLifecycleDto
    {
        public WorkflowType Type { get; set; }

        public CustomWorkflowTypeDto CustomWorkflowType { get; set; }

        public IEnumerable<WorkflowTypeLifecycleStepDto> Steps { get; set; }

        public IEnumerable<WorkflowTypeLifecycleStepDto> GetNextSteps(WorkflowStateType workflowState)
        {
            var stepOfSpecifiedState = GetStep(workflowState);
            // A state with no step in this lifecycle has no successors, so the result is empty
            // rather than an error.
            if (stepOfSpecifiedState == null)
            {
                return Enumerable.Empty<WorkflowTypeLifecycleStepDto>();
            }

            // Example: steps at positions 1, 2 and 3 with step 2 disabled; starting from position
            // 1, the result is just the step at position 3.
            return Steps
                .Where(step => step.Position > stepOfSpecifiedState.Position && step.IsEnabled)
                .OrderBy(step => step.Position).ToList();
        }

        public WorkflowStateType? GetNextState(WorkflowStateType workflowState)
        {
            return GetNextSteps(workflowState).FirstOrDefault()?.State;
        }

        public WorkflowTypeLifecycleStepDto GetStep(WorkflowStateType workflowState)
        {
            return Steps.FirstOrDefault(step => step.State == workflowState);
        }

        public WorkflowTypeLifecycleStepDto GetInitialStep()
        {
            // Takes the first enabled step in the enumeration order of Steps, not the lowest
            // Position.
            var initialStep = Steps.FirstOrDefault(step => step.IsEnabled);

            if (initialStep == null)
                throw new InvalidOperationException($"the lifecycle does not contain any enabled steps");

            return initialStep;
        }
    }
}
