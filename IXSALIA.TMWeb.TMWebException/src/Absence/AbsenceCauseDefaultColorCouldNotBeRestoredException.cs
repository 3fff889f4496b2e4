namespace IXSALIA.TMWeb.TMWebException.Absence
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Only the constructors taking an id, or an id and a name, build their own message, in the
    /// form "The default color of the absence cause with id 5 and name X could not be restored. ",
    /// ending in a space. The id, name and cause constructor passes that same text on to the
    /// message and cause constructor. The constructor with a cause but no message keeps only the
    /// error type and the cause. The serialization constructor forwards the info and context
    /// together with the fixed error type, so the type is the same after deserialization. No
    /// constructor overrides Parameters, so none of these reports the id or name as structured
    /// details; they appear only in the message text. Every constructor uses the same error type,
    /// whichever one is called.
    /// </summary>
    public class AbsenceCauseDefaultColorCouldNotBeRestoredException : TMWebBaseException
    {
        /// <summary>Initializes a new instance of the <see cref="AbsenceCauseDefaultColorCouldNotBeRestoredException"/> class.</summary>
        public AbsenceCauseDefaultColorCouldNotBeRestoredException()
            : base(ExceptionType.AbsenceCauseDefaultColorCouldNotBeRestoredException)
        {
        }

        /// <summary>Initializes a new instance of the <see cref="AbsenceCauseDefaultColorCouldNotBeRestoredException"/> class with a reference to the inner
        ///          exception that is the cause of this exception.</summary>
        /// <param name="innerException">An exception that is the cause of the current exception. </param>
        public AbsenceCauseDefaultColorCouldNotBeRestoredException(Exception innerException)
            : base(ExceptionType.AbsenceCauseDefaultColorCouldNotBeRestoredException, innerException)
        {
        }

        /// <summary>Initializes a new instance of the <see cref="AbsenceCauseDefaultColorCouldNotBeRestoredException"/> class.</summary>
        /// <param name="absenceCauseId">The id of the absence cause, which caused the exception.</param>
        public AbsenceCauseDefaultColorCouldNotBeRestoredException(long absenceCauseId)
            : base(ExceptionType.AbsenceCauseDefaultColorCouldNotBeRestoredException, string.Format("The default color of the absence cause with id {0} could not be restored. ", absenceCauseId))
        {
        }

        /// <summary>Initializes a new instance of the <see cref="AbsenceCauseDefaultColorCouldNotBeRestoredException"/> class.</summary>
        /// <param name="absenceCauseId">The id of the absence cause, which caused the exception.</param>
        /// <param name="absenceCauseName">The name of the absence cause, which caused the exception.</param>
        public AbsenceCauseDefaultColorCouldNotBeRestoredException(long absenceCauseId, string absenceCauseName)
            : base(ExceptionType.AbsenceCauseDefaultColorCouldNotBeRestoredException, string.Format("The default color of the absence cause with id {0} and name {1} could not be restored. ", absenceCauseId, absenceCauseName))
        {
        }

        /// <summary>Initializes a new instance of the <see cref="AbsenceCauseDefaultColorCouldNotBeRestoredException"/> class.</summary>
        /// <param name="absenceCauseId">The id of the absence cause, which caused the exception.</param>
        /// <param name="absenceCauseName">The name of the absence cause, which caused the exception.</param>
        /// <param name="innerException">An exception that is the cause of the current exception.</param>
        public AbsenceCauseDefaultColorCouldNotBeRestoredException(long absenceCauseId, string absenceCauseName, Exception innerException)
            : this(string.Format("The default color of the absence cause with id {0} and name {1} could not be restored. ", absenceCauseId, absenceCauseName), innerException)
        {
        }

        /// <summary>Initializes a new instance of the <see cref="AbsenceCauseDefaultColorCouldNotBeRestoredException"/> class.</summary>
        /// <param name="message">The exception message.</param>
        public AbsenceCauseDefaultColorCouldNotBeRestoredException(string message)
            : base(ExceptionType.AbsenceCauseDefaultColorCouldNotBeRestoredException, message)
        {
        }

        /// <summary>Initializes a new instance of the <see cref="AbsenceCauseDefaultColorCouldNotBeRestoredException"/> class with a error message.</summary>
        /// <param name="message">A message that describes the error.</param>
        /// <param name="innerException">An exception that is the cause of the current exception.</param>
        public AbsenceCauseDefaultColorCouldNotBeRestoredException(string message, Exception innerException)
            : base(ExceptionType.AbsenceCauseDefaultColorCouldNotBeRestoredException, message, innerException)
        {
        }

        /// <summary>
        /// Creates a new <see cref="AbsenceCauseDefaultColorCouldNotBeRestoredException"/> instance from serialization information.
        /// </summary>
        /// <param name="info">Serialization information.</param>
        /// <param name="context">Streaming context.</param>
        public AbsenceCauseDefaultColorCouldNotBeRestoredException(SerializationInfo info, StreamingContext context)
            : base(ExceptionType.AbsenceCauseDefaultColorCouldNotBeRestoredException, info, context)
        {
        }
    }
}
