using System;
using System.Runtime.Serialization;

namespace IXSALIA.TMWeb.TMWebException.StaffGroupManagement
{
    using ExceptionType = TMWebException.ExceptionType;

    /// <summary>
    /// the StaffGroupNotFoundException class.
    /// </summary>
    [Serializable()]
    public class StaffGroupNotFoundException : TMWebBaseException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StaffGroupNotFoundException"/> class.
        /// </summary>
        public StaffGroupNotFoundException()
            : base(ExceptionType.StaffGroupNotFoundException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StaffGroupNotFoundException"/> class.
        /// </summary>
        /// <param name="staffGroupId">the staff group id.</param>
        public StaffGroupNotFoundException(long staffGroupId)
            : base(ExceptionType.StaffGroupNotFoundException, $"Staff group with id {staffGroupId} not found. ")
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StaffGroupNotFoundException"/> class.
        /// </summary>
        /// <param name="message">the exception message.</param>
        public StaffGroupNotFoundException(string message)
            : base(ExceptionType.StaffGroupNotFoundException, message)
        {
            // empty constructor
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StaffGroupNotFoundException"/> class.
        /// </summary>
        /// <param name="message">the exception message.</param>
        /// <param name="innerException">the inner exception.</param>
        public StaffGroupNotFoundException(string message, Exception innerException)
            : base(ExceptionType.StaffGroupNotFoundException, message, innerException)
        {
            // empty constructor
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StaffGroupNotFoundException"/> class.
        /// </summary>
        /// <param name="info">the serialization info.</param>
        /// <param name="context">the streaming context.</param>
        public StaffGroupNotFoundException(SerializationInfo info, StreamingContext context)
            : base(ExceptionType.StaffGroupNotFoundException, info, context)
        {
            // empty constructor
        }
    }
}
