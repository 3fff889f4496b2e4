using IXSALIA.TMWeb.TMWebApi.Authorization;
using IXSALIA.TMWeb.TMWebApi.BindingModels;
using IXSALIA.TMWeb.TMWebApi.Features;
using IXSALIA.TMWeb.TMWebApi.Utils;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.Workflow.Extension.Core;
using IXSALIA.TMWeb.Workflow.Extension.Core.TimeBooking;
using IXSALIA.TMWeb.Workflow.Extension.WebApi.BindingModel;
using IXSALIA.TMWeb.Workflow.Extension.WebApi.BindingModel.TimeBooking.Delete;
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;

namespace IXSALIA.TMWeb.Workflow.Extension.WebApi.Controller.TimeBooking
{
    /// <summary>
    /// Delete time bookings workflow controller.
    /// </summary>
    [RoutePrefix("api/workflows/time-booking/delete-time-bookings")]
    public class DeleteTimeBookingsWorkflowController : WorkflowBaseController
    {
        private readonly IDeleteTimeBookingsWorkflowCore deleteTimeBookingsWorkflowCore;
        private readonly IUserCore userCore;

        /// <summary>
        /// Initializes a new instance of the <see cref="DeleteTimeBookingsWorkflowController"/> class.
        /// </summary>
        /// <param name="workflowStateChangeCore">The injected <see cref="IWorkflowStateChangeCore"/>.</param>
        /// <param name="deleteTimeBookingsWorkflowCore">The injected <see cref="IDeleteTimeBookingsWorkflowCore"/>.</param>
        /// <param name="userCore">The injected <see cref="IUserCore"/>.</param>
        public DeleteTimeBookingsWorkflowController(IWorkflowStateChangeCore workflowStateChangeCore, IDeleteTimeBookingsWorkflowCore deleteTimeBookingsWorkflowCore, IUserCore userCore) : base(workflowStateChangeCore, userCore)
        {
            this.deleteTimeBookingsWorkflowCore = deleteTimeBookingsWorkflowCore;
            this.userCore = userCore;
        }

        /// <summary>
        /// Creates a new <see cref="DeleteTimeBookingsWorkflow_DEPRECATED"/> for the signed in staff.
        /// </summary>
        /// <param name="workflowToCreate">The input for the <see cref="DeleteTimeBookingsWorkflow_DEPRECATED"/> to insert.</param>
        /// <param name="cancellationToken">Token to observe for indicating task-abortion.</param>
        /// <returns>The new <see cref="DeleteTimeBookingsWorkflow_DEPRECATED"/>.</returns>
        [Route("")]
        [HttpPost]
        [VerifyFeature(FeatureTypeWebApi.WorkflowTimeBookingDeleteCreate)]
        public async Task<GetDeleteTimeBookingsWorkflowBindingModel> CreateAsync([FromBody, AccessResource] CreateDeleteTimeBookingsWorkflowBindingModel workflowToCreate, CancellationToken cancellationToken = default)
        {
            // The body binds to null when it is missing or malformed; this check rejects the
            // request before any lookup runs.
            CheckUtilsForAspNet.EnsureNotNull(workflowToCreate);

            // we need to determine the userId to get the corresponding staffId
            long userId = GetUserId();

            // we need to determine the assigned staffId for this user to save the delete workflow for
            long assignedStaffId = await userCore.GetAssignedStaffIdFromUserAsync(userId, cancellationToken);
            // The staff id comes from the signed in user, not from the body, so a workflow is
            // always created for the caller's own staff.
            Model.TimeBooking.CreateDeleteTimeBookingsWorkflowDto createDeleteTimeBookingsWorkflowDto = workflowToCreate.ToCreateDeleteTimeBookingsWorkflowDto(assignedStaffId);
            // The created workflow is returned in the same shape as the single get, so the client
            // needs no second request.
            return new GetDeleteTimeBookingsWorkflowBindingModel(await deleteTimeBookingsWorkflowCore.CreateAsync(createDeleteTimeBookingsWorkflowDto, cancellationToken));
        }

