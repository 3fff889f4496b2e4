/*
 * Reports that a contract assignment could not be deleted. Both constructors supply one fixed
 * message and optionally wrap the underlying cause as an inner exception.
 */
namespace IXSALIA.TMWeb.TMWebException.Contract.Assignment.General
{
    using System;

    /// <summary>   Exception indicating that a contract assignment
    ///             could not be deleted.
    /// </summary>
    public class CouldNotDeleteContractAssignmentException : TMWebBaseException
    {
        /// <summary>
        /// Used by both constructors, so the message text stays the same in every case.
        /// </summary>
        private const string defaultMessage = "could not delete contract assignment";

        public CouldNotDeleteContractAssignmentException()
            : base(ExceptionType.CouldNotDeleteContractAssignment, defaultMessage)
        {
        }

        public CouldNotDeleteContractAssignmentException(Exception innerException)
            : base(ExceptionType.CouldNotDeleteContractAssignment, defaultMessage, innerException)
        {
        }
    }
}
