/*
 * Reports that a variable time account correction was not found. Only the exception type is passed
 * to the base.
 */
using IXSALIA.TMWeb.TMWebException;

namespace IXSALIA.TMWeb.TMWebException.TimeAccountCorrection
{
    using ExceptionType = TMWebException.ExceptionType;

    public class VariableTimeAccountCorrectionNotFoundException : TMWebBaseException
    {
        public VariableTimeAccountCorrectionNotFoundException() : base(ExceptionType.VariableTimeAccountCorrectionNotFoundException) { }
    }
}
