/*
 * Starts a system diagnosis for a given user id and reports whether one is running; it is
 * observable over batches of SystemDiagnosisChangedEvent.
 */
using System.Collections.Generic;
using IXSALIA.TMWeb.TMWebModel.SystemDiagnosis;
using IXSALIA.TMWeb.TMWebUtils;

namespace IXSALIA.TMWeb.TMWebCoreInterfaces.SystemDiagnosis {
    public interface ISystemDiagnosisCore : ITMWebObservable<IEnumerable<SystemDiagnosisChangedEvent>>{
        bool IsSystemDiagnosisCurrentlyRunning();
        void InitiateSystemDiagnosis(long userId);
    }
}
