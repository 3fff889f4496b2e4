/*
 * Gathers role templates from every injected provider into one new list on each call, keeping the
 * providers' array order. The special staff officer provider contributes exactly one template: a
 * special role limited to staff of staff groups, with default rights taken from
 * DefaultRightsForRoleProvider.
 */
using IXSALIA.TMWeb.TMWebCoreInterfaces.Role;
using System;
using System.Collections.Generic;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebModel.User.Role;
using IXSALIA.TMWeb.TMWebModel.User.Role.Assignment;
using IXSALIA.TMWeb.TMWebModel.User.Role.Template;
using IXSALIA.TMWeb.TMWebUtils.Role;

namespace IXSALIA.TMWeb.TMWebCore.Role
{
    public class RoleTemplateCore : IRoleTemplateCore
    {
        private readonly IEnumerable<IRoleTemplateProvider> roleTemplateProvider;

        public RoleTemplateCore(IRoleTemplateProvider[] roleTemplateProvider)
        {
            this.roleTemplateProvider = roleTemplateProvider;
        }

        public IEnumerable<RoleTemplateDto> GetRoleTemplates()
        {
            IList<RoleTemplateDto> roleTemplates = new List<RoleTemplateDto>();
            // Templates are appended provider by provider, so the ones from earlier providers come
            // first; no duplicates are removed.
            foreach (var provider in roleTemplateProvider)
            {
                var retrievedRoleTemplates = provider.GetRoleTemplates();
                roleTemplates.AddRange(retrievedRoleTemplates);
            }
            return roleTemplates;
        }
    }

    public class SpecialStaffOfficerRoleTemplateProvider : IRoleTemplateProvider
    {
        public IEnumerable<RoleTemplateDto> GetRoleTemplates()
        {
            return new[]
            {
                new RoleTemplateDto
                    {
                        // IsSpecial marks this template, and its access right type is fixed to
                        // StaffOfStaffGroups.
                        Type = RoleTemplateType.SpecialStaffOfficer, IsSpecial = true,
                        UsableAccessRightType = StaffAccessRightType.StaffOfStaffGroups,
                        Rights = DefaultRightsForRoleProvider.GetDefaultUserRightsOfSpecialStaffOfficer()
                    },
            };
        }
    }
}
