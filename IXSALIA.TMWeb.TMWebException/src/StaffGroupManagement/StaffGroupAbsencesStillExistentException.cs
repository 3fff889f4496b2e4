using IXSALIA.TMWeb.TMWebException;
using System;
using System.Runtime.Serialization;

namespace IXSALIA.TMWeb.TMWebException.StaffGroupManagement
{
    using ExceptionType = TMWebException.ExceptionType;

    /// <summary>
    /// the StaffGroupAbsencesStillExistentException class.
    /// </summary>
    [Serializable()]
    public class StaffGroupAbsencesStillExistentException : TMWebBaseException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StaffGroupAbsencesStillExistentException"/> class.
        /// </summary>
        public StaffGroupAbsencesStillExistentException()
            : base(ExceptionType.StaffGroupAbsencesStillExistentException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StaffGroupAbsencesStillExistentException"/> class.
        /// </summary>
        /// <param name="message">the exception message.</param>
        public StaffGroupAbsencesStillExistentException(string message)
            : base(ExceptionType.StaffGroupAbsencesStillExistentException, message)
        {
            // empty constructor
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StaffGroupAbsencesStillExistentException"/> class.
        /// </summary>
        /// <param name="message">the exception message.</param>
        /// <param name="innerException">the inner exception.</param>
        public StaffGroupAbsencesStillExistentException(string message, Exception innerException)
            : base(ExceptionType.StaffGroupAbsencesStillExistentException, message, innerException)
        {
            // empty constructor
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StaffGroupAbsencesStillExistentException"/> class.
        /// </summary>
        /// <param name="info">the serialization info.</param>
        /// <param name="context">the streaming context.</param>
        public StaffGroupAbsencesStillExistentException(SerializationInfo info, StreamingContext context)
            : base(ExceptionType.StaffGroupAbsencesStillExistentException, info, context)
        {
            // empty constructor
        }
    }
}
