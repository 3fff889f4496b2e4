/*
 * All five constructors share the RoleNotFoundException tag and differ only in where the message
 * comes from: none, a role id, a role name, a message with an inner exception, or deserialized
 * data.
 */
using System;
using System.Runtime.Serialization;

namespace IXSALIA.TMWeb.TMWebException.Role
{
    public class RoleNotFoundException : TMWebBaseException
    {
        public RoleNotFoundException()
            : base(ExceptionType.RoleNotFoundException)
        {
        }

        /// <summary>
        /// Role id 12 yields 'Role with id 12 not found. ', with a trailing space.
        /// </summary>
        public RoleNotFoundException(long roleId)
            : base(ExceptionType.RoleNotFoundException, String.Format("Role with id {0} not found. ", roleId))
        {
        }

        /// <summary>
        /// A single string argument binds to this overload, so a lone message is formatted as if it
        /// were a role name.
        /// </summary>
        public RoleNotFoundException(string roleName)
            : base(ExceptionType.RoleNotFoundException, String.Format("Role with name {0} not found. ", roleName))
        {
        }

        public RoleNotFoundException(string message, Exception innerException)
            : base(ExceptionType.RoleNotFoundException, message, innerException)
        {
        }

        public RoleNotFoundException(SerializationInfo info, StreamingContext context)
            : base(ExceptionType.RoleNotFoundException, info, context)
        {
        }
    }
}
