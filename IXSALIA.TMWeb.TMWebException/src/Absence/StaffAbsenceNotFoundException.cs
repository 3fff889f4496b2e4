namespace IXSALIA.TMWeb.TMWebException.Absence
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Its error type is AbsenceNotFound and does not mention staff. The id constructor formats
    /// "Absence with id 4 not found. ", ending in a space, and the id is kept only in the message.
    /// The serialization constructor keeps the same error type, so the type is the same after
    /// deserialization.
    /// </summary>
    public class StaffAbsenceNotFoundException : TMWebBaseException
    {
        /// <summary>Initializes a new instance of the <see cref="StaffAbsenceNotFoundException"/> class.</summary>
        public StaffAbsenceNotFoundException()
            : base(ExceptionType.AbsenceNotFoundException)
        {
        }

        /// <summary>Initializes a new instance of the <see cref="StaffAbsenceNotFoundException"/> class.</summary>
        /// <param name="absenceId">The id of the absence, which caused the exception.</param>
        public StaffAbsenceNotFoundException(long absenceId)
            : base(ExceptionType.AbsenceNotFoundException, string.Format("Absence with id {0} not found. ", absenceId))
        {
        }

        /// <summary>Initializes a new instance of the <see cref="StaffAbsenceNotFoundException"/> class.</summary>
        /// <param name="message">The exception message.</param>
        public StaffAbsenceNotFoundException(string message)
            : base(ExceptionType.AbsenceNotFoundException, message)
        {
        }

        /// <summary>Initializes a new instance of the <see cref="StaffAbsenceNotFoundException"/> class with a error message.</summary>
        /// <param name="message">A message that describes the error.</param>
        /// <param name="innerException">An exception that is the cause of the current exception.</param>
        public StaffAbsenceNotFoundException(string message, Exception innerException)
            : base(ExceptionType.AbsenceNotFoundException, message, innerException)
        {
        }

        /// <summary>
        /// Creates a new <see cref="StaffAbsenceNotFoundException"/> instance from serialization information.
        /// </summary>
        /// <param name="info">Serialization information.</param>
        /// <param name="context">Streaming context.</param>
        public StaffAbsenceNotFoundException(SerializationInfo info, StreamingContext context)
            : base(ExceptionType.AbsenceNotFoundException, info, context)
        {
        }
    }
}
