/*
 * Reports the outcome of deleting a staff: whether the staff was deleted, and whether a user was
 * assigned and deleted too.
 */
namespace IXSALIA.TMWeb.TMWebModel.Staff;

/// <summary>
/// Describes the result of <see cref="M:IXSALIA.TMWeb.TMWebModel.Management.StaffManagement.DeleteStaff(System.Collections.Generic.IEnumerable{IXSALIA.TMWeb.TMWebModel.Interfaces.ISimpleStaff},System.Collections.Generic.IEnumerable{IXSALIA.TMWeb.TMWebModel.Interfaces.Management.IIsManagementActionPerformable})">deleting a staff</see>.
/// </summary>
public enum DeleteStaffWithAssignedUserResultType
{
  StaffAndAssignedUserHaveBeenDeleted = 1,
  StaffHasBeenDeletedNoAssignedUser = 2,
  /// <summary>
  /// Unlike 4, here a user is assigned, and the staff still was not deleted.
  /// </summary>
  StaffCannotBeDeletedWithAssignedUser = 3,
  StaffCannotBeDeletedNoAssignedUser = 4,
  /// <summary>
  /// The staff is gone but its user remains, unlike 1 where both go.
  /// </summary>
  StaffHasBeenDeletedButAssignedUserIsNotDeletable = 5,
}
