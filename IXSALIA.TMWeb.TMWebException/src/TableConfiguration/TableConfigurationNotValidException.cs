using System;
using System.Runtime.Serialization;

namespace IXSALIA.TMWeb.TMWebException.TableConfiguration
{
    using ExceptionType = TMWebException.ExceptionType;

    /// <summary>
    /// the TableConfigurationNotValidException class.
    /// </summary>
    [Serializable()]
    public class TableConfigurationNotValidException : TMWebBaseException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TableConfigurationNotValidException"/> class.
        /// </summary>
        public TableConfigurationNotValidException()
            : base(ExceptionType.TableConfigurationNotValidException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TableConfigurationNotValidException"/> class.
        /// </summary>
        /// <param name="tableInformationKey">the table information key.</param>
        public TableConfigurationNotValidException(long tableInformationKey)
            : base(ExceptionType.TableConfigurationNotValidException, "Table configuration is not valid. This table information key is not valid: " + tableInformationKey)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TableConfigurationNotValidException"/> class.
        /// </summary>
        /// <param name="message">the exception message.</param>
        public TableConfigurationNotValidException(string message)
            : base (ExceptionType.TableConfigurationNotValidException, message)
        {
            // empty constructor
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TableConfigurationNotValidException"/> class.
        /// </summary>
        /// <param name="message">the exception message.</param>
        /// <param name="innerException">the inner exception.</param>
        public TableConfigurationNotValidException(string message, Exception innerException)
            : base(ExceptionType.TableConfigurationNotValidException, message, innerException)
        {
            // empty constructor
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TableConfigurationNotValidException"/> class.
        /// </summary>
        /// <param name="info">the serialization info.</param>
        /// <param name="context">the streaming context.</param>
        public TableConfigurationNotValidException(SerializationInfo info, StreamingContext context)
            : base(ExceptionType.TableConfigurationNotValidException, info, context)
        {
            // empty constructor
        }
    }
}
