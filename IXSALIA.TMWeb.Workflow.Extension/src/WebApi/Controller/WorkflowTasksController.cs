/*
 * Returns the signed-in user's own workflow tasks over HTTP GET. The user's feature list is turned
 * into task-generation configurations, which can be narrowed to one workflow type. These are
 * passed to the task core together with the staff id assigned to the user, and each resulting task
 * DTO is wrapped in a binding model. The user id is read twice: once directly for the feature
 * lookup and once inside the private helper that resolves the staff id.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebApi.Authorization;
using IXSALIA.TMWeb.TMWebApi.BindingModels.Workflow;
using IXSALIA.TMWeb.TMWebApi.Controllers;
using IXSALIA.TMWeb.TMWebApi.Features;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.Workflow.Extension.Core;
using IXSALIA.TMWeb.Workflow.Extension.Model.Task;
using IXSALIA.TMWeb.Workflow.Extension.WebApi.BindingModel.Tasks;
using IXSALIA.TMWeb.Workflow.Extension.WebApi.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;

namespace IXSALIA.TMWeb.Workflow.Extension.WebApi.Controller
{
    /// <summary>
    /// Workflow tasks
    /// </summary>
    [RoutePrefix("api/workflow-tasks")]
    public class WorkflowTasksController : TMWebBaseController
    {
        /// <summary>
        /// Supplies the tasks themselves; the controller only decides which configurations and
        /// which staff id to pass.
        /// </summary>
        private readonly IWorkflowTaskCore workflowTaskCore;
        /// <summary>
        /// Gives the features of a user, which control which workflow types get tasks generated.
        /// </summary>
        private readonly IFeatureHandler featureHandler;
        private readonly IUserCore userCore;

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkflowTasksController"/> class.
        /// </summary>
        /// <param name="workflowTaskCore">The injected <see cref="IWorkflowTaskCore"/>.</param>
        /// <param name="featureHandler">The injected <see cref="IFeatureHandler"/>.</param>
        /// <param name="userCore">The injected <see cref="IUserCore"/>.</param>
        public WorkflowTasksController(IWorkflowTaskCore workflowTaskCore, IFeatureHandler featureHandler, IUserCore userCore)
        {
            this.workflowTaskCore = workflowTaskCore;
            this.featureHandler = featureHandler;
            this.userCore = userCore;
        }

        /// <summary>
        /// Gets all own (current staff) workflow tasks.
        /// </summary>
        /// <param name="workflowTypeToFilter">Filter for the workflow type (optional).</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>Task of all own (current staff) workflow tasks.</returns>
        [Route("")]
        [HttpGet()]
        [VerifyFeature(FeatureTypeWebApi.WorkflowTaskGetOwn)]
        public async Task<IEnumerable<WorkflowTaskBindingModel>> GetOwnWorkflowTasksAsync([FromUri(Name = "type")] WorkflowTypeWebApi? workflowTypeToFilter = null, CancellationToken cancellationToken = default)
        {
            long userId = GetUserId();
            long assignedStaffId = await GetAssignedStaffOfCurrentStaffAsync(cancellationToken);

            // Features are looked up by user id, while tasks are fetched by the assigned staff id.
            IEnumerable<MinimumFeatureBindingModel> featureList = await featureHandler.GetFeaturesOfUserAsync(userId, cancellationToken);
            IEnumerable<GetWorkflowsOfTypeForGeneratingTasksConfigurationDto> configurationsForWorkflowTaskGeneration;
            // The query parameter is named "type" and is optional; without it every configuration
            // derived from the features is used.
            if (workflowTypeToFilter != null)
            {
                // The cast converts the web enum to the model enum by numeric value, and it only
                // runs once null is ruled out; ToEnumerable adapts this overload's result to the
                // sequence type that both branches share.
                configurationsForWorkflowTaskGeneration = WorkflowFeatureUtils.GenerateConfigurationsForWorkflowTaskGeneration((TMWebModel.Workflow.WorkflowType)workflowTypeToFilter, featureList).ToEnumerable();
            }
            else
            {
                configurationsForWorkflowTaskGeneration = WorkflowFeatureUtils.GenerateConfigurationsForWorkflowTaskGeneration(featureList);
            }

            IEnumerable<WorkflowTaskDto> tasks = await workflowTaskCore.GetOwnTasksAsync(assignedStaffId, configurationsForWorkflowTaskGeneration, cancellationToken);
            // ToList runs the mapping once here rather than lazily when the response is
            // serialized.
            return tasks.Select(dto => new WorkflowTaskBindingModel(dto)).ToList();
        }

        /// <summary>
        /// Maps the current user id to the staff id that tasks are assigned to.
        /// </summary>
        private Task<long> GetAssignedStaffOfCurrentStaffAsync(CancellationToken cancellationToken = default)
        {
            long userId = GetUserId();
            return userCore.GetAssignedStaffIdFromUserAsync(userId, cancellationToken);
        }
    }
}
