namespace IXSALIA.TMWeb.TMWebModel.Recovery;

/// <summary>
/// Values are implicit 0, 1 and 2, so the default is CreateNewUser, not None.
/// </summary>
public enum PredefinedAdministrativeUserRecoveryMode
{
  CreateNewUser,
  ChangePasswordOfExistingUser,
  None,
}
