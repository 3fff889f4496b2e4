using System;
using System.Runtime.Serialization;

namespace IXSALIA.TMWeb.TMWebException.StaffGroupManagement
{
    using ExceptionType = TMWebException.ExceptionType;

    /// <summary>
    /// the StaffGroupIsUsedInHierarchyException class.
    /// </summary>
    [Serializable()]
    public class StaffGroupIsUsedInHierarchyException : TMWebBaseException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StaffGroupIsUsedInHierarchyException"/> class.
        /// </summary>
        public StaffGroupIsUsedInHierarchyException()
            : base(ExceptionType.StaffGroupIsUsedInHierarchyException)
        {
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="StaffGroupIsUsedInHierarchyException"/> class.
        /// </summary>
        /// <param name="staffGroupId">the staff group id.</param>
        public StaffGroupIsUsedInHierarchyException(long staffGroupId)
            : base(ExceptionType.StaffGroupIsUsedInHierarchyException, $"Staff group with id {staffGroupId} is still used in a hierarchy. ")
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StaffGroupIsUsedInHierarchyException"/> class.
        /// </summary>
        /// <param name="message">the exception message.</param>
        public StaffGroupIsUsedInHierarchyException(string message)
            : base(ExceptionType.StaffGroupIsUsedInHierarchyException, message)
        {
            // empty constructor
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StaffGroupIsUsedInHierarchyException"/> class.
        /// </summary>
        /// <param name="message">the exception message.</param>
        /// <param name="innerException">the inner exception.</param>
        public StaffGroupIsUsedInHierarchyException(string message, Exception innerException)
            : base(ExceptionType.StaffGroupIsUsedInHierarchyException, message, innerException)
        {
            // empty constructor
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StaffGroupIsUsedInHierarchyException"/> class.
        /// </summary>
        /// <param name="info">the serialization info.</param>
        /// <param name="context">the streaming context.</param>
        public StaffGroupIsUsedInHierarchyException(SerializationInfo info, StreamingContext context)
            : base(ExceptionType.StaffGroupIsUsedInHierarchyException, info, context)
        {
            // empty constructor
        }
    }
}
