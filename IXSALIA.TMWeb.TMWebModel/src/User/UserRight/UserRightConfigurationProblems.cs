/*
 * Maps each user right to the configuration problems found for it.
 */
using System.Collections.Generic;

namespace IXSALIA.TMWeb.TMWebModel.User.UserRight {
    public class UserRightConfigurationProblems : Dictionary<UserRightType, IEnumerable<UserRightConfigurationProblem>> {
        public UserRightConfigurationProblems() { }
    }
}
