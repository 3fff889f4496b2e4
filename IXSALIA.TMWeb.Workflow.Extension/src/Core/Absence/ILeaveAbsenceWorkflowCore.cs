/*
 * Contract for creating and reading leave absence workflows. It inherits the parameterless default
 * absence cause lookup from IAbsenceWorkflowCore, and its cancellation tokens default to none.
 */
using IXSALIA.TMWeb.Workflow.Extension.Model.Absence;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.Workflow.Extension.Core.Absence
{
    public interface ILeaveAbsenceWorkflowCore
        : IAbsenceWorkflowCore
    {
        Task<LeaveAbsenceWorkflowDto> CreateAsync(CreateLeaveAbsenceWorkflowDto createDto, CancellationToken cancellationToken = default);

        Task<LeaveAbsenceWorkflowDto> GetAsync(long id, CancellationToken cancellationToken = default);
    }
}
