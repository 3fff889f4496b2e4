/*
 * Reports an invalid NFC identification token, with each constructor tagging the base exception
 * with the matching ExceptionType value.
 */
using System;

namespace IXSALIA.TMWeb.TMWebException.StaffManagement
{
    public class NfcIdentificationTokenInvalidException : TMWebBaseException
    {
        /// <summary>
        /// Chains to the two-argument constructor, passing null as the inner exception.
        /// </summary>
        public NfcIdentificationTokenInvalidException(string message)
            : this(message, null)
        {
        }

        public NfcIdentificationTokenInvalidException(string message, Exception innerException)
            : base(ExceptionType.NfcIdentificationTokenInvalidException, message, innerException)
        {
        }
    }
}
