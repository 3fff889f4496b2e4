namespace IXSALIA.TMWeb.TMWebModel.SystemDiagnosis;

/// <summary>
/// Lists the sync diagnosis test cases; the values skip 4, running 1, 2, 3, 5 and 6, so a value is
/// not a position in the list.
/// </summary>
public enum TestCaseType
{
  Plus6Sync_IsAtLeastOneServiceConnected = 1,
  Plus6Sync_AreAllConnectedServicesResponding = 2,
  Plus6Sync_AreAllConnectedServicesAbleToAccessPlus6Database = 3,
  Plus6Sync_CanFullSyncBePerformedSuccessfully = 5,
  Plus6Sync_VersionsOfTmWebAndSyncServiceAreCompatible = 6,
}
