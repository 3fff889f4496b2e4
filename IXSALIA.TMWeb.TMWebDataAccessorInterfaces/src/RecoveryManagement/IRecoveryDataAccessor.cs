using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.TMWebModel.Recovery;

namespace IXSALIA.TMWeb.TMWebDataAccessorInterfaces.RecoveryManagement
{
    /// <summary>
    /// Data accessor for managing the recovery of important data.
    /// </summary>
    public interface IRecoveryDataAccessor
    {
        /// <summary>
        /// Returns the recovery data of the predefined administrative user; this is the only member
        /// of this contract.
        /// </summary>
        Task<PredefinedAdministrativeUserRecoveryDto> GetPredefinedAdministrativeUserRecoveryAsync(CancellationToken cancellationToken = default(CancellationToken));
    }
}