        /// <summary>
        /// Gets a <see cref="DeleteTimeBookingsWorkflow_DEPRECATED"/> by its id.
        /// </summary>
        /// <param name="id">Id of the <see cref="DeleteTimeBookingsWorkflow_DEPRECATED"/> to get.</param>
        /// <param name="cancellationToken">Token to observe for indicating task-abortion.</param>
        /// <returns>The <see cref="DeleteTimeBookingsWorkflow_DEPRECATED"/> with the given id.</returns>
        [Route("{id}")]
        [HttpGet]
        [VerifyFeature(FeatureTypeWebApi.WorkflowTimeBookingDeleteGet)]
        public async Task<GetDeleteTimeBookingsWorkflowBindingModel> GetSingleAsync([FromUri, AccessResource(ResourceType.Workflow)] long id, CancellationToken cancellationToken = default)
        {
            // Access to this workflow id is checked by the AccessResource attribute on the
            // parameter before this body runs.
            return new GetDeleteTimeBookingsWorkflowBindingModel(await deleteTimeBookingsWorkflowCore.GetAsync(id, cancellationToken));
        }

        /// <summary>
        /// Gets the possible, available bookings for the creation of a delete time bookings workflow.
        /// </summary>
        /// <param name="parameters">Request parameters.</param>
        /// <param name="cancellationToken">Token to observe for indicating task-abortion.</param>
        /// <returns>The possible time bookings for workflow creation result.</returns>
        [Route("get-possible-time-bookings-for-workflow-creation")]
        [HttpPost]
        [VerifyFeature(FeatureTypeWebApi.WorkflowTimeBookingDeleteCreate)]
        public async Task<GetPossibleTimeBookingsForWorkflowCreationResultBindingModel> GetPossibleTimeBookingsForWorkflowCreation([FromBody, AccessResource] GetPossibleTimeBookingsForWorkflowCreationParametersBindingModel parameters, CancellationToken cancellationToken = default)
        {
            // Rejects a missing or malformed body before the staff id and working day are read.
            CheckUtilsForAspNet.EnsureNotNull(parameters);

            // Unlike creation, the staff id here is taken from the body, so the AccessResource
            // attribute on the parameters is what limits which staff can be queried.
            long staffId = parameters.StaffId;
            // The cast to the minimum date model makes sure only a calendar date reaches the
            // lookup, with no time of day.
            Itenso.TimePeriod.Date workingDay = ((MinimumDateBindingModel)parameters.WorkingDay).ToItensoDate();

            (System.Collections.Generic.IEnumerable<TMWebModel.TimeBooking.TimeBookingDto> timeBookings,
                TMWebModel.Calculation.WorkingDay.WorkingDayDefinitionDto validity) = await deleteTimeBookingsWorkflowCore.GetPossibleTimeBookingsForWorkflowCreationAsync(staffId, workingDay, cancellationToken);

            // Materialized so each booking is mapped once, before the action returns and before
            // serialization.
            System.Collections.Generic.IEnumerable<TimeBookingForWorkflowCreationBindingModel> timeBookingBindingModels = timeBookings.Select(dto => new TimeBookingForWorkflowCreationBindingModel(dto)).ToList();

            // The staff id and working day are echoed back so the client can match the answer to
            // its request; IsValid and Validity come from the working day definition returned by
            // the lookup, not from the bookings.
            return new GetPossibleTimeBookingsForWorkflowCreationResultBindingModel()
            {
                StaffId = staffId,
                WorkingDay = new GetDateBindingModel(workingDay),
                IsValid = validity.IsValid,
                Validity = validity.Validity,
                TimeBookings = timeBookingBindingModels
            };
        }

