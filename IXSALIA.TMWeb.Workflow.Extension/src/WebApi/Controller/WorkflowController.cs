// ReSharper disable once CheckNamespace
namespace IXSALIA.TMWeb.Workflow.Extension.WebApi.Controller;

using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;
using BindingModel;
using BindingModel.Overview;
using Core;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.TMWebApi.Authorization;
using IXSALIA.TMWeb.TMWebApi.BindingModels;
using IXSALIA.TMWeb.TMWebApi.BindingModels.User;
using IXSALIA.TMWeb.TMWebApi.Controllers;
using IXSALIA.TMWeb.TMWebApi.Features;
using IXSALIA.TMWeb.TMWebApi.Utils;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebModel.Workflow;
using IXSALIA.TMWeb.Workflow.Extension.Model;
using IXSALIA.TMWeb.Workflow.Extension.WebApi.Utils;

/// <summary>
/// Controller class for getting the <see cref="Workflow" /> entities.
/// </summary>
[RoutePrefix("api/workflows")]
public class WorkflowController : TMWebBaseController
{
    /// <summary>
    /// Supplies the workflows for the overview queries, for the caller's own workflows and for the
    /// task availability check.
    /// </summary>
    private readonly IGetWorkflowCore getWorkflowCore;
    private readonly IUserCore userCore;
    /// <summary>
    /// Used in the availability check to resolve the staff of the relevant staff groups and to
    /// decide whether a task is available.
    /// </summary>
    private readonly IWorkflowTaskCore workflowTaskCore;
    /// <summary>
    /// Loads each candidate user's features, from which the task configuration for the workflow
    /// type is derived.
    /// </summary>
    private readonly IFeatureHandler featureHandler;
    /// <summary>
    /// Together with the next field, resolves the lifecycle that applies to the workflow being
    /// checked.
    /// </summary>
    private readonly ICustomWorkflowTypeCore customWorkflowTypeCore;
    private readonly IWorkflowTypeLifecycleCore workflowTypeLifecycleCore;

    /// <summary>
    /// Initializes a new instance of the <see cref="WorkflowController" /> class.
    /// </summary>
    public WorkflowController(IGetWorkflowCore workflowCore, IUserCore userCore, IWorkflowTaskCore workflowTaskCore, IFeatureHandler featureHandler, ICustomWorkflowTypeCore customWorkflowTypeCore, IWorkflowTypeLifecycleCore workflowTypeLifecycleCore)
    {
        this.getWorkflowCore = workflowCore;
        this.userCore = userCore;
        this.workflowTaskCore = workflowTaskCore;
        this.featureHandler = featureHandler;
        this.customWorkflowTypeCore = customWorkflowTypeCore;
        this.workflowTypeLifecycleCore = workflowTypeLifecycleCore;
    }

    #region Get Overview (for all staff)

    /// <summary>
    /// Reduces the filter body to a date frame, a date filter type and an optional state list, then
    /// queries every staff member. The results are projected and materialised with ToList before
    /// they are returned.
    /// </summary>
    [Route("get-overview-for-all-staff")]
    [HttpPost]
    [VerifyFeature(FeatureTypeWebApi.Workflow_GetOverview_ForAllStaff)]
    public async Task<IEnumerable<WorkflowOfWorkflowOverviewBindingModel>> GetOverviewAsync([FromBody] FilterForWorkflowOverviewForAllStaffSettingsBindingModel parameters, CancellationToken cancellationToken = default)
    {
        CheckUtilsForAspNet.EnsureNotNull(parameters);

        var filterParameters = this.GetFilterParametersFromBindingModel(parameters);

        var workflows = await this.getWorkflowCore.GetWorkflowsForAllStaffAsync(new WorkflowDateFilterSettings(filterParameters.DateFrame, filterParameters.FilterType),
            filterParameters.FilterWorkflowStates, cancellationToken: cancellationToken);

        return workflows.Select(dto => new WorkflowOfWorkflowOverviewBindingModel(dto)).ToList();
    }

    #endregion

    #region Get Overview (for single staff)

