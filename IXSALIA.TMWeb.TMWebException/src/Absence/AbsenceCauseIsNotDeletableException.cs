namespace IXSALIA.TMWeb.TMWebException.Absence
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// The id constructor formats "Absence cause with id 5 could not be deleted. ", ending in a
    /// space. The id is kept only in the message text and is not reported through Parameters. The
    /// serialization constructor keeps the same error type, so the type is the same after
    /// deserialization. All constructors use that one error type.
    /// </summary>
    public class AbsenceCauseIsNotDeletableException : TMWebBaseException
    {
        /// <summary>Initializes a new instance of the <see cref="AbsenceCauseIsNotDeletableException"/> class.</summary>
        public AbsenceCauseIsNotDeletableException()
            : base(ExceptionType.AbsenceCauseIsNotDeletableException)
        {
        }

        /// <summary>Initializes a new instance of the <see cref="AbsenceCauseIsNotDeletableException"/> class.</summary>
        /// <param name="id">The id of the absence cause, which caused the exception.</param>
        public AbsenceCauseIsNotDeletableException(long id)
            : base(ExceptionType.AbsenceCauseIsNotDeletableException, string.Format("Absence cause with id {0} could not be deleted. ", id))
        {
        }

        /// <summary>Initializes a new instance of the <see cref="AbsenceCauseIsNotDeletableException"/> class.</summary>
        /// <param name="message">The exception message.</param>
        public AbsenceCauseIsNotDeletableException(string message)
            : base(ExceptionType.AbsenceCauseIsNotDeletableException, message)
        {
        }

        /// <summary>Initializes a new instance of the <see cref="AbsenceCauseIsNotDeletableException"/> class with a error message.</summary>
        /// <param name="message">A message that describes the error.</param>
        /// <param name="innerException">An exception that is the cause of the current exception.</param>
        public AbsenceCauseIsNotDeletableException(string message, Exception innerException)
            : base(ExceptionType.AbsenceCauseIsNotDeletableException, message, innerException)
        {
        }

        /// <summary>
        /// Creates a new <see cref="AbsenceCauseIsNotDeletableException"/> instance from serialization information.
        /// </summary>
        /// <param name="info">Serialization information.</param>
        /// <param name="context">Streaming context.</param>
        public AbsenceCauseIsNotDeletableException(SerializationInfo info, StreamingContext context)
            : base(ExceptionType.AbsenceCauseIsNotDeletableException, info, context)
        {
        }
    }
}
