using System;
using System.Runtime.Serialization;

namespace IXSALIA.TMWeb.TMWebException.StaffGroupManagement
{
    using ExceptionType = TMWebException.ExceptionType;

    /// <summary>
    /// the StaffGroupTypeHierarchyNotFoundException class.
    /// </summary>
    [Serializable()]
    public class StaffGroupTypeHierarchyNotFoundException : TMWebBaseException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StaffGroupTypeHierarchyNotFoundException"/> class.
        /// </summary>
        public StaffGroupTypeHierarchyNotFoundException()
            : base(ExceptionType.StaffGroupTypeHierarchyNotFoundException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StaffGroupTypeHierarchyNotFoundException"/> class.
        /// </summary>
        /// <param name="staffGroupTypeHierarchyId">the staff group type hierarchy id.</param>
        public StaffGroupTypeHierarchyNotFoundException(long staffGroupTypeHierarchyId)
            : base(ExceptionType.StaffGroupTypeHierarchyNotFoundException, $"Staff group type hierarchy with id {staffGroupTypeHierarchyId} not found. ")
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StaffGroupTypeHierarchyNotFoundException"/> class.
        /// </summary>
        /// <param name="message">the exception message.</param>
        public StaffGroupTypeHierarchyNotFoundException(string message) 
            : base(ExceptionType.StaffGroupTypeHierarchyNotFoundException, message)
        {
            // empty constructor
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StaffGroupTypeHierarchyNotFoundException"/> class.
        /// </summary>
        /// <param name="message">the exception message.</param>
        /// <param name="innerException">the inner exception.</param>
        public StaffGroupTypeHierarchyNotFoundException(string message, Exception innerException)
            : base(ExceptionType.StaffGroupTypeHierarchyNotFoundException, message, innerException)
        {
            // empty constructor
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StaffGroupTypeHierarchyNotFoundException"/> class.
        /// </summary>
        /// <param name="info">the serialization info.</param>
        /// <param name="context">the streaming context.</param>
        public StaffGroupTypeHierarchyNotFoundException(SerializationInfo info, StreamingContext context)
            : base(ExceptionType.StaffGroupTypeHierarchyNotFoundException, info, context)
        {
            // empty constructor
        }
    }
}
