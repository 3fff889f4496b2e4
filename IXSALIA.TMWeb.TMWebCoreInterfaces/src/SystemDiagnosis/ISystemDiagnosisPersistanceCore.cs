/*
 * Stores, reads and clears the latest system diagnosis asynchronously. None of the three methods
 * takes an identifier, so each one addresses that single latest diagnosis.
 */
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.TMWebModel.SystemDiagnosis;

namespace IXSALIA.TMWeb.TMWebCoreInterfaces.SystemDiagnosis {
    public interface ISystemDiagnosisPersistanceCore {
        Task<SystemDiagnosisDto> GetLatestSystemDiagnosisAsync(CancellationToken cancellationToken = default);
        Task<SystemDiagnosisDto> StoreLatestSystemDiagnosisAsync(SystemDiagnosisDto systemDiagnosisToStore, CancellationToken cancellationToken = default);
        Task ClearLatestSystemDiagnosisAsync(CancellationToken cancellationToken = default);
    }
}
