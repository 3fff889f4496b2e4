/*
 * Builds an overview of the delete and supplement time bookings workflows for one staff member and
 * working day, and flags each workflow with whether the calling user has a task on it. The public
 * action first gathers the caller's staff id and features. From these it derives task-generation
 * configurations for both workflow types and the staff assigned to the relevant staff groups. Two
 * private helpers then load the workflows of their own type, fetch that type's lifecycle, and
 * write a flag for each workflow into a dictionary shared by both helpers and keyed by workflow
 * id. The response pairs each workflow with its flag and adds an overall flag that is true when
 * any flag is true.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebApi.Authorization;
using IXSALIA.TMWeb.TMWebApi.BindingModels;
using IXSALIA.TMWeb.TMWebApi.Controllers;
using IXSALIA.TMWeb.TMWebApi.Features;
using IXSALIA.TMWeb.TMWebApi.Utils;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebModel.Workflow;
using IXSALIA.TMWeb.Workflow.Extension.Core;
using IXSALIA.TMWeb.Workflow.Extension.Core.TimeBooking;
using IXSALIA.TMWeb.Workflow.Extension.Model.Lifecycle;
using IXSALIA.TMWeb.Workflow.Extension.Model.Task;
using IXSALIA.TMWeb.Workflow.Extension.Model.TimeBooking;
using IXSALIA.TMWeb.Workflow.Extension.WebApi.BindingModel.TimeBooking.Delete;
using IXSALIA.TMWeb.Workflow.Extension.WebApi.BindingModel.TimeBooking.Overview;
using IXSALIA.TMWeb.Workflow.Extension.WebApi.BindingModel.TimeBooking.Supplement;
using IXSALIA.TMWeb.Workflow.Extension.WebApi.Utils;

namespace IXSALIA.TMWeb.Workflow.Extension.WebApi.Controller.TimeBooking
{
    [RoutePrefix("api/workflows/time-booking")]
    public class TimeBookingWorkflowController : TMWebBaseController
    {
        #region constructors and destructors

        public TimeBookingWorkflowController(IDeleteTimeBookingsWorkflowCore deleteTimeBookingsWorkflowCore,
            ISupplementTimeBookingsWorkflowCore supplementTimeBookingsWorkflowCore, IFeatureHandler featureHandler, 
            IWorkflowTaskCore workflowTaskCore, IWorkflowTypeLifecycleCore workflowTypeLifecycleCore, 
            IUserCore userCore)
        {
            this.deleteTimeBookingsWorkflowCore = deleteTimeBookingsWorkflowCore;
            this.supplementTimeBookingsWorkflowCore = supplementTimeBookingsWorkflowCore;
            this.featureHandler = featureHandler;
            this.workflowTaskCore = workflowTaskCore;
            this.workflowTypeLifecycleCore = workflowTypeLifecycleCore;
            this.userCore = userCore;
        }

        #endregion

        #region methods

        [Route("get-overview-for-working-day"), HttpPost]
        [VerifyFeature(FeatureTypeWebApi.TimeBookingWorkflow_Overview)]
        public async Task<WorkflowOveriewForCompletingTimeBookingsOfWorkingDayBindingModel>
            GetWorkflowOveriewForCompletingTimeBookingsOfWorkingDayAsync(
            [Required, AccessResource] GetWorkflowOverviewForWorkingDayParametersBindingModel
                parameters, CancellationToken cancellationToken = default)
        {
            CheckUtilsForAspNet.EnsureNotNull(parameters);

            // Get data for verification of the access to the delete and supplement time booking workflows resources 
            long idOfCurrentUser = GetUserId();
            // The staff id is nullable because a user need not be linked to a staff record; the
            // null is passed on unchanged to the task availability checks.
            long? ownStaffId = await userCore.GetStaffIdFromUserAsync(idOfCurrentUser, cancellationToken);

            // The caller's features decide which workflow types and staff groups count when
            // deciding whether a task is available.
            IEnumerable<MinimumFeatureBindingModel> featuresOfUser =
                await featureHandler.GetFeaturesOfUserAsync(idOfCurrentUser, cancellationToken);

            // Configurations are requested for exactly these two types, and the First calls below
            // pick out one of them per type.
            IEnumerable<GetWorkflowsOfTypeForGeneratingTasksConfigurationDto>
                configurationForWorkflowTypes =
                    WorkflowFeatureUtils.GenerateConfigurationsForWorkflowTaskGeneration(
                        new[] { WorkflowType.DeleteTimeBookings, WorkflowType.SupplementTimeBookings },
                        featuresOfUser);

            // A single lookup of the staff in the relevant groups is done for both workflow types
            // and then shared by both helpers.
            IDictionary<long, IEnumerable<long>> assignedStaffOfRelevantStaffGroups =
                await workflowTaskCore.GetAssignedStaffOfRelevantStaffGroupsAsync(
                    configurationForWorkflowTypes, cancellationToken);

            // Both helpers write into this dictionary, and the response mapping below reads it by
            // workflow id, so each helper must run before the mapping.
            IDictionary<long, bool> workflowTaskAvailability = new Dictionary<long, bool>();

            // Get delete time bookings workflows
            GetWorkflowsOfTypeForGeneratingTasksConfigurationDto configurationForDeleteTimeBookingsWorkflows =
                configurationForWorkflowTypes.First(x => x.Type == WorkflowType.DeleteTimeBookings);

            // Besides returning the workflows, this call records a task flag for each returned
            // workflow id in workflowTaskAvailability.
            IEnumerable<DeleteTimeBookingsWorkflowDto> deleteTimeBookingsWorkflows =
                await this.GetWorkflowsToDeleteTimeBookings(
                    parameters, configurationForDeleteTimeBookingsWorkflows, ownStaffId, assignedStaffOfRelevantStaffGroups,
                    workflowTaskAvailability, cancellationToken);

            // Get supplement time bookings workflows
            GetWorkflowsOfTypeForGeneratingTasksConfigurationDto configurationForSupplementTimeBookingsWorkflows =
                configurationForWorkflowTypes.First(x => x.Type == WorkflowType.SupplementTimeBookings);

            IEnumerable<SupplementTimeBookingsWorkflowDto> supplementTimeBookingsWorkflows =
                await this.GetWorkflowsToSupplementTimeBookings(
                    parameters, configurationForSupplementTimeBookingsWorkflows, ownStaffId, 
                    assignedStaffOfRelevantStaffGroups, workflowTaskAvailability, cancellationToken);

            // The overall flag is false when both lists are empty or no flag is set; for example,
            // flags {5: false, 9: true} give true.
            return new WorkflowOveriewForCompletingTimeBookingsOfWorkingDayBindingModel()
            {
                IsAnyTimeBookingWorkflowAvailable = workflowTaskAvailability.Values.Any(isTaskAvailable => isTaskAvailable),
                DeleteTimeBookingsWorkflows = deleteTimeBookingsWorkflows.Select(dto => 
                    new GetDeleteTimeBookingsWorkflowWithTaskFlagBindingModel(dto, workflowTaskAvailability[dto.Id])).ToList(),
                SupplementTimeBookingsWorkflow = supplementTimeBookingsWorkflows.Select(dto =>
                    new GetSupplementTimeBookingsWorkflowWithTaskFlagBindingModel(dto, workflowTaskAvailability[dto.Id])).ToList()
            };
        }

        /// <summary>
        /// Loads the delete time bookings workflows of the requested staff and working day, and
        /// records the task availability of each one in the caller's dictionary.
        /// </summary>
        private async Task<IEnumerable<DeleteTimeBookingsWorkflowDto>> GetWorkflowsToDeleteTimeBookings(
            GetWorkflowOverviewForWorkingDayParametersBindingModel parameters, GetWorkflowsOfTypeForGeneratingTasksConfigurationDto relevantConfiguration, 
            long? ownStaffId, IDictionary<long, IEnumerable<long>> assignedStaffOfRelevantStaffGroups,
            IDictionary<long, bool> workflowTaskAvailability, CancellationToken cancellationToken)
        {
            // All reference arguments are required; ownStaffId is left out because a caller
            // without a staff record is allowed.
            CheckUtils.EnsureNotNull(parameters, relevantConfiguration, assignedStaffOfRelevantStaffGroups, workflowTaskAvailability);
            
            // Get delete time bookings workflows
            IEnumerable<DeleteTimeBookingsWorkflowDto> deleteTimeBookingsWorkflows =
                await this.deleteTimeBookingsWorkflowCore.GetAsync(parameters.StaffId,
                    ((MinimumDateBindingModel) parameters.WorkingDay).ToItensoDate(), cancellationToken);

            // Get workflow lifecycle and configuration for workflow task availability
            WorkflowTypeLifecycleDto lifecycle = await this.workflowTypeLifecycleCore.GetAsync(WorkflowType.DeleteTimeBookings, 0L, cancellationToken);

            // GetAsync task availability for each workflow
            foreach (DeleteTimeBookingsWorkflowDto dto in deleteTimeBookingsWorkflows)
            {
                // Availability is decided per workflow from its state and owning staff, checked
                // against the lifecycle, the feature-based configuration, the caller's own staff
                // id and the staff of the relevant groups.
                bool isTaskAvailable = this.workflowTaskCore.IsWorkflowTaskAvailableForWorkflow(dto.State, dto.StaffId,
                    lifecycle, relevantConfiguration, ownStaffId, assignedStaffOfRelevantStaffGroups);

                // The indexer is used instead of Add, so writing an id that is already present
                // overwrites its flag rather than throwing.
                workflowTaskAvailability[dto.Id] = isTaskAvailable;
            }

            // The same sequence that was iterated is returned, so the caller maps exactly the
            // workflows that now have flags.
            return deleteTimeBookingsWorkflows;
        }

        /// <summary>
        /// Does the same as the delete helper but for supplement time bookings workflows, using
        /// that type's lifecycle and configuration and the same shared dictionary.
        /// </summary>
        private async Task<IEnumerable<SupplementTimeBookingsWorkflowDto>> GetWorkflowsToSupplementTimeBookings(
            GetWorkflowOverviewForWorkingDayParametersBindingModel parameters, GetWorkflowsOfTypeForGeneratingTasksConfigurationDto relevantConfiguration, 
            long? ownStaffId, IDictionary<long, IEnumerable<long>> assignedStaffOfRelevantStaffGroups,
            IDictionary<long, bool> workflowTaskAvailability, CancellationToken cancellationToken)
        {
            // As in the delete helper, every reference argument except the nullable staff id must
            // be present.
            CheckUtils.EnsureNotNull(parameters, relevantConfiguration, assignedStaffOfRelevantStaffGroups, workflowTaskAvailability);
            
            // Get workflows
            IEnumerable<SupplementTimeBookingsWorkflowDto> supplementTimeBookingsWorkflows =
                await this.supplementTimeBookingsWorkflowCore.GetAsync(parameters.StaffId,
                    ((MinimumDateBindingModel) parameters.WorkingDay).ToItensoDate(), cancellationToken);

            // Get workflow lifecycle and configuration for workflow task availability
            WorkflowTypeLifecycleDto lifecycle = await this.workflowTypeLifecycleCore.GetAsync(WorkflowType.SupplementTimeBookings, 0L, cancellationToken);

            // GetAsync task availability for each workflow
            foreach (SupplementTimeBookingsWorkflowDto dto in supplementTimeBookingsWorkflows)
            {
                // The rule for task availability is the same as for delete workflows; only the
                // lifecycle and the configuration differ.
                bool isTaskAvailable = this.workflowTaskCore.IsWorkflowTaskAvailableForWorkflow(dto.State, dto.StaffId,
                    lifecycle, relevantConfiguration, ownStaffId, assignedStaffOfRelevantStaffGroups);

                // Flags written here are read by the supplement part of the response mapping in
                // the public action.
                workflowTaskAvailability[dto.Id] = isTaskAvailable;
            }

            return supplementTimeBookingsWorkflows;
        }

        #endregion

        #region members

        /// <summary>
        /// The two workflow cores only load workflows, the task and lifecycle cores decide task
        /// availability, and the feature handler and user core describe the caller.
        /// </summary>
        private readonly IDeleteTimeBookingsWorkflowCore deleteTimeBookingsWorkflowCore;
        private readonly ISupplementTimeBookingsWorkflowCore supplementTimeBookingsWorkflowCore;
        private readonly IFeatureHandler featureHandler;
        private readonly IWorkflowTaskCore workflowTaskCore;
        private readonly IWorkflowTypeLifecycleCore workflowTypeLifecycleCore;
        private readonly IUserCore userCore;
        
        #endregion
    }
}
