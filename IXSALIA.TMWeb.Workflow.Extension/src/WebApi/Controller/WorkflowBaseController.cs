// ReSharper disable once CheckNamespace
namespace IXSALIA.TMWeb.Workflow.Extension.WebApi.Controller;

using System.ComponentModel.DataAnnotations;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;
using BindingModel;
using Core;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.TMWebApi.Controllers;
using IXSALIA.TMWeb.TMWebApi.Utils;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.Workflow.Extension.Model;
using IXSALIA.TMWeb.Workflow.Extension.Model.StateChange;

/// <summary>
/// Base for the workflow action controllers. Each public action combines the id from the route with
/// the request body into a DTO and passes that DTO to the state-change core. Every DTO gets the
/// calling user's assigned staff as its Issuer. The actions are virtual, so derived controllers can
/// override them.
/// </summary>
public abstract class WorkflowBaseController : TMWebBaseController
{
    /// <summary>
    /// Receives every conclusion and review DTO built here. It is only called after the DTO has
    /// been built, so a failing staff lookup stops the request before any state change.
    /// </summary>
    private readonly IWorkflowStateChangeCore workflowStateChangeCore;
    /// <summary>
    /// Only used to turn the logged-in user's id into the staff id linked to that user.
    /// </summary>
    private readonly IUserCore userCore;

    protected WorkflowBaseController(IWorkflowStateChangeCore workflowStateChangeCore, IUserCore userCore)
    {
        this.workflowStateChangeCore = workflowStateChangeCore;
        this.userCore = userCore;
    }

    #region Conclusion

    /// <summary>
    /// Checks the body for null, builds the DTO, then concludes the workflow. The staff lookup
    /// inside the DTO builder runs before ConcludeAsync.
    /// </summary>
    public virtual async Task ConcludeWorkflowAsync([FromUri] long id, [FromBody][Required] PerformWorkflowConclusionBindingModel performWorkflowConclusion, CancellationToken cancellationToken = default)
    {
        CheckUtilsForAspNet.EnsureNotNull(performWorkflowConclusion);

        var performWorkflowConclusionDto = await this.GeneratePerformWorkflowConclusionDtoAsync(id, performWorkflowConclusion, cancellationToken);

        await this.workflowStateChangeCore.ConcludeAsync(performWorkflowConclusionDto, cancellationToken);
    }

    #endregion

    #region Review

    /// <summary>
    /// Preexamine, Examine and Approve differ only in the ReviewType they pass, and all three call
    /// ReviewAsync. Here the body is checked for null only inside the DTO builder, by CheckUtils.
    /// </summary>
    public virtual async Task PreexamineWorkflowAsync([FromUri] long id, [FromBody][Required] PerformWorkflowReviewBindingModel performWorkflowReview, CancellationToken cancellationToken = default)
    {
        var performWorkflowReviewDto = await this.GeneratePerformWorkflowReviewDtoAsync(id, performWorkflowReview, ReviewType.Preexamine, cancellationToken);

        await this.workflowStateChangeCore.ReviewAsync(performWorkflowReviewDto, cancellationToken);
    }

    public virtual async Task ExamineWorkflowAsync([FromUri] long id, [FromBody][Required] PerformWorkflowReviewBindingModel performWorkflowReview, CancellationToken cancellationToken = default)
    {
        var performWorkflowReviewDto = await this.GeneratePerformWorkflowReviewDtoAsync(id, performWorkflowReview, ReviewType.Examine, cancellationToken);

        await this.workflowStateChangeCore.ReviewAsync(performWorkflowReviewDto, cancellationToken);
    }

    public virtual async Task ApproveWorkflowAsync([FromUri] long id, [FromBody][Required] PerformWorkflowReviewBindingModel performWorkflowReview, CancellationToken cancellationToken = default)
    {
        var performWorkflowReviewDto = await this.GeneratePerformWorkflowReviewDtoAsync(id, performWorkflowReview, ReviewType.Approve, cancellationToken);

        await this.workflowStateChangeCore.ReviewAsync(performWorkflowReviewDto, cancellationToken);
    }

    #endregion

    #region Generate Dtos

    /// <summary>
    /// Copies Reason and ResultType from the body unchanged, so an empty Reason stays an empty
    /// string in the conclusion DTO.
    /// </summary>
    private async Task<PerformWorkflowConclusionDto> GeneratePerformWorkflowConclusionDtoAsync(long workflowId, PerformWorkflowConclusionBindingModel performWorkflowConclusion, CancellationToken cancellationToken = default)
    {
        CheckUtils.EnsureNotNull(performWorkflowConclusion);

        var assignedStaffId = await this.GetAssignedStaffIdOfCurrentUserAsync(cancellationToken);

        return new PerformWorkflowConclusionDto
        {
            WorkflowId = workflowId,
            Issuer = assignedStaffId,
            Reason = performWorkflowConclusion.Reason,
            ResultType = performWorkflowConclusion.ResultType
        };
    }

    /// <summary>
    /// Reason is normalised: "" and null both become null, while "late" stays "late". ResultType is
    /// cast by its underlying value into WorkflowReviewResultType, so the two enums must keep
    /// matching numeric values for the review result to be correct.
    /// </summary>
    private async Task<PerformWorkflowReviewDto> GeneratePerformWorkflowReviewDtoAsync(long workflowId, PerformWorkflowReviewBindingModel performWorkflowReview, ReviewType reviewType, CancellationToken cancellationToken = default)
    {
        CheckUtils.EnsureNotNull(performWorkflowReview);

        var assignedStaffId = await this.GetAssignedStaffIdOfCurrentUserAsync(cancellationToken);

        return new PerformWorkflowReviewDto
        {
            WorkflowId = workflowId,
            Issuer = assignedStaffId,
            Reason = string.IsNullOrEmpty(performWorkflowReview.Reason) ? null : performWorkflowReview.Reason,
            ResultType = (WorkflowReviewResultType)performWorkflowReview.ResultType,
            ReviewType = reviewType
        };
    }

    /// <summary>
    /// The issuer always comes from the authenticated user's own account and never from the request
    /// body. The user id is taken from the base controller and resolved to the linked staff id by
    /// the user core.
    /// </summary>
    private Task<long> GetAssignedStaffIdOfCurrentUserAsync(CancellationToken cancellationToken = default)
    {
        var userId = this.GetUserId();
        return this.userCore.GetAssignedStaffIdFromUserAsync(userId, cancellationToken);
    }

    #endregion
}
