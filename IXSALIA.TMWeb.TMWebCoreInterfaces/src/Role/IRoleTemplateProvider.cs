/*
 * Declares the same GetRoleTemplates signature as IRoleTemplateCore, so one class can satisfy both
 * interfaces with a single method.
 */
using System.Collections.Generic;

using IXSALIA.TMWeb.TMWebModel.User.Role.Template;

namespace IXSALIA.TMWeb.TMWebCoreInterfaces.Role
{
	public interface IRoleTemplateProvider
	{
		IEnumerable<RoleTemplateDto> GetRoleTemplates();
	}
}
