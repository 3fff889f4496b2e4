/*
 * Contract for creating and reading overtime compensation absence workflows by id, added to the
 * default absence cause lookup inherited from IAbsenceWorkflowCore.
 */
using IXSALIA.TMWeb.Workflow.Extension.Model.Absence;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.Workflow.Extension.Core.Absence
{
    public interface IOvertimeCompensationAbsenceWorkflowCore
        : IAbsenceWorkflowCore
    {
        Task<OvertimeCompensationWorkflowDto> CreateAsync(CreateOvertimeCompensationWorkflowDto createDto, CancellationToken cancellationToken = default);

        Task<OvertimeCompensationWorkflowDto> GetAsync(long id, CancellationToken cancellationToken = default);
    }
}
