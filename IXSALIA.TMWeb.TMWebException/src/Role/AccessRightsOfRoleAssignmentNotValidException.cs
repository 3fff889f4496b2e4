/*
 * Offers five ways to raise the same AccessRightsOfRoleAssignmentNotValidException tag. Two format
 * a user id together with either a role id or a role name into a fixed message; the others take a
 * free message, a message with an inner exception, or serialization data.
 */
using System;
using System.Runtime.Serialization;

namespace IXSALIA.TMWeb.TMWebException.Role
{
	public class AccessRightsOfRoleAssignmentNotValidException : TMWebBaseException
	{
		/// <summary>
		/// For example, user 5 and role 9 give '... User id is 5 and role id is 9.'
		/// </summary>
		public AccessRightsOfRoleAssignmentNotValidException(long userId, long roleId)
			: base(ExceptionType.AccessRightsOfRoleAssignmentNotValidException, string.Format("Access rights of role assignment not valid. User id is {0} and role id is {1}.", userId, roleId))
		{ }

        public AccessRightsOfRoleAssignmentNotValidException(long userId, string roleName)
            : base(ExceptionType.AccessRightsOfRoleAssignmentNotValidException, string.Format("Access rights of role assignment not valid. User id is {0} and role name is {1}.", userId, roleName))
        { }

		public AccessRightsOfRoleAssignmentNotValidException(string message) : base(ExceptionType.AccessRightsOfRoleAssignmentNotValidException, message) { }
		public AccessRightsOfRoleAssignmentNotValidException(string message, Exception innerException) : base(ExceptionType.AccessRightsOfRoleAssignmentNotValidException, message, innerException) { }

        /// <summary>
        /// Serialization constructor that hands info and context to the base along with the fixed
        /// tag.
        /// </summary>
        public AccessRightsOfRoleAssignmentNotValidException(SerializationInfo info, StreamingContext context)
            : base(ExceptionType.AccessRightsOfRoleAssignmentNotValidException, info, context) { }
    }
}