        /// <summary>
        /// Concludes a <see cref="DeleteTimeBookingsWorkflow_DEPRECATED"/>, which is the conclusion of an approved workflow by its appliant.
        /// </summary>
        /// <param name="id">Id of the <see cref="DeleteTimeBookingsWorkflow_DEPRECATED"/> to conclude.</param>
        /// <param name="performWorkflowConclusion">Additional values needed for the conclusion.</param>
        /// <param name="cancellationToken">Token to observe for indicating task-abortion.</param>
        /// <returns>Task</returns>
        [Route("{id}/conclude")]
        [HttpPost]
        [VerifyFeature(FeatureTypeWebApi.WorkflowTimeBookingDeleteConclude)]
        public override Task ConcludeWorkflowAsync([FromUri, AccessResource(ResourceType.Workflow)] long id, [FromBody, Required] PerformWorkflowConclusionBindingModel performWorkflowConclusion, CancellationToken cancellationToken = default)
        {
            // This override exists only to give the conclude step its own route and feature check;
            // the state change itself is handled by the base controller.
            return base.ConcludeWorkflowAsync(id, performWorkflowConclusion, cancellationToken);
        }

        /// <summary>
        /// Examines a <see cref="DeleteTimeBookingsWorkflow_DEPRECATED"/>.
        /// </summary>
        /// <param name="id">Id of the <see cref="DeleteTimeBookingsWorkflow_DEPRECATED"/> to examine.</param>
        /// <param name="performWorkflowReview">Additional values needed for the examination.</param>
        /// <param name="cancellationToken">Token to observe for indicating task-abortion.</param>
        /// <returns>Task</returns>
        [Route("{id}/examine")]
        [HttpPost]
        [VerifyFeature(FeatureTypeWebApi.WorkflowTimeBookingDeleteExamine)]
        public override Task ExamineWorkflowAsync([FromUri, AccessResource(ResourceType.Workflow)] long id, [FromBody, Required] PerformWorkflowReviewBindingModel performWorkflowReview, CancellationToken cancellationToken = default)
        {
            // Examining needs the examine feature and access to the workflow; the state transition
            // itself is performed by the base controller.
            return base.ExamineWorkflowAsync(id, performWorkflowReview, cancellationToken);
        }

        /// <summary>
        /// Approves a <see cref="DeleteTimeBookingsWorkflow_DEPRECATED"/>.
        /// </summary>
        /// <param name="id">Id of the <see cref="DeleteTimeBookingsWorkflow_DEPRECATED"/> to approve.</param>
        /// <param name="performWorkflowReview">Additional values needed for the approval.</param>
        /// <param name="cancellationToken">Token to observe for indicating task-abortion.</param>
        /// <returns>Task</returns>
        [Route("{id}/approve")]
        [HttpPost]
        [VerifyFeature(FeatureTypeWebApi.WorkflowTimeBookingDeleteApprove)]
        public override Task ApproveWorkflowAsync([FromUri, AccessResource(ResourceType.Workflow)] long id, [FromBody, Required] PerformWorkflowReviewBindingModel performWorkflowReview, CancellationToken cancellationToken = default)
        {
            // Approving is gated by its own feature, separate from examining, so the same user can
            // hold one right without the other.
            return base.ApproveWorkflowAsync(id, performWorkflowReview, cancellationToken);
        }

        /// <summary>
        /// Preexamines the <see cref="DeleteTimeBookingsWorkflow_DEPRECATED"/>.
        /// </summary>
        /// <param name="id">Id of the <see cref="DeleteTimeBookingsWorkflow_DEPRECATED"/> to preexamine.</param>
        /// <param name="performWorkflowReview">Additional values needed for the approval.</param>
        /// <param name="cancellationToken">Token to observe for indicating task-abortion.</param>
        /// <returns>Task</returns>
        [Route("{id}/preexamine")]
        [HttpPost]
        [VerifyFeature(FeatureTypeWebApi.WorkflowTimeBookingDeletePreexamine)]
        public override Task PreexamineWorkflowAsync([FromUri, AccessResource(ResourceType.Workflow)] long id, [FromBody, Required] PerformWorkflowReviewBindingModel performWorkflowReview, CancellationToken cancellationToken = default)
        {
            // Pre-examination has its own feature and route but shares the review body model with
            // examine and approve.
            return base.PreexamineWorkflowAsync(id, performWorkflowReview, cancellationToken);
        }
    }
}
