/*
 * Declares asynchronous read, store and clear operations for the latest system diagnosis. None of
 * the calls takes an id, so callers can address only that latest record.
 */
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.TMWebModel.SystemDiagnosis;

namespace IXSALIA.TMWeb.TMWebDataAccessorInterfaces
{   
   /// <summary>
   /// The accessor for the last <see cref="SystemDiagnosis"/> streaming.
   /// </summary>
   public interface ISystemDiagnosisDataAccessor
   {
      Task<SystemDiagnosisDto> GetLatestSystemDiagnosisAsync(CancellationToken cancellationToken = default);

      Task<SystemDiagnosisDto> StoreLatestSystemDiagnosisAsync(SystemDiagnosisDto systemDiagnosisToStore, CancellationToken cancellationToken = default);

      Task ClearLatestSystemDiagnosisAsync(CancellationToken cancellationToken = default);
   }
}
