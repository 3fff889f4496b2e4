/*
 * Contract for creating and reading custom absence workflows. Unlike IAbsenceWorkflowCore, its
 * default cause lookup takes an id, and none of its cancellation tokens have defaults.
 */
using IXSALIA.TMWeb.Workflow.Extension.Model.Absence;
using System.Threading.Tasks;
using System.Threading;
using IXSALIA.TMWeb.TMWebModel.Absence;

namespace IXSALIA.TMWeb.Workflow.Extension.Core.Absence
{
    public interface ICustomAbsenceWorkflowCore
    {
        Task<CustomAbsenceWorkflowDto> CreateAsync(CreateCustomAbsenceWorkflowDto createDto, CancellationToken cancellationToken);

        Task<CustomAbsenceWorkflowDto> GetAsync(long id, CancellationToken cancellationToken);

        Task<AbsenceCauseDto> GetDefaultAbsenceCauseAsync(long id, CancellationToken cancellationToken);
    }
}
