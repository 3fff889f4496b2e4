using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.TMWebModel.Workflow;
using IXSALIA.TMWeb.Workflow.Extension.Model.Absence;

namespace IXSALIA.TMWeb.Workflow.Extension.DatabaseAccessor.Absence
{
    /// <summary>
	/// The interface for accessing overtime compensation absence workflow data
	/// </summary>
    public interface IOvertimeCompensationAbsenceWorkflowDataAccessor
    {
        /// <summary>
		/// Creates a overtime compensation absence workflow.
		/// </summary>
		/// <param name="createDto">The create dto.</param>
		/// <param name="initialState">The initial state.</param>
		/// <param name="cancellationToken">The cancellation token.</param>
		/// <returns>The created overtime compensation absence workflow.</returns>
        Task<OvertimeCompensationWorkflowDto> CreateAsync(CreateOvertimeCompensationWorkflowDto createDto, WorkflowStateType initialState, CancellationToken cancellationToken = default);

        /// <summary>
		/// Gets a overtime compensation absence workflow.
		/// </summary>
		/// <param name="id">The workflow id.</param>
		/// <param name="cancellationToken">The cancellation token.</param>
		/// <returns>The requested overtime compensation absence workflow.</returns>
		Task<OvertimeCompensationWorkflowDto> GetAsync(long id, CancellationToken cancellationToken = default);
	}
}
