/*
 * Restores access for the predefined administrative user from stored recovery settings.
 * DoRecoveryAsync reads one recovery record through the data accessor and then either creates that
 * user or changes its password through IPredefinedUserCore. Nothing happens when the mode is None.
 */
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces.RecoveryManagement;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Recovery;
using IXSALIA.TMWeb.TMWebModel.Recovery;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebCore.Recovery
{
    public class RecoveryCore : IRecoveryCore
    {
        private readonly IRecoveryDataAccessor predefinedAdministrativeUserRecoveryDataAccessor;
        private readonly IPredefinedUserCore predefinedUserCore;

        public RecoveryCore(
            IRecoveryDataAccessor predefinedAdministrativeUserRecoveryDataAccessor,
            IPredefinedUserCore predefinedUserCore)
        {
            this.predefinedAdministrativeUserRecoveryDataAccessor = predefinedAdministrativeUserRecoveryDataAccessor;
            this.predefinedUserCore = predefinedUserCore;
        }

        public async Task DoRecoveryAsync(CancellationToken cancellationToken = default)
        {
            // The stored mode decides the action, so this read has to finish before the switch.
            var recoveryDetails = await predefinedAdministrativeUserRecoveryDataAccessor.GetPredefinedAdministrativeUserRecoveryAsync(cancellationToken);

            switch (recoveryDetails.RecoveryMode)
            {
                case PredefinedAdministrativeUserRecoveryMode.CreateNewUser:
                    await predefinedUserCore.CreatePredefinedAdministrativeUserAsync(
                        recoveryDetails.UserName,
                        recoveryDetails.Password,
                        cancellationToken);
                    break;

                case PredefinedAdministrativeUserRecoveryMode.ChangePasswordOfExistingUser:
                    // Only the password is passed here; the stored user name is used only when a
                    // new user is created.
                    await predefinedUserCore.ChangePredefinedAdministrativeUserPasswordAsync(
                        recoveryDetails.Password,
                        cancellationToken);
                    break;

                case PredefinedAdministrativeUserRecoveryMode.None:
                    // Leaves without calling the user core, so no user is created or changed.
                    return;

                default:
                    // A mode value outside the three handled cases fails loudly instead of being
                    // ignored.
                    throw new NotSupportedException();
            }
        }
    }
}
