namespace IXSALIA.TMWeb.TMWebModel.SystemDiagnosis;

/// <summary>
/// Per-test result, numbered like CategoryResultType but with NotExecuted at 2.
/// </summary>
public enum TestResultType
{
  Successful = 1,
  NotExecuted = 2,
  Failed = 3,
  InternalError = 4,
  Warning = 5,
}
