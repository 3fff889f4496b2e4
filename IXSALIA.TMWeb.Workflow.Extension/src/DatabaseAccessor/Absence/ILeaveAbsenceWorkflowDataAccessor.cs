using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.TMWebModel.Workflow;
using IXSALIA.TMWeb.Workflow.Extension.Model.Absence;

namespace IXSALIA.TMWeb.Workflow.Extension.DatabaseAccessor.Absence
{
	/// <summary>
	/// The interface for accessing leave absence workflow data
	/// </summary>
	public interface ILeaveAbsenceWorkflowDataAccessor
	{
        /// <summary>
		/// Creates a leave absence workflow.
		/// </summary>
		/// <param name="createDto">The create dto.</param>
		/// <param name="initialState">The initial state.</param>
		/// <param name="cancellationToken">The cancellation token.</param>
		/// <returns>The created leave absence workflow.</returns>
        Task<LeaveAbsenceWorkflowDto> CreateAsync(CreateLeaveAbsenceWorkflowDto createDto, WorkflowStateType initialState, CancellationToken cancellationToken = default);

        /// <summary>
		/// Gets a leave absence workflow.
		/// </summary>
		/// <param name="id">The workflow id.</param>
		/// <param name="cancellationToken">The cancellation token.</param>
		/// <returns>The requested leave absence workflow.</returns>
		Task<LeaveAbsenceWorkflowDto> GetAsync(long id, CancellationToken cancellationToken = default);
	}
}
