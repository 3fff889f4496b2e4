using System;
using System.Runtime.Serialization;

namespace IXSALIA.TMWeb.TMWebException.StaffGroupManagement
{
    using ExceptionType = TMWebException.ExceptionType;

    /// <summary>
    /// the StaffGroupTypeNotFoundException class.
    /// </summary>
    [Serializable()]
    public class StaffGroupTypeNotFoundException : TMWebBaseException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StaffGroupTypeNotFoundException"/> class.
        /// </summary>
        public StaffGroupTypeNotFoundException()
            : base(ExceptionType.StaffGroupTypeNotFoundException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StaffGroupTypeNotFoundException"/> class.
        /// </summary>
        /// <param name="staffGroupTypeId">the staff group type id.</param>
        public StaffGroupTypeNotFoundException(long staffGroupTypeId)
            : base(ExceptionType.StaffGroupTypeNotFoundException, $"Staff group type with id {staffGroupTypeId} not found. ")
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StaffGroupTypeNotFoundException"/> class.
        /// </summary>
        /// <param name="message">the exception message.</param>
        public StaffGroupTypeNotFoundException(string message)
            : base(ExceptionType.StaffGroupTypeNotFoundException, message)
        {
            // empty constructor
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StaffGroupTypeNotFoundException"/> class.
        /// </summary>
        /// <param name="message">the exception message.</param>
        /// <param name="innerException">the inner exception.</param>
        public StaffGroupTypeNotFoundException(string message, Exception innerException)
            : base(ExceptionType.StaffGroupTypeNotFoundException, message, innerException)
        {
            // empty constructor
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StaffGroupTypeNotFoundException"/> class.
        /// </summary>
        /// <param name="info">the serialization info.</param>
        /// <param name="context">the streaming context.</param>
        public StaffGroupTypeNotFoundException(SerializationInfo info, StreamingContext context)
            : base(ExceptionType.StaffGroupTypeNotFoundException, info, context)
        {
            // empty constructor
        }
    }
}
