/*
 * Works out which workflow tasks a staff member can act on. GetOwnTasksAsync loads the lifecycles,
 * the approximated workflows and the staff-group membership up front. It then passes each workflow
 * through GenerateWorkflowTaskFromWorkflow. That method picks the access rights whose task type
 * matches the workflow's current state and takes the next state from the lifecycle. It grants the
 * task through the All, Group or Self rights. IsWorkflowTaskAvailableForWorkflow reuses the same
 * rules for a bare state and staff id.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebModel.Staff;
using IXSALIA.TMWeb.TMWebModel.Workflow;
using IXSALIA.TMWeb.Workflow.Extension.Model;
using IXSALIA.TMWeb.Workflow.Extension.Model.Lifecycle;
using IXSALIA.TMWeb.Workflow.Extension.Model.Task;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.Workflow.Extension.Core
{
    public partial class WorkflowTaskCore : IWorkflowTaskCore
    {
        private readonly IGetWorkflowCore workflowCore;
        private readonly IWorkflowTypeLifecycleCore workflowTypeLifecycleCore;
        private readonly IStaffGroupCoreBase staffGroupCoreBase;

        public WorkflowTaskCore(
            IGetWorkflowCore workflowCore,
            IWorkflowTypeLifecycleCore workflowTypeLifecycleCore,
            IStaffGroupCoreBase staffGroupCoreBase)
        {
            this.workflowCore = workflowCore;
            this.workflowTypeLifecycleCore = workflowTypeLifecycleCore;
            this.staffGroupCoreBase = staffGroupCoreBase;
        }

        public async Task<IEnumerable<WorkflowTaskDto>> GetOwnTasksAsync(long ownStaffId, IEnumerable<GetWorkflowsOfTypeForGeneratingTasksConfigurationDto> workflowTypeConfigurations, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(workflowTypeConfigurations);

            // Distinct types mean each lifecycle is requested once, even when several
            // configurations share a type.
            var workflowTypesOfNecessaryLifeCycles = workflowTypeConfigurations.Select(configuration => configuration.Type).Distinct().ToList();
            var lifecycles = await workflowTypeLifecycleCore.GetAsync(workflowTypesOfNecessaryLifeCycles, cancellationToken);
            var approximatedWorkflows = await GetApproximatedWorkflowsAsync(ownStaffId, workflowTypeConfigurations, cancellationToken);
            var assignedStaffOfStaffGroups = await GetAssignedStaffOfRelevantStaffGroupsAsync(workflowTypeConfigurations, cancellationToken);

            var result = new List<WorkflowTaskDto>();

            // Grouping by type lets the configuration be looked up once per type; First throws if
            // a workflow's type has no configuration.
            foreach (var group in approximatedWorkflows.ToLookup(workflow => workflow.Type))
            {
                var workflowType = group.Key;
                var configuration = workflowTypeConfigurations.First(x => x.Type == workflowType);

                foreach (var workflow in group)
                {
                    // Workflows without a custom type id match the lifecycle of their type, while
                    // custom workflows match only by custom type id. First throws when no
                    // lifecycle fits.
                    var lifecycle = lifecycles.First(x => (x.Type == workflowType && workflow.CustomWorkflowTypeId == null) ||
                                                          (workflow.CustomWorkflowTypeId != null && x.CustomWorkflowType != null && workflow.CustomWorkflowTypeId.Value == x.CustomWorkflowType.Id));
                    var workflowTask = GenerateWorkflowTaskFromWorkflow(workflow, lifecycle, configuration, ownStaffId, assignedStaffOfStaffGroups);

                    // Drops a task if one with the same workflow id, task type and next state is
                    // already in the result.
                    if (workflowTask != null && !result.Any(x => x.NextState == workflowTask.NextState && x.TaskType == workflowTask.TaskType && x.Workflow.Id == workflowTask.Workflow.Id))
                    {
                        result.Add(workflowTask);
                    }
                }
            }

            return result;
        }

        public WorkflowTaskDto GenerateWorkflowTaskFromWorkflow(WorkflowWithStaffDto workflow, WorkflowTypeLifecycleDto lifecycle, GetWorkflowsOfTypeForGeneratingTasksConfigurationDto configuration, long? ownStaffId, IDictionary<long, IEnumerable<long>> assignedStaffOfStaffGroups)
        {
            CheckUtils.EnsureNotNull(workflow, lifecycle, configuration, assignedStaffOfStaffGroups);

            // Only the first entry whose task type maps to the current state counts. For example,
            // a workflow in InExamination takes the Examine entry. An unsupported task type met
            // before a match throws NotSupportedException.
            var accessRights = configuration.AccessRightsForTaskTypes.FirstOrDefault(x => workflow.State == GetWorkflowStateForWorkflowTask(x.WorkflowTaskType));
            if (accessRights != null)
            {
                // A state with no successor in the lifecycle yields no task, whatever the rights.
                var nullableNewState = lifecycle.GetNextState(workflow.State);
                if (!nullableNewState.HasValue)
                {
                    return null;
                }

                // The checks run in the order All, Group, Self, and the first one that passes
                // returns the task.
                if (accessRights.All)
                {
                    return new WorkflowTaskDto { Workflow = workflow, NextState = nullableNewState.Value, TaskType = accessRights.WorkflowTaskType };
                }

                if (accessRights.Group)
                {
                    foreach (var staffGroupId in accessRights.StaffGroupIds)
                    {
                        // The indexer throws KeyNotFoundException for a group id missing from the
                        // dictionary. GetAssignedStaffOfRelevantStaffGroupsAsync, given the same
                        // configurations, fills in every referenced id.
                        if (assignedStaffOfStaffGroups[staffGroupId].Contains(workflow.Staff.Id))
                        {
                            return new WorkflowTaskDto { Workflow = workflow, NextState = nullableNewState.Value, TaskType = accessRights.WorkflowTaskType };
                        }
                    }
                }

                // A null ownStaffId never equals a staff id, so Self cannot grant a task when no
                // caller is given.
                if (accessRights.Self && workflow.Staff.Id == ownStaffId)
                {
                    return new WorkflowTaskDto { Workflow = workflow, NextState = nullableNewState.Value, TaskType = accessRights.WorkflowTaskType };
                }
            }

            return null;
        }

        public bool IsWorkflowTaskAvailableForWorkflow(WorkflowStateType currentState, long workflowStaff, WorkflowTypeLifecycleDto lifecycle, GetWorkflowsOfTypeForGeneratingTasksConfigurationDto configuration, long? ownStaffId, IDictionary<long, IEnumerable<long>> assignedStaffOfStaffGroups)
        {
            // GenerateWorkflowTaskFromWorkflow reads only State and Staff.Id from the workflow, so
            // a stub with just those two values is enough.
            WorkflowWithStaffDto temporaryWorkflowDto = new WorkflowWithStaffDto()
            {
                State = currentState,
                Staff = new StaffDto()
                {
                    Id = workflowStaff
                }
            };

            if(this.GenerateWorkflowTaskFromWorkflow(temporaryWorkflowDto, lifecycle, configuration, ownStaffId, assignedStaffOfStaffGroups) != null) { return true; }

            return false;
        }

        /// <summary>
        /// Maps a task type to the workflow state in which that task is pending, e.g. Approve is
        /// pending while the workflow is InApproval.
        /// </summary>
        private static WorkflowStateType GetWorkflowStateForWorkflowTask(WorkflowTaskType workflowTaskType)
        {
            switch (workflowTaskType)
            {
                case WorkflowTaskType.Conclude:
                    return WorkflowStateType.InProgress;
                case WorkflowTaskType.Preexamine:
                    return WorkflowStateType.InPreexamination;
                case WorkflowTaskType.Examine:
                    return WorkflowStateType.InExamination;
                case WorkflowTaskType.Approve:
                    return WorkflowStateType.InApproval;
                default:
                    throw new NotSupportedException($"workflow task type {workflowTaskType} is not supported");
            }
        }

        public async Task<IDictionary<long, IEnumerable<long>>> GetAssignedStaffOfRelevantStaffGroupsAsync(IEnumerable<GetWorkflowsOfTypeForGeneratingTasksConfigurationDto> workflowTypeConfigurations, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(workflowTypeConfigurations);

            // A null StaffGroupIds counts as empty, and Distinct makes each group load only once.
            var relevantStaffGroupIds = workflowTypeConfigurations.SelectMany(configuration => configuration.AccessRightsForTaskTypes)
                .SelectMany(newStateConfiguration => newStateConfiguration.StaffGroupIds ?? Enumerable.Empty<long>()).Distinct().ToList();

            var result = new Dictionary<long, IEnumerable<long>>();

            // Groups are loaded one after another, one awaited call per group.
            foreach (var staffGroupId in relevantStaffGroupIds)
            {
                // Membership is taken at the current time, so the dictionary reflects assignments
                // valid now.
                var assignedStaff = await staffGroupCoreBase.GetIdsOfAssignedStaffOfStaffGroupAsync(staffGroupId, ItensoDateUtils.Now, true, cancellationToken);
                result[staffGroupId] = assignedStaff;
            }

            return result;
        }
    }
}
