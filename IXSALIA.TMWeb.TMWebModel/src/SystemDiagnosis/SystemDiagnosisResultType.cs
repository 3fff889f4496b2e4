namespace IXSALIA.TMWeb.TMWebModel.SystemDiagnosis;

/// <summary>
/// Warning is 4 here but 5 in CategoryResultType; map by name, not integer cast.
/// </summary>
public enum SystemDiagnosisResultType
{
  Successful = 1,
  Failed = 2,
  InternalError = 3,
  Warning = 4,
}
