using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.TMWebModel.Absence;
using IXSALIA.TMWeb.TMWebModel.Workflow;
using IXSALIA.TMWeb.Workflow.Extension.Model.Absence;

namespace IXSALIA.TMWeb.Workflow.Extension.DatabaseAccessor.Absence
{
    /// <summary>
	/// The interface for accessing custom absence workflow data
	/// </summary>
    public interface ICustomAbsenceWorkflowDataAccessor
    {
        /// <summary>
		/// Creates a custom absence workflow.
		/// </summary>
		/// <param name="createDto">The create dto.</param>
		/// <param name="initialState">The initial state.</param>
		/// <param name="cancellationToken">The cancellation token.</param>
		/// <returns>The created custom absence workflow.</returns>
        Task<CustomAbsenceWorkflowDto> CreateAsync(CreateCustomAbsenceWorkflowDto createDto, WorkflowStateType initialState, CancellationToken cancellationToken);

        /// <summary>
		/// Gets a custom absence workflow.
		/// </summary>
		/// <param name="workflowId">The workflow identifier.</param>
		/// <param name="cancellationToken">The cancellation token.</param>
		/// <returns>The requested custom absence workflow.</returns>
		Task<CustomAbsenceWorkflowDto> GetAsync(long workflowId, CancellationToken cancellationToken);

        /// <summary>
        /// Gets the default absence cause for a custom absencework flow type.
        /// </summary>
        /// <param name="id">Identifier of the recent custom absent workflow type.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        Task<AbsenceCauseDto> GetDefaultAbsenceCauseAsync(long id, CancellationToken cancellationToken);
    }
}
