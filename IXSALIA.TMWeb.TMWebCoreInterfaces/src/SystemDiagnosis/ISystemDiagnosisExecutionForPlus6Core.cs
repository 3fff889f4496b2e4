/*
 * Asynchronous execution that takes no input besides a cancellation token and yields one
 * CategoryResultsDto.
 */
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.TMWebModel.SystemDiagnosis;

namespace IXSALIA.TMWeb.TMWebCoreInterfaces.SystemDiagnosis {
    public interface
        ISystemDiagnosisExecutionForPlus6Core {
        Task<CategoryResultsDto> ExecuteAsync(CancellationToken cancellationToken = default);
    }
}
