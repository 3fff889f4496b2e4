/*
 * Works out which user rights a user can use and, for each right, which staff resources it
 * reaches; it also reports configuration problems in a user's rights. The usable-rights
 * computation loads the user with roles and collects one access entry per role right. It then
 * filters the collected rights through the staff link and the usable-rights set, and finally
 * merges entries of the same access type. Problem reporting runs one investigator over every right
 * of the given user.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebCoreInterfaces.StaffManagement;
using IXSALIA.TMWeb.TMWebCore.Util;
using IXSALIA.TMWeb.TMWebModel.User;
using IXSALIA.TMWeb.TMWebModel.User.Role.Assignment;
using IXSALIA.TMWeb.TMWebModel.User.UserRight;
using IXSALIA.TMWeb.TMWebUtils;


namespace IXSALIA.TMWeb.TMWebCore
{
    public class FeatureCore : IFeatureCore    {
        private readonly IUserCore userCore;
        private readonly IStaffCore staffCore;
        
        public FeatureCore(IUserCore userCore, IStaffCore staffCore)
        {
            this.userCore = userCore;
            this.staffCore = staffCore;
        }

        /// <summary>
        /// A right held through several role assignments collects one access entry per assignment.
        /// After filtering, entries of the same type under one right are merged into a single entry
        /// whose Ids are the distinct union.
        /// </summary>
        public async Task<UserRightsWithAccessableStaffResources> GetUsableFeaturesAsync(long userId, CancellationToken cancellationToken = default)
        {
            var user = await userCore.GetUserWithRolesAsync(userId, cancellationToken);
            var usableFeatures = new UserRightsWithAccessableStaffResources();

            // A user without role assignments gets an empty result, and filtering is skipped.
            if (user.RoleAssignments == null)
            {
                return usableFeatures;
            }

            foreach (var roleAssignment in user.RoleAssignments)
            {
                foreach (var right in roleAssignment.Role.Rights)
                {
                    // Ids are copied into a new list so the later merge never touches the role
                    // assignment's own list.
                    var accessRight = new StaffAccessRightDto
                    {
                        Ids = new List<long>(roleAssignment.StaffAccessRight.Ids),
                        Type = roleAssignment.StaffAccessRight.Type
                    };

                    if (usableFeatures.ContainsKey(right))
                    {
                        usableFeatures[right].Add(accessRight);
                    }
                    else
                    {
                        usableFeatures.Add(right, accessRight.ToEnumerable().ToList());
                    }
                }
            }

            await FilterUserRightsAsync(user, usableFeatures, cancellationToken);

            foreach (var key in usableFeatures.Keys)
            {
                foreach (var keyValuePair in usableFeatures[key]
                    .GroupBy(accessRessourceRight => accessRessourceRight.Type)
                    .ToDictionary(k => k.Key, v => v.Select(v2 => v2.Ids)))
                {
                    // Only types that occur more than once are merged. For example, two type T
                    // entries with Ids [1, 2] and [2, 3] become one type T entry with Ids [1, 2,
                    // 3].
                    if (keyValuePair.Value.Count() > 1)
                    {
                        var right = keyValuePair;
                        // ToList snapshots the matching entries before removal, since removing
                        // from the list while enumerating it would throw.
                        foreach (var by in usableFeatures[key]
                            .Where(feature => feature.Type == right.Key).ToList())
                        {
                            usableFeatures[key].Remove(by);
                        }
                        usableFeatures[key].Add(new StaffAccessRightDto
                        {
                            Type = right.Key,
                            Ids = keyValuePair.Value.SelectMany(a => a).Distinct().ToList()
                        });
                    }
                }
            }

            return usableFeatures;
        }

        public UserRightConfigurationProblems GetUserRightConfigurationProblems(DetailedUserDto user)
        {
            var problemOverview = new UserRightConfigurationProblems();
            var userRightConfigurationProblemInvestigator = new UserRightConfigurationProblemInvestigator(user);

            foreach (var userRight in user.UserRights)
            {
                var userRightProblems = userRightConfigurationProblemInvestigator.GetConfigurationProblemOfUserRight(userRight);
                // Rights without problems are left out, so an empty result means no problem was
                // found for any right.
                if (userRightProblems.Count() != 0)
                {
                    problemOverview.Add(userRight, userRightProblems);
                }
            }

            return problemOverview;
        }

        /// <summary>
        /// Runs after collection and before merging. The staff check affects only
        /// OwnTimeBalancesShow, and every right outside UsableEntities.UsableRights is dropped.
        /// </summary>
        private async Task FilterUserRightsAsync(UserWithRolesAndStaffId user, UserRightsWithAccessableStaffResources usableFeatures, CancellationToken cancellationToken = default)
        {
            // hide access right if not related to a staff
            if (await staffCore.GetStaffIdOfUserAsync(user.Id, cancellationToken) == 0)
            {
                usableFeatures.Remove(UserRightType.OwnTimeBalancesShow);
            }

            // remove user rights that are not usable
            foreach (var feature in usableFeatures
                .Where(feature => !UsableEntities.UsableRights.Contains(feature.Key)).Select(feature => feature.Key).ToList())
            {
                // Removal works on the key snapshot taken by ToList, so the map is not changed
                // while it is being enumerated.
                usableFeatures.Remove(feature);
            }
        }
    }
}
