namespace IXSALIA.TMWeb.TMWebModel.Recovery;

/// <summary>
/// A request to recover the predefined administrative user; UserName is null when only the
/// password is to be recovered.
/// </summary>
public class PredefinedAdministrativeUserRecoveryDto
{
  public PredefinedAdministrativeUserRecoveryMode RecoveryMode { get; set; }

  public string UserName { get; set; }

  public string Password { get; set; }
}
