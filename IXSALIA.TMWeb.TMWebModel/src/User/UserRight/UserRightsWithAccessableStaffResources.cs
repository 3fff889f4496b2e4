/*
 * Dictionary from user right to the staff scopes that right may be used on, with a lookup helper
 * for a single right.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebModel.User.Role.Assignment;
using System.Collections.Generic;
using System.Linq;

namespace IXSALIA.TMWeb.TMWebModel.User.UserRight {
    public class UserRightsWithAccessableStaffResources : Dictionary<UserRightType, IList<StaffAccessRightDto>> {
        public UserRightsWithAccessableStaffResources() : base() {
        }

        public UserRightsWithAccessableStaffResources(IDictionary<UserRightType, IList<StaffAccessRightDto>> dictionaryOfUsableFeature) : base(dictionaryOfUsableFeature) { }

        /// <summary>
        /// Exposes the dictionary's live key view, so later additions and removals show up here.
        /// </summary>
        public IEnumerable<UserRightType> UserRights => Keys;

        public IEnumerable<StaffAccessRightDto> GetAccessResourceRights(UserRightType userRight) {

            // A right with no entry yields an empty sequence instead of a KeyNotFoundException,
            // meaning it grants no scopes.
            if (!TryGetValue(userRight, out IList<StaffAccessRightDto> accessJobProfileRightsOfUserRight)) {
                return Enumerable.Empty<StaffAccessRightDto>();
            }
            return accessJobProfileRightsOfUserRight;
        }
    }
}
