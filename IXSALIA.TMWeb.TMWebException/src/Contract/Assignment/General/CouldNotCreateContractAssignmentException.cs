/*
 * Reports that a contract assignment could not be created. Both constructors pass the same fixed
 * message to the base class, with or without an inner exception.
 */
namespace IXSALIA.TMWeb.TMWebException.Contract.Assignment.General
{
    using System;

    /// <summary>   Exception indicating that a contract assignment
    ///             could not be created.
    /// </summary>
    public class CouldNotCreateContractAssignmentException : TMWebBaseException
    {
        /// <summary>
        /// Shared by both constructors, so every instance carries this text whether or not an inner
        /// exception is given.
        /// </summary>
        private const string defaultMessage = "could not create contract assignment";

        public CouldNotCreateContractAssignmentException()
            : base(ExceptionType.CouldNotCreateContractAssignmentException, defaultMessage)
        {
        }

        public CouldNotCreateContractAssignmentException(Exception innerException)
            : base(ExceptionType.CouldNotCreateContractAssignmentException, defaultMessage, innerException)
        {
        }
    }
}
