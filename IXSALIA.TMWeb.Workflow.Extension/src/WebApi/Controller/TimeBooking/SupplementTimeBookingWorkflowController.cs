/*
 * Serves HTTP endpoints for supplement time bookings workflows: creating one, reading one by id,
 * checking whether a staff member's working day has a valid time period before a workflow is
 * started, and moving a workflow through conclusion, examination, approval and pre-examination.
 * Each endpoint carries a feature check, and most also carry a resource access check. Creation and
 * reading go to the supplement workflow core. The working-day check goes to the contract analysis
 * core. The four state actions are handed to the base controller, which also receives the workflow
 * state change core and the user core from the constructor.
 */
using System.ComponentModel.DataAnnotations;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;
using IXSALIA.TMWeb.TMWebApi.Authorization;
using IXSALIA.TMWeb.TMWebApi.BindingModels;
using IXSALIA.TMWeb.TMWebApi.Features;
using IXSALIA.TMWeb.TMWebApi.Utils;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.Workflow.Extension.Core;
using IXSALIA.TMWeb.Workflow.Extension.Core.TimeBooking;
using IXSALIA.TMWeb.Workflow.Extension.Model.TimeBooking;
using IXSALIA.TMWeb.Workflow.Extension.WebApi.BindingModel;
using IXSALIA.TMWeb.Workflow.Extension.WebApi.BindingModel.TimeBooking.Supplement;

namespace IXSALIA.TMWeb.Workflow.Extension.WebApi.Controller.TimeBooking
{
    [RoutePrefix("api/workflows/time-booking/supplement-time-bookings")]
    public class SupplementTimeBookingWorkflowController : WorkflowBaseController
    {
        #region constructors and destructors

        /// <summary>
        /// The user core is given to the base controller and is also kept in a field here, because
        /// CreateAsync needs it to turn the calling user into their assigned staff id.
        /// </summary>
        public SupplementTimeBookingWorkflowController(
            IWorkflowStateChangeCore workflowStateChangeCore,
            ISupplementTimeBookingsWorkflowCore supplementTimeBookingsWorkflowCore,
            IUserCore userCore, IContractAnalysisCore contractAnalysisCore)
            : base(workflowStateChangeCore, userCore)
        {
            this.supplementTimeBookingsWorkflowCore = supplementTimeBookingsWorkflowCore;
            this.userCore = userCore;
            this.contractAnalysisCore = contractAnalysisCore;
        }

        #endregion

        #region methods

        [Route, HttpPost]
        [VerifyFeature(FeatureTypeWebApi.SupplementTimeBookingsWorkflow_Create)]
        public async Task<GetSupplementTimeBookingsWorkflowBindingModel> CreateAsync(
            [FromBody, AccessResource]
            CreateSupplementTimeBookingsWorkflowBindingModel workflowToCreate, CancellationToken cancellationToken = default)
        {
            // A missing request body is rejected here, before any user lookup or mapping is done.
            CheckUtilsForAspNet.EnsureNotNull(workflowToCreate);

            long idOfCurrentUser = GetUserId();
            // The workflow is stored against the staff record assigned to the calling user, not
            // against the user id itself.
            long assignedStaffId = await this.userCore.GetAssignedStaffIdFromUserAsync(idOfCurrentUser, cancellationToken);

            // The same staff id is used as both sender and creator, so a workflow created through
            // this endpoint is always recorded as submitted by the caller.
            CreateSupplementTimeBookingsWorkflowDto dto = workflowToCreate.ToCreateSupplementTimeBookingsWorkflowDto(
                senderId: assignedStaffId, createdById: assignedStaffId);

            // The core returns the stored workflow, and it is wrapped in the response binding
            // model so the client receives its persisted state.
            return new GetSupplementTimeBookingsWorkflowBindingModel(
                await this.supplementTimeBookingsWorkflowCore.CreateAsync(dto, cancellationToken));
        }

        /// <summary>
        /// The access attribute ties the route id to the supplement workflow resource type, so the
        /// id is checked against the caller's access before the core is asked for the workflow.
        /// </summary>
        [Route("{id}"), HttpGet]
        [VerifyFeature(FeatureTypeWebApi.SupplementTimeBookingsWorkflow_Read)]
        public async Task<GetSupplementTimeBookingsWorkflowBindingModel> GetSingleAsync(
            [FromUri, AccessResource(ResourceType.SupplementTimeBookingsWorkflow)] 
            long id, CancellationToken cancellationToken = default)
        {
            return new GetSupplementTimeBookingsWorkflowBindingModel(
                await this.supplementTimeBookingsWorkflowCore.GetAsync(id,
                    cancellationToken));
        }

