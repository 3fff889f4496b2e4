/*
 * Reports that a fixed time account correction already exists on the date. Only the exception type
 * is passed to the base.
 */
using IXSALIA.TMWeb.TMWebException;

namespace IXSALIA.TMWeb.TMWebException.TimeAccountCorrection
{
    using ExceptionType = TMWebException.ExceptionType;

    public class FixedTimeAccountCorrectionIsAlreadyExistingOnDateException : TMWebBaseException
    {
        public FixedTimeAccountCorrectionIsAlreadyExistingOnDateException() : base(ExceptionType.FixedTimeAccountCorrectionIsAlreadyExistingOnDateException) { }
    }
}
