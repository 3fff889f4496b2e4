/*
 * Shared contract of the leave and overtime compensation cores for reading a default absence
 * cause; the lookup takes no id.
 */
using IXSALIA.TMWeb.TMWebModel.Absence;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.Workflow.Extension.Core.Absence
{
    public interface IAbsenceWorkflowCore
    {
        Task<AbsenceCauseDto> GetDefaultAbsenceCauseAsync(CancellationToken cancellationToken = default);
    }
}
