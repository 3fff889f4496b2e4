/*
 * Builds the lifecycle, an ordered list of steps, for each workflow type. The four built-in types
 * take their step switches from a section of the global workflow settings, while the custom
 * absence type produces one lifecycle per custom absence workflow type, each from its own
 * settings. Every lifecycle has the same shape: three review steps in a fixed order, each enabled
 * or disabled, followed by InProgress and Concluded, which are always enabled. The single-type
 * lookup builds all lifecycles for that type and picks one, matching custom ones by id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebModel.Workflow;
using IXSALIA.TMWeb.Workflow.Extension.Model.CustomWorkflowType;
using IXSALIA.TMWeb.Workflow.Extension.Model.Lifecycle;
using IXSALIA.TMWeb.Workflow.Extension.Model.Settings;

namespace IXSALIA.TMWeb.Workflow.Extension.Core;

public class WorkflowTypeLifecycleCore : IWorkflowTypeLifecycleCore
{
    private readonly IGlobalWorkflowSettingsCore globalWorkflowSettingsCore;
    private readonly ICustomWorkflowTypeCore customWorkflowTypeCore;

    public WorkflowTypeLifecycleCore(IGlobalWorkflowSettingsCore globalWorkflowSettingsCore, ICustomWorkflowTypeCore customWorkflowTypeCore)
    {
        this.globalWorkflowSettingsCore = globalWorkflowSettingsCore;
        this.customWorkflowTypeCore = customWorkflowTypeCore;
    }

    /// <summary>
    /// Single throws when no lifecycle matches or when more than one does; for the custom absence
    /// type that happens when no custom type has the given id.
    /// </summary>
    public async Task<WorkflowTypeLifecycleDto> GetAsync(WorkflowType workflowType, long? customWorkflowTypeId, CancellationToken cancellationToken = default)
    {
        var lifecycles = await this.GetAsync(workflowType.ToEnumerable(), cancellationToken);
        return workflowType switch
        {
            WorkflowType.SupplementTimeBookings => lifecycles.Single(),
            WorkflowType.DeleteTimeBookings => lifecycles.Single(),
            WorkflowType.CreateLeaveAbsence => lifecycles.Single(),
            WorkflowType.CreateOvertimeCompensationAbsence => lifecycles.Single(),
            WorkflowType.CreateCustomAbsenceWorkflow => lifecycles.Single(lifecycle => lifecycle.CustomWorkflowType?.Id == customWorkflowTypeId),
            _ => throw new ArgumentOutOfRangeException(nameof(workflowType), workflowType, null)
        };
    }

    /// <summary>
    /// Global settings are loaded once per call, even when only the custom type is requested. A
    /// repeated type yields repeated lifecycles, and an empty input yields an empty list.
    /// </summary>
    public async Task<IEnumerable<WorkflowTypeLifecycleDto>> GetAsync(IEnumerable<WorkflowType> workflowTypes, CancellationToken cancellationToken = default)
    {
        CheckUtils.EnsureNotNull(workflowTypes);
        var settings = await this.globalWorkflowSettingsCore.GetAsync(cancellationToken);
        IList<WorkflowTypeLifecycleDto> lifecycles = new List<WorkflowTypeLifecycleDto>();
        foreach (var workflowType in workflowTypes)
        {
            switch (workflowType)
            {
                case WorkflowType.SupplementTimeBookings:
                    var lifecycle = this.GenerateLifecycleFromGlobalWorkflowSettings(workflowType, settings);
                    lifecycles.Add(lifecycle);
                    break;
                case WorkflowType.DeleteTimeBookings:
                    lifecycle = this.GenerateLifecycleFromGlobalWorkflowSettings(workflowType, settings);
                    lifecycles.Add(lifecycle);
                    break;
                case WorkflowType.CreateLeaveAbsence:
                    lifecycle = this.GenerateLifecycleFromGlobalWorkflowSettings(workflowType, settings);
                    lifecycles.Add(lifecycle);
                    break;
                case WorkflowType.CreateOvertimeCompensationAbsence:
                    lifecycle = this.GenerateLifecycleFromGlobalWorkflowSettings(workflowType, settings);
                    lifecycles.Add(lifecycle);
                    break;
                case WorkflowType.CreateCustomAbsenceWorkflow:
                    // Each defined custom absence type adds its own lifecycle, built from its own
                    // settings; with none defined, this type adds nothing.
                    var customAbsenceWorkflowTypes = await this.customWorkflowTypeCore.GetAllCustomAbsenceWorkflowTypesAsync(cancellationToken);
                    foreach (var customAbsenceWorkflowType in customAbsenceWorkflowTypes)
                    {
                        lifecycles.Add(this.GenerateLifecycleForCommonConcreteWorkflowSettings(workflowType, customAbsenceWorkflowType.Settings, customAbsenceWorkflowType));
                    }

                    break;
                default:
                    // Any type not listed above throws, so a new enum value needs its own case
                    // here and in the single-type switch.
                    throw new ArgumentOutOfRangeException();
            }
        }

        return lifecycles;
    }

    /// <summary>
    /// The id is passed on for every type, but only the custom absence type uses it to choose a
    /// lifecycle.
    /// </summary>
    public async Task<WorkflowStateType> GetInitialStateOfWorkflowTypeAsync(WorkflowType workflowType, long customWorkflowTypeId, CancellationToken cancellationToken = default)
    {
        var lifecycle = await this.GetAsync(workflowType, customWorkflowTypeId, cancellationToken);
        // The initial state comes from the lifecycle's initial step, determined by GetInitialStep
        // on the built lifecycle.
        return lifecycle.GetInitialStep().State;
    }

    /// <summary>
    /// Maps a built-in type to its settings section; a missing section becomes null through the
    /// null-conditional chain and reaches EnsureNotNull in the next method. Custom types are
    /// handled by the caller, so here they are unsupported.
    /// </summary>
    private WorkflowTypeLifecycleDto GenerateLifecycleFromGlobalWorkflowSettings(WorkflowType workflowType, GlobalWorkflowSettingsDto settings)
    {
        CheckUtils.EnsureNotNull(settings);
        return workflowType switch
        {
            WorkflowType.SupplementTimeBookings => GenerateLifecycleForCommonConcreteWorkflowSettings(workflowType, settings?.TimeBooking?.Supplement),
            WorkflowType.DeleteTimeBookings => GenerateLifecycleForCommonConcreteWorkflowSettings(workflowType, settings?.TimeBooking?.Delete),
            WorkflowType.CreateLeaveAbsence => this.GenerateLifecycleForCommonConcreteWorkflowSettings(workflowType, settings?.Absence?.Leave),
            WorkflowType.CreateOvertimeCompensationAbsence => this.GenerateLifecycleForCommonConcreteWorkflowSettings(workflowType, settings?.Absence?.OvertimeCompensation),
            WorkflowType.CreateCustomAbsenceWorkflow => throw new NotSupportedException($"workflow type {workflowType} is not supported"),
            _ => throw new NotSupportedException($"workflow type {workflowType} is not supported")
        };
    }

    /// <summary>
    /// Positions start at 1 and rise by one per step: preexamination 1, examination 2, approval 3,
    /// InProgress 4, Concluded 5. Disabled review steps stay in the list with isEnabled false, so
    /// positions never shift.
    /// </summary>
    private WorkflowTypeLifecycleDto GenerateLifecycleForCommonConcreteWorkflowSettings(WorkflowType workflowType, CommonConcreteWorkflowSettingsDto workflowSettings, CustomWorkflowTypeDto customWorkflowTypeDto = null)
    {
        CheckUtils.EnsureNotNull(workflowSettings);
        IList<WorkflowTypeLifecycleStepDto> steps = new List<WorkflowTypeLifecycleStepDto>();
        var nextIndex = 1;
        foreach (var stateAndIsActivated in new(bool IsActivated, WorkflowStateType State)[]
                 {
                     (workflowSettings.IsPreexaminationActivated, WorkflowStateType.InPreexamination),
                     (workflowSettings.IsExaminationActivated, WorkflowStateType.InExamination),
                     (workflowSettings.IsApprovalActivated, WorkflowStateType.InApproval)
                 })
        {
            var (isActivated, state) = stateAndIsActivated;
            var step = new WorkflowTypeLifecycleStepDto(state, nextIndex++, isActivated);
            steps.Add(step);
        }

        // Unlike the review steps, this step and the next are always enabled, whatever the
        // settings say.
        var closingStepDto = new WorkflowTypeLifecycleStepDto(
            state: WorkflowStateType.InProgress,
            position: nextIndex++,
            isEnabled: true
        );
        steps.Add(closingStepDto);
        var rejectedStepDto = new WorkflowTypeLifecycleStepDto(
            state: WorkflowStateType.Concluded,
            position: nextIndex++,
            isEnabled: true
        );
        steps.Add(rejectedStepDto);

        // CustomWorkflowType stays null for built-in types; the custom match in the single-type
        // lookup relies on this value to tell lifecycles apart.
        return new WorkflowTypeLifecycleDto
        {
            Type = workflowType,
            CustomWorkflowType = customWorkflowTypeDto,
            Steps = steps
        };
    }
}
