namespace IXSALIA.TMWeb.TMWebModel.SystemDiagnosis;

/// <summary>
/// Outcome of one diagnosis category, with unmet preconditions as 2.
/// </summary>
public enum CategoryResultType
{
  Successful = 1,
  PreconditionsNotFulfilled = 2,
  Failed = 3,
  InternalError = 4,
  Warning = 5,
}
