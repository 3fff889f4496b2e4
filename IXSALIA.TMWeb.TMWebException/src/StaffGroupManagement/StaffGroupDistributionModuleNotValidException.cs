using System;
using System.Runtime.Serialization;

namespace IXSALIA.TMWeb.TMWebException.StaffGroupManagement
{
    using ExceptionType = TMWebException.ExceptionType;

    /// <summary>
    /// the StaffGroupDistributionModuleNotValidException class.
    /// </summary>
    [Serializable()]
    public class StaffGroupDistributionModuleNotValidException : TMWebBaseException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StaffGroupDistributionModuleNotValidException"/> class.
        /// </summary>
        public StaffGroupDistributionModuleNotValidException()
            : base(ExceptionType.StaffGroupDistributionModuleNotValidException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StaffGroupDistributionModuleNotValidException"/> class.
        /// </summary>
        /// <param name="message">the exception message.</param>
        public StaffGroupDistributionModuleNotValidException(string message)
            : base(ExceptionType.StaffGroupDistributionModuleNotValidException, message)
        {
            // empty constructor
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StaffGroupDistributionModuleNotValidException"/> class.
        /// </summary>
        /// <param name="message">the exception message.</param>
        /// <param name="innerException">the inner exception.</param>
        public StaffGroupDistributionModuleNotValidException(string message, Exception innerException)
            : base(ExceptionType.StaffGroupDistributionModuleNotValidException, message, innerException)
        {
            // empty constructor
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StaffGroupDistributionModuleNotValidException"/> class.
        /// </summary>
        /// <param name="info">the serialization info.</param>
        /// <param name="context">the streaming context.</param>
        public StaffGroupDistributionModuleNotValidException(SerializationInfo info, StreamingContext context)
            : base(ExceptionType.StaffGroupDistributionModuleNotValidException, info, context)
        {
            // empty constructor
        }
    }
}
