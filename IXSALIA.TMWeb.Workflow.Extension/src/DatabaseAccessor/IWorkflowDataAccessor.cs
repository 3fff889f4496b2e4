using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.TMWebModel.Workflow;
using IXSALIA.TMWeb.Workflow.Extension.Model;
using IXSALIA.TMWeb.Workflow.Extension.Model.StateChange;
using IXSALIA.TMWeb.Workflow.Extension.Model.StateChange.History;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.Workflow.Extension.DatabaseAccessor
{
	/// <summary>
	/// Base interface for data accessor interfaces of workflows
	/// </summary>
	public interface IWorkflowDataAccessor
    {
        /// <summary>
		/// Retrieves a workflow.
		/// </summary>
		/// <param name="workflowId">The workflow identifier.</param>
		/// <param name="cancellationToken">The cancellation token.</param>
		/// <returns>The requested workflow.</returns>
		Task<WorkflowDto> GetSingleAsync(long workflowId, CancellationToken cancellationToken = default);

        /// <summary>
		/// Retrieves a workflow with its staff.
		/// </summary>
		/// <param name="workflowId">The workflow identifier.</param>
		/// <param name="cancellationToken">The cancellation token.</param>
		/// <returns>The requested workflow.</returns>
		Task<WorkflowWithStaffDto> GetSingleWithStaffAsync(long workflowId, CancellationToken cancellationToken = default);

        /// <summary>
        /// Retrieves all workflows created by the given staff member, optionally with an earlist creation date.
        /// </summary>
        /// <param name="staffId">The staff identifier.</param>
        /// <param name="earliestCreationDate">The earliest creation date of the workflow (can be <c>null</c>).</param>
        /// <returns>All retrieved workflows for the given staff identifier and, optionally, with the given creation date in the given filtered workflow.</returns>
        Task<IEnumerable<WorkflowDto>> GetWorkflowsCreatedByStaffAsync(long staffId, Date? earliestCreationDate = default);

        /// <summary>
		/// Gets all workflows for staff.
		/// </summary>
		/// <param name="staffIds">The staff identifiers.</param>
		/// <param name="datesFilter">The filter settings for dates.</param>
		/// <param name="states">The states.</param>
		/// <param name="workflowTypes">The workflow types.</param>
		/// <returns>The workflows for the given staff resources.</returns>
		Task<IEnumerable<WorkflowWithStaffDto>> GetWorkflowsForSeveralStaffAsync(IEnumerable<long> staffIds, WorkflowDateFilterSettings datesFilter = null, IEnumerable<WorkflowStateType> states = null, IEnumerable<WorkflowType> workflowTypes = null);

        /// <summary>
        /// Retrieves all workflows of all active staff.
        /// </summary>
        /// <param name="datesFilter">The filter settings for dates.</param>
        /// <param name="states">The states.</param>
        /// <param name="workflowTypes">The workflow types.</param>
        /// <returns>The workflows of all active staff, belonging to the global or the primary scope.</returns>
        Task<IEnumerable<WorkflowWithStaffDto>> GetWorkflowsForAllActiveStaffAsync(WorkflowDateFilterSettings datesFilter = null, IEnumerable<WorkflowStateType> states = null, IEnumerable<WorkflowType> workflowTypes = null);

        /// <summary>
		/// Changes the state of a workflow.
		/// </summary>
		/// <param name="stateChangeInformation">The state change information.</param>
		/// <param name="cancellationToken">The cancellation token.</param>
		/// <returns>The workflow at its changed state.</returns>
		Task<WorkflowDto> ChangeStateAsync(PerformStateChangeDto stateChangeInformation, CancellationToken cancellationToken = default);

        /// <summary>
		/// Creates a workflow state change history entry.
		/// </summary>
		/// <param name="createDto">The create data transfer object.</param>
		/// <param name="cancellationToken">The cancellation token.</param>
		Task CreateStateChangeHistoryEntryAsync(CreateWorkflowStateChangeHistoryEntryDto createDto, CancellationToken cancellationToken = default);

        /// <summary>
		/// Gets a list of all staff resources involved in a workflow.
		/// </summary>
		/// <param name="workflowId">The workflow identifier.</param>
		/// <param name="cancellationToken">The cancellation token.</param>
		/// <returns>The ids of the staff resources involved in a workflow.</returns>
		Task<IEnumerable<long>> GetStaffResourcesOfWorkflowAsync(long workflowId, CancellationToken cancellationToken = default);
    }
}
