/*
 * Reports configuration problems that stop a user right from applying to one user. The user is
 * fixed when the object is built, and each call checks one right type against it. For
 * SeeOwnWorkflowTasks, the code reports NoLinkedStaff when the user has no staff id.
 */
using System.Collections.Generic;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebModel.User;
using IXSALIA.TMWeb.TMWebModel.User.UserRight;

namespace IXSALIA.TMWeb.TMWebCore.Util
{
    public class UserRightConfigurationProblemInvestigator
    {
        private readonly DetailedUserDto user;

        public UserRightConfigurationProblemInvestigator(DetailedUserDto user)
        {
            this.user = user;
        }
        
        public IEnumerable<UserRightConfigurationProblem> GetConfigurationProblemOfUserRight(
            UserRightType userRightType)
        {
            // When nothing is found, the method returns an empty list, not null, and every right
            // type other than SeeOwnWorkflowTasks gives an empty result.
            List<UserRightConfigurationProblem> foundProblems = new List<UserRightConfigurationProblem>();
            if (IsNoLinkedStaffApplyingToUserRightType(userRightType))
            {
                foundProblems.Add(UserRightConfigurationProblem.NoLinkedStaff);
            }

            return foundProblems;
        }

        private bool IsNoLinkedStaffApplyingToUserRightType(UserRightType userRightType)
        {
            // Only SeeOwnWorkflowTasks is checked, since a task recipient needs a linked staff member.
            if (userRightType == UserRightType.SeeOwnWorkflowTasks)
            {
                // For example, StaffId null returns true, so NoLinkedStaff is added, while any
                // StaffId value returns false.
                return !user.StaffId.HasValue;
            }

            return false;
        }
    }
}
