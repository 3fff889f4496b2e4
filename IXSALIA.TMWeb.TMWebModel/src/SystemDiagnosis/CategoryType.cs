namespace IXSALIA.TMWeb.TMWebModel.SystemDiagnosis;

public enum CategoryType
{
  /// <summary>
  /// Identifies diagnosis categories; the enum has one member, valued 1.
  /// </summary>
  Plus6Sync = 1,
}
