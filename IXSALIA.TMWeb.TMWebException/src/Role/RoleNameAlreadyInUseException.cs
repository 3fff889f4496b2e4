/*
 * All four constructors use the RoleNameAlreadyInUseException tag: one is bare, one formats a role
 * name into the message, one takes a message and inner exception, and one deserializes.
 */
using System;
using System.Runtime.Serialization;

namespace IXSALIA.TMWeb.TMWebException.Role
{
    public class RoleNameAlreadyInUseException : TMWebBaseException
    {
        public RoleNameAlreadyInUseException()
            : base(ExceptionType.RoleNameAlreadyInUseException)
        {
        }

        /// <summary>
        /// For 'Admin' the message reads 'Role with name Admin already existing. ', with the
        /// trailing space included.
        /// </summary>
        public RoleNameAlreadyInUseException(string roleName)
            : base(ExceptionType.RoleNameAlreadyInUseException, String.Format("Role with name {0} already existing. ", roleName))
        {
        }

        public RoleNameAlreadyInUseException(string message, Exception innerException)
            : base(ExceptionType.RoleNameAlreadyInUseException, message, innerException)
        {
        }
        
        /// <summary>
        /// Rebuilds the exception from serialized data.
        /// </summary>
        public RoleNameAlreadyInUseException(SerializationInfo info, StreamingContext context)
            : base(ExceptionType.RoleNameAlreadyInUseException, info, context)
        {
        }
    }
}
