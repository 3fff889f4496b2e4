/*
 * Wraps a failure while generating the time balance list in the document, keeping the cause.
 */
using System;

namespace IXSALIA.TMWeb.TMWebExporter.Model.StaffInfo
{
    public class TimeBalanceListGenerationFailedException : Exception
    {
        public TimeBalanceListGenerationFailedException(Exception ex) : base("generation of time balance list in document failed", ex)
        {
        }
    }
}