    /// <summary>
    /// Runs the same filter pipeline as the all-staff overview, but limited to parameters.StaffId.
    /// The body is marked as an access resource.
    /// </summary>
    [Route("get-overview-for-single-staff")]
    [HttpPost]
    [VerifyFeature(FeatureTypeWebApi.Workflow_GetOverview_ForAllStaff)]
    public async Task<IEnumerable<WorkflowOfWorkflowOverviewBindingModel>> GetOverviewAsync([FromBody][AccessResource] FilterForWorkflowOverviewForSingleStaffSettingsBindingModel parameters, CancellationToken cancellationToken = default)
    {
        CheckUtilsForAspNet.EnsureNotNull(parameters);

        var filterParameters = this.GetFilterParametersFromBindingModel(parameters);

        var workflows = await this.getWorkflowCore.GetWorkflowsForSingleStaffAsync(parameters.StaffId, new WorkflowDateFilterSettings(filterParameters.DateFrame, filterParameters.FilterType),
            filterParameters.FilterWorkflowStates, cancellationToken: cancellationToken);

        return workflows.Select(dto => new WorkflowOfWorkflowOverviewBindingModel(dto)).ToList();
    }

    #endregion

    #region Get Overview (for staff of staff group)

    /// <summary>
    /// Runs the same filter pipeline, limited to the staff of parameters.StaffGroupId. The body is
    /// marked as an access resource.
    /// </summary>
    [Route("get-overview-for-staff-of-staff-group")]
    [HttpPost]
    [VerifyFeature(FeatureTypeWebApi.Workflow_GetOverview_ForAllStaff)]
    public async Task<IEnumerable<WorkflowOfWorkflowOverviewBindingModel>> GetOverviewAsync([FromBody][AccessResource] FilterForWorkflowOverviewForStaffOfStaffGroupSettingsBindingModel parameters, CancellationToken cancellationToken = default)
    {
        CheckUtilsForAspNet.EnsureNotNull(parameters);

        var filterParameters = this.GetFilterParametersFromBindingModel(parameters);

        var workflows = await this.getWorkflowCore.GetWorkflowsForStaffOfStaffGroupAsync(parameters.StaffGroupId, new WorkflowDateFilterSettings(filterParameters.DateFrame, filterParameters.FilterType),
            filterParameters.FilterWorkflowStates, cancellationToken: cancellationToken);

        return workflows.Select(dto => new WorkflowOfWorkflowOverviewBindingModel(dto)).ToList();
    }

    #endregion

    /// <summary>
    /// Shared by the three overview actions. Dates is turned into an IDateFrame, and DatesType is
    /// cast by its numeric value into FilterWorkflowDateType. If State has no value, the states
    /// filter is null rather than an empty sequence. If State holds a value, that single value is
    /// wrapped as a sequence by ToEnumerable.
    /// </summary>
    private (IDateFrame DateFrame, FilterWorkflowDateType FilterType, IEnumerable<WorkflowStateType> FilterWorkflowStates) GetFilterParametersFromBindingModel(BaseFilterForWorkflowOverviewSettingsBindingModel bindingModel)
    {
        CheckUtils.EnsureNotNull(bindingModel);

        IEnumerable<WorkflowStateType>? filterWorkflowStates = bindingModel.State.HasValue
            ? bindingModel.State.Value.ToEnumerable()
            : null;

        return (bindingModel.Dates.ToDateFrame(), (FilterWorkflowDateType)bindingModel.Dates.DatesType, filterWorkflowStates);
    }

    /// <summary>
    /// Gets an overview of all <see cref="Workflow" />s created by assigned staff of current loged-in user in this client.
    /// </summary>
    [Route("get-created-by-assigned-staff-of-current-user")]
    [HttpPost]
    [VerifyFeature(FeatureTypeWebApi.Workflow_Basic_GetAll_Own)]
    public async Task<IEnumerable<GetWorkflowOfCurrentUserBindingModel>> GetOverviewOfMyWorkflowsAsync(CancellationToken cancellationToken = default)
    {
        // Resolves the caller's assigned staff first. Only workflows created by that staff are
        // queried, with 730 passed as the second argument.
        var userId = this.GetUserId();
        var assignedStaffIdOfUser = await this.userCore.GetAssignedStaffIdFromUserAsync(userId, cancellationToken);

        var workflows = await this.getWorkflowCore.GetWorkflowsCreatedByStaffAsync(assignedStaffIdOfUser, 730);

        return workflows.Select(workflow => new GetWorkflowOfCurrentUserBindingModel(workflow)).ToList();
    }

