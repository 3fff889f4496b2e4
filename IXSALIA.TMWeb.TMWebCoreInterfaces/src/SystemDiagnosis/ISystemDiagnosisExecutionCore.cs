/*
 * Single asynchronous entry point that performs a system diagnosis from running settings and
 * returns the resulting SystemDiagnosisDto.
 */
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.TMWebModel.SystemDiagnosis;

namespace IXSALIA.TMWeb.TMWebCoreInterfaces.SystemDiagnosis {
    public interface ISystemDiagnosisExecutionCore {
        Task<SystemDiagnosisDto> Perform(RunningSystemDiagnosisSettingsDto runningSystemDiagnosisSettings, CancellationToken cancellationToken = default);
    }
}
