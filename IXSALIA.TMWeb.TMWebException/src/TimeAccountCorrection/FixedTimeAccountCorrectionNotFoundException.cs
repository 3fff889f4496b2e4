/*
 * Reports that a fixed time account correction was not found. Only the exception type is passed to
 * the base.
 */
using IXSALIA.TMWeb.TMWebException;

namespace IXSALIA.TMWeb.TMWebException.TimeAccountCorrection
{
    using ExceptionType = TMWebException.ExceptionType;

    public class FixedTimeAccountCorrectionNotFoundException : TMWebBaseException
    {
        public FixedTimeAccountCorrectionNotFoundException() : base(ExceptionType.FixedTimeAccountCorrectionNotFoundException) { }
    }
}
