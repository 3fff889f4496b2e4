namespace IXSALIA.TMWeb.TMWebException.Absence
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>Exception thrown when a absence cause not found.</summary>
    public class AbsenceCauseNotFoundException : TMWebBaseException
    {
        /// <summary>Initializes a new instance of the <see cref="AbsenceCauseNotFoundException"/> class.</summary>
        public AbsenceCauseNotFoundException()
            : base(ExceptionType.AbsenceCauseNotFoundException)
        {
        }

        /// <summary>Initializes a new instance of the <see cref="AbsenceCauseNotFoundException"/> class.</summary>
        /// <param name="absenceCauseId">The id of the absence cause, which caused the exception.</param>
        public AbsenceCauseNotFoundException(long absenceCauseId)
            : base(ExceptionType.AbsenceCauseNotFoundException, string.Format("Absence cause with id {0} not found. ", absenceCauseId))
        {
        }

        /// <summary>Initializes a new instance of the <see cref="AbsenceCauseNotFoundException"/> class.</summary>
        /// <param name="message">The exception message.</param>
        public AbsenceCauseNotFoundException(string message)
            : base(ExceptionType.AbsenceCauseNotFoundException, message)
        {
        }

        /// <summary>Initializes a new instance of the <see cref="AbsenceCauseNotFoundException"/> class with a error message.</summary>
        /// <param name="message">A message that describes the error.</param>
        /// <param name="innerException">An exception that is the cause of the current exception.</param>
        public AbsenceCauseNotFoundException(string message, Exception innerException)
            : base(ExceptionType.AbsenceCauseNotFoundException, message, innerException)
        {
        }

        /// <summary>
        /// Creates a new <see cref="AbsenceCauseNotFoundException"/> instance from serialization information.
        /// </summary>
        /// <param name="info">Serialization information.</param>
        /// <param name="context">Streaming context.</param>
        public AbsenceCauseNotFoundException(SerializationInfo info, StreamingContext context)
            : base(ExceptionType.AbsenceCauseNotFoundException, info, context)
        {
        }
    }
}