        [Route("get-validity-time-period-of-working-day-for-initiation"), HttpPost]
        [VerifyFeature(FeatureTypeWebApi.SupplementTimeBookingsWorkflow_Create)]
        public async Task<GetValidityTimePeriodOfWorkingDayResultBindingModel> GetValidityTimePeriodOfWorkingDayForInitiationAsync(
            [FromBody, Required, AccessResource]
            GetValidityTimePeriodOfWorkingDayParametersBindingModel parameters, 
            CancellationToken cancellationToken = default)
        {
            CheckUtilsForAspNet.EnsureNotNull(parameters);

            // The working day is cast to the minimum date binding model and then converted to the
            // date type that the contract analysis core expects.
            var workingDayBindingModel = (MinimumDateBindingModel) parameters.WorkingDay; 
            var workingDay = workingDayBindingModel.ToItensoDate();

            // The definition is looked up for the staff id given in the request, which is not
            // necessarily the caller's own staff.
            var workingDayDefinition =
                await this.contractAnalysisCore.GetWorkingDayDefinitionAsync(parameters.StaffId, workingDay, cancellationToken);

            // The validity time period is mapped only for a valid definition; otherwise it is
            // null, so clients must check IsValid before reading it.
            TimeFrameBindingModel validityTimePeriodBindingModel = workingDayDefinition.IsValid
                ? new TimeFrameBindingModel(workingDayDefinition.ValidityTimePeriod)
                : null;

            // The staff id and the converted working day are sent back so the client can match the
            // answer to its request, and Validity is returned even when IsValid is false.
            return new GetValidityTimePeriodOfWorkingDayResultBindingModel()
            {
                StaffId = parameters.StaffId,
                WorkingDay = new GetDateBindingModel(workingDay),
                IsValid = workingDayDefinition.IsValid,
                Validity = workingDayDefinition.Validity,
                ValidityTimePeriod = validityTimePeriodBindingModel
            };
        }

        #region actions

        /// <summary>
        /// This override and the three after it add only the route, feature and access attributes
        /// for this workflow type; the state change itself is carried out in the base controller.
        /// </summary>
        [Route("{id}/conclude"), HttpPost]
        [VerifyFeature(FeatureTypeWebApi.SupplementTimeBookingsWorkflow_Conclude)]
        public override Task ConcludeWorkflowAsync(
            [FromUri, AccessResource(ResourceType.SupplementTimeBookingsWorkflow)]
            long id, [FromBody, Required] PerformWorkflowConclusionBindingModel performWorkflowConclusion,
            CancellationToken cancellationToken = default)
        {
            return base.ConcludeWorkflowAsync(id, performWorkflowConclusion, cancellationToken);
        }

        [Route("{id}/examine"), HttpPost]
        [VerifyFeature(FeatureTypeWebApi.SupplementTimeBookingsWorkflow_Examine)]
        public override Task ExamineWorkflowAsync(
            [FromUri, AccessResource(ResourceType.SupplementTimeBookingsWorkflow)]
            long id, [FromBody, Required] PerformWorkflowReviewBindingModel performWorkflowReview, 
            CancellationToken cancellationToken = default)
        {
            return base.ExamineWorkflowAsync(id, performWorkflowReview, cancellationToken);
        }

        [Route("{id}/approve"), HttpPost]
        [VerifyFeature(FeatureTypeWebApi.SupplementTimeBookingsWorkflow_Approve)]
        public override Task ApproveWorkflowAsync(
            [FromUri, AccessResource(ResourceType.SupplementTimeBookingsWorkflow)]
            long id, [FromBody, Required] PerformWorkflowReviewBindingModel performWorkflowReview, 
            CancellationToken cancellationToken = default)
        {
            return base.ApproveWorkflowAsync(id, performWorkflowReview, cancellationToken);
        }

        [Route("{id}/preexamine"), HttpPost]
        [VerifyFeature(FeatureTypeWebApi.SupplementTimeBookingsWorkflow_Preexamine)]
        public override Task PreexamineWorkflowAsync(
            [FromUri, AccessResource(ResourceType.SupplementTimeBookingsWorkflow)]
            long id,
            [FromBody, Required] PerformWorkflowReviewBindingModel performWorkflowReview, 
            CancellationToken cancellationToken = default)
        {
            return base.PreexamineWorkflowAsync(id, performWorkflowReview, cancellationToken);
        }

        #endregion

        #endregion

        #region members

        /// <summary>
        /// The workflow core is used by create and read, and the contract analysis core is used
        /// only by the working-day validity endpoint.
        /// </summary>
        private readonly ISupplementTimeBookingsWorkflowCore supplementTimeBookingsWorkflowCore;
        private readonly IUserCore userCore;
        private readonly IContractAnalysisCore contractAnalysisCore;

        #endregion
    }
}
