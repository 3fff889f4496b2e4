using System;

namespace IXSALIA.TMWeb.TMWebException.TableConfiguration
{
    using ExceptionType = TMWebException.ExceptionType;

    /// <summary>
    /// the TableConfigurationTableTypeIsNotSupportedException class.
    /// </summary>
    [Serializable()]
    public class TableConfigurationTableTypeIsNotSupportedException : TMWebBaseException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TableConfigurationTableTypeIsNotSupportedException"/> class.
        /// </summary>
        public TableConfigurationTableTypeIsNotSupportedException()
            : this (string.Empty)
        {
            // empty constructor
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TableConfigurationTableTypeIsNotSupportedException"/> class.
        /// </summary>
        /// <param name="message">the exception message.</param>
        public TableConfigurationTableTypeIsNotSupportedException(string message)
            : base(ExceptionType.TableConfigurationTableTypeIsNotSupportedException, message)
        {
            // empty constructor
        }
    }
}
