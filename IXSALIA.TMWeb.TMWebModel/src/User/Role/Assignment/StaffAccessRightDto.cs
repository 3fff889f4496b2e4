using IXSALIA.Library.Utils.Common;
using System.Collections.Generic;
using System.Linq;

namespace IXSALIA.TMWeb.TMWebModel.User.Role.Assignment {
    public class StaffAccessRightDto {

        public StaffAccessRightDto() { }

        public StaffAccessRightType Type { get; set; }

        private readonly IList<long> ids = new List<long>();

        /// <summary>
        /// Merges scopes by type, so the result holds at most one entry per type. AllStaff and
        /// OwnStaff keep only the first entry of their group, and the Ids of later ones are
        /// dropped. StaffOfStaffGroups entries are merged into one: [1,2] and [2,5] give [1,2,5],
        /// in first-seen order. Entry order follows the first occurrence of each type. Empty input
        /// gives an empty result. Any other type throws NotSupportedException.
        /// </summary>
        public static IEnumerable<StaffAccessRightDto> SummarizeStaffAccessRights(IEnumerable<StaffAccessRightDto> accessRights) {

            CheckUtils.EnsureNotNull(accessRights);

            IList<StaffAccessRightDto> resultAccessRight = new List<StaffAccessRightDto>() { };

            foreach (var group in accessRights.GroupBy(accessRight => accessRight.Type)) {
                switch (group.Key) {
                    case StaffAccessRightType.AllStaff: //can only contain once
                    case StaffAccessRightType.OwnStaff:          //can only contain once
                        resultAccessRight.Add(group.First());
                        break;
                    case StaffAccessRightType.StaffOfStaffGroups:
                        var distinctResultingUserRights = group
                            .SelectMany(accessRight => accessRight.Ids)
                            .Distinct()
                            .ToList();
                        resultAccessRight.Add(new StaffAccessRightDto()
                        {
                            Type = StaffAccessRightType.StaffOfStaffGroups,
                            Ids = distinctResultingUserRights
                        });
                        break;
                    default:
                        throw new System.NotSupportedException();
                }
            }

            return resultAccessRight;
        }

        /// <summary>
        /// The getter returns the internal list itself. The setter refills that same list instead
        /// of replacing it.
        /// </summary>
        public IEnumerable<long> Ids {
            get {
                return ids;
            }
            set {
                ids.Clear();
                ids.AddDistinctRange(value);
            }
        }

        public void AddId(long id) {
            ids.AddDistinct(id);
        }
    }
}
