namespace IXSALIA.TMWeb.TMWebModel.Staff.Activity;

/// <summary>
/// Describes the error type when <see cref="T:IXSALIA.TMWeb.TMWebModel.Interfaces.Staff.Activity.IStaffActivityPreparationResult">preparing setting the activity of a staff</see> went wrong.
/// </summary>
public enum PrepareSettingStaffActivityErrorType
{
  /// <summary>
  /// From 7 on, the numbers differ from SetStaffActivityErrorType, which inserts
  /// ActivationWouldExceedStaffRestrictionAmount at 7. Convert between the two by name, not by
  /// numeric cast.
  /// </summary>
  InternalError = 1,
  CannotCreateNoContractAssignment = 2,
  CannotCreateNoStaffGroupAssignment = 3,
  CannotCloseTimeAccount = 4,
  CannotDeleteAssignedUser = 5,
  CannotUnassignAsStaffGroupLeaderOrSubstitute = 6,
  CannotUnassignStaffFromWorkingTimeStatusBoards = 7,
  StaffHasNoSetLeavingDate = 8,
  StaffHasSetLeavingDateNotBelongingToPastWorkingDay = 9,
}
