/*
 * Reports that a system diagnosis is already running. Only the exception type is passed to the
 * base.
 */
using IXSALIA.TMWeb.TMWebException;

namespace IXSALIA.TMWeb.TMWebException.SystemDiagnosis
{
    using ExceptionType = TMWebException.ExceptionType;

    public class SystemDiagnosisIsAlreadyRunningException : TMWebBaseException
    {
        public SystemDiagnosisIsAlreadyRunningException() : base(ExceptionType.SystemDiagnosisIsAlreadyRunningException) { }
    }
}
