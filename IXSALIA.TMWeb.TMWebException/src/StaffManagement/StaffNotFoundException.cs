using System;
using System.Runtime.Serialization;

namespace IXSALIA.TMWeb.TMWebException.StaffManagement
{
    using ExceptionType = TMWebException.ExceptionType;

    /// <summary>
    /// the StaffNotFoundException class.
    /// </summary>
    [Serializable()]
    public class StaffNotFoundException : TMWebBaseException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StaffNotFoundException"/> class.
        /// </summary>
        public StaffNotFoundException()
            : base(ExceptionType.StaffNotFoundException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StaffNotFoundException"/> class.
        /// </summary>
        /// <param name="staffId">the staff id.</param>
        public StaffNotFoundException(long staffId)
            : base(ExceptionType.StaffNotFoundException, $"Staff with id {staffId} not found. ")
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StaffNotFoundException"/> class.
        /// </summary>
        /// <param name="message">the exception message.</param>
        public StaffNotFoundException(string message)
            : base(ExceptionType.StaffNotFoundException, message)
        {
            // empty constructor
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StaffNotFoundException"/> class.
        /// </summary>
        /// <param name="message">the exception message.</param>
        /// <param name="innerException">the inner exception.</param>
        public StaffNotFoundException(string message, Exception innerException)
            : base(ExceptionType.StaffNotFoundException, message, innerException)
        {
            // empty constructor
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StaffNotFoundException"/> class.
        /// </summary>
        /// <param name="info">the serialization info.</param>
        /// <param name="context">the streaming context.</param>
        public StaffNotFoundException(SerializationInfo info, StreamingContext context)
            : base(ExceptionType.StaffNotFoundException, info, context)
        {
            // empty constructor
        }
    }
}
