namespace IXSALIA.TMWeb.TMWebModel.Staff.Activity;

/// <summary>
/// Describes the error type when <see cref="T:IXSALIA.TMWeb.TMWebModel.Interfaces.Staff.Activity.IStaffActivitySetResult">setting the activity of a staff</see> went wrong.
/// </summary>
public enum SetStaffActivityErrorType
{
  /// <summary>
  /// Values 1–6 match PrepareSettingStaffActivityErrorType. From 7 on, this type is shifted by one
  /// relative to it, so a numeric cast between them maps the wrong errors.
  /// </summary>
  InternalError = 1,
  CannotCreateNoContractAssignment = 2,
  CannotCreateNoStaffGroupAssignment = 3,
  CannotCloseTimeAccount = 4,
  CannotDeleteAssignedUser = 5,
  CannotUnassignAsStaffGroupLeaderOrSubstitute = 6,
  ActivationWouldExceedStaffRestrictionAmount = 7,
  CannotUnassignStaffFromWorkingTimeStatusBoards = 8,
  StaffHasNoSetLeavingDate = 9,
  StaffHasSetLeavingDateNotBelongingToPastWorkingDay = 10,
}
