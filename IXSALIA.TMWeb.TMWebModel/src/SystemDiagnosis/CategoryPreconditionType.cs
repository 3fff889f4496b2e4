namespace IXSALIA.TMWeb.TMWebModel.SystemDiagnosis;

public enum CategoryPreconditionType
{
  /// <summary>
  /// The only precondition, valued 1; a category with it can report PreconditionsNotFulfilled.
  /// </summary>
  Plus6SyncEnabled = 1,
}
