/*
 * Pushes workflow lists to a user's SignalR clients on WorkflowHub from outside the hub. Before
 * sending, each method resolves the target user and checks WorkflowHub.IsConnected, so nothing is
 * sent to a user with no open connection. The full refresh maps a user id to a staff id through
 * IUserCore and loads that staff member's workflows. The two event senders map a staff id to a
 * user id through IStaffCore and forward the workflows they are given. Each send wraps the mapped
 * workflows in a ResultBindingModel and calls a client method by name.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using IXSALIA.TMWeb.Workflow.Extension.Core;
using IXSALIA.TMWeb.Workflow.Extension.Model;
using IXSALIA.TMWeb.Workflow.Extension.WebApi.BindingModel;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebApi.BindingModels;
using IXSALIA.TMWeb.TMWebApi.Hubs.Workflow;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebCoreInterfaces.StaffManagement;
using Microsoft.AspNet.SignalR;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.Workflow.Extension.WebApi.Hubs
{
    public class WorkflowHubConnector : IWorkflowHubConnector
    {
        #region fields

        private readonly IGetWorkflowCore workflowCore;
        private readonly IUserCore userCore;
        private readonly IStaffCore staffCore;
        /// <summary>
        /// Taken from the static GlobalHost connection manager when the instance is created. It
        /// lets this class, which is not a hub, address the clients of WorkflowHub.
        /// </summary>
        private readonly IHubContext hubContext = GlobalHost.ConnectionManager.GetHubContext<WorkflowHub>();

        #endregion

        #region constructor

        public WorkflowHubConnector(
            IGetWorkflowCore workflowCore,
            IUserCore userCore,
            IStaffCore staffCore)
        {
            this.workflowCore = workflowCore;
            this.userCore = userCore;
            this.staffCore = staffCore;
        }

        #endregion

        #region public

        public async Task SendWorkflowsToUserAsync(long userId, CancellationToken cancellationToken = default)
        {
            // Checked before any lookup, so a user without an open connection costs no staff or
            // workflow query.
            if (!WorkflowHub.IsConnected(userId))
            {
                return;
            }

            long? staffId = await userCore.GetStaffIdFromUserAsync(userId, cancellationToken);
            // A user with no linked staff member gets nothing, because workflows are fetched per
            // staff member.
            if (!staffId.HasValue)
            {
                return;
            }

            IEnumerable<WorkflowDto> workflows = await workflowCore.GetWorkflowsCreatedByStaffAsync(staffId.Value, 730);

            var result = new ResultBindingModel<IEnumerable<GetWorkflowOfCurrentUserBindingModel>>(
                workflows
                    .Select(workflow => new GetWorkflowOfCurrentUserBindingModel(workflow))
                    .ToList());

            // Clients.User returns a dynamic proxy, so the compiler does not check the client
            // method name. The id is sent as its decimal string, the same form that IsConnected
            // compares against.
            hubContext.Clients.User(userId.ToString())
                .ReceiveRelevantWorkflowsOfAssignedStaff(result);
        }

        public async Task SendEventForAddedWorkflowsAsync(long staffId, IEnumerable<WorkflowDto> addedWorkflows, CancellationToken cancellationToken = default)
        {
            // Checked before the lookup, so a null list fails even when the user is offline.
            CheckUtils.EnsureNotNull(addedWorkflows);

            long? userId = await GetUserForStaffAsync(staffId, cancellationToken);

            // When there is no user or no open connection, the method simply returns and the event
            // is not sent.
            if (!userId.HasValue)
            {
                return;
            }

            var result = new ResultBindingModel<IEnumerable<GetWorkflowOfCurrentUserBindingModel>>(
                addedWorkflows
                    .Select(dto => new GetWorkflowOfCurrentUserBindingModel(dto))
                    .ToList());

            hubContext.Clients.User(userId.Value.ToString()).ReceiveAddedWorkflows(result);
        }

        public async Task SendEventForEditedWorkflowsAsync(long staffId, IEnumerable<WorkflowDto> editedWorkflows, CancellationToken cancellationToken = default)
        {
            // As in the added-workflows event, a null list is rejected before any lookup.
            CheckUtils.EnsureNotNull(editedWorkflows);

            long? userId = await GetUserForStaffAsync(staffId, cancellationToken);

            if (!userId.HasValue)
            {
                return;
            }

            var result = new ResultBindingModel<IEnumerable<GetWorkflowOfCurrentUserBindingModel>>(
                editedWorkflows
                    .Select(dto => new GetWorkflowOfCurrentUserBindingModel(dto))
                    .ToList());

            hubContext.Clients.User(userId.Value.ToString()).ReceiveEditedWorkflows(result);
        }

        #endregion

        #region private

        private async Task<long?> GetUserForStaffAsync(long staffId, CancellationToken cancellationToken = default)
        {
            long userId = await staffCore.GetUserIdOfStaffIdAsync(staffId, cancellationToken);

            // A result of 0, the default for long, is taken to mean that the staff member has no
            // user.
            if (userId == default)
            {
                // For long? the default is null, which the callers treat as "send nothing".
                return default;
            }

            // This is the same connection check as in the full refresh, so both event senders skip
            // users with no open connection.
            if (!WorkflowHub.IsConnected(userId))
            {
                return default;
            }

            return userId;
        }

        #endregion
    }
}
