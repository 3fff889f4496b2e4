/*
 * Declares a synchronous, parameterless way to obtain role templates as RoleTemplateDto values.
 */
using System.Collections.Generic;

using IXSALIA.TMWeb.TMWebModel.User.Role.Template;

namespace IXSALIA.TMWeb.TMWebCoreInterfaces.Role
{
	public interface IRoleTemplateCore
	{
		IEnumerable<RoleTemplateDto> GetRoleTemplates();
	}
}
