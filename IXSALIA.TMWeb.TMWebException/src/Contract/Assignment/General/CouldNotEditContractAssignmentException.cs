/*
 * Reports that a contract assignment could not be edited. Both constructors supply one fixed
 * message, and the second also attaches the underlying cause as an inner exception.
 */
namespace IXSALIA.TMWeb.TMWebException.Contract.Assignment.General
{
    using System;

    /// <summary>   Exception indicating that a contract assignment
    ///             could not be edited.
    /// </summary>
    public class CouldNotEditContractAssignmentException : TMWebBaseException
    {
        /// <summary>
        /// Used by both constructors, so the message text stays the same in every case.
        /// </summary>
        private const string defaultMessage = "could not edit contract assignment";

        public CouldNotEditContractAssignmentException()
            : base(ExceptionType.CouldNotEditContractAssignment, defaultMessage)
        {
        }

        public CouldNotEditContractAssignmentException(Exception innerException)
            : base(ExceptionType.CouldNotEditContractAssignment, defaultMessage, innerException)
        {
        }
    }
}
