namespace IXSALIA.TMWeb.TMWebCore.SystemDiagnosis
{
    using IXSALIA.TMWeb.TMWebCoreInterfaces.SystemDiagnosis;
    using IXSALIA.TMWeb.TMWebDataAccessorInterfaces;
    using IXSALIA.TMWeb.TMWebModel.SystemDiagnosis;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// handles system diagnosis persistance
    /// </summary>
    public class SystemDiagnosisPersistanceCore : ISystemDiagnosisPersistanceCore
    {
        /// <summary>
        /// the system diagnosis data accessor
        /// </summary>
        private readonly ISystemDiagnosisDataAccessor systemDiagnosisDataAccessor;

        /// <summary>
        /// initializes a new instance of the SystemDiagnosisPersistanceCore class
        /// </summary>
        /// <param name="systemDiagnosisDataAccessor"></param>
        public SystemDiagnosisPersistanceCore(ISystemDiagnosisDataAccessor systemDiagnosisDataAccessor)
        {
            // All operations pass straight through to the data accessor; this core adds no checks
            // of its own.
            this.systemDiagnosisDataAccessor = systemDiagnosisDataAccessor;
        }

        /// <summary>
        /// gets latest system diagnosis
        /// </summary>
        /// <returns></returns>
        public Task<SystemDiagnosisDto> GetLatestSystemDiagnosisAsync(CancellationToken cancellationToken = default(CancellationToken))
        {
            return this.systemDiagnosisDataAccessor.GetLatestSystemDiagnosisAsync(cancellationToken);
        }

        /// <summary>
        /// stores the latest system diagnosis
        /// </summary>
        /// <param name="systemDiagnosisToStore"></param>
        /// <returns></returns>
        public Task<SystemDiagnosisDto> StoreLatestSystemDiagnosisAsync(SystemDiagnosisDto systemDiagnosisToStore, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Returns the stored diagnosis as given back by the accessor, which may differ from
            // the argument.
            return this.systemDiagnosisDataAccessor.StoreLatestSystemDiagnosisAsync(systemDiagnosisToStore, cancellationToken);
        }

        /// <summary>
        /// clears the latest system diagnosis
        /// </summary>
        /// <returns></returns>
        public Task ClearLatestSystemDiagnosisAsync(CancellationToken cancellationToken = default(CancellationToken))
        {
            return this.systemDiagnosisDataAccessor.ClearLatestSystemDiagnosisAsync(cancellationToken);
        }
    }
}