    /// <summary>
    /// Gets all user which would be able with their assigned staff to start a workflow preexamination with respect to the access resource.
    /// (Workflow-Task GET_USERS_WITH_AVAILABLE_TASK_OF_SPECIFIC_WORKFLOW)
    /// </summary>
    /// <param name="workflowId">The id of the workflow.</param>
    [Route("{id}/get-users-with-available-task")]
    [HttpPost]
    [VerifyFeature(FeatureTypeWebApi.Workflow_GetTask)]
    public async Task<IEnumerable<UserWithAssignedStaffBindingModel>> GetUsersWithAvailableTaskOfSpecificWorkflowAsync([FromUri(Name = "id")][AccessResource(ResourceType.Workflow)] long workflowId, CancellationToken cancellationToken = default)
    {
        // The workflow is loaded with its staff because workflow.Staff.Id feeds the availability
        // check. The custom type id and the lifecycle depend only on the workflow, so they are
        // resolved once, before the loop over users.
        var workflow = await this.getWorkflowCore.GetSingleWithStaffAsync(workflowId, cancellationToken);

        var customWorkflowTypeId = await this.customWorkflowTypeCore.GetCustomWorkflowTypeIdFromWorkflowAsync(workflow.Type, workflow.Id, cancellationToken);
        var lifecycle = await this.workflowTypeLifecycleCore.GetAsync(workflow.Type, customWorkflowTypeId, cancellationToken);

        // Every user is a candidate. The result keeps the order this call returns them in.
        var usersWithEmailAndStaffDto = await this.userCore.GetUsersWithEmailAndStaffAsync(cancellationToken);

        IList<TMWebModel.User.UserWithEmailAndStaffDto> relevantUsers = new List<TMWebModel.User.UserWithEmailAndStaffDto>();

        foreach (var user in usersWithEmailAndStaffDto)
        {
            // A user without a linked staff is skipped, because the availability check needs a
            // staff id. For example, a user whose StaffId is null never appears in the result.
            if (user.StaffId != null)
            {
                // The task configuration is built per user from that user's own features, so two
                // users with different features can get different answers for the same workflow.
                // Each user costs two awaited calls in sequence, so the run time grows with the
                // number of users.
                var featureBindingModelsOfUser = await this.featureHandler.GetFeaturesOfUserAsync(user.Id, cancellationToken);

                var relevantConfiguration = WorkflowFeatureUtils.GenerateConfigurationsForWorkflowTaskGeneration(workflow.Type, featureBindingModelsOfUser);

                // The configuration is wrapped as a one-element sequence to look up the staff
                // assigned to the relevant staff groups.
                var assignedStaffOfRelevantStaffGroups = await this.workflowTaskCore.GetAssignedStaffOfRelevantStaffGroupsAsync(relevantConfiguration.ToEnumerable(), cancellationToken);

                // The decision uses the workflow's state, the workflow's staff id, the lifecycle,
                // this user's configuration, the user's staff id and the resolved group staff. It
                // is a synchronous call.
                var isWorkflowTaskAvailable = this.workflowTaskCore.IsWorkflowTaskAvailableForWorkflow(workflow.State, workflow.Staff.Id, lifecycle, relevantConfiguration, user.StaffId.Value, assignedStaffOfRelevantStaffGroups);

                if (isWorkflowTaskAvailable)
                {
                    relevantUsers.Add(user);
                }
            }
        }

        // Only users that passed the check are projected, each together with its assigned staff.
        return relevantUsers.Select(userDto => new UserWithAssignedStaffBindingModel(userDto)).ToList();
    }
}
